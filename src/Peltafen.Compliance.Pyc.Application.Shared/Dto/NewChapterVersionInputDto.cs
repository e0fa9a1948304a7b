/*
 * Names the chapter to copy, the new chapter number and a tenant by id.
 */
namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public class NewChapterVersionInputDto
{
    public long PycChapterId { get; set; }

    public int ChapterNumber { get; set; }

    public EntityDto TenantInputDto { get; set; }
}
