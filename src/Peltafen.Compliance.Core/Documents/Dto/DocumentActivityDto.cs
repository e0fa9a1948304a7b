/*
 * A read-only copy of a document activity, which AutoMapper maps from DocumentActivity.
 */
using Abp.AutoMapper;

namespace Peltafen.Compliance.Documents.Dto;

[AutoMapFrom(typeof(DocumentActivity))]
public class DocumentActivityDto
{
    public long DocumentId { get; set; }

    public bool SignatureLast { get; set; }
}
