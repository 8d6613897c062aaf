// Stand-in for Android.App: the phone's activities, started through Context.StartActivity.
// The activity in front gets the back button and the return to the foreground (see stubs/Launcher).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        internal static readonly List<Activity> Started = new List<Activity>();

        internal static Activity Top => Started.LastOrDefault();

        public Intent Intent { get; internal set; }
        public Window Window { get; } = new Window();

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnResume()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        /// <summary>
        /// Unlike Android's Finish, which leads to the activity's pause, stop and destroy
        /// callbacks, this only drops it from the started list and prints its type name.
        /// </summary>
        public void Finish()
        {
            Started.Remove(this);
            Console.WriteLine("Finish " + GetType().Name);
        }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool HardwareAccelerated { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] Actions)
        {
            this.Actions = Actions;
        }

        public string[] Actions { get; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string[] Categories { get; set; }
    }
}
