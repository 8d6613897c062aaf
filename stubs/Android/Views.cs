// Stand-in for Android.Graphics, Android.Views and Android.Widget: the views that QualaRex makes,
// the window's status bar and the haptic feedback, each printed as one line on standard output.
using System;
using System.Globalization;
using Android.Content;
using Android.Graphics;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly uint Argb;

        private Color(uint Argb)
        {
            this.Argb = Argb;
        }

        public static Color White => new Color(0xFFFFFFFF);

        public static Color ParseColor(string ColorString)
        {
            // Only #RRGGBB and #AARRGGBB are accepted, where Android's parseColor also takes names
            // such as red. The six-digit form gets full alpha, so #336699 becomes #FF336699.
            if (ColorString == null || !ColorString.StartsWith("#") || (ColorString.Length != 7 && ColorString.Length != 9)
                || !uint.TryParse(ColorString.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint Value))
            {
                throw new Java.Lang.Exception("Unknown color");
            }
            return new Color(ColorString.Length == 7 ? Value | 0xFF000000 : Value);
        }

        public override string ToString()
        {
            return "#" + Argb.ToString("X8");
        }
    }
}

namespace Android.Views
{
    public enum LayerType
    {
        None,
        Software,
        Hardware
    }

    public enum FeedbackConstants
    {
        LongPress = 0,
        VirtualKey = 1,
        KeyboardTap = 3
    }

    public class View
    {
        public View(Context Context)
        {
        }

        /// <summary>
        /// Returns the view itself, where Android gives the top of its view hierarchy.
        /// </summary>
        public View RootView => this;
        public bool HapticFeedbackEnabled { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public bool PerformHapticFeedback(FeedbackConstants FeedbackConstant)
        {
            if (HapticFeedbackEnabled)
            {
                Console.WriteLine("PerformHapticFeedback " + FeedbackConstant);
            }
            return HapticFeedbackEnabled;
        }

        public void SetBackgroundColor(Color Color)
        {
        }

        public void SetLayerType(LayerType LayerType, object Paint)
        {
        }
    }

    public static class ViewGroup
    {
        public class LayoutParams
        {
            public const int MatchParent = -1;

            public LayoutParams(int Width, int Height)
            {
            }
        }
    }

    public class Window
    {
        public void SetStatusBarColor(Color Color)
        {
            Console.WriteLine("SetStatusBarColor " + Color);
        }
    }
}

namespace Android.Widget
{
    public static class RelativeLayout
    {
        public class LayoutParams : Views.ViewGroup.LayoutParams
        {
            public LayoutParams(int Width, int Height) : base(Width, Height)
            {
            }
        }
    }
}
