/*
 * The contract for sending a message about a Pyc group to chosen users.
 */
using Abp.Notifications;

namespace Peltafen.Compliance.Notifications;

public interface IAppNotifier
{
    Task PycGroupNotify(long senderUserId, string message, PycGroupNotifyMessageDto data, NotificationSeverity severity, UserIdentifier[] users);
}
