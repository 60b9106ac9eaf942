/*
 * Base for phonebook stores that move contacts as vCards over a channel. Configuration sets the
 * encoder options and a capability object. Device capability text is parsed line by line into
 * field counts, lengths and type flags. ReadCard and WriteCard wrap the abstract core methods,
 * swapping the device's group property name with a common one, and ApplyOperations runs a batch of
 * writes and deletes through them. Certain storage errors during a write are latched in lastError
 * and rethrown by later writes until Open or Flush clears them.
 */
using System;
using System.Collections;
using System.IO;
using App.Configuration;
using App.Contacts;
using App.Ndis;
using App.Storage;
using App.SyncAt;
using CountedFields;
using Devices;

namespace App.Contacts2
{
	public abstract class VCardProviderBase : IPhonebookStore
	{
		protected IConfigStore config;
		/// <summary>
		/// Set only by WriteCard, for the three error codes it checks. Cleared only by Open and
		/// Flush.
		/// </summary>
		protected Exception lastError = null;
		protected ContactCapabilities caps;
		protected string groupPropName;
		/// <summary>
		/// totalRecords and maxRecords are filled by ParseCapabilities from the device text.
		/// </summary>
		protected int totalRecords;
		protected int maxRecords;
		protected EncoderSettings encoderParams = new EncoderSettings();

        public VCardProviderBase(IConfigStore iCfg)
		{
			this.config = iCfg;
			// The capability key is "MANUFACTURER-MODEL". With neither setting present it becomes
			// "???-".
			this.caps = new ContactCapabilities(iCfg.GetStringOrDefault("MANUFACTURER", "???")+"-"
				+iCfg.GetStringOrDefault("MODEL", ""));
			((PhoneBookCapabilities)this.caps).EmptyNameSupported = iCfg.GetBoolOrDefault("VCFCAPS_SUPPORT_EMPTY_NAME", true);
		}

		public virtual ContactCapabilities CreateCaps()
		{
			return new ContactCapabilities("");
		}

		/// <summary>
		/// Order matters here. Fixed defaults come first, then LoadCaps applies the VCFCAPS_
		/// overrides, and last the picture sizes are filled only where they still hold the
		/// placeholder values.
		/// </summary>
		public virtual bool Initialize(Channel iChannel)
		{
			// Default VCF caps
			encoderParams.Version = (VCardVersion2)
				config.GetIntValue("VCF_VERSION", 2);
			encoderParams.EncodingNameIsUpperCase = config.GetBoolOrDefault("VCF_ENCODING_IS_UPPERCASE", false);
			encoderParams.Support8Bits = config.GetBoolOrDefault("VCF_8BIT_SUPPORT", true);
			encoderParams.SupportLongLines = config.GetBoolOrDefault("VCF_LONG_LINES_SUPPORT", true);
			// The IM count is zeroed before the overrides load.
			caps.SetMaxCount(ContactCapabilities.ContactField.IM, 0);
			groupPropName = config.GetRawString("VCF_GROUP_PROP_NAME");

			// Get the VCF Caps from the configuration
			this.LoadCaps("VCFCAPS_");
			
			// Set default values for some entries
			if (caps.PrefPictWidth == 120 && caps.PrefPictHeight == 120)
			{
				caps.PrefPictWidth = config.GetIntValue("SCREEN_WIDTH", caps.PrefPictWidth);
				caps.PrefPictHeight = config.GetIntValue("SCREEN_HEIGHT", caps.PrefPictHeight);
			}
			if (caps.MaxPictWidth == 999 && caps.MaxPictHeight == 999)
			{
				caps.MaxPictWidth = caps.PrefPictWidth;
				caps.MaxPictHeight = caps.PrefPictHeight;
			}
			return true;
		}

		/// <summary>
		/// An empty config array returns the given default. Otherwise each value keeps only its low
		/// byte, so 0x1A3 becomes flag value 0xA3.
		/// </summary>
		PhoneBookCapabilities.CapabilityFlags[] GetTimeSets(string iValue, PhoneBookCapabilities.CapabilityFlags[] iDefValue)
		{
			int[] sets = config.GetIntArray(iValue);
			if (sets.Length == 0) return iDefValue;
			ArrayList lst = new System.Collections.ArrayList(sets.Length);
			foreach (int s in sets)
			{
				lst.Add((PhoneBookCapabilities.CapabilityFlags)(s & 0xFF));
			}
			return (PhoneBookCapabilities.CapabilityFlags[])lst.ToArray(typeof(PhoneBookCapabilities.CapabilityFlags));				
		}

		public void LoadCaps(string iPrefix)
		{
			caps.LoadOverrides(config, iPrefix);
		}

		/// <summary>
		/// By default incremental sync is not offered: this returns false with a count of -1.
		/// </summary>
		public virtual bool SyncCards(Channel iChannel, string iAlea, ArrayList oUpdated, ArrayList oRemoved, out int oTotalCount)
		{
			oTotalCount = -1;
			return false;
		}

		/// <summary>
		/// Returns the core result untouched when it is null or no group property is configured.
		/// </summary>
		public VCard ReadCard(Channel iChannel, string iId)
		{
			VCard vcard = this.ReadCardCore(iChannel, iId);
			// The device's own group property is renamed to X-QUASATO-GROUP on read, and WriteCard
			// reverses this.
			if (vcard != null && groupPropName != null && groupPropName != "")
			{
				vcard.RenameField(groupPropName, "X-QUASATO-GROUP");
			}
			return vcard;
		}

		public virtual void DeleteCard(Channel iChannel, string iId)
		{
		}

		/// <summary>
		/// A latched error fails the write at once, before anything is sent.
		/// </summary>
		public string WriteCard(Channel iChannel, VCard iCard, string iId)
		{
			if (lastError != null)
			{
				throw lastError;
			}
			bool bResetProp = false;
			if (groupPropName != null && groupPropName != "")
			{
				// bResetProp records whether the rename happened. The finally block uses it to
				// restore the caller's card only in that case, even when the write throws.
				bResetProp = iCard.RenameField("X-QUASATO-GROUP", groupPropName);
			}
			string newId = "";
			try
			{
				newId = this.WriteCardCore(iChannel, iCard, iId);
			}
			catch(GsmErrorException ph)
			{
				// Only out-of-memory, PUK-required and memory-full errors are latched, but every
				// GsmErrorException is rethrown.
				if (((ErrorException)ph).ErrCode == FileErrorCode.ENOMEM || ph.GenericError == ModemErrorCode.SIM_PUK_Required || ModemErrorCode.Memory_full == ph.GenericError)
				{
					lastError = ph;
				}
				throw;
			}
			finally
			{
				if (bResetProp) iCard.RenameField(groupPropName, "X-QUASATO-GROUP");
			}
			return newId;
		}

		/// <summary>
		/// A null VCard means delete. Otherwise the card is written and the returned id is stored
		/// on the operation. Errors for one operation go to Operation.Error and the loop continues.
		/// </summary>
		public virtual void ApplyOperations(Channel iChannel, IContact[] iOperations, OperationProgressHandler iProgress)
		{
			Exception exception = null;
			foreach (IContact Operation in iOperations)
			{
				// Once a GsmOtherException has been caught, or the channel is aborting, every
				// remaining operation gets that exception as its error. Those operations are
				// skipped, with no progress callbacks.
				if (exception != null)
				{
					Operation.Error = exception;
                    continue;
				}

				if (iProgress != null) iProgress(Operation, 0, 100);
				try
				{
					Operation.Error = null;
					if (Operation.VCard == null)
					{
						this.DeleteCard(iChannel, Operation.Id);
					}
					else
					{
						Operation.Id = this.WriteCard(iChannel, Operation.VCard, Operation.Id);
					}
				}
				catch (GsmOtherException e)
				{
					exception = e;
					Operation.Error = e;
				}
				catch (Exception e)
				{
					Operation.Error = e;
				}
				if (iProgress != null) iProgress(Operation, 100, 100);

				// Abort is checked after each operation, so the current one finishes first. A new
				// GsmOtherException then stops the rest.
				if (exception == null && iChannel.Aborting)
				{
					exception = new GsmOtherException();
				}
			}
		}


		public virtual string GetFingerprint(Channel iChannel)
		{
			return "";
		}
		public virtual void ResetStore(Channel iChannel)
		{
		}
		public virtual void Flush(Channel iChannel)
		{
			this.lastError = null;
		}
		public virtual void Open(Channel iChannel)
		{
			this.lastError = null;
		}
		public virtual void Reset()
		{
			// Clearing caps makes IsValid false.
			caps = null;
		}
		public virtual bool IsValid
		{
			get { return (caps != null); }
		}
		public virtual int MaxSlots
		{
			get { return -1; }
		}
		public virtual EncoderSettings EncoderParams
		{
			get { return this.encoderParams; }
		}
		public virtual bool HasAleaSupport
		{
			get { return false; }
		}
		public virtual bool HasCardCountSupport
		{
			get { return false; }
		}

		public virtual ContactCapabilities Caps { get { return this.caps; } }

		/// <summary>
		/// Combines TYPE= tokens into flags, for example ";TYPE=HOME;CELL" gives 0x02|0x10 = 0x12.
		/// The inner pattern splits the captured list at ';', so "HOME;CELL" gives two tokens.
		/// </summary>
		protected int GetTypeFlags(string iText)
		{
			int f = 0;
			// Every ";TYPE=" group in the line is read, so flags from several groups add up.
			// Unknown tokens are ignored.
			var mTotal = System.Text.RegularExpressions.Regex.Match(iText, @";TYPE=(?<type>[A-Z;]+)");
			while (mTotal.Success)
			{
				var m = System.Text.RegularExpressions.Regex.Match(mTotal.Groups["type"].Value, @"(?<type>[A-Z]+)");
				while (m.Success)
				{
					switch (m.Groups["type"].Value)
					{
						case "PREF": f |= 0x01; break;
						case "HOME": f |= 0x02; break;
						case "WORK": f |= 0x04; break;
						case "CELL": f |= 0x10; break;
						case "FAX": f |= 0x08; break;
						case "PAGER": f |= 0x200; break;
						case "VOICE": f |= 0x100; break;
						default: break;
					}
					m = m.NextMatch();
				}
				mTotal = mTotal.NextMatch();
			}
			return f;
		}

		/// <summary>
		/// Reads the first "[i=v;...]" group. Example: "[1=20;3=5]" gives {20, 0, 5], since the
		/// list is padded with zeros up to each index and the value is stored at index minus one.
		/// Each index is a single digit. Returns null when there is no group or no pair.
		/// </summary>
		protected int[] ParseFieldIndexes(string iText)
		{
			System.Text.RegularExpressions.Match mCards = System.Text.RegularExpressions.Regex.Match(iText, @"\[(?<fields>[\d=;]*)\]");
			if (mCards.Success)
			{
				ArrayList values = new ArrayList();
				mCards = System.Text.RegularExpressions.Regex.Match(mCards.Groups["fields"].Value, @"(?<index>\d)=(?<val>\d+)");
				while (mCards.Success)
				{
					int ind = Int32.Parse(mCards.Groups["index"].Value);
					while (values.Count < ind) values.Add(0);
					values[ind - 1] = Int32.Parse(mCards.Groups["val"].Value);
					mCards = mCards.NextMatch();
				}
				if (values.Count > 0)
				{
					return (int[])values.ToArray(typeof(int)); ;
				}
			}
			return null;
		}
		/// <summary>
		/// Example: "TEL;TYPE=CELL:20" gives name TEL and length 20. A bracket group must come
		/// before the final ':', because only an optional '=' and digits may follow it.
		/// "N[1=20;2=15]:" has no length, so len falls back to 20, the first index.
		/// </summary>
		protected virtual void ParseLine(string iText)
		{
			// Get Line Name, Length
			System.Text.RegularExpressions.Match mLine = System.Text.RegularExpressions.Regex.Match(iText, @"^(?<name>[A-Z\-]+).*:(=)?((?<len>\d+))?$");
			if (mLine.Success)
			{
				// Any "UTF-7" in the line switches the fields encoding for the whole store.
				if (iText.IndexOf("UTF-7") != -1)
				{
					this.EncoderParams.FieldsEncoding = System.Text.Encoding.UTF7;
				}
				string name = mLine.Groups["name"].Value;
				int[] indexes = ParseFieldIndexes(iText);
				int len = 0;
				if (mLine.Groups["len"].Value != "")
				{
					len = Int32.Parse(mLine.Groups["len"].Value);
				}
				else if (indexes != null)
				{
					len = indexes[0];
				}
				switch (name)
				{
					case "N":
						// With two indexes, the first limits Name and the second limits FirstName.
						if (indexes != null && indexes.Length > 1)
						{
							caps.SetMaxLength(ContactCapabilities.ContactField.Name, indexes[0]);
							caps.SetMaxLength(ContactCapabilities.ContactField.FirstName, indexes[1]);
						}
						else if (indexes != null)
						{
							caps.SetMaxLength(ContactCapabilities.ContactField.Name, indexes[0]);
						}
						else
						{
							caps.SetMaxLength(ContactCapabilities.ContactField.Name, len);
						}

						break;
					case "TITLE":
						caps.SetMaxLength(ContactCapabilities.ContactField.Title, len);
						break;
					case "ORG":
						caps.SetMaxLength(ContactCapabilities.ContactField.Org, len);
						break;
					case "LOGO":
						caps.MaxLogoSize = len;
						break;
					case "PHOTO":
						caps.MaxPictureSize = len;
						break;
					case "ADR":
						// An ADR line without indexes is ignored. Index positions 1 to 7 map to
						// POBox, Extended, Street, Locality, Region, Postal and Country.
						if (indexes != null)
						{
							if (caps.GetMaxCount(ContactCapabilities.ContactField.Address) == 0)
							{
								caps.SetMaxCount(ContactCapabilities.ContactField.Address, 1);
							}
							if (indexes.Length > 0)
							{
								caps.SetMaxLength(ContactCapabilities.ContactField.POBox, indexes[0]);
							}
							if (indexes.Length > 1)
							{
								caps.SetMaxLength(ContactCapabilities.ContactField.Extended, indexes[1]);
							}
							if (indexes.Length > 2)
							{
								caps.SetMaxLength(ContactCapabilities.ContactField.Street, indexes[2]);
							}
							if (indexes.Length > 3)
							{
								caps.SetMaxLength(ContactCapabilities.ContactField.Locality, indexes[3]);
							}
							if (indexes.Length > 4)
							{
								caps.SetMaxLength(ContactCapabilities.ContactField.Region, indexes[4]);
							}
							if (indexes.Length > 5)
							{
								caps.SetMaxLength(ContactCapabilities.ContactField.Postal, indexes[5]);
							}
							if (indexes.Length > 6)
							{
								caps.SetMaxLength(ContactCapabilities.ContactField.Country, indexes[6]);
							}
							caps.SetTypes(ContactCapabilities.ContactField.Address, 
								(PhoneBookCapabilities.CapabilityFlags)((int)caps.GetTypes(ContactCapabilities.ContactField.Address) | GetTypeFlags(iText)));
						}
						break;
					case "TEL":
						// A TEL line ensures at least one slot. An X-TEL-FIELDS or X-TEL-TYPES
						// line sets the count outright, so a later one can lower it, even to 0.
						if (caps.GetMaxCount(ContactCapabilities.ContactField.Telephone) == 0)
						{
							caps.SetMaxCount(ContactCapabilities.ContactField.Telephone, 1);
						}
						caps.SetTypes(ContactCapabilities.ContactField.Telephone, 
							(PhoneBookCapabilities.CapabilityFlags)((int)caps.GetTypes(ContactCapabilities.ContactField.Telephone) | GetTypeFlags(iText)));
						// len may be 0 here. ParseCapabilities later fills in 20 for a telephone
						// field that has slots but no length.
						caps.SetMaxLength(ContactCapabilities.ContactField.Telephone, len);
						break;
					case "EMAIL":
						if (caps.GetMaxCount(ContactCapabilities.ContactField.eMail) == 0)
						{
							caps.SetMaxCount(ContactCapabilities.ContactField.eMail, 1);
						}
						caps.SetTypes(ContactCapabilities.ContactField.eMail, 
							(PhoneBookCapabilities.CapabilityFlags)((int)caps.GetTypes(ContactCapabilities.ContactField.eMail) | GetTypeFlags(iText)));
						caps.SetMaxLength(ContactCapabilities.ContactField.eMail, len);
						break;
					case "URL":
						if (caps.GetMaxCount(ContactCapabilities.ContactField.URL) == 0)
						{
							caps.SetMaxCount(ContactCapabilities.ContactField.URL, 1);
						}
						caps.SetTypes(ContactCapabilities.ContactField.URL,
							(PhoneBookCapabilities.CapabilityFlags)((int)caps.GetTypes(ContactCapabilities.ContactField.URL) | GetTypeFlags(iText)));
						caps.SetMaxLength(ContactCapabilities.ContactField.URL, len);
						break;
					case "BDAY":
						caps.SetSupported(ContactCapabilities.ContactField.Birthday, true);
						break;
					case "X-TEL-FIELDS":
					case "X-TEL-TYPES":
						caps.SetMaxCount(ContactCapabilities.ContactField.Telephone, len);
						break;
					case "X-ADR-FIELDS":
						caps.SetMaxCount(ContactCapabilities.ContactField.Address, len);
						break;
					case "X-EMAIL-FIELDS":
						caps.SetMaxCount(ContactCapabilities.ContactField.eMail, len);
						break;
					case "X-URL-FIELDS":
						caps.SetMaxCount(ContactCapabilities.ContactField.URL, len);
						break;
					default:
						// Any other name only counts if it equals the configured group property,
						// which then limits the Group length.
						if (name == groupPropName)
							caps.SetMaxLength(ContactCapabilities.ContactField.Group, len);
						break;
				}
			}
		}

		#region Get Capabilities
		/// <summary>
		/// Decodes the bytes as ASCII and returns -1 when no "Total-Records:" value is present.
		/// </summary>
		protected virtual int ParseTotalRecords(byte[] iCaps)
		{
			string file = System.Text.Encoding.ASCII.GetString(iCaps);
			System.Text.RegularExpressions.Regex total = new System.Text.RegularExpressions.Regex(@"Total-Records:(?<val>\d+)");
			System.Text.RegularExpressions.Match match = total.Match(file);
			if (match.Success)
			{
				return Int32.Parse(match.Groups["val"].Value);
			}
			return -1;
		}
		protected virtual void ParseCapabilities(byte[] iCaps)
		{
			string file = System.Text.Encoding.ASCII.GetString(iCaps);
			System.Text.RegularExpressions.Regex total = new System.Text.RegularExpressions.Regex(@"Total-Records:(?<val>\d+)");
			System.Text.RegularExpressions.Match match = total.Match(file);
			if (match.Success)
			{
				this.totalRecords = Int32.Parse(match.Groups["val"].Value);
			}
			// Maximum-Records wins. Otherwise the maximum is free plus used, so Total-Records 50
			// and Free-Records 200 give 250. With neither, maxRecords keeps its previous value.
			match = new System.Text.RegularExpressions.Regex(@"Maximum-Records:(?<val>\d+)").Match(file);
			if (match.Success)
			{
				this.maxRecords = Int32.Parse(match.Groups["val"].Value);
			}
			else
			{
				match = new System.Text.RegularExpressions.Regex(@"Free-Records:(?<val>\d+)").Match(file);
				if (match.Success)
				{
					this.maxRecords = Int32.Parse(match.Groups["val"].Value) + totalRecords;
				}
			}

			string line;
			StreamReader s = new StreamReader(new MemoryStream(iCaps));
			bool begin = false;
			// Only lines strictly between an exact "X-IRMC-FIELDS:" line and "<End>" are parsed.
			// Without the start line, nothing is parsed.
			while ((line = s.ReadLine()) != null)
			{
				if (!begin)
					begin = (line == "X-IRMC-FIELDS:");
				else
				{
					if (line == "<End>")
						break;
					this.ParseLine(line);
				}
			}
			// Fallback lengths for fields that have slots but no length: 20 for telephone, and 30
			// for e-mail and URL.
			if (caps.GetMaxCount(ContactCapabilities.ContactField.Telephone) > 0 && caps.GetMaxLength(ContactCapabilities.ContactField.Telephone) == 0)
			{
				caps.SetMaxLength(ContactCapabilities.ContactField.Telephone, 20);
			}
			if (caps.GetMaxCount(ContactCapabilities.ContactField.eMail) > 0 && caps.GetMaxLength(ContactCapabilities.ContactField.eMail) == 0)
			{
				caps.SetMaxLength(ContactCapabilities.ContactField.eMail, 30);
			}
			if (caps.GetMaxCount(ContactCapabilities.ContactField.URL) > 0 && caps.GetMaxLength(ContactCapabilities.ContactField.URL) == 0)
			{
				caps.SetMaxLength(ContactCapabilities.ContactField.URL, 30);
			}
		}
		#endregion

		#region Abstract functions
		/// <summary>
		/// Subclasses supply the device access. WriteCardCore returns the id under which the card
		/// was stored, and ApplyOperations writes that id back to the operation.
		/// </summary>
		public abstract void ListCardIds(Channel iChannel, ArrayList oIds);
		public abstract VCard ReadCardCore(Channel iChannel, string iId);
		public abstract string WriteCardCore(Channel iChannel, VCard iCard, string iId);
		#endregion
	}
}
