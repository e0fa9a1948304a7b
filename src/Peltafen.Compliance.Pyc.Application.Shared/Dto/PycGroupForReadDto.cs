/*
 * A group for reading, with an optional chapter count and its chapter assignments.
 */
namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public class PycGroupForReadDto : EntityDto<long>
{
    public string Name { get; set; }

    public int? CantChapters { get; set; }

    public List<PycUserChapterDto> PycUserChapters { get; set; }
}
