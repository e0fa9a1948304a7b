/*
 * A paged chapter search, filtered by a FindChapters.Type such as drafts or published.
 */
namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public class FindChaptersInputDto : PagedResultRequestDto
{
    public FindChapters.Type Type { get; set; }

    public long PycGroupId { get; set; }
}
