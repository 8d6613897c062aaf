/*
 * JSON shape shared by SetRefreshToken and SetAccessToken: an instance URL plus a token.
 */
namespace QualaRex.Browser.Parameters
{
    public class InstanceToken
    {
        public string InstanceUrl { get; set; }
        public string Token { get; set; }
    }
}
