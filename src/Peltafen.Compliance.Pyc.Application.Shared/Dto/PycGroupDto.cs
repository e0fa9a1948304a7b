/*
 * A group transfer object: the EntityDto id plus a display name.
 */
namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public class PycGroupDto : EntityDto<long>
{
    public string Name { get; set; }
}
