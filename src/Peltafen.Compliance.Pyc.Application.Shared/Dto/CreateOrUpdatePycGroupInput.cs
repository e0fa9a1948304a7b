/*
 * A group save request; a null Id creates a group, and a set Id updates that group.
 */
namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public class CreateOrUpdatePycGroupInput
{
    public long? Id { get; set; }

    public PycGroupDto PycGroup { get; set; }
}
