/*
 * Vibrates for the given number of milliseconds; zero means the 300 ms default.
 */
using Xamarin.Essentials;

namespace QualaRex.Helpers
{
    public class Vibrate
    {
        public void Execute(int Duration)
        {
            Xamarin.Essentials.Vibration.Vibrate(Duration == 0 ? 300 : Duration);
        }
    }
}
