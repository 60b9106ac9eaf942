using System;
using System.Collections;
using System.IO;

namespace CountedFields
{
	/// <summary>
	/// Defines the status codes of a command response.
	/// </summary>
	public enum FileErrorCode
	{
		/// <summary>
		/// Most values follow the POSIX errno numbers. EOPEN through EDELETE (51 to 54) and 60, 61,
		/// 1000 and 9999 are local additions, and the members are not in numeric order.
		/// </summary>
		EPERM = 1,
		ENOFILE = 2,
		ESRCH = 3,
		EINTR = 4,
		EIO = 5,
		EOPEN = 51,
		EREAD = 52,
		EWRITE = 53,
		EDELETE = 54,
		ENXIO = 6,
		E2BIG = 7,
		ENOEXEC = 8,
		EBADF = 9,
		ECHILD = 10,
		EAGAIN = 11,
		ENOMEM = 12,
		EACCES = 13,
		EFAULT = 14,
		EBUSY = 16,
		EEXIST = 17,
		EXDEV = 18,
		ENODEV = 19,
		ENOTDIR = 20,
		EISDIR = 21,
		EINVAL = 22,
		ENFILE = 23,
		EMFILE = 24,
		ENOTTY = 25,
		EFBIG = 27,
		ENOSPC = 28,
		ESPIPE = 29,
		EROFS = 30,
		EMLINK = 31,
		EPIPE = 32,
		EDOM = 33,
		ERANGE = 34,
		EDEADLOCK = 36,
		ENAMETOOLONG = 38,
		ENOLCK = 39,
		ENOSYS = 40,
		ENOTEMPTY = 41,
		EILSEQ = 42,
		ENODEFARG = 60,
		ECONNECT = 61,
		UNKNOWN_ = 1000,
		UNKNOWN = 9999,
	}

	/// <summary>
	/// Every Can* property guards the operation named after it, so a caller should check it before
	/// calling that operation.
	/// </summary>
	public interface IFileSystemItem
	{
		string Name
		{
			get;
		}
		/// <summary>
		/// Gets supported object type.
		/// </summary>
		string[] SupportedTypes
		{
			get;
		}
		/// <summary>
		/// Gets if the file renaming is supported.
		/// </summary>
		bool CanRename
		{
			get;
		}
		/// <summary>
		/// Renames the specified file.
		/// </summary>
		/// <param name="iChannel">Filer service port.</param>
		/// <param name="iNewName">New name.</param>
		void Rename(App.Contacts2.Channel iChannel, string iNewName);
		/// <summary>
		/// Checks if file name can be changed.
		/// </summary>
		bool CanRenameFiles
		{
			get;
		}
		/// <summary>
		/// Renames a file under this folder.
		/// </summary>
		/// <param name="iChannel">Channel.</param>
		/// <param name="newName">New name to apply.</param>
		CellBroadcast.IFileItem RenameFile(App.Contacts2.Channel iChannel, CellBroadcast.IFileItem @file, string newName);
		/// <summary>
		/// Checks if this folder can be deleted.
		/// </summary>
		bool CanDelete
		{
			get;
		}
		/// <summary>
		/// Delete this folder
		/// </summary>
		void Delete(App.Contacts2.Channel iChannel);
		/// <summary>
		/// Checks if sub folders can be added to this folder.
		/// </summary>
		bool CanAddFolder
		{
			get;
		}
		/// <summary>
		/// Adds a new sub folder to this one.
		/// </summary>
		IFileSystemItem AddFolder(App.Contacts2.Channel iChannel, string iName);
		/// <summary>
		/// Checks if files can be added to this folder.
		/// </summary>
		bool CanAddFile
		{
			get;
		}
		/// <summary>
		/// iInput is read to fill the new file; the caller keeps ownership of the stream.
		/// </summary>
		CellBroadcast.IFileItem AddFile(App.Contacts2.Channel iChannel, string iName, string iExtension, Stream iInput);

		/// <summary>
		/// Gets all files contained in this folder.
		/// </summary>
		void Reload(App.Contacts2.Channel iChannel);
		CellBroadcast.IFileItem[] Files
		{
			get;
		}

		/// <summary>
		/// Gets all folders present in this folder.
		/// </summary>
		IFileSystemItem[] Folders
		{
			get;
		}
		/// <summary>
		/// Event fired when a file must be updated
		/// </summary>
		event CiscoVpn.FileUpdatedHandler FileUpdated;
		/// <summary>
		/// Event fired when a sub folder must be updated
		/// </summary>
		event App.Device.SubFolderChangedHandler SubFolderUpdated;
		/// <summary>
		/// Gets the attributes of this folder
		/// </summary>
		FileAttributes Attributes
		{
			get;
		}
	}

	/// <summary>
	/// Defines the user ids of SS responses.
	/// </summary>
	public enum CallForwardingType
	{
		/// <summary>
		/// Unconditional call forwarding.
		/// </summary>
		Unconditional = 0,
		/// <summary>
		/// Mobile busy.
		/// </summary>
		MobileBusy = 1,
		/// <summary>
		/// No reply.
		/// </summary>
		NoReply = 2,
		/// <summary>
		/// Not reachable.
		/// </summary>
		NotReachable = 3,
		/// <summary>
		/// All call forwarding.
		/// </summary>
		AllCallForwarding = 4,
		/// <summary>
		/// All conditional call forwarding.
		/// </summary>
		AllConditionalCallForwarding = 5,
		/// <summary>
		/// All user id unknown.
		/// </summary>
		Unknown = 6,
	};



	/// <summary>
	/// Clock service interface.
	/// </summary>
	public interface IDeviceClock
	{
		/// <summary>
		/// Gets the current mobile time
		/// </summary>
		/// <param name="iChannel">Channel on whichService is requested.</param>
		/// <returns>The current time of the device.</returns>
		DateTime GetDeviceTime(App.Contacts2.Channel iChannel);

		/// <summary>
		/// Sets the current mobile time
		/// </summary>
		/// <param name="iChannel">Channel on which service is requested.</param>
		/// <param name="iDate">The Date to set the time</param>
		void SetDeviceTime(App.Contacts2.Channel iChannel, DateTime iDate);

		/// <summary>
		/// Gets the time difference in seconds between machine where this code resides and device.
		/// </summary>
		long InitialTimeDifferenceInSecs
		{
			get;
		}
	}

	/// <summary>
	/// Public fields in a fixed low/high order make up the layout; reordering them changes the
	/// structure.
	/// </summary>
	public struct NativeBlock
	{
		public uint firstLowBlock;
		public uint firstHighBlock;
		public uint secondLowBlock;
		public uint secondHighBlock;
		public uint thirdLowBlock;
		public uint thirdHighBlock;
		public uint fourthLowBlock;
		public uint fourthHighBlock;
	}

	/// <summary>
	/// PST_READ 1 and PST_WRITE 2 are separate bits, so they can be OR-ed to ask for both.
	/// </summary>
	internal enum PstAccessMode
	{
		PST_READ = 1,
		PST_WRITE = 2,
	}


	/// <summary>
	/// Conference calls supplementary services.
	/// </summary>
	public enum CallHoldOperation
	{
		ReleaseHeld = 0,
		/// <summary>
		/// Release all calls.
		/// </summary>
		ReleaseActive = 1,
		/// <summary>
		/// Release indexed call.
		/// </summary>
		ReleaseSpecific = 10,
		/// <summary>
		/// Hold other calls.
		/// </summary>
		HoldActive = 2,
		/// <summary>
		/// Switch to indexed call in hold state.
		/// </summary>
		HoldSpecific = 20,
		/// <summary>
		/// Create conference call.
		/// </summary>
		Conference = 3,
		/// <summary>
		/// Join call in hold state to conference.
		/// </summary>
		Join = 4,
	}

	/// <summary>
	/// The service Type
	/// </summary>
	public enum ServiceType
	{
		/// <summary>
		/// The 3G Voice
		/// </summary>			
		Voice = 0,

		/// <summary>
		/// The 3G data modem.
		/// </summary>
		DataModem = 1,
		/// <summary>
		/// All (2) is neither Voice nor DataModem, so code that switches on one line type must
		/// handle it separately.
		/// </summary>
		All = 2,
	}

	public delegate void FolderUpdatedHandler();

	public interface IPhonebookStore
	{
		/// <summary>
		/// A false result means the store cannot be used on this channel.
		/// </summary>
		bool Initialize(App.Contacts2.Channel iChannel);

		/// <summary>
		/// Retrieves the vCard of a contact in the pontential storage.
		/// </summary>
		/// <param name="iChannel">Channel on which service is requested.</param>
		/// <param name="iAlea">Alea to select vCard storage or null to select all active storage.</param>
		/// <param name="oUpdated">Vector fo updated card to retreive.</param>
		/// <param name="oRemoved">Vector of removed card.</param>
		/// <param name="oTotalCount">Total number of card in storage(s).</param>
		/// <returns>Returns true if the call was successful, false otherwise.</returns>
		bool SyncCards(App.Contacts2.Channel iChannel, string iAlea, ArrayList oUpdated, ArrayList oRemoved, out int oTotalCount);

		/// <summary>
		/// Read vCards vector in the pontential storage.
		/// </summary>
		/// <param name="iChannel">Channel on which service is requested.</param>
		/// <param name="oIds">vCards ids vector.</param>
		void ListCardIds(App.Contacts2.Channel iChannel, ArrayList oIds);

		/// <summary>
		/// Read a vCard in the pontential storage.
		/// </summary>
		/// <param name="iChannel">Channel on which service is requested.</param>
		/// <param name="iId">vCard id.</param>
		App.Configuration.VCard ReadCard(App.Contacts2.Channel iChannel, string iId);

		/// <summary>
		/// iId is one of the ids listed by ListCardIds or returned by WriteCard.
		/// </summary>
		void DeleteCard(App.Contacts2.Channel iChannel, string iId);

		/// <summary>
		/// Writes a vCard in the pontential storage.
		/// </summary>
		/// <param name="iChannel">Channel on which service is requested.</param>
		/// <param name="iCard">vCard object.</param>
		/// <param name="iId">Id to give to the vCard or null for an add.</param>
		string WriteCard(App.Contacts2.Channel iChannel, App.Configuration.VCard iCard, string iId);

		/// <summary>
		/// Sends batch write request.
		/// </summary>
		/// <param name="iChannel">Channel on which service is requested.</param>
		/// <param name="iOperations">Operations to perform.</param>
		/// <param name="iProgress">Operation progress delegate.</param>
		void ApplyOperations(App.Contacts2.Channel iChannel, Devices.IContact[] iOperations, App.Ndis.OperationProgressHandler iProgress);
		/// <summary>
		/// A changed fingerprint between calls means the store content changed and cached ids may
		/// be stale.
		/// </summary>
		string GetFingerprint(App.Contacts2.Channel iChannel);
		void ResetStore(App.Contacts2.Channel iChannel);
		void Flush(App.Contacts2.Channel iChannel);

		void Open(App.Contacts2.Channel iChannel);

		/// <summary>
		/// Gets maximum number of storages potentially proposed by the port.
		/// </summary>
		int MaxSlots
		{
			get;
		}
		/// <summary>
		/// Gets if the port has Alea support.
		/// </summary>
		bool HasAleaSupport
		{
			get;
		}
		/// <summary>
		/// Gets if the port implements active card count support.
		/// </summary>
		bool HasCardCountSupport
		{
			get;
		}
		/// <summary>
		/// Gets the set of capabilities defined by the device.
		/// </summary>
		App.Contacts2.ContactCapabilities Caps
		{
			get;
		}
		/// <summary>
		/// Gets parameters for encoder JpegQuality, ImageYSize, ImageXSize and AlbumArtMemorySize 
		/// </summary>
		App.Configuration.EncoderSettings EncoderParams
		{
			get;
		}
		/// <summary>
		/// Refreshes the storage status
		/// </summary>
		void Reset();
		/// <summary>
		/// Get a value that specific whether the Port Contact is valid or not.
		/// </summary>
		bool IsValid
		{
			get;
		}
	}

}
