/*
 * Whether a given answer of a UserTest was selected; the fields match AnswerSelectedInputDto.
 */
namespace Peltafen.Compliance.Documents;

public class UserTestAnswerSelected : Entity<long>, IMustHaveTenant
{
    public virtual int TenantId { get; set; }

    public virtual long UserTestId { get; set; }

    public virtual long UserTestAnswerId { get; set; }

    public virtual bool IsSelected { get; set; }
}
