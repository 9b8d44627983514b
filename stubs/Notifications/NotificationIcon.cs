// Stand-in for Assets.SimpleAndroidNotifications.NotificationIcon, not the real library:
// only the enum type, which src's NotificationParams uses for a field.
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star
    }
}
