/*
 * Fixed app constants; ManufacturerUrl is the start page when no instance is saved.
 */
namespace QualaRex.Helpers
{
    public class Manufacturer
    {
        public const string ManufacturerUrl = "https://cloud.vendor.example/app";
        public const string Deeplink = "cloud.vendor.example";
        public const string AppName = "mySTEPS";
    }
}
