// Stand-in for the phone's part at the start: it starts the app's main launcher activity, as Android's
// launcher does, with the link given as an ACTION_VIEW intent. Then each line of standard input is
// "back" (the back button), "resume" (the app comes back to the foreground) or "Method [json]", the
// page calling ZalveliaPhoneBrigde.Invoke(Method, json, n), n counting from 1.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Webkit;

namespace Launcher
{
    public static class Program
    {
        public static void Main(string[] Args)
        {
            var Main = typeof(QualaRex.Droid.SplashActivity).Assembly.GetTypes().Single(T => T.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var Start = new Intent(Application.Context, Main);
            if (Args.Length > 0)
            {
                Start.Action = Intent.ActionView;
                Start.DataString = Args[0];
            }
            Application.Context.StartActivity(Start);

            int CallbackIndex = 0;
            string Line;
            while ((Line = Console.ReadLine()) != null)
            {
                if (Line == "back")
                {
                    Activity.Top?.OnBackPressed();
                }
                else if (Line == "resume")
                {
                    Activity.Top?.OnResume();
                }
                else
                {
                    string[] Call = Line.Split(' ', 2);
                    WebView.Current.CallInterface("ZalveliaPhoneBrigde", "Invoke", Call[0], Call.Length > 1 ? Call[1] : null, ++CallbackIndex);
                }
            }
        }
    }
}
