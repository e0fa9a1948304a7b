/*
 * A tenant's named, audited group of chapters; each PycChapter points back to it by PycGroupId.
 */
namespace Peltafen.Compliance.Pyc.Core;

public class PycGroup : FullAuditedEntity<long>, IMustHaveTenant
{
    public virtual int TenantId { get; set; }

    public virtual string Name { get; set; }

    public virtual ICollection<PycChapter> PycChapters { get; set; }
}
