/*
 * Hosts the Xamarin.Forms App in an Android activity. OnCreate stores this activity in
 * Device.MainWindow before the base setup, then initializes Forms and loads App. A back press runs
 * the base handling only while CanGoBack is set; otherwise it raises OnBackButtonClick.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using System;
using Device = QualaRex.Droid.Helpers.Device;

namespace QualaRex.Droid
{
    [Activity(Theme = "@style/MyTheme", HardwareAccelerated = true)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public event Func<object, bool> OnBackButtonClick;
        public bool CanGoBack { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Device.MainWindow = this;
            base.OnCreate(savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }

        public override void OnBackPressed()
        {
            if (CanGoBack)
            {
                base.OnBackPressed();
            }
            else
            {
                // The handlers' bool results are ignored.
                OnBackButtonClick?.Invoke(this);
            }
        }

        public void SetStatusBarColor(Color Color)
        {
            Window.SetStatusBarColor(Color);
        }
    }
}
