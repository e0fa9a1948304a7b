/*
 * A request that carries only the id of the document definition to read.
 */
namespace Peltafen.Compliance.Documents.Dto;

public class GetDocumentDefinitionDto
{
    public long DocumentDefinitionId { get; set; }
}
