/*
 * Browses and edits a handset's folders and files over an OBEX connection. ObexFileSystem holds
 * the connection, the configuration and the read, write and delete timeouts. It brackets every
 * device operation between Unmount, which opens the connection at the first nesting level, and
 * Synchronize, which closes it when the last level ends. Mount builds a RootFolder that lists the
 * top-level folders. Each ObexFolder reloads its own XML listing into ObexFile and child
 * ObexFolder objects, and uploads, downloads and deletes files after changing into its full path.
 * Listings can be patched by configured header repair and text replacements before XML parsing.
 */
using System;
using System.Collections;
using System.Text;
using OD=App.Storage;
using ODC=SmartConnect;
using B=App.Configuration;
using T=App.Contacts2;
using OC=App.Contacts.Simulator;
using FS=CountedFields;
using IO=System.IO;
using EncodingBase=DriveSwitching.EncodingBase;


#region Obex file system classes

namespace Devices
{
	#region class ObexFileSystem
	/// <summary>
	/// Class to specialize some calls for file system functions
	/// </summary>
	public class ObexFileSystem:ActiveSync.FileStorageBase,App.Core.IFileSystem
	{
		#region Protected class members

		/// <summary>
		/// Set only by Mount; stays null, and Root returns null, until Mount has run.
		/// </summary>
		protected RootFolder		root;
		protected OD.SyncObex		obex;
		protected B.IConfigStore	config;

		/// <summary>
		/// Nesting depth of Unmount/Synchronize pairs; only the transition from 0 to 1 connects and
		/// only the transition back to 0 may disconnect, so each Unmount must be matched by exactly
		/// one Synchronize, as the callers do in finally blocks.
		/// </summary>
		protected int	        openCount;		


		/// <summary>
		/// Applied per operation by swapping SyncObex.DefaultTimeout or passing them to a timed
		/// download, so they never change the connection's default permanently.
		/// </summary>
		protected int readTimeout;
		protected int writeTimeout;
        protected int deleteTimeout;

		#endregion Protected class members

		#region class constructor and initializer

		/// <summary>
		/// Constructor
		/// </summary>
		public ObexFileSystem(ODC.PhoneDriver iDriver,OD.SyncObex iObex,B.IConfigStore iCfg):base(iDriver)
		{
			obex=iObex;
			config=iCfg;

			// Each timeout falls back to 10000 when its configuration key is absent.
			readTimeout=config.GetIntOrDefault("OBEX_READ_FILE_TIMEOUT",10000);
			writeTimeout=config.GetIntOrDefault("OBEX_WRITE_FILE_TIMEOUT",10000);
            deleteTimeout=config.GetIntOrDefault("OBEX_DELETE_FILE_TIMEOUT",10000);
		}
		#endregion class constructor and initializer

		#region Public class members

		/// <summary>
		/// Reads the root folders of the handset.
		/// </summary>
		public bool Mount(T.Channel iChannel)
		{
			// Constructing RootFolder immediately reloads the listing over OBEX, so Mount performs
			// device traffic and replaces any earlier tree; it reports success only when at least
			// one top-level folder was found.
			root=new RootFolder(this,iChannel);
			return root.Folders.Length>0;
		}

		/// <summary>
		/// Begin transaction with the handset. The connection must be still open.
		/// </summary>
		public virtual void Unmount(T.Channel iChannel)
		{
			if(0==openCount)
			{
				// The empty target name connects without naming a sync target, unlike the
				// phonebook code, which names one.
				obex.Connect(iChannel,"");
			}
			openCount++;
		}

		/// <summary>
		/// Returns a new read-only stream whose content up to and including the first occurrence of
		/// ' version="1.0"?&gt;' is replaced by a complete '&lt;?xml version="1.0"?&gt;'
		/// declaration; for example 'x version="1.0"?&gt;&lt;folder-listing/&gt;' becomes '&lt;?xml
		/// version="1.0"?&gt;&lt;folder-listing/&gt;'. Without a match the bytes are returned
		/// unchanged. The input stream is disposed either way.
		/// </summary>
		public static System.IO.Stream RepairXmlHeader(System.IO.Stream iStream)
		{
			Byte[] bytes=new byte[iStream.Length];
			iStream.Read(bytes,0,Convert.ToInt32(iStream.Length));
			// The bytes and every search text are converted through EncodingBase.BinHex, so the
			// search, the index arithmetic and the cut all happen in that text form and the result
			// is converted back to bytes afterwards.
			string rep=EncodingBase.BinHex.GetString(bytes);
			// if header does not exists correct it
			string string_XML_part   = " version=\"1.0\"?>";
			// The length is measured in the converted form, so the Substring below skips exactly
			// the matched part and keeps everything after it.
			int string_XML_part_Size=EncodingBase.BinHex.GetString(Encoding.ASCII.GetBytes(string_XML_part)).Length;
			int ind=rep.IndexOf(EncodingBase.BinHex.GetString(Encoding.ASCII.GetBytes(string_XML_part)));
			if (ind >= 0)
			{
				string fixedRep=EncodingBase.BinHex.GetString(Encoding.ASCII.GetBytes("<?xml version=\"1.0\"?>"));
				fixedRep+=rep.Substring(ind + string_XML_part_Size);
				bytes=EncodingBase.BinHex.GetBytes(fixedRep);    
			}
			iStream.Dispose();
			return new System.IO.MemoryStream(bytes,false);
		}

		/// <summary>
		/// Each entry has the form 'old$new'; entries are applied in array order, each to the
		/// output of the previous one, and every occurrence of the old text is replaced. An entry
		/// that does not split into exactly two parts, such as an empty string or 'a$b$c', is
		/// skipped. The input stream is disposed and a new read-only stream is returned.
		/// </summary>
		public static System.IO.Stream ApplyReplacements(System.IO.Stream iStream,string[] replaceStrings)
		{
			Byte[] bytes=new byte[iStream.Length];
			iStream.Read(bytes,0,Convert.ToInt32(iStream.Length));
			int i;
			string rep;
			for(i=0;i<replaceStrings.Length;i++)
			{
				// The bytes are converted again each round because a successful replacement
				// replaces the byte array.
				rep=EncodingBase.BinHex.GetString(bytes);
				string[] replString=replaceStrings[i].Split(new char[]{'$'});
				if((replString.Length==2)&&(rep.IndexOf(EncodingBase.BinHex.GetString(Encoding.ASCII.GetBytes(replString[0])))>=0))
				{
					rep=rep.Replace(EncodingBase.BinHex.GetString(Encoding.ASCII.GetBytes(replString[0])), EncodingBase.BinHex.GetString(Encoding.ASCII.GetBytes(replString[1])));
					bytes=EncodingBase.BinHex.GetBytes(rep);    
				}
			}

			iStream.Dispose();
			return new System.IO.MemoryStream(bytes,false);
		}


		#endregion Public class members

		#region Public class transaction members

		/// <summary>
		/// End transaction with the handset. The connection is still open.
		/// </summary>
		public void Synchronize(T.Channel iChannel)
		{
			// The OBEX_DO_NOT_DISCONNECT setting keeps the link open even at depth 0, and the
			// counter still goes down, so the next Unmount at depth 0 calls Connect again on the
			// open link.
			openCount--;
			if (!config.GetBoolOrDefault("OBEX_DO_NOT_DISCONNECT",false)
				&& openCount==0)
			{
				obex.Disconnect();
			}
		}


		public override FS.IFileSystemItem Root
		{
			get
			{
				return root;
			}
		}

		#endregion Public class transaction members

		#region class properties

		public OD.SyncObex SyncObex
		{
			get { return obex; }
		}
		
		public int ReadTimeout
		{
			get { return readTimeout; }
		}

		public int WriteTimeout
		{
			get { return writeTimeout; }
		}

        public int DeleteTimeout
        {
            get { return deleteTimeout; }
        }

		#endregion class properties

		#region class ProgressStream

		/// <summary>
		/// Wraps another stream and reports the running byte total to the channel on every Read and
		/// Write; every other member is passed straight through to the source.
		/// </summary>
		protected class ProgressStream:System.IO.Stream
		{
			protected System.IO.Stream source;
			protected T.Channel channel;
			protected int maxLength;
			protected int transferred;

			/// <summary>
			/// A maximum of -1 means the total is not known yet; SetLength can supply it later.
			/// </summary>
			public ProgressStream(System.IO.Stream iSource, T.Channel iChannel,int iMax)
			{
				source=iSource;
				channel=iChannel;
				maxLength=iMax;
				// Reports 0 of the maximum at once, so progress starts from zero before any data
				// moves.
				channel.ReportProgress(0,maxLength);
			}

			public override bool CanRead
			{
				get
				{
					return source.CanRead;
				}
			}

			public override bool CanWrite
			{
				get
				{
					return source.CanWrite;
				}
			}

			public override bool CanSeek
			{
				get
				{
					return source.CanSeek;
				}
			}

			public override long Length
			{
				get
				{
					return source.Length;
				}
			}

			public override long Position
			{
				get
				{
					return source.Position;
				}

				set 
				{
					source.Position=value;
				}
			}

			public override void Close()
			{
				source.Close();
			}

			public override void Flush()
			{
				source.Flush();
			}

			public override long Seek(long offset, IO.SeekOrigin origin)
			{
				return source.Seek(offset,origin);
			}

			public override void SetLength(long value)
			{
				source.SetLength(value);
				// Only an unknown maximum is replaced, so a size that the caller already gave wins
				// over a later SetLength.
				if(maxLength==-1)
				{
					maxLength=(int)value;
				}
			}

			public override void Write(byte[] buffer, int offset, int count)
			{
				source.Write(buffer,offset,count);
				// Counts reads and writes into the same total, so one wrapper should be used for
				// one direction only.
				transferred+=count;
				channel.ReportProgress(transferred,maxLength);
			}

			public override int Read(byte[] buffer, int offset, int count)
			{
				int s=source.Read(buffer,offset,count);
				transferred+=s;
				channel.ReportProgress(transferred,maxLength);
				return s;
			}
		}
		#endregion class ProgressStream

		#region class ObexFile
		/// <summary>
		/// Class to describe files on the handset
		/// </summary>
		protected class ObexFile:CiscoVpn.FileBase,CellBroadcast.IFileItem
		{
			protected ObexFolder folder;
			protected String fileName;
			protected int	 size;

			/// <summary>
			/// The size comes from the listing's size attribute or from the uploaded stream's
			/// length, and is -1 when the listing gave no size.
			/// </summary>
			public ObexFile(ObexFolder iFolder,String iName,int iSize)
			{
				folder=iFolder;
				fileName=iName;
				size=iSize;
			}

			/// <summary>
			/// Name drops the extension and Extension removes every dot from the last extension, so
			/// 'clip.old.mp3' gives Name 'clip.old' and Extension 'mp3'.
			/// </summary>
			public String Name { get { return System.IO.Path.GetFileNameWithoutExtension(fileName); } }
			public String Extension { get { return System.IO.Path.GetExtension(fileName).Replace(".","");} }
			public int Size { get { return size; } }
			/// <summary>
			/// The Id joins the folder's full path and the file name, for example
			/// '/Pictures/Camera/img.jpg'.
			/// </summary>
			public String Id { get { return folder.FullPath+"/"+fileName; } }
			public int CheckSum { get { return 0; } }
			public Boolean CanDelete { get { return true; } }
			public void Delete(T.Channel iChannel) { folder.DeleteFile(iChannel,this); }

			public Boolean CanRead { get { return true; } }
			/// <summary>
			/// Opens a nested transaction, changes into the folder's full path and downloads the
			/// file into oOutput through a ProgressStream sized by the listed size, using the read
			/// timeout. A failed directory change throws an EREAD error carrying the connection's
			/// last error.
			/// </summary>
			public void Download(T.Channel iChannel, IO.Stream oOutput) 
			{ 
				folder.Api.Unmount(iChannel);
				try
				{
					if (folder.SyncObex.ChangeDirectory(folder.FullPath))
					{
						folder.SyncObex.DownloadToStreamWithTimeout(fileName,new ProgressStream(oOutput,iChannel,size),folder.ReadTimeout); 
					}
					else
					{
						throw new OD.GsmErrorException(FS.FileErrorCode.EREAD,folder.SyncObex.Obex.LastError,"SyncObex.ObexFileSystemApi.File.Read failed. "+folder.SyncObex.Obex.LastErrorMsg); 
					}
				}
				finally
				{
					folder.Api.Synchronize(iChannel);
				}
			}
		}
		#endregion class ObexFile

		#region class ObexFolder
		/// <summary>
		/// class to describe folders on the phone
		/// </summary>
		protected class ObexFolder:AutoClickHazardousDevice.FolderBase,FS.IFileSystemItem
		{
			protected String[] supportedTypes;

			protected String name;
			protected ObexFileSystem api;
			protected ObexFolder parent;
			protected Boolean renameSupported;
			protected ArrayList subFolders=new ArrayList();
			protected ArrayList files=new ArrayList();

			/// <summary>
			/// Renaming is allowed only when RENAMING_SUPPORTED is true and this folder's name does
			/// not exactly equal any entry of the comma-separated RENAMING_PROHIBITED list; the
			/// check uses the bare name, not the full path.
			/// </summary>
			public ObexFolder(ObexFileSystem iApi,ObexFolder iParent,String iName)
			{
				api=iApi;
				name=iName;
				parent=iParent;
				renameSupported=false;
				renameSupported=api.config.GetBoolOrDefault("RENAMING_SUPPORTED",false);
				if(renameSupported)
				{
					string[] renamingProhibited=api.config.GetSplitStringsUnique("RENAMING_PROHIBITED",true,',');
					if((renamingProhibited!=null)&&renamingProhibited.Length>0)
					{
						for(int i=0;i<renamingProhibited.Length;i++)
						{
							if(renamingProhibited[i]==name)
							{
								renameSupported=false;
								break;
							}
						}
					}

				}
			}

			public String Name { get { return name; } }
			public int ReadTimeout { get {return api.ReadTimeout;}}

			/// <summary>
			/// Null until ParseListing infers a type from the first listed file.
			/// </summary>
			public string[] SupportedTypes
			{
				get
				{
					return supportedTypes;
				}
			}

			public Boolean CanDelete { get { return false; } }
			public void Delete(T.Channel iChannel) {}

			public Boolean CanRename { get { return renameSupported; } }
			public void Rename(T.Channel iChannel,String iNewName) {}

			public Boolean CanAddFolder { get { return false; } }
			public FS.IFileSystemItem AddFolder(T.Channel iChannel,String iName) { return null; }

			public Boolean CanAddFile { get { return true; } }
			/// <summary>
			/// Checks reply of obex api for success property, otherwise an exception is thrown
			/// </summary>
			/// <param name="iReply"></param>
			private void CheckObexReply(OC.ObexClient.Response iReply)
			{
				// Result 255 in the reply itself raises GsmOtherException; any other failure is
				// classified from the connection's LastError rather than from this reply.
				if (!iReply.Success)
				{
					if(iReply.Result==255)
					{
						throw new OD.GsmOtherException();
					}
					ThrowObexException();
				}
			}

			/// <summary>
			/// Throws an exception according to the error code of the Obex connection
			/// </summary>
			private void ThrowObexException()
			{
				// Always throws: 255 gives GsmOtherException, 193 gives EPERM, 205 gives EFBIG,
				// 224 gives ENOMEM, and any other code gives UNKNOWN with the connection's last
				// error message.
				if (api.SyncObex.Obex.LastError == 255)
				{
					throw new OD.GsmOtherException();
				}
				if (api.SyncObex.Obex.LastError == 193)
				{
					throw new OD.GsmErrorException(FS.FileErrorCode.EPERM,api.SyncObex.Obex.LastError,"SyncObex.ObexFileSystemApi.Folder problem : "+api.SyncObex.Obex.LastErrorMsg);
				}
				else if (api.SyncObex.Obex.LastError == 205)
				{
					throw new OD.GsmErrorException(FS.FileErrorCode.EFBIG,api.SyncObex.Obex.LastError,"File too large");
				}
				else if (api.SyncObex.Obex.LastError == 224)
				{
					throw new OD.GsmErrorException(FS.FileErrorCode.ENOMEM,api.SyncObex.Obex.LastError,"Mobile full");
				}

				throw new OD.GsmErrorException(FS.FileErrorCode.UNKNOWN,api.SyncObex.Obex.LastError,"SyncObex.ObexFileSystemApi.Folder problem : "+api.SyncObex.Obex.LastErrorMsg);
			}

			/// <summary>
			/// Uploads iInput as a new file in this folder and returns its ObexFile, or throws if
			/// the directory change or the put fails.
			/// </summary>
			public CellBroadcast.IFileItem AddFile(T.Channel iChannel,String iName,String iExtension,IO.Stream iInput) 
			{ 
				ObexFile oFile=null;
				api.Unmount(iChannel);
				try
				{
					if (api.SyncObex.ChangeDirectory(FullPath)) // force dir change to know the result of ObexPutFile
					{
						// A dot is added only for a non-empty extension, so ('notes','') uploads
						// 'notes' and ('pic','jpg') uploads 'pic.jpg'.
						String filename=iExtension.Length>0?iName+"."+iExtension:iName;

						// The connection's default timeout is swapped for the write timeout around
						// the put and restored in the finally block, even when the put throws.
						int iOldTimeout=api.SyncObex.DefaultTimeout;
						api.SyncObex.DefaultTimeout=api.WriteTimeout;
						try
						{
							// iInput.Length is read for the progress maximum and for the file
							// size, so the input stream must support Length.
							OC.ObexClient.Response createReply=api.SyncObex.Obex.Put(filename,new ProgressStream(iInput,iChannel,(int)iInput.Length),null); 
	
							CheckObexReply(createReply);
							

							// The ObexFile is created only after CheckObexReply has accepted the
							// reply, so a failed put never yields a file object.
							oFile=new ObexFile(this,filename,(int)iInput.Length);
						}
						finally
						{
							api.SyncObex.DefaultTimeout=iOldTimeout;
						}
					}
					else
					{
						ThrowObexException();
					}
				}
				finally
				{
					api.Synchronize(iChannel);
				}

				return oFile;
			}
			
			/// <summary>
			/// Appends the files and subfolders found in an OBEX folder listing to this folder's
			/// lists without clearing them; Reload clears both lists before calling it.
			/// </summary>
			public void ParseListing(IO.Stream iStream)
			{
				// OBEX_LIST_FOLDER_REPLACE_NAME_COUNT sets how many numbered keys,
				// OBEX_LIST_FOLDER_REPLACE_NAME_1 upward, are read as 'old$new' replacements; a
				// missing key yields an empty entry, which ApplyReplacements skips.
				int iListFolderReplNumber=api.config.GetIntOrDefault("OBEX_LIST_FOLDER_REPLACE_NAME_COUNT",0);
				bool bListFolderRepairing=api.config.GetBoolOrDefault("OBEX_LIST_FOLDER_REPAIR_HEADER",false);
				System.Xml.XmlDocument doc= new System.Xml.XmlDocument();
				// With no resolver, external DTDs or entities named in the listing are not fetched
				// while loading.
				doc.XmlResolver=null;
				
				// Header repair runs before the replacements, so replacement texts see the
				// repaired declaration.
				if(bListFolderRepairing==true)
				{
					iStream=RepairXmlHeader(iStream);
				}
				if(iListFolderReplNumber>0)
				{
					string[] repl_string=new string[iListFolderReplNumber];
					for(int i=1;i<=iListFolderReplNumber;i++)
					{
						repl_string[i-1]=api.config.GetStringOrDefault("OBEX_LIST_FOLDER_REPLACE_NAME_"+i,"");
					}
					iStream=ApplyReplacements(iStream,repl_string);
				}

				doc.Load(iStream);

				// The document's first child may be an XML declaration or a comment, so the loop
				// below walks the top-level siblings until it finds a 'folder-listing' element
				// that has children.
				System.Xml.XmlNode top=doc.FirstChild;

				// find folder listing
				for (; top != null && !(top.Name=="folder-listing" && top.FirstChild!=null); top=top.NextSibling);

				// only evaluate if some valid node was found
				if (top != null)
				{
					top=top.FirstChild;
					for (; top!=null ; top=top.NextSibling)
					{						
						if (top.Name == "file")
						{			
							System.Xml.XmlAttribute attr=top.Attributes["name"];
							System.Xml.XmlAttribute attsize=top.Attributes["size"];
							if (attr!=null) 
							{
								// A file without a size attribute gets -1; a size attribute that
								// is not an integer makes int.Parse throw and aborts the parse.
								int iSize=-1;
								if(attsize!=null)
									iSize=int.Parse(attsize.Value);
								files.Add(new ObexFile(this,attr.Value,iSize));
							}
						}					

						else if (top.Name == "folder")	
						{
							System.Xml.XmlAttribute fattr=top.Attributes["name"];
							if (fattr!=null)
							{
								// Subfolders are created empty; their contents are fetched only
								// when their own Reload runs.
								subFolders.Add(new ObexFolder(api,this,fattr.Value));
							}
						}
					}
				}

				// The type is inferred only once, from the first file's extension; for example a
				// MIME type 'image/jpeg' gives supportedTypes ['image']. A MIME type without a
				// slash after its first character leaves it null.
				if(supportedTypes==null && files.Count>0)
				{
					String sFileType=App.Ndis.MmsTransaction.MmsMessage.GetMimeType(((ObexFile)files[0]).Extension);
					if(null!=sFileType)
					{
						int iPos=sFileType.IndexOf("/");
						if(iPos>0)
						{
							supportedTypes=new String[1];
							supportedTypes[0]=sFileType.Substring(0,iPos);
						}
					}
				}
			}      

			/// <summary>
			/// Clears both lists first, so a failed reload leaves the folder empty. A failed
			/// directory change also leaves it empty without throwing.
			/// </summary>
			public void Reload(T.Channel iChannel) 
			{ 
				files.Clear();
				subFolders.Clear();

				api.Unmount(iChannel);
				try
				{
					if (api.SyncObex.ChangeDirectory(FullPath))
					{
						IO.MemoryStream stream=new IO.MemoryStream();
						
						// The ProgressStream starts with an unknown maximum, so progress has a
						// total only if the listing download sets the stream length.
						if (!api.SyncObex.Obex.GetFolderListing(new ProgressStream(stream,iChannel,-1)))
						{
   							// A failed listing with error 196 is treated as an empty folder; any
   							// other error code throws.
   							if (api.SyncObex.Obex.LastError != 196)
							{
								ThrowObexException();
							}
						}
						else
						{
							stream.Position=0;
							ParseListing(stream);
						}
					}
				}
				finally
				{
					api.Synchronize(iChannel);
				}
			}

			public void DeleteFile(T.Channel iChannel,ObexFile iFile) 
			{ 
				api.Unmount(iChannel);
				try
				{
					if (api.SyncObex.ChangeDirectory(FullPath))
					{
						// The remote name is rebuilt from Name and Extension, which equals the
						// listed file name when it has at most one dot.
						String name=iFile.Extension.Length>0?iFile.Name+"."+iFile.Extension:iFile.Name;

						int iOldTimeout=api.SyncObex.DefaultTimeout;
						api.SyncObex.DefaultTimeout=api.DeleteTimeout;
						bool result;
						try
						{
							result=api.SyncObex.Obex.Delete(name);
						}
						finally
						{
							// The default timeout is restored before the result is checked, so the
							// exception path also leaves the original timeout in place.
							api.SyncObex.DefaultTimeout=iOldTimeout;
						}

						if (!result)
						{
							ThrowObexException();
						}
					}
					else
					{
						ThrowObexException();
					}
				}
				finally
				{
					api.Synchronize(iChannel);
				}
			}


			public override CellBroadcast.IFileItem[] Files { get {return (CellBroadcast.IFileItem[])files.ToArray(typeof(CellBroadcast.IFileItem));} }
			public override FS.IFileSystemItem[] Folders { get {return (FS.IFileSystemItem[])subFolders.ToArray(typeof(FS.IFileSystemItem));} }

			public OD.SyncObex SyncObex { get { return api.SyncObex; } }
			public ObexFileSystem Api { get { return api; } }

			/// <summary>
			/// Built recursively from the parents; a top-level folder, whose parent is null, gives
			/// '/Name', so a child 'Camera' of 'Pictures' gives '/Pictures/Camera'.
			/// </summary>
			public String FullPath 
			{ 
				get 
				{ 
					if (parent==null) return "/"+Name; 
					return parent.FullPath+"/"+Name; 
				} 
			}
		}
		#endregion class ObexFolder

		#region class RootFolder
		/// <summary>
		/// We need to know all folder on the phone, even if we do not 
		/// support them
		/// </summary>
		protected class RootFolder:AutoClickHazardousDevice.FolderBase,FS.IFileSystemItem
		{
			protected ObexFileSystem api;
			protected ArrayList subFolders=new ArrayList();

			/// <summary>
			/// Loads the top-level folders from the device during construction, so building the
			/// root performs OBEX traffic.
			/// </summary>
			public RootFolder(ObexFileSystem iApi,T.Channel iChannel)
			{
				api=iApi;
				Reload(iChannel);
			}

			public String Name { get { return ""; } }
			public string[] SupportedTypes { get{return null;} }

			public Boolean CanDelete { get { return false; } }
			public void Delete(T.Channel iChannel) {}

			public Boolean CanRename { get { return false; } }
			public void Rename(T.Channel iChannel,String iNewName) {}

			public Boolean CanAddFolder { get { return false; } }
			public FS.IFileSystemItem AddFolder(T.Channel iChannel,String iName) { return null; }

			public Boolean CanAddFile { get { return false; } }
			public CellBroadcast.IFileItem AddFile(T.Channel iChannel,String iName,String iExtension,System.IO.Stream iInput) { return null; }
			
			/// <summary>
			/// Accepts only 'folder' elements of the listing, each becoming a top-level ObexFolder
			/// with a null parent; file entries at the top level are ignored, and the same repair
			/// and replacement settings as ObexFolder.ParseListing apply.
			/// </summary>
			public void ParseListing(System.IO.Stream iStream)
			{
				System.Xml.XmlDocument doc= new System.Xml.XmlDocument();
				doc.XmlResolver=null;
				int iListFolderReplNumber=api.config.GetIntOrDefault("OBEX_LIST_FOLDER_REPLACE_NAME_COUNT",0);
				bool bListFolderRepairing=api.config.GetBoolOrDefault("OBEX_LIST_FOLDER_REPAIR_HEADER",false);
				
				if(bListFolderRepairing==true)
				{
					iStream=RepairXmlHeader(iStream);
				}
				if(iListFolderReplNumber>0)
				{
					string[] repl_string=new string[iListFolderReplNumber];
					for(int i=1;i<=iListFolderReplNumber;i++)
					{
						repl_string[i-1]=api.config.GetStringOrDefault("OBEX_LIST_FOLDER_REPLACE_NAME_"+i,"");
					}
					iStream=ApplyReplacements(iStream,repl_string);
				}

				doc.Load(iStream);

				System.Xml.XmlNode top=doc.FirstChild;

				// find folder listing
				for (; top != null && !(top.Name=="folder-listing" && top.FirstChild!=null); top=top.NextSibling);

				// only evaluate if some valid node was found
				if (top != null)
				{
					top=top.FirstChild;
					for (; top!=null ; top=top.NextSibling)
					{						
						if (top.Name=="folder")	
						{
							System.Xml.XmlAttribute fattr=top.Attributes["name"];
							if (fattr!=null)
							{
								subFolders.Add(new ObexFolder(api,null,fattr.Value));
							}
						}
					}
				}
			}     

			#region class Reload
			/// <summary>
			/// Get the acutal list of root folders - the first level of 
			/// sub-folders
			/// </summary>
			public void Reload(T.Channel iChannel)
			{
				subFolders.Clear();
				
				api.Unmount(iChannel);
				try
				{
					IO.MemoryStream stream=new IO.MemoryStream();
					// No directory change is made; the listing is taken from the connection's
					// current folder, and the result of GetFolderListing is not checked before
					// parsing.
					api.SyncObex.Obex.GetFolderListing(stream);
					stream.Position=0;
					ParseListing(stream);
				}
				finally
				{
					api.Synchronize(iChannel);
				}
			}
			#endregion class Reload

			/// <summary>
			/// The root never holds files, so a new empty array is returned on each call.
			/// </summary>
			public override CellBroadcast.IFileItem[] Files { get { return new CellBroadcast.IFileItem[0] ; } }
			public override FS.IFileSystemItem[] Folders { get {return (FS.IFileSystemItem[])subFolders.ToArray(typeof(FS.IFileSystemItem));} }
			public ObexFileSystem Api { get { return api; } }
		}
		#endregion class RootFolder
	}
	#endregion ObexFileSystem

}
#endregion Obex file system classes
