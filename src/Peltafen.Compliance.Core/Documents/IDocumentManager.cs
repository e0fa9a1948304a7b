/*
 * Contract that DocumentManager implements, so callers can depend on the domain service through
 * this interface.
 */
using Abp.Domain.Services;
using Peltafen.Compliance.Documents.Dto;

namespace Peltafen.Compliance.Documents;

public interface IDocumentManager : IDomainService
{
    Task<DocumentType> GetDocumentType(int id);

    Task<long> CreateDocumentDefinition(string name, string description, int tenantId, long documentTypeId);

    /// <summary>
    /// A null documentTypeId means the definition's own DocumentType is used.
    /// </summary>
    Task<DocumentActivity> AddDocumentUserDocumentType(long documentDefinitionId, long? documentTypeId, long userId, int tenantId);

    Task Publish(long documentId);

    /// <summary>
    /// includeUnpublished false drops activities whose document is not published.
    /// </summary>
    Task<DocumentDefinitionAndDocumentDto> GetDefinitionWithDocumentActivity(long documentDefinitionId, long userId, bool includeUnpublished);

    Task Sign(long documentId, long userId);

    Task<List<DocumentTestQuestionDefinition>> GetTestsDefinition(long documentDefinitionId);

    Task<List<DocumentTestAnswerDefinition>> GetAnswersDefinition(long documentTestQuestionDefinitionId);

    /// <summary>
    /// Copies the questions and answers of documentDefinitionId under a new definition built from
    /// name, description, and current's tenant and type.
    /// </summary>
    Task<DocumentDefinition> CreateDocumentVersion(long documentDefinitionId, string name, string description, DocumentDefinitionCached cached, DocumentDefinition current);
}
