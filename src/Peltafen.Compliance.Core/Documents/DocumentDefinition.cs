/*
 * A tenant's document template with a name, a description and a default DocumentType, used when
 * AddDocumentUserDocumentType gets no type.
 */
namespace Peltafen.Compliance.Documents;

public class DocumentDefinition : Entity<long>, IMustHaveTenant
{
    public virtual int TenantId { get; set; }

    public virtual string Name { get; set; }

    public virtual string Description { get; set; }

    public virtual long DocumentTypeId { get; set; }

    public virtual DocumentType DocumentType { get; set; }
}
