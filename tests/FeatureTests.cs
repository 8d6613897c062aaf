/*
 * Tests for the phone features a web page reaches through the bridge. Most tests feed a command
 * script to a separately launched app with Run and search its printed output for the platform call
 * each command caused, followed by the answer line that Returned builds. Each command line here
 * gets the next callback index, starting at 1. The "In process" tests instead start the app inside
 * the test process, so they can subscribe to its events and set Xamarin.Essentials state directly.
 */
using System.Collections.Generic;
using System.IO;
using QualaRex.Browser.Events;
using QualaRex.Droid.Browser;
using QualaRex.Helpers;
using Xamarin.Essentials;
using Xunit;
using static QualaRex.Tests.Phone;

namespace QualaRex.Tests
{
    public class FeatureTests
    {
        [Fact]
        public void VibrateGivesTheViewHapticFeedbackOfItsType()
        {
            // Four vibrations are requested, but only the first two are expected to give feedback.
            // The Click type and a Notification carrying the value Heavy are both left out, which
            // the count below confirms.
            string Output = Run("Vibrate {\"Type\":\"Feedback\",\"Value\":\"Heavy\"}\nVibrate {\"Type\":\"Notification\",\"Value\":\"Success\"}\n"
                + "Vibrate {\"Type\":\"Click\",\"Value\":\"Heavy\"}\nVibrate {\"Type\":\"Notification\",\"Value\":\"Heavy\"}\n");

            // A Feedback of value Heavy maps to the KeyboardTap constant, and the call still
            // answers null.
            Assert.Contains("PerformHapticFeedback KeyboardTap\n" + Returned(1, "null"), Output);
            Assert.Contains("PerformHapticFeedback LongPress\n" + Returned(2, "null"), Output);
            // Splitting on the marker yields one more piece than it has occurrences. For example,
            // two occurrences give three pieces, so 3 - 1 = 2.
            Assert.Equal(2, Output.Split("PerformHapticFeedback").Length - 1);
        }

        [Fact]
        public void AddContactStoresAContactOnce()
        {
            // The same contact is sent twice so that the second call hits the duplicate check. The
            // third contact differs in its last name and uses Mobile instead of Phone.
            string Ada = "AddContact {\"Firstname\":\"Ada\",\"Lastname\":\"Lovelace\",\"Phone\":\"+41 44 000 00 00\",\"Email\":\"ada@demo.example\",\"Company\":\"Demo\",\"Address\":{\"City\":\"London\"}}\n";
            string Output = Run(Ada + Ada + "AddContact {\"Firstname\":\"Ada\",\"Lastname\":\"Byron\",\"Mobile\":\"+41 79 000 00 00\"}\n");

            Assert.Contains("'Success', ZalveliaLanguage.FormatString('Contact successfully saved.|Kontakt wurde gespeichert.')); }\n" + Returned(1, "null"), Output);
            // An identical repeat is refused with a warning instead of being stored a second time.
            Assert.Contains("'Warning', ZalveliaLanguage.FormatString('Contact already exists.|Kontakt existiert bereits.')); }\n" + Returned(2, "null"), Output);
            // A different last name counts as a new contact, so it is saved.
            Assert.Contains("'Success', ZalveliaLanguage.FormatString('Contact successfully saved.|Kontakt wurde gespeichert.')); }\n" + Returned(3, "null"), Output);
        }

        [Fact]
        public void GetGeoLocationAnswersThePhonesPosition()
        {
            Assert.Contains(Returned(1, "{\"Latitude\":37.422,\"Longitude\":-122.084}"), Run("GetGeoLocation\n"));
        }

        [Fact]
        public void PermissionsAreGrantedOnceRequested()
        {
            // Location is asked before and after its request. Contacts is never requested, and the
            // last name is unknown, to separate false from null.
            string Output = Run("HasPermission \"Location\"\nRequestPermission \"Location\"\nHasPermission \"Location\"\nHasPermission \"Contacts\"\nHasPermission \"NoSuchPermission\"\n");

            Assert.Contains(Returned(1, "false"), Output);
            Assert.Contains("RequestPermission Location: Granted\n" + Returned(2, "null"), Output);
            Assert.Contains(Returned(3, "true"), Output);
            Assert.Contains(Returned(4, "false"), Output);
            // An unrecognised permission name answers null, not false.
            Assert.Contains(Returned(5, "null"), Output);
        }

        [Fact]
        public void ShareOpensTheShareSheetWithTheTextOrTheWrittenFile()
        {
            // A fresh folder fixes where the shared file gets written, so the test can read it
            // back.
            string DataFolder = NewDataFolder();
            string Output = Run("ShareText {\"Title\":\"Invite\",\"Text\":\"Join us\"}\nShareFile {\"Title\":\"Export\",\"FileName\":\"a.txt\",\"FileContent\":\"hello\"}\n", DataFolder: DataFolder);

            // ShareFile writes its content under the cache subfolder of the data folder.
            string File = Path.Combine(DataFolder, "cache", "a.txt");
            Assert.Contains("Share Invite: Join us\n" + Returned(1, "true"), Output);
            // The 5 bytes are the length of "hello".
            Assert.Contains($"Share Export: {File} (5 bytes)\n" + Returned(2, "true"), Output);
            Assert.Equal("hello", System.IO.File.ReadAllText(File));
        }

        [Fact]
        public void OpeningElsewhereDialsBrowsesAndOpensTheAddress()
        {
            string Output = Run("OpenPhoneDialer \"+41 44 000 00 00\"\nOpenBrowserUrl \"https://demo.example/help\"\nOpenPhoneUrl \"tel:+41440000000\"\n");

            Assert.Contains("Dial +41 44 000 00 00\n" + Returned(1, "true"), Output);
            Assert.Contains("Browser https://demo.example/help (External)\n" + Returned(2, "true"), Output);
            // Unlike the dialer and browser calls, OpenPhoneUrl answers null rather than true.
            Assert.Contains("OpenUri tel:+41440000000\n" + Returned(3, "null"), Output);
        }
    }

    /// <summary>
    /// These tests change process-wide state: Console output, Connectivity.NetworkAccess and the
    /// PHONE_DATA variable. Sharing one xUnit collection keeps them from running in parallel with
    /// each other.
    /// </summary>
    [Collection("In process")]
    public class InProcessFeatureTests
    {
        [Fact]
        public void HybridViewRaisesStatusBarStyleAndConnectivityEvents()
        {
            // The network is online before the start, so the later switch to None is a change that
            // raises one event.
            Xamarin.Essentials.Connectivity.NetworkAccess = NetworkAccess.Internet;
            StartHere();
            var Styles = new List<StatusBarStyleTypes>();
            var Connections = new List<string>();
            // The handlers are attached after StartHere, so only events caused by the calls below
            // are recorded.
            HybridViewRenderer.HybridView.OnStatusBarStyleChanged += (sender, e) => Styles.Add(e.StyleType);
            HybridViewRenderer.HybridView.OnConnectivityTypeChanged += (sender, e) => Connections.Add(e.ConnectionType);

            Invoke("ChangeStatusBarStyle", "\"Dark\"", 1);
            // Blue is not expected to raise an event, which leaves only Dark in the list.
            Invoke("ChangeStatusBarStyle", "\"Blue\"", 2);
            Xamarin.Essentials.Connectivity.NetworkAccess = NetworkAccess.None;

            Assert.Equal(new[] { StatusBarStyleTypes.Dark }, Styles);
            Assert.Equal(new[] { "None" }, Connections);
        }

        [Fact]
        public void VibrateExecuteVibratesFor300MillisecondsUnlessGivenADuration()
        {
            var Screen = StartHere();
            // A duration of 0 falls back to 300 ms, while 120 is used as given.
            new Vibrate().Execute(0);
            new Vibrate().Execute(120);

            // EndsWith skips whatever the start printed before the vibrations.
            Assert.EndsWith("Vibrate 300 ms\nVibrate 120 ms\n", Screen.ToString());
        }
    }
}
