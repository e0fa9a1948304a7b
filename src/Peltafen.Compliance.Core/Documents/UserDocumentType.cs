/*
 * The document type a user holds for a definition; it is created by AddDocumentUserDocumentType
 * and referenced by DocumentActivity.
 */
namespace Peltafen.Compliance.Documents;

public class UserDocumentType : Entity<long>, IMustHaveTenant
{
    public virtual int TenantId { get; set; }

    public virtual long UserId { get; set; }

    public virtual long DocumentDefinitionId { get; set; }

    public virtual long DocumentTypeId { get; set; }
}
