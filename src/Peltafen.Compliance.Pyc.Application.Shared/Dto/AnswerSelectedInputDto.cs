/*
 * Input for one answer choice: which test, which answer, and whether it was selected.
 */
namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public class AnswerSelectedInputDto
{
    public long UserTestId { get; set; }

    public long UserTestAnswerId { get; set; }

    public bool IsSelected { get; set; }
}
