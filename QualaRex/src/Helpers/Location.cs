/*
 * Gives the page a latitude and longitude stored in preferences, while a fresh fix is fetched in
 * the background to replace it.
 */
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace QualaRex.Helpers
{
    public class Location
    {
        public class LocationInfo
        {
            public double? Latitude { get; set; }
            public double? Longitude { get; set; }
        }

        public LocationInfo GetCurrentLocation()
        {
            // Started without awaiting, so the value read below comes from an earlier update; the
            // first call returns a LocationInfo with both fields null.
            UpdateLocationAsync();

            string LocationStr = Preferences.Get("StoredLocation", null);
            if (LocationStr == null)
            {
                return new LocationInfo();
            }

            return JsonConvert.DeserializeObject<LocationInfo>(LocationStr);
        }

        private async Task UpdateLocationAsync()
        {
            Xamarin.Essentials.Location Location = await Geolocation.GetLocationAsync();
            Preferences.Set("StoredLocation", JsonConvert.SerializeObject(new LocationInfo()
            {
                Latitude = Location.Latitude,
                Longitude = Location.Longitude
            }));
        }
    }
}
