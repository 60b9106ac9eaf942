/*
 * Reads a capabilities XML document, checks it against a DTD loaded from resources, and uses it to
 * set the limits of a ContactCapabilities object. ParseWithRepository loads the document, picks
 * one REPOSITORY element, keeps its ContactsCapacity and builds a ContactRepository from it.
 * FillContactCaps then merges that repository's lengths, counts and type flags into a caller's
 * ContactCapabilities, so it only has an effect after a successful parse. ContactCapsBase joins
 * the two steps and falls back to a built-in XML document when the given bytes cannot be parsed.
 * SimContactCaps and PhoneContactCaps are fixed presets that need no XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using App.Configuration;
using App.Contacts.Phone;
using App.Contacts.Sim;
using App.Contacts2;
using App.Obex;
using App.Obex2;
using CellBroadcast;
using CiscoVpn;
using Resources;
using SmartConnect;
using ContactField = App.Contacts2.ContactCapabilities.ContactField;
using CapabilityFlags = App.Storage.PhoneBookCapabilities.CapabilityFlags;

namespace App.Core
{
	/// <summary>
	/// Wrapper for Capabilities
	/// </summary>
	public class CapabilitiesParser 
	{
		#region Members

		/// <summary>
		/// Maximum number of entries
		/// </summary>
		protected int contactsCapacity;

		/// <summary>
		/// Repository
		/// </summary>
        protected ContactRepository capabilities;
        
		#endregion

		/// <summary>
		/// Until a parse succeeds, the capacity stays 0 and the repository stays null, and
		/// FillContactCaps then changes nothing.
		/// </summary>
		public CapabilitiesParser()
		{

            this.contactsCapacity = 0;
            this.capabilities = null;
		}

		#region Core functions

		#region Parsing Wme Capabilities Document
        /// <summary>
        /// Populate this entity by downloading capabilities
        /// </summary>
        /// <param name="xmlData"></param>
        public void Parse(Stream xmlData)
        {
            // A null repository id selects the first REPOSITORY element in document order.
            this.ParseWithRepository(xmlData, null);
        }
        /// <summary>
        /// Errors from LoadDocument propagate as they are, because the call is outside the try.
        /// Errors while selecting or reading the repository are wrapped in a CapabilitiesException.
        /// </summary>
        public void ParseWithRepository(Stream xmlData, string repositoryId)
        {
            // Request the data over the media
            XmlDocument xmlDocument = this.LoadDocument( xmlData );

							#region Create the Contact Caps from the received data

							// Select the repository
                            string xpath = "//REPOSITORY";
                            if (!string.IsNullOrEmpty(repositoryId))
                            {
                                // For example, repository id "contacts" gives the XPath
                                // //REPOSITORY[@Id='contacts'].
                                xpath += "[@Id='" + repositoryId + "']";
                            }

                            try
                            {
                                XmlNode contactRepoNode = xmlDocument.SelectSingleNode(xpath);
                                if (contactRepoNode == null)
                                {
                                    // Thrown inside the try, so the caller sees it wrapped in a
                                    // CapabilitiesException, like a missing ContactsCapacity
                                    // attribute or a non-integer value.
                                    throw new XPathException("The search with XPath <" + xpath + "> return nothing!");
                                }
                                // The capacity is stored before the repository is built, so if the
                                // ContactRepository constructor throws, the new capacity is kept
                                // together with the previous repository.
                                contactsCapacity = int.Parse(contactRepoNode.Attributes["ContactsCapacity"].Value);

                                // Get the first description of the entity
                                this.capabilities = new ContactRepository(contactRepoNode);

                                // Optionally display the result
                                if (Log.IsDebug)
                                {
                                    Log.LogDebug(ToString());
                                }
                            }
                            catch (Exception e)
                            {
                                throw new CapabilitiesException("Fail to parse the capabilities!", e);
                            }

							#endregion
		}
		#endregion

		#region Parsing document

		/// <summary>
		/// Loads the stream through a reader that checks the DTD. Validation problems are gathered
		/// by ValidationHandler and turned into one CapabilitiesException after loading; XML syntax
		/// errors throw directly. Both are logged and rethrown.
		/// </summary>
		private XmlDocument LoadDocument( Stream xmlData )
        {
            // Create doc
            XmlDocument doc = new XmlDocument();

            // Create a capabilities validation helper object
            ValidationHandler helper = new ValidationHandler();
            helper.hasError = false;
            try
            {
                // pour forcer la validation du document vis à vis de capabilities.dtd
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTD processing must be allowed, or the reader would reject the DOCTYPE before
                // any validation can run.
                settings.ProhibitDtd = false;
                settings.ValidationType = ValidationType.DTD;
                // Supplies the DTD from resources instead of fetching whatever URI the DOCTYPE
                // names.
                settings.XmlResolver = new CapabilityResolver();
                settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(helper.OnValidationError);
                XmlReader reader = XmlReader.Create(xmlData, settings);
                // Validation errors found during doc.Load are logged and set the flag, which is
                // checked once the load is done.
                doc.Load( reader );

                if (helper.hasError)
                {
                    // Thrown without a message; the specific validation errors were already logged
                    // by the handler.
                    throw new CapabilitiesException();
                }
            }
            catch (Exception ex)
            {
                // Log the exception
                Log.LogError(ex.ToString());

                // A bare rethrow keeps the original stack trace after the error is logged.
                throw;
            }

            return doc;
        }

		#endregion

		#region Export capabilities to Contact Caps
        /// <summary>
        /// Cast all capabilities from WME Capabilities Format to Sync4J Contact Format
        /// </summary>
        /// <param name="contactCaps"></param>
        public void FillContactCaps(ref ContactCapabilities contactCaps)
        {
            // ContactCaps is passed by ref, but this method only changes the object's contents and
            // never replaces the reference.
            if (contactCaps == null)
            {
                throw new ConnectionException("You must provide a non null argument!");
            }

            // Each limit uses the upper bound (Last) of the parsed range. Repeated fields add
            // their maximum occurrences to the existing max count, so calling this twice on the
            // same object doubles those counts.
            if (this.capabilities != null)
            {
                // Fn
                if (this.capabilities.FullName.IsDefined)
                {
                    contactCaps.SetMaxLength(ContactField.FullName, this.capabilities.FullName.Length.Last);
                }
                
                
                // N
                if (this.capabilities.CompositeName.IsDefined)
                {
                    contactCaps.SetMaxLength(ContactField.Name, this.capabilities.CompositeName.FamilyLength.Last);
                    contactCaps.SetMaxLength(ContactField.FirstName, this.capabilities.CompositeName.GivenLength.Last);
                }

                // Photo
                if (this.capabilities.Photo.IsDefined)
                {
                    contactCaps.MaxPictureSize = this.capabilities.Photo.Size.Last;
                    contactCaps.MaxPictHeight = this.capabilities.Photo.PixelHeight.Last;
                    contactCaps.MaxPictWidth = this.capabilities.Photo.PixelWidth.Last;
                    // Writable only when the access string contains an upper-case "W".
                    contactCaps.CanWritePicture = this.capabilities.Photo.Access.Contains("W");
                }

                // Birthday
                if (this.capabilities.Birthday.IsDefined)
                {
                    // Birthday is marked unsupported when its maximum occurrence is 0, and
                    // supported otherwise.
                    contactCaps.SetSupported(ContactField.Birthday, this.capabilities.Birthday.Occurrence.Last != 0);
                }

                // Title
                if (this.capabilities.Title.IsDefined)
                {
                    contactCaps.SetMaxLength(ContactField.Title, this.capabilities.Title.Length.Last);
                }

                // Org
                if (this.capabilities.Organization.IsDefined)
                {
                    contactCaps.SetMaxLength(ContactField.Org, this.capabilities.Organization.SumLength.Last);
                }

                // Group
                if (this.capabilities.Group.IsDefined)
                {
                    contactCaps.SetMaxLength(ContactField.Group, this.capabilities.Group.Length.Last);
                }

                #region Address
                if (this.capabilities.AddressArray.Count > 0)
                {
                    // Starts from the types and extended types already on the object, so new flags
                    // are merged in rather than replacing them.
                    int allAddressTypes = (int)contactCaps.GetTypes(ContactField.Address);
                    List<CapabilityFlags> addressTypes = contactCaps.GetExtTypes( ContactField.Address ) == null ? new List<CapabilityFlags>() : new List<CapabilityFlags>(contactCaps.GetExtTypes( ContactField.Address ));

                    foreach (AddressElement contactAddress in this.capabilities.AddressArray)
                    {
                        // Max count grows by each element's maximum occurrence; starting from 0,
                        // address elements with maxima 1 and 2 give 3.
                        contactCaps.SetMaxCount(ContactField.Address, contactCaps.GetMaxCount(ContactField.Address) + contactAddress.Occurrence.Last);
                        // A type string such as "HOME;WORK" is split on ';' and turned into one
                        // OR-ed flag value by GetTypeFlags.
                        int addrType = this.GetTypeFlags(contactAddress.Type.Split(';'));

                        allAddressTypes |= addrType;
                        // Unlike the telephone, email, IM and URL loops, this adds exactly one
                        // extended type per address element, even when its flags are 0.
                        addressTypes.Add((CapabilityFlags)addrType);

                        // Use only the first address for gathering information
                        if (contactAddress == this.capabilities.AddressArray[0])
                        {
                            // For the moment only the first address is taken into account
                            contactCaps.SetMaxLength(ContactField.Street, contactAddress.StreetAddress_Length.Last);
                            contactCaps.SetMaxLength(ContactField.Extended, contactAddress.ExtendedAddress_Length.Last);
                            contactCaps.SetMaxLength(ContactField.Locality, contactAddress.Locality_Length.Last);
                            contactCaps.SetMaxLength(ContactField.POBox, contactAddress.PostOfficeBox_Length.Last);
                            contactCaps.SetMaxLength(ContactField.Postal, contactAddress.PostalCode_Length.Last);
                            contactCaps.SetMaxLength(ContactField.Region, contactAddress.Region_Length.Last);
                            contactCaps.SetMaxLength(ContactField.Country, contactAddress.Country_Length.Last);
                            contactCaps.SetMaxLength(ContactField.Address, contactAddress.SumLength.Last);
                        }
                    }

                    // An empty list is stored as null rather than as an empty array.
                    contactCaps.SetExtTypes(ContactField.Address, addressTypes.Count > 0 ? addressTypes.ToArray() : null);
                    // The combined flags are OR-ed onto the field's current types, so flags
                    // already present are kept.
                    contactCaps.SetTypes(ContactField.Address, (CapabilityFlags)((int)contactCaps.GetTypes(ContactField.Address) | allAddressTypes));
                }
                #endregion

                #region Telephones
                if (this.capabilities.TelNumberArray.Count > 0)
                {
                    int allTelTypes = (int)contactCaps.GetTypes(ContactField.Telephone);
                    List<CapabilityFlags> telTypes = contactCaps.GetExtTypes(ContactField.Telephone) == null ? new List<CapabilityFlags>() : new List<CapabilityFlags>(contactCaps.GetExtTypes( ContactField.Telephone ));

                    foreach (TlvList phoneNumber in this.capabilities.TelNumberArray)
                    {
                        int phoneTypes = this.GetTypeFlags(phoneNumber.Type.Split(';'));
                        allTelTypes |= phoneTypes;

                        // Adds one extended-type entry per allowed occurrence: type "WORK;VOICE"
                        // with a maximum of 2 adds Work|Voice twice. A type with no known flags
                        // adds nothing.
                        for (int i = phoneNumber.Occurrence.Last; i != 0; i--)
                        {
                            if (phoneTypes != 0)
                            {
                                telTypes.Add((CapabilityFlags)phoneTypes);
                            }
                        }

                        contactCaps.SetMaxCount(ContactField.Telephone, contactCaps.GetMaxCount(ContactField.Telephone) + phoneNumber.Occurrence.Last);

                        if (phoneNumber == this.capabilities.TelNumberArray[0])
                        {
                            // use first to get the size
                            contactCaps.SetMaxLength(ContactField.Telephone, phoneNumber.Length.Last);
                            // The first number sets the maximum length and the starting minimum
                            // count.
                            contactCaps.SetMinCount(ContactField.Telephone, phoneNumber.Occurrence.First);
                        }
                        else
                        {
                            // Later numbers can only raise the minimum: minimum occurrences 1, 0
                            // and 2 give a minimum count of 2.
                            contactCaps.SetMinCount(ContactField.Telephone, Math.Max(contactCaps.GetMinCount(ContactField.Telephone), phoneNumber.Occurrence.First));
                        }

                    }

                    contactCaps.SetExtTypes(ContactField.Telephone, telTypes.Count > 0 ? telTypes.ToArray() : null);
                    contactCaps.SetTypes(ContactField.Telephone, (CapabilityFlags)((int)contactCaps.GetTypes(ContactField.Telephone) | allTelTypes));
                }
                #endregion

                #region Email
                if (this.capabilities.EMailArray.Count > 0)
                {
                    int allMailTypes = (int)contactCaps.GetTypes(ContactField.eMail);
                    List<CapabilityFlags> mailTypes = contactCaps.GetExtTypes(ContactField.eMail) == null ? new List<CapabilityFlags>() : new List<CapabilityFlags>(contactCaps.GetExtTypes( ContactField.eMail ));

                    foreach (TypedLengthElement eMail in this.capabilities.EMailArray)
                    {
                        int eMailTypes = this.GetTypeFlags(eMail.Type.Split(';'));
                        allMailTypes |= eMailTypes;

                        for (int i = eMail.Occurrence.Last; i != 0; i--)
                        {
                            if (eMailTypes != 0)
                            {
                                mailTypes.Add((CapabilityFlags)eMailTypes);
                            }
                        }

                        // Only the first email element decides the maximum length.
                        if (eMail == this.capabilities.EMailArray[0])
                        {
                            contactCaps.SetMaxLength(ContactField.eMail, eMail.Length.Last);
                        }

                        contactCaps.SetMaxCount(ContactField.eMail, contactCaps.GetMaxCount(ContactField.eMail) + eMail.Occurrence.Last);
                    }

                    contactCaps.SetExtTypes(ContactField.eMail, mailTypes.Count > 0 ? mailTypes.ToArray() : null);
                    contactCaps.SetTypes(ContactField.eMail, (CapabilityFlags)((int)contactCaps.GetTypes(ContactField.eMail) | allMailTypes));
                }
                #endregion

                #region IM
                if (this.capabilities.InstantMessagingArray.Count > 0)
                {
                    int allMessTypes = (int)contactCaps.GetTypes(ContactField.IM);
                    List<CapabilityFlags> messTypes = contactCaps.GetExtTypes(ContactField.IM) == null ? new List<CapabilityFlags>() : new List<CapabilityFlags>(contactCaps.GetExtTypes( ContactField.IM ));

                    foreach (TypedValueElement imaddress in this.capabilities.InstantMessagingArray)
                    {
                        int imTypes = this.GetTypeFlags(imaddress.Type.Split(';'));
                        allMessTypes |= imTypes;

                        for (int i = imaddress.Occurrence.Last; i != 0; i--)
                        {
                            if (imTypes != 0)
                            {
                                messTypes.Add((CapabilityFlags)imTypes);
                            }
                        }

                        // Only the first IM element decides the maximum length.
                        if (imaddress == this.capabilities.InstantMessagingArray[0])
                        {
                            // use first to get the size
                            contactCaps.SetMaxLength(ContactField.IM, imaddress.Length.Last);
                        }

                        // For IM the sum of occurrence maxima goes to the maximum count.
                        contactCaps.SetMaxCount(ContactField.IM, contactCaps.GetMaxCount(ContactField.IM) + imaddress.Occurrence.Last);
                    }

                    contactCaps.SetExtTypes(ContactField.IM, messTypes.Count > 0 ? messTypes.ToArray() : null);
                    contactCaps.SetTypes(ContactField.IM, (CapabilityFlags)((int)contactCaps.GetTypes(ContactField.IM) | allMessTypes));
                }
                #endregion

                #region URL
                // Built the same way as email and IM: one extended type per occurrence, the length
                // from the first element, and max counts summed.
                if (this.capabilities.UrlArray.Count > 0)
                {
                    int allUrlTypes = (int)contactCaps.GetTypes(ContactField.URL);
                    List<CapabilityFlags> urlTypes = contactCaps.GetExtTypes(ContactField.URL) == null ? new List<CapabilityFlags>() : new List<CapabilityFlags>(contactCaps.GetExtTypes( ContactField.URL ));

                    foreach (LabelElement ContactUrl in this.capabilities.UrlArray)
                    {
                        int urlType = this.GetTypeFlags(ContactUrl.Type.Split(';'));
                        allUrlTypes |= urlType;

                        for (int i = ContactUrl.Occurrence.Last; i != 0; i--)
                        {
                            if (urlType != 0)
                            {
                                urlTypes.Add((CapabilityFlags)urlType);
                            }
                        }

  					
                        if (ContactUrl == this.capabilities.UrlArray[0])
                        {
                            // use first to get the size
                            contactCaps.SetMaxLength(ContactField.URL, ContactUrl.Length.Last);
                        }

                        contactCaps.SetMaxCount(ContactField.URL, contactCaps.GetMaxCount(ContactField.URL) + ContactUrl.Occurrence.Last);
                    }

                    contactCaps.SetExtTypes(ContactField.URL, urlTypes.Count > 0 ? urlTypes.ToArray() : null);
                    contactCaps.SetTypes(ContactField.URL, (CapabilityFlags)((int)contactCaps.GetTypes(ContactField.URL) | allUrlTypes));
                }
                #endregion

                #region Note
                // The note gets only a maximum length; no count or type is set.
                if (this.capabilities.Note.IsDefined)
                {
                    contactCaps.SetMaxLength(ContactField.Note, this.capabilities.Note.Length.Last);
                }
                #endregion
            }
        }
		#endregion

		#endregion

		#region Utilities
        /// <summary>
        /// Get the bit concatenation (OR) of enum indexes from 
        /// the string representation of the enumeration name
        /// </summary>
        /// <param name="capTypes">
        /// String array containing the list of the enum 
        /// type defined in the <see cref="CapabilityFlags"/>.
        /// </param>
        /// <returns></returns>
        private int GetTypeFlags(string[] capTypes) {
			// Returns 0 for an empty array or when no entry matches.
			int ret = 0;
			
			// The name-to-value table is rebuilt on every call from the CapabilityFlags names.
			HybridDictionary enumTyp = new HybridDictionary();
			
			// For each enumeration type, convert its value to its 
			foreach(string enumtyp in System.Enum.GetNames(typeof(CapabilityFlags))) {
				// get exactly its representation from the iterator string enum type 
				var strenumTyp = enumtyp.ToUpper();
				// The lookup ignores case, so each upper-cased name maps back to its own enum
				// value.
				int intEnumTyp = (int) System.Enum.Parse(
					typeof(CapabilityFlags), 
					strenumTyp,	true
				);
				
				// If two enum names differ only in case, the first one keeps the key.
				if(!enumTyp.Contains(strenumTyp)) {
					enumTyp.Add(strenumTyp, intEnumTyp);
				}
			}

			foreach(string capType in capTypes) {
				// Matching is case-sensitive against the upper-case keys: "HOME;VOICE;X" yields
				// Home|Voice and ignores "X", but "home" would add nothing.
				if(enumTyp.Contains(capType))
					ret |= (int)enumTyp[capType];
			}

			return ret;
		}
		#endregion

        /// <summary>
        /// 0 until a repository has been parsed.
        /// </summary>
        public int EntriesCapacity
        {
            get
            {
                return contactsCapacity;
            }
        }

		/// <summary>
		/// Write the Capabilities information into a string buffer
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// An empty repository part means no parse has succeeded yet.
			return string.Format("ChildCapacity:{0}, [{1}]", this.contactsCapacity, this.capabilities == null ? "" : this.capabilities.ToString());
		}

        /// <summary>
        /// Gives the validating reader the DTD stored in resources, so validation does not depend
        /// on where the document's DOCTYPE points.
        /// </summary>
        private class CapabilityResolver : XmlUrlResolver
        {
            #region Core implementation

            /// <summary>
            /// DTD Schema sensitive implementation
            /// </summary>
            /// <param name="absoluteUri">Uri triggered to the resolver</param>
            /// <param name="role"></param>
            /// <param name="ofObjectToReturn"></param>
            /// <returns></returns>
            public override object GetEntity(System.Uri absoluteUri, string role, System.Type ofObjectToReturn)
            {
				// Every requested URI, whatever it is, resolves to this same DTD text.
				string dtd = CapabilityResources.WmeCapabilities_dtd;
                // The DTD string is turned into bytes with HexBuffer.EncodeString and UTF-8, then
                // wrapped in a new stream.
                return new System.IO.MemoryStream(HexBuffer.EncodeString(dtd, new System.Text.UTF8Encoding()));
            }

            /// <summary>
            /// URI resolution itself is left to the base class; only the fetched content is
            /// replaced.
            /// </summary>
            public override Uri ResolveUri(Uri baseUri, string relativeUri)
            {
                return base.ResolveUri(baseUri, relativeUri);
            }

            #endregion
        }

        /// <summary>
        /// Collects validation events for LoadDocument, which checks the flag after loading.
        /// </summary>
        private sealed class ValidationHandler
        {
            #region Constructor
            /// <summary>
            /// Constructs .
            /// </summary>
            public ValidationHandler()
            {
            }
            #endregion

            /// <summary>
            /// DTD Schema sensitive handler of template (Criteria &amp; Capabilities) decoding
            /// </summary>
            /// <param name="sender">Upper document element</param>
            /// <param name="vargs">Child document definition</param>
            public void OnValidationError(object sender, System.Xml.Schema.ValidationEventArgs vargs)
            {
                // Severity is only logged, not checked, so a warning sets the flag just as an
                // error does and also fails the load.
                string s = "Capabilities validation " + vargs.Severity + "\t Ligne : " + vargs.Exception.LineNumber + " Position : " + vargs.Exception.LinePosition + "\r\n" + vargs.Message + "\r\n";
                Log.LogError(s);
                // Only records the error; LoadDocument checks the flag after loading.
                hasError = true;
            }

            /// <summary>
            /// LoadDocument sets this to false before loading, and only this handler sets it to
            /// true.
            /// </summary>
            public bool hasError;
        }
	}
}

namespace App.VCardMessaging
{
	/// <summary>
	/// This class permit to construct strict SyncML elements
	/// </summary>
	public abstract class ContactCapsBase : App.Core.CapabilitiesParser 
	{

        #region Members
        /// <summary>
        /// Created once per instance; each call to SetCapabilitiesFromXml merges into this same
        /// object.
        /// </summary>
        protected ContactCapabilities contactCaps;

        #endregion

        /// <summary>
        /// Constructor for the core capabilities
        /// </summary>
        public ContactCapsBase()
        {
            // The name "WME" is passed to the ContactCapabilities constructor.
            contactCaps = new ContactCapabilities("WME");
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="xmlContactCaps"></param>
		/// <param name="repositoryId"></param>
		public void SetCapabilitiesFromXml(byte[] xmlContactCaps, string repositoryId) {
			// 
			// Verify if we can get the capabilities from the phone
			//
			try {
				// Any failure in the first parse, whether validation, a missing repository or a
				// bad attribute, leads to the fallback below.
				System.IO.MemoryStream xmlData = new System.IO.MemoryStream(xmlContactCaps);

				base.ParseWithRepository(xmlData, repositoryId);
			}

			catch (Exception ex) {
				string s = "Capabilities: Unable to set capabilities from handset:\n" + ex.ToString();
				Log.LogError(s);

				// The fallback parses the built-in capabilities XML with the same repository id.
				// If that also fails, the exception leaves this method and the fill step is
				// skipped.
				string capsStr = CapabilityResources.WmeCapabilities_xml;
				byte[] caps = HexBuffer.EncodeString(capsStr, new System.Text.UTF8Encoding());
				System.IO.MemoryStream xmlData = new System.IO.MemoryStream(caps);				
				
				base.ParseWithRepository(xmlData, repositoryId);
			}

			// Now Cast to generic contact caps (SyncML format)
			this.FillContactCaps(ref contactCaps);
		}

		#region public properties

		/// <summary>
		/// Get the ContactCaps object
		/// </summary>
		public ContactCapabilities ContactCaps
		{
			get
			{
				// Returns the same instance that FillContactCaps updated, so callers see every
				// later merge.
				return contactCaps;
			}
		}
		#endregion
	}

    /// <summary>
    /// Adds nothing to ContactCapsBase; it behaves exactly like the base.
    /// </summary>
    public class DefaultCapabilities : ContactCapsBase
    {
        public DefaultCapabilities()
        {
        }
    }

    /// <summary>
    /// Also adds nothing to ContactCapsBase.
    /// </summary>
    public class XmlCapabilities : ContactCapsBase
    {
        public XmlCapabilities()
        {
        }
    }
}

namespace App.VCardMessaging
{
    /// <summary>
    /// Fixed SIM limits: a name of up to 14 characters and exactly one telephone number with no
    /// type flags. Name and Telephone are passed to ParseMandatoryFields, split with ',' and '|'.
    /// </summary>
    public class SimContactCaps : ContactCapabilities
    {
        /// <summary>
        /// Used only as the maximum telephone length, 128.
        /// </summary>
        protected const int ContactFlags = 128;

        public SimContactCaps()
            : base("WMobile SIM")
        {
            this.SetMaxLength(ContactField.Name, 14);

            // 1 Tel max required
            this.SetMaxCount(ContactField.Telephone, 1);
            // Minimum and maximum are both 1, so every entry carries exactly one number.
            this.SetMinCount(ContactField.Telephone, 1);

            this.SetMaxLength(ContactField.Telephone, ContactFlags);
            this.SetTypes(ContactField.Telephone, CapabilityFlags.None);
            
            
            this.ParseMandatoryFields("Name,Telephone", ',', '|');
        }
    }
}

namespace App.VCardMessaging
{
    /// <summary>
    /// Fixed phone-memory limits. Most text fields get a maximum length of NameFlags, which is 256.
    /// </summary>
    public class PhoneContactCaps : ContactCapabilities
    {
        protected const int NameFlags = 256;
        protected const int MaxEntries = 3;


        public PhoneContactCaps() : base("WMobile Phone")
        {
            this.SetMaxLength(ContactField.FullName, NameFlags);
            this.SetMaxLength(ContactField.Name, NameFlags);
            this.SetMaxLength(ContactField.FirstName, NameFlags);

            // Pictures are limited to 8192 bytes and 72 by 72 pixels; logos are disabled with 0
            // bytes.
            MaxPictureBytes = 8 * 1024;
            MaxPictureWidth = 4 * 18;
            MaxPictureHeight = 4 * 18;

            this.SetMaxLength(ContactField.Title, NameFlags);
            this.SetMaxLength(ContactField.Org, NameFlags);
            this.SetMaxLength(ContactField.Group, NameFlags);


            MaxLogoBytes = 0;
            this.SetSupported(ContactField.Birthday, true);


            // From zero to six numbers, matching the six extended types listed below: preferred,
            // work voice, work fax, home preferred, home voice and home fax.
            this.SetMaxCount(ContactField.Telephone, 6);
            this.SetMinCount(ContactField.Telephone, 0);

            this.SetMaxLength(ContactField.Telephone, NameFlags);
            this.SetTypes(ContactField.Telephone, CapabilityFlags.All_Tel);

            this.SetExtTypes(ContactField.Telephone, new CapabilityFlags[] {
                    CapabilityFlags.Pref | CapabilityFlags.Work | CapabilityFlags.Voice,
                    CapabilityFlags.Work | CapabilityFlags.Voice,
                    CapabilityFlags.Work | CapabilityFlags.Fax,
                    CapabilityFlags.Pref | CapabilityFlags.Home | CapabilityFlags.Voice,
                    CapabilityFlags.Home | CapabilityFlags.Voice,
                    CapabilityFlags.Home | CapabilityFlags.Fax });

            this.SetMaxCount(ContactField.eMail, 3);
            this.SetMaxLength(ContactField.eMail, NameFlags);
            this.SetTypes(ContactField.eMail, CapabilityFlags.All_EMail);

            // Up to two addresses, typed Home or Work.
            this.SetMaxCount(ContactField.Address, 2);

            this.SetMaxLength(ContactField.Address, NameFlags);
            this.SetMaxLength(ContactField.POBox, NameFlags);
            this.SetMaxLength(ContactField.Extended, NameFlags);
            this.SetMaxLength(ContactField.Street, NameFlags);
            this.SetMaxLength(ContactField.Locality, NameFlags);
            this.SetMaxLength(ContactField.Region, NameFlags);
            this.SetMaxLength(ContactField.Postal, NameFlags);
            this.SetMaxLength(ContactField.Country, NameFlags);
            this.SetTypes(ContactField.Address, CapabilityFlags.All_Addr);
            this.SetExtTypes(ContactField.Address, new CapabilityFlags[] {
                    CapabilityFlags.Home,
                    CapabilityFlags.Work });

            this.SetMaxCount(ContactField.URL, 1);
            this.SetMaxLength(ContactField.URL, NameFlags);
            this.SetTypes(ContactField.URL, CapabilityFlags.All);

            // IM is allowed no entries even though it is given a length and all types.
            this.SetMaxCount(ContactField.IM, 0);
            this.SetMaxLength(ContactField.IM, NameFlags);
            this.SetTypes(ContactField.IM, CapabilityFlags.All);

            // Notes may be up to 8192 characters.
            this.SetMaxLength(ContactField.Note, 8 * 1024);
        }
    }
}
