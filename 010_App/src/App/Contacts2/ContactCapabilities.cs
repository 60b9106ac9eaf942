/*
 * Holds per-field contact capabilities on top of the phone-book settings inherited from
 * PhoneBookCapabilities: one FieldCapability record for each single-bit ContactField, plus a list
 * of mandatory field combinations. The constructor creates every record with zeroed limits.
 * LoadDefaults, DeserializeFrom or the setters then fill the records, and LoadOverrides adjusts
 * them from a configuration section keyed by a prefix. The setters for maximum length and maximum
 * count also switch Supported, so the order in which limits are applied decides the final support
 * flag. SerializeTo and DeserializeFrom share one binary layout that must stay identical field for
 * field.
 */
namespace App.Contacts2
{
	using System;
	using System.IO;
	using System.Text;
	using System.Collections.Generic;

	using App.Obex;
	using App.Storage;
	using App.Configuration;

	/// <summary>
	/// Lookups in mCaps are keyed by a single field flag. Unknown and combined flags have no
	/// record, so the getters return false, -1, None or null for them and the setters do nothing.
	/// </summary>
	public class ContactCapabilities : PhoneBookCapabilities
	{
		// BINARY VERSION TAG
		const int cLocalVersion = 10;

		/// <summary>
		/// Returns null for Unknown. For other values Enum.GetName gives the member name, or null
		/// when the value is a combination that matches no single member, e.g. Name|FirstName (3).
		/// </summary>
		public static string FieldName( ContactCapabilities.ContactField iKey )
		{
			string ret = null;

			switch ( iKey )
			{
				case ContactCapabilities.ContactField.Unknown:
					break;
				default:
					return Enum.GetName( typeof( ContactCapabilities.ContactField ), iKey );
			}

			return ret;
		}
		/// <summary>
		/// Matching is case-insensitive, so "email" yields eMail. Enum.Parse throws
		/// ArgumentException for a name that matches no member, including an empty token, and that
		/// exception passes to the caller.
		/// </summary>
		public static ContactCapabilities.ContactField ParseField( string iName )
		{
			object oValue = Enum.Parse( typeof( ContactCapabilities.ContactField ), iName, true );
			if ( oValue != null )
				return (ContactCapabilities.ContactField)oValue;
			return ContactCapabilities.ContactField.Unknown;
		}

		/// <summary>
		/// Maps exactly one flag value to its name. A combination such as 18 (HOME|CELL), or any
		/// unlisted value, gives "???". PhoneTypeValue is the inverse, so the two tables must stay
		/// in step.
		/// </summary>
		public static string PhoneTypeName( int iType )
		{
			switch ( iType )
			{
				case 0: return "NONE";
				case 1: return "PREF";
				case 2: return "HOME";
				case 4: return "WORK";
				case 8: return "FAX";
				case 16: return "CELL";
				case 32: return "ASSISTANT";
				case 64: return "COMPANY";
				case 128: return "OTHER";
				case 256: return "VOICE";
				case 512: return "PAGER";
				case 1024: return "CAR";
				case 2048: return "INTERNET";
				case 0x40000000: return "SINGLE_ADDR_TYPE";
				case 0x20000000: return "FORCE_ADDR_TYPE";
				case 0x10000000: return "UNIQUE_ADDR_TYPE";
			}
			return "???";
		}

		/// <summary>
		/// Comparison is exact and case-sensitive. An unknown or lower-case name returns 0, the
		/// same as "NONE", so it adds no bit when ParseTypes ORs the results together.
		/// </summary>
		public static int PhoneTypeValue( string iString )
		{
			if ( iString == "NONE" ) return 0;
			if ( iString == "PREF" ) return 1;
			if ( iString == "HOME" ) return 2;
			if ( iString == "WORK" ) return 4;
			if ( iString == "FAX" ) return 8;
			if ( iString == "CELL" ) return 16;
			if ( iString == "ASSISTANT" ) return 32;
			if ( iString == "COMPANY" ) return 64;
			if ( iString == "OTHER" ) return 128;
			if ( iString == "VOICE" ) return 256;
			if ( iString == "PAGER" ) return 512;
			if ( iString == "CAR" ) return 1024;
			if ( iString == "INTERNET" ) return 2048;
			if ( iString == "SINGLE_ADDR_TYPE" ) return 0x40000000;
			if ( iString == "FORCE_ADDR_TYPE" ) return 0x20000000;
			if ( iString == "UNIQUE_ADDR_TYPE" ) return 0x10000000;
			return 0;
		}

		/// <summary>
		/// Each group split by iSeparator becomes one list entry holding the OR of the names split
		/// by iSubSeparator. With ',' and '|', "Name,FirstName|FullName" gives [Name,
		/// FirstName|FullName]. Null or empty input returns before Clear, so the previous list
		/// stays.
		/// </summary>
		public void ParseMandatoryFields( string iFields, char iSeparator, char iSubSeparator )
		{
			if ( string.IsNullOrEmpty( iFields ) )
				return;
			// Any non-empty input replaces the whole list rather than adding to it.
			mMandatory.Clear();
			string[] fields = iFields.Split( iSeparator );
			foreach ( string field in fields )
			{
				// Starting from Unknown (0) keeps the OR neutral, so a group with one name stores
				// exactly that field.
				ContactCapabilities.ContactField lMandatory = ContactCapabilities.ContactField.Unknown;
				string[] lFields = field.Split( iSubSeparator );
				foreach ( string lField in lFields )
					lMandatory |= ParseField( lField );
				mMandatory.Add( lMandatory );
			}
		}

		/// <summary>
		/// An empty string means the setting is absent and returns iDefault unchanged. Otherwise
		/// the result is built up from None, so only the listed types remain. Example: "HOME,CELL"
		/// gives 2 | 16 = 18, and an unrecognised token adds 0.
		/// </summary>
		private PhoneBookCapabilities.CapabilityFlags ParseTypes( string iTypes, char iSeparator, PhoneBookCapabilities.CapabilityFlags iDefault )
		{
			if ( iTypes != "" )
			{
				PhoneBookCapabilities.CapabilityFlags lTypes = PhoneBookCapabilities.CapabilityFlags.None;

				string[] fields = iTypes.Split( iSeparator );
				foreach ( string field in fields )
					lTypes = (PhoneBookCapabilities.CapabilityFlags)((int)lTypes | PhoneTypeValue( field ));
				return lTypes;
			}
			return iDefault;
		}

		/// <summary>
		/// Returns the internal list itself, so a caller that edits it changes what
		/// ContainsMandatory sees.
		/// </summary>
		public List<ContactField> MandatoryFields
		{
			get { return mMandatory; }
		}

		/// <summary>
		/// True when any entry contains every bit of iName. With entries [Name,
		/// FirstName|FullName], asking for FullName matches the second entry. Asking for Unknown
		/// (0) is true whenever the list has at least one entry, because any value masked with 0
		/// equals 0.
		/// </summary>
		public bool ContainsMandatory( ContactField iName )
		{
			foreach ( ContactField lMandatory in mMandatory )
				if ( HasFlag( lMandatory, iName ) )
					return true;
			return false;
		}

		/// <summary>
		/// Requires all bits of iName to be set in iMandatory, not just one:
		/// HasFlag(Name|FirstName, Name) is true, while HasFlag(Name, Name|FirstName) is false.
		/// </summary>
		public bool HasFlag( ContactField iMandatory, ContactField iName )
		{
			return ( iMandatory & iName ) == iName;
		}


		public bool IsSupported( ContactField iName )
		{
			if ( !mCaps.ContainsKey( iName ) )
				return false;
			return mCaps[iName].Supported;
		}
		/// <summary>
		/// Turning support off also zeroes MaxLength, MinCount and MaxCount. Turning it on leaves
		/// them as they were, so a field switched back on with a zero MaxLength reports supported
		/// with no length. Types and ExtTypes are not touched.
		/// </summary>
		public void SetSupported( ContactField iName, bool iSupported )
		{
			if ( mCaps.ContainsKey( iName ) )
			{
				mCaps[iName].Supported = iSupported;
				if ( iSupported == false )
				{
					mCaps[iName].MaxLength = 0;
					mCaps[iName].MinCount = 0;
					mCaps[iName].MaxCount = 0;
				}
			}
		}

		public int GetMaxLength( ContactField iName )
		{
			if ( !mCaps.ContainsKey( iName ) )
				return -1;
			return mCaps[iName].MaxLength;
		}
		/// <summary>
		/// Also sets Supported from the length: 0 or a negative value marks the field unsupported
		/// and any positive value marks it supported, overriding an earlier SetSupported call.
		/// </summary>
		public void SetMaxLength( ContactField iName, int iMaxLength )
		{
			if ( mCaps.ContainsKey( iName ) )
			{
				mCaps[iName].MaxLength = iMaxLength;
				mCaps[iName].Supported = ( iMaxLength > 0 );
			}
		}

		/// <summary>
		/// ReadOnly is kept apart from the other limits: ResetAll, Configure and the binary format
		/// leave it unchanged.
		/// </summary>
		public void SetReadOnly( ContactField iName, bool isReadOnly )
		{
			if ( mCaps.ContainsKey( iName ) )
				mCaps[iName].ReadOnly = isReadOnly;
		}

		public int GetMinCount( ContactField iName )
		{
			if ( !mCaps.ContainsKey( iName ) )
				return -1;
			return mCaps[iName].MinCount;
		}
		/// <summary>
		/// Unlike SetMaxCount, this does not change Supported.
		/// </summary>
		public void SetMinCount( ContactField iName, int iMinCount )
		{
			if ( mCaps.ContainsKey( iName ) )
				mCaps[iName].MinCount = iMinCount;
		}

		public int GetMaxCount( ContactField iName )
		{
			if ( !mCaps.ContainsKey( iName ) )
				return -1;
			return mCaps[iName].MaxCount;
		}
		/// <summary>
		/// Like SetMaxLength, this rewrites Supported from the value, so a later SetMaxLength with
		/// a positive length turns support back on even when the count is 0.
		/// </summary>
		public void SetMaxCount( ContactField iName, int iMaxCount )
		{
			if ( mCaps.ContainsKey( iName ) )
			{
				mCaps[iName].MaxCount = iMaxCount;
				mCaps[iName].Supported = ( iMaxCount > 0 );
			}
		}

		public PhoneBookCapabilities.CapabilityFlags GetTypes( ContactField iName )
		{
			if ( !mCaps.ContainsKey( iName ) )
				return PhoneBookCapabilities.CapabilityFlags.None;
			return mCaps[iName].Types;
		}
		/// <summary>
		/// Types are stored as given and do not affect Supported.
		/// </summary>
		public void SetTypes( ContactField iName, PhoneBookCapabilities.CapabilityFlags iTypes )
		{
			if ( mCaps.ContainsKey( iName ) )
				mCaps[iName].Types = iTypes;
		}

		/// <summary>
		/// Returns the stored array itself, or null when the field has no record or no array was
		/// set.
		/// </summary>
		public PhoneBookCapabilities.CapabilityFlags[] GetExtTypes( ContactField iName )
		{
			if ( !mCaps.ContainsKey( iName ) )
				return null;
			return mCaps[iName].ExtTypes;
		}
		public void SetExtTypes( ContactField iName, PhoneBookCapabilities.CapabilityFlags[] iExtTypes )
		{
			if ( mCaps.ContainsKey( iName ) )
				mCaps[iName].ExtTypes = iExtTypes;
		}

		/// <summary>
		/// Each member is one bit, so members can be ORed into mandatory-field groups. The numeric
		/// values are the keys SerializeTo writes, so renumbering a member changes the meaning of
		/// stored data. Unknown (0) gets no capability record.
		/// </summary>
		[Flags]
		public enum ContactField
		{
			Unknown = 0,
			Name = 1 << 0,
			FirstName = 1 << 1,
			AltName = 1 << 2,
			Prefix = 1 << 3,
			Suffix = 1 << 4,
			NickName = 1 << 5,
			Birthday = 1 << 6,
			Address = 1 << 7,
			POBox = 1 << 8,
			Extended = 1 << 9,
			Street = 1 << 10,
			Locality = 1 << 11,
			Region = 1 << 12,
			Postal = 1 << 13,
			Country = 1 << 14,
			Telephone = 1 << 15,
			eMail = 1 << 16,
			Label = 1 << 17,
			Note = 1 << 18,
			URL = 1 << 19,
			Org = 1 << 20,
			Mailer = 1 << 21,
			Geo = 1 << 22,
			Title = 1 << 23,
			Role = 1 << 24,
			FullName = 1 << 25,
			Group = 1 << 26
			, IM = 1 << 27
		}

		// ---------------------------------------------------------------- //
		// ---------------------------------------------------------------- //
		// ---------------------------------------------------------------- //

		protected class FieldCapability
		{
			/// <summary>
			/// mKey is the single field this record describes; it feeds the log messages and
			/// IsRequiredField.
			/// </summary>
			public FieldCapability( ContactCapabilities.ContactField iKey )
			{
				mKey = iKey;
			}
			private ContactCapabilities.ContactField mKey;

			/// <summary>
			/// Each logging setter writes to sLogger only when the value actually changes, so
			/// repeated assignments of the same value stay quiet.
			/// </summary>
			public bool ReadOnly
			{
				get { return mReadOnly; }
				set
				{
					if ( mReadOnly != value )
						sLogger.Info( System.String.Format( "{0} ReadOnly : {1}", ContactCapabilities.FieldName( mKey ), value ) );
					mReadOnly = value;
				}
			}
			private bool mReadOnly;

			public bool Supported
			{
				get { return mSupported; }
				set
				{
					if ( mSupported != value )
						sLogger.Info( System.String.Format( "{0} SUPPORTED : {1}", ContactCapabilities.FieldName( mKey ), value ) );
					mSupported = value;
				}
			}
			private bool mSupported;

			public int MaxLength
			{
				get { return mMaxLength; }
				set
				{
					if ( mMaxLength != value )
						sLogger.Info( System.String.Format( "{0} MAXLENGTH : {1}", ContactCapabilities.FieldName( mKey ), value ) );
					mMaxLength = value;
				}
			}
			private int mMaxLength;

			public int MinCount
			{
				get { return mMinCount; }
				set
				{
					if ( mMinCount != value )
						sLogger.Info( System.String.Format( "{0} MINCOUNT : {1}", ContactCapabilities.FieldName( mKey ), value ) );
					mMinCount = value;
				}
			}
			private int mMinCount;

			public int MaxCount
			{
				get { return mMaxCount; }
				set
				{
					if ( mMaxCount != value )
						sLogger.Info( System.String.Format( "{0} MAXCOUNT : {1}", ContactCapabilities.FieldName( mKey ), value ) );
					mMaxCount = value;
				}
			}
			private int mMaxCount;

			public PhoneBookCapabilities.CapabilityFlags Types
			{
				get { return mTypes; }
				set
				{
					if ( mTypes != value )
						sLogger.Info( System.String.Format( "{0} TYPES : {1}", ContactCapabilities.FieldName( mKey ), PhoneBookCapabilities.CapsToString( (int)value, null ) ) );
					mTypes = value;
				}
			}
			private PhoneBookCapabilities.CapabilityFlags mTypes;
			/// <summary>
			/// Unlike the other properties, this setter does not log.
			/// </summary>
			public PhoneBookCapabilities.CapabilityFlags[] ExtTypes
			{
				get { return mExtTypes; }
				set { mExtTypes = value; }
			}
			private PhoneBookCapabilities.CapabilityFlags[] mExtTypes;

			/// <summary>
			/// True when the key is one of the eight flags masked here (the name parts, NickName,
			/// Birthday and Address). Since mKey is a single bit, the test amounts to membership in
			/// that set.
			/// </summary>
			public bool IsRequiredField()
			{
				return ( ( mKey & ( ContactCapabilities.ContactField.Name | ContactCapabilities.ContactField.FirstName | ContactCapabilities.ContactField.AltName |
							ContactCapabilities.ContactField.Prefix | ContactCapabilities.ContactField.Suffix | ContactCapabilities.ContactField.NickName |
							ContactCapabilities.ContactField.Birthday | ContactCapabilities.ContactField.Address ) ) != 0 );
			}

			/// <summary>
			/// Writes the backing fields directly, bypassing the logging setters and the Supported
			/// rules of SetMaxLength and SetMaxCount, and leaves ReadOnly unchanged. ResetAll,
			/// LoadDefaults and DeserializeFrom use it to set a whole record at once.
			/// </summary>
			public void Configure( bool iSupported, int iMaxLength, int iMinCount, int iMaxCount,
											  PhoneBookCapabilities.CapabilityFlags iTypes, PhoneBookCapabilities.CapabilityFlags[] iExtTypes )
			{
				mSupported = iSupported;
				mMaxLength = iMaxLength;
				mMinCount = iMinCount;
				mMaxCount = iMaxCount;
				mTypes = iTypes;
				mExtTypes = iExtTypes;
			}
		}

		/// <summary>
		/// Owner label used only in log headers.
		/// </summary>
		private string mOwner = "";
		/// <summary>
		/// One record per single ContactField flag, filled once by the constructor. Later code
		/// changes values inside records but never adds or removes keys.
		/// </summary>
		private Dictionary<ContactField, FieldCapability> mCaps = new Dictionary<ContactField, FieldCapability>();
		/// <summary>
		/// Each entry is an OR of fields forming one mandatory group, as built by
		/// ParseMandatoryFields.
		/// </summary>
		private List<ContactField> mMandatory = new List<ContactField>();

		private static ILogger sLogger = Log.GetLogger( "ContactCaps" );

		/// <summary>
		/// Enum.GetValues returns every member, including Unknown, which is skipped. The dictionary
		/// therefore holds 28 records, Name through IM, all unsupported with zero limits until
		/// configured.
		/// </summary>
		public ContactCapabilities( string iOwner )
		{
			mOwner = iOwner;
			foreach ( ContactField lAttrId in Enum.GetValues( typeof( ContactField ) ) )
				if ( lAttrId != ContactField.Unknown )
					mCaps.Add( lAttrId, new FieldCapability( lAttrId ) );
		}

		/// <summary>
		/// Clears every record to unsupported, with zero limits, no types and null ExtTypes. The
		/// mandatory list, the ReadOnly flags and the inherited phone-book settings are kept.
		/// </summary>
		public void ResetAll()
		{
			foreach ( ContactField key in mCaps.Keys )
				mCaps[key].Configure( false, 0, 0, 0, PhoneBookCapabilities.CapabilityFlags.None, null );
		}

		/// <summary>
		/// Starts from ResetAll, so fields not listed below, such as AltName or Role, end
		/// unsupported.
		/// </summary>
		public void LoadDefaults()
		{
			ResetAll();

			// Name is the only default with MinCount 1.
			mCaps[ContactField.Name].Configure( true, 128, 1, 1, PhoneBookCapabilities.CapabilityFlags.None, null );
			mCaps[ContactField.FirstName].Configure( true, 128, 0, 1, PhoneBookCapabilities.CapabilityFlags.None, null );
			// Birthday is marked supported with all limits at 0; Configure skips the SetMaxLength
			// rule that would otherwise mark a zero-length field unsupported.
			mCaps[ContactField.Birthday].Configure( true, 0, 0, 0, PhoneBookCapabilities.CapabilityFlags.None, null );
			// Address, Telephone, eMail, URL and IM allow up to 8 entries. Address, Telephone and
			// eMail also start with all their types allowed.
			mCaps[ContactField.Address].Configure( true, 128, 0, 8, PhoneBookCapabilities.CapabilityFlags.All_Addr, null );
			mCaps[ContactField.Street].Configure( true, 128, 0, 1, PhoneBookCapabilities.CapabilityFlags.None, null );
			mCaps[ContactField.Locality].Configure( true, 128, 0, 1, PhoneBookCapabilities.CapabilityFlags.None, null );
			mCaps[ContactField.Region].Configure( true, 128, 0, 1, PhoneBookCapabilities.CapabilityFlags.None, null );
			mCaps[ContactField.Postal].Configure( true, 128, 0, 1, PhoneBookCapabilities.CapabilityFlags.None, null );
			mCaps[ContactField.Country].Configure( true, 128, 0, 1, PhoneBookCapabilities.CapabilityFlags.None, null );
			mCaps[ContactField.Telephone].Configure( true, 128, 0, 8, PhoneBookCapabilities.CapabilityFlags.All_Tel, null );
			mCaps[ContactField.eMail].Configure( true, 128, 0, 8, PhoneBookCapabilities.CapabilityFlags.All_EMail, null );
			// Note gets the largest default MaxLength, 16384.
			mCaps[ContactField.Note].Configure( true, 16384, 0, 1, PhoneBookCapabilities.CapabilityFlags.None, null );
			mCaps[ContactField.URL].Configure( true, 128, 0, 8, PhoneBookCapabilities.CapabilityFlags.None, null );
			mCaps[ContactField.Org].Configure( true, 128, 0, 1, PhoneBookCapabilities.CapabilityFlags.None, null );
			mCaps[ContactField.Title].Configure( true, 128, 0, 1, PhoneBookCapabilities.CapabilityFlags.None, null );
			mCaps[ContactField.FullName].Configure( true, 128, 0, 1, PhoneBookCapabilities.CapabilityFlags.None, null );
			mCaps[ContactField.IM].Configure( true, 128, 0, 8, PhoneBookCapabilities.CapabilityFlags.None, null );

			MaxUnicodeNameLength = 128;
			MaxPictureBytes = 16384;
			MaxLogoBytes = 0;

			// Produces six single-field entries, because no group uses the '|' sub-separator.
			ParseMandatoryFields( "Name,FirstName,FullName,Org,Telephone,eMail", ',', '|' );
			DumpCaps( "ToFullCaps" );
		}

		// ---------------------------------------------------------------- //
		// Serialize/Deserialize                                            //
		// ---------------------------------------------------------------- //

		public override void SerializeTo( Stream iStream )
		{
			// Layout: version byte, record count, then for each record the key, Supported,
			// MaxLength, MinCount, MaxCount, Types and ExtTypes, followed by the inherited
			// settings in a fixed order. DeserializeFrom reads the same sequence, so any change
			// here needs the matching change there. ReadOnly is not stored.
			BinaryWriter lWriter = new BinaryWriter( iStream );
			lWriter.Write( (byte)cLocalVersion );
			lWriter.Write( mCaps.Keys.Count );
			foreach ( ContactCapabilities.ContactField key in mCaps.Keys )
			{
				lWriter.Write( (int)key );
				FieldCapability lMale = mCaps[key];
				lWriter.Write( lMale.Supported );
				lWriter.Write( lMale.MaxLength );
				lWriter.Write( lMale.MinCount );
				lWriter.Write( lMale.MaxCount );
				lWriter.Write( (int)lMale.Types );
				WriteCapsArray( lWriter, lMale.ExtTypes );
			}
			lWriter.Write( MaxPictureBytes );
			lWriter.Write( MaxLogoBytes );
			lWriter.Write( PhoneCharSet );
			lWriter.Write( NamePattern );
			lWriter.Write( PrefPictureWidth );
			lWriter.Write( PrefPictureHeight );
			lWriter.Write( MaxPictureWidth );
			lWriter.Write( MaxPictureHeight );

			lWriter.Write( ExtraNames.Length );
			for ( int i = 0; i < ExtraNames.Length; i++ )
				lWriter.Write( ExtraNames[i] );
			lWriter.Write( MaxUnicodeNameLength );
			lWriter.Write( EmptyNameAllowed );
			// The writer is flushed but not disposed, so iStream stays open for the caller.
			lWriter.Flush();
		}

		public override bool DeserializeFrom( Stream iStream )
		{
			// Resetting first means fields missing from the stream end unsupported rather than
			// keeping values from before the call. If a read fails, the records read before the
			// failure stay configured.
			ResetAll();

			BinaryReader lReader = new BinaryReader( iStream );
			try
			{
				int lLocalVersion = lReader.ReadByte();
				// A stream tagged with an older version is rejected after the reset. A newer tag
				// is accepted and read with this layout.
				if ( lLocalVersion < cLocalVersion )
				{
					DumpCaps( string.Format( "Version {0} of caps invalide.", lLocalVersion ) );
					return false;
				}

				bool lIsOldCaps = false;
				int atten = lReader.ReadInt32();
				for ( int att = 0; att < atten; att++ )
				{
					int lAttId = lReader.ReadInt32();
					// The older key numbering is detected only from the first key. If that key is
					// 0x0100, the whole stream is treated as old and every key is remapped, e.g.
					// old 0x1000 becomes Telephone (1 << 15 = 32768). Keys with no case in the
					// table pass through unchanged.
					if ( lAttId == 0x0100 && att == 0 )
						lIsOldCaps = true;
					if ( lIsOldCaps )
						switch ( lAttId )
						{
							case 0x0100: lAttId = (int)ContactCapabilities.ContactField.Name; break;
							case 0x0101: lAttId = (int)ContactCapabilities.ContactField.FirstName; break;
							case 0x0102: lAttId = (int)ContactCapabilities.ContactField.AltName; break;
							case 0x0103: lAttId = (int)ContactCapabilities.ContactField.Prefix; break;
							case 0x0104: lAttId = (int)ContactCapabilities.ContactField.Suffix; break;
							case 0x0200: lAttId = (int)ContactCapabilities.ContactField.NickName; break;
							case 0x0400: lAttId = (int)ContactCapabilities.ContactField.Birthday; break;
							case 0x0800: lAttId = (int)ContactCapabilities.ContactField.Address; break;
							case 0x0801: lAttId = (int)ContactCapabilities.ContactField.POBox; break;
							case 0x0802: lAttId = (int)ContactCapabilities.ContactField.Extended; break;
							case 0x0803: lAttId = (int)ContactCapabilities.ContactField.Street; break;
							case 0x0804: lAttId = (int)ContactCapabilities.ContactField.Locality; break;
							case 0x0805: lAttId = (int)ContactCapabilities.ContactField.Region; break;
							case 0x0806: lAttId = (int)ContactCapabilities.ContactField.Postal; break;
							case 0x0807: lAttId = (int)ContactCapabilities.ContactField.Country; break;
							case 0x1000: lAttId = (int)ContactCapabilities.ContactField.Telephone; break;
							case 0x2000: lAttId = (int)ContactCapabilities.ContactField.eMail; break;
							case 0x4000: lAttId = (int)ContactCapabilities.ContactField.Label; break;
							case 0x8000: lAttId = (int)ContactCapabilities.ContactField.Note; break;
							case 0x10000: lAttId = (int)ContactCapabilities.ContactField.URL; break;
							case 0x20000: lAttId = (int)ContactCapabilities.ContactField.Org; break;
							case 0x40000: lAttId = (int)ContactCapabilities.ContactField.Mailer; break;
							case 0x80000: lAttId = (int)ContactCapabilities.ContactField.Geo; break;
							case 0x100000: lAttId = (int)ContactCapabilities.ContactField.Title; break;
							case 0x200000: lAttId = (int)ContactCapabilities.ContactField.Role; break;
							case 0x400000: lAttId = (int)ContactCapabilities.ContactField.FullName; break;
							case 0x800000: lAttId = (int)ContactCapabilities.ContactField.Group; break;
							case 0x1000000: lAttId = (int)ContactCapabilities.ContactField.IM; break;
						}

					bool lSupported = lReader.ReadBoolean();
					int lMaxLength = lReader.ReadInt32();
					int lMinCount = lReader.ReadInt32();
					int lMaxCount = lReader.ReadInt32();
					PhoneBookCapabilities.CapabilityFlags lTypes = (PhoneBookCapabilities.CapabilityFlags)lReader.ReadInt32();
					PhoneBookCapabilities.CapabilityFlags[] lExtTypes = ReadCapsArray( lReader );

					// A key with no record, such as an unmapped old id, makes the dictionary
					// indexer throw, and the catch turns that into a false return.
					mCaps[(ContactCapabilities.ContactField)lAttId].Configure( lSupported, lMaxLength, lMinCount, lMaxCount, lTypes, lExtTypes );
				}
				MaxPictureBytes = lReader.ReadInt32();
				MaxLogoBytes = lReader.ReadInt32();
				PhoneCharSet = lReader.ReadString();
				NamePattern = lReader.ReadString();
				PrefPictureWidth = lReader.ReadInt32();
				PrefPictureHeight = lReader.ReadInt32();
				MaxPictureWidth = lReader.ReadInt32();
				MaxPictureHeight = lReader.ReadInt32();

				// The count prefix sizes the array. Each name is read as the length-prefixed
				// string that BinaryWriter.Write(string) produced.
				int cLen = lReader.ReadInt32();
				ExtraNames = new string[cLen];
				for ( int i = 0; i < cLen; i++ )
					ExtraNames[i] = lReader.ReadString();
				MaxUnicodeNameLength = lReader.ReadInt32();
				EmptyNameAllowed = lReader.ReadBoolean();
			}
			catch
			{
				// Any read failure, such as EndOfStreamException on a truncated stream, returns
				// false without the dump and leaves the caps partly loaded.
				return false;
			}
			// The dump runs only after a successful read.
			DumpCaps( "Deserialize" );
			return true;
		}

		/// <summary>
		/// Does nothing when the section is null or the prefix is empty. Each key is iPrefix plus a
		/// suffix, e.g. prefix "SIM_" gives "SIM_MAX_TEL_LEN". Every read falls back to the current
		/// value, so an absent key leaves that setting as it is.
		/// </summary>
		public void LoadOverrides( IConfigStore iSection, string iPrefix )
		{
			if ( iSection == null || string.IsNullOrEmpty( iPrefix ) )
				return;
			sLogger.Warning( "-----------------------------------------------------------------" );
			sLogger.WarningFormat( "BEGIN OF OVERRIDE ({0}) [{1}]", mOwner, iPrefix );

			// An absent or empty MANDATORY_FIELDS keeps the current list, because
			// ParseMandatoryFields returns before clearing it.
			ParseMandatoryFields( iSection.GetRawString( iPrefix + "MANDATORY_FIELDS" ), ',', '|' );

			// Within each field the order is Types, Supported, MaxCount, MinCount, MaxLength. The
			// count and length setters rewrite Supported, so the last of these limits that is
			// applied decides support.
			SetSupported( ContactField.Name, iSection.GetBoolOrDefault( iPrefix + "HAS_NAME", IsSupported( ContactField.Name ) ) );
			SetMaxCount( ContactField.Name, iSection.GetIntOrDefault( iPrefix + "MAX_NAME_COUNT", GetMaxCount( ContactField.Name ) ) );
			SetMinCount( ContactField.Name, iSection.GetIntOrDefault( iPrefix + "MIN_NAME_COUNT", GetMinCount( ContactField.Name ) ) );
			SetMaxLength( ContactField.Name, iSection.GetIntOrDefault( iPrefix + "MAX_NAME_LEN", GetMaxLength( ContactField.Name ) ) );
			SetSupported( ContactField.FirstName, iSection.GetBoolOrDefault( iPrefix + "HAS_GIVENNAME", IsSupported( ContactField.FirstName ) ) );
			SetMaxLength( ContactField.FirstName, iSection.GetIntOrDefault( iPrefix + "MAX_GIVENNAME_LEN", GetMaxLength( ContactField.FirstName ) ) );
			SetSupported( ContactField.NickName, iSection.GetBoolOrDefault( iPrefix + "HAS_NICKNAME", IsSupported( ContactField.NickName ) ) );
			SetMaxLength( ContactField.NickName, iSection.GetIntOrDefault( iPrefix + "MAX_NICKNAME_LEN", GetMaxLength( ContactField.NickName ) ) );
			Name_AllowedCharsPattern = iSection.GetStringOrDefault( iPrefix + "NAME_ALLOWED_CHARS", Name_AllowedCharsPattern );

			SetSupported( ContactField.Birthday, iSection.GetBoolOrDefault( iPrefix + "HAS_BDAY", IsSupported( ContactField.Birthday ) ) );

			// ParseTypes gets "" when the key is absent and then keeps the current Address types.
			SetTypes( ContactField.Address, ParseTypes( iSection.GetStringOrDefault( iPrefix + "ADR_PROPERTIES", "" ), ',', GetTypes( ContactField.Address ) ) );
			SetSupported( ContactField.Address, iSection.GetBoolOrDefault( iPrefix + "HAS_ADR", IsSupported( ContactField.Address ) ) );
			SetMaxCount( ContactField.Address, iSection.GetIntOrDefault( iPrefix + "MAX_ADR_COUNT", GetMaxCount( ContactField.Address ) ) );
			SetMinCount( ContactField.Address, iSection.GetIntOrDefault( iPrefix + "MIN_ADR_COUNT", GetMinCount( ContactField.Address ) ) );
			SetMaxLength( ContactField.Address, iSection.GetIntOrDefault( iPrefix + "MAX_ADR_LEN", GetMaxLength( ContactField.Address ) ) );
			SetSupported( ContactField.POBox, iSection.GetBoolOrDefault( iPrefix + "HAS_ADR_POBOX", IsSupported( ContactField.POBox ) ) );
			SetMaxLength( ContactField.POBox, iSection.GetIntOrDefault( iPrefix + "MAX_ADR_POBOX_LEN", GetMaxLength( ContactField.POBox ) ) );
			SetSupported( ContactField.Extended, iSection.GetBoolOrDefault( iPrefix + "HAS_ADR_EXTENDED", IsSupported( ContactField.Extended ) ) );
			SetMaxLength( ContactField.Extended, iSection.GetIntOrDefault( iPrefix + "MAX_ADR_EXTENDED_LEN", GetMaxLength( ContactField.Extended ) ) );
			SetSupported( ContactField.Street, iSection.GetBoolOrDefault( iPrefix + "HAS_ADR_STREET", IsSupported( ContactField.Street ) ) );
			SetMaxLength( ContactField.Street, iSection.GetIntOrDefault( iPrefix + "MAX_ADR_STREET_LEN", GetMaxLength( ContactField.Street ) ) );
			SetSupported( ContactField.Locality, iSection.GetBoolOrDefault( iPrefix + "HAS_ADR_LOCALITY", IsSupported( ContactField.Locality ) ) );
			SetMaxLength( ContactField.Locality, iSection.GetIntOrDefault( iPrefix + "MAX_ADR_LOCALITY_LEN", GetMaxLength( ContactField.Locality ) ) );
			SetSupported( ContactField.Region, iSection.GetBoolOrDefault( iPrefix + "HAS_ADR_REGION", IsSupported( ContactField.Region ) ) );
			SetMaxLength( ContactField.Region, iSection.GetIntOrDefault( iPrefix + "MAX_ADR_REGION_LEN", GetMaxLength( ContactField.Region ) ) );
			SetSupported( ContactField.Postal, iSection.GetBoolOrDefault( iPrefix + "HAS_ADR_POSTAL", IsSupported( ContactField.Postal ) ) );
			SetMaxLength( ContactField.Postal, iSection.GetIntOrDefault( iPrefix + "MAX_ADR_POSTAL_LEN", GetMaxLength( ContactField.Postal ) ) );
			SetSupported( ContactField.Country, iSection.GetBoolOrDefault( iPrefix + "HAS_ADR_COUNTRY", IsSupported( ContactField.Country ) ) );
			SetMaxLength( ContactField.Country, iSection.GetIntOrDefault( iPrefix + "MAX_ADR_COUNTRY_LEN", GetMaxLength( ContactField.Country ) ) );

			SetTypes( ContactField.Telephone, ParseTypes( iSection.GetStringOrDefault( iPrefix + "TEL_PROPERTIES", "" ), ',', GetTypes( ContactField.Telephone ) ) );
			// Example: HAS_TEL false zeroes the limits. An absent MAX_TEL_COUNT and MAX_TEL_LEN
			// then reapply those zeros, so the field stays off. A MAX_TEL_LEN of 20 would turn it
			// back on.
			SetSupported( ContactField.Telephone, iSection.GetBoolOrDefault( iPrefix + "HAS_TEL", IsSupported( ContactField.Telephone ) ) );
			SetMaxCount( ContactField.Telephone, iSection.GetIntOrDefault( iPrefix + "MAX_TEL_COUNT", GetMaxCount( ContactField.Telephone ) ) );
			SetMinCount( ContactField.Telephone, iSection.GetIntOrDefault( iPrefix + "MIN_TEL_COUNT", GetMinCount( ContactField.Telephone ) ) );
			SetMaxLength( ContactField.Telephone, iSection.GetIntOrDefault( iPrefix + "MAX_TEL_LEN", GetMaxLength( ContactField.Telephone ) ) );

			SetTypes( ContactField.eMail, ParseTypes( iSection.GetStringOrDefault( iPrefix + "EMAIL_PROPERTIES", "" ), ',', GetTypes( ContactField.eMail ) ) );
			SetSupported( ContactField.eMail, iSection.GetBoolOrDefault( iPrefix + "HAS_EMAIL", IsSupported( ContactField.eMail ) ) );
			SetMaxCount( ContactField.eMail, iSection.GetIntOrDefault( iPrefix + "MAX_EMAIL_COUNT", GetMaxCount( ContactField.eMail ) ) );
			SetMinCount( ContactField.eMail, iSection.GetIntOrDefault( iPrefix + "MIN_EMAIL_COUNT", GetMinCount( ContactField.eMail ) ) );
			SetMaxLength( ContactField.eMail, iSection.GetIntOrDefault( iPrefix + "MAX_EMAIL_LEN", GetMaxLength( ContactField.eMail ) ) );

			SetSupported( ContactField.Label, iSection.GetBoolOrDefault( iPrefix + "HAS_LABEL", IsSupported( ContactField.Label ) ) );
			SetMaxLength( ContactField.Label, iSection.GetIntOrDefault( iPrefix + "MAX_LABEL_LEN", GetMaxLength( ContactField.Label ) ) );

			SetSupported( ContactField.Note, iSection.GetBoolOrDefault( iPrefix + "HAS_NOTE", IsSupported( ContactField.Note ) ) );
			SetMaxLength( ContactField.Note, iSection.GetIntOrDefault( iPrefix + "MAX_NOTE_LEN", GetMaxLength( ContactField.Note ) ) );

			SetTypes( ContactField.URL, ParseTypes( iSection.GetStringOrDefault( iPrefix + "URL_PROPERTIES", "" ), ',', GetTypes( ContactField.URL ) ) );
			SetSupported( ContactField.URL, iSection.GetBoolOrDefault( iPrefix + "HAS_URL", IsSupported( ContactField.URL ) ) );
			SetMaxCount( ContactField.URL, iSection.GetIntOrDefault( iPrefix + "MAX_URL_COUNT", GetMaxCount( ContactField.URL ) ) );
			SetMinCount( ContactField.URL, iSection.GetIntOrDefault( iPrefix + "MIN_URL_COUNT", GetMinCount( ContactField.URL ) ) );
			SetMaxLength( ContactField.URL, iSection.GetIntOrDefault( iPrefix + "MAX_URL_LEN", GetMaxLength( ContactField.URL ) ) );

			SetSupported( ContactField.Org, iSection.GetBoolOrDefault( iPrefix + "HAS_ORG", IsSupported( ContactField.Org ) ) );
			SetMaxLength( ContactField.Org, iSection.GetIntOrDefault( iPrefix + "MAX_ORG_LEN", GetMaxLength( ContactField.Org ) ) );

			SetSupported( ContactField.Mailer, iSection.GetBoolOrDefault( iPrefix + "HAS_MAILER", IsSupported( ContactField.Mailer ) ) );
			SetMaxLength( ContactField.Mailer, iSection.GetIntOrDefault( iPrefix + "MAX_MAILER_LEN", GetMaxLength( ContactField.Mailer ) ) );

			SetSupported( ContactField.Geo, iSection.GetBoolOrDefault( iPrefix + "HAS_GEO", IsSupported( ContactField.Geo ) ) );
			SetMaxLength( ContactField.Geo, iSection.GetIntOrDefault( iPrefix + "MAX_GEO_LEN", GetMaxLength( ContactField.Geo ) ) );

			SetSupported( ContactField.Title, iSection.GetBoolOrDefault( iPrefix + "HAS_TITLE", IsSupported( ContactField.Title ) ) );
			SetMaxLength( ContactField.Title, iSection.GetIntOrDefault( iPrefix + "MAX_TITLE_LEN", GetMaxLength( ContactField.Title ) ) );

			SetSupported( ContactField.Role, iSection.GetBoolOrDefault( iPrefix + "HAS_ROLE", IsSupported( ContactField.Role ) ) );
			SetMaxLength( ContactField.Role, iSection.GetIntOrDefault( iPrefix + "MAX_ROLE_LEN", GetMaxLength( ContactField.Role ) ) );

			// FullName and Group have only a length key, so that value alone decides their
			// support.
			SetMaxLength( ContactField.FullName, iSection.GetIntOrDefault( iPrefix + "MAX_FULLNAME_LEN", GetMaxLength( ContactField.FullName ) ) );

			SetMaxLength( ContactField.Group, iSection.GetIntOrDefault( iPrefix + "MAX_GROUP_LEN", GetMaxLength( ContactField.Group ) ) );

			// These inherited settings are read into the base properties, with their current
			// values as defaults.
			this.MaxPictureSize = iSection.GetIntOrDefault( iPrefix + "MAX_PHOTO_SIZE", MaxPictureSize );
			this.MaxLogoSize = iSection.GetIntOrDefault( iPrefix + "MAX_LOGO_SIZE", MaxLogoSize );
			this.PhoneAllowedChars = iSection.GetStringOrDefault( iPrefix + "TEL_ALLOWED_CHAR", PhoneAllowedChars );

			this.PrefPictWidth = iSection.GetIntOrDefault( iPrefix + "PREF_PICT_WIDTH", PrefPictWidth );
			this.PrefPictHeight = iSection.GetIntOrDefault( iPrefix + "PREF_PICT_HEIGHT", PrefPictHeight );
			this.MaxPictWidth = iSection.GetIntOrDefault( iPrefix + "MAX_PICT_WIDTH", MaxPictWidth );
			this.MaxPictHeight = iSection.GetIntOrDefault( iPrefix + "MAX_PICT_HEIGHT", MaxPictHeight );

			DumpCaps( "Override" );
			sLogger.Warning( "-----------------------------------------------------------------" );
		}

		/// <summary>
		/// Writes one line per record, at Warning level when the field is supported or has any
		/// positive limit and at Info level otherwise, then the inherited settings. It runs after
		/// LoadDefaults, after a successful DeserializeFrom, at the end of LoadOverrides and when a
		/// stream version is rejected.
		/// </summary>
		private void DumpCaps( string iInformation )
		{
			sLogger.WarningFormat( "BEGIN OF LOGDEBUG ({0}) [{1}]", mOwner, iInformation );
			foreach ( ContactCapabilities.ContactField key in mCaps.Keys )
			{
				FieldCapability lMale = mCaps[key];
				StringBuilder lSb = new StringBuilder();
				lSb.Append( FieldName( key ) );
				lSb.Append( " SUPPORTED[" );
				lSb.Append( lMale.Supported );
				lSb.Append( "] LEN[" );
				lSb.Append( lMale.MaxLength );
				lSb.Append( "] MIN[" );
				lSb.Append( lMale.MinCount );
				lSb.Append( "] MAX[" );
				lSb.Append( lMale.MaxCount );
				lSb.Append( "] TYPES" );
				lSb.Append( PhoneBookCapabilities.CapsToString( (int)lMale.Types, lMale.ExtTypes ) );

				if ( lMale.Supported || lMale.MaxLength > 0 || lMale.MinCount > 0 || lMale.MaxCount > 0 )
					sLogger.Warning( lSb.ToString() );
				else
					sLogger.Info( lSb.ToString() );
			}

			sLogger.WarningFormat( "MaxPictureSize = {0}", MaxPictureSize );
			sLogger.WarningFormat( "MaxLogoSize = {0}", MaxLogoSize );
			sLogger.WarningFormat( "PhoneAllowedChars = {0}", PhoneAllowedChars );
			sLogger.WarningFormat( "Name _AllowedChars = {0}", Name_AllowedCharsPattern );
			sLogger.WarningFormat( "PrefPictWidth = {0}", PrefPictWidth );
			sLogger.WarningFormat( "PrefPictHeight = {0}", PrefPictHeight );
			sLogger.WarningFormat( "MaxPictWidth = {0}", MaxPictWidth );
			sLogger.WarningFormat( "MaxPictHeight = {0}", MaxPictHeight );

			sLogger.Warning( "END OF LOGDEBUG" );
		}
	}
}
