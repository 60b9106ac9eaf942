using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CiscoVpn
{
	/// <summary>
	/// Stream for serial port IO.
	/// </summary>
	public abstract class SerialPortStream : Stream
	{
		protected const int BufferSize = 4096;

		#region RPC
		[DllImport("serialportLib.dll", EntryPoint="SetLogCallback", CharSet=CharSet.Unicode)] 
		static extern void SetLogCallback( int iSeverity, IntPtr iProc );
		// message fns
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate void LogCallback(	int iSeverity,
			[MarshalAs(UnmanagedType.LPWStr)] string iText );

		/// <summary>
		/// Kept in a static field so the delegate stays reachable while native code holds its
		/// function pointer; a collected delegate would leave native code calling a freed pointer.
		/// </summary>
		private static LogCallback s_xMessageImportCallback = new LogCallback(ImportMessageCallback);
		private static void ImportMessageCallback( int iSeverity, string iText )
		{
			switch (iSeverity)
			{
				case 0:
					SerialLogger.Debug(iText);
					break;
				case 1:
					SerialLogger.Error(iText);
					break;
				case 2:
					SerialLogger.Warning(iText);
					break;
				default:
					SerialLogger.Info(iText);
					break;
			}
		}

		/// <summary>
		/// sets logger class to log imported messages 
		/// </summary>
		/// <param name="iLogger">the logger class</param>
		/// <param name="iSeverity">log severity level</param>
		public static void SetLogger(App.Obex.ILogger iLogger, int iSeverity)
		{
			// Does nothing when both the old and new logger are null. Passing null unregisters the
			// native callback.
			if (SerialLogger != null || iLogger != null)
			{
				SerialLogger = iLogger;
				if (SerialLogger != null)
					SetLogCallback(iSeverity, Marshal.GetFunctionPointerForDelegate(s_xMessageImportCallback));
				else
					SetLogCallback(0, IntPtr.Zero);
			}
		}
		#endregion

		#region Properties

		#region Public Properties
		/// <summary>
		/// Set global LogServerIp.
		/// </summary>
		public static string LoggerServer
		{
			get{ return LoggerServerHost; }
			set{ LoggerServerHost = value; }
		}

		/// <summary>
		/// Set a log for the serial port. Use to port monitoring of data send and received.
		/// </summary>
		public static App.Obex.ILogger Logger
		{
			get{ return DefaultLogger; }
			set{ DefaultLogger = value; }
		}

		/// <summary>
		/// Checks if the port log is activated.
		/// </summary>
		public bool SerialLogActivated 
		{
			get { return !( DefaultLogger == null ); }
		}
		#endregion

		#endregion

		#region Protected Instance Methods
		/// <summary>
		/// One hex-dump row: up to 16 bytes as two-digit hex, padded to 48 columns, then the bytes
		/// as characters with control codes shown as '.'. The builder's maximum capacity is 80, so
		/// the prefix is added outside it; a row of 16 bytes needs 65 characters.
		/// </summary>
		protected void LogLine( string iName,  byte[] iData, int iPos, int iLen )
		{
			StringBuilder sb = new StringBuilder( 80, 80 );
			int i = 0;
			for ( ;i< iLen; i++ )
			{
				sb.Append( iData[iPos+i].ToString("X2") );
				sb.Append( ' ' );
			}
			for( ; i< 16; i++ )
				sb.Append( "   " );

			sb.Append( " " );
			for ( i=0; i< iLen; i++ )
				sb.Append( iData[iPos+i]<32 ? '.' : (char)iData[iPos+i] );
			if (DefaultLogger != null) DefaultLogger.Info( iName+sb.ToString() );
		}

		/// <summary>
		/// Splits the range into 16-byte rows. A length of 0 logs nothing; for example, 40 bytes
		/// give rows of 16, 16 and 8.
		/// </summary>
		protected void LogHex( string iName,  byte[] iData, int iPos, int iLen )
		{
			while ( iLen > 16 )
			{
				LogLine( iName, iData, iPos, 16 );
				iPos += 16;
				iLen -= 16;
			}
			if ( iLen > 0 )
				LogLine( iName, iData, iPos, iLen );
		}

		protected void LogOutgoing( byte[] iData, int iPos, int iLen )
		{
			if (SerialLogActivated)
				LogHex( LogPrefix+"> ", iData, iPos, iLen );
			if ( Observer != null )
				Observer.Record( iData, iPos, iLen );
		}

		protected void LogIncoming( byte[] iData, int iPos, int iLen )
		{
			try 
			{
				if (SerialLogActivated)
					LogHex( LogPrefix+"< ", iData, iPos, iLen );
				if ( Observer != null )
					Observer.Play( iData, iPos, iLen );
			}
			catch
			{}
		}

		// Abstract methods for implementation specific port actions

		/// <summary>
		/// Opens the port and returns its handle, 0 on failure.
		/// </summary>
		/// <param name="oError"></param>
		/// <returns></returns>
		protected abstract int OpenPort( out int oError );

		/// <summary>
		/// Cancels a pending port operation.
		/// </summary>
		protected abstract void CancelPending();

		/// <summary>
		/// Closes the port.
		/// </summary>
		protected abstract void ClosePort();

		protected abstract int ReadPort( byte[] oBuffer, int iPos, int iLen, out int oReadSize, int iTimeout );
		protected abstract int WritePort(byte[] iBuffer, int iPos, int iBufferSize, int iTimeout);
		protected abstract void ApplyDelay(int iDelay);
		#endregion

		#region Public Default Overrides
		// Stream overrides

		public override bool CanRead 
		{ 
			get{ return true; }
		}

		public override bool CanWrite 
		{ 
			get{ return true; }
		}

		public override bool CanSeek 
		{ 
			get{ return false; }
		}

		public override long Length 
		{ 
			get{ throw new NotSupportedException(); }
		}

		public override long Position
		{
			get{ throw new NotSupportedException(); }
			set{ throw new NotSupportedException(); }
		}

		public override void Flush()
		{}

		public override long Seek( long a, SeekOrigin b )
		{
			throw new NotSupportedException();
		}

		public override void SetLength( long a )
		{
			throw new NotSupportedException();

		}

		protected virtual void OnBufferSizeChanged( int iSize )
		{}
		#endregion

		#region Internal static make 4byte unsigned Integer out of 4 bytes
		/// <summary>
		/// Reads the iPos-th 32-bit word, not the byte at iPos: the index is multiplied by 4 and
		/// the bytes are combined little-endian. For example, iPos 1 reads bytes 4 to 7.
		/// </summary>
		protected static uint ReadUInt32At( byte[] iBuff, int iPos ) 
		{
			iPos <<= (1+1);
			uint n = iBuff[iPos+3];
			n = n * 256 + iBuff[iPos+2];
			n = n * 256 + iBuff[iPos+1];
			n = n * 256 + iBuff[iPos+0];
			return n;
		}
		#endregion

		#region Protected Fields
		protected static App.Obex.ILogger DefaultLogger;
		protected static App.Obex.ILogger SerialLogger;
		protected static string LoggerServerHost = "127.0.0.1";

		protected string LogPrefix = "Generic";
		#endregion

		#region Private static Fields
		protected static Hashtable LastCloseTimes = Hashtable.Synchronized(new Hashtable());
		protected static bool LogCallbackRegistered;
		protected static uint ReadIntervalTimeout;
		protected static uint ReadTotalMultiplier;
		protected static uint ReadTotalConstant;
		protected static uint WriteTotalMultiplier;
		protected static uint WriteTotalConstant;
		protected static uint EventMask;
		protected static uint ErrorMask;
		protected static uint LineStatusMask;
		#endregion

		#region Protected Fields - to be inherited/used by derived classes
		protected DateTime LastReadWriteTime;
		protected int OpenHandle;
		protected string CurrentPortName;
		protected Encoding TextEncoding;
		protected bool TimedOut;
		protected int DelayMilliseconds = 20;
		protected int OutputBufferLength;
		protected App.Contacts.Simulator.IPlayer Observer;
		#endregion
		#region Construktor
		/// <summary>
		/// 
		/// </summary>
		public SerialPortStream()
		{
			TextEncoding = DriveSwitching.EncodingBase.Byte;
		}
		#endregion
		#region Logon/Disconnect
		/// <summary>
		/// Oeffnet den seriellen Port.
		/// </summary>
		/// <param name="iPortName">Bezeichner des COM Ports ("COM1", "COM2", ...) </param>
		/// <exception cref="App.Obex.LowLevelException">Exception falls der Port nicht geöffnet werden kann. Fehlercode und Systemfehler sind enthalten.</exception>
		protected void Open( string iPortName )
		{
			// Waits until at least one second has passed since this port name was last closed. For
			// example, a close 300 ms ago causes a 700 ms sleep. A negative gap, after a clock
			// change, skips the wait.
			if ( LastCloseTimes[iPortName] != null )
			{
				long CurrentClock = ( DateTime.Now.Ticks - (long)LastCloseTimes[iPortName] )/10000;
				if ( CurrentClock < 1000 && CurrentClock >= 0 ) 
					Thread.Sleep( 1000 - (int) CurrentClock);
			}

			CurrentPortName = iPortName;

			int err;
			OpenHandle = OpenPort( out err );
			if ( (System.IntPtr) this.OpenHandle == System.IntPtr.Zero ) 
			{
				CurrentPortName = "";
				// If the port is listed in the catalog, "not found" or "in use" is reported as
				// error 5 instead.
				if ( err == 2 || err == 32 )
				{
					// port exists, but cannot be opened
					if ( App.Contacts.DeviceCatalog.PortExists(iPortName) )
						err = 5;
				}
				throw new App.Obex.LowLevelException( CountedFields.FileErrorCode.EOPEN, err, "");
			}
			ApplyDelay( DelayMilliseconds );

			// A buffer size set before opening is applied once the port exists.
			if(OutputBufferLength > 0)
				OnBufferSizeChanged(OutputBufferLength);

			if ( Observer != null ) 
				Observer.Connect( iPortName , "qweqwe" );
		}


		/// <summary> 
		/// Schließt den seriellen Port.
		/// </summary> 
		public override void Close() 
		{ 
			// Closing is skipped when nothing is open, so repeated Close calls are harmless. The
			// close time is stored so the next Open of the same port waits.
			if ( this.OpenHandle != 0 && CurrentPortName!=null ) 
			{
				// remember the time the port was closed
				LastCloseTimes.Remove(CurrentPortName);
				LastCloseTimes.Add(CurrentPortName, DateTime.Now.Ticks);
				ClosePort();
				OpenHandle = 0;
				CurrentPortName = null;
				if ( Observer != null ) 
					Observer.CompletePackage();
			}
		} 

		#endregion

		#region Public Properties & Methods
		public bool IsOpen
		{
			get { return OpenHandle != 0; }
		}

		/// <summary>
		/// Encoding method of the port.
		/// </summary>
		public Encoding Encoding
		{
			get{ return TextEncoding; }
			set{ TextEncoding = value; }
		}
		/// <summary>
		/// Queries last Port timestamp.
		/// </summary>
		public DateTime LastReadWrite
		{
			get	{ return LastReadWriteTime; }
		}
		/// <summary>
		/// Port name when activated with open port call
		/// </summary>
		public string OpenedPortName
		{
			get { return CurrentPortName; }
		}

		/// <summary>
		/// Aborts a pending read or write operation.
		/// </summary>
		public void Abort()
		{
			TimedOut = true;
			CancelPending();
		}

		public int ReadWriteDelay
		{
			get { return DelayMilliseconds; }
			set
			{
				DelayMilliseconds = value;
				ApplyDelay( DelayMilliseconds );
			}
		}

		public int OutputBufferSize
		{
			get { return OutputBufferLength; }
			set
			{
				OutputBufferLength = value;
				// A size of zero or less asks the implementation for 32767 bytes, while the
				// property keeps the value as given.
				OnBufferSizeChanged( OutputBufferLength <= 0 ? 32767 : OutputBufferLength );
			}
		}

		#endregion
		#region Datenempfang
		/// <summary> 
		/// Reads bytes from the port.
		/// </summary> 
		/// <param name="oBuffer"> 
		/// returns the bytes read from the port or bufferSIze bytes if buffer is not big enough to hold all bytes. 
		/// </param> 
		/// <param name="iPosition">		the position in oBuffer to start copying bytes to. </param> 
		/// <param name="iBufferSize">		the maximum number of bytes to read into oBuffer. </param> 
		/// <returns> 
		/// the number of bytes actually read.
		/// </returns>
		/// <exception cref="App.Obex.LowLevelException">Exception falls beim Auslesen ein Problem auftritt. Fehlercode und Systemfehler sind enthalten.</exception>
		public override int Read( byte[] oBuffer, int iPosition, int iBufferSize ) 
		{
			TimedOut = false;
			int n_read = 0;
			int err = ReadPort( oBuffer, iPosition, iBufferSize, out n_read, 10000);
			// Error code 999 and an aborted read are treated as a lost connection rather than an
			// I/O error. An error that still delivered bytes is ignored and the bytes are
			// returned.
			if(TimedOut || err == 999 )
			{
				throw new App.Storage.GsmOtherException();	// Disconnect
			}
			else if ( err != 0 && n_read==0 ){
				throw new App.Obex.LowLevelException(CountedFields.FileErrorCode.EWRITE, err, "" );
			}
			LastReadWriteTime = DateTime.Now;
			// Received data is logged through LogOutgoing and sent data through LogIncoming below,
			// so the "<" and ">" prefixes and the observer's Record and Play are swapped relative
			// to their names.
			LogOutgoing( oBuffer, iPosition, n_read );
			return n_read;
		}

		/// <summary> 
		/// Reads bytes from the port.
		/// </summary> 
		/// <param name="iBufferSize">		Anzahl an Bytes, die gelesen werden sollen. </param> 
		/// <param name="iTimeout">			max Timeout for receiving character. </param> 
		/// <returns> 
		/// The bytes actually read.
		/// </returns>
		/// <exception cref="App.Obex.LowLevelException">Exception falls beim Auslesen ein Problem auftritt. Fehlercode und Systemfehler sind enthalten.</exception>
		public byte[] ReadBytes( int iBufferSize, int iTimeout ) 
		{
			TimedOut = false;
			byte[] tmp = new byte[iBufferSize];
			int n_read = 0;
			int err = ReadPort( tmp, 0, iBufferSize, out n_read, iTimeout);
			if(TimedOut || err == 999)
			{
				throw new App.Storage.GsmOtherException();	// Disconnect
			}
			else if ( err != 0 && n_read==0 ){
				throw new App.Obex.LowLevelException(CountedFields.FileErrorCode.EWRITE, err, "" );
			}
			LastReadWriteTime = DateTime.Now;
			LogOutgoing( tmp, 0, n_read );
			// Short reads return an array trimmed to the bytes actually received.
			if ( n_read!= iBufferSize) 
			{
				byte[] tmp2 = new byte[n_read];
				Array.Copy( tmp, 0, tmp2, 0, n_read );
				return tmp2;
			}
			else 
				return tmp;
		}

		/// <summary> 
		/// Writes bytes to the port.
		/// </summary> 
		/// <param name="iData">	the bytes to write. </param> 
		/// <param name="iPosition">	The index in oData of the first byte to write. </param> 
		/// <param name="iLen">		the number of bytes to write. </param> 
		/// <exception cref="App.Obex.LowLevelException"> When port is closed or the system error condition. </exception> 
		public override void Write( byte[] iData, int iPosition, int iLen ) 
		{ 
			TimedOut = false;
			int result = WritePort( iData, iPosition, iLen, 10000 );
			if( TimedOut || result == 999 )
				throw new App.Storage.GsmOtherException();	// Disconnect
			if ( result != 0 ) 
				throw new App.Obex.LowLevelException( CountedFields.FileErrorCode.EWRITE, result, "" );
			LastReadWriteTime = DateTime.Now;
			LogIncoming( iData, iPosition, iLen );
		}

		/// <summary> 
		/// Writes bytes to the port.
		/// </summary> 
		/// <param name="iData">		The bytes to write. </param> 
		/// <param name="iPos">			The index in oData of the first byte to write. </param> 
		/// <param name="iLen">			The number of bytes to write. </param> 
		/// <param name="iTimeout">		max Timeout for sending. </param> 
		/// <exception cref="App.Obex.LowLevelException"> When port is closed or the system error condition. </exception> 
		public void WriteBytes( byte[] iData, int iPos, int iLen, int iTimeout ) 
		{ 
			TimedOut = false;
			int result = WritePort( iData, iPos, iLen, iTimeout );
			// A timeout is reported as a disconnect only when WritePort also returns a non-zero
			// code, unlike in Write.
			if ( result != 0 ) {	// Fehler
				if( TimedOut || result == 999 )
					throw new App.Storage.GsmOtherException();	// Disconnect
				else
					throw new App.Obex.LowLevelException( CountedFields.FileErrorCode.EWRITE, result, "" );
			}
			LastReadWriteTime = DateTime.Now;
			LogIncoming( iData, iPos, iLen );
		}

		/// <summary> 
		/// Writes text to the port.
		/// </summary> 
		/// <param name="iText">	The text (with encoding) to write. </param> 
		/// <param name="iTimeout">	max Timeout for sending character. </param> 
		/// <exception cref="App.Obex.LowLevelException"> When port is closed or the system error condition. </exception> 
		public void WriteRaw( string iText, int iTimeout ) 
		{
			byte[] data = TextEncoding.GetBytes( iText );
			WriteBytes( data, 0, data.Length, iTimeout ); 
		}

		/// <summary> 
		/// Writes text to the port, terminated with CR.
		/// </summary> 
		/// <param name="iText">	The text (with encoding) to write. </param> 
		/// <param name="iTimeout"> The Timeout for complete command. </param> 
		/// <exception cref="App.Obex.LowLevelException"> When port is closed or the system error condition. </exception> 
		public void WriteLine( string iText, int iTimeout ) 
		{ 
			byte[] data = TextEncoding.GetBytes( iText + "\r" );
			WriteBytes( data, 0, data.Length, iTimeout );
		}

		/// <summary> 
		/// Reads a \r\n- terminated string from serial port. Bytes are transformed into the port string with its current encoding.
		/// </summary> 
		/// <param name="iTimeout">max Timeout for incoming 1. Character or Character after 0x0D</param> 
		/// <returns> 
		/// Returns the characters actually read from the port. null if no data was available. 
		/// </returns> 
		public string ReadLine( int iTimeout ) 
		{ 
			TimedOut = false;
			byte[] line_buf = new byte[BufferSize];
			int buflen = 0;
			byte[] tmpBuf = new byte[16];
			int tmpLen = 0;
			int t, br;
			int res;

			// Reads one byte at a time. Two bytes are kept free so a line ending always fits; a
			// line longer than about 4093 bytes throws.
			while ( buflen + 2 < BufferSize ) 
			{ 
				// short timeout after CR
				t = (buflen > 0 && line_buf[buflen-1] == 0x0D ) ? 10 : iTimeout;
				res = ReadPort( line_buf, buflen, 1, out br, t );
				if(TimedOut || res == 999 )
					throw new App.Storage.GsmOtherException();	// Disconnect
					
				if ( res != 0 ) 
				{	// Fehler
					throw new App.Obex.LowLevelException( CountedFields.FileErrorCode.EWRITE, res, "" );
				}
				if ( br == 1 ) 
				{
					// Received bytes are logged in batches of 16, and the last partial batch when
					// the line ends.
					tmpBuf[tmpLen++] = line_buf[buflen];
					if(tmpLen == tmpBuf.Length)
					{
						LogOutgoing(tmpBuf, 0 , tmpLen);
						tmpLen = 0;
					}
				}
				else if ( buflen>0 && line_buf[buflen-1
					] == 0x0D ) 
				{	// Timed Out, but 0x0D* => simulate 0x0A
					line_buf[buflen] = 0x0A;
					br = 1;
				}
				else 
					return null;
				// CR or LF at the start of a line is dropped by leaving buflen at 0, so blank
				// lines and stray LFs never return an empty string.
				if ( buflen > 0 || (line_buf[0] != 0x0D && line_buf[0] != 0x0A /* DECT: <LF> ignored at start of line */)) 
				{
					buflen ++;
					if ( buflen > 2 && line_buf[buflen-2] == 0x0D && line_buf[buflen-1] == 0x0A )
					{
						LastReadWriteTime = DateTime.Now;
						string line;
						// A CR CR LF ending is cut to one terminator, so the returned text never
						// ends with a CR.
						if ( buflen > 2 && line_buf[buflen-3]== 0x0D )
							buflen--;
						line = TextEncoding.GetString( line_buf, 0, buflen-2 );
						if( tmpLen > 0)
						{
							LogOutgoing(tmpBuf, 0 , tmpLen);
						}
						return line;
					}
				}
			} // elihw

			// line too long
			App.Contacts2.Log.LogError( "Line Too long:\"{0}\"", TextEncoding.GetString(line_buf, 0, buflen) );

			throw new App.Obex2.UnknownException(CountedFields.FileErrorCode.EREAD, "");
		} 

		/// <summary> 
		/// Reads a string. The string read from the port must match exactly. Any characters 
		/// that appear before the start of the string are discarded.
		/// </summary> 
		/// <param name="iText"> The string to be read.  </param> 
		/// <param name="iTimeout"> max Timeout for receiving character. </param> 
		/// <exception cref="App.Storage.GsmOtherException">When port has been disconnected. </exception> 
		/// <exception cref="App.Contacts.Sim.DeviceNotFoundException"> if the string can not be found. </exception> 
		public void WaitForText( string iText, int iTimeout ) 
		{
			// An empty string returns at once. Nothing is written here;
			// the method only waits for the text to arrive.
			if ( iText.Length == 0 ){
				return;
			}

			TimedOut = false;
			byte[] text = TextEncoding.GetBytes( iText );
			int n = text.GetLength(0);
			byte[] line_buf = new byte[BufferSize];

			int br;

			// The first read must deliver exactly n bytes, or the text counts as not found.
			int res = ReadPort( line_buf, 0, n, out br, iTimeout );
			if(TimedOut) throw new App.Storage.GsmOtherException();	// Disconnect
			if ( res != 0 || br != n )
				throw new App.Contacts.Sim.DeviceNotFoundException();
			LogOutgoing( line_buf, 0, br );

			int offset = 0;

			// Slides a window of n bytes over the input, one byte at a time, until it matches the
			// text. Bytes before the match are discarded; a timeout on any byte throws.
			while (true)
			{
				// Does string match?
				int i = n-1;
				while ( i >= 0 ) 
				{
					if ( text[i] != line_buf[i+offset] )
						break;
					i--;
				}
				if ( i == -1 )
				{	// found
					LastReadWriteTime = DateTime.Now;
					return;
				}

				// When the window reaches the end of the buffer, its last n bytes are moved to the
				// front so the search can go on without limit. Text of 4096 bytes or more overruns
				// the buffer.
				if ( offset + n >= BufferSize ) 
				{	// Buffer voll... Puffer neu ausrichten
					Array.Copy( line_buf, offset, line_buf, 0, n );
					offset = 0;
				}

				res = ReadPort( line_buf, offset+n, 1, out br, iTimeout );
				if(TimedOut) throw new App.Storage.GsmOtherException();	// Disconnect
				if ( res != 0 || br != 1 )
					throw new App.Contacts.Sim.DeviceNotFoundException();
				LogOutgoing( line_buf, offset+n, br );
				offset ++;
			}
		}

		/// <summary> 
		/// Read all the characters from the port. 
		/// This is useful for clearing the buffer when it is known that no more data will be sent. 
		/// </summary> 
		/// <param name="iTimeout"> max Timeout for receiving character. </param> 
		/// <exception cref="App.Obex.LowLevelException"> When port is closed or the system error condition. </exception> 
		public void DrainInput( int iTimeout ) 
		{
			TimedOut = false;

			int bo = 1024;	// initial blob size
			byte[] buffer = new byte[bo];
			// Keeps reading while a read fills the whole 1024-byte buffer; the first short read
			// ends the drain. The out parameter reuses bo as the byte count.
			while ( buffer.Length == bo ) 
			{
				int rc = ReadPort( buffer, 0, buffer.Length, out bo, iTimeout );
				if(TimedOut || rc == 999)
					throw new App.Storage.GsmOtherException();	// Disconnect
				if ( rc != 0 ) 
					throw new App.Obex.LowLevelException( CountedFields.FileErrorCode.EWRITE, rc, "" );
				LogOutgoing( buffer, 0, bo );
			}
		}
		#endregion		
	}
}
