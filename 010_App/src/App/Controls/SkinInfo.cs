/*
 * Reads the skin's descriptive record from a binary stream after the common control fields, and
 * dumps it as text. The record holds the author, description, application, a transparent-color
 * flag, mail address and notes.
 */
using System.Text;
using System.IO;

namespace App.Controls
{
    public class SkinInfo : ControlNode
    {
        protected string Author;                  // File author
        protected string Description;             // Description of the skin
        protected string Application;             // Application of the skin
        protected string MailAddress;             // Mail address of the author
        protected string Notes;
        protected bool UseTransparentColor;       // Flag to know if we can use the "system" transparent color

        public SkinInfo(BinaryReader iBr, int iFileFormatVers)
            : base(iBr, iFileFormatVers)
        //----------------
        {
            Author = ReadFixedString(iBr, ShortTextSize);
            this.Description = ReadFixedString(iBr, ShortTextSize);
            this.Application = ReadFixedString(iBr, ShortTextSize);
            // The flag lies between the application and mail address strings in the stream, so
            // this read must stay in this position; moving it would misread both following
            // strings.
            UseTransparentColor = ReadBool(iBr);
            this.MailAddress = ReadFixedString(iBr, ShortTextSize);
            this.Notes = ReadFixedString(iBr, ShortTextSize);
        }

        public override string FormatNode(string iIndent)
        {
            StringBuilder aux = new StringBuilder();
            aux.Append(base.FormatNode(iIndent));
            // Each line is indented by the caller's prefix and ends in a newline, following the
            // base dump.
            aux.Append(iIndent + "m_author:" + this.Author + "\n");
            aux.Append(iIndent + "m_description:" + this.Description + "\n");
            aux.Append(iIndent + "m_application:" + this.Application + "\n");
            aux.Append(iIndent + "m_mailaddress:" + this.MailAddress + "\n");
            aux.Append(iIndent + "m_UseTransparentColor:" + this.UseTransparentColor + "\n");
            return aux.ToString();
        }

    };
}
