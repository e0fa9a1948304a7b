/*
 * A test question, holding its text and the document definition it belongs to.
 */
namespace Peltafen.Compliance.Documents;

public class DocumentTestQuestionDefinition : Entity<long>
{
    public virtual long DocumentDefinitionId { get; set; }

    public virtual string QuestionText { get; set; }
}
