using System.Text;

namespace MapiLibrary
{
	/// <summary>
	/// Encodes and decodes strings from hex byte encoding to binhex text, and back.
	/// </summary>
	public class BinHexEncoding: Encoding
	{
		/// <summary>
		/// Indexed by a 4-bit value (0..15), so each byte needs exactly two lookups.
		/// </summary>
		private static byte[] ToHex= {0x30,0x31,0x32,0x33,0x34,0x35,0x36,0x37,
									 0x38,0x39,0x41,0x42,0x43,0x44,0x45, 0x46};
		/// <summary>
		/// Shared by all instances and filled once by Init. Any character that is not a hex digit
		/// maps to 0.
		/// </summary>
		private static byte[] FromHex;

		#region Initializers
		/// <summary>
		/// Init() initializes the byte array of constants that convert to and from actual bytes
		/// Create this array on the first instance of the object.
		/// Arrays are a much more efficient method than a giant switch-case block.
		/// </summary>
		private static void Init() {
			// The null check makes later constructions skip the rebuild, so the table is filled
			// only once.
			if (FromHex == null) {	// Create and init table the first time through this init section
				FromHex=new byte[256];	// Setup the from-Hex array.  Much faster than a switch-case block.
				for (int i=0; i<256; i++) {
					FromHex[i] = 0;
				}
				// Digits map to 0..9, for example '7' (0x37) - 0x30 = 7.
				for (int i=(int)'0'; i<=(int)'9'; i++) {
					FromHex[i]=(byte)(i - 0x30);
				}
				for (int i=(int)'A'; i<=(int)'F'; i++) {
					// Letters map to 10..15, for example 'C' (0x43) - 0x37 = 12. The entry at i +
					// 0x20 is the lowercase letter in ASCII, so "ab" and "AB" decode alike.
					FromHex[i]=(byte)(i - 0x37);
					FromHex[i + 0x20]=(byte)(i - 0x37);
				}
			}
		}
		#endregion

		// Constructor.
		public BinHexEncoding():base() {
			// The table must exist before GetBytes runs, because decoding indexes FromHex
			// directly.
			Init();		// Initialize the FromHex constant array before using the object.
		}

		#region Basic encoding pieces
		/// <summary>
		/// BodyName - show the real encoding name, BINHEX.
		/// </summary>
		public override string BodyName
		{
			get
			{
				return "BINHEX";
			}
		}

		/// <summary>
		/// GetByteCount - the number of bytes that will be used to display the given chars.
		/// Calculated as N chars/2
		/// </summary>
		/// <param name="chars">char[] the array of specific chars to calculate.</param>
		/// <param name="index">int the offset into the char array to start.</param>
		/// <param name="count">int the number of chards to calculate.</param>
		/// <returns>int - the number of bytes used to display the chars.</returns>
		public override int GetByteCount(char[] chars, int index, int count)
		{
			// An odd count rounds down, so a trailing single digit adds no byte, matching
			// GetBytes.
			return (count/2);		// Two chars (two hex digits) to a byte.
		}

		/// <summary>
		/// GetBytes - Build the specified number of bytes from the specified character array.
		/// </summary>
		/// <param name="chars">char[] the character values to convert to bytes.</param>
		/// <param name="charIndex">int the beginning of the char values to process.</param>
		/// <param name="charCount">int the number of character values to process from the offset.</param>
		/// <param name="bytes">byte[] the byte array to append the ouput to.</param>
		/// <param name="byteIndex">int the offset into the byte array to start storing the newly build byte array in.</param>
		/// <returns>int - the number of byes.</returns>
		public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			int ByteCtr = byteIndex;
			// Rounds charCount down to an even number, so an unpaired last character is ignored.
			// For example, 5 chars give EndIndex = charIndex + 4 and 2 bytes.
			int EndIndex = charIndex + ((charCount/2)*2); // Read pairs of hex digits (bytes).  
			for (int i = charIndex; i < EndIndex; i+=2, ByteCtr++) {
				// The first digit of the pair is the high nibble. For example, "4F" gives 4 * 16 +
				// 15 = 79.
				bytes[ByteCtr] = (byte)((FromHex[chars[i]] * 0x10) + (FromHex[chars[i + 1]]));
			}
			// Returns the number of bytes written, not the end position in the array.
			return (ByteCtr - byteIndex);
		}

		/// <summary>
		/// GetCharCount - Calculate the number of chars needed to display bytes in HEX.
		/// (Two hex digits per byte)  In binary you need 8 chars for a byte, but in Hex,
		/// you only need 2.
		/// </summary>
		/// <param name="bytes">byte[] the array of bytes to calculate the hex chars for.</param>
		/// <param name="index">int the offset into the byte array to start.</param>
		/// <param name="count">int the number of bytes to process</param>
		/// <returns>int - the number of display characters needed.</returns>
		public override int GetCharCount(byte[] bytes, int index, int count)
		{ 
			// Zero or negative counts give 0, so no negative size is returned.
			if (count > 0) {
				return (count * 2);
			}
			return 0;
		}



		/// <summary>
		/// GetChars - Build the bytes into a proper array of chars.
		/// </summary>
		/// <param name="bytes">byte[] the byte array to convert to hex char arrays.</param>
		/// <param name="byteIndex">int the offset into the byte array to convert</param>
		/// <param name="byteCount">int the number of bytes to convert.</param>
		/// <param name="chars">char[] the char array to append the changed dats to.</param>
		/// <param name="charIndex">int the offset into the char array to start appending.</param>
		/// <returns>int - the beginning and ending of the char arrays.</returns>
		public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			int ctr=charIndex;
			for (int i=byteIndex; i<(byteIndex+byteCount); i++) {
				// The high nibble comes first, so the text reads in normal order. For example,
				// 0xA7 gives A7 / 0x10 = 10 and A7 % 0x10 = 7.
				chars[ctr++] = (char)ToHex[(bytes[i]/0x10)];
				chars[ctr++] = (char)ToHex[(bytes[i]%0x10)];
				// The above two lines split the byte into its high and low hex digits
				// using integer division and modulus.
			}
			// Returns the number of characters written, always 2 * byteCount.
			return (ctr - charIndex);
		}


		/// <summary>
		/// GetMaxByteCount - Find the maximum number of bytes used to 
		/// calculate a hex binary representation from a char. Since one byte can be displayed
		/// by two chars, it's Max count = number of chars/2
		/// </summary>
		/// <param name="charCount">int the number of chars to calculate for.</param>
		/// <returns>int - the maximum number of bytes used give these many chars.</returns>
		public override int GetMaxByteCount(int charCount)
		{ 
			// One byte per two hex characters. For example, 9 chars give 4 bytes, because the odd
			// one is dropped.
			return (charCount/2);
		}

		/// <summary>
		/// GetMaxCharCount - calculate the maximum number of chars needed to represent
		/// these bytes in hex.  Each byte needs two digits to display in hex.
		/// </summary>
		/// <param name="byteCount">int - the number of bytes to calculate.</param>
		/// <returns>int - the maximum number of chars to display that many bytes.</returns>
		public override int GetMaxCharCount(int byteCount)
		{ 
			// Non-positive counts yield 0, just as in GetCharCount.
			if (byteCount > 0) {
				return (byteCount * 2);
			}
			return 0;
		}
		#endregion
	}
}
