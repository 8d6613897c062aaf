/*
 * Tests for what loads at start, with a deep link or without network, and for how back, resume,
 * status bar colours and ChangeUrl behave. Output is often checked with StartsWith or EndsWith,
 * because the app prints each platform call in the order it happens. Plain back and resume lines
 * take no callback index; only bridge calls are numbered.
 */
using QualaRex.Helpers;
using Xamarin.Essentials;
using Xunit;
using static QualaRex.Tests.Phone;

namespace QualaRex.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsTheManufacturerUrl()
        {
            // With an empty script the start prints nothing but the single LoadUrl line.
            Assert.Equal("LoadUrl " + Manufacturer.ManufacturerUrl, Run("").Trim());
        }

        [Fact]
        public void DeepLinkLoadsInsteadOfTheStartPage()
        {
            string Output = Run("", "https://app.example/orders/7");

            Assert.Contains("LoadUrl https://app.example/orders/7", Output);
            // The deep link replaces the manufacturer start page entirely.
            Assert.DoesNotContain(Manufacturer.ManufacturerUrl, Output);
        }

        [Fact]
        public void BackRunsGoBackUntilThePageLetsTheAppClose()
        {
            // Two of the three back presses are expected to become GoBack. The back press after
            // CanCloseApp "true" finishes MainActivity instead.
            string Output = Run("back\nCanCloseApp \"false\"\nback\nCanCloseApp \"true\"\nback\n");

            Assert.Equal(2, Output.Split("GoBack();").Length - 1);
            Assert.EndsWith("Finish MainActivity\n" + Returned(2, "null") + "\n", Output);
        }

        [Fact]
        public void ResumeRestartsUntilTheAppIsLoadedThenTellsThePage()
        {
            string Output = Run("resume\nSetAppLoadedStatus \"true\"\nresume\n");

            // The first resume, before the page reports itself loaded, loads the start URL again.
            // That gives two LoadUrl lines in total.
            Assert.Equal(2, Output.Split("LoadUrl " + Manufacturer.ManufacturerUrl).Length - 1);
            // After SetAppLoadedStatus, a resume calls MobileAppResumed only if the page defines
            // it.
            Assert.EndsWith(Returned(1, "null") + "\nEvaluateJavascript if(typeof MobileAppResumed !== 'undefined') { window.MobileAppResumed(); }\n", Output);
        }

        [Fact]
        public void ChangeColorColoursTheStatusBarWhenAndroidCanParseIt()
        {
            string Output = Run("ChangeColor \"#336699\"\nChangeColor \"#80336699\"\nChangeColor \"dark blue\"\n");

            // A six-digit colour is given full alpha FF, while the eight-digit form keeps its
            // alpha 80.
            Assert.Contains("SetStatusBarColor #FF336699", Output);
            Assert.Contains("SetStatusBarColor #80336699", Output);
            Assert.Equal(2, Output.Split("SetStatusBarColor").Length - 1);
            // A name Android cannot parse sets no colour, but the call is still answered null.
            Assert.Contains(Returned(3, "null"), Output);
        }

        [Fact]
        public void ChangeUrlLoadsWebAddressesAsTheyAreAndTheRestFromTheAssets()
        {
            string Output = Run("ChangeUrl \"https://demo.example/x\"\nChangeUrl \"Files/Instance.html\"\nChangeUrl \"Files/Offline.html\"\n"
                + "ChangeUrl \"http://demo.example/plain\"\nGetLanguage\n");

            Assert.Contains("LoadUrl https://demo.example/x\n", Output);
            Assert.Contains("LoadUrl file:///android_asset/Files/Instance.html (asset found)", Output);
            Assert.Contains("LoadUrl file:///android_asset/Files/Offline.html (asset found)\n" + Returned(3, "null"), Output);
            Assert.EndsWith("LoadUrl http://demo.example/plain\n" + Returned(4, "null") + "\n", Output);
        }
    }

    [Collection("In process")]
    public class OfflineStartTests
    {
        [Fact]
        public void WithoutNetworkTheOfflinePageLoadsAndTheLinkWaitsForThePage()
        {
            // The network is off before the start, so the offline page is loaded instead of the
            // link.
            Xamarin.Essentials.Connectivity.NetworkAccess = NetworkAccess.None;
            var Screen = StartHere("https://app.example/orders/7");
            Invoke("GetExternalLink", null, 1);
            // The waiting link is handed out once. The first call answers it, and the second call
            // answers null.
            Invoke("GetExternalLink", null, 2);

            string Output = Screen.ToString();
            Assert.StartsWith("LoadUrl file:///android_asset/Files/Offline.html (asset found)\n", Output);
            Assert.DoesNotContain("LoadUrl https://app.example", Output);
            Assert.Contains(Returned(1, "\"https://app.example/orders/7\""), Output);
            Assert.Contains(Returned(2, "null"), Output);
        }
    }
}
