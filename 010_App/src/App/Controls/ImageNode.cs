/*
 * Reads an image record's header and records where its raw bytes lie in the stream without loading
 * them.
 */
using System;
using System.Text;
using System.IO;


namespace App.Controls
{
	// Images
	public class ImageNode : ControlNode
	{
		protected int DataSize;      // Size in bytes
		protected int ImageKind;     // Type of the image
		protected long DataOffset;   // Offset in the file

		public ImageNode(BinaryReader iBr, int iFileFormatVers)
			: base(iBr, iFileFormatVers)
		//--------------
		{
			DataSize = iBr.ReadInt32();
			ImageKind = iBr.ReadInt32();

			// Saves the offset of the data and then skips DataSize bytes, so the next node is read
			// from just past the image; a header ending at 100 with DataSize 5000 gives Offset 100
			// and leaves the stream at 5100.
			DataOffset = iBr.BaseStream.Position;
			iBr.BaseStream.Position = iBr.BaseStream.Position + DataSize;
		}

		// Getters/Setters
		//
		public int ImageType
		//------------
		{
			get { return this.ImageKind; }
		}

		public int Size
		//---------
		{
			get { return this.DataSize; }
		}

		public long Offset
		//-------
		{
			get { return this.DataOffset; }
		}

		// Return a string representation of the image node
		//
		public override string FormatNode(string iIndent)
		{
			StringBuilder aux = new StringBuilder();
			aux.Append(base.FormatNode(iIndent));
			aux.Append(iIndent + "m_Type:" + this.TypeCode + "\n");
			aux.Append(iIndent + "m_Size:" + this.DataSize + "\n");
			aux.Append(iIndent + "m_Offset:" + this.DataOffset + "\n");

			return aux.ToString();
		}
	}
};
