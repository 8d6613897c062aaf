/*
 * Delegate signatures for browser events, each taking the sender plus an arguments object; seven
 * use their own argument types, while app-resumed and external-link handlers get plain EventArgs.
 */
using System;

namespace QualaRex.Browser.Events
{
    /// <summary>
    /// EventArgs comes from the System import above, so these two handlers receive no
    /// event-specific data.
    /// </summary>
    public delegate void AppResumedEventHandler(object sender, EventArgs e);
    public delegate void ExternalLinkEventHandler(object sender, EventArgs e);
    public delegate void UrlLoadedEventHandler(object sender, UrlLoadedEventArgs e);
    public delegate void StatusBarStyleChangedHandler(object sender, StatusBarStyleChangedEventArgs e);
    public delegate void ConnectionChangedEventHandler(object sender, ConnectionChangedEventArgs e);
    public delegate void HapticFeedbackRequestedHandler (object sender, HapticFeedbackRequestedEventArgs e);
    public delegate void ColorChangedEventHandler (object sender, ColorChangedEventArgs e);
    public delegate void CanCloseEventHandler (object sender, CanCloseEventArgs e);
    public delegate void AddContactHandler (object sender, AddContactEventArgs e);
}
