// Stand-in for Xamarin.Forms' Android platform over the real Xamarin.Forms core: Forms.Init with the
// phone's platform services, the activity that loads the App, and the renderers that it creates.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        internal static Context Context { get; private set; }

        public static void Init(Context Activity, Bundle Bundle)
        {
            Context = Activity;
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }

        private class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action Action)
            {
                // Runs the action at once on the calling thread, where Android posts it to the
                // main thread's looper to run later.
                Action();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public void OpenUriAction(Uri Uri)
            {
                Console.WriteLine("OpenUri " + Uri);
            }

            /// <summary>
            /// These members throw instead of giving tickers, hashes, named sizes, colors, streams,
            /// storage, timers or quitting, so Forms features that need them fail here.
            /// </summary>
            public Ticker CreateTicker() => throw new NotImplementedException();
            public string GetHash(string Input) => throw new NotImplementedException();
            public string GetMD5Hash(string Input) => throw new NotImplementedException();
            public double GetNamedSize(NamedSize Size, Type TargetElementType, bool UseOldSizes) => throw new NotImplementedException();
            public Color GetNamedColor(string Name) => throw new NotImplementedException();
            public Task<Stream> GetStreamAsync(Uri Uri, CancellationToken CancellationToken) => throw new NotImplementedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotImplementedException();
            public void StartTimer(TimeSpan Interval, Func<bool> Callback) => throw new NotImplementedException();
            public void QuitApplication() => throw new NotImplementedException();
            public SizeRequest GetNativeSize(VisualElement View, double WidthConstraint, double HeightConstraint) => throw new NotImplementedException();
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type Handler, Type Target) : base(Handler, Target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable
    {
        void SetElement(VisualElement Element);
    }

    public class FormsAppCompatActivity : Activity
    {
        private Application Application;

        protected void LoadApplication(Application Application)
        {
            this.Application = Application;
            var Content = ((ContentPage)Application.MainPage).Content;
            // Only the main ContentPage's Content gets a renderer, found among the ExportRenderer
            // registrations. Unlike Xamarin.Forms, the page itself is never rendered.
            Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(Content).SetElement(Content);
        }

        protected internal override void OnResume()
        {
            Application?.SendResume();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement OldElement, TElement NewElement)
        {
            this.OldElement = OldElement;
            this.NewElement = NewElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class ViewRenderer<TView, TNativeView> : IVisualElementRenderer where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer()
        {
            Context = Forms.Context;
        }

        public Context Context { get; }
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        public void SetElement(VisualElement Element)
        {
            var OldElement = this.Element;
            this.Element = (TView)Element;
            OnElementChanged(new ElementChangedEventArgs<TView>(OldElement, this.Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected void SetNativeControl(TNativeView Control)
        {
            this.Control = Control;
        }
    }
}
