/*
 * Carries the new network access state as the enum member's name.
 */
using System;

namespace QualaRex.Browser.Events
{
    public class ConnectionChangedEventArgs : EventArgs
    {
        public string ConnectionType { get; set; }
    }
}
