/*
 * A chapter handed to one user, linking the document definition, chapter and group ids and
 * carrying the definition's details.
 */
using Peltafen.Compliance.Documents.Dto;

namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public class PycUserChapterDto : EntityDto<long>
{
    public long DocumentDefinitionId { get; set; }

    public long PycChapterId { get; set; }

    public long PycGroupId { get; set; }

    public DocumentDefinitionDto DocumentDefinitionDto { get; set; }
}
