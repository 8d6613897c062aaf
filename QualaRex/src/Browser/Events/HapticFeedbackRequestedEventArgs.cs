/*
 * Haptic request in which Type says which mode field is set; the other mode field keeps its
 * default.
 */
using System;

namespace QualaRex.Browser.Events
{
    public class HapticFeedbackRequestedEventArgs : EventArgs
    {
        public Types Type { get; set; }
        public FeedbackModes FeedbackMode { get; set; }
        public NotificationModes NotificationMode { get; set; }

    }
}
