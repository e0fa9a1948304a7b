/*
 * Domain service over the document repositories: it creates definitions, assigns a document to a
 * user, publishes and signs, reads a definition with one user's activities, and copies a
 * definition with its test questions and answers. Every method works through the injected
 * repositories. Sign expects the activity that AddDocumentUserDocumentType creates for that
 * document and user. Publish and Sign only change loaded entities and rely on the unit of work to
 * save them.
 */
using Abp.AutoMapper;
using Abp.Linq.Extensions;
using Peltafen.Compliance.Documents.Dto;

namespace Peltafen.Compliance.Documents;

public class DocumentManager : DomainService, IDocumentManager
{
    public IRepository<DocumentType, long> DocumentTypeRepository { get; set; }

    public IRepository<DocumentDefinition, long> DocumentDefinitionRepository { get; set; }

    public IRepository<Document, long> DocumentRepository { get; set; }

    public IRepository<DocumentActivity, long> DocumentActivityRepository { get; set; }

    public IRepository<UserDocumentType, long> UserDocumentTypeRepository { get; set; }

    public IRepository<DocumentTestQuestionDefinition, long> QuestionRepository { get; set; }

    public IRepository<DocumentTestAnswerDefinition, long> AnswerRepository { get; set; }

    /// <summary>
    /// Returns null when the type is absent, unlike the GetAsync calls below, which throw.
    /// </summary>
    public Task<DocumentType> GetDocumentType(int id) => DocumentTypeRepository.FirstOrDefaultAsync(id);

    public Task<long> CreateDocumentDefinition(string name, string description, int tenantId, long documentTypeId) =>
        DocumentDefinitionRepository.InsertAndGetIdAsync(new() { Name = name, Description = description, TenantId = tenantId, DocumentTypeId = documentTypeId });

    /// <summary>
    /// Creates a UserDocumentType, a new unpublished Document and a DocumentActivity joining them
    /// for the user, and throws if the definition or the chosen type is missing. Example: with
    /// documentTypeId null and a definition whose DocumentTypeId is 2, both new rows store type 2.
    /// </summary>
    public async Task<DocumentActivity> AddDocumentUserDocumentType(long documentDefinitionId, long? documentTypeId, long userId, int tenantId)
    {
        var definition = await DocumentDefinitionRepository.GetAsync(documentDefinitionId);
        var documentType = await DocumentTypeRepository.GetAsync(documentTypeId ?? definition.DocumentTypeId);
        var userDocumentType = await UserDocumentTypeRepository.InsertAsync(
            new() { TenantId = tenantId, UserId = userId, DocumentDefinitionId = documentDefinitionId, DocumentTypeId = documentType.Id });
        var document = await DocumentRepository.InsertAsync(new() { TenantId = tenantId, DocumentDefinitionId = documentDefinitionId });
        // Navigations are set instead of ids; EF fills DocumentDefinitionId and DocumentTypeId
        // from them.
        return await DocumentActivityRepository.InsertAsync(new()
            { TenantId = tenantId, UserId = userId, DocumentId = document.Id, UserDocumentTypeId = userDocumentType.Id, DocumentDefinition = definition, DocumentType = documentType });
    }

    public async Task Publish(long documentId) => (await DocumentRepository.GetAsync(documentId)).IsPublished = true;

    /// <summary>
    /// With includeUnpublished false, only activities whose document is published are kept:
    /// activities on documents 5 (published) and 6 (unpublished) return only the one on 5.
    /// </summary>
    public async Task<DocumentDefinitionAndDocumentDto> GetDefinitionWithDocumentActivity(long documentDefinitionId, long userId, bool includeUnpublished)
    {
        var dto = (await DocumentDefinitionRepository.GetAsync(documentDefinitionId)).MapTo<DocumentDefinitionAndDocumentDto>();
        // Not executed here; Contains below turns it into a subquery of the activity query.
        var publishedDocumentIds = DocumentRepository.GetAll().Where(x => x.IsPublished).Select(x => x.Id);
        var activities = await DocumentActivityRepository.GetAll()
            .Where(x => x.DocumentDefinitionId == documentDefinitionId && x.UserId == userId)
            .WhereIf(!includeUnpublished, x => publishedDocumentIds.Contains(x.DocumentId))
            .ToListAsync();
        dto.DocumentActivities = activities.MapTo<List<DocumentActivityDto>>();
        return dto;
    }

    /// <summary>
    /// SingleAsync throws when no activity, or more than one, matches the document and user.
    /// </summary>
    public async Task Sign(long documentId, long userId) =>
        (await DocumentActivityRepository.SingleAsync(x => x.DocumentId == documentId && x.UserId == userId)).SignatureLast = true;

    public Task<List<DocumentTestQuestionDefinition>> GetTestsDefinition(long documentDefinitionId) =>
        QuestionRepository.GetAllListAsync(x => x.DocumentDefinitionId == documentDefinitionId);

    public Task<List<DocumentTestAnswerDefinition>> GetAnswersDefinition(long documentTestQuestionDefinitionId) =>
        AnswerRepository.GetAllListAsync(x => x.DocumentTestQuestionDefinitionId == documentTestQuestionDefinitionId);

    /// <summary>
    /// Inserts a definition with current's tenant and type, then copies each question of
    /// documentDefinitionId and each of its answers, text and correctness only, under the new ids.
    /// </summary>
    public async Task<DocumentDefinition> CreateDocumentVersion(long documentDefinitionId, string name, string description, DocumentDefinitionCached cached, DocumentDefinition current)
    {
        var definition = await DocumentDefinitionRepository.InsertAsync(
            new() { TenantId = current.TenantId, Name = name, Description = description, DocumentTypeId = current.DocumentTypeId });
        foreach (var question in await GetTestsDefinition(documentDefinitionId))
        {
            var copy = await QuestionRepository.InsertAsync(new() { DocumentDefinitionId = definition.Id, QuestionText = question.QuestionText });
            foreach (var answer in await GetAnswersDefinition(question.Id))
            {
                await AnswerRepository.InsertAsync(
                    new() { DocumentTestQuestionDefinitionId = copy.Id, AnswerText = answer.AnswerText, AnswerIsCorrect = answer.AnswerIsCorrect });
            }
        }

        return definition;
    }
}
