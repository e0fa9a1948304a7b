/*
 * Runs the Pyc compliance module: administrators maintain groups and chapters, and readers see the
 * chapters assigned to them and answer their tests. Each chapter is backed by a document
 * definition held by IDocumentManager. Creating a chapter creates that definition, and
 * NewChapterVersion swaps in a new version and sets the chapter back to draft. PublishChapter
 * snapshots the definition into DocumentDefinitionCached, and for a chapter flagged IsNew it gives
 * every user granted PycModule.Reader their own PycUserChapter, document and test copy before
 * notifying them. Readers then load their user chapters with per-user document activity, and
 * SaveAssessment stores their answers and signs the document.
 */
using Abp.Application.Features;
using System.Threading.Tasks;
using System.Collections.Generic;
using Abp.Domain.Repositories;
using Abp.Application.Services.Dto;
using System.Linq;
using System;
using Abp.Linq.Extensions;
using Abp.Runtime.Session;
using Peltafen.Compliance.Pyc.Application.Shared.Dto;
using Peltafen.Compliance.Pyc.Application.Shared;
using Abp.Application.Services;
using Abp.Authorization;
using Peltafen.Compliance.Pyc.Core;
using Microsoft.EntityFrameworkCore;
using Peltafen.Compliance.MultiTenancy;
using Peltafen.Compliance.Authorization.Users;
using Peltafen.Compliance.Documents;
using Peltafen.Compliance.Documents.Dto;
using Peltafen.Compliance.Extensions;
using Peltafen.Compliance.Notifications;

namespace Peltafen.Compliance.Pyc.Application
{
    /// <summary>
    /// Every method needs the PycModule permission and the App.PycModule feature; most methods also
    /// need PycModule.Reader or PycModule.Administrator.
    /// </summary>
    [AbpAuthorize("PycModule")]
    [RequiresFeature("App.PycModule")]
    public class PycAppService : PycAppServiceBase, IPycAppService
    {
        /// <summary>
        /// Repositories and the document manager are injected through the constructor and only read
        /// from afterwards.
        /// </summary>
        private readonly IRepository<PycGroup, long> _pycGroupRepository;
        private readonly IRepository<PycChapter, long> _pycChapterRepository;
        private readonly IRepository<PycUserChapter, long> _pycUserChapterRepository;
        private readonly IDocumentManager _documentManager;
        private readonly IRepository<DocumentDefinition, long> _documentDefinitionRepository;
        private readonly IRepository<DocumentType, long> _documentTypeRepository;
        private readonly IRepository<UserDocumentType, long> _userDocumentTypeRepository;
        private readonly IRepository<DocumentTestQuestionDefinition, long> _testRepository;
        private readonly IRepository<UserTest, long> _userTestRepository;
        private readonly IRepository<DocumentTestAnswerDefinition, long> _testAnswersRepository;
        private readonly IRepository<UserTestAnswerSelected, long> _userTestAnswerSelectedRepository;
        private readonly IAppNotifier _appNotifier;

        public PycAppService(
            IRepository<PycGroup, long> pycGroupRepository,
            IRepository<PycChapter, long> pycChapterRepository,
            IRepository<PycUserChapter, long> pycUserChapterRepository,
            IDocumentManager documentManager,
            IRepository<DocumentDefinition, long> documentDefinitionRepository,
            IRepository<DocumentType, long> documentTypeRepository,
            IRepository<UserDocumentType, long> userDocumentTypeRepository,
            IRepository<DocumentTestQuestionDefinition, long> testRepository,
            IRepository<UserTest, long> userTestRepository,
            IRepository<DocumentTestAnswerDefinition, long> testAnswersRepository,
            IRepository<UserTestAnswerSelected, long> userTestAnswerSelectedRepository,
            IAppNotifier appNotifier)
        {
            _pycGroupRepository = pycGroupRepository;
            _pycChapterRepository = pycChapterRepository;
            _pycUserChapterRepository = pycUserChapterRepository;
            _documentManager = documentManager;
            _documentDefinitionRepository = documentDefinitionRepository;
            _documentTypeRepository = documentTypeRepository;
            _userDocumentTypeRepository = userDocumentTypeRepository;
            _testRepository = testRepository;
            _userTestRepository = userTestRepository;
            _testAnswersRepository = testAnswersRepository;
            _userTestAnswerSelectedRepository = userTestAnswerSelectedRepository;
            _appNotifier = appNotifier;
        }

        public async Task<ListResultDto<PycGroupDto>> GetPycGroups()
        {
            // Returns every group the repository yields, with no explicit tenant or deletion
            // filter, unlike GetPycGroupsForAdmin.
            var list = await _pycGroupRepository.GetAllListAsync();
            return new ListResultDto<PycGroupDto>(list.MapTo<List<PycGroupDto>>());
        }

        [AbpAuthorize("PycModule.Administrator")]
        public async Task<ListResultDto<PycGroupDto>> GetPycGroupsForAdmin()
        {
            // The tenant id comes from the base class, which loads the tenant entity for the
            // session's tenant.
            var tenantId = await GetTenantId();
            var list = await _pycGroupRepository.GetAll().Where(x => x.TenantId == tenantId).ToListAsync();
            return new ListResultDto<PycGroupDto>(list.MapTo<List<PycGroupDto>>());
        }

        [AbpAuthorize("PycModule.Reader")]
        public async Task<PagedResultDto<PycChapterDto>> FindPycChapters(FindChaptersInputDto input)
        {
            // Filters stack: OnlyPublished keeps Published chapters, OnlyDrafts keeps Draft
            // chapters that also have IsDraft set, and a PycGroupId of 0 means no group filter.
            var chapters = _pycChapterRepository.GetAll()
                .WhereIf(input.Type == FindChapters.Type.OnlyPublished, x => x.Activity == ActivityEnum.Activity.Published)
                .WhereIf(input.Type == FindChapters.Type.OnlyDrafts, x => x.Activity == ActivityEnum.Activity.Draft && x.IsDraft)
                .WhereIf(input.PycGroupId != 0, x => x.PycGroupId == input.PycGroupId);

            // The total is counted before paging, so the result reports all matches while holding
            // one page.
            var count = await chapters.CountAsync();
            // Newest chapters come first; PycGroup is loaded so the DTO can carry group data.
            var list = await chapters.Include(x => x.PycGroup).OrderByDescending(x => x.CreationTime).PageBy(input).ToListAsync();
            return new PagedResultDto<PycChapterDto>(count, list.MapTo<List<PycChapterDto>>());
        }

        [AbpAuthorize("PycModule.Reader")]
        public async Task<ListResultDto<PycGroupForReadDto>> GetPycGroupsForRead()
        {
            // Only groups that are not deleted and still have at least one non-deleted chapter are
            // listed.
            var groupsList = await _pycGroupRepository.GetAll().Where(x => !x.IsDeleted)
              .Where(x => x.PycChapters.Any(y => !y.IsDeleted))
              .ToListAsync();

            var dto = groupsList.MapTo<List<PycGroupForReadDto>>();

            foreach (var pyc in groupsList)
            {
                // DTOs are matched back to entities by Id, which the mapper copies explicitly.
                var dtoPyc = dto.FirstOrDefault(x => x.Id == pyc.Id);

                // One query per group loads the current user's chapters, but only those that are
                // Published and not deleted, ordered by ChapterNumber.
                var userChapters = await _pycUserChapterRepository.GetAll().Include(x => x.PycChapter).ThenInclude(x => x.PycGroup)
                  .Where(x => x.PycChapter.Activity == ActivityEnum.Activity.Published && !x.PycChapter.IsDeleted)
                  .Where(x => x.PycChapter.PycGroup.Id == pyc.Id)
                  .Where(x => x.UserId == AbpSession.GetUserId())
                  .OrderBy(x => x.PycChapter.ChapterNumber)
                  .ToListAsync();

                // The null-conditional check also covers an empty list: null > 0 and 0 > 0 are
                // both false.
                if (userChapters?.Count > 0)
                {
                    dtoPyc.CantChapters = userChapters.Count();
                    dtoPyc.PycUserChapters = userChapters.MapTo<List<PycUserChapterDto>>();

                    foreach (var userChapter in userChapters)
                    {
                        var dtoChapter = dtoPyc.PycUserChapters.FirstOrDefault(x => x.Id == userChapter.Id);
                        // Each chapter gets its document definition with the current user's
                        // activity, one document manager call per chapter.
                        var doc = await _documentManager.GetDefinitionWithDocumentActivity(userChapter.PycChapter.DocumentDefinitionId, AbpSession.GetUserId(), false);
                        dtoChapter.DocumentDefinitionDto = doc.MapTo<DocumentDefinitionDto>();
                    }
                }
                else
                {
                    dtoPyc.CantChapters = 0;
                    // A group with no assigned chapters reports 0 and a null list rather than an
                    // empty one.
                    dtoPyc.PycUserChapters = null;
                }
            }

            return new ListResultDto<PycGroupForReadDto>(dto);
        }

        [AbpAuthorize("PycModule.Reader")]
        public async Task<PycGroupForReadDto> GetPycGroupForRead(EntityDto<long> input)
        {
            // FirstOrDefaultAsync yields null for an unknown id, and pycGroup.Id is read just
            // below.
            var pycGroup = await _pycGroupRepository.GetAll()
               .Include(x => x.PycChapters)
               .FirstOrDefaultAsync(x => x.Id == input.Id);

            var dto = pycGroup.MapTo<PycGroupForReadDto>();

            // Unlike GetPycGroupsForRead, this query does not require Published chapters and does
            // not sort by chapter number.
            var userChapters = await _pycUserChapterRepository.GetAll()
                .Include(x => x.PycChapter).ThenInclude(y => y.PycGroup)
                .Where(x => x.PycChapter.PycGroup.Id == pycGroup.Id && !x.PycChapter.IsDeleted && x.UserId == AbpSession.GetUserId()).ToListAsync();

            if (userChapters?.Count > 0)
            {
                dto.CantChapters = userChapters.Count();
                dto.PycUserChapters = userChapters.MapTo<List<PycUserChapterDto>>();

                foreach (var userChapter in userChapters)
                {
                    var dtoChapter = dto.PycUserChapters.FirstOrDefault(x => x.Id == userChapter.Id);
                    var doc = await _documentManager.GetDefinitionWithDocumentActivity(userChapter.PycChapter.DocumentDefinitionId, AbpSession.GetUserId(), false);

                    dtoChapter.DocumentDefinitionDto = doc.MapTo<DocumentDefinitionDto>();
                }

                // Only chapters whose document has an activity with SignatureLast set survive. For
                // example, 3 assigned chapters with 1 signed give CantChapters 1, replacing the
                // count of 3 set above.
                dto.PycUserChapters = dto.PycUserChapters.Where(x => x.DocumentDefinitionDto.DocumentActivities.Any(d => d.SignatureLast == true)).ToList();
                dto.CantChapters = dto.PycUserChapters?.Count();

            }
            else
            {
                dto.CantChapters = 0;
                dto.PycUserChapters = null;
            };

            return dto;
        }

        [AbpAuthorize("PycModule.Administrator")]
        public async Task<PycGroupDto> CreateOrUpdatePycGroup(CreateOrUpdatePycGroupInput input)
        {
            PycGroup pycGroup;

            // A null Id means create, and any other value means update of that group.
            if (input.Id == null)
            {
                pycGroup = input.PycGroup.MapTo<PycGroup>();
                // The cast from the nullable session tenant id requires a tenant session; a null
                // value throws InvalidOperationException.
                pycGroup.TenantId = (int)AbpSession.TenantId;
                await _pycGroupRepository.InsertAsync(pycGroup);
            }
            else
            {
                pycGroup = await _pycGroupRepository.GetAsync((long)input.Id);
                // The input is mapped onto the loaded entity through the reverse mapping in
                // PycDtoMapper, so fields left empty in the input overwrite stored values.
                input.PycGroup.MapTo(pycGroup);
                await _pycGroupRepository.UpdateAsync(pycGroup);
            }

            return pycGroup.MapTo<PycGroupDto>();
        }

        [AbpAuthorize("PycModule.Administrator")]
        public async Task DeletePycGroup(EntityDto<long> input)
        {
            var pycGroup = await _pycGroupRepository.GetAsync(input.Id);
            await _pycGroupRepository.DeleteAsync(pycGroup);
        }

        [AbpAuthorize("PycModule.Administrator")]
        public async Task<PycChapterDto> CreateOrUpdatePycChapter(CreateOrUpdatePycChapterInput input)
        {
            PycChapter pycChapter;

            if(input.Id == null)
            {
                // The group and the document type are both loaded and checked with NotNull before
                // anything is created.
                var pycGroup = await _pycGroupRepository.GetAsync(input.PycChapter.PycGroupId);
                pycGroup.NotNull();
                var documentType = await _documentManager.GetDocumentType((int)input.PycChapter.DocumentTypeId);
                documentType.NotNull();
 
                pycChapter = input.PycChapter.MapTo<PycChapter>();
                pycChapter.TenantId = (int)AbpSession.TenantId;
                pycChapter.PycGroupId = pycGroup.Id;
                // The group name is copied onto the chapter, so renaming the group later does not
                // change this field.
                pycChapter.PycGroupName = pycGroup.Name;
                
                // The document definition is created first, so its id is set on the chapter before
                // the chapter is inserted.
                var docId = await _documentManager.CreateDocumentDefinition(pycChapter.Name, pycChapter.Description, (int)AbpSession.TenantId, documentType.Id);
                pycChapter.DocumentDefinitionId = docId;

                await _pycChapterRepository.InsertAsync(pycChapter);
            }
            else
            {
                // An update only remaps the chapter fields; the document definition and group
                // assignment stay as the mapping leaves them.
                pycChapter = await _pycChapterRepository.GetAsync((long)input.Id);
                input.PycChapter.MapTo(pycChapter);
                await _pycChapterRepository.UpdateAsync(pycChapter);
            }

            return pycChapter.MapTo<PycChapterDto>();
        }

        [AbpAuthorize("PycModule.Administrator")]
        public async Task DeletePycChapter(EntityDto<long> input)
        {
            var pycChapter = await _pycChapterRepository.GetAsync(input.Id);
            await _pycChapterRepository.DeleteAsync(pycChapter);
        }

        [AbpAuthorize("PycModule.Administrator")]
        public async Task<PagedResultDto<UserDocumentTypeDto>> FindUsers (FindChapterPermissionsInput input)
        {
            // The IsGranted flag picks users who hold, or who lack, a granted PycModule.Reader
            // permission.
            var users = UserManager.Users.Include(x => x.Permissions)
                .WhereIf(input.IsGranted,
                x => x.Permissions.Any(y => y.IsGranted && y.Name == "PycModule.Reader"))
                .WhereIf(!input.IsGranted,
                x => !x.Permissions.Any(y => y.IsGranted && y.Name == "PycModule.Reader"));

            var count = await users.CountAsync();
            // All matching users are loaded and mapped, then paged in memory; count is the total
            // before paging.
            var list = await users.ToListAsync();

            var allUsers = list.MapTo<List<UserDocumentTypeDto>>();
            var userDtos = allUsers.PageBy(input).ToList();

            return new PagedResultDto<UserDocumentTypeDto>(count, userDtos);
        }

        [AbpAuthorize("PycModule.Reader")]
        public async Task SaveAssessment(List<AnswerSelectedInputDto> input, long pycUserChapterId)
        {
            var chapter = await _pycUserChapterRepository.GetAll()
                .Include(x => x.PycChapter).ThenInclude(x => x.DocumentDefinition)
                .FirstOrDefaultAsync(x => x.Id == pycUserChapterId);

            // This stays a deferred query, so inside the predicate below it becomes a subquery
            // over the current user's UserDocumentType ids.
            var userDocumentTypeIds = _userDocumentTypeRepository.GetAll().Where(x => x.UserId == AbpSession.GetUserId()).Select(x => x.Id);
            foreach (var answer in input)
            {
                (await _userTestRepository.FirstOrDefaultAsync(x => x.Id == answer.UserTestId && userDocumentTypeIds.Contains(x.UserDocumentTypeId))).NotNull();
                // An existing selection for the same (UserTestId, UserTestAnswerId) pair is
                // reused, so resubmitting an answer updates IsSelected instead of adding a row.
                var userTestAnswerSelected = await _userTestAnswerSelectedRepository.FirstOrDefaultAsync(x => x.UserTestId == answer.UserTestId && x.UserTestAnswerId == answer.UserTestAnswerId) ?? new UserTestAnswerSelected();
                userTestAnswerSelected.TenantId = (int)AbpSession.TenantId;
                userTestAnswerSelected.UserTestId = answer.UserTestId;
                userTestAnswerSelected.UserTestAnswerId = answer.UserTestAnswerId;
                userTestAnswerSelected.IsSelected = answer.IsSelected;
                await _userTestAnswerSelectedRepository.InsertOrUpdateAsync(userTestAnswerSelected);
            }

            // After all answers are saved, the first document activity of the chapter's definition
            // is signed for the current user.
            var doc = await _documentManager.GetDefinitionWithDocumentActivity(chapter.PycChapter.DocumentDefinitionId, AbpSession.GetUserId(), false);
            await _documentManager.Sign(doc.DocumentActivities.FirstOrDefault().DocumentId, AbpSession.GetUserId());
        }

        [AbpAuthorize("PycModule.Administrator")]
        public async Task PublishChapter(EntityDto<long> input)
        {
            var pycChapter = await _pycChapterRepository.GetAll()
                .Include(x => x.DocumentDefinition)
                .FirstOrDefaultAsync(x => x.Id == input.Id);

            var defFrom = pycChapter.DocumentDefinition;

            // The live definition is copied into DocumentDefinitionCached, the snapshot
            // NewChapterVersion later passes on when it creates a version.
            defFrom.MapTo(pycChapter.DocumentDefinitionCached);
            pycChapter.Activity = ActivityEnum.Activity.Published;
            pycChapter.IsDraft = false;

            List<User> list;

            // Per-user copies are created only for a chapter flagged IsNew, which creation and
            // NewChapterVersion leave true; republishing a chapter that is not new skips this
            // block.
            if (pycChapter.IsNew == true)
            {
                // Targets are users holding a granted PycModule.Reader permission at publish time;
                // readers granted later get no copy from this call.
                list = await UserManager.Users.Include(x => x.Permissions).Where(x => x.Permissions.Any(y => y.IsGranted && y.Name == "PycModule.Reader")).ToListAsync();

                foreach (var user in list)
                {
                    var pycUserChapter = new PycUserChapter();
                    pycUserChapter.PycChapter = pycChapter;
                    pycUserChapter.TenantId = (int)AbpSession.TenantId;
                    pycUserChapter.DocumentDefinitionId = pycChapter.DocumentDefinitionId;
                    pycUserChapter.PycGroupId = pycChapter.PycGroupId;
                    pycUserChapter.UserId = user.Id;
                    // Each reader gets their own document for the chapter's definition; the
                    // returned object supplies the document, its type and the UserDocumentType id.
                    var doc = await _documentManager.AddDocumentUserDocumentType(pycChapter.DocumentDefinitionId, null, user.Id, (int)AbpSession.TenantId);

                    // Test questions are copied only when the document type id equals 2.
                    if (doc.DocumentType.Id == 2)
                    {
                        var tests = await _documentManager.GetTestsDefinition(pycChapter.DocumentDefinition.Id);

                        foreach (var testDef in tests)
                        {
                            // Each question definition becomes a UserTest tied to this reader's
                            // UserDocumentType, starting with IsCorrect false.
                            var userTest = new UserTest();
                            userTest.TenantId = (int)AbpSession.TenantId;
                            userTest.UserDocumentTypeId = doc.UserDocumentTypeId;
                            userTest.DocumentTestQuestionDefinitionId = testDef.Id;
                            userTest.IsCorrect = false;
                            userTest.QuestionText = testDef.QuestionText;

                            var answers = await _documentManager.GetAnswersDefinition(testDef.Id);

                            foreach (var answerDef in answers)
                            {
                                var userTestAnswer = new UserTestAnswer();
                                userTestAnswer.TenantId = (int)AbpSession.TenantId;
                                userTestAnswer.AnswerText = answerDef.AnswerText;
                                userTestAnswer.AnswerIsCorrect = answerDef.AnswerIsCorrect;
                                // Answer copies are attached through the test's Answers collection
                                // rather than inserted on their own.
                                userTest.Answers.Add(userTestAnswer);
                            }

                            await _userTestRepository.InsertOrUpdateAsync(userTest);
                        }
                    }
                    // The user chapter takes the definition object returned with the reader's
                    // document.
                    pycUserChapter.DocumentDefinition = doc.DocumentDefinition;
                    await _pycUserChapterRepository.InsertAsync(pycUserChapter);
                    // The reader's document is published after their user chapter has been
                    // inserted.
                    await _documentManager.Publish(doc.DocumentId);
                }

                // Clearing IsNew stops a second publish from creating duplicate user chapters.
                pycChapter.IsNew = false;
                await _pycChapterRepository.UpdateAsync(pycChapter);
            }

            // Readers are queried again here because list is only filled inside the IsNew branch,
            // and every reader is notified on each publish.
            list = await UserManager.Users.Include(x => x.Permissions).Where(x => x.Permissions.Any(y => y.IsGranted && y.Name == "PycModule.Reader")).ToListAsync();
                
            var pyc = await _pycGroupRepository.FirstOrDefaultAsync(pycChapter.PycGroupId);
            // The notification is sent by the current user and carries the group id and name, so
            // the group must exist.
            await _appNotifier.PycGroupNotify(AbpSession.GetUserId(), "Reciente actualización en Compliance PyC." , new PycGroupNotifyMessageDto() { PycGroupId = pycChapter.PycGroupId, PycGroupName = pyc.Name }, Abp.Notifications.NotificationSeverity.Info, list.Select(x => x.ToUserIdentifier()).ToArray());
        }

        [AbpAuthorize("PycModule.Administrator")]
        public async Task<PycChapterDto> NewChapterVersion(NewChapterVersionInputDto input)
        {
            var pycChapter = await _pycChapterRepository.GetAll()
                .Include(x => x.PycGroup)
                .Include(x => x.DocumentDefinition)
                .FirstOrDefaultAsync(x => x.Id == input.PycChapterId);

            DocumentDefinition definition = null;
            // A new document version is created only when no TenantInputDto is given; otherwise
            // the chapter keeps its definition.
            if (input.TenantInputDto == null)
            {
                var definitionFrom = pycChapter.DocumentDefinition;
                // The version is built from the current definition and the cached snapshot from
                // the last publish, and the chapter is repointed to it.
                definition = await _documentManager.CreateDocumentVersion(
                    definitionFrom.Id, 
                    definitionFrom.Name,
                    definitionFrom.Description,
                    pycChapter.DocumentDefinitionCached,
                    pycChapter.DocumentDefinition);

                pycChapter.DocumentDefinitionId = definition.Id;
            }

            pycChapter.IsDraft = true;
            // The chapter returns to draft and IsNew becomes true, so the next PublishChapter
            // creates user chapters for readers again.
            pycChapter.IsNew = true;
            pycChapter.Activity = ActivityEnum.Activity.Draft;
            pycChapter.ChapterNumber = input.ChapterNumber;
            await _pycChapterRepository.UpdateAsync(pycChapter);
            
            return pycChapter.MapTo<PycChapterDto>();
        }

        [AbpAuthorize("PycModule.Administrator")]
        public async Task PublishGroup(long pycGroupId)
        {
            // Only chapters with IsDraft set are published, which includes those reset by
            // NewChapterVersion.
            var chapters = await _pycChapterRepository.GetAll()
                .Where(x => x.PycGroupId == pycGroupId).Where(x => x.IsDraft == true).ToListAsync();

            foreach (var item in chapters)
            {
                // Each chapter is published in turn through PublishChapter, so readers receive one
                // notification per chapter.
                await PublishChapter(new EntityDto<long>(item.Id));
            }
        }

        [AbpAuthorize("PycModule.Reader")]
        public async Task<DocumentDefinitionAndDocumentDto> ReadDocument(GetDocumentDefinitionDto input)
        {
            // Passes straight through to the document manager for the current user.
            return await _documentManager.GetDefinitionWithDocumentActivity(input.DocumentDefinitionId, AbpSession.GetUserId(), false);
        }
    }
}
