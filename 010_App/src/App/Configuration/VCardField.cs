using System;
using System.Collections;
using System.IO;
using System.Text;

namespace App.Configuration
{
    /// <summary>
    /// One line of a vCard or vCalendar: a name, its parameters (VCardProperty) and a value that
    /// is either text or raw bytes (a BASE64 PHOTO). Setting Text makes the field a text field,
    /// setting Bytes a binary one.
    /// </summary>
    public class VCardField
    {
        protected string name = "";

        protected string text = null;

        protected byte[] bytes = null;

        protected bool isText = false;

        protected ArrayList properties = new ArrayList();

        public VCardField()
        {
        }

        public VCardField(string iName)
        {
            name = iName;
        }

        public VCardField(string iName, string iText)
        {
            name = iName;
            Text = iText;
        }

        public VCardField(string iName, byte[] iBytes)
        {
            name = iName;
            Bytes = iBytes;
        }

        /// <summary>
        /// Reads a field that WriteTo wrote.
        /// </summary>
        public VCardField(BinaryReader iBr)
        {
            name = iBr.ReadString();
            if (iBr.ReadBoolean())
            {
                Text = iBr.ReadString();
            }
            else
            {
                Bytes = iBr.ReadBytes(iBr.ReadInt32());
            }
            int count = iBr.ReadInt16();
            for (int i = 0; i < count; i++)
            {
                string propertyName = iBr.ReadString();
                string propertyValue = iBr.ReadBoolean() ? iBr.ReadString() : null;
                properties.Add(new VCardProperty(propertyName, propertyValue));
            }
        }

        public void WriteTo(BinaryWriter iBw)
        {
            iBw.Write(name);
            iBw.Write(isText);
            if (isText)
            {
                iBw.Write(text);
            }
            else
            {
                byte[] data = bytes == null ? new byte[0] : bytes;
                iBw.Write(data.Length);
                iBw.Write(data);
            }
            iBw.Write((Int16)properties.Count);
            foreach (VCardProperty property in properties)
            {
                iBw.Write(property.Name);
                iBw.Write(property.Value != null);
                if (property.Value != null)
                {
                    iBw.Write(property.Value);
                }
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The value as text; empty for a binary field.
        /// </summary>
        public string Text
        {
            get { return isText ? text : ""; }
            set
            {
                text = value;
                isText = value != null;
            }
        }

        /// <summary>
        /// The raw value: the bytes of a binary field, the bytes read for a text field.
        /// </summary>
        public byte[] Bytes
        {
            get { return bytes; }
            set
            {
                bytes = value;
                isText = false;
            }
        }

        public bool IsText
        {
            get { return isText; }
        }

        /// <summary>
        /// The parameters (VCardProperty) in their order.
        /// </summary>
        public ArrayList Properties
        {
            get { return properties; }
        }

        public void AddProperty(VCardProperty iProperty)
        {
            properties.Add(iProperty);
        }

        /// <summary>
        /// The first parameter of that name (case ignored), or null.
        /// </summary>
        public VCardProperty umGetParam(string iName)
        {
            foreach (VCardProperty property in properties)
            {
                if (string.Compare(property.Name, iName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return property;
                }
            }
            return null;
        }
    }
}
