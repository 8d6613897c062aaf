/*
 * JSON shape of the Vibrate call: enum names as strings, parsed later.
 */
namespace QualaRex.Browser.Parameters
{
    public class HapticFeedback
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }
}
