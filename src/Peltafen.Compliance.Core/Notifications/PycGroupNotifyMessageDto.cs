/*
 * Carries a Pyc group's id and name.
 */
namespace Peltafen.Compliance.Notifications;

public class PycGroupNotifyMessageDto
{
    public long PycGroupId { get; set; }

    public string PycGroupName { get; set; }
}
