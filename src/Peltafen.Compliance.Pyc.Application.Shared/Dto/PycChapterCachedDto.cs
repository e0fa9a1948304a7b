/*
 * A cached chapter record that holds only the id of its group.
 */
namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public class PycChapterCachedDto
{
    public long PycGroupId { get; set; }
}
