/*
 * An answer option belonging to one UserTest, with its text and whether it is correct.
 */
namespace Peltafen.Compliance.Documents;

public class UserTestAnswer : Entity<long>, IMustHaveTenant
{
    public virtual int TenantId { get; set; }

    public virtual long UserTestId { get; set; }

    public virtual string AnswerText { get; set; }

    public virtual bool AnswerIsCorrect { get; set; }
}
