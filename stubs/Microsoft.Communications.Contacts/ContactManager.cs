// Stands in for Microsoft.Communications.Contacts, the managed library over Windows Contacts
// (the user's Contacts folder of .contact files), which only Windows provides and no package
// registry serves. Only the members that 012_VistaContacts calls are here.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Communications.Contacts
{
    /// <summary>
    /// The user's contact store: every .contact file under the Contacts folder of the user's
    /// profile (%USERPROFILE%\Contacts as on Windows, else the home folder's Contacts), sub
    /// folders included. Opening it sets the store up as Windows does for a user: the folder and
    /// the user's own (Me) contact.
    /// </summary>
    public class ContactManager : IDisposable
    {
        private const string ContactsFolder = "Contacts";
        private const string ContactExtension = ".contact";

        private readonly string rootDirectory;

        public ContactManager()
        {
            string profile = Environment.GetEnvironmentVariable("USERPROFILE");
            if (string.IsNullOrEmpty(profile))
            {
                profile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            }
            rootDirectory = Path.Combine(profile, ContactsFolder);
            Directory.CreateDirectory(rootDirectory);

            if (!File.Exists(MeContactPath))
            {
                Contact me = new Contact();
                me.Names.Default = new Name(Environment.UserName, "", "", "", Environment.UserName, "", "", "", "", "");
                me.Save(MeContactPath);
            }
        }

        /// <summary>
        /// Full path of the Contacts folder.
        /// </summary>
        public string RootDirectory
        {
            get { return rootDirectory; }
        }

        /// <summary>
        /// The user's own contact, or null when its file is gone.
        /// </summary>
        public Contact MeContact
        {
            get { return File.Exists(MeContactPath) ? new Contact(MeContactPath) : null; }
        }

        private string MeContactPath
        {
            get { return Path.Combine(rootDirectory, Environment.UserName + ContactExtension); }
        }

        /// <summary>
        /// Loads every contact of the store, in path order. A file that can't be read is skipped.
        /// </summary>
        public IEnumerable<Contact> GetContactCollection()
        {
            List<Contact> contacts = new List<Contact>();
            string[] files = Directory.GetFiles(rootDirectory, "*" + ContactExtension, SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                try
                {
                    contacts.Add(new Contact(file));
                }
                catch (Exception)
                {
                }
            }
            return contacts;
        }

        /// <summary>
        /// A new contact with a new id, not saved yet.
        /// </summary>
        public Contact CreateContact()
        {
            return new Contact();
        }

        /// <summary>
        /// Deletes the contact's file. False when the contact has no file.
        /// </summary>
        public bool Remove(Contact contact)
        {
            if (contact == null || contact.Path == null || !File.Exists(contact.Path))
            {
                return false;
            }
            File.Delete(contact.Path);
            return true;
        }

        public void Dispose()
        {
        }
    }
}
