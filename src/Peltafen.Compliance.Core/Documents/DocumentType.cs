/*
 * An entity holding the name of a document type, keyed by a long id.
 */
namespace Peltafen.Compliance.Documents;

public class DocumentType : Entity<long>
{
    public virtual string Name { get; set; }
}
