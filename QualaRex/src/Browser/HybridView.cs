/*
 * Bridges a web page to native device features. The page calls OnInvoke with a method name and a
 * JSON-encoded parameter, and the view answers with a value, stores data through the Instance
 * helper, or raises one of its events so that subscribers act. Navigation works the same way:
 * LoadUrl only raises OnLoadUrl, and subscribers do the loading. StartApplication picks the first
 * page from connectivity, a pending ExternalLink and the last saved instance. OnInit shows that
 * first page and hooks connectivity changes. OnAppResumedEvent repeats the choice while the page
 * has not reported itself loaded.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Linq;
using QualaRex.Browser.Events;
using QualaRex.Browser.Parameters;
using QualaRex.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Device = QualaRex.Helpers.Device;
using Instance = QualaRex.Helpers.Instance;
using Location = QualaRex.Helpers.Location;
using Permission = QualaRex.Helpers.Permission;
using Share = QualaRex.Helpers.Share;

namespace QualaRex.Browser
{
    public class HybridView : Xamarin.Forms.View
    {
        public event UrlLoadedEventHandler OnLoadUrl;
        private void LoadUrlEvent(UrlLoadedEventArgs e)
        {
            OnLoadUrl?.Invoke(this, e);
        }

        public event ConnectionChangedEventHandler OnConnectivityTypeChanged;
        private void ConnectivityTypeChangedEvent(ConnectionChangedEventArgs e)
        {
            OnConnectivityTypeChanged?.Invoke(this, e);
        }

        public event ColorChangedEventHandler OnColorChanged;
        private void ColorChangedEvent(ColorChangedEventArgs e)
        {
            OnColorChanged?.Invoke(this, e);
        }

        public event StatusBarStyleChangedHandler OnStatusBarStyleChanged;
        private void StatusBarStyleChangedEvent(StatusBarStyleChangedEventArgs e)
        {
            OnStatusBarStyleChanged?.Invoke(this, e);
        }

        public event AppResumedEventHandler OnAppResumed;
        public void OnAppResumedEvent(EventArgs e)
        {
            // Until the page has sent SetAppLoadedStatus with true, a resume reruns the start-page
            // choice instead of notifying subscribers, so a page that never reported loading is
            // tried again.
            if (!AppLoadedStatus)
            {
                StartApplication();
            }
            else
            {
                OnAppResumed?.Invoke(this, e);
            }
        }

        public event CanCloseEventHandler OnCanClose;
        public event HapticFeedbackRequestedHandler OnHapticFeedbackRequested;
        public event AddContactHandler AddContact;

        /// <summary>
        /// Set by the page through SetAppLoadedStatus. While it is false, OnAppResumedEvent
        /// restarts the application instead of raising OnAppResumed.
        /// </summary>
        public bool AppLoadedStatus { get; set; }
        /// <summary>
        /// Pending link to open instead of the saved instance. It is read once, by StartApplication
        /// or by the page through GetExternalLink, and that read clears it.
        /// </summary>
        public string ExternalLink { get; set; }

        /// <summary>
        /// Raises OnLoadUrl with the URL; nothing is loaded if no handler is attached.
        /// </summary>
        public void LoadUrl(string Url)
        {
            LoadUrlEvent(new UrlLoadedEventArgs()
            {
                Url = Url
            });
        }

        public void OnInit()
        {
            // Runs on the main thread. The connectivity handler added here is not removed in this
            // class, so calling OnInit again adds another one.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                Xamarin.Essentials.Connectivity.ConnectivityChanged += (sender, args) =>
                {
                    // Reports the NetworkAccess member name, for example Internet or None, not a
                    // boolean.
                    ConnectivityTypeChangedEvent(new ConnectionChangedEventArgs()
                    {
                        ConnectionType = Xamarin.Essentials.Connectivity.NetworkAccess.ToString()
                    });
                };

                StartApplication();
            });
        }

        /// <summary>
        /// Dispatches a page call by exact, case-sensitive method name. For single values Parameter
        /// is a JSON string, so a boolean arrives as "true" and goes through Convert.ToBoolean,
        /// which accepts true or false in any letter case. An unknown name, a void action or any
        /// exception (bad JSON, an unparsable enum name, a null parameter) yields null, so null
        /// means no value whatever the cause.
        /// </summary>
        public object OnInvoke(string Method, string Parameter)
        {
            try
            {
                if (Method == "Vibrate")
                {
                    // Type and Value are enum member names parsed in SendHapticFeedback; a bad
                    // name throws there and comes back as null here.
                    Parameters.HapticFeedback hapticFeedback = JsonConvert.DeserializeObject<Parameters.HapticFeedback>(Parameter);
                    SendHapticFeedback(hapticFeedback.Type, hapticFeedback.Value);
                    return null;
                }
                else if (Method == "StartApplication")
                {
                    StartApplication();
                    return null;
                }
                else if (Method == "SetAppLoadedStatus")
                {
                    // Convert.ToBoolean of a null string is false, so a JSON null sets the flag to
                    // false.
                    AppLoadedStatus = Convert.ToBoolean(JsonConvert.DeserializeObject<string>(Parameter));
                    return null;
                }
                else if (Method == "CanCloseApp")
                {
                    bool StatusCanClose = Convert.ToBoolean(JsonConvert.DeserializeObject<string>(Parameter));
                    // This branch has no return; after OnCanClose is raised, control falls through
                    // to the final return null.
                    OnCanClose?.Invoke(this, new CanCloseEventArgs()
                    {
                        CanClose = StatusCanClose
                    });
                }
                else if (Method == "ChangeUrl")
                {
                    string Url = JsonConvert.DeserializeObject<string>(Parameter);
                    LoadUrl(Url);
                    return null;
                }
                else if (Method == "GetDeviceInfo")
                {
                    return new Device().GetDeviceInfo();
                }
                else if (Method == "GetConnectionState")
                {
                    // True only for full Internet access; Local, ConstrainedInternet and every
                    // other state give false.
                    return Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet;
                }
                else if (Method == "IsInstanceOnline")
                {
                    string instance = JsonConvert.DeserializeObject<string>(Parameter);
                    // Blocks the calling thread until the HTTP probe finishes.
                    return new Instance().IsOnline(instance);
                }
                else if (Method == "StartInstance")
                {
                    string LastInstance = new Instance().GetLastInstance();
                    // With no saved instance this falls back to the bundled instance page, whereas
                    // StartApplication falls back to the manufacturer URL.
                    LoadUrl(LastInstance ?? "Files/Instance.html");
                    return null;
                }
                else if (Method == "GetInstances")
                {
                    // Returns only the stored instance URLs (the dictionary keys), not the tokens
                    // or emails.
                    return new Instance().GetInstances().Keys.ToList();
                }
                else if (Method == "GetLastInstanceUrl")
                {
                    return new Instance().GetLastInstance();
                }
                else if (Method == "SetLastInstanceUrl")
                {
                    string instance = RemoveLastSlash(JsonConvert.DeserializeObject<string>(Parameter).ToLower());
                    new Instance().SetLastInstance(instance);
                    return null;
                }
                else if (Method == "GetManufacturerUrl")
                {
                    return Manufacturer.ManufacturerUrl;
                }
                else if (Method == "SaveInstance")
                {
                    string instance = JsonConvert.DeserializeObject<string>(Parameter);
                    // Lowercased only, so a trailing slash stays. Save replaces any existing entry
                    // under that key with one that has no tokens or email.
                    new Instance().Save(instance.ToLower());
                    return null;
                }
                else if (Method == "SetRefreshToken")
                {
                    var Token = JsonConvert.DeserializeObject<InstanceToken>(Parameter);
                    new Instance().SetRefreshToken(RemoveLastSlash(Token.InstanceUrl).ToLower(), Token.Token);
                    return null;
                }
                else if (Method == "GetRefreshToken")
                {
                    var InstanceUrl = RemoveLastSlash(JsonConvert.DeserializeObject<string>(Parameter)).ToLower();
                    return new Instance().GetRefreshToken(InstanceUrl);
                }
                else if (Method == "SetAccessToken")
                {
                    var Token = JsonConvert.DeserializeObject<InstanceToken>(Parameter);
                    new Instance().SetAccessToken(RemoveLastSlash(Token.InstanceUrl).ToLower(), Token.Token);
                    return null;
                }
                else if (Method == "GetAccessToken")
                {
                    var InstanceUrl = RemoveLastSlash(JsonConvert.DeserializeObject<string>(Parameter)).ToLower();
                    return new Instance().GetAccessToken(InstanceUrl);
                }
                else if (Method == "GetExternalLink")
                {
                    // Hands the pending link to the page once; a second call returns null.
                    var HandleExternalLink = ExternalLink;
                    ExternalLink = null;
                    return HandleExternalLink;
                }
                else if (Method == "SetLoginEmail")
                {
                    var Token = JsonConvert.DeserializeObject<InstanceLogin>(Parameter);
                    new Instance().SetLoginEmail(RemoveLastSlash(Token.InstanceUrl).ToLower(), Token.LoginEmail);
                    return null;
                }
                else if (Method == "GetLoginEmail")
                {
                    string InstanceUrl = RemoveLastSlash(JsonConvert.DeserializeObject<string>(Parameter)).ToLower();
                    return new Instance().GetLoginEmail(InstanceUrl);
                }
                else if (Method == "GetLanguage")
                {
                    // Only German is recognized. The two-letter code drops the region, so de-AT
                    // gives "de" and fr-FR gives "en".
                    return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "de" : "en";
                }
                else if (Method == "GetGeoLocation")
                {
                    // Returns the previously stored position, not a fresh one; see
                    // Location.GetCurrentLocation.
                    return new Location().GetCurrentLocation();
                }
                else if (Method == "HasPermission")
                {
                    // The page sends a Plugin.Permissions member name such as Camera. Enum.Parse
                    // is case-sensitive, and a wrong name throws, which gives null.
                    Plugin.Permissions.Abstractions.Permission Permission = (Plugin.Permissions.Abstractions.Permission)Enum.Parse(typeof(Plugin.Permissions.Abstractions.Permission), JsonConvert.DeserializeObject<string>(Parameter));
                    return new Permission().HasPermission(Permission);
                }
                else if (Method == "RequestPermission")
                {
                    Plugin.Permissions.Abstractions.Permission Permission = (Plugin.Permissions.Abstractions.Permission)Enum.Parse(typeof(Plugin.Permissions.Abstractions.Permission), JsonConvert.DeserializeObject<string>(Parameter));
                    // Starts the request without returning its outcome; the page learns the result
                    // by calling HasPermission later.
                    new Permission().RequestPermission(Permission);
                    return null;
                }
                else if (Method == "ShareText")
                {
                    var ShareContent = JsonConvert.DeserializeObject<Parameters.ShareText>(Parameter);
                    new Share().ShareText(ShareContent.Title, ShareContent.Text);
                    // True means the share sheet was requested, not that sharing finished.
                    return true;
                }
                else if (Method == "ShareFile")
                {
                    var ShareContent = JsonConvert.DeserializeObject<Parameters.ShareFile>(Parameter);
                    new Share().ShareFile(ShareContent.Title, ShareContent.FileName, ShareContent.FileContent);
                    return true;
                }
                else if (Method == "OpenPhoneDialer")
                {
                    string Number = JsonConvert.DeserializeObject<string>(Parameter);
                    Xamarin.Essentials.PhoneDialer.Open(Number);
                    return true;
                }
                else if (Method == "OpenBrowserUrl")
                {
                    string url = JsonConvert.DeserializeObject<string>(Parameter);
                    // Opens outside the app. new Uri throws on a relative or malformed string,
                    // which yields null.
                    new Helpers.Browser().Open(new Uri(url), BrowserLaunchMode.External);
                    return true;
                }
                else if (Method == "OpenPhoneUrl")
                {
                    string url = JsonConvert.DeserializeObject<string>(Parameter);
                    // Hands the URI to the system and returns null, unlike OpenPhoneDialer and
                    // OpenBrowserUrl, which return true.
                    Xamarin.Forms.Device.OpenUri(new Uri(url));
                    return null;
                }
                else if (Method == "AddContact")
                {
                    // The JSON maps directly onto AddContactEventArgs, including the nested
                    // Address object. The contact is only passed on to subscribers; nothing is
                    // saved here.
                    var Contact = JsonConvert.DeserializeObject<AddContactEventArgs>(Parameter);
                    AddContact?.Invoke(this, Contact);
                    return null;
                }
                else if (Method == "ChangeColor")
                {
                    // Color changes are raised on Android only; on other platforms the call is
                    // accepted and ignored.
                    if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                    {
                        ColorChangedEvent(new ColorChangedEventArgs()
                        {
                            Color = JsonConvert.DeserializeObject<string>(Parameter)
                        });
                    }
                    return null;
                }
                else if (Method == "ChangeStatusBarStyle")
                {
                    // The style name must match a StatusBarStyleTypes member exactly.
                    var StatusBarStyleType = (StatusBarStyleTypes)Enum.Parse(typeof(StatusBarStyleTypes), JsonConvert.DeserializeObject<string>(Parameter));
                    StatusBarStyleChangedEvent(new StatusBarStyleChangedEventArgs()
                    {
                        StyleType = StatusBarStyleType
                    });
                    return null;
                }

                return null;
            }
            catch (Exception)
            {
                // Swallows every failure, including exceptions thrown by subscribers of the events
                // raised above.
                return null;
            }
        }

        /// <summary>
        /// Chooses the first page in priority order: the offline page when there is no Internet
        /// access, then a pending ExternalLink (consumed), then the last saved instance, then the
        /// manufacturer URL.
        /// </summary>
        private void StartApplication()
        {
            // Checked before ExternalLink is read, so a pending link survives an offline start and
            // is used on the next start.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                LoadUrl("Files/Offline.html");
                return;
            }

            Instance Instance = new Instance();
            if (ExternalLink == null)
            {
                string LastInstance = Instance.GetLastInstance();
                LoadUrl(LastInstance ?? Manufacturer.ManufacturerUrl);
            }
            else
            {
                LoadUrl(ExternalLink);
                // Cleared after the event is raised so the link is opened only once.
                ExternalLink = null;
            }
        }

        /// <summary>
        /// Type must name a Types member. Feedback fills FeedbackMode; any other member fills
        /// NotificationMode, and the unused mode field keeps its default.
        /// </summary>
        private void SendHapticFeedback(string Type, string Value)
        {
            Types NotificationType = (Types)Enum.Parse(typeof(Types), Type);
            if (NotificationType == Types.Feedback)
            {
                OnHapticFeedbackRequested?.Invoke(this, new HapticFeedbackRequestedEventArgs()
                {
                    Type = Types.Feedback,
                    FeedbackMode = (FeedbackModes)Enum.Parse(typeof(FeedbackModes), Value)
                });
            }
            else
            {
                OnHapticFeedbackRequested?.Invoke(this, new HapticFeedbackRequestedEventArgs()
                {
                    Type = Types.Notification,
                    NotificationMode = (NotificationModes)Enum.Parse(typeof(NotificationModes), Value)
                });
            }
        }

        /// <summary>
        /// Strips a single trailing slash, so "a//" becomes "a/". A null Url throws, which OnInvoke
        /// turns into null.
        /// </summary>
        private string RemoveLastSlash(string Url)
        {
            if (Url.EndsWith("/"))
            {
                Url = Url.Substring(0, Url.Length - 1);
            }

            return Url;
        }
    }
}
