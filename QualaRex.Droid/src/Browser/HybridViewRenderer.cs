/*
 * Hosts a HybridView inside an Android WebView and connects the two in both directions.
 * OnElementChanged subscribes to the element's events and then, on the main thread, builds and
 * configures one WebView, registers a JsFunctions bridge on it and raises OnInit. The handlers
 * turn element events into native actions or into script calls inside the page. JsFunctions
 * carries page calls back to the element and returns each result through a callback index. The
 * WebView, the element and a pending external link live in static fields, so every renderer
 * instance shares them.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.Interop;
using Java.Lang;
using Newtonsoft.Json;
using System;
using QualaRex.Browser;
using QualaRex.Browser.Events;
using QualaRex.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Device = QualaRex.Droid.Helpers.Device;
using WebView = Android.Webkit.WebView;

[assembly: ExportRenderer(typeof(HybridView), typeof(QualaRex.Droid.Browser.HybridViewRenderer))]

namespace QualaRex.Droid.Browser
{
    public class HybridViewRenderer : ViewRenderer<HybridView, WebView>
    {
        /// <summary>
        /// Static so the event handlers and the back-button handler all reach the same WebView;
        /// each new control built in OnElementChanged replaces it.
        /// </summary>
        private static WebView InternalView;
        public static HybridView HybridView;
        /// <summary>
        /// Set by SetExternalLink, possibly before any renderer exists, and copied onto the element
        /// in OnElementChanged; a later call does not reach an element that is already attached.
        /// </summary>
        private static string ExternalLink { get; set; }
        private readonly Context BaseContext;

        public HybridViewRenderer() : base()
        {
            BaseContext = Context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<HybridView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // The newest element overwrites the static field, which the bridge and the
                // handlers then use.
                HybridView = e.NewElement;
                HybridView.ExternalLink = ExternalLink;
                HybridView.OnLoadUrl += HybridView_OnLoadUrl;
                HybridView.OnAppResumed += HybridView_OnAppResumed;
                HybridView.OnColorChanged += HybridView_OnColorChanged;
                HybridView.OnHapticFeedbackRequested += HybridView_OnHapticFeedbackRequested;
                HybridView.OnCanClose += HybridView_OnCanClose;
                HybridView.AddContact += HybridView_AddContact;

				Device.MainWindow.OnBackButtonClick += MainWindow_OnBackButtonClick;
            }

            // Control creation is deferred to the main thread and skipped when a native control
            // already exists, so later calls reuse the existing WebView.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                if (Control == null)
                {
                    InternalView = new WebView(BaseContext);
                    InternalView.Settings.LoadWithOverviewMode = true;
                    InternalView.Settings.UseWideViewPort = true;
                    InternalView.Settings.BuiltInZoomControls = false;
                    InternalView.Settings.CacheMode = CacheModes.Normal;
                    InternalView.Settings.JavaScriptEnabled = true;
                    // File URLs may not read other files or other origins, while general file and
                    // content access stay on for pages loaded from the app's assets.
                    InternalView.Settings.AllowFileAccessFromFileURLs = false;
                    InternalView.Settings.AllowUniversalAccessFromFileURLs = false;
                    InternalView.Settings.AllowContentAccess = true;
                    InternalView.Settings.AllowFileAccess = true;
                    InternalView.Settings.DomStorageEnabled = true;
                    InternalView.Settings.DatabaseEnabled = true;
                    InternalView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
                    InternalView.Settings.SetAppCacheEnabled(true);
                    InternalView.SetBackgroundColor(Android.Graphics.Color.White);
                    InternalView.Settings.SetSupportZoom(false);
                    InternalView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
                    InternalView.SetLayerType(LayerType.Hardware, null);
                    InternalView.LayoutParameters = new Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    InternalView.SetWebChromeClient(new WebChromeClient());
                    InternalView.SetWebViewClient(new WebViewClient());
                    InternalView.RootView.HapticFeedbackEnabled = true;

                    SetNativeControl(InternalView);

                    // The bridge receives the element and WebView current at this moment; page
                    // script reaches it under the given global name.
                    Control.AddJavascriptInterface(new JsFunctions(HybridView, InternalView), "ZalveliaPhoneBrigde");

                    // Raised last, after InternalView is assigned, because handlers such as
                    // HybridView_OnLoadUrl dereference it.
                    HybridView.OnInit();
                }
            });
        }

        public static void SetExternalLink(string Url)
        {
            ExternalLink = Url;
        }

        private void HybridView_OnLoadUrl(object sender, UrlLoadedEventArgs e)
        {
            if (e.Url.StartsWith("http"))
            {
                InternalView.LoadUrl(e.Url);
            }
            else
            {
                InternalView.LoadUrl("file:///android_asset/" + e.Url);
            }
        }

        private void HybridView_OnAppResumed(object sender, EventArgs e)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                // The typeof guard lets a page that defines no resume function ignore the call
                // without a script error.
                InternalView.EvaluateJavascript("if(typeof MobileAppResumed !== 'undefined') { window.MobileAppResumed(); }", null);
            });
        }

        private void HybridView_OnCanClose(object sender, CanCloseEventArgs e)
        {
            // The flag is stored first because MainWindow_OnBackButtonClick reads it to decide
            // whether the page should handle back presses.
            Device.MainWindow.CanGoBack = e.CanClose;
            if (e.CanClose)
            {
                Device.MainWindow.OnBackPressed();
            }
        }

        private void HybridView_OnColorChanged(object sender, ColorChangedEventArgs e)
        {
            Device.ChangeStatusBarColor(e.Color);
        }

        private bool MainWindow_OnBackButtonClick(object sender)
        {
            // While closing is not allowed, the press is passed to the page's GoBack function if
            // one exists; true is returned in both cases.
            if (!Device.MainWindow.CanGoBack)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                    InternalView.EvaluateJavascript("if(typeof GoBack !== 'undefined') { GoBack(); }", null);
                });
            }
            return true;
        }

        private void HybridView_OnHapticFeedbackRequested(object sender, HapticFeedbackRequestedEventArgs e)
        {
            // Feedback maps to a short keyboard tap and Notification to a long press; any other
            // type does nothing.
            if (e.Type == Types.Feedback)
            {
                InternalView.RootView.PerformHapticFeedback(FeedbackConstants.KeyboardTap);
            }
            else if (e.Type == Types.Notification)
            {
                InternalView.RootView.PerformHapticFeedback(FeedbackConstants.LongPress);
            }
        }

        private void HybridView_AddContact(object sender, AddContactEventArgs e)
        {
            // Each result shows a matching message box in the page when its UI object exists; the
            // text holds an English and a German variant separated by a bar for the page's
            // formatter.
            AddResult Result = Contacts.Add(e);
            if (Result == AddResult.Success)
            {
                InternalView.EvaluateJavascript("if(typeof ZalveliaGenericUi !== 'undefined') { ZalveliaGenericUi.Page.ShowMessageBox('Success', ZalveliaLanguage.FormatString('Contact successfully saved.|Kontakt wurde gespeichert.')); }", null);
            }
            else if (Result == AddResult.Exists)
            {
                InternalView.EvaluateJavascript("if(typeof ZalveliaGenericUi !== 'undefined') { ZalveliaGenericUi.Page.ShowMessageBox('Warning', ZalveliaLanguage.FormatString('Contact already exists.|Kontakt existiert bereits.')); }", null);
            }
            else if (Result == AddResult.Error)
            {
                InternalView.EvaluateJavascript("if(typeof ZalveliaGenericUi !== 'undefined') { ZalveliaGenericUi.Page.ShowMessageBox('Error', ZalveliaLanguage.FormatString('Contact could not be saved.|Kontakt konnte nicht gespeichert werden.')); }", null);
            }
        }
    }

    /// <summary>
    /// Object exposed to page script; its one exported method lets the page call into the element.
    /// </summary>
    public class JsFunctions : Java.Lang.Object
    {
        private readonly HybridView _CurrentView;
        private readonly WebView _InternalView;

        public JsFunctions(HybridView HybridView, WebView InternalView)
        {
            this._CurrentView = HybridView;
            this._InternalView = InternalView;
        }

        /// <summary>
        /// The work runs on the main thread because the WebView may only be read there; calls are
        /// dropped silently unless the current page is on https or in the app's assets.
        /// </summary>
        [JavascriptInterface]
        [Export]
        public void Invoke(string Method, string Parameter, int CallbackIndex)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                string PageUrl = _InternalView.Url ?? "";
                if (!PageUrl.StartsWith("https://") && !PageUrl.StartsWith("file:///android_asset/"))
                {
                    return;
                }

                object Result = _CurrentView.OnInvoke(Method, Parameter);
                // The JSON result is placed inside a single-quoted script string, so backslashes
                // are doubled before quotes are escaped, which keeps the added escapes from being
                // doubled; for the string result it's, SerializeObject gives "it's" and the script
                // receives '"it\'s"'.
                _InternalView.EvaluateJavascript("ZalveliaInteract.Return(" + CallbackIndex + ", '" + JsonConvert.SerializeObject(Result).Replace("\\", "\\\\").Replace("'", "\\'") + "');", null);
            });
        }
    }
}
