/*
 * Integration tests that drive IPycAppService through a full ABP bootstrap. The constructor seeds
 * tenants, users and test questions, then logs in as the tenant-1 administrator. Each test
 * switches identity with LoginAs and checks results through the service, AbpDbContext or the
 * in-memory notification store. The helpers create groups and chapters through the service itself.
 */
using Abp.Authorization;
using Abp.EntityFrameworkCore;
using Abp.TestBase;
using Abp.UI;
using Abp.Zero;
using Peltafen.Compliance.Authorization.Users;
using Peltafen.Compliance.Documents;
using Peltafen.Compliance.MultiTenancy;
using Peltafen.Compliance.Pyc.Application.Shared;
using Peltafen.Compliance.Pyc.Application.Shared.Dto;
using Peltafen.Compliance.Pyc.Core;
using Xunit;

namespace Peltafen.Compliance.Pyc.Tests;

public class PycAppServiceTests : AbpIntegratedTestBase<PycTestModule>
{
    private readonly IPycAppService _pycAppService;

    public PycAppServiceTests()
    {
        _pycAppService = Resolve<IPycAppService>();
        // The tests rely on ids following insertion order: tenants 1 and 2; user 1 is the
        // administrator, users 2 and 3 are readers and user 4 has no permission, all in tenant 1;
        // user 5 is the administrator of tenant 2. Only tenant 1 gets the feature here.
        Insert(new Tenant(), new Tenant(), Feature(1), NewUser(1, "Administrator"), NewUser(1, "Reader"), NewUser(1, "Reader"), new User { TenantId = 1 }, NewUser(2, "Administrator"));
        // Adds questions 1 and 2 of document definition 1, with the answers P11 and P12 for
        // question 1 and P21 and P22 for question 2.
        foreach (var id in new long[] { 1, 2 })
        {
            Insert(
                new DocumentTestQuestionDefinition { Id = id, DocumentDefinitionId = 1, QuestionText = "P" + id },
                new DocumentTestAnswerDefinition { DocumentTestQuestionDefinitionId = id, AnswerText = "P" + id + "1" },
                new DocumentTestAnswerDefinition { DocumentTestQuestionDefinitionId = id, AnswerText = "P" + id + "2" });
        }

        LoginAs(1, 1);
    }

    [Fact]
    public async Task Groups_are_kept()
    {
        var group = await CreateGroup();
        // A second group is created and deleted, and the first is renamed, so a single "B" below
        // shows that a deleted group is hidden and that an update adds no group.
        await _pycAppService.DeletePycGroup(new((await CreateGroup()).Id));
        await _pycAppService.CreateOrUpdatePycGroup(new() { Id = group.Id, PycGroup = new() { Id = group.Id, Name = "B" } });

        Assert.Equal("B", (await _pycAppService.GetPycGroups()).Items.Single().Name);
        Assert.Equal("B", (await _pycAppService.GetPycGroupsForAdmin()).Items.Single().Name);
    }

    [Fact]
    public async Task Chapters_are_kept()
    {
        var chapter = await CreateChapter(1);
        await _pycAppService.DeletePycChapter(new((await CreateChapter(1)).Id));
        chapter.Name = "B";
        await _pycAppService.CreateOrUpdatePycChapter(new() { Id = chapter.Id, PycChapter = chapter });

        // Creating a chapter sets its document definition id; reader 2 sees the chapter only as a
        // draft, because it was never published.
        Assert.NotEqual(0, chapter.DocumentDefinitionId);
        LoginAs(1, 2);
        Assert.Equal("B", (await FindChaptersOfType(FindChapters.Type.OnlyDrafts)).Single().Name);
        Assert.Empty(await FindChaptersOfType(FindChapters.Type.OnlyPublished));
    }

    [Fact]
    public async Task Publishing_a_group_twice_hands_each_reader_the_chapter_once()
    {
        var chapter = await CreateChapter(2);
        await _pycAppService.PublishGroup(chapter.PycGroupId);
        await _pycAppService.PublishGroup(chapter.PycGroupId);

        var userTests = Resolve<AbpDbContext>().Set<UserTest>().Include(x => x.Answers).ToList();
        // Two readers times two questions gives 4 tests, so the second publish adds none; the
        // answers keep their seeded order.
        Assert.Equal(4, userTests.Count);
        Assert.All(userTests, x => Assert.Equal(new[] { x.QuestionText + "1", x.QuestionText + "2" }, x.Answers.Select(y => y.AnswerText)));
        // Only readers 2 and 3 are notified, each once, even though the group was published twice.
        Assert.Equal(new long[] { 2, 3 }, Resolve<InMemoryNotificationStore>().UserNotifications.Select(x => x.UserId));
        Assert.All(Resolve<AbpDbContext>().Set<PycUserChapter>(), x => Assert.Equal(chapter.PycGroupId, x.PycGroupId));
    }

    [Fact]
    public async Task A_new_version_copies_the_questions_and_is_a_draft_again()
    {
        var chapter = await CreateChapter(2);
        await _pycAppService.PublishChapter(new(chapter.Id));
        var version = await _pycAppService.NewChapterVersion(new() { PycChapterId = chapter.Id, ChapterNumber = 2 });

        // The 8 is the four seeded answers plus one copy of each, which holds when the chapter's
        // definition is definition 1, the one the seeded questions belong to.
        Assert.Equal(8, Resolve<AbpDbContext>().Set<DocumentTestAnswerDefinition>().Count());
        LoginAs(1, 2);
        Assert.Equal(2, (await FindChaptersOfType(FindChapters.Type.OnlyDrafts)).Single().ChapterNumber);
    }

    [Fact]
    public async Task Users_are_found_by_the_reader_permission_within_their_tenant()
    {
        // Passing true returns the tenant-1 users who hold PycModule.Reader, and false returns the
        // other tenant-1 users; user 5 is in neither list.
        Assert.Equal(new long[] { 2, 3 }, await FindUserIds(true));
        Assert.Equal(new long[] { 1, 4 }, await FindUserIds(false));
        await CreateGroup();
        Insert(Feature(2));

        // Even with the feature granted, the tenant-2 administrator sees no group of tenant 1.
        LoginAs(2, 5);
        Assert.Empty((await _pycAppService.GetPycGroups()).Items);
    }

    [Fact]
    public async Task Readers_read_their_published_chapters()
    {
        var chapter = await CreateChapter(1);
        await _pycAppService.PublishChapter(new(chapter.Id));

        LoginAs(1, 2);
        // Publishing gives reader 2 one user chapter in one group; its definition has a single
        // activity with SignatureLast set to false, and ReadDocument returns that definition under
        // the chapter's name, "A".
        var userChapter = (await _pycAppService.GetPycGroupsForRead()).Items.Single().PycUserChapters.Single();
        Assert.False(userChapter.DocumentDefinitionDto.DocumentActivities.Single().SignatureLast);
        Assert.Equal("A", (await _pycAppService.ReadDocument(new() { DocumentDefinitionId = chapter.DocumentDefinitionId })).Name);
    }

    [Fact]
    public async Task Readers_answer_and_sign()
    {
        var chapter = await CreateChapter(2);
        await _pycAppService.PublishChapter(new(chapter.Id));
        EntityDto<long> group = new(chapter.PycGroupId);

        LoginAs(1, 2);
        var userChapter = (await _pycAppService.GetPycGroupsForRead()).Items.Single().PycUserChapters.Single();
        // GetPycGroupForRead lists no user chapter until the reader has saved answers.
        Assert.Empty((await _pycAppService.GetPycGroupForRead(group)).PycUserChapters);
        var answers = Resolve<AbpDbContext>().Set<UserTest>().Take(2)
            .Select(x => new AnswerSelectedInputDto { UserTestId = x.Id, UserTestAnswerId = x.Answers.First().Id, IsSelected = true }).ToList();
        await _pycAppService.SaveAssessment(answers, userChapter.Id);
        // Saving the same selections twice leaves 2 selected rows, not 4.
        await _pycAppService.SaveAssessment(answers, userChapter.Id);

        Assert.Equal(2, Resolve<AbpDbContext>().Set<UserTestAnswerSelected>().Count());
        Assert.Equal(userChapter.Id, (await _pycAppService.GetPycGroupForRead(group)).PycUserChapters.Single().Id);
        LoginAs(1, 3);
        // Reader 3 may not save answers on reader 2's user chapter.
        await Assert.ThrowsAsync<UserFriendlyException>(() => _pycAppService.SaveAssessment(answers, userChapter.Id));
    }

    [Fact]
    public async Task Calls_are_refused_without_permission_feature_or_document_type()
    {
        // A chapter of document type 9 is refused with this message; a reader may not create
        // groups, user 4 may not list them, and tenant 2, which lacks the feature, is refused with
        // a message that names it.
        Assert.Equal("El registro solicitado no existe.", (await Assert.ThrowsAsync<UserFriendlyException>(() => CreateChapter(9))).Message);
        LoginAs(1, 2);
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => CreateGroup());
        LoginAs(1, 4);
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => _pycAppService.GetPycGroups());
        LoginAs(2, 5);
        Assert.Contains("App.PycModule", (await Assert.ThrowsAsync<AbpAuthorizationException>(() => _pycAppService.GetPycGroups())).Message);
    }

    private static TenantFeatureSetting Feature(int tenantId) => new() { TenantId = tenantId, Name = "App.PycModule", Value = "true" };

    /// <summary>
    /// Grants the parent PycModule permission plus PycModule.&lt;role&gt;.
    /// </summary>
    private static User NewUser(int tenantId, string role) => new()
    {
        TenantId = tenantId,
        Permissions = new[] { "PycModule", "PycModule." + role }.Select(x => new UserPermissionSetting { Name = x, IsGranted = true }).ToList()
    };

    /// <summary>
    /// Sets the test session directly, so later service calls run as this tenant and user.
    /// </summary>
    private void LoginAs(int tenantId, long userId)
    {
        AbpSession.TenantId = tenantId;
        AbpSession.UserId = userId;
    }

    private void Insert(params object[] entities)
    {
        var context = Resolve<AbpDbContext>();
        context.AddRange(entities);
        context.SaveChanges();
    }

    private Task<PycGroupDto> CreateGroup() => _pycAppService.CreateOrUpdatePycGroup(new() { PycGroup = new() });

    /// <summary>
    /// Creates a fresh group first, so two chapters never share a group.
    /// </summary>
    private async Task<PycChapterDto> CreateChapter(long documentTypeId) => await _pycAppService.CreateOrUpdatePycChapter(
        new() { PycChapter = new() { Name = "A", PycGroupId = (await CreateGroup()).Id, DocumentTypeId = documentTypeId } });

    /// <summary>
    /// Leaves PycGroupId and paging at their defaults.
    /// </summary>
    private async Task<IReadOnlyList<PycChapterDto>> FindChaptersOfType(FindChapters.Type type) =>
        (await _pycAppService.FindPycChapters(new() { Type = type })).Items;

    private async Task<IEnumerable<long>> FindUserIds(bool isGranted) =>
        (await _pycAppService.FindUsers(new() { IsGranted = isGranted })).Items.Select(x => x.Id);
}
