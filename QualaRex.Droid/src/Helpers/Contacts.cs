/*
 * Reads and writes the device address book through the Android contacts provider. Get lists every
 * phone-number row as a name and a number. Add uses that list to skip a contact whose first and
 * last name already appear; otherwise it builds one batch that inserts a raw contact and its data
 * rows. Add reports the outcome as an AddResult, which the renderer turns into a message in the
 * page.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Provider;
using System;
using System.Collections.Generic;
using System.Linq;
using QualaRex.Browser.Events;

namespace QualaRex.Droid.Helpers
{
    public class Contacts
    {
        public static List<ContactItem> Get()
        {
            var MergedList = new List<ContactItem>();
            // Querying the phone table returns one row per number, so a contact with two numbers
            // appears twice and a contact without a number does not appear at all.
            using (ICursor phones = Application.Context.ContentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri, null, null, null, null))
            {
                if (phones != null)
                {
                    while (phones.MoveToNext())
                    {
                        try
                        {
                            string Name = phones.GetString(phones.GetColumnIndex("display_name"));
                            string PhoneNo = phones.GetString(phones.GetColumnIndex("data1"));
                            // Only the first two space-separated words are kept: a display name of
                            // "A B C" gives Firstname "A" and Lastname "B", and a one-word name
                            // gets an empty Lastname.
                            var NameParts = (Name ?? "").Split(' ');
                            MergedList.Add(new ContactItem { Firstname = NameParts[0], Lastname = NameParts.Length > 1 ? NameParts[1] : "", PhoneNumber = PhoneNo });
                        }
                        catch
                        {
                            // A failure on any row ends the whole read with this exception instead
                            // of skipping that row.
                            throw new Java.Lang.Exception("Contacts could not be read.");
                        }
                    }
                    phones.Close();
                }
            }
            return MergedList;
        }

        public static AddResult Add(AddContactEventArgs ContactItem)
        {
            // Get runs outside the try below, so a read failure reaches the caller instead of
            // becoming AddResult.Error.
            var Contacts = Get();
            // Duplicates are matched only on first and last name as Get splits them, not on
            // numbers or any other field.
            if (Contacts.Any(c => c.Firstname == ContactItem.Firstname && c.Lastname == ContactItem.Lastname))
            {
                return AddResult.Exists;
            }

            var OperationList = new List<ContentProviderOperation>();
            // Zero, the index the raw-contact insert will take; each data row back-references it
            // so the provider fills in the new raw contact's id.
            var RawContactID = OperationList.Count;
            var Operation = ContentProviderOperation.NewInsert(ContactsContract.RawContacts.ContentUri);
            // A null account type and name make the contact local to the device rather than tied
            // to an account.
            Operation.WithValue("account_type", null);
            Operation.WithValue("account_name", null);
            OperationList.Add(Operation.Build());
            Operation = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);
            Operation.WithValueBackReference("raw_contact_id", RawContactID);
            // Structured name row, with the family name in data3 and the given name in data2.
            Operation.WithValue("mimetype", "vnd.android.cursor.item/name");
            Operation.WithValue("data3", ContactItem.Lastname);
            Operation.WithValue("data2", ContactItem.Firstname);
            OperationList.Add(Operation.Build());

            // The organization row is added only when at least one of its three fields is set, and
            // each column is written only when it is non-empty.
            if (!string.IsNullOrEmpty(ContactItem.Company) || !string.IsNullOrEmpty(ContactItem.Department) || !string.IsNullOrEmpty(ContactItem.JobDescription))
            {
                Operation = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);
                Operation.WithValueBackReference("raw_contact_id", RawContactID);
                Operation.WithValue("mimetype", "vnd.android.cursor.item/organization");
                if (!string.IsNullOrEmpty(ContactItem.Company))
                {
                    Operation.WithValue("data1", ContactItem.Company);
                }
                if (!string.IsNullOrEmpty(ContactItem.Department))
                {
                    Operation.WithValue("data5", ContactItem.Department);
                }
                if (!string.IsNullOrEmpty(ContactItem.JobDescription))
                {
                    Operation.WithValue("data4", ContactItem.JobDescription);
                }
                OperationList.Add(Operation.Build());
            }
            if (!string.IsNullOrEmpty(ContactItem.Phone))
            {
                Operation = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);
                Operation.WithValueBackReference("raw_contact_id", RawContactID);
                Operation.WithValue("mimetype", "vnd.android.cursor.item/phone_v2");
                Operation.WithValue("data1", ContactItem.Phone);
                // Type 0 is the custom type, so data3 supplies the label shown for this number.
                Operation.WithValue("data2", 0);
                Operation.WithValue("data3", "Primary Phone");
                OperationList.Add(Operation.Build());
            }
            if (!string.IsNullOrEmpty(ContactItem.Mobile))
            {
                Operation = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);
                Operation.WithValueBackReference("raw_contact_id", RawContactID);
                Operation.WithValue("mimetype", "vnd.android.cursor.item/phone_v2");
                Operation.WithValue("data1", ContactItem.Mobile);
                Operation.WithValue("data2", 0);
                Operation.WithValue("data3", "Mobile");
                OperationList.Add(Operation.Build());
            }
            if (!string.IsNullOrEmpty(ContactItem.Email))
            {
                Operation = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);
                Operation.WithValueBackReference("raw_contact_id", RawContactID);
                Operation.WithValue("mimetype", "vnd.android.cursor.item/email_v2");
                Operation.WithValue("data1", ContactItem.Email);
                Operation.WithValue("data2", 0);
                Operation.WithValue("data3", "Email");
                OperationList.Add(Operation.Build());
            }
            // A non-null address always adds a row, even if every part of it is empty.
            if (ContactItem.Address != null)
            {
                Operation = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);
                Operation.WithValueBackReference("raw_contact_id", RawContactID);
                Operation.WithValue("mimetype", "vnd.android.cursor.item/postal-address_v2");
                if (!string.IsNullOrEmpty(ContactItem.Address.Street))
                {
                    Operation.WithValue("data4", ContactItem.Address.Street);
                }
                if (!string.IsNullOrEmpty(ContactItem.Address.ZipCode))
                {
                    Operation.WithValue("data9", ContactItem.Address.ZipCode);
                }
                if (!string.IsNullOrEmpty(ContactItem.Address.City))
                {
                    Operation.WithValue("data7", ContactItem.Address.City);
                }
                if (!string.IsNullOrEmpty(ContactItem.Address.Country))
                {
                    Operation.WithValue("data10", ContactItem.Address.Country);
                }
                OperationList.Add(Operation.Build());
            }
            try
            {
                // All operations are applied as one batch on the contacts authority; any exception
                // maps to AddResult.Error.
                Application.Context.ContentResolver.ApplyBatch("com.android.contacts", OperationList);
                return AddResult.Success;
            }
            catch
            {
                return AddResult.Error;
            }
        }
    }

    /// <summary>
    /// Exists is returned before any write is attempted.
    /// </summary>
    public enum AddResult
    {
        Success,
        Error,
        Exists
    }

    /// <summary>
    /// One row of Get's result; Add compares only Firstname and Lastname.
    /// </summary>
    public class ContactItem
    {
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string PhoneNumber { get; set; }
    }
}
