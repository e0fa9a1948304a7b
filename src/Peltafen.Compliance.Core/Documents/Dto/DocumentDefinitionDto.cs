/*
 * A document definition with its activities; the mapping from its own subclass lets a
 * DocumentDefinitionAndDocumentDto be copied into this base shape.
 */
using Abp.AutoMapper;

namespace Peltafen.Compliance.Documents.Dto;

[AutoMapFrom(typeof(DocumentDefinitionAndDocumentDto))]
public class DocumentDefinitionDto : EntityDto<long>
{
    public string Name { get; set; }

    public string Description { get; set; }

    public long DocumentTypeId { get; set; }

    public List<DocumentActivityDto> DocumentActivities { get; set; }
}
