/*
 * A chapter save request; a null Id creates a chapter, and a set Id updates that chapter.
 */
namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public class CreateOrUpdatePycChapterInput
{
    public long? Id { get; set; }

    public PycChapterDto PycChapter { get; set; }
}
