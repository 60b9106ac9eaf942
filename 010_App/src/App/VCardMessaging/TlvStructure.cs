using System;
using System.Collections;
using System.IO;


namespace App.VCardMessaging
{
	/// <summary>
	/// Class describing Tag Length Value structure.
	/// </summary>
	/// <example>
	/// Byte[] View of TLV:
	///   Tag  |    Length   | Value[Length]
    /// </example>
	public class Tlv
	{
		/// <summary>
		/// Current Length of value (mValue.Length).
		/// </summary>
		public int L
		{
			get
			{
				if(mValue != null)
				{
					return mValue.Length;
				}
				return 0;
			}
			// Setting L allocates a zeroed value of that size and discards the old value.
			set { mValue = new Byte[value]; }
		}
			
		/// <summary>
		/// Constructor.
		/// </summary>
		public Tlv()
		{
			type   = 0;
			mValue = null;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="T">Tag id.</param>
		/// <param name="V">Value.</param>
		public Tlv(int T, Byte[] V)
		{
			// Only the low byte of the tag is kept, for example 0x110 becomes 0x10.
			type   = (short) (T & 0xFF);
			mValue = V;
		}

		/// <summary>
		/// Print TLV content.
		/// </summary>
		public override String ToString()
		{
			String str = String.Format("{0}{1}{2}",
				(char) type,
				(char) ((L >> 8) & 0xFF),
				(char) (L & 0xFF));

			// Throws when mValue is null.
			foreach (byte b in mValue)
			{
				str = str + (char)b;
			}

			return str;
		}

		/// <summary>
		/// Serialize and convert overall TLV to a byte array.
		/// </summary>
		/// <returns>Byte array of TLV.</returns>
		public Byte[] ToBytes()
		{
            Byte[] buffer;
            
            // A TLV with a null value serializes to nothing, so TlvBuffer.Add drops it entirely.
            // An empty array instead gives a 3-byte header with length 0.
            if (mValue == null)
            {
                buffer = new Byte[0];
            }
            else
            {
                // Header: one tag byte, then the length as 2 bytes big-endian. A value of 300
                // bytes gives 0x01 0x2C; lengths of 65536 or more are truncated.
                buffer = new Byte[3 + L];
                buffer[0] = (byte)type;
                buffer[1] = (byte)((L >> 8) & 0xFF);
                buffer[2] = (byte)((L >> 0) & 0xFF);
                mValue.CopyTo(buffer, 3);
            }
			return buffer;
		}

		/// <summary>
		/// Check if TLV is valid
		/// </summary>
		/// <param name="byteArray">Byte array of TLV.</param>
		/// <returns></returns>
		public static bool IsValid(byte[] byteArray)
		{
			bool tRet = true;
			
			// An array shorter than 3 bytes has no complete header and is rejected.
			if (byteArray.Length < 3) return false;
			int length = ((byteArray[1] & 0xFF) << 8) + (byteArray[2] & 0xFF);
			tRet &= (byteArray.Length == (3 + length));
			
			return tRet;
		}
		/// <summary>
		/// Current tag. (A byte)
		/// </summary>
		public Int16 type;

		/// <summary>
		/// Current value.
		/// </summary>
		public Byte[] mValue;
	}

	/// <summary>
	/// Class describing TLV stream structure.
	/// </summary>
	/// <example>
	/// Byte[] View of TlvBuffer:
	///   TLV Serial  |  TLVStreamPattern
    /// </example>
	public class TlvBuffer: IEnumerable
	{
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TlvBuffer()
        {
            buffer = new MemoryStream();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="byteArray">Byte array of TLV Stream.</param>
        public TlvBuffer(byte[] byteArray)
        {
            // The stream is built over the caller's array, so Add on this buffer cannot grow it.
            buffer = new MemoryStream(byteArray);
        }

        /// <summary>
        /// Append one TLV to existing stream.
        /// </summary>
        /// <param name="tlv">TLV to append to stream.</param>
        public void Add(Tlv tlv)
        {   
            byte[] serial = tlv.ToBytes();
            if (serial != null && serial.Length > 0)
                buffer.Write(serial, 0, serial.Length);
        }
			

		/// <summary>
		/// Serialize details. Convert current tlv to a byte array.
		/// </summary>
		/// <returns>Byte array of TlvBuffer.</returns>
		public Byte[] ToArray()
		{
            long iPos = buffer.Position;
            // MemoryStream.ToArray ignores position; saving and restoring Position keeps
            // enumeration unaffected.
            buffer.Position = 0;
            byte[] serial = buffer.ToArray();
            buffer.Position = iPos;

            return serial;
		}

        public bool IsEmpty { get { return (buffer.Length == 0); } }

        #region IEnumerable Members

        /// <summary>
        /// Extends container readability, by overriding IEnumerable.GetEnumerator(), let we can use syntax such as you are supposed in a foreach instruction.
        /// </summary>
        /// <example>
        /// TlvBuffer     stream           = new TlvBuffer( byteArray );
        /// IEnumerator   enumer           = stream.GetEnumerator();
        /// while(enumer.MoveNext())
        /// {
        /// Tlv   element  = (Tlv) enumer.Current;
        /// }
        /// </example>
        /// <returns>Enumerator instance.</returns>
		public IEnumerator GetEnumerator()
		{
			// The enumerator reads its own copy of the buffer's contents from the start.
			return new TlvEnumerator(new MemoryStream(ToArray()));
		}
		#endregion

		#region TlvEnumerator ( internal class)

        /// <summary>
        /// 内部TlvEnumerator结构
        /// </summary>
		internal class TlvEnumerator: IEnumerator
		{
            /// <summary>
            /// Another constructor - Store pointer of byte array to stream object.
            /// </summary>
            /// <param name="memoryStream">Byte array of TLV stream.</param>
			public TlvEnumerator(MemoryStream memoryStream)
			{
                this.stream = memoryStream;
                this.current = null;
			}

            /// <summary>
            /// Access current value of pointer.
            /// </summary>
			public Object Current
			{
				get { return current; }
			}

            /// <summary>
            /// Move a step forwards.
            /// </summary>
            /// <returns><c>True</c> if it succeeds, <c>False</c> otherwise.</returns>
			public bool MoveNext()
			{
                // Continues while bytes remain. A truncated final TLV leaves the rest of its value
                // zero-filled, because the Read count is not checked.
                bool bRet = (this.stream.Position < this.stream.Length);
                if (bRet)
                {
                    try
                    {
                        this.current = new Tlv();
                        this.current.type = (short)this.stream.ReadByte();
                        // Assigning L allocates mValue before the Read below fills it.
                        this.current.L = ((this.stream.ReadByte() & 0xFF) * 256 + (this.stream.ReadByte() & 0xFF));                        
                        this.stream.Read(this.current.mValue, 0, this.current.L);
                    }
                    catch (App.Contacts.Sim.ReadException)
                    {
                        throw new System.InvalidOperationException();
                    }
                }
                return bRet;
			}

            /// <summary>
            /// Reset pointer to its initial position.
            /// </summary>
			public void Reset()
			{
                // Rewinds the enumerator's stream to its start.
                this.stream.Position = 0;
			}

            /// <summary>
            /// Underlying stream.
            /// </summary>
			protected MemoryStream stream;

            /// <summary>
            /// Current element.
            /// </summary>
            protected Tlv current;
		}
		#endregion

		/// <summary>
		/// The inner IO pointer.
		/// </summary>
        protected MemoryStream buffer;
	}
}
