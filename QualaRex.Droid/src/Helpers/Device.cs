/*
 * Holds the main activity for other code to use, and sets its status bar from a parsed color
 * string on the main thread.
 */
using Android.Graphics;
using Farbe = Android.Graphics.Color;

namespace QualaRex.Droid.Helpers
{
    public class Device
    {
        public static MainActivity MainWindow { get; set; }

        public static void ChangeStatusBarColor(string Color)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                MainWindow.SetStatusBarColor(Farbe.ParseColor(Color));
            });
        }
    }
}
