/*
 * Collects device details for the page's GetDeviceInfo call. Family comes from screen size and
 * model, and it is set to anything but Unknown only on iOS.
 */
using System;
using Xamarin.Essentials;

namespace QualaRex.Helpers
{
    public class Device
    {
        public class DeviceInfo
        {
            public string Model { get; set; }
            public string Manufacturer { get; set; }
            public string Name { get; set; }
            public string Version { get; set; }
            public string RuntimePlatform { get; set; }
            public string Idiom { get; set; }
            public string Family { get; set; }
        }

        /// <summary>
        /// Enum-valued fields are sent as their member names and Version as its string form, so the
        /// page gets plain strings.
        /// </summary>
        public DeviceInfo GetDeviceInfo()
        {
            return new DeviceInfo()
            {
                Model = Xamarin.Essentials.DeviceInfo.Model,
                Manufacturer = Xamarin.Essentials.DeviceInfo.Manufacturer,
                Name = Xamarin.Essentials.DeviceInfo.Name,
                RuntimePlatform = Xamarin.Essentials.DeviceInfo.Platform.ToString(),
                Version = Xamarin.Essentials.DeviceInfo.Version.ToString(),
                Idiom = Xamarin.Essentials.DeviceInfo.Idiom.ToString(),
                Family = GetProductFamily()
            };
        }

        private string GetProductFamily()
        {
            // Takes the pixel height in portrait and the width in any other orientation, rounded
            // to an int.
            int DeviceResolution = Convert.ToInt32(DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? DeviceDisplay.MainDisplayInfo.Height : DeviceDisplay.MainDisplayInfo.Width);
            string Model = Xamarin.Essentials.DeviceInfo.Model;

            if (Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Checks run in order, so exact sizes win: 1334 returns IPhone8 even on a
                // simulator. Only unmatched sizes reach the last test, where a simulator, the
                // listed model identifiers or 2436 give IPhoneX.
                if (DeviceResolution == 1136)
                    return "IPhoneSE";
                else if (DeviceResolution == 1334)
                    return "IPhone8";
                else if (DeviceResolution == 2208)
                    return "IPhone8+";
                else if (Xamarin.Essentials.DeviceInfo.DeviceType == DeviceType.Virtual
                    || Model.StartsWith("iPhone11")
                    || Model == "iPhone10,3"
                    || Model == "iPhone10,6"
                    || DeviceResolution == 2436)
                    return "IPhoneX";
            }

            // Every other platform, and iOS devices that match no check, end here.
            return "Unknown";
        }
    }
}
