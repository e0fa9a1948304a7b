/*
 * A tenant's document of one definition; Publish sets IsPublished, which activity reads can filter
 * on.
 */
namespace Peltafen.Compliance.Documents;

public class Document : Entity<long>, IMustHaveTenant
{
    public virtual int TenantId { get; set; }

    public virtual long DocumentDefinitionId { get; set; }

    public virtual bool IsPublished { get; set; }
}
