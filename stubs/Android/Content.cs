// Stand-in for Android.Content and Android.Database: starting activities, and the phone's contacts
// behind the ContentResolver, kept in memory while the phone runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Database;
using Android.Provider;
using Uri = Android.Net.Uri;

namespace Android.Content
{
    public class Context
    {
        private static readonly ContentResolver Resolver = new ContentResolver();

        public ContentResolver ContentResolver => Resolver;

        public void StartActivity(Intent Intent)
        {
            Activity.Started.RemoveAll(A => A.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true);
            var Started = (Activity)Activator.CreateInstance(Intent.Class);
            Started.Intent = Intent;
            Activity.Started.Add(Started);
            // Android creates the activity later through the system and follows OnCreate with
            // OnStart and OnResume; this builds it at once and calls only OnCreate, with a null
            // bundle.
            Started.OnCreate(null);
        }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        public Intent(Context Context, Type Class)
        {
            this.Class = Class;
        }

        public Type Class { get; }
        public string Action { get; set; }
        public string DataString { get; set; }
    }

    public class ContentProviderOperation
    {
        internal Uri Uri;
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        internal readonly Dictionary<string, int> BackReferences = new Dictionary<string, int>();

        public static Builder NewInsert(Uri Uri)
        {
            return new Builder(new ContentProviderOperation { Uri = Uri });
        }

        public class Builder
        {
            private readonly ContentProviderOperation Operation;

            internal Builder(ContentProviderOperation Operation)
            {
                this.Operation = Operation;
            }

            public Builder WithValue(string Key, object Value)
            {
                Operation.Values[Key] = Value;
                return this;
            }

            public Builder WithValueBackReference(string Key, int PreviousResult)
            {
                Operation.BackReferences[Key] = PreviousResult;
                return this;
            }

            public ContentProviderOperation Build()
            {
                return Operation;
            }
        }
    }

    public class ContentProviderResult
    {
        internal ContentProviderResult(Uri Uri, long Id)
        {
            this.Uri = Uri;
            this.Id = Id;
        }

        public Uri Uri { get; }
        internal long Id { get; }
    }

    public class ContentResolver
    {
        private readonly List<Dictionary<string, object>> RawContacts = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> Data = new List<Dictionary<string, object>>();

        public ContentProviderResult[] ApplyBatch(string Authority, IList<ContentProviderOperation> Operations)
        {
            if (Authority != "com.android.contacts")
            {
                throw new Java.Lang.Exception("Unknown authority " + Authority);
            }

            var Results = new ContentProviderResult[Operations.Count];
            for (int Index = 0; Index < Operations.Count; Index++)
            {
                var Operation = Operations[Index];
                var Table = Operation.Uri == ContactsContract.RawContacts.ContentUri ? RawContacts : Operation.Uri == ContactsContract.Data.ContentUri ? Data : throw new Java.Lang.Exception("Unknown URI " + Operation.Uri);
                var Row = new Dictionary<string, object>(Operation.Values);
                foreach (var Reference in Operation.BackReferences)
                {
                    Row[Reference.Key] = Results[Reference.Value].Id;
                }
                Table.Add(Row);
                Results[Index] = new ContentProviderResult(Uri.Parse(Operation.Uri + "/" + Table.Count), Table.Count);
            }
            return Results;
        }

        public ICursor Query(Uri Uri, string[] Projection, string Selection, string[] SelectionArgs, string SortOrder)
        {
            if (Uri != ContactsContract.CommonDataKinds.Phone.ContentUri)
            {
                throw new Java.Lang.Exception("Unknown URI " + Uri);
            }

            // Projection, selection, arguments and sort order are ignored, and every phone row
            // comes back with only display_name and data1. The name is built from the name row's
            // data2 and data3 (given and family name) joined by a space.
            var Names = Data.Where(Row => (string)Row["mimetype"] == "vnd.android.cursor.item/name").ToDictionary(Row => Row["raw_contact_id"], Row => Row["data2"] + " " + Row["data3"]);
            return new Cursor(Data.Where(Row => (string)Row["mimetype"] == "vnd.android.cursor.item/phone_v2")
                .Select(Row => new Dictionary<string, string> { ["display_name"] = Names[Row["raw_contact_id"]], ["data1"] = (string)Row["data1"] }).ToList());
        }
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToNext();
        int GetColumnIndex(string ColumnName);
        string GetString(int ColumnIndex);
        void Close();
    }

    internal class Cursor : ICursor
    {
        private static readonly string[] Columns = { "display_name", "data1" };
        private readonly List<Dictionary<string, string>> Rows;
        private int Position = -1;

        public Cursor(List<Dictionary<string, string>> Rows)
        {
            this.Rows = Rows;
        }

        public bool MoveToNext()
        {
            return ++Position < Rows.Count;
        }

        public int GetColumnIndex(string ColumnName)
        {
            return Array.IndexOf(Columns, ColumnName);
        }

        public string GetString(int ColumnIndex)
        {
            return Rows[Position][Columns[ColumnIndex]];
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }
}
