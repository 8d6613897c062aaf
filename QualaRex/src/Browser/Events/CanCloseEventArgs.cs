/*
 * Carries the page's answer on whether the app may close now.
 */
using System;

namespace QualaRex.Browser.Events
{
    public class CanCloseEventArgs : EventArgs
    {
        public bool CanClose { get; set; }
    }
}
