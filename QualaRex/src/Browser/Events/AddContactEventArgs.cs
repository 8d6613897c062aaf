/*
 * Contact data sent by the page as JSON to HybridView's AddContact call. It is deserialized
 * straight into this type and passed unchanged to AddContact subscribers. Address is a nested
 * object and stays null when the JSON has no address.
 */
using System;

namespace QualaRex.Browser.Events
{
    public class AddContactEventArgs : EventArgs
    {
        public class AddressItem
        {
            public string Street { get; set; }
            public string ZipCode { get; set; }
            public string City { get; set; }
            public string Country { get; set; }
        }

        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Email { get; set; }
        public string Company { get; set; }
        public string Department { get; set; }
        public string JobDescription { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public AddressItem Address { get; set; }
    }
}
