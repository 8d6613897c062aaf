/*
 * Enumerations for status bar style, event kind, haptic feedback strength and notification
 * outcome, each with explicit values starting at zero.
 */
namespace QualaRex.Browser.Events
{
    public enum StatusBarStyleTypes
    {
        Light = 0,
        Dark = 1
    }

    public enum Types
    {
        Feedback = 0,
        Notification = 1
    }

    public enum FeedbackModes
    {
        Heavy = 0,
        Medium = 1,
        Light = 2
    }

    public enum NotificationModes
    {
        Success = 0,
        Warning = 1,
        Error = 2
    }

}
