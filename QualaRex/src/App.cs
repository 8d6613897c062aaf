/*
 * Shows one HybridView as the whole main page, and passes each app resume to it through
 * OnAppResumedEvent with empty event args.
 */
using System;
using QualaRex.Browser;
using Xamarin.Forms;

namespace QualaRex
{
    public class App : Application
    {
        private readonly HybridView HybridView = new HybridView();

        public App()
        {
            MainPage = new ContentPage()
            {
                Content = HybridView
            };
        }

        protected override void OnResume()
        {
            HybridView.OnAppResumedEvent(EventArgs.Empty);
        }
    }
}
