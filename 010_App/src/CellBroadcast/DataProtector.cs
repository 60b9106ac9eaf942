/*
 * Wraps the Windows data-protection calls to turn a string into an opaque byte array and back.
 * EncryptString passes the string's UTF-16 bytes, terminator included, to CryptProtectData.
 * DecryptString passes those bytes to CryptUnprotectData and strips the terminator before
 * decoding. Both use no extra entropy, flag value 0 and a prompt structure filled by
 * InitPromptStruct.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using App.Contacts2;

namespace CellBroadcast
{
    public static class DataProtector
    {
        public const int UiForbiddenFlag = 0x1;
        public const int LocalMachineFlag = 0x4;

        [DllImport("Crypt32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool CryptProtectData(ref DataBlob pDataIn, string szDataDescr, ref DataBlob pOptionalEntropy, IntPtr pvReserved, ref PromptStruct pPromptStruct, int dwFlags, ref DataBlob pDataOut);

        [DllImport("Crypt32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool CryptUnprotectData(ref DataBlob pDataIn, string szDataDescr, ref DataBlob pOptionalEntropy, IntPtr pvReserved, ref PromptStruct pPromptStruct, int dwFlags, ref DataBlob pDataOut);

        /// <summary>
        /// Returns null when decryption fails, when the call throws, or when the result holds only
        /// a terminator; btData must not be null, because its Length is read before the try block.
        /// </summary>
        public static string DecryptString(byte[] btData)
        {
            string str = null;

            // Create a DATA_BLOB with result data 
            DataBlob m_sgOut;
            m_sgOut.DataSize = 0;
            m_sgOut.DataPointer = IntPtr.Zero;

            // Create a DATA_BLOB with the ciphered data
            DataBlob m_sgIn;
            m_sgIn.DataSize = btData.Length;
            m_sgIn.DataPointer = Marshal.AllocHGlobal(btData.Length);
            Marshal.Copy(btData, 0, m_sgIn.DataPointer, m_sgIn.DataSize);

            // Create a DATA_BLOB for entropy
            DataBlob m_sgEntropy;
            m_sgEntropy.DataSize = 0;
            m_sgEntropy.DataPointer = IntPtr.Zero;

            // Prompt setup
            PromptStruct sPrompt = new PromptStruct();
            InitPromptStruct(ref sPrompt);

            try
            {
                // Call Windows API
                if (CryptUnprotectData(ref m_sgIn, null, ref m_sgEntropy, IntPtr.Zero, ref sPrompt, 0, ref m_sgOut) == true)
                {
                    // The last character is a \0 we need to pass it later
                    m_sgOut.DataSize -= 2;

                    // Two bytes are dropped for the UTF-16 terminator: encrypting "abc" stores 8
                    // bytes, which come back as 6 and decode to "abc"; an encrypted empty string
                    // comes back as 2 bytes, leaves 0 and so returns null.
                    if (m_sgOut.DataSize != 0)
                    {
                        byte[] b = new byte[m_sgOut.DataSize];
                        Marshal.Copy(m_sgOut.DataPointer, b, 0, m_sgOut.DataSize);
                        str = Encoding.Unicode.GetString(b);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged as warnings and not rethrown, so callers only see a null
                // result.
                Log.LogWarning("Unable to decrypt password : {0}", new object[] { e.Message });
            }

            // Clean
            Marshal.FreeHGlobal(m_sgOut.DataPointer);

            // Return result
            return str;
        }

        /// <summary>
        /// Returns the protected bytes, or null when CryptProtectData fails; strPassword must not
        /// be null.
        /// </summary>
        public static byte[] EncryptString(string strPassword)
        {
            // Create input buffer
            DataBlob m_sgIn;
            // The size includes the terminator: "abc" gives (3 + 1) * 2 = 8 bytes, matching the
            // trailing null that StringToHGlobalUni writes.
            m_sgIn.DataSize = (strPassword.Length + 1) * 2;
            m_sgIn.DataPointer = Marshal.StringToHGlobalUni(strPassword);

            DataBlob m_sgOut;
            m_sgOut.DataPointer = IntPtr.Zero;
            m_sgOut.DataSize = 0;

            // No entropy
            DataBlob m_sgEntropy;
            m_sgEntropy.DataSize = 0;
            m_sgEntropy.DataPointer = IntPtr.Zero;

            // Prompt settings
            PromptStruct sPrompt = new PromptStruct();
            InitPromptStruct(ref sPrompt);

            // Do the cipher
            if (CryptProtectData(ref m_sgIn, "Encrypt", ref m_sgEntropy, IntPtr.Zero, ref sPrompt, 0, ref m_sgOut)) 
            {
                // Copy result
                byte[] b = new byte[m_sgOut.DataSize];
                Marshal.Copy(m_sgOut.DataPointer, b, 0, m_sgOut.DataSize);

                // Clean
                Marshal.FreeHGlobal(m_sgOut.DataPointer);

                // Result
                return b;
            }
            return null;
        }

        /// <summary>
        /// Sets StructSize to the marshalled size of the structure and clears the flags, owner and
        /// text, so no prompt details are supplied.
        /// </summary>
        public static void InitPromptStruct(ref PromptStruct ps)
        {
            ps.StructSize = Marshal.SizeOf(typeof(PromptStruct));
            ps.PromptFlags = 0;
            ps.OwnerHandle = IntPtr.Zero;
            ps.PromptText = null;
        }
        
        /// <summary>
        /// Length-plus-pointer pair in the layout that the data-protection calls expect for their
        /// input, entropy and output buffers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DataBlob
        {
            public Int32 DataSize;
            public IntPtr DataPointer;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PromptStruct
        {
            public int StructSize;
            public int PromptFlags;
            public IntPtr OwnerHandle;
            public string PromptText;
        }
    }
}
