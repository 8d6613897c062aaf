// Stand-in for the device side of Xamarin.Essentials, whose netstandard build only throws off a phone.
// It holds the members that QualaRex calls; what the phone does or shows is one line on standard output.
// The phone's data folder is $PHONE_DATA, else ~/.local/share/QualaRex/phone.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    internal static class Phone
    {
        public static string DataFolder
        {
            get
            {
                string Folder = Environment.GetEnvironmentVariable("PHONE_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QualaRex", "phone");
                Directory.CreateDirectory(Folder);
                return Folder;
            }
        }

        public static Dictionary<string, string> Load(string StoreFile)
        {
            return File.Exists(StoreFile) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(StoreFile)) : new Dictionary<string, string>();
        }

        public static void Save(string StoreFile, Dictionary<string, string> Store)
        {
            File.WriteAllText(StoreFile, JsonConvert.SerializeObject(Store));
        }

        public static string Get(string StoreFile, string Key, string DefaultValue)
        {
            return Load(StoreFile).TryGetValue(Key, out string Value) ? Value : DefaultValue;
        }

        public static void Set(string StoreFile, string Key, string Value)
        {
            var Store = Load(StoreFile);
            Store[Key] = Value;
            Save(StoreFile, Store);
        }
    }

    public static class Preferences
    {
        private static string StoreFile => Path.Combine(Phone.DataFolder, "preferences.json");

        public static string Get(string Key, string DefaultValue)
        {
            return Phone.Get(StoreFile, Key, DefaultValue);
        }

        public static void Set(string Key, string Value)
        {
            Phone.Set(StoreFile, Key, Value);
        }

        public static void Remove(string Key)
        {
            var Store = Phone.Load(StoreFile);
            Store.Remove(Key);
            Phone.Save(StoreFile, Store);
        }
    }

    // The phone's keystore is not here: the stand-in keeps these values in a file of their own, apart
    // from the preferences.
    public static class SecureStorage
    {
        private static string StoreFile => Path.Combine(Phone.DataFolder, "secure_storage.json");

        public static Task<string> GetAsync(string Key)
        {
            return Task.FromResult(Phone.Get(StoreFile, Key, null));
        }

        public static Task SetAsync(string Key, string Value)
        {
            Phone.Set(StoreFile, Key, Value);
            return Task.CompletedTask;
        }
    }

    public enum NetworkAccess
    {
        None,
        Internet
    }

    public static class Connectivity
    {
        private static NetworkAccess? Access;

        public static event EventHandler ConnectivityChanged;

        public static NetworkAccess NetworkAccess
        {
            get
            {
                // Until a value is set, Internet means that some non-loopback interface is up,
                // without checking that it reaches the internet.
                return Access ?? (NetworkInterface.GetAllNetworkInterfaces().Any(I => I.OperationalStatus == OperationalStatus.Up && I.NetworkInterfaceType != NetworkInterfaceType.Loopback) ? NetworkAccess.Internet : NetworkAccess.None);
            }
            // Settable only here, unlike Essentials. Each set raises ConnectivityChanged, even
            // when the value is unchanged.
            set
            {
                Access = value;
                ConnectivityChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }

    public enum DevicePlatform
    {
        Android,
        iOS
    }

    public enum DeviceIdiom
    {
        Phone
    }

    public enum DeviceType
    {
        Physical,
        Virtual
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Model, manufacturer, platform, idiom and type are fixed, while Name and Version come
        /// from the host machine and its operating system.
        /// </summary>
        public static string Model => "QualaRex stand-in";
        public static string Manufacturer => "stubs";
        public static string Name => Environment.MachineName;
        public static Version Version => Environment.OSVersion.Version;
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    public enum DisplayOrientation
    {
        Portrait,
        Landscape
    }

    public struct DisplayInfo
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public DisplayOrientation Orientation { get; set; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait screen, whatever the host's display is.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo { Width = 1080, Height = 1920, Orientation = DisplayOrientation.Portrait };
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>
        /// A settable position, absent from Essentials, that every GetLocationAsync call returns as
        /// is, without asking for permission.
        /// </summary>
        public static Location Position { get; set; } = new Location { Latitude = 37.422, Longitude = -122.084 };

        public static Task<Location> GetLocationAsync()
        {
            return Task.FromResult(Position);
        }
    }

    public static class FileSystem
    {
        /// <summary>
        /// The cache folder sits inside the phone data folder and is created again on each read.
        /// </summary>
        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Phone.DataFolder, "cache")).FullName;
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string FullPath)
        {
            this.FullPath = FullPath;
        }

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest Request)
        {
            Console.WriteLine($"Share {Request.Title}: {Request.Text}");
            return Task.CompletedTask;
        }

        public static Task RequestAsync(ShareFileRequest Request)
        {
            Console.WriteLine($"Share {Request.Title}: {Request.File.FullPath} ({new FileInfo(Request.File.FullPath).Length} bytes)");
            return Task.CompletedTask;
        }
    }

    public static class Vibration
    {
        public static void Vibrate(double Duration)
        {
            Console.WriteLine($"Vibrate {Duration} ms");
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string Number)
        {
            Console.WriteLine("Dial " + Number);
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        public static Task OpenAsync(Uri Uri, BrowserLaunchMode LaunchMode)
        {
            Console.WriteLine($"Browser {Uri} ({LaunchMode})");
            return Task.CompletedTask;
        }
    }
}
