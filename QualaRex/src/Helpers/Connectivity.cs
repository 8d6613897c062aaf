/*
 * Static URL helpers: an online probe for an instance address, and trailing-slash trimming that
 * matches the logic in HybridView.
 */
using System;
using System.Net;
using System.Net.Http;

namespace QualaRex.Helpers
{
    public class Connectivity
    {
        /// <summary>
        /// Appends /api/public/isonline and blocks for the response. It is true only for HTTP 200,
        /// and any exception gives false.
        /// </summary>
        public static bool IsInstanceOnline(string Address)
        {
            try
            {
                using (var HttpClient = new HttpClient())
                {
                    string Url = Address + "/api/public/isonline";
                    var response = HttpClient.GetAsync(Url);
                    return response.Result.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string RemoveLastSlash(string Url)
        {
            if (Url.EndsWith("/"))
            {
                Url = Url.Substring(0, Url.Length - 1);
            }

            return Url;
        }
    }
}
