// Stand-in for Android.Webkit: the WebView prints each address that it loads and each script that it
// runs, and keeps the address of the page that it shows; the page, that is stubs/Launcher, calls its
// JavaScript interfaces by name, as Android does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;

namespace Android.Webkit
{
    public enum CacheModes
    {
        Normal
    }

    public class WebSettings
    {
        public enum RenderPriority
        {
            High
        }

        public enum LayoutAlgorithm
        {
            SingleColumn
        }

        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public CacheModes CacheMode { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool AllowContentAccess { get; set; }
        public bool AllowFileAccess { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool DatabaseEnabled { get; set; }

        public void SetRenderPriority(RenderPriority Priority)
        {
        }

        public void SetAppCacheEnabled(bool Flag)
        {
        }

        public void SetSupportZoom(bool Support)
        {
        }

        public void SetLayoutAlgorithm(LayoutAlgorithm Algorithm)
        {
        }
    }

    public class WebChromeClient
    {
    }

    public class WebViewClient
    {
    }

    public interface IValueCallback
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }

    public class WebView : Views.View
    {
        private const string AssetPrefix = "file:///android_asset/";
        private readonly Dictionary<string, Java.Lang.Object> Interfaces = new Dictionary<string, Java.Lang.Object>();

        internal static WebView Current { get; private set; }

        public WebView(Context Context) : base(Context)
        {
            Current = this;
        }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        public void SetWebChromeClient(WebChromeClient Client)
        {
        }

        /// <summary>
        /// The client is dropped, so no page callbacks ever reach it.
        /// </summary>
        public void SetWebViewClient(WebViewClient Client)
        {
        }

        public void LoadUrl(string Url)
        {
            // Nothing is loaded or rendered. An android_asset address is only checked for a
            // matching file under Assets beside the program, and the printed line says whether it
            // exists.
            string Asset = Url.StartsWith(AssetPrefix) ? (File.Exists(Path.Combine(AppContext.BaseDirectory, "Assets", Url.Substring(AssetPrefix.Length))) ? " (asset found)" : " (no such asset)") : "";
            this.Url = Url;
            Console.WriteLine("LoadUrl " + Url + Asset);
        }

        public void EvaluateJavascript(string Script, IValueCallback ResultCallback)
        {
            // The script is printed, not run, and the result callback is never called.
            Console.WriteLine("EvaluateJavascript " + Script);
        }

        public void AddJavascriptInterface(Java.Lang.Object Object, string Name)
        {
            Interfaces[Name] = Object;
        }

        internal void CallInterface(string Name, string Method, params object[] Args)
        {
            var Object = Interfaces[Name];
            Object.GetType().GetMethods().Single(M => M.Name == Method && M.IsDefined(typeof(JavascriptInterfaceAttribute))).Invoke(Object, Args);
        }
    }
}
