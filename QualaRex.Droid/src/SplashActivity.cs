/*
 * Launcher activity that hands an incoming https link for the declared host to the web renderer
 * and then starts MainActivity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using QualaRex.Droid.Browser;

namespace QualaRex.Droid
{
    [IntentFilter(new string[] { Intent.ActionView },
          DataScheme = "https",
          DataHost = "app.example",
          Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [Activity(Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true, HardwareAccelerated = true)]
    public class SplashActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Only a view intent with non-blank data is stored, and it is stored before
            // MainActivity starts, so the renderer can copy it onto its element when that element
            // attaches.
            if (Intent.Action == Intent.ActionView && !string.IsNullOrWhiteSpace(Intent.DataString))
            {
                HybridViewRenderer.SetExternalLink(Intent.DataString);
            }

            StartActivity(new Intent(Application.Context, typeof(MainActivity)));

            base.OnCreate(savedInstanceState);
        }
    }
}
