/*
 * Carries a color string sent by the page; raised only on Android.
 */
using System;

namespace QualaRex.Browser.Events
{
    public class ColorChangedEventArgs : EventArgs
    {
        public string Color { get; set; }
    }
}
