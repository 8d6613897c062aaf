/*
 * Drives the app for the tests in two ways. Run starts Launcher.dll as a child process, writes the
 * script to its stdin, and returns everything it printed. StartHere starts SplashActivity inside
 * this process with Console redirected, and Invoke then calls the bridge on the current WebView
 * directly. Returned builds the exact answer line for a callback index. PHONE_DATA selects the
 * folder for the app's files.
 */
using System;
using System.Diagnostics;
using System.IO;
using Android.App;
using Android.Content;
using Android.Webkit;
using QualaRex.Droid;

namespace QualaRex.Tests
{
    /// <summary>
    /// Starts the app through SplashActivity as stubs/Launcher does, and gives back what the phone printed.
    /// </summary>
    public static class Phone
    {
        /// <summary>
        /// Each call creates a new temporary folder, so runs share no preferences unless a folder
        /// is passed on purpose.
        /// </summary>
        public static string NewDataFolder()
        {
            return Directory.CreateTempSubdirectory("phone").FullName;
        }

        public static string Run(string Input, string Link = null, string DataFolder = null, string Language = "C.UTF-8")
        {
            var Start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            Start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Launcher.dll"));
            if (Link != null)
            {
                // A link is passed as an extra argument and acts as the deep link the app starts
                // with.
                Start.ArgumentList.Add(Link);
            }
            Start.Environment["PHONE_DATA"] = DataFolder ?? NewDataFolder();
            Start.Environment["LANG"] = Language;
            // LC_ALL overrides LANG in locale lookup, so it is removed to let the Language
            // parameter decide.
            Start.Environment.Remove("LC_ALL");
            using (var Launcher = Process.Start(Start))
            {
                Launcher.StandardInput.Write(Input);
                // Closing stdin marks the end of the script for the child process.
                Launcher.StandardInput.Close();
                // The output is read to the end before WaitForExit, so the child never blocks on a
                // full output pipe.
                string Output = Launcher.StandardOutput.ReadToEnd();
                Launcher.WaitForExit();
                return Output;
            }
        }

        public static string Returned(int CallbackIndex, string Json)
        {
            // The JSON sits inside single quotes exactly as the app prints it. Assertions
            // therefore pass JSON text already escaped for that literal.
            return $"EvaluateJavascript ZalveliaInteract.Return({CallbackIndex}, '{Json}');";
        }

        /// <summary>
        /// In this process, for the tests that hold on to the app's objects; its screen is the returned writer.
        /// </summary>
        public static StringWriter StartHere(string Link = null)
        {
            Environment.SetEnvironmentVariable("PHONE_DATA", NewDataFolder());
            var Screen = new StringWriter();
            Console.SetOut(Screen);
            // With a link, the intent is an ActionView carrying the link as its data. Without one,
            // the action stays null.
            Application.Context.StartActivity(new Intent(Application.Context, typeof(SplashActivity)) { Action = Link == null ? null : Intent.ActionView, DataString = Link });
            return Screen;
        }

        public static void Invoke(string Method, string Json, int CallbackIndex)
        {
            // This mirrors a page calling Invoke on the bridge object, with the method name, its
            // JSON parameter and a callback index.
            WebView.Current.CallInterface("ZalveliaPhoneBrigde", "Invoke", Method, Json, CallbackIndex);
        }
    }
}
