/*
 * Presents a modem's file storage as a browsable folder tree, driven by AT file commands (+FSIF,
 * +FSDI, +FSDL, +FSCD, +FSFW, +FSFR, +FSFE). The command text, timeouts and reply regexes of these
 * commands are read from configuration, with built-in defaults. Mount builds a RootFolder, which
 * stores the device's buffer size and ack mode in the shared SyncAtHandler and then lists the
 * top-level folders. Each Folder lists its subfolders and files on Reload and uploads files in
 * CRC32-checked packets. Each ModemFile downloads by reading framed packets and acknowledging
 * them. Channel traffic runs inside a lock on the channel's SyncRoot, and uploads read the
 * PacketSize and WaitAck values that RootFolder.Reload sets, so the file system must be mounted
 * before files are written.
 */
using System;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections;
using Animation;
using AutoClickHazardousDevice;
using App.Contacts;
using App.Contacts.Sim;
using ActiveSync;
using App.Configuration;
using App.Contacts2;
using App.Core;
using App.Obex2;
using App.Storage;
using App.SyncAt;
using CellBroadcast;
using CountedFields;
using SmartConnect;

namespace CiscoVpn
{
	/// <summary>
	/// Root stays null until Mount builds a RootFolder; it also stays null if Mount returns early
	/// because media support is switched off.
	/// </summary>
	public class ModemFileSystem:FileStorageBase, IFileSystem
	{
		protected ModemFileSystem.RootFolder rootFolder;
		protected SyncAtHandler atSession;
		protected IConfigStore settings;

		/// <summary>
		/// The driver goes to FileStorageBase; the session and config store are kept for RootFolder
		/// construction.
		/// </summary>
		public ModemFileSystem(PhoneDriver iDriver, SyncAtHandler syncat,IConfigStore iCfg):base(iDriver)
		{
			atSession = syncat;
			settings = iCfg;
		}
		
		/// <summary>
		/// On the BluetoothMS transport, ENABLE_MULTIMEDIA_BT decides only when the session config
		/// holds a non-empty value for it. The presence test reads atSession.ConfigSource, while
		/// the boolean itself comes from settings. Every other case uses ENABLE_MULTIMEDIA. Returns
		/// true only when at least one top-level folder was listed.
		/// </summary>
		public bool Mount(Channel iChannel)
		{
			if(iChannel.PortInfo.Transport == DeviceCatalog.TransportKind.BluetoothMS && atSession.ConfigSource.GetStringOrDefault("ENABLE_MULTIMEDIA_BT","")!="")
			{
				if(settings.GetBoolOrDefault("ENABLE_MULTIMEDIA_BT",true) == false)//Option 'SupportMedia' Disable
					return false;
			}
			else if(settings.GetBoolOrDefault("ENABLE_MULTIMEDIA",true) == false)//Option 'SupportMedia' Disable
					return false;

			// Building the RootFolder sends +FSIF and +FSDI right away; a GsmOtherException thrown
			// on abort propagates out of Mount.
			rootFolder = new ModemFileSystem.RootFolder(atSession,iChannel,settings);
			return rootFolder.Folders.Length>0;
		}
		/// <summary>
		/// Unmount and Synchronize send nothing and leave rootFolder as it is.
		/// </summary>
		public void Unmount(Channel iChannel)
		{
		}
		public void Synchronize(Channel iChannel)
		{
		}

		public override IFileSystemItem Root 
		{
			get 
			{
				return rootFolder;
			}
		}

		/// <summary>
		/// A nameless, read-only container of top-level Folders; every mutating member is a no-op.
		/// Its Folders are built with a null parent, so their FullPath is "/" plus their name.
		/// </summary>
		protected class RootFolder : FolderBase, IFileSystemItem
		{
			protected System.Collections.ArrayList folders = new System.Collections.ArrayList();
			protected SyncAtHandler atSession;
			protected IConfigStore settings;

			public RootFolder(SyncAtHandler syncat, Channel iChannel, IConfigStore iCfg)
			{
				atSession = syncat;
				settings = iCfg;
				Reload(iChannel);
			}
			
			public void Delete(Channel iChannel)
			{}
			
			public void Rename(Channel iChannel, string iNewName)
			{}

			public IFileSystemItem AddFolder(Channel iChannel, string iName)
			{
				return null;
			}

			public IFileItem AddFile(Channel iChannel, string iName, string iExtension, Stream iInput)
			{
				return null;
			}

			/// <summary>
			/// Runs two command exchanges under one lock. +FSIF fills the session's PacketSize and
			/// WaitAck, which later uploads depend on. +FSDI on "/" then lists the top-level
			/// folders, one per reply line.
			/// </summary>
			public void Reload(Channel iChannel)
			{
				folders.Clear();
			
				int waitRep;
				string cmd, answer,pattern;
				Regex r;
				Match m;
				lock(iChannel.SyncRoot)
				{
					// int.Parse throws FormatException when the configured timeout is not numeric.
					waitRep = int.Parse(settings.GetStringOrDefault("FSIF_TO","2000"));
					cmd = settings.GetStringOrDefault("FSIF_CMD","AT+FSIF=0");
					answer = ((AtChannel)iChannel).SendCommand(cmd,waitRep);
					// Named groups in the default pattern are id, buffersize, str1 and str2; the
					// code below reads buffersize and ack.
					pattern = settings.GetStringOrDefault("FSIF_REP","^\\+FSIF:(?<id>\\d+),(\\d+),(?<buffersize>\\d+),(\\d+),(\\d+),\"?(?<str1>[^\",]*)\"?,(\\d+),(\\d+),(\\d+),(\\d+),(\\d+),(\\d+),(\\d+),(\\d+),\"?(?<str2>[^\",]*)\"?,(\\d+),(\\d+)");
					r = new Regex(pattern);
					m = r.Match(answer);
					if(m.Success)
					{
						string ack=null, szBffr=null;
						szBffr = m.Groups["buffersize"].Value;
						// Worked example: the reply "+FSIF:0,1,1024,..." gives PacketSize 1024,
						// which UploadPackets then uses as its chunk size.
						atSession.PacketSize = szBffr==null?-1:int.Parse(szBffr);
						// A group name that the pattern does not define yields an empty Value. In
						// that case only FORCE_WAIT_ACK can change WaitAck here.
						ack = m.Groups["ack"].Value;
						// WaitAck is set only when ack is "0" or "1" or FORCE_WAIT_ACK is on;
						// otherwise it keeps its previous value. FORCE_WAIT_ACK always wins and
						// sets true.
						if((ack != null && (ack=="0" || ack=="1")) || settings.GetBoolOrDefault("FORCE_WAIT_ACK",false))
						{
							if(ack == "1" || settings.GetBoolOrDefault("FORCE_WAIT_ACK",false))
								atSession.WaitAck = true;
							else
								atSession.WaitAck = false;
						}
					// Reads one more reply line after the +FSIF match. That line is overwritten by
					// the +FSDI exchange below without being examined.
					answer = ((AtChannel)iChannel).ReadNonNullReply(waitRep);
					}
					waitRep = int.Parse(settings.GetStringOrDefault("FSDI_TO","2000"));
					cmd = settings.GetStringOrDefault("FSDI_CMD","AT+FSDI=\"{folder}\"");
					// The root listing always queries "/", whatever path the configured command
					// template expects.
					cmd = cmd.Replace("{folder}","/");
					answer = ((AtChannel)iChannel).SendCommand(cmd,waitRep);
					pattern = settings.GetStringOrDefault("FSDI_REP","^\\+FSDI:(?<id>\\d+),\"?(?<name1>[^\",]*)\"?,(\\d+),(\\d+),\"?(?<name2>[^\",]*)\"?");
					r = new Regex(pattern);
					m = r.Match(answer);
					// Each reply line that matches the pattern adds one folder. The first line
					// that fails to match, such as a closing OK, ends the listing.
					while(m.Success)
					{
						// Aborting throws and leaves folders holding only the entries read so far.
						if(iChannel.Aborting)
							throw new GsmOtherException();
						string name=null;
						name = m.Groups["name1"].Value;	
						// The name1 group becomes the folder name. With a null parent, "Pictures"
						// gets the FullPath "/Pictures", and that path is what the Folder
						// constructor matches against RW_FOLDERS and RENAMING_PROHIBITED.
						folders.Add(new ModemFileSystem.Folder(atSession,null,settings,name));
						iChannel.ReportProgress(-1,-1);
						answer = ((AtChannel)iChannel).ReadNonNullReply(waitRep);
						m = r.Match(answer);
					}
				}
			}

			/// <summary>
			/// The root has an empty name and null SupportedTypes, and it refuses delete, rename
			/// and every kind of add.
			/// </summary>
			public string Name
			{
				get
				{
					return "";
				}
			}

			public string[] SupportedTypes
			{
				get
				{
					return null;
				}
			}

			public bool CanDelete
			{
				get
				{
					return false;
				}
			}

			public bool CanRename
			{
				get
				{
					return false;
				}
			}

			public bool CanAddFolder
			{
				get
				{
					return false;
				}
			}

			public bool CanAddFile
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// The root never holds files, only folders.
			/// </summary>
			public override IFileItem[] Files
			{
				get
				{
					return new IFileItem[0];
				}
			}

			/// <summary>
			/// Each call copies the list into a new array. The array is empty until Reload has
			/// added entries.
			/// </summary>
			public override IFileSystemItem[] Folders
			{
				get
				{
					return (IFileSystemItem[])folders.ToArray(typeof(IFileSystemItem));
				}
			}
		}

		/// <summary>
		/// One directory on the device. supportedTypes, writable and renamable are fixed in the
		/// constructor from configuration keyed by the folder name and FullPath. subFolders and
		/// files stay empty until Reload or LoadFiles runs.
		/// </summary>
		protected class Folder : FolderBase, IFileSystemItem
		{
			/// <summary>
			/// Native CRC32 routine. Both upload paths call it with the start value 0xFFFFFFFF over
			/// each chunk before framing it.
			/// </summary>
			[DllImport("SerialPortLib", EntryPoint = "CalculateCrc32")]
			public static extern uint CalculateCrc32(byte[] iBuffer, int iBufferLen, uint iStartValue);

			protected System.Collections.ArrayList subFolders = new System.Collections.ArrayList();
			protected System.Collections.ArrayList files = new System.Collections.ArrayList();
			protected string[] supportedTypes;
			protected string folderName;
			protected SyncAtHandler atSession;
			/// <summary>
			/// Null for top-level folders; this ends the FullPath recursion.
			/// </summary>
			protected ModemFileSystem.Folder parent;
			protected bool writable;
			protected IConfigStore settings;
			protected bool renamable;

			/// <summary>
			/// parent is assigned before the trace line so that FullPath can resolve through the
			/// parent chain.
			/// </summary>
			public Folder(SyncAtHandler syncat,ModemFileSystem.Folder iParent, IConfigStore iCfg, string iName)
			{
				atSession = syncat;
				folderName = iName;
				parent = iParent;
				settings = iCfg;

				writable=false;
				renamable=false;

				System.Diagnostics.Trace.WriteLine("Add folder:" + iName + "(" +this.FullPath+")");
				
				ArrayList dummyType = new ArrayList();
				dummyType.Add("dummy");
				if(atSession != null)
				{
					// The folder name itself is the config key, and its comma-separated value
					// lists the file types the folder allows. For example, an entry "jpg,gif" for
					// "Pictures" gives supportedTypes {"jpg","gif"}. A first entry of "*" leaves
					// supportedTypes null, and a missing entry gives {"dummy"}.
					string[] suptypes = atSession.ConfigSource.GetSplitStringsUnique(folderName,true,',');
					if(suptypes != null && suptypes.Length>0)
					{
						if(!(suptypes.Length>=1 && suptypes[0] == "*"))
							supportedTypes = suptypes;
				
						// Only folders with a type entry can become writable. When RW_FOLDERS is
						// empty or missing, every such folder is writable; otherwise writable
						// requires an exact FullPath match such as "/Pictures".
						string[] rwfolders = atSession.ConfigSource.GetSplitStringsUnique("RW_FOLDERS",true,',');
						if(rwfolders != null && rwfolders.Length>0)
						{
							foreach(string rwf in rwfolders)
							{
								if(rwf == this.FullPath)
								{
									writable = true;
									break;
								}
							}
						}
						else
							writable = true;
					}
					else
						supportedTypes = (string[])dummyType.ToArray(typeof(string));
				}
				else
					supportedTypes = (string[])dummyType.ToArray(typeof(string));

				// Renaming comes from settings rather than the session config: RENAMING_SUPPORTED
				// turns it on, and an exact FullPath listed in RENAMING_PROHIBITED turns it back
				// off for that folder.
				renamable = settings.GetBoolOrDefault("RENAMING_SUPPORTED",false);
				if(renamable)
				{
					string[] notrenamed = settings.GetSplitStringsUnique("RENAMING_PROHIBITED",true,',');
					if(notrenamed != null && notrenamed.Length>0)
					{
						foreach(string noren in notrenamed)
						{
							if(noren == this.FullPath)
							{
								renamable = false;
								break;
							}
						}
					}
				}

			}

			public string Name
			{
				get
				{
					return folderName;
				}
			}

			public string[] SupportedTypes
			{
				get
				{
					return supportedTypes;
				}
			}

			public bool CanDelete
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Delete and Rename send nothing to the device.
			/// </summary>
			public void Delete(Channel iChannel)
			{}

			public bool CanRename
			{
				get
				{
					return renamable;
				}
			}

			public void Rename(Channel iChannel, string iNewName)
			{}

			public bool CanAddFolder
			{
				get
				{
					return false;
				}
			}

			public IFileSystemItem AddFolder(Channel iChannel, string iName)
			{
				return null;
			}

			/// <summary>
			/// Reflects writable as decided in the constructor; AddFile itself does not read this
			/// flag.
			/// </summary>
			public bool CanAddFile
			{
				get
				{
					return writable;
				}
			}

			/// <summary>
			/// Files and Folders each return a fresh array copied from the lists that Reload fills.
			/// </summary>
			public override IFileItem[] Files
			{
				get
				{
					return (IFileItem[])files.ToArray(typeof(IFileItem));
				}
			}

			public override IFileSystemItem[] Folders
			{
				get
				{
					return (IFileSystemItem[])subFolders.ToArray(typeof(IFileSystemItem));
				}
			}

			public SyncAtHandler SyncAT
			{
				get
				{
					return atSession;
				}
			}

			/// <summary>
			/// Builds the path recursively from the parent chain. A top-level "Pictures" gives
			/// "/Pictures", and a child "Cam" gives "/Pictures/Cam".
			/// </summary>
			public string FullPath
			{
				get
				{
					if(parent == null)
						return "/" + Name;
					else
						return parent.FullPath + "/" + Name;
				}
			}

			/// <summary>
			/// Keeps the lower 16 bits, so 0x12345678 gives 0x5678. UploadPackets splits this into
			/// CRC header bytes 8 and 9.
			/// </summary>
			public static int GetLowWord(uint x)
			{
				//first two bytes of them
				return (int)x &0xffff;
			}

			/// <summary>
			/// The shift is on the unsigned value, so 0x12345678 gives 0x1234, always in 0..65535;
			/// it fills CRC header bytes 10 and 11.
			/// </summary>
			public static int GetHighWord(uint x)
			{
				//last two bytes
				return (int)(x >> 16);
			}

			/// <summary>
			/// Shrinks an image to the configured maximum size before upload. The PNG limits
			/// replace the general ones only when both are non-zero, and a zero limit turns
			/// resizing off. The input stream comes back unchanged when the image already fits,
			/// when the extension is not jpg, jpeg, gif, png, bmp or wbmp (compared
			/// case-sensitively, without a dot), or when any exception occurs. Otherwise a new
			/// MemoryStream at position 0 is returned.
			/// </summary>
			public Stream ResizeImage(Stream input, string ext)
			{
				try
				{
					int maxpngsizex = atSession.ConfigSource.GetIntOrDefault("IMAGE_PNG_MAX_SIZEX", 0);
					int maxpngsizey = atSession.ConfigSource.GetIntOrDefault("IMAGE_PNG_MAX_SIZEY", 0);
					int maxsizex = atSession.ConfigSource.GetIntOrDefault("IMAGE_MAX_SIZEX", 0);
					int maxsizey = atSession.ConfigSource.GetIntOrDefault("IMAGE_MAX_SIZEY", 0);
					if(ext == "png" && maxpngsizex != 0 && maxpngsizey != 0)
					{
						maxsizex = maxpngsizex;
						maxsizey = maxpngsizey;
					}
					if(maxsizex == 0 || maxsizey == 0)
					{
						return input;
					}
					System.Drawing.Bitmap tmp = new System.Drawing.Bitmap(input);
					// Rewinds after the Bitmap has consumed the stream, so that returning the
					// original input still starts at its first byte.
					input.Position = 0;
					int actualX = tmp.Width;
					int actualY = tmp.Height;
					// For example, with limits 176x220, an image of 160x200 is returned as is,
					// while 320x240 is redrawn at the size that ApproximateAspect.Fit returns.
					if((actualX <= maxsizex) && (actualY <= maxsizey))
					{
						return input;
					}
					System.Drawing.Size maxsize = new System.Drawing.Size(maxsizex, maxsizey);
					System.Drawing.Size actualsize = new System.Drawing.Size(actualX, actualY);
					System.Drawing.Size newsize = ApproximateAspect.Fit(actualsize, maxsize);
					Bitmap newbitmap = new Bitmap(newsize.Width, newsize.Height);
					System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(newbitmap);
					graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
					graph.DrawImage(tmp, new System.Drawing.Rectangle(0,0, newsize.Width,newsize.Height),
						new System.Drawing.Rectangle(0,0,tmp.Width, tmp.Height),
						System.Drawing.GraphicsUnit.Pixel);
					MemoryStream output = new MemoryStream();
					if(ext == "jpg" || ext == "jpeg")
					{
						newbitmap.Save(output, ImageFormat.Jpeg);
					}
					else if(ext == "gif")
					{
						newbitmap.Save(output, ImageFormat.Gif);
					}
					else if(ext == "png")
					{
						newbitmap.Save(output,ImageFormat.Png);
					}
					else if(ext == "bmp" || ext == "wbmp")
					{
						newbitmap.Save(output, ImageFormat.Bmp);
					}
					else
					{
						return input;
					}
		
					output.Position = 0;
					return output;
				}
				catch
				{
					return input;
				}
			}

			/// <summary>
			/// Uploads one file into this folder. It picks the framing (HEADER_TYPE, replaced on
			/// BluetoothMS by a non-empty HEADER_TYPE_BT), changes directory with +FSCD, and
			/// announces the file with +FSFW. Data is sent only if the reply matches the FSFW_REP
			/// prompt. A trailing error reply is then checked for. The lock is held throughout,
			/// including several seconds of fixed sleeps.
			/// </summary>
			public IFileItem AddFile(Channel iChannel, string iName, string iExtension, Stream iInput)
			{
				lock(iChannel.SyncRoot)
				{
					ModemFileSystem.ModemFile res = null;
					int waitRep;
					string cmd, answer;
					ModemFileSystem.ModemFile.HeaderType headerType= ModemFileSystem.ModemFile.HeaderType.Default;

					// Any configured number other than 2 takes the non-D600 path below, because
					// only D600 is tested for.
					headerType = (ModemFileSystem.ModemFile.HeaderType)int.Parse(atSession.ConfigSource.GetStringOrDefault("HEADER_TYPE","1"));
					if(iChannel.PortInfo.Transport == DeviceCatalog.TransportKind.BluetoothMS && atSession.ConfigSource.GetStringOrDefault("HEADER_TYPE_BT","") != "")
					{
						headerType = (ModemFileSystem.ModemFile.HeaderType)int.Parse(atSession.ConfigSource.GetStringOrDefault("HEADER_TYPE_BT","1"));
					}

					waitRep = int.Parse(atSession.ConfigSource.GetStringOrDefault("FSCD_TO","2000"));
					// The pause in milliseconds between packets when UploadPackets does not wait
					// for an ack.
					int waitTime = int.Parse(atSession.ConfigSource.GetStringOrDefault("FSFW_WAIT","500"));
					cmd = atSession.ConfigSource.GetStringOrDefault("FSCD_CMD","AT+FSCD=\"{folder}\"");
					cmd = cmd.Replace("{folder}",this.FullPath);
					answer = ((AtChannel)iChannel).SendCommand(cmd,waitRep);
					// Only an exact "OK" reply proceeds; any other reply skips the upload and
					// returns null without sleeping.
					if(answer == "OK")
					{
						waitRep = int.Parse(atSession.ConfigSource.GetStringOrDefault("FSFW_TO","2000"));
						// "photo" with "jpg" gives "photo.jpg"; an empty extension leaves "photo".
						string fname = iExtension.Length > 0 ? iName + "." + iExtension : iName;
	
						string width = "";
						string height = "";
						// iInput may be replaced by the resized stream, so the announced length
						// and the returned item's size describe the data actually sent. For
						// non-image data the Bitmap constructor throws, and width and height stay
						// empty.
						try
						{
							iInput = this.ResizeImage(iInput,iExtension);
							iInput.Position = 0;
							System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(iInput);
							width = bmp.Width.ToString(); height = bmp.Height.ToString();
						}
						catch{}

						iInput.Position = 0;
						int fsize = (int)iInput.Length;
						// The D600 command sends type "0" rather than a looked-up index. The
						// {width} and {height} replacements only have an effect when the
						// configured template contains those placeholders, which neither default
						// template does.
						if(headerType == ModemFileSystem.ModemFile.HeaderType.D600)
						{
							cmd = atSession.ConfigSource.GetStringOrDefault("FSFW_CMD","AT+FSFW=-1,\"{name}\",{type},\"\",{len}");
							cmd = cmd.Replace("{name}",fname);
							cmd = cmd.Replace("{type}","0");//Unknown
							cmd = cmd.Replace("{len}",fsize.ToString());
							cmd = cmd.Replace("{width}",width);//image
							cmd = cmd.Replace("{height}",height);//image
						}
						else
						{
							// With the default template, a 5120-byte "photo.jpg" becomes
							// AT+FSFW=-1,"photo.jpg",<index>,"",5120,"","","",,,, where the index
							// comes from FindIndexByExtension.
							cmd = atSession.ConfigSource.GetStringOrDefault("FSFW_CMD","AT+FSFW=-1,\"{name}\",{type},\"\",{len},\"\",\"\",\"\",,,,");
							cmd = cmd.Replace("{name}",fname);
							cmd = cmd.Replace("{type}",atSession.FindIndexByExtension(iExtension).ToString());
							cmd = cmd.Replace("{len}",fsize.ToString());
							cmd = cmd.Replace("{width}",width);//image
							cmd = cmd.Replace("{height}",height);//image
						}
						answer = ((AtChannel)iChannel).SendCommand(cmd,waitRep);
						string pattern = atSession.ConfigSource.GetStringOrDefault("FSFW_REP","##>");
						Regex r = new Regex(pattern);
						Match m = r.Match(answer);
						bool writingok = false;
						// A reply that does not match the prompt means no data is sent and
						// writingok stays false.
						if(m.Success)
						{
							if(headerType == ModemFileSystem.ModemFile.HeaderType.D600)
							{
								writingok = this.UploadD600(iChannel, iInput, waitRep);
							}
							else
							{
								writingok = this.UploadPackets(iChannel, iInput, waitRep, waitTime);
							}
						}

						// Waits 500 ms and reads one reply. If it parses as an error, the upload
						// counts as failed: the FSFR_END marker is sent, and replies are drained
						// until an empty one arrives or a read throws. A 2-second pause follows.
						// Exceptions anywhere in this block are swallowed, so writingok keeps its
						// earlier value.
						int errorcode = 0;
						try
						{
							System.Threading.Thread.Sleep(500);
							string res1 = ((AtChannel)iChannel).ReadNonNullReply(2000);
							if(((AtChannel)iChannel).TryParseError(res1, out errorcode))
							{
								writingok = false;
								System.Diagnostics.Trace.WriteLine("Error : " + errorcode.ToString());
								try
								{
									string endstr = atSession.ConfigSource.GetStringOrDefault("FSFR_END","#END>");
									endstr = endstr + "\r\n";
									((AtChannel)iChannel).WriteData(endstr);

									string res2;
									do
									{
										System.Threading.Thread.Sleep(500);
										res2 = ((AtChannel)iChannel).ReadNonNullReply(2000);
									}
									while(res2 != "");
								}
								catch{}
								System.Threading.Thread.Sleep(2000);
							}
						}
						catch(Exception){}
						if(writingok == false)
							System.Diagnostics.Trace.WriteLine("Upload " + fname + " failed.");
						else
						{
							System.Diagnostics.Trace.WriteLine("Upload " + fname + " completed." );
							// The new item gets id 0 and is not added to this folder's files list;
							// the next Reload rebuilds that list from the device.
							res = new ModemFileSystem.ModemFile(atSession,this,fname,(int)iInput.Length,0);
						}
						// A fixed 3-second pause after every attempt that got past +FSCD, whether
						// it succeeded or not.
						System.Threading.Thread.Sleep(3000);
					}
					return res;
				}
			}

			/// <summary>
			/// Clears both lists and rebuilds them. Subfolders come from +FSDI on FullPath, and
			/// each one is built with this folder as parent but is not itself reloaded. Files then
			/// come from LoadFiles, which takes the same lock again; that works because C# locks
			/// are re-entrant on the same thread.
			/// </summary>
			public void Reload(Channel iChannel)
			{
				files.Clear();
				subFolders.Clear();
			
				int waitRep;
				string cmd, answer,pattern;
				Regex r;
				Match m;
				lock(iChannel.SyncRoot)
				{
					iChannel.ReportProgress(-1,-1);
					waitRep = int.Parse(atSession.ConfigSource.GetStringOrDefault("FSDI_TO","2000"));
					cmd = atSession.ConfigSource.GetStringOrDefault("FSDI_CMD","AT+FSDI=\"{folder}\"");
					cmd = cmd.Replace("{folder}",this.FullPath);
					answer = ((AtChannel)iChannel).SendCommand(cmd,waitRep);

					pattern = atSession.ConfigSource.GetStringOrDefault("FSDI_REP","^\\+FSDI:(?<id>\\d+),\"?(?<name1>[^\",]*)\"?,(\\d+),(\\d+),\"?(?<name2>[^\",]*)\"?");
					r = new Regex(pattern);
					m = r.Match(answer);
					while(m.Success)
					{
						// Aborting throws with subFolders partly filled and files still empty.
						if(iChannel.Aborting)
							throw new GsmOtherException();

						string name=null;
						name = m.Groups["name1"].Value;	
						subFolders.Add(new ModemFileSystem.Folder(atSession,this,settings,name));
						answer = ((AtChannel)iChannel).ReadNonNullReply(waitRep);
						m = r.Match(answer);
					}
					this.LoadFiles(iChannel);
				}
			}

			/// <summary>
			/// Changes into this folder and deletes the file by its name plus extension. A non-"OK"
			/// reply to either command throws GsmErrorException with EDELETE. The files list is
			/// left unchanged.
			/// </summary>
			public void DeleteFile(Channel iChannel, ModemFileSystem.ModemFile iFile)
			{
				lock(iChannel.SyncRoot)
				{
					string cmd, answer;
					cmd = atSession.ConfigSource.GetStringOrDefault("FSCD_CMD","AT+FSCD=\"{folder}\"");
					cmd = cmd.Replace("{folder}",this.FullPath);
					answer = ((AtChannel)iChannel).SendCommand(cmd,int.Parse(atSession.ConfigSource.GetStringOrDefault("FSCD_TO","2000")));
					if(answer == "OK")
					{
						cmd = atSession.ConfigSource.GetStringOrDefault("FSFE_CMD","AT+FSFE=0,\"{name}\"");
						cmd = cmd.Replace("{name}",iFile.Extension.Length > 0 ? iFile.Name + "." + iFile.Extension : iFile.Name);
						answer = ((AtChannel)iChannel).SendCommand(cmd,int.Parse(atSession.ConfigSource.GetStringOrDefault("FSFE_TO","2000")));
						if(answer != "OK")
							throw new GsmErrorException(FileErrorCode.EDELETE,"");
					}
					else
						throw new GsmErrorException(FileErrorCode.EDELETE,"");
				}
			}

			/// <summary>
			/// Appends to files without clearing it first. Reload clears the list beforehand, but a
			/// direct call adds duplicates of the entries already present.
			/// </summary>
			public void LoadFiles(Channel iChannel)
			{
				int waitRep;
				string cmd, answer,pattern;

				Regex r;
				Match m;
				lock(iChannel.SyncRoot)
				{
					waitRep = int.Parse(atSession.ConfigSource.GetStringOrDefault("FSDL_TO","2000"));
					cmd = atSession.ConfigSource.GetStringOrDefault("FSDL_CMD","AT+FSDL=\"{folder}\"");
					cmd = cmd.Replace("{folder}",this.FullPath);
					answer = ((AtChannel)iChannel).SendCommand(cmd,waitRep);
					
					// The default groups are id, name1 (the full name with extension), size and
					// datetime. For example, '+FSDL:3,"pic.jpg",...' with size 2048 becomes a
					// ModemFile with id 3, size 2048, Name "pic" and Extension "jpg".
					pattern = atSession.ConfigSource.GetStringOrDefault("FSDL_REP","^\\+FSDL:(?<id>\\d+),\"(?<name1>.*)\",(\\d+),\"(?<name2>.*)\",(\\d+),(\\d+),(?<size>\\d+),(\\d+),\"?(?<datetime>[^\",]*)\"?");
					r = new Regex(pattern);
					m = r.Match(answer);
					while(m.Success)
					{
						if(iChannel.Aborting)
                            throw new GsmOtherException();

						string fnEx, sz,sId;
						sId = m.Groups["id"].Value;
						fnEx = m.Groups["name1"].Value;//getName
						sz = m.Groups["size"].Value;
						files.Add(new ModemFileSystem.ModemFile(atSession,this,fnEx,sz==null?-1:int.Parse(sz),sId==null?-1:int.Parse(sId)));
						// A line containing "#OK#" is answered with FSDL_ACK before the next line
						// is read.
						if(answer.IndexOf("#OK#") != -1)
						{
							((AtChannel)iChannel).WriteData(atSession.ConfigSource.GetStringOrDefault("FSDL_ACK","##>\r\n"));
						}
						try
						{
							answer = ((AtChannel)iChannel).ReadNonNullReply(waitRep);
						}
						catch
						{
							// A failed read is treated as "OK", which the default pattern does not
							// match, so the listing ends quietly.
							answer = "OK";
						}
						m = r.Match(answer);
					}
				}
			}

			/// <summary>
			/// Sends the stream in chunks of PacketSize bytes. Each chunk is framed as FSFW_BEGIN,
			/// a 12-byte header, the payload, then FSFW_END plus CRLF. Returns true only when every
			/// byte was sent without an abort; on abort it sends the FSFR_END marker.
			/// </summary>
			private bool UploadPackets(Channel iChannel, Stream iInput, int timeout, int timeoutpacket)
			{
				bool rt = false;
				int packetcounter = 0;
				int readb = 0;
				int pktsize = this.atSession.PacketSize;
				// Header layout: bytes 0-1 hold the payload length, low byte first. Bytes 3-4 hold
				// the packet index, high byte first. Bytes 8-11 hold the CRC32, low byte first.
				// Bytes 2 and 5-7 stay zero.
				int bufferheadersize = 12;
				int totalSize = (int)iInput.Length;
				bool waitack = atSession.WaitAck;
		
				//Header pour l'écriture
				byte[] headerStart = Encoding.Default.GetBytes(atSession.ConfigSource.GetStringOrDefault("FSFW_BEGIN","+FSFW:"));
				byte[] headerEnd = Encoding.Default.GetBytes(atSession.ConfigSource.GetStringOrDefault("FSFW_END","#OK#")+"\r\n");

				System.Threading.Thread.Sleep(atSession.ConfigSource.GetIntOrDefault("FSFW_STARTWAIT",1500));
				//boucle d'envoi des packets
				while(readb < totalSize && !iChannel.Aborting)
				{
					int toRead;
					// A 2500-byte file with PacketSize 1024 goes out as chunks of 1024, 1024 and
					// 452 bytes.
					if(readb + pktsize > totalSize)
					{
						toRead = totalSize - readb;
					}
					else 
						toRead = pktsize;
			
					// A PacketSize of zero or less makes toRead non-positive and ends the loop, so
					// the result is false unless the stream is empty.
					if(toRead > 0)
					{
						byte[] buffer = new byte[toRead];
						int read = iInput.Read(buffer,0,toRead);
						Trace.WriteLine("ToRead:" + toRead.ToString() + "  Read:" + read.ToString());
						uint crc = CalculateCrc32(buffer, read, 0xFFFFFFFF);
						Trace.WriteLine("Crc:" + crc.ToString());
						byte[] buffHeader = new byte[bufferheadersize];
						//Datas Length
						buffHeader[0] = (byte)(read % 256);
						buffHeader[1] = (byte)(read / 256);
						//Packet index
						buffHeader[3] = (byte)(packetcounter / 256);
						buffHeader[4] = (byte)(packetcounter % 256);
						//byte[5,6,7] is unknown(reserved?)
						//CRC => 4 bytes
						buffHeader[8] = (byte)(GetLowWord(crc) % 256);
						buffHeader[9] = (byte)(GetLowWord(crc) / 256);
						buffHeader[10] = (byte)(GetHighWord(crc) % 256);
						buffHeader[11] = (byte)(GetHighWord(crc) / 256);

								
						Trace.WriteLine("Send datas...");
						byte[] allPacket = new byte[buffHeader.Length + read + headerStart.Length+ headerEnd.Length];
						int dest = 0;
						System.Buffer.BlockCopy(headerStart,0,allPacket,0,headerStart.Length);
						dest+=headerStart.Length;
						System.Buffer.BlockCopy(buffHeader,0,allPacket,dest,buffHeader.Length);
						dest+=buffHeader.Length;
						System.Buffer.BlockCopy(buffer,0,allPacket,dest,read);
						dest+=read;
						System.Buffer.BlockCopy(headerEnd,0,allPacket,dest,headerEnd.Length);
						dest+=headerEnd.Length;
						((AtChannel)iChannel).WriteAll(allPacket);
						
						readb+=read;
						Trace.WriteLine("Sent : " + readb.ToString()+"/"+totalSize.ToString());
						iChannel.ReportProgress(readb,totalSize);

						// Waits for a prompt only when PacketSize is 1024 or 128 and WaitAck is
						// set, or when FORCE_WAIT_ACK is on; otherwise it just sleeps
						// timeoutpacket ms. A reply that does not match FSFW_REP stops the
						// transfer, which leaves it incomplete.
						if( ((pktsize == 1024 || pktsize == 128) && waitack != false) || this.settings.GetBoolOrDefault("FORCE_WAIT_ACK",false) )
						{
							string waitRep2 =	((AtChannel)iChannel).ReadNonNullReply(timeout);
						
							string pattern = atSession.ConfigSource.GetStringOrDefault("FSFW_REP","##>");

							Regex r = new Regex(pattern);
							if(!r.Match(waitRep2).Success)
								break;
							packetcounter += 1;
						}
						else
						{
							System.Threading.Thread.Sleep(timeoutpacket);
							packetcounter += 1;
						}
					}
					else
					{
						Trace.WriteLine("ToRead:" + toRead.ToString() + " is null");
						break;
					}
				}
				if(readb == totalSize)//Check transfert OK
					rt = true;

				if(iChannel.Aborting)
				{
					rt = false;
					string endstr = atSession.ConfigSource.GetStringOrDefault("FSFR_END","#END>");
					endstr = endstr + "\r\n";
					((AtChannel)iChannel).WriteData(endstr);
				}
				return rt;
			}			

			/// <summary>
			/// The D600 upload: each chunk is preceded by its CRC32 written in decimal plus a
			/// comma, and has no trailer. The chunk size is PacketSize plus FSFW_TOREAD_OFFSET, so
			/// the default of -11 with PacketSize 1024 sends 1013 payload bytes. A CRC of 305419896
			/// prefixes "305419896,".
			/// </summary>
			private bool UploadD600(Channel iChannel, Stream iInput, int timeout)
			{
				bool rt = false;
				int readb = 0;
				int pktsize = atSession.PacketSize;
				int offsetToRead = atSession.ConfigSource.GetIntOrDefault("FSFW_TOREAD_OFFSET", -11);
				int totalSize = (int)iInput.Length;
				while(readb < totalSize && !iChannel.Aborting)
				{
					int toRead;
					toRead = pktsize + offsetToRead;
					if(readb + toRead > totalSize)
					{
						toRead = totalSize - readb;
					} 
			
					if(toRead > 0)
					{
						byte[] buffer = new byte[toRead];
						int read = iInput.Read(buffer,0,toRead);
						uint crc = CalculateCrc32(buffer, read, 0xFFFFFFFF);
						string bufferheader = String.Format("{0},",crc);
						byte[] allPacket = new byte[read + bufferheader.Length];
						for(int i=0;i<bufferheader.Length;i++)
						{
							// The prefix is only decimal digits and a comma, so casting each char
							// to a byte keeps it intact.
							allPacket[i] = (byte)bufferheader[i];
						}
						System.Array.Copy(buffer,0,allPacket,bufferheader.Length,read);
						((AtChannel)iChannel).WriteBlock(allPacket,0,allPacket.Length);

						readb+=read;
						Trace.WriteLine("Sent : " + readb.ToString()+"/"+totalSize.ToString());
						iChannel.ReportProgress(readb,totalSize);
						// The ack here depends on WaitAck alone, with no packet-size condition.
						if(this.atSession.WaitAck)
						{
							string waitRep2 =	((AtChannel)iChannel).ReadNonNullReply(timeout);
						
							string pattern = atSession.ConfigSource.GetStringOrDefault("FSFW_REP","##>");

							Regex r = new Regex(pattern);
							if(!r.Match(waitRep2).Success)
								break;
						}
					}
					else
					{
						Trace.WriteLine("ToRead:" + toRead.ToString() + " is null");
						break;
					}
				}
				if(readb == totalSize)
					rt = true;

				if(iChannel.Aborting)
				{
					rt = false;
					((AtChannel)iChannel).WriteData(atSession.ConfigSource.GetStringOrDefault("FSFR_END","#END>")+"\r\n");
				}
				return rt;
			}			

		}
				
		/// <summary>
		/// An entry from a +FSDL listing. fileName keeps the full name with its extension; Name and
		/// Extension split it, so "pic.jpg" gives "pic" and "jpg". Id is the parent's FullPath plus
		/// "/" plus the full name, for example "/Pictures/pic.jpg".
		/// </summary>
		protected class ModemFile : FileBase, IFileItem
		{
			protected string fileName;
			protected int fileSize;
			protected int fileId;
			protected ModemFileSystem.Folder parentFolder;
			protected SyncAtHandler atSession;

			public ModemFile(SyncAtHandler syncat,ModemFileSystem.Folder iFolder, string iName, int iSize, int iId)
			{
				atSession = syncat;
				parentFolder = iFolder;
				fileName = iName;
				fileSize = iSize;
				fileId = iId;
			}
			
			public string Name
			{
				get
				{
					return Path.GetFileNameWithoutExtension(this.fileName);
				}
			}

			public string Extension
			{
				get
				{
					// GetExtension returns ".jpg", and removing the dots leaves "jpg"; a name
					// without an extension gives "".
					return Path.GetExtension(this.fileName).Replace(".","");
				}
			}

			public int Size
			{
				get
				{
					return this.fileSize;
				}
			}

			public string Id
			{
				get
				{
					return this.parentFolder.FullPath + "/" + this.fileName;
				}
			}

			public string IdFile
			{
				get
				{
					// The numeric id from the listing, as text; Download puts it into the +FSFR
					// command.
					return this.fileId.ToString();
				}
			}

			public int CheckSum
			{
				get
				{
					return 0;
				}
			}

			public bool CanDelete
			{
				get
				{
					return true;
				}
			}

			public bool CanRead
			{
				get
				{
					return true;
				}
			}

			/// <summary>
			/// Delegates to the parent folder, which sends the device commands.
			/// </summary>
			public void Delete(Channel iChannel)
			{
				parentFolder.DeleteFile(iChannel,this);
			}

			/// <summary>
			/// Collects one framed packet and returns its payload. It returns null on timeout, when
			/// the packet would overflow the buffer, when the length is negative, or when more
			/// bytes arrived than the computed packet size. The first read asks for just the header
			/// (24 bytes, or 39 for D600). Later reads take up to 4096 bytes, capped so that they
			/// never pass the packet end. The deadline is itimeout ms from the start, with values
			/// below 1 replaced by 2000.
			/// </summary>
			private byte[] ReadPacket(Channel iChannel, int itimeout, HeaderType headerType, out bool mustAck)
			{
				int reallenght_offset = 18;
				byte[] tmpbuff = new byte[0x00004000];
				int headerSize = 24;
				byte[] datastoreturn = null;
				int current_datalen = 0;
				bool dataokfound = false;
				bool readheader = true;
				int minsize = 0x00004000;
				int datalen = 0x00004000;

				if(itimeout < 1)
					itimeout = 2000;

				// Set before any read, so every call reports true; Download relies on this to send
				// its final ack.
				mustAck = true;

				//Utilisé pour détecter la fin de l'écriture dans le buffer
				long starttickcount =  Environment.TickCount + itimeout;
				if(headerType == HeaderType.D600)
					headerSize = 39;
				while(!dataokfound && (starttickcount > Environment.TickCount))
				{
					int torcv = readheader?headerSize:4096;

					if(current_datalen + torcv > minsize)
						torcv = minsize-current_datalen;

					long tmp = starttickcount - Environment.TickCount;
					Trace.WriteLine("Timeout:" + tmp.ToString());
					byte[] recvbuff = ((AtChannel)iChannel).ReadBytes(torcv,0);
					if(recvbuff.Length > 0)
					{
						if(current_datalen + recvbuff.Length > tmpbuff.Length)
							return null;
						System.Array.Copy(recvbuff,0,tmpbuff,current_datalen,recvbuff.Length);
						
						if(current_datalen + recvbuff.Length >= headerSize)
						{
							if(readheader)
							{
								readheader = false;
								
								// Default framing: bytes 6-7 give the payload length, low byte
								// first, and the payload starts at offset 18. With byte 6 at 0x00
								// and byte 7 at 0x04, datalen is 1024 and the packet spans
								// 1024+18+6 = 1048 bytes.
								datalen = tmpbuff[6]+tmpbuff[7]*256;
								if(headerType == HeaderType.D600)
								{
									int indexOfFirst = -1;
									int nbCommas = 0;
									//Devine the separate header to know the 
									//Reallengh_offset
									for(int i=0;i<headerSize;i++)
									{
										if(tmpbuff[i]==',')
										{
											if(indexOfFirst==-1)
												indexOfFirst = i;
											nbCommas++;
										}
										if(nbCommas==3)
										{
											reallenght_offset=i+1;
											break;
										}
									}
									// The D600 length is read as decimal text from the up to six
									// bytes before the first comma, with spaces skipped. For
									// example, "  1000," gives 1000.
									if(indexOfFirst != -1 && indexOfFirst > 6)
									{
										StringBuilder sb = new StringBuilder(8);
										for(int i=indexOfFirst-6;i<indexOfFirst;i++)
										{
											if(tmpbuff[i]==' ')
												continue;
											else
												sb.Append((char)tmpbuff[i]);
										}
										if(sb.Length>0)
											datalen = int.Parse(sb.ToString());
									}
								}

								minsize = datalen + reallenght_offset + 6;
								// A packet smaller than the bytes already received means the
								// framing was misread, so the read is abandoned.
								if(datalen < 0 || minsize < current_datalen + recvbuff.Length)
									return null;
								if(minsize > tmpbuff.Length)
									System.Array.Resize(ref tmpbuff, minsize);
								Trace.WriteLine("Max datas length:" + datalen.ToString());
								Trace.WriteLine("Header length:" + reallenght_offset.ToString());
								Trace.WriteLine("Packet length:" + minsize.ToString());

							}
						}
						current_datalen+= recvbuff.Length;
						Trace.WriteLine("Datas length="+current_datalen.ToString());
						// Only an exact fill to minsize completes the packet; the bytes from
						// offset reallenght_offset, datalen long, are returned.
						if(current_datalen > 0 && current_datalen == minsize)
						{
							datastoreturn = new byte[datalen];
							System.Array.Copy(tmpbuff,reallenght_offset,datastoreturn,0,datalen);
							dataokfound = true;
						}
				
					}
				}
				return datastoreturn;
			}
			

			/// <summary>
			/// Changes into the parent folder and requests the file with +FSFR. Data is read only
			/// if the reply matches and its msg group is "#OK#". A first ack starts the transfer;
			/// packets are then written to oOutput until Size bytes have arrived. Any refused step
			/// throws UnknownException with EREAD. A short transfer throws DeviceNotFoundException,
			/// and an abort throws GsmOtherException after the end marker is sent.
			/// </summary>
			public void Download(Channel iChannel, Stream oOutput)
			{
				lock(iChannel.SyncRoot)
				{
					int waitRep;
					string cmd, answer;
					cmd = this.atSession.ConfigSource.GetStringOrDefault("FSCD_CMD","AT+FSCD=\"{folder}\"");
					cmd = cmd.Replace("{folder}",this.parentFolder.FullPath);
					waitRep = int.Parse(this.atSession.ConfigSource.GetStringOrDefault("FSCD_TO","2000"));
					answer = ((AtChannel)iChannel).SendCommand(cmd,waitRep);
					if(answer == "OK")
					{
						waitRep = int.Parse(this.atSession.ConfigSource.GetStringOrDefault("FSFR_TO","2000"));
						cmd = this.atSession.ConfigSource.GetStringOrDefault("FSFR_CMD","AT+FSFR={id},\"{name}\"");
						cmd = cmd.Replace("{id}",IdFile);
						cmd = cmd.Replace("{name}",this.fileName);
						
						answer = ((AtChannel)iChannel).SendCommand(cmd,waitRep);
						string pattern = this.atSession.ConfigSource.GetStringOrDefault("FSFR_REP","^\\+FSFR:(?<id>\\d+),\"?(?<name1>[^\",]*)\"?,(\\d+),\"?(?<name2>[^\",]*)\"?,(\\d+),(?<size>\\d+),(\\d+),\"?(?<datetime>[^\",]*)\"?,\"?(?<str1>[^\",]*)\"?,\"?(?<str2>[^\",]*)\"?(?<msg>[^\",]*)");

						Regex r = new Regex(pattern);
						Match m = r.Match(answer);
						if(m.Success)
						{
							// Data follows only when the reply ends in "#OK#". Any other
							// successful match throws without reading.
							if(m.Groups["msg"].Value == "#OK#")
							{
								int acktimeout;
								string ackmsg;
								bool exit = true;
								bool stop = false;
								int countbytes = 0;
								acktimeout = int.Parse(this.atSession.ConfigSource.GetStringOrDefault("FSFR_ACKTO","2000"));
								HeaderType headerType= ModemFileSystem.ModemFile.HeaderType.Default;

								headerType = (ModemFileSystem.ModemFile.HeaderType)int.Parse(atSession.ConfigSource.GetStringOrDefault("HEADER_TYPE","1"));
								if(iChannel.PortInfo.Transport == DeviceCatalog.TransportKind.BluetoothMS && atSession.ConfigSource.GetStringOrDefault("HEADER_TYPE_BT","") != "")
								{
									headerType = (ModemFileSystem.ModemFile.HeaderType)int.Parse(atSession.ConfigSource.GetStringOrDefault("HEADER_TYPE_BT","1"));
								}

								// An empty FSFR_ACK gets no CRLF, so every ack write then sends an
								// empty string.
								ackmsg = this.atSession.ConfigSource.GetStringOrDefault("FSFR_ACK","##>");
								if(ackmsg!="")
								{
									ackmsg+="\r\n";
								}
								// The same key is read on every transport; when it is absent, an
								// ack is sent after each packet.
								bool doTestAckWhileDownloading = this.atSession.ConfigSource.GetBoolOrDefault("FSFR_ACK_DURING_DOWNLOAD_BT", true);
								if((iChannel.PortInfo.Transport == DeviceCatalog.TransportKind.BluetoothMS) && atSession.ConfigSource.GetStringOrDefault("FSFR_ACK_DURING_DOWNLOAD_BT","") != "")
								{
									doTestAckWhileDownloading = this.atSession.ConfigSource.GetBoolOrDefault("FSFR_ACK_DURING_DOWNLOAD_BT", false);
								}
								((AtChannel)iChannel).WriteData(ackmsg);
								do
								{
									try 
									{
										byte[] datas = this.ReadPacket(iChannel, acktimeout, headerType, out exit);

										if(datas != null && datas.Length > 0)
										{
											countbytes+=datas.Length;
											Trace.WriteLine("Received:" + countbytes.ToString()+ " / " + this.Size.ToString());
											oOutput.Write(datas,0,datas.Length);
											iChannel.ReportProgress(countbytes,this.Size);
											stop = iChannel.Aborting;
											// No ack follows the packet that completes Size. With
											// Size 3000 and packets of 1024, 1024 and 952 bytes,
											// acks go out after the first two only, and the final
											// ack is sent after the loop.
											if(!stop && countbytes < this.Size)
											{
												if(doTestAckWhileDownloading)
												{
													((AtChannel)iChannel).WriteData(ackmsg);
													System.Threading.Thread.Sleep(50);
												}
											}
										}
										else
										{
											// A null or empty packet ends the loop short of Size,
											// which leads to the DeviceNotFoundException below.
											break;
										}
									}
									catch (GsmOtherException)
									{
										stop = true;
									}
									
									// Resets the channel and sends the FSFR_END marker before
									// throwing; the throw sits outside the try, so it leaves
									// Download.
									if(stop)
									{
										//Notify we wish to stop
										iChannel.Reset();
										((AtChannel)iChannel).Query(this.atSession.ConfigSource.GetStringOrDefault("FSFR_END","#END>"));
										System.Threading.Thread.Sleep(1000);
										throw new GsmOtherException();
									}

								}while(countbytes < this.Size && !stop);
	
								if(countbytes >=this.Size && !stop)
								{
									// exit comes from ReadPacket and is always true, so the final
									// ack goes out as a command and a 2-second pause follows.
									if(exit)
									{
										answer = ((AtChannel)iChannel).SendCommand(ackmsg,waitRep);
										if(answer == "OK")
											Trace.WriteLine("Download completed");
										System.Threading.Thread.Sleep(2000);
									}
									else
										Trace.WriteLine("Download completed");
								}
								else
								{
									Trace.WriteLine("Download aborted");
									throw new DeviceNotFoundException("Samsung");
								}
							}
							else
								throw new global::App.Obex2.UnknownException(FileErrorCode.EREAD,"");
						}
						else
							throw new global::App.Obex2.UnknownException(FileErrorCode.EREAD,"");
					}
					else
						throw new global::App.Obex2.UnknownException(FileErrorCode.EREAD,"");

				}
			}
			/// <summary>
			/// The values match the numbers in HEADER_TYPE and HEADER_TYPE_BT. D600 selects
			/// CRC-text framing for uploads and the 39-byte, comma-delimited header for downloads.
			/// </summary>
			public enum HeaderType
			{
				Default = 1,D600 =2
			}
		}
	}
}
