using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Text;

namespace App.Configuration
{
    /// <summary>
    /// Text helpers: the live-update log as sent in a form field, phone-safe file names and
    /// contact names, and the MAC addresses of the machine.
    /// </summary>
    public static class LogEncoder
    {
        /// <summary>
        /// The text as Base64 of its UTF-8 bytes.
        /// </summary>
        public static string Encode(string iText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(iText == null ? "" : iText));
        }

        /// <summary>
        /// The text with its accents dropped (é gives e), so that a GSM phone can store it.
        /// </summary>
        public static string Transliterate(string iText)
        {
            StringBuilder text = new StringBuilder();
            foreach (char ch in iText.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark)
                {
                    text.Append(ch);
                }
            }
            return text.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Trims the text in place; true when what is left is plain printable ASCII, which every
        /// phone stores as it stands.
        /// </summary>
        public static bool TrimAndCheckPrintable(ref string ioText)
        {
            ioText = (ioText == null) ? "" : ioText.Trim();
            foreach (char ch in ioText)
            {
                if (ch < ' ' || ch > '~')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The text made storable by a phone: accents dropped, as Transliterate does.
        /// </summary>
        public static string StripAccents(string iText)
        {
            return Transliterate(iText);
        }

        /// <summary>
        /// A file name a phone takes: accents dropped, and characters outside printable ASCII or
        /// not allowed in a file name replaced by '_'.
        /// </summary>
        public static string ToPhoneFileName(string iName)
        {
            StringBuilder name = new StringBuilder();
            char[] invalid = System.IO.Path.GetInvalidFileNameChars();
            foreach (char ch in Transliterate(iName))
            {
                name.Append((ch < ' ' || ch > '~' || Array.IndexOf(invalid, ch) >= 0) ? '_' : ch);
            }
            return name.ToString();
        }

        /// <summary>
        /// The MAC addresses of the machine's network cards, as "00:11:22:33:44:55".
        /// </summary>
        public static string[] hpb()
        {
            List<string> addresses = new List<string>();
            foreach (NetworkInterface card in NetworkInterface.GetAllNetworkInterfaces())
            {
                byte[] bytes = card.GetPhysicalAddress().GetAddressBytes();
                if (bytes.Length != 6)
                {
                    continue;
                }
                string[] parts = new string[bytes.Length];
                for (int i = 0; i < bytes.Length; i++)
                {
                    parts[i] = bytes[i].ToString("X2");
                }
                addresses.Add(string.Join(":", parts));
            }
            return addresses.ToArray();
        }
    }
}
