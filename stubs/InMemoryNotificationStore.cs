// Stand-in for Abp.ZeroCore's NotificationStore, in memory.
using Abp.Notifications;

namespace Abp.Zero;

/// <summary>
/// Keeps notifications in memory lists, whereas Abp.ZeroCore's store writes them to database
/// tables.
/// </summary>
public class InMemoryNotificationStore : NullNotificationStore, INotificationStore, ISingletonDependency
{
    public List<NotificationInfo> Notifications { get; } = new();

    public List<UserNotificationInfo> UserNotifications { get; } = new();

    public new Task InsertNotificationAsync(NotificationInfo notification) => Add(Notifications, notification);

    public new Task<NotificationInfo> GetNotificationOrNullAsync(Guid notificationId) => Task.FromResult(Notifications.Find(x => x.Id == notificationId));

    public new Task InsertUserNotificationAsync(UserNotificationInfo userNotification) => Add(UserNotifications, userNotification);

    private static Task Add<T>(List<T> list, T item)
    {
        list.Add(item);
        return Task.CompletedTask;
    }
}
