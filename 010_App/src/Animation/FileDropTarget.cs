using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Text;
namespace Animation
{
	#region ComDrop handler

	#region Wrapper Class

	/// <summary>
	/// Provides implementation for IDropTargetHandler for drop notifications.
	/// </summary>
	public class FileDropTarget : ShellDragNative.IDropTargetHandler
	{
		private const int DVASPECT_CONTENT = 1;
		private const int TYMED_HGLOBAL = 1;
		private const int TYMED_FILE = 2;
		private const int TYMED_ISTREAM = 4;
		private const int TYMED_ISTORAGE = 8;
		private const int CF_HDROP = 15;
		private const int E_FAIL = unchecked((int)0x80004005);
		private const uint FILE_ATTRIBUTE_DIRECTORY = 0x10;

		private IFileDropTarget	owner;	//owner of this proxy class

		private	DragDropEffects		dropEffect;

		//Strong typed events
		private	StorageDroppedHandler	storageDrop;
		private	StreamDroppedHandler	streamDrop;
		private	FilenameDroppedHandler filenameDrop;

		private	SmartDragEnterHandler	onDragEnter;
		private	SmartDragOverHandler	onDragOver;
		private	SmartDragLeaveHandler	onDragLeave;


		#region Events declaration
		/// <summary>
		/// Event notification for an Storage dropped event.
		/// </summary>
		public event StorageDroppedHandler StorageDropped
		{ add {storageDrop += value;}remove {storageDrop -= value;} }
		/// <summary>
		/// Event notification for an Stream dropped event.
		/// </summary>
		public event StreamDroppedHandler StreamDropped
		{ add {streamDrop += value;}remove {streamDrop -= value;} }
		/// <summary>
		/// Event notification for an Filename dropped event.
		/// </summary>
		public event FilenameDroppedHandler FilenameDropped
		{ add {filenameDrop += value;}remove {filenameDrop -= value;} }

		/// <summary>
		/// Event notification for a drag entering the target.	
		/// </summary>
		public event SmartDragEnterHandler OnDragEnter
		{ add{ onDragEnter += value; } remove{ onDragEnter -= value; } }

		/// <summary>
		/// Event notification for a drag moving over the target.	
		/// </summary>
		public event SmartDragOverHandler OnDragOver
		{ add{ onDragOver += value; } remove{ onDragOver -= value; } }

		/// <summary>
		/// Event notification for a drag leaving the target.	
		/// </summary>
		public event SmartDragLeaveHandler OnDragLeave
		{ add{ onDragLeave += value; } remove{ onDragLeave -= value; } }
		#endregion Events declaration

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner">Object that represents the parent class.</param>
		public FileDropTarget( IFileDropTarget owner )
		{
			this.owner = owner;
			dropEffect = DragDropEffects.None;
		}

		#region Helper Functions

		/// <summary>
		/// Reads the CF_HDROP list of plain file paths. Returns null when the drop holds no files;
		/// callers that index the first entry must allow for that.
		/// </summary>
		private string[] GetDropFileNames( ShellDragNative.IDataObject dataObject )
		{
			ShellDragNative.StgMedium	medium = new ShellDragNative.StgMedium();
			ShellDragNative.FormatEtc	format = new ShellDragNative.FormatEtc();

			format.cfFormat 	= CF_HDROP;
			format.dwAspect 	= DVASPECT_CONTENT;
			format.lindex		= -1;
			format.ptd			= (IntPtr)0;
			format.tymed		= (TYMED_HGLOBAL|TYMED_FILE|TYMED_ISTREAM|TYMED_ISTORAGE);

			dataObject.GetData(format, medium);
			string[] dropfiles = null;
			// The HGLOBAL returned for CF_HDROP is locked so DragQueryFile can read it, and it is
			// unlocked before returning.
			IntPtr hdrop = ShellDragNative.GlobalLock(new HandleRef(null,medium.unionmember));

			//need to get file count
			uint filecount = ShellDragNative.DragQueryFile(hdrop, 0xffffffff, null,0);
			if (filecount>0)
			{
				dropfiles = new string[filecount];
				for (uint i = 0; i < filecount; i++)
				{
					// With a null buffer DragQueryFile returns the path length in characters,
					// excluding the terminator.
					uint pathLength = ShellDragNative.DragQueryFile(hdrop, i, null, 0);
					if (pathLength>0)
					{
						// Two bytes per UTF-16 character plus room for the terminator; a
						// 10-character path needs 22 bytes.
						byte[] tmp = new byte[(pathLength+1)*2];
						if (tmp != null)
						{
							// The buffer size is given in characters including the terminator, and
							// the return value is the count of characters copied.
							pathLength = ShellDragNative.DragQueryFile(hdrop, i, tmp, (int)pathLength+1);
							UnicodeEncoding unicode = new UnicodeEncoding();
							// Only the copied characters are decoded, so the trailing null is left
							// out of the string.
							dropfiles[i] = unicode.GetString(tmp, 0, (int)pathLength*2);
						}
					}
				}
			}

			ShellDragNative.GlobalUnlock(new HandleRef(null, medium.unionmember));
			return dropfiles;
		} //GetDropFileNames

		/// <summary>
		/// Reads the file group descriptor, preferring the Unicode format and falling back to ANSI.
		/// Returns an empty array, never null, when neither format is offered or parsing throws.
		/// </summary>
		private ShellDragNative.FileDescriptor[] GetFileDescriptors(ShellDragNative.IDataObject dataObject)
		{
			int		hr;
			System.Type	filedescriptorType;
			ShellDragNative.StgMedium	medium = new ShellDragNative.StgMedium();
			//try accessing unicode data
			ShellDragNative.FormatEtc	format1 = new ShellDragNative.FormatEtc();
			// Unicode descriptors are asked for first because they carry wide file names; the ANSI
			// request only runs if this one fails.
			format1.cfFormat	= (ushort)ShellDragNative.ClipboardFormat.CFSTR_FILEDESCRIPTORW.Id;
			format1.dwAspect	= DVASPECT_CONTENT;
			format1.lindex		= -1;
			format1.ptd			= (IntPtr)0;
			format1.tymed		= TYMED_HGLOBAL;
			hr = dataObject.GetData(format1, medium);
			if (ShellDragNative.Succeeded(hr))
			{
				filedescriptorType = typeof(ShellDragNative.FileDescriptorW);
			}
			else
			{//try Ascii retrieval
				ShellDragNative.FormatEtc	format2 = new ShellDragNative.FormatEtc();
				format2.cfFormat	= (ushort)ShellDragNative.ClipboardFormat.CFSTR_FILEDESCRIPTORA.Id;
				format2.dwAspect	= DVASPECT_CONTENT;
				format2.lindex		= -1;
				format2.ptd			= (IntPtr)0;
				format2.tymed		= TYMED_HGLOBAL;
				hr = dataObject.GetData(format2, medium);
				if ( ShellDragNative.Succeeded(hr) )
				{
					filedescriptorType = typeof(ShellDragNative.FileDescriptorA);
				}
				else
				{
					return new ShellDragNative.FileDescriptor[0];
				}
			}
			HandleRef	pdata = new HandleRef(null, medium.unionmember);

			IntPtr ptr = ShellDragNative.GlobalLock(pdata);
			ShellDragNative.FileDescriptor[] fileDescriptors;
			try 
			{

				// The block starts with the item count and is followed by one descriptor per item.
				ShellDragNative.FileGroupDescriptor fgd = (ShellDragNative.FileGroupDescriptor)Marshal.PtrToStructure(ptr, typeof(ShellDragNative.FileGroupDescriptor));
				fileDescriptors = new ShellDragNative.FileDescriptor[fgd.cItems];
				// Steps past the 4-byte count field, keeping the full pointer width.
				ptr = (IntPtr)((long)ptr + 4);
				for (int i = 0;i < fgd.cItems;i++)
				{
					// Both layouts are read at the same address, but only the one matching the
					// negotiated format is copied; the other is discarded.
					ShellDragNative.FileDescriptorA	fda = (ShellDragNative.FileDescriptorA)Marshal.PtrToStructure(ptr, typeof(ShellDragNative.FileDescriptorA));
					ShellDragNative.FileDescriptorW	fdw = (ShellDragNative.FileDescriptorW)Marshal.PtrToStructure(ptr, typeof(ShellDragNative.FileDescriptorW));
					fileDescriptors[i] = new ShellDragNative.FileDescriptor();
					if ( filedescriptorType == typeof(ShellDragNative.FileDescriptorW) )
					{
						fileDescriptors[i].dwFlags				= fdw.dwFlags;
						fileDescriptors[i].clsid				= fdw.clsid;
						fileDescriptors[i].sizel				= fdw.sizel;
						fileDescriptors[i].pointl				= fdw.pointl;
						fileDescriptors[i].dwFileAttributes		= fdw.dwFileAttributes;
						fileDescriptors[i].ftCreationTime		= fdw.ftCreationTime;
						fileDescriptors[i].ftLastAccessTime		= fdw.ftLastAccessTime;
						fileDescriptors[i].ftLastWriteTime		= fdw.ftLastWriteTime;
						fileDescriptors[i].nFileSizeHigh		= fdw.nFileSizeHigh;
						fileDescriptors[i].nFileSizeLow			= fdw.nFileSizeLow;
						fileDescriptors[i].cFileName			= fdw.cFileName;
					}
					else
					{
						fileDescriptors[i].dwFlags				= fda.dwFlags;
						fileDescriptors[i].clsid				= fda.clsid;
						fileDescriptors[i].sizel				= fda.sizel;
						fileDescriptors[i].pointl				= fda.pointl;
						fileDescriptors[i].dwFileAttributes		= fda.dwFileAttributes;
						fileDescriptors[i].ftCreationTime		= fda.ftCreationTime;
						fileDescriptors[i].ftLastAccessTime		= fda.ftLastAccessTime;
						fileDescriptors[i].ftLastWriteTime		= fda.ftLastWriteTime;
						fileDescriptors[i].nFileSizeHigh		= fda.nFileSizeHigh;
						fileDescriptors[i].nFileSizeLow			= fda.nFileSizeLow;
						fileDescriptors[i].cFileName			= fda.cFileName;
					}
					// The step is the size of the negotiated descriptor type, because ANSI and
					// Unicode records differ in length.
					ptr = (IntPtr)((long)ptr + Marshal.SizeOf(filedescriptorType));
				}

			}
			catch
			{
				fileDescriptors = new ShellDragNative.FileDescriptor[0];
			}
			// Unlock comes before release so the global memory is no longer in use when the medium
			// is freed.
			ShellDragNative.GlobalUnlock(pdata);
			ShellDragNative.ReleaseStgMedium(medium);
			return fileDescriptors;
		}

		/// <summary>
		/// Fetches the contents of each dropped non-folder item in order and stops at the first
		/// failure. Returns E_FAIL when the list is empty or holds only folders.
		/// </summary>
		private int GetFileContent( ShellDragNative.IDataObject dataObject, ShellDragNative.FileDescriptor[] files, DragDropEffects effects )
		{
			int hr = E_FAIL;
			ShellDragNative.StgMedium	medium = new ShellDragNative.StgMedium();
			if (files.Length > 0)
			{
				for(int cIndex = 0; cIndex < files.Length;cIndex++)
				{
					string filename = files[cIndex].cFileName;
					// Folder descriptors carry no content stream, so they are skipped, and hr
					// keeps its last value.
					if ((files[cIndex].dwFileAttributes & FILE_ATTRIBUTE_DIRECTORY) != FILE_ATTRIBUTE_DIRECTORY) //folders are skipped
					{
						hr = GetFileContent( dataObject, ShellDragNative.ClipboardFormat.CFSTR_FILECONTENTS, cIndex, filename, effects);
						if (ShellDragNative.Failed(hr))
							break;
					}
				}

				ShellDragNative.ReleaseStgMedium(medium);

			}
			return hr;
		}

		/// <summary>
		/// Fetches the content of a single item; lindex selects the item by its position in the
		/// descriptor array.
		/// </summary>
		private int GetFileContent( ShellDragNative.IDataObject pdata, DataFormats.Format cfFormat, int index, string filename, DragDropEffects effects )
		{
			int			hr;
			ShellDragNative.FormatEtc	format = new ShellDragNative.FormatEtc();
			ShellDragNative.StgMedium	medium = new ShellDragNative.StgMedium();

			format.cfFormat 	= (ushort)cfFormat.Id;
			format.dwAspect 	= DVASPECT_CONTENT;
			format.lindex		= index;
			format.tymed		= (TYMED_HGLOBAL|TYMED_ISTREAM|TYMED_ISTORAGE);

			hr = pdata.GetData(format, medium);
			if (ShellDragNative.Failed(hr))
				return hr;

			try
			{
				// Only stream and storage media raise events. HGLOBAL content is accepted but not
				// forwarded, so it still counts as success.
				switch(medium.tymed)
				{
					case TYMED_ISTREAM:
						// The wrapper is created from the medium's interface pointer before the
						// medium is released below, so handlers must finish with it inside the
						// event.
						RaiseStreamDropped(filename, (ShellDragNative.IDataStream)Marshal.GetTypedObjectForIUnknown(medium.unionmember, typeof(ShellDragNative.IDataStream)), effects);
						break;
					case TYMED_ISTORAGE:
						RaiseStorageDropped(filename, (ShellDragNative.IDataStorage)Marshal.GetTypedObjectForIUnknown(medium.unionmember, typeof(ShellDragNative.IDataStorage)), effects);
						break;
					case TYMED_HGLOBAL:
						break;
				}

			}
			catch
			{
				hr = E_FAIL;
			}
			// Runs whether or not a handler threw, so the medium is always released once GetData
			// has succeeded.
			ShellDragNative.ReleaseStgMedium(medium);
			return hr;
		} //GetFileContent

		#region Format Extensions...
		/// <summary>
		/// Only asks whether descriptors are offered, without transferring any data; either
		/// encoding counts.
		/// </summary>
		private bool QueryFileDescriptor(ShellDragNative.IDataObject dataObject)
		{
			int hr;
			ShellDragNative.FormatEtc	format = new ShellDragNative.FormatEtc();
			format.cfFormat	= (ushort)ShellDragNative.ClipboardFormat.CFSTR_FILEDESCRIPTORA.Id;
			format.dwAspect	= DVASPECT_CONTENT;
			format.lindex		= -1;
			format.ptd			= (IntPtr)0;
			format.tymed		= TYMED_HGLOBAL;
			hr = dataObject.QueryGetData(format);
			if (ShellDragNative.Succeeded(hr))
				return true;
			format.cfFormat	= (ushort)ShellDragNative.ClipboardFormat.CFSTR_FILEDESCRIPTORW.Id;
			hr = dataObject.QueryGetData(format);
			if (ShellDragNative.Succeeded(hr))
				return true;

			return false;
		}
		#endregion

		#endregion Helper Functions

		#region IDropTargetHandler

		/// <summary>
		/// Always returns S_OK. Rejection is signalled only through pdwEffect, which is None unless
		/// a recognised format is present.
		/// </summary>
		int ShellDragNative.IDropTargetHandler.DragEnter(object pDataObj,int grfKeyState, long pt, ref int pdwEffect)
		{
			try
			{

				dropEffect = DragDropEffects.None;
				// A managed DataObject means the drag started inside this process and is read
				// through the Windows Forms API; anything else is read as a raw COM data object.
				if (pDataObj.GetType() != typeof(DataObject))
				{
					if (QueryFileDescriptor((ShellDragNative.IDataObject)pDataObj ) || GetDropFileNames((ShellDragNative.IDataObject)pDataObj) != null)
					{
						ShellDragNative.IDataObject dataObject = (ShellDragNative.IDataObject)pDataObj;
						ShellDragNative.FileDescriptor[] fileDescriptors = GetFileDescriptors(dataObject);
						// When a descriptor query passed but no descriptors could be parsed, the
						// code falls back to plain file names.
						if (fileDescriptors==null || fileDescriptors.Length==0)
						{
							dropEffect = DragDropEffects.Copy;
							string[] filenames = GetDropFileNames(dataObject);
							if (onDragEnter != null)
								dropEffect = onDragEnter(owner, filenames);
							// Throws when no names came back; the catch below then sets the effect
							// to None.
							owner.DragEnter(filenames[0]);
						}
						else
						{
							// Only the first descriptor's name is reported on enter; every item is
							// handled at drop time.
							ShellDragNative.FileDescriptor fd = fileDescriptors[0];
							string[] filenames = new string[1];
							filenames[0] = fd.cFileName;
							dropEffect = DragDropEffects.Copy;
							if (onDragEnter != null)
								dropEffect = onDragEnter(owner,  filenames);
							owner.DragEnter(filenames[0]);
						}
					}
				}
				else
				{
					if (((IDataObject)pDataObj).GetDataPresent(DataFormats.FileDrop, false))
					{
						string[] dropFiles = (string[])((IDataObject)pDataObj).GetData(DataFormats.FileDrop);
						dropEffect = DragDropEffects.Copy;
						if (onDragEnter != null)
							dropEffect = onDragEnter(owner,dropFiles);
						owner.DragEnter(dropFiles[0]);
					}
				}
			}
			catch
			{
				dropEffect = DragDropEffects.None;
			}
			pdwEffect = (int)(dropEffect);
			return 0;
		}	//DragEnter

		int ShellDragNative.IDropTargetHandler.DragOver(int grfKeyState, long pt, ref int pdwEffect)
		{
			//	grfKeyState	Contains the current state of the modifier keys. This can be any combination of the following values: MK_ALT, MK_CONTROL, MK_LBUTTON, MK_MBUTTON, MK_RBUTTON, MK_SHIFT), indicating which of these keyboard modifiers are pressed.
			//	pt	The current pointer position within the drop target;
			//	pdwEffect VALUE	Meaning	
			//	DROPEFFECT_NONE	Drop target cannot accept the data.
			//	DROPEFFECT_COPY	Drop results in a copy. The original data is untouched by the drag source.
			//	DROPEFFECT_MOVE	Drag source should remove the data.
			//	DROPEFFECT_LINK	Drag source should create a link to the original data.
			//	DROPEFFECT_SCROLL	Indicates that a drop can occur at the current position, or pending some scrolling operation over a portion of the target.
			//  User defined response
			if (onDragOver != null)
				dropEffect = onDragOver(owner,(DragDropEffects)pdwEffect);
			// Without an onDragOver handler, the effect decided on enter is kept for the whole
			// drag.
			pdwEffect = (int)dropEffect;
			owner.DragOver();
			return 0;
		}

		int ShellDragNative.IDropTargetHandler.DragLeave()
		{
			dropEffect = DragDropEffects.None;
			if (onDragLeave  != null)
				onDragLeave(owner);
			owner.DragLeave();
			return 0;
		}

		/// <summary>
		/// The effect stored during enter and over is passed to the drop events, and the same value
		/// is reported back to the source.
		/// </summary>
		int ShellDragNative.IDropTargetHandler.Drop(object pDataObj,int grfKeyState,  long pt, ref int pdwEffect)
		{
			try
			{
				if (pDataObj.GetType() != typeof(DataObject))
				{
					int hr;
					ShellDragNative.IDataObject dataObject = (ShellDragNative.IDataObject)pDataObj;
					ShellDragNative.FileDescriptor[] fileDescriptors = GetFileDescriptors(dataObject);
					if (fileDescriptors != null && fileDescriptors.Length > 0)
					{
						// owner.DragDrop runs only if every file's content was fetched without
						// error.
						hr = GetFileContent((ShellDragNative.IDataObject)pDataObj, fileDescriptors, dropEffect);
						if (ShellDragNative.Succeeded(hr))
							owner.DragDrop();
					}
					else
					{
						string[] dropFiles = GetDropFileNames(dataObject);
						RaiseFilenameDropped(dropFiles, dropEffect);
						owner.DragDrop();
					}
				}
				else
				{
					if (((IDataObject)pDataObj).GetDataPresent(DataFormats.FileDrop, false))
					{
						string[] dropFiles = (string[])((IDataObject)pDataObj).GetData(DataFormats.FileDrop);
						RaiseFilenameDropped(dropFiles, dropEffect);
						owner.DragDrop();
						// This effect is set after the events have fired, so handlers received the
						// earlier value.
						dropEffect = DragDropEffects.Copy;
					}
				}
			}
			catch
			{
				dropEffect = DragDropEffects.None;
			}
			pdwEffect = (int)(dropEffect);
			return 0;
		}

		#endregion IDropTargetHandler

		#region Alternate Dop Handlers
		/// <summary>
		/// Handles the dropping of one or more files given by name.
		/// </summary>
		/// <param name="filenames">Array of all dropped filenames.</param>
		/// <param name="effect">Drop effect choosen.</param>
		public void RaiseFilenameDropped(string[] filenames, DragDropEffects effect)
		{
			if (filenameDrop != null)
				filenameDrop(this, filenames, effect);
		}	//RaiseFilenameDropped

		/// <summary>
		/// Handles the dropping of file content delivered as a stream.  
		/// </summary>
		/// <param name="filename">Filename of the dropped content.</param>
		/// <param name="stream">Stream representating dropped data.</param>
		public void RaiseStreamDropped(string filename, ShellDragNative.IDataStream stream, DragDropEffects effects)
		{
			if (streamDrop != null)
				streamDrop(this, filename, stream, effects);
		}	//RaiseStreamDropped

		/// <summary>
		/// Handles the dropping of file content delivered as a storage.  
		/// </summary>
		/// <param name="filename">Filename of storage dropped.</param>
		/// <param name="storage">Root Storage of file being dropped.</param>
		public void RaiseStorageDropped(string filename, ShellDragNative.IDataStorage storage, DragDropEffects effects)
		{
			if (storageDrop != null)
				storageDrop(this, filename, storage, effects);
		}	//RaiseStorageDropped

		#endregion Alternate Dop Handlers
	}
	#endregion Wrapper Class

	#endregion ComDrop handler
}
