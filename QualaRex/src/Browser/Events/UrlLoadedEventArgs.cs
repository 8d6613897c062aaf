/*
 * Carries the URL or local file path that subscribers should load.
 */
using System;

namespace QualaRex.Browser.Events
{
    public class UrlLoadedEventArgs : EventArgs
    {
        public string Url { get; set; }
    }
}
