/*
 * Reads the fields shared by labels and the controls built on them, such as buttons, from a binary
 * skin stream, and turns the stored font description into a drawable Font on first use.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.IO;


namespace App.Controls
{
	// Base class for gadgets
	public class LabelNode : ControlNode
	{
		protected FontSpec LabelFont;           // font
        protected Font CachedFont;
        protected SkinImage Image;              // Image info
		protected int ElementId;                // Component ID
		protected int AlignCode;                // Alignment (DT_LEFT,..)
		protected bool AutoSkinFont;            // Automatic adjustment of font size

		/// <summary>
		/// Reads font spec, image, id, alignment and auto-size flag in that order right after the
		/// control fields; subclasses continue reading from where this stops.
		/// </summary>
		public LabelNode(BinaryReader iBr, int iFileFormatVers)
			: base(iBr, iFileFormatVers)
		//--------------------
		{
			LabelFont = ReadFontSpec(iBr, iFileFormatVers);
			Image = ReadSkinImage(iBr, iFileFormatVers);
			ElementId = iBr.ReadInt32();
			AlignCode = iBr.ReadInt32();
			AutoSkinFont = ReadBool(iBr);
		}

		public override string FormatNode(string iIndent)
		{
			StringBuilder aux = new StringBuilder();
			aux.Append(base.FormatNode(iIndent));
			aux.Append(iIndent + "m_Id:" + this.ElementId + "\n");
			aux.Append(iIndent + "m_Align:" + this.AlignCode + "\n");
			aux.Append(iIndent + "m_AutoSkinFont:" + this.AutoSkinFont + "\n");
			
			return aux.ToString();
		}

        public Font Font
        //------
        {
            get {
                // The font is created lazily and cached; if FontLoader throws, the error is
                // swallowed, null is returned and CachedFont stays null, so the next access tries
                // again.
                if (CachedFont == null)
                {
                    try
                    {
                        CachedFont = FontLoader.LoadFont(LabelFont);
                    }
                    catch (Exception)
                    {
                    }
                }
                return CachedFont;
            }
        }
       
        public Color FontColor
		//----------
		{
            get { return LabelFont.TextColor; }
		}

		public int Alignment
		//-----------
		{
			get { return AlignCode; }
		}

		public int Id
		//------
		{
			get { return ElementId; }
		}
	}
};
