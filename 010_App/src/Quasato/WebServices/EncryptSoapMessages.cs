/*
 * Encrypts and decrypts part of each SOAP message as an ASP.NET SoapExtension, configured per web
 * method by EncryptSoapMessagesAttribute. ChainStream swaps the wire stream for an in-memory
 * buffer. ProcessMessage then, stage by stage, decrypts incoming wire text into that buffer before
 * deserialization, and encrypts the buffered serialized XML back onto the wire after
 * serialization. Only the content of the first grandchild element of soap:Body is transformed,
 * using DES with a key and IV held in static arrays that Initialize copies into each instance.
 * Optional logging appends the buffer to a file at each stage.
 */
using System;
using System.IO;
using System.Web.Services.Protocols;
using System.Configuration;
using System.Xml;
using System.Security.Cryptography;
using System.Text;

namespace Quasato.WebServices
{
	
	#region EncryptSoapMessages
	
	public class EncryptSoapMessages: SoapExtension
	{
		/// <summary>
		/// The in-memory buffer returned by ChainStream, which the serializer writes to and the
		/// deserializer reads from; EncryptMessage may replace it with the encrypted copy.
		/// </summary>
		Stream EncryptClassSoapInputStream;
		/// <summary>
		/// The stream handed to ChainStream, kept so incoming text can be read from it and
		/// encrypted output written to it.
		/// </summary>
		Stream EncryptClassSoapInitialOutputStream;

		EncryptSoapMessagesAttribute.DecryptModeEnum decryptMode;
		EncryptSoapMessagesAttribute.EncryptModeEnum encryptMode;
		EncryptSoapMessagesAttribute.MessageSoapTargetEnum target;
		string filename;
		bool enableLogging;
		
		byte[] key;
		byte[] SecretKeyIV_;

		/// <summary>
		/// Shared by all instances; each stays null until the static constructor or a setter fills
		/// it, and once non-null neither source replaces it.
		/// </summary>
		public static byte [] KeyBytes;
		public static byte [] IvBytes;

		/// <summary>
		/// Reads each appSettings value as hex byte tokens separated by ';', so "0A;FF" becomes
		/// {0x0A, 0xFF}; any exception is swallowed, leaving an array null or filled only as far as
		/// parsing got.
		/// </summary>
		static EncryptSoapMessages () {
			try {
				// necessario per inizializzare per classi non collegate a webservices		
				if (IvBytes == null && ConfigurationManager.AppSettings["EncryptSoapMessagesIV"] != null) 
				{
					string[] tokens = ConfigurationManager.AppSettings["EncryptSoapMessagesIV"].Split(';');
					IvBytes = new byte[tokens.Length];
					int i=0;
					foreach(string T in tokens)
						IvBytes[i++] = Convert.ToByte(T,16);
				}
				if (KeyBytes == null && ConfigurationManager.AppSettings["EncryptSoapMessagesKey"] != null) 
				{
					string[] tokens = ConfigurationManager.AppSettings["EncryptSoapMessagesKey"].Split(';');
					KeyBytes = new byte[tokens.Length];
					int i=0;
					foreach(string T in tokens)
						KeyBytes[i++] = Convert.ToByte(T,16);
				}
			} catch {}
		}

		public static string EncryptSoapMessagesIV {
			set {
				// Only a non-empty value takes effect, and only while IvBytes is still null;
				// tokens are hex separated by single spaces, so "0A FF" gives {0x0A, 0xFF}.
				if (IvBytes == null && value != "" && value != null) {
					string[] tokens = value.Split(' ');
					IvBytes = new byte[tokens.Length];
					int i=0;
					foreach(string T in tokens)
						IvBytes[i++] = Convert.ToByte(T,16);
				}
			}
		}
		
		public static string EncryptSoapMessagesKey {
			set {
				// Same rules as the IV setter: the first non-empty value wins, with
				// space-separated hex tokens.
				if (KeyBytes == null && value != "" && value != null) {
					string[] tokens = value.Split(' ');
					KeyBytes = new byte[tokens.Length];
					int i=0;
					foreach(string T in tokens)
						KeyBytes[i++] = Convert.ToByte(T,16);
				}
			}
		}

		/// <summary>
		/// The attribute returned here is what Initialize receives and casts.
		/// </summary>
		public override Object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute) {
			return attribute;
		}
		
		public override Object GetInitializer(Type t) {
			return typeof (EncryptSoapMessages);
		}
		
		public override void Initialize(Object initializer) {
			EncryptSoapMessagesAttribute attribute = (EncryptSoapMessagesAttribute)initializer;
			
			decryptMode = attribute.Decrypt;
			encryptMode = attribute.Encrypt;
			target = attribute.Target;
			filename = attribute.Filename;
			enableLogging = attribute.EnableLogging;
			// The static arrays are read at this point, so key or IV values set after this call do
			// not reach this instance.
			key=KeyBytes;
			SecretKeyIV_=IvBytes;
		}
		
		// macchina a stati
		public override void ProcessMessage(SoapMessage message) {
			// Because of the stage order, logging at AfterSerialize runs after encryption and at
			// BeforeDeserialize after decryption, so the log records the encrypted outgoing text
			// and the decrypted incoming text.
			switch (message.Stage) {
				case SoapMessageStage.BeforeSerialize:
					if (enableLogging) WriteOutput();
					break;
				case SoapMessageStage.AfterSerialize:
					EncryptMessage();
					if (enableLogging) WriteOutput();
					break;
				case SoapMessageStage.BeforeDeserialize:
					DecryptMessage();
					if (enableLogging) WriteInput();
					break;
				case SoapMessageStage.AfterDeserialize:
					if (enableLogging) WriteInput();
					break;
				default:
					throw new Exception("invalid stage");
			}
		}

		/// <summary>
		/// The framework serializes into and deserializes from the returned MemoryStream, while the
		/// original stream is kept so EncryptMessage and DecryptMessage can move data across.
		/// </summary>
		public override Stream ChainStream( Stream stream ) {
			EncryptClassSoapInitialOutputStream = stream;
			EncryptClassSoapInputStream = new MemoryStream();
			return EncryptClassSoapInputStream;
		}
		
		private void DecryptMessage() {
			MemoryStream outputStream = new MemoryStream();
			// Any mode other than None decrypts; Request and Response are treated alike here.
			if (decryptMode == EncryptSoapMessagesAttribute.DecryptModeEnum.Request || decryptMode == EncryptSoapMessagesAttribute.DecryptModeEnum.Response) {
				// Copia il contenuto dall'input stream in una stringa
				TextReader reader = new StreamReader(EncryptClassSoapInitialOutputStream);
				TextWriter ToDecrypt = new StreamWriter(outputStream);
				ToDecrypt.WriteLine(reader.ReadToEnd());
				ToDecrypt.Flush();
				outputStream = DecryptSoap(outputStream);
				Copy(outputStream, EncryptClassSoapInputStream);
				
			}
			else {
				Copy(EncryptClassSoapInitialOutputStream, EncryptClassSoapInputStream);
			}
			// Rewinds the buffer, which Copy left at its end, so deserialization starts at the
			// first byte.
			EncryptClassSoapInputStream.Position = 0;
		}
		
		private void EncryptMessage() {
			// The serializer leaves the buffer at its end, so it is rewound before EncryptSoap or
			// Copy reads it.
			EncryptClassSoapInputStream.Position = 0;
			if (encryptMode == EncryptSoapMessagesAttribute.EncryptModeEnum.Request || encryptMode == EncryptSoapMessagesAttribute.EncryptModeEnum.Response) {
				// Replacing the field means logging later in the same stage reads the encrypted
				// stream.
				EncryptClassSoapInputStream = EncryptSoap(EncryptClassSoapInputStream);
			}
			Copy(EncryptClassSoapInputStream, EncryptClassSoapInitialOutputStream);
		}
		
		// Converts character string to a byte
		private byte[] ConvertStringToByteArray (string s)
		{
			// Parses decimal tokens split on single spaces, the format EncryptSoap writes, so "12
			// 200 7" gives {12, 200, 7}; an empty token from doubled spaces, or a value above 255,
			// makes byte.Parse throw.
			char[] separators = { ' ' };
			string[] sbytes = s.Split(separators);
			byte[] bytes = new byte[sbytes.Length];

			for (int i=0; i<bytes.Length; i++) 
				bytes[i] = byte.Parse(sbytes[i]);
			return bytes;
		}

		#region Decrypt - Encrypt
		
		// Decrypt
		private byte[] Decrypt(string stringToDecrypt) {
			// DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding and needs an 8-byte
			// key and IV, so CreateDecryptor throws for other lengths; FlushFinalBlock removes the
			// padding.
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			byte[] inputByteArray = ConvertStringToByteArray(stringToDecrypt);
			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(key, SecretKeyIV_), CryptoStreamMode.Write);
			cs.Write(inputByteArray, 0, inputByteArray.Length);
			cs.FlushFinalBlock();
			return ms.ToArray();
		}
		
		// Encrypt
		private byte[] Encrypt(string stringToEncrypt) {
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			// The plain text is encoded as UTF-8, matching the UTF-8 decoding in DecryptSoap.
			byte[] inputByteArray = Encoding.UTF8.GetBytes(stringToEncrypt);
			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(key, SecretKeyIV_), CryptoStreamMode.Write);
			cs.Write(inputByteArray, 0, inputByteArray.Length);
			cs.FlushFinalBlock();
			return ms.ToArray();
		}
		
		// Uisng MemoryStreams to make it work
		public MemoryStream EncryptSoap (Stream streamToEncrypt) {
			streamToEncrypt.Position = 0;
			// load the MemoryStream into the XmlDocument
			XmlTextReader reader = new XmlTextReader(streamToEncrypt);
			// With a null XmlResolver, the reader resolves no external resources while loading.
			reader.XmlResolver = null;
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);

			// Get the Body of the SOAP message
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			nsmgr.AddNamespace("soap","http://schemas.xmlsoap.org/soap/envelope/");
			// SelectSingleNode returns the first Body in document order; the next step expects it
			// to hold an element that has a child of its own.
			XmlNode node = doc.SelectSingleNode("//soap:Body", nsmgr);

			// Get the Method entry inside the body
			node = node.FirstChild.FirstChild; 

			// Encrypt it
			byte[] bytes = Encrypt(node.InnerXml);

			// replace its value with the encrypted data (in a stringform)
			StringBuilder result = new System.Text.StringBuilder();
			// Writes each byte as a decimal number with one space between them, so {12, 200, 7}
			// becomes "12 200 7"; there is no trailing space, so ConvertStringToByteArray gets no
			// empty token.
			for (int i = 0; i < bytes.Length; i++)
				if (i == bytes.Length-1)
					result.Append(bytes[i]);
				else
					result.Append(bytes[i] + " ");
			// Assigning InnerXml replaces the element's children with this plain number text.
			node.InnerXml = result.ToString();

			// put the result into a memorystream we can return to caller to process
			MemoryStream output = new MemoryStream();
			doc.Save(output);
			output.Position = 0;

			return output;
		}
		
		// using MemoryStreams
		public MemoryStream DecryptSoap (Stream streamToDecrypt) {
			streamToDecrypt.Position = 0;
			// load the MemoryStream into the XmlDocument
			XmlTextReader reader = new XmlTextReader(streamToDecrypt);
			reader.XmlResolver = null;
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);

			// Get the Body of the SOAP message
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			nsmgr.AddNamespace("soap","http://schemas.xmlsoap.org/soap/envelope/");
			XmlNode node = doc.SelectSingleNode("//soap:Body", nsmgr);

			// Get the Message inside the SOAP Envelope
			// SOAP -> Envelope - Body - Method - Content
			// We need Method
			node = node.FirstChild.FirstChild; 

			// Decrypt it
			byte[] bytes = Decrypt(node.InnerText);
			// The bytes are decoded as UTF-8 and then assigned through InnerXml, so the decrypted
			// markup is parsed back into child nodes instead of being stored as escaped text.
			string str=Encoding.UTF8.GetString(bytes);

			// replace its value with the decrypted data (in a stringform)
			node.InnerXml = str;
			
			// put the result into a memorystream we can return to caller to process
			MemoryStream output = new MemoryStream();
			output.Position = 0;
			// Setting PreserveWhitespace before Save makes Save write the nodes as they are,
			// without adding indentation.
			doc.PreserveWhitespace = true;
			doc.Save(output);
			output.Position = 0;
			return output;
		}

		#endregion

		/// <summary>
		/// Reads from the current position of from to its end and writes that text with an added
		/// line break; the writer is flushed but not disposed, so to stays open.
		/// </summary>
		private void Copy(Stream from, Stream to) {
			TextReader reader = new StreamReader(from);
			TextWriter writer = new StreamWriter(to);
			writer.WriteLine(reader.ReadToEnd());
			writer.Flush();
		}

		#region Logging
		public void WriteOutput() {
			// Appends to the file named by the attribute. The header is flushed before Copy so it
			// lands ahead of the message, and the buffer is rewound before and after so that
			// reading it for the log does not disturb the serializer or deserializer.
			FileStream fs = new FileStream(filename, FileMode.Append, FileAccess.Write);
			StreamWriter w = new StreamWriter(fs);
			w.WriteLine("---------------------------------- Response at " + DateTime.Now);
			w.Flush();
			EncryptClassSoapInputStream.Position = 0;
			Copy(EncryptClassSoapInputStream, fs);
			fs.Close();
			EncryptClassSoapInputStream.Position = 0;
		}
		
		/// <summary>
		/// Same steps as WriteOutput with a different header; it runs on the incoming side after
		/// DecryptMessage and again after deserialization.
		/// </summary>
		public void WriteInput() {
			FileStream fs = new FileStream(filename, FileMode.Append, FileAccess.Write);
			StreamWriter w = new StreamWriter(fs);
			w.WriteLine("================================== Request at " + DateTime.Now);
			w.Flush();
			EncryptClassSoapInputStream.Position = 0;
			Copy(EncryptClassSoapInputStream, fs);
			fs.Close();
			EncryptClassSoapInputStream.Position = 0;
		}
		#endregion

	}
	
	/// <summary>
	/// Placed on a web method, it makes the framework run EncryptSoapMessages for that method
	/// through ExtensionType, and its properties become the extension's settings in Initialize.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class EncryptSoapMessagesAttribute: SoapExtensionAttribute {
		
		private int priority = 1;
		private EncryptModeEnum encrypt;
		private DecryptModeEnum decrypt;
		private MessageSoapTargetEnum target = MessageSoapTargetEnum.Method;
		/// <summary>
		/// The default log path is SoapLogging.txt in the folder named by the TEMP environment
		/// variable.
		/// </summary>
		private string filename = System.Environment.GetEnvironmentVariable("TEMP")+@"\SoapLogging.txt";
		private bool enableLogging;
		
		/// <summary>
		/// None is 0, so Encrypt and Decrypt do nothing until they are set.
		/// </summary>
		public enum EncryptModeEnum {None=0,Response,Request}
		public enum DecryptModeEnum {None=0,Response,Request}
		public enum MessageSoapTargetEnum {Envelope=0,Body,Method}
		
		public override Type ExtensionType {
			get {return typeof(EncryptSoapMessages);}
		}

		public override int Priority {
			get {return priority;}
			set {priority = value;}
		}
		public EncryptModeEnum Encrypt {
			get {return encrypt;}
			set {encrypt = value;}
		}
		
		public DecryptModeEnum Decrypt {
			get {return decrypt;}
			set {decrypt = value;}
		}
		
		public MessageSoapTargetEnum Target {
			get {return target;}
			set {target = value;}
		}

		public string Filename {
			get {return filename;}
			set {filename = value;}
		}

		public bool EnableLogging {
			get {return enableLogging;}
			set {enableLogging = value;}
		}
		
	}
	
	#endregion
}
