/*
 * A paged request that adds an IsGranted flag.
 */
namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public class FindChapterPermissionsInput : PagedResultRequestDto
{
    public bool IsGranted { get; set; }
}
