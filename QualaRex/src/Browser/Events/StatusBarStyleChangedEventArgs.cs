/*
 * Carries the status bar style parsed from the page's style name.
 */
using System;

namespace QualaRex.Browser.Events
{
    public class StatusBarStyleChangedEventArgs : EventArgs
    {
        public StatusBarStyleTypes StyleType { get; set; }
    }
}
