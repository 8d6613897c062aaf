/*
 * Tests for the saved instances, per-instance credentials, online probes, device queries and bad
 * input. Passing the same DataFolder to two runs shows what the app keeps in its preferences
 * between starts. The expected answers show that instance URLs match regardless of case and of a
 * trailing slash. One test hosts a local HTTP server for the online probe and also calls the
 * Connectivity helpers directly in the test process.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using QualaRex.Helpers;
using Xunit;
using static QualaRex.Tests.Phone;

namespace QualaRex.Tests
{
    public class InstanceTests
    {
        [Fact]
        public void InstancesAreKeptAndTheLastOneStartsTheNextRun()
        {
            string DataFolder = NewDataFolder();
            // The first StartInstance runs with nothing saved, so it loads the bundled
            // Instance.html asset.
            string Output = Run("StartInstance\nSaveInstance \"https://Demo.Example/\"\nSetLastInstanceUrl \"https://Demo.Example/\"\nGetInstances\nGetLastInstanceUrl\nStartInstance\n", DataFolder: DataFolder);

            Assert.Contains("LoadUrl file:///android_asset/Files/Instance.html (asset found)\n" + Returned(1, "null"), Output);
            // GetInstances answers the saved URL in lower case, with its trailing slash kept.
            Assert.Contains(Returned(4, "[\"https://demo.example/\"]"), Output);
            // GetLastInstanceUrl answers the URL in lower case, without the trailing slash.
            Assert.Contains(Returned(5, "\"https://demo.example\""), Output);
            Assert.Contains("LoadUrl https://demo.example\n" + Returned(6, "null"), Output);
            // A second run on the same folder loads the last instance first, before any command is
            // read.
            Assert.StartsWith("LoadUrl https://demo.example\n", Run("", DataFolder: DataFolder));
        }

        [Fact]
        public void CredentialsAreKeptPerInstance()
        {
            string DataFolder = NewDataFolder();
            string Preferences = Path.Combine(DataFolder, "preferences.json");
            // The preferences are seeded with an Instances entry that already holds a refresh
            // token.
            File.WriteAllText(Preferences, JsonConvert.SerializeObject(new Dictionary<string, string> { ["Instances"] = "{\"https://old.example\":{\"RefreshToken\":\"r0\"}}" }));
            // The setters and getters use different spellings of one URL to show they find the
            // same record. Other.example was never set. An empty instance URL carries an email
            // containing a quote and a backslash.
            string Output = Run("SetRefreshToken {\"InstanceUrl\":\"https://Demo.Example/\",\"Token\":\"r1\"}\n"
                + "SetAccessToken {\"InstanceUrl\":\"https://demo.example\",\"Token\":\"t1\"}\n"
                + "SetLoginEmail {\"InstanceUrl\":\"https://demo.example/\",\"LoginEmail\":\"ada@demo.example\"}\n"
                + "GetRefreshToken \"https://demo.example\"\nGetAccessToken \"https://DEMO.example/\"\nGetLoginEmail \"https://Demo.example\"\n"
                + "GetAccessToken \"https://other.example\"\nGetLoginEmail \"https://other.example\"\n"
                + "SetLoginEmail {\"InstanceUrl\":\"\",\"LoginEmail\":\"a\\\"b\\\\c\"}\nGetLoginEmail \"\"\nGetRefreshToken \"https://old.example\"\n", DataFolder: DataFolder);

            Assert.Contains(Returned(4, "\"r1\""), Output);
            Assert.Contains(Returned(5, "\"t1\""), Output);
            Assert.Contains(Returned(6, "\"ada@demo.example\""), Output);
            Assert.Contains(Returned(7, "null"), Output);
            Assert.Contains(Returned(8, "null"), Output);
            // The email a"b\c is serialised as the JSON "a\"b\\c". Every backslash is then doubled
            // again for the single-quoted JavaScript literal.
            Assert.Contains(Returned(10, "\"a\\\\\"b\\\\\\\\c\""), Output);
            // The token seeded under Instances is still answered, yet the key no longer appears in
            // the file afterwards.
            Assert.Contains(Returned(11, "\"r0\""), Output);
            Assert.DoesNotContain("Instances", File.ReadAllText(Preferences));
            // An empty string comes back unchanged, without an exception.
            Assert.Equal("", Connectivity.RemoveLastSlash(""));
        }

        [Fact]
        public void AnInstanceIsOnlineWhenItsIsOnlineAddressAnswers200()
        {
            // Binding port 0 makes the system choose a free port. The listener is stopped so that
            // HttpListener can take the port over.
            var Port = new TcpListener(IPAddress.Loopback, 0);
            Port.Start();
            string Address = "http://127.0.0.1:" + ((IPEndPoint)Port.LocalEndpoint).Port;
            Port.Stop();
            var Server = new HttpListener();
            Server.Prefixes.Add(Address + "/");
            Server.Start();
            Task.Run(() =>
            {
                while (Server.IsListening)
                {
                    var Request = Server.GetContext();
                    // Only the probe path answers 200; every other path gets 404.
                    Request.Response.StatusCode = Request.Request.Url.AbsolutePath == "/api/public/isonline" ? 200 : 404;
                    Request.Response.Close();
                }
            });

            // The second address has an extra path segment, so its probe misses the 200 path and
            // is answered 404.
            string Output = Run($"IsInstanceOnline \"{Address}\"\nIsInstanceOnline \"{Address}/elsewhere\"\n");

            Assert.Contains(Returned(1, "true"), Output);
            Assert.Contains(Returned(2, "false"), Output);
            Assert.True(Connectivity.IsInstanceOnline(Address));
            Assert.False(Connectivity.IsInstanceOnline(Address + "/elsewhere"));
            Server.Close();
            // Once the server is closed, the probe cannot connect and answers false instead of
            // throwing.
            Assert.False(Connectivity.IsInstanceOnline(Address));
        }

        [Fact]
        public void QueriesAnswerFromTheAppAndThePhone()
        {
            // LANG set to de_DE gives the answer de. The fr_FR run below falls back to en.
            string Output = Run("GetManufacturerUrl\nGetLanguage\nGetConnectionState\nGetDeviceInfo\nGetExternalLink\n", Language: "de_DE.UTF-8");

            Assert.Contains(Returned(1, "\"" + Manufacturer.ManufacturerUrl + "\""), Output);
            Assert.Contains(Returned(2, "\"de\""), Output);
            Assert.Contains(Returned(3, "true"), Output);
            // The name and version come from the test machine's environment.
            Assert.Contains(Returned(4, "{\"Model\":\"QualaRex stand-in\",\"Manufacturer\":\"stubs\",\"Name\":\"" + Environment.MachineName + "\",\"Version\":\"" + Environment.OSVersion.Version + "\",\"RuntimePlatform\":\"Android\",\"Idiom\":\"Phone\",\"Family\":\"Unknown\"}"), Output);
            // Without a deep link, GetExternalLink answers null.
            Assert.Contains(Returned(5, "null"), Output);
            Assert.Contains(Returned(1, "\"en\""), Run("GetLanguage\n", Language: "fr_FR.UTF-8"));
        }

        [Fact]
        public void UnknownCallsAndUnreadableParametersAnswerNullAndChangeNothing()
        {
            // The calls cover an unknown method, a number where a string is expected, and text
            // that is not JSON. The last two queries show that none of the bad calls stored
            // anything.
            string Output = Run("NoSuchMethod\nSetLastInstanceUrl {\"Url\":1}\nSetAccessToken not json\nGetLastInstanceUrl\nGetInstances\n");

            Assert.Contains(Returned(1, "null"), Output);
            Assert.Contains(Returned(2, "null"), Output);
            Assert.Contains(Returned(3, "null"), Output);
            Assert.Contains(Returned(4, "null"), Output);
            Assert.Contains(Returned(5, "[]"), Output);
        }
    }
}
