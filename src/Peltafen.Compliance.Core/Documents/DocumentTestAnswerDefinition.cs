/*
 * An answer option for one test question, found by question id and marked correct or not.
 */
namespace Peltafen.Compliance.Documents;

public class DocumentTestAnswerDefinition : Entity<long>
{
    public virtual long DocumentTestQuestionDefinitionId { get; set; }

    public virtual string AnswerText { get; set; }

    public virtual bool AnswerIsCorrect { get; set; }
}
