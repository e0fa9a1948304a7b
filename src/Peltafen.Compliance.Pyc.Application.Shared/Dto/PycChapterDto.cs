/*
 * Chapter data for clients, with the group name, the definition id and the document type id
 * flattened in.
 */
namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public class PycChapterDto : EntityDto<long>
{
    public string Name { get; set; }

    public string Description { get; set; }

    public int ChapterNumber { get; set; }

    public long PycGroupId { get; set; }

    public string PycGroupName { get; set; }

    public long DocumentTypeId { get; set; }

    public long DocumentDefinitionId { get; set; }
}
