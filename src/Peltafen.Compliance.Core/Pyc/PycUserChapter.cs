/*
 * Assigns one chapter to one user, repeating the chapter's group and definition ids alongside the
 * chapter link.
 */
using Peltafen.Compliance.Documents;

namespace Peltafen.Compliance.Pyc.Core;

public class PycUserChapter : Entity<long>, IMustHaveTenant
{
    public virtual int TenantId { get; set; }

    public virtual long UserId { get; set; }

    public virtual long PycChapterId { get; set; }

    public virtual PycChapter PycChapter { get; set; }

    public virtual long PycGroupId { get; set; }

    public virtual long DocumentDefinitionId { get; set; }

    public virtual DocumentDefinition DocumentDefinition { get; set; }
}
