/*
 * Holds one contact entry as a plain record: a file name, a marker saying whether that name refers
 * to a file or a folder, and an identifier, all set through the constructor and then read or
 * replaced through properties.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Net.Mail;
using System.Net.Mime;
using System.IO;
using System.Drawing.Imaging;


namespace VistaContacts
{
    public class ContactInfos
    {
        /// <summary>
        /// Tells callers whether FileName names a single file or a folder.
        /// </summary>
        public enum FileAttribute { File, Folder } ;

        private string fileName ;

        private FileAttribute fileAttribute ;

        private string id ;

        /// <summary>
        /// Stores the three values exactly as passed, with no null or format checks.
        /// </summary>
        public ContactInfos(string filename, FileAttribute attribute, string id)
        {
            this.fileName = filename;
            this.fileAttribute = attribute;
            this.id = id;
        }

        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value ;
            }
        }

        public FileAttribute Attribute
        {
            get
            {
                return this.fileAttribute;
            }
            set
            {
                this.fileAttribute = value ;
            }
        }

        public string ID
        {
            get
            {
                return this.id ;
            }
            set
            {
                this.id = value ;
            }
        }
     
    }
}
