/*
 * Publishes a group notification under App.PycGroupNotify: the message is wrapped in
 * MessageNotificationData, the group id and name are added as extra entries, and ABP's publisher
 * sends it to the given users with the given severity.
 */
using Abp.Notifications;

namespace Peltafen.Compliance.Notifications;

public class AppNotifier : IAppNotifier, ITransientDependency
{
    public INotificationPublisher NotificationPublisher { get; set; }

    public Task PycGroupNotify(long senderUserId, string message, PycGroupNotifyMessageDto data, NotificationSeverity severity, UserIdentifier[] users)
    {
        var notificationData = new MessageNotificationData(message);
        notificationData["PycGroupId"] = data.PycGroupId;
        notificationData["PycGroupName"] = data.PycGroupName;
        return NotificationPublisher.PublishAsync("App.PycGroupNotify", notificationData, severity: severity, userIds: users);
    }
}
