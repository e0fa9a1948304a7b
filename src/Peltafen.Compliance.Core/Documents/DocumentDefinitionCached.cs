/*
 * Name and Description copied from a DocumentDefinition by AutoMapper, and stored as an owned part
 * of PycChapter.
 */
using Abp.AutoMapper;

namespace Peltafen.Compliance.Documents;

[AutoMapFrom(typeof(DocumentDefinition))]
public class DocumentDefinitionCached
{
    public virtual string Name { get; set; }

    public virtual string Description { get; set; }
}
