/*
 * Opens a URI in the system browser or in the app, according to LaunchMode. Open starts the async
 * call and returns without waiting for it.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace QualaRex.Helpers
{
    public class Browser
    {
        public void Open(Uri Uri, BrowserLaunchMode LaunchMode)
        {
            OpenBrowserInternal(Uri, LaunchMode);
        }

        private async Task OpenBrowserInternal(Uri Uri, BrowserLaunchMode LaunchMode)
        {
            await Xamarin.Essentials.Browser.OpenAsync(Uri, LaunchMode);
        }
    }
}
