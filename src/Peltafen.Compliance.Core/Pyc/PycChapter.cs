/*
 * A tenant's audited, soft-deletable chapter within a PycGroup, tied to a DocumentDefinition and
 * holding a copy of its name and description; PycGroupName repeats the group's name.
 */
using Peltafen.Compliance.Documents;

namespace Peltafen.Compliance.Pyc.Core;

public class PycChapter : FullAuditedEntity<long>, IMustHaveTenant
{
    public virtual int TenantId { get; set; }

    public virtual string Name { get; set; }

    public virtual string Description { get; set; }

    public virtual int ChapterNumber { get; set; }

    public virtual ActivityEnum.Activity Activity { get; set; }

    /// <summary>
    /// New chapters start as drafts and as new; Activity defaults to Draft, the enum's zero value.
    /// </summary>
    public virtual bool IsDraft { get; set; } = true;

    public virtual bool IsNew { get; set; } = true;

    public virtual long PycGroupId { get; set; }

    public virtual PycGroup PycGroup { get; set; }

    public virtual string PycGroupName { get; set; }

    public virtual long DocumentDefinitionId { get; set; }

    public virtual DocumentDefinition DocumentDefinition { get; set; }

    /// <summary>
    /// Initialized so the required owned navigation is never null on insert.
    /// </summary>
    public virtual DocumentDefinitionCached DocumentDefinitionCached { get; set; } = new DocumentDefinitionCached();
}
