/*
 * Records one user's activity on one document: the document, its definition and type, the
 * UserDocumentType row, and whether it was signed.
 */
namespace Peltafen.Compliance.Documents;

public class DocumentActivity : Entity<long>, IMustHaveTenant
{
    public virtual int TenantId { get; set; }

    public virtual long UserId { get; set; }

    public virtual long DocumentId { get; set; }

    public virtual long UserDocumentTypeId { get; set; }

    public virtual long DocumentDefinitionId { get; set; }

    /// <summary>
    /// AddDocumentUserDocumentType sets this navigation rather than the id.
    /// </summary>
    public virtual DocumentDefinition DocumentDefinition { get; set; }

    public virtual long DocumentTypeId { get; set; }

    public virtual DocumentType DocumentType { get; set; }

    public virtual bool SignatureLast { get; set; }
}
