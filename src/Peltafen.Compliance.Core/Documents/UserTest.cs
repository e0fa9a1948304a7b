/*
 * One test question given under a UserDocumentType, with the question text copied and its own
 * answer rows.
 */
namespace Peltafen.Compliance.Documents;

public class UserTest : Entity<long>, IMustHaveTenant
{
    public virtual int TenantId { get; set; }

    public virtual long UserDocumentTypeId { get; set; }

    public virtual long DocumentTestQuestionDefinitionId { get; set; }

    public virtual bool IsCorrect { get; set; }

    public virtual string QuestionText { get; set; }

    /// <summary>
    /// Starts as an empty list, so answers can be added without a null check.
    /// </summary>
    public virtual ICollection<UserTestAnswer> Answers { get; set; } = new List<UserTestAnswer>();
}
