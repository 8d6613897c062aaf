// Stand-in for the small parts of the Android and Java bindings that QualaRex names:
// Java.Lang, Java.Interop, Android.OS, Android.Net, Android.Provider and Android.Runtime.
using System;
using Uri = Android.Net.Uri;

namespace Java.Lang
{
    public class Object
    {
    }

    public class Exception : System.Exception
    {
        public Exception(string Message) : base(Message)
        {
        }
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Net
{
    public sealed record Uri(string Text)
    {
        public static Uri Parse(string Text)
        {
            return new Uri(Text);
        }

        public override string ToString()
        {
            return Text;
        }
    }
}

namespace Android.Provider
{
    public static class ContactsContract
    {
        public static class CommonDataKinds
        {
            public static class Phone
            {
                public static readonly Uri ContentUri = Uri.Parse("content://com.android.contacts/data/phones");
            }
        }

        public static class RawContacts
        {
            public static readonly Uri ContentUri = Uri.Parse("content://com.android.contacts/raw_contacts");
        }

        public static class Data
        {
            public static readonly Uri ContentUri = Uri.Parse("content://com.android.contacts/data");
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Does nothing here, where Xamarin.Android copies the app's resource ids into its
        /// libraries' Resource classes.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
