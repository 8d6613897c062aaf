/*
 * Keeps per-instance login data (refresh token, access token, login email) in one dictionary keyed
 * by instance URL. The dictionary is serialized to JSON in secure storage under "Instances", and
 * the last used instance URL is kept in plain preferences. Each setter loads the whole dictionary,
 * changes one entry and writes everything back. Lookups use exact, case-sensitive keys, so callers
 * must pass normalized URLs. Getters return null for unknown URLs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xamarin.Essentials;

namespace QualaRex.Helpers
{
    public class Instance
    {
        public class InstanceItem
        {
            public string InstanceUrl { get; set; }
            public string RefreshToken { get; set; }
            public string AccessToken { get; set; }
            public string LoginEmail { get; set; }
        }

        /// <summary>
        /// Same probe as Connectivity.IsInstanceOnline: it blocks on a GET of
        /// {Address}/api/public/isonline and is true only on HTTP 200; failures give false.
        /// </summary>
        public bool IsOnline(string Address)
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

        /// <summary>
        /// Overwrites any entry under this URL with a fresh one, so the tokens and email stored for
        /// it are dropped.
        /// </summary>
        public void Save(string InstanceUrl)
        {
            var InstanceList = GetInstances();
            InstanceList[InstanceUrl] = new InstanceItem()
            {
                InstanceUrl = InstanceUrl
            };
            SaveInstances(InstanceList);
        }

        public void SetRefreshToken(string InstanceUrl, string Token)
        {
            Dictionary<string, InstanceItem> InstanceList = GetInstances();
            if (InstanceList.ContainsKey(InstanceUrl))
            {
                InstanceList[InstanceUrl].RefreshToken = Token;
            }
            else
            {
                // A new entry holds only the token; InstanceUrl stays null, unlike entries created
                // by Save.
                InstanceList.Add(InstanceUrl, new InstanceItem()
                {
                    RefreshToken = Token
                });
            }

            SaveInstances(InstanceList);
        }

        public string GetRefreshToken(string InstanceUrl)
        {
            var InstanceList = GetInstances();
            if (InstanceList.ContainsKey(InstanceUrl))
            {
                return InstanceList[InstanceUrl].RefreshToken;
            }
            else
            {
                return null;
            }
        }

        public void SetAccessToken(string InstanceUrl, string Token)
        {
            var InstanceList = GetInstances();
            if (InstanceList.ContainsKey(InstanceUrl))
            {
                InstanceList[InstanceUrl].AccessToken = Token;
            }
            else
            {
                InstanceList.Add(InstanceUrl, new InstanceItem()
                {
                    AccessToken = Token
                });
            }

            SaveInstances(InstanceList);
        }

        public string GetAccessToken(string InstanceUrl)
        {
            var InstanceList = GetInstances();
            if (InstanceList.ContainsKey(InstanceUrl))
            {
                return InstanceList[InstanceUrl].AccessToken;
            }
            else
            {
                return null;
            }
        }

        public void SetLoginEmail(string InstanceUrl, string Email)
        {
            Dictionary<string, InstanceItem> InstanceList = GetInstances();
            if (InstanceList.ContainsKey(InstanceUrl))
            {
                InstanceList[InstanceUrl].LoginEmail = Email;
            }
            else
            {
                InstanceList.Add(InstanceUrl, new InstanceItem()
                {
                    LoginEmail = Email
                });
            }

            SaveInstances(InstanceList);
        }

        public string GetLoginEmail(string InstanceUrl)
        {
            var InstanceList = GetInstances();
            if (InstanceList.ContainsKey(InstanceUrl))
            {
                return InstanceList[InstanceUrl].LoginEmail;
            }
            else
            {
                return null;
            }
        }

        public string GetLastInstance()
        {
            // Null until SetLastInstance has stored a value, which lets callers fall back to a
            // default page.
            return Preferences.Get("LastInstanceUrl", null);
        }

        public void SetLastInstance(string Address)
        {
            // Stored as given; HybridView lowercases the value and trims the slash before calling.
            Preferences.Set("LastInstanceUrl", Address);
        }

        public Dictionary<string, InstanceItem> GetInstances()
        {
            // Secure storage is read first, and the read blocks on the async call. When it holds
            // nothing, the plain preference value is used, defaulting to an empty JSON object so a
            // first run yields an empty dictionary.
            string InstancesStr = SecureStorage.GetAsync("Instances").Result ?? Preferences.Get("Instances", "{}");
            if (InstancesStr == null)
            {
                return new Dictionary<string, InstanceItem>();
            }

            return JsonConvert.DeserializeObject<Dictionary<string, InstanceItem>>(InstancesStr);
        }

        private void SaveInstances(Dictionary<string, InstanceItem> Instances)
        {
            // Writes the whole dictionary to secure storage and waits for it to finish, then
            // deletes the preferences copy so later reads come only from secure storage.
            SecureStorage.SetAsync("Instances", JsonConvert.SerializeObject(Instances)).Wait();
            Preferences.Remove("Instances");
        }
    }
}
