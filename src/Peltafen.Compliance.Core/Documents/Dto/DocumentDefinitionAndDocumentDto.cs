/*
 * Adds no members: AutoMapper maps it from DocumentDefinition, and it reuses every field of its
 * base.
 */
using Abp.AutoMapper;

namespace Peltafen.Compliance.Documents.Dto;

[AutoMapFrom(typeof(DocumentDefinition))]
public class DocumentDefinitionAndDocumentDto : DocumentDefinitionDto
{
}
