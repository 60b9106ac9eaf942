/*
 * Converts between bytes and Base64 text that uses the standard 64-character alphabet with '='
 * padding. Encoding turns each 3 bytes into 4 characters, and decoding turns each 4 characters
 * back into up to 3 bytes. The count methods size the output buffers. A shared lookup table is
 * built once and serves decoding.
 */
namespace App.SyncAt {
	/// <summary>
	/// Summary description for Base64Encoding.
	/// </summary>
	public class Base64Encoding:DriveSwitching.EncodingBase {
		/// <summary>
		/// Maps a character code to its 6-bit alphabet index. Every code outside the alphabet, '='
		/// included, maps to 0.
		/// </summary>
		protected static byte[] decodeTable;
		protected const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
		private static void BuildDecodeTable() {
				  if (decodeTable == null) {
					  decodeTable = new byte[0x100];
					  for (int i = 0; i < 0x100; i++) {
						  decodeTable[i] = 0;
					  }
					  for (int j = 0; j < 64; j++) {
						  decodeTable[(int) Alphabet[j]] = (byte) j;
					  }
				  }
			  }
		public Base64Encoding() {
			BuildDecodeTable();
		}
		public override string BodyName {
			get {
				return "BASE64";
				}
		}
		/// <summary>
		/// Each group of 4 characters yields 3 bytes, less one for each trailing '='. For "QQ==",
		/// 4/4*3 = 3, less 2, gives 1. A null array skips the padding check, which is how
		/// GetMaxByteCount calls it.
		/// </summary>
		public override int GetByteCount(char[] iChars, int iIndex, int iCount) {
			int num1 = (iCount / 4) * 3;
			if (iChars != null && iCount > 0 && iChars[(iIndex + iCount) - 1] == '=') {
				num1--;
				if (iCount > 1 && iChars[((iIndex + iCount) - 1) - 1] == '=') {
					num1--;
				}
			}
			return num1;
		}

		public override int GetBytes(char[] iChars, int iCharIndex, int iCount, byte[] oBytes, int iByteIndex) {
			// The loop stops at the count from GetByteCount, so padding characters produce no
			// bytes.
			int maxIndex = iByteIndex+this.GetByteCount(iChars, iCharIndex, iCount);
			int bytesIndex = iByteIndex;
			for(int i=iCharIndex;(i<iCharIndex+iCount) && (bytesIndex<maxIndex);i+=4) {
				oBytes[bytesIndex++] = (byte)((decodeTable[(byte) iChars[i]] * 4) + ((decodeTable[(byte) iChars[i + 1]] / 16) & 3));
				if (bytesIndex < maxIndex) {
					oBytes[bytesIndex++] = (byte) (((decodeTable[(byte) iChars[i + 1]] % 16) * 16) + (decodeTable[(byte) iChars[i + 2]] / 4));
				}
				if (bytesIndex < maxIndex) {
					oBytes[bytesIndex++] = (byte) (((decodeTable[(byte) iChars[i + 2]] % 4) * 64) + decodeTable[(byte) iChars[i + 3]]);
				}
			}
			return bytesIndex-iByteIndex;
		}


		public override int GetCharCount(byte[] iBytes, int iIndex, int iCount) {
			// Rounds up to whole 4-character groups: 1 or 2 bytes give 4 characters, and 4 bytes
			// give 8.
			return (((iCount+2)/3)*4);
		}
		public override int GetChars(byte[] iBytes, int iByteIndex, int iCount, char[] oChars, int iCharIndex) {
			int charsIndex = iCharIndex;
			int maxIndex = iByteIndex+iCount;
			for (int i = iByteIndex; i < maxIndex; i += 3) {
				byte num1 = iBytes[i];
				// Bytes past the input count read as 0, so a partial last group encodes zero bits.
				byte num2 = ((i + 1) < iByteIndex+iCount) ? iBytes[i + 1] : ((byte) 0);
				byte num3 = ((i + 2) < iByteIndex+iCount ? iBytes[i + 2] : ((byte) 0));
				oChars[charsIndex++] = Alphabet[num1 / 4];
				oChars[charsIndex++] = Alphabet[((num1 % 4) * 16) + (num2 / 16)];
				oChars[charsIndex++] = Alphabet[((num2 % 16) * 4) + (num3 / 0x40)];
				oChars[charsIndex++] = Alphabet[num3 % 0x40];
			}
			// A group holding one real byte ends in "==", and one holding two ends in "=".
			// Encoding the single byte 65 gives "QQ==".
			if ((iCount % 3) != 0) {
				oChars[charsIndex-1] = '=';
				if ((iCount % 3) == 1) {
					oChars[charsIndex-2] = '=';
				}
			}
			return charsIndex-iCharIndex;
		}
		public override int GetMaxByteCount(int iByteCount) {
			return this.GetByteCount(null, 0, iByteCount);
		}

		public override int GetMaxCharCount(int iByteCount) {
			return this.GetCharCount(null, 0, iByteCount);
		}
	}
}
