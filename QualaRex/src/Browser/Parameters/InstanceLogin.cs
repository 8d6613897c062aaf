/*
 * JSON shape of SetLoginEmail: the instance URL, normalized later, and the email.
 */
namespace QualaRex.Browser.Parameters
{
    public class InstanceLogin
    {
        public string InstanceUrl { get; set; }
        public string LoginEmail { get; set; }
    }
}
