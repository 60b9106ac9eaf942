/*
 * Drives device-side DLL functions over RAPI for device identity, SIM, phonebook and SMS/MMS work.
 * InitializePaths has to succeed first: it confirms the companion software's registry key,
 * resolves four DLL paths and fills the static function-name and path fields that every query
 * reads. Short calls go through Invoke with one buffer each way. Phonebook calls use InvokeRapi in
 * stream mode, where InvokeRapiStream writes a TLV request into an IRapiStream and collects reply
 * TLVs until an end record carries the status. The encoders and path fields are static, so all
 * instances share them.
 */
namespace App.VCardMessaging
{
    using App.Configuration;
    using App.Contacts2;
    using App.Hotspots;
    using App.Ndis;
    using App.Storage;
    using CellBroadcast;
    using Channels;
    using CountedFields;
    using Quasato.Protocol.WindowsMobile;
    using System;
    using System.IO;
    using System.Text;
    using System.Threading;

    public class RapiContactStore : Devices.CeRapiDesktop
    {
        /// <summary>
        /// Names of exported functions and the DLL files holding them, one pair per device
        /// operation; being static, one InitializePaths call sets them for every instance, and they
        /// start out null.
        /// </summary>
        public static string SimAccessDllPath;
        public static string DeviceInfoDllPath;
        public static string MessagingDllPath;
        public static string ContactMgrDllPath;
        public static string ImsiFunction;
        public static string ImsiDllPath;
        public static string ImeiFunction;
        public static string ImeiDllPath;
        

        public static string ManufacturerFunction;
        public static string ManufacturerDllPath;
        public static string ModelFunction;
        public static string ModelDllPath;
        public static string PinStatusFunction;
        public static string PinStatusDllPath;
        public static string VerifyPinFunction;
        public static string VerifyPinDllPath;
        public static string SimCapsFunction;
        public static string SimCapsDllPath;
        public static string SimStatusFunction;
        public static string SimStatusDllPath;
        public static string AddEntryFunction;
        public static string AddEntryDllPath;
        public static string DeleteEntryFunction;
        public static string DeleteEntryDllPath;
        public static string ModifyEntryFunction;
        public static string ModifyEntryDllPath;
        public static string ReadEntryFunction;
        public static string ReadEntryDllPath;
        public static string ListEntriesFunction;
        public static string ListEntriesDllPath;
        public static string ContactsCapsFunction;
        public static string ContactsCapsDllPath;
        public static string SendPduFunction;
        public static string SendPduDllPath;
        public static string ListPduFunction;
        public static string ListPduDllPath;
        public static string ReadPduFunction;
        public static string ReadPduDllPath;
        public static string WritePduFunction;
        public static string WritePduDllPath;
        public static string DeletePduFunction;
        public static string DeletePduDllPath;
        public static string SendMessageFunction;
        public static string SendMessageDllPath;
        public static string MessageStatusFunction;
        public static string MessageStatusDllPath;
        public static string CancelMessageFunction;
        public static string CancelMessageDllPath;
        /// <summary>
        /// Shared by all instances and recreated by each constructor: Unicode decodes identity
        /// strings from the device-info DLL, ASCII encodes contact IDs and decodes IDs and
        /// integrity values.
        /// </summary>
        private static UnicodeEncoding unicodeEncoding;
        private static ASCIIEncoding asciiEncoding;

        #region "INITIALISATION"
        /// <summary>
        /// Hands the device to the base class, then replaces the static encoders, which every other
        /// instance also uses.
        /// </summary>
        public RapiContactStore(RapiDevice m_RapiDevice) :
            base(m_RapiDevice)
        {
            unicodeEncoding = new UnicodeEncoding();
            asciiEncoding = new ASCIIEncoding();
        }

        /// <summary>
        /// Returns false if the companion-software key is missing or any step throws, and true once
        /// all paths and function names are set. Running it again overwrites the shared static
        /// fields.
        /// </summary>
        public bool InitializePaths()
        {
            string bin = "\\Program Files\\Dalmevik";
            string sPath; //Working Path storage
            string subPath = "Software\\Dalmevik\\PCLinkWM\\AppPaths";
            //Path to detect the embedded software
            string predPath = "Software\\Dalmevik\\PCLinkWM";


            try
            {
                 //Need to know if it exist, we check version but exist too
                CellBroadcast.Logger2 regR0 = Channels.RegistryHive.LocalMachine.OpenSubKey(predPath);
                // Without this key the method returns before touching any path or function field.
                if (regR0 == null)
                {
                    Log.LogWarning("A Windows Mobile device was detected but embeded software is not installed!");
                    return false;
                }
                else
                {
                    // A missing Version value joins the log line as empty text.
                    string InfoText = "A Windows Mobile device was detected with PCLinkWM version " + (String)regR0.GetValue("Version");
                    Log.LogInfo(InfoText);
                }

                regR0.Close();

                CellBroadcast.Logger2 regR = Channels.RegistryHive.LocalMachine.OpenSubKey(subPath);

                // Without the AppPaths subkey, all four DLLs are expected in the fixed default
                // folder.
                if (regR == null)
                {
                    bin = "\\Program Files\\Dalmevik";
                    SimAccessDllPath = System.IO.Path.Combine(bin, "SIMAccess.dll");
                    DeviceInfoDllPath = System.IO.Path.Combine(bin, "DeviceInfo.dll");
                    MessagingDllPath = System.IO.Path.Combine(bin, "MessagingServices.dll");
                    ContactMgrDllPath = System.IO.Path.Combine(bin, "DalmevikContactMgr.dll");
                }
                else
                {
                    //Get Standard Path
                    bin = (String)regR.GetValue("");

                    //Check if path exist for specified DLL
                    //If not in Registry use the standard one <BIN>
                    //Else use the registry

                    /* checking existence*/
                    sPath = (String)regR.GetValue("SIMAccess.dll");
                    // A value named after a DLL gives that DLL's folder; otherwise the key's
                    // default value is used. For example, with default value \Apps and no
                    // SIMAccess.dll entry, SimAccessDllPath becomes \Apps\SIMAccess.dll. If both
                    // are null, Path.Combine throws and the method returns false.
                    if (sPath == null)
                        sPath = bin;
                    SimAccessDllPath = System.IO.Path.Combine(sPath, "SIMAccess.dll");

                    /* checking existence*/
                    sPath = (String)regR.GetValue("DeviceInfo.dll");
                    if (sPath == null)
                        sPath = bin;
                    DeviceInfoDllPath = System.IO.Path.Combine(sPath, "DeviceInfo.dll");

                    /* checking existence*/
                    sPath = (String)regR.GetValue("MessagingServices.dll");
                    if (sPath == null)
                        sPath = bin;
                    MessagingDllPath = System.IO.Path.Combine(sPath, "MessagingServices.dll");

                    /* checking existence*/
                    sPath = (String)regR.GetValue("DalmevikContactMgr.dll");
                    if (sPath == null)
                        sPath = bin;
                    ContactMgrDllPath = System.IO.Path.Combine(sPath, "DalmevikContactMgr.dll");

                    regR.Close();
                }

                // Identity, PIN and SIM functions all resolve to the device-info DLL.
                ImsiFunction = "GetIMSI";
                ImsiDllPath = DeviceInfoDllPath;
                ImeiFunction = "GetIMEI";
                ImeiDllPath = DeviceInfoDllPath;
                ManufacturerFunction = "GetManufacturer";
                ManufacturerDllPath = DeviceInfoDllPath;
                ModelFunction = "GetModel";
                ModelDllPath = DeviceInfoDllPath;
                PinStatusFunction = "GetPINstatus";
                PinStatusDllPath = DeviceInfoDllPath;
                VerifyPinFunction = "VerifyPINcode";
                VerifyPinDllPath = DeviceInfoDllPath;
                SimCapsFunction = "GetSIMCaps";
                SimCapsDllPath = DeviceInfoDllPath;
                SimStatusFunction = "GetSIMStatus";
                SimStatusDllPath = DeviceInfoDllPath;


                // Phonebook entry functions resolve to the contact-manager DLL.
                AddEntryFunction = "AddEntry";
                AddEntryDllPath = ContactMgrDllPath;
                DeleteEntryFunction = "DelEntry";
                DeleteEntryDllPath = ContactMgrDllPath;
                ModifyEntryFunction = "ChgEntry";
                ModifyEntryDllPath = ContactMgrDllPath;
                ReadEntryFunction = "ReadEntry";
                ReadEntryDllPath = ContactMgrDllPath;
                ListEntriesFunction = "ListOfEntries";
                ListEntriesDllPath = ContactMgrDllPath;
                ContactsCapsFunction = "GetContactsCaps";
                ContactsCapsDllPath = ContactMgrDllPath;

                // SMS PDU functions resolve to the SIM-access DLL.
                SendPduFunction = "SendSMS_PDU";
                SendPduDllPath = SimAccessDllPath;
                ListPduFunction = "ListSMS_PDU";
                ListPduDllPath = SimAccessDllPath;
                ReadPduFunction = "ReadSMS_PDU";
                ReadPduDllPath = SimAccessDllPath;
                WritePduFunction = "WriteSMS_PDU";
                WritePduDllPath = SimAccessDllPath;
                DeletePduFunction = "DelSMS_PDU";
                DeletePduDllPath = SimAccessDllPath;

                // Send, status and cancel resolve to the messaging DLL; SMS and MMS share
                // SendMessage.
                SendMessageFunction = "SendMessage";
                SendMessageDllPath = MessagingDllPath;
                MessageStatusFunction = "GetMessageStatus";
                MessageStatusDllPath = MessagingDllPath;
                CancelMessageFunction = "CancelMessage";
                CancelMessageDllPath = MessagingDllPath;
            }
            catch (Exception e)
            {
                // Every failure, from the registry or from path building, is logged and turned
                // into false instead of propagating.
                Log.LogError("RapiDiscovery: Unable to InitPaths:\n" + e.ToString());
                return false;
            }
            return true;
        }
        #endregion


        #region "OPEN / CLOSE"
        /// <summary>
        /// Opens the session only when it is closed, passing true and 60 to OpenWithTimeout, and
        /// reports whether it ended up open; with no device it returns false without trying.
        /// </summary>
        public bool OpenSession()
        {
            if (Device == null)
                return false;

            if (!Device.Session.IsOpen)
                Device.Session.OpenWithTimeout(true, 60);

            return Device.Session.IsOpen;
        }

        /// <summary>
        /// Closes an open session and returns Close's result; a session that is already closed
        /// gives true, and no device gives false.
        /// </summary>
        public bool IsSessionHealthy()
        {
            if (Device == null)
                return false;

            bool bResult = true;
            if (Device.Session.IsOpen)
                bResult = Device.Session.Close();

            return bResult;
        }

        /// <summary>
        /// Reads only the model and the serial number from the device registry; manufacturer and
        /// SIM number are left as empty strings.
        /// </summary>
        public void ReadRegistryDeviceInfo(out string oManufacturer, out string oModel, out string oSerialNumber, out string oSimNumber)
        {
            // Retrieve Info from Registry.

            CellBroadcast.Logger2 regLocMachine = Channels.RegistryHive.LocalMachine;
            CellBroadcast.Logger2 regCurrUser = Channels.RegistryHive.CurrentUser;
            CellBroadcast.Logger2 regR;

            
            oManufacturer = "";
            oModel = "";
            oSerialNumber = "";
            oSimNumber = "";

            // The current user's System key and its ModelID are consulted only when the platform
            // key cannot be opened, not when that key lacks OEMString.
            regR = regLocMachine.OpenSubKey("System\\Platform");
            if (regR != null)
            {
                oModel = (string)regR.GetValue("OEMString");
            }
            else
            {
                regR = regCurrUser.OpenSubKey("System");
                if (regR != null)
                {
                    oModel = (string)regR.GetValue("ModelID");
                }
            }
            // regR holds whichever key was opened last, so one Close serves both branches.
            if (regR != null)
                regR.Close();

            // The serial number is the IMEI value under the built-in RIL driver key; without that
            // key it stays empty.
            regR = regLocMachine.OpenSubKey("Drivers\\BuiltIn\\RIL");
            if (regR != null)
            {
                oSerialNumber = (string)regR.GetValue("IMEI");
                regR.Close();
            }
        }

        /// <summary>
        /// Runs the four identity queries in a fixed order; the first one to fail throws
        /// RapiException2, and the remaining queries are not made.
        /// </summary>
        public void ReadDeviceInfo(out string oManufacturer, out string oModel, out string oSerialNumber, out string oSimNumber)
        {
            this.QueryManufacturer(out oManufacturer);
            this.QueryModel(out oModel);
            this.QuerySerialNumber(out oSerialNumber);
            this.QuerySimNumber(out oSimNumber);
        }

        /// <summary>
        /// Calls the manufacturer function through InvokeRapi in block mode, which comes down to
        /// Invoke; the other identity queries call Invoke directly.
        /// </summary>
        public void QueryManufacturer(out string oManufacturer)
        {
            int error;
            byte[] inParams = null;
            byte[] outParams = null;


            error = InvokeRapi(AccessMode.Block, ManufacturerDllPath, ManufacturerFunction, inParams, out outParams);
            if (error != 0)
            {
                throw new RapiException2(error, "GetManufacturer fail!");
            }
            if (outParams != null)
            {
                // The reply is UTF-16 and everything from the first NUL on is dropped, so the
                // bytes for Xyz followed by zero padding decode to Xyz\0\0 and end up as Xyz.
                oManufacturer = unicodeEncoding.GetString(outParams);
                if (oManufacturer.Contains("\0"))
                    oManufacturer = oManufacturer.Split("\0".ToCharArray())[0];
            }
            else
            {
                // A null reply gives an empty string.
                oManufacturer = string.Empty;
            }
        }


        public void QueryModel(out string oModel)
        {
            int error;
            byte[] inParams = null;
            byte[] outParams = null;
            // Uses the same decoding as the manufacturer query: a nonzero code throws, a null
            // reply gives empty text, and anything from the first NUL on is cut.
            error = Invoke(ModelDllPath, ModelFunction, inParams, out outParams);
            if (error != 0)
            {
                throw new RapiException2(error, "GetModel fail!");
            }
            if (outParams != null)
                oModel = unicodeEncoding.GetString(outParams);
            else
                oModel = string.Empty;

            if (oModel.Contains("\0"))
                oModel = oModel.Split("\0".ToCharArray())[0];
        }

        public void QuerySerialNumber(out string oSerialNumber)
        {
            int error;
            byte[] inParams = null;
            byte[] outParams = null;
            // A nonzero code throws RapiException2 carrying that code; otherwise the UTF-16 reply
            // is cut at the first NUL.
            error = Invoke(ImeiDllPath, ImeiFunction, inParams, out outParams);
            if (error != 0)
            {
                throw new RapiException2(error, "GetIMEI fail!");
            }
            // A null reply yields the fixed text below instead of an empty string.
            if (outParams != null)
                oSerialNumber = unicodeEncoding.GetString(outParams);
            else
                oSerialNumber = "000TAC-00-000SNR-C";

            if (oSerialNumber.Contains("\0"))
                oSerialNumber = oSerialNumber.Split("\0".ToCharArray())[0];
        }

        public void QuerySimNumber(out string oSimNumber)
        {
            int error;
            byte[] inParams = null;
            byte[] outParams = null;
            // Follows the same pattern as the IMEI query: a nonzero code throws, a null reply
            // takes the fixed text below, and the text is cut at the first NUL.
            error = Invoke(ImsiDllPath, ImsiFunction, inParams, out outParams);
            if (error != 0)
            {
                throw new RapiException2(error, "GetIMSI fail!");
            }
            if (outParams != null)
                oSimNumber = unicodeEncoding.GetString(outParams);
            else
                oSimNumber = "208 00 1234567890";

            if (oSimNumber.Contains("\0"))
                oSimNumber = oSimNumber.Split("\0".ToCharArray())[0];
        }

        public void GetPinStatus(byte[] inputData, out byte[] outputData)
        {
            // The input bytes go to the device unchanged, and outputData is whatever the DLL
            // returned; only a nonzero code throws.
            int error = Invoke(PinStatusDllPath, PinStatusFunction, inputData, out outputData);
            if (error != 0)
            {
                throw new RapiException2(error, "GetPINStatus fail!");
            }
        }

        public void VerifyPinCode(byte[] inputData, out byte[] outputData)
        {
            // Uses the same pass-through pattern as the PIN status call.
            int error = Invoke(VerifyPinDllPath, VerifyPinFunction, inputData, out outputData);
            if (error != 0)
            {
                throw new RapiException2(error, "VerifyPINCode fail!");
            }
        }

        /// <summary>
        /// Returns the raw capability bytes as an object, or null when the DLL sent nothing.
        /// </summary>
        internal object ReadSimCaps()
        {
            byte[] inParams = null;
            byte[] outParams;
            byte[] SIMCaps = null;
            int iRes = Invoke(SimCapsDllPath, SimCapsFunction, inParams, out outParams);
            if (iRes != 0)
            {
                throw new RapiException2(iRes, "GetSimCaps fail!");
            }

            if (outParams != null)
                SIMCaps = outParams;

            return SIMCaps;
        }

        /// <summary>
        /// Builds an 8-byte big-endian record from the memory status: secondHighBlock fills bytes
        /// 0-3 and secondLowBlock fills bytes 4-7.
        /// </summary>
        internal object ReadSystemInfo()
        {
            byte[] MemoryStatus = new byte[8];
            NativeBlock ceMemMi;
            GetMemoryStatus(out ceMemMi);

            //FreePhysPage
            UInt32 freePhysPage = ceMemMi.secondHighBlock;
            // The most significant byte comes first, so 0x00012345 is stored as 00 01 23 45.
            MemoryStatus[0] = (byte)((freePhysPage >> 24) & 0xff);
            MemoryStatus[1] = (byte)((freePhysPage >> 16) & 0xff);
            MemoryStatus[2] = (byte)((freePhysPage >> 8) & 0xff);
            MemoryStatus[3] = (byte)((freePhysPage) & 0xff);

            //FreeVirtualPage
            UInt32 freeVirtualPage = ceMemMi.secondLowBlock;
            MemoryStatus[4] = (byte)((freeVirtualPage >> 24) & 0xff);
            MemoryStatus[5] = (byte)((freeVirtualPage >> 16) & 0xff);
            MemoryStatus[6] = (byte)((freeVirtualPage >> 8) & 0xff);
            MemoryStatus[7] = (byte)((freeVirtualPage) & 0xff);

            return MemoryStatus;
        }

        /// <summary>
        /// Uses the same 8-byte big-endian layout, taken from the store info: Minor in bytes 0-3,
        /// then Major in bytes 4-7.
        /// </summary>
        internal object ReadDeviceIdentity()
        {

            byte[] stgMemory = new byte[8];
            Devices.VersionInfo ceStgMi;
            GetStoreInfo(out ceStgMi);

            //Total
            UInt32 total = ceStgMi.Minor;
            stgMemory[0] = (byte)((total >> 24) & 0xff);
            stgMemory[1] = (byte)((total >> 16) & 0xff);
            stgMemory[2] = (byte)((total >> 8) & 0xff);
            stgMemory[3] = (byte)((total) & 0xff);

            //Free
            UInt32 free = ceStgMi.Major;
            stgMemory[4] = (byte)((free >> 24) & 0xff);
            stgMemory[5] = (byte)((free >> 16) & 0xff);
            stgMemory[6] = (byte)((free >> 8) & 0xff);
            stgMemory[7] = (byte)((free) & 0xff);

            return stgMemory;
        }

        /// <summary>
        /// Returns the raw SIM status bytes, or null when none came back; a nonzero code throws.
        /// </summary>
        internal object ReadSimStatus()
        {
            byte[] inParams = null;
            byte[] outParams;
            byte[] simStatus = null;
            int iRes = Invoke(SimStatusDllPath, SimStatusFunction, inParams, out outParams);
            if (iRes != 0)
            {
                throw new RapiException2(iRes, "GetSimStatus fail!");
            }

            if (outParams != null)
                simStatus = outParams;

            return simStatus;
        }

        #endregion


        #region PHONEBOOK API

        /// <summary>
        /// Sends the repository and the vCard as two TLVs in stream mode, then reads the reply
        /// TLVs: VCARD_ID gives contactId and VCARD_INTEGRITY gives integrityCheck, both decoded as
        /// ASCII.
        /// </summary>
        public void AddVCard(byte[] pbkRepository, byte[] vCardArray, out string contactId, out string integrityCheck)
        {
            TlvBuffer ceAPDU = new TlvBuffer();

            // Add Phonebook TLV
            ceAPDU.Add(new Tlv((int)VCardField.PHONEBOOK_REPOSITORY, pbkRepository));
            ceAPDU.Add(new Tlv((int)VCardField.VCARD_VALUE, vCardArray));

            byte[] bStreamTlv = ceAPDU.ToArray();

            // Both outs start empty, so a reply that carries only one of the two tags leaves the
            // other empty.
            contactId = integrityCheck = string.Empty;
            byte[] outData;

            int error = InvokeRapi(AccessMode.Stream, AddEntryDllPath, AddEntryFunction, bStreamTlv, out outData);
            if (error != 0)
                throw new RapiException2(error, "DoWriteCard return error!");

            // A reply with no data throws, since neither the ID nor the integrity value can be
            // returned.
            if (outData != null && outData.Length > 0)
            {
                ceAPDU = new TlvBuffer(outData);
                foreach (Tlv tlv in ceAPDU)
                {
                    switch ((VCardField)tlv.type)
                    {
                        case VCardField.VCARD_ID:
                            contactId = asciiEncoding.GetString(tlv.mValue);
                            break;
                        case VCardField.VCARD_INTEGRITY: integrityCheck = asciiEncoding.GetString(tlv.mValue);
                            break;
                        default:
                            // Any other tag throws, even after an ID has already been read.
                            throw new RapiException2("DoWriteCard: AddEntry return invalid arguments.");
                    }
                }
            }
            else
            {
                throw new RapiException2("The contactId and/or the integrity check value can not be retrieved from call when adding a vCard value!");
            }
        }

        /// <summary>
        /// Sends the repository and the ASCII contact ID as TLVs; the reply data is ignored, and
        /// only a nonzero status throws.
        /// </summary>
        public void RemoveCard(byte[] pbkRepository, string contactId)
        {
            //add Phonebook TLV
            TlvBuffer ceAPDU = new TlvBuffer();
            ceAPDU.Add(new Tlv((int)VCardField.PHONEBOOK_REPOSITORY , pbkRepository));
            //add the ID to delete
            ceAPDU.Add(new Tlv((int)VCardField.ID_VCARD, asciiEncoding.GetBytes(contactId)));

            byte[] outData;
            byte[] bStreamTlv = ceAPDU.ToArray();
            int error = InvokeRapi(AccessMode.Stream, DeleteEntryDllPath, DeleteEntryFunction, bStreamTlv, out outData);

            if (error != 0)
                throw new RapiException2(error, "RemoveCard return error!");
        }

        /// <summary>
        /// Sends repository, ID and new vCard TLVs, then takes the new integrity value from the
        /// single reply TLV.
        /// </summary>
        public void ModifyVCard(byte[] pbkRepository, string contactId, byte[] vCardArray, out string integrityCheck)
        {
            // Build APDU Data
            TlvBuffer ceAPDU = new TlvBuffer();

            ceAPDU.Add(new Tlv((int)VCardField.PHONEBOOK_REPOSITORY, pbkRepository));
            ceAPDU.Add(new Tlv((int)VCardField.ID_VCARD, asciiEncoding.GetBytes(contactId)));
            ceAPDU.Add(new Tlv((int)VCardField.VCARD_VALUE, vCardArray));

            byte[] bStreamTlv = ceAPDU.ToArray();
            byte[] outData;

            // Call RapiInterface.
            int error = InvokeRapi(AccessMode.Stream, ModifyEntryDllPath, ModifyEntryFunction, bStreamTlv, out outData);
            if (error != 0)
                throw new RapiException2(error, "ModifyEntry return error!");

            // The reply is one record, so for a 13-byte reply IDValue receives the last 10 bytes.
            if (outData != null && outData.Length > 0)
            {
                // removes the 3 first bytes (TLV as TAG and Length of 2 bytes)
                byte[] IDValue = new byte[outData.Length - 3];
                System.Buffer.BlockCopy(outData, 3, IDValue, 0, outData.Length - 3);
                integrityCheck = asciiEncoding.GetString(IDValue);
            }
            else
            {
                throw new RapiException2("The integrity check value can not be retrieved from call when changing vCard value!");
            }
        }

        /// <summary>
        /// Returns the vCard bytes of the single reply TLV, or null when no data came back.
        /// </summary>
        public void ReadCard(byte[] pbkRepository, string contactId, out byte[] contactValue)
        {
            //add Phonebook TLV
            TlvBuffer ceAPDU = new TlvBuffer();
            ceAPDU.Add(new Tlv((int)VCardField.PHONEBOOK_REPOSITORY, pbkRepository));
            ceAPDU.Add(new Tlv((int)VCardField.ID_VCARD, asciiEncoding.GetBytes(contactId)));

            byte[] bStreamTlv = ceAPDU.ToArray();
            byte[] outData;
            int error = InvokeRapi(AccessMode.Stream, ReadEntryDllPath, ReadEntryFunction, bStreamTlv, out outData);
            if (error != 0)
                throw new RapiException2(error, "ReadEntry return error!");

            if (outData != null && outData.Length > 0)
            {
                // Skips the 3-byte tag and length header, so a 253-byte reply yields 250 vCard
                // bytes.
                contactValue = new byte[outData.Length - 3];
                System.Buffer.BlockCopy(outData, 3, contactValue, 0, outData.Length - 3);
                return;
            }

            contactValue = null;
        }

        /// <summary>
        /// Sends the repository bytes raw, not wrapped in a TLV as the other phonebook calls do.
        /// </summary>
        public void ListCardIds(byte[] pbkRepository,  out TlvBuffer entriesList)
        {
            byte[] inData = pbkRepository;
            byte[] outData;
            int error = InvokeRapi(AccessMode.Stream, ListEntriesDllPath, ListEntriesFunction, inData, out outData);
            // The exception carries only the text from GetErrorMessage, not the numeric code.
            if (error != 0)
                throw new RapiException2("ListCardIds return error: " + RapiException2.GetErrorMessage(error));

            // A non-empty reply is parsed into TLVs; a null reply, which stream mode gives when no
            // records arrived, yields null instead of an empty list.
            if (outData != null && outData.Length > 0)
            {
                entriesList = new TlvBuffer(outData);
            }
            else if (outData != null)
            {
                entriesList = new TlvBuffer();
            }
            else
                entriesList = null;
        }

        /// <summary>
        /// Wraps the repository in a TLV, calls the caps function and returns the reply without its
        /// 3-byte TLV header, or null when nothing came back.
        /// </summary>
        public void QueryContactsCaps(byte[] pbkRepository, out byte[] XmlCaps) {
            byte[] inData, outData;
            TlvBuffer ceAPDU = new TlvBuffer();
		
		    // Add Phonebook TLV
            ceAPDU.Add(new Tlv((int)VCardField.PHONEBOOK_REPOSITORY, pbkRepository));
		    inData = ceAPDU.ToArray();

            int error = InvokeRapi(AccessMode.Stream, ContactsCapsDllPath, ContactsCapsFunction, inData, out outData);
            if (error != 0)
                throw new RapiException2("GetContactsCaps return error: " + RapiException2.GetErrorMessage(error));

            if ((outData != null) && (outData.Length > 0)) {
			    XmlCaps = new byte[outData.Length -3];
			    System.Buffer.BlockCopy(outData, 3 , XmlCaps, 0, outData.Length - 3);
		    } else { 
                XmlCaps = null;
            }
	    }

        #endregion


        #region SMS API

        /// <summary>
        /// SMS and MMS both call SendMessage with the caller's bytes unchanged; the two methods
        /// differ only in the exception text.
        /// </summary>
        public void SendSmsMessage(byte[] inputData, out byte[] outputData)
        {
            int error = Invoke(SendMessageDllPath, SendMessageFunction, inputData, out outputData);
            if (error != 0)
            {
                throw new RapiException2(error, "SendMessage as SMS return error!");
            }
        }

        public void SendMmsMessage(byte[] inputData, out byte[] outputData)
        {
            int error = Invoke(SendMessageDllPath, SendMessageFunction, inputData, out outputData);
            if (error != 0)
            {
                throw new RapiException2(error, "SendMessage as MMS return error!");
            }
        }

        /// <summary>
        /// Polls the status function with the message ID until it stops reporting NOK_TRYING or
        /// seven polls have passed, sleeping one second after each trying reply. OK and UNKNOWN
        /// return normally; any other final status cancels the message and then throws.
        /// </summary>
        public void WaitForMessageSent(byte[] msgId)
        {
            int iNb;
            /* SMS or MMS */
            byte[] outputData;
            byte[] InputData = new byte[2];
            // msgId must be at most two bytes, because CopyTo throws ArgumentException otherwise;
            // a one-byte ID is padded with a trailing zero.
            msgId.CopyTo(InputData, 0);

            int iRetry = 7; // 7 loop x 1s

            MessageStatus resStatus;
            do
            {
                outputData = null;
                iNb = Invoke(MessageStatusDllPath, MessageStatusFunction, InputData, out outputData);
                if (iNb != 0)
                {
                    throw new RapiException2(iNb, "GetMessageStatus return error 0x" + iNb.ToString("X2") + " !");
                }
                // Only the first reply byte is used as the status.
                resStatus = (MessageStatus)outputData[0];
                if (resStatus == MessageStatus.MSG_STATUS_NOK_TRYING)
                {
                    // retrying condition
                    iRetry--;
                    Thread.Sleep(1000);
                }
                else
                {
                    iRetry = 0; // exit loop
                }
            }
            while (iRetry > 0); // loop till timeout	

            // If every poll says trying, iRetry runs from 7 to 0 over seven calls, about seven
            // seconds, and resStatus stays NOK_TRYING.
            if (resStatus == MessageStatus.MSG_STATUS_UNKNOWN)
            {
                return;
            }
            else if (resStatus != MessageStatus.MSG_STATUS_OK)
            {
                // A fresh two-byte buffer carries the same ID to the cancel function.
                InputData = new byte[2];
                msgId.CopyTo(InputData, 0);

                outputData = null;
                iNb = Invoke(CancelMessageDllPath, CancelMessageFunction, InputData, out outputData);
                if (iNb != 0)
                    throw new RapiException2(iNb, "CancelMessage return error!");

                // A message still trying after all polls is reported as a timeout; any other
                // status throws RapiException2 with its hex value and name.
                if (resStatus == MessageStatus.MSG_STATUS_NOK_TRYING)
                {
                    throw new System.TimeoutException("GetMessageStatus exit from waiting status!");
                }
                else
                {
                    throw new RapiException2("GetMessageStatus return status error: 0x" + ((int)resStatus).ToString("X2") + " : " + resStatus.ToString() + ".");
                }
            }
        }

        /// <summary>
        /// The PDU calls pass the caller's bytes unchanged and throw RapiException2 on any nonzero
        /// code.
        /// </summary>
        public void ListPdus(byte[] inputData, out byte[] outputData)
        {
            int error = Invoke(ListPduDllPath, ListPduFunction, inputData, out outputData);
            if (error != 0)
            {
                throw new RapiException2(error, "ListPdu return error!");
            }
        }

        public void ReadPdu(byte[] inputData, out byte[] outputData)
        {
            int error = Invoke(ReadPduDllPath, ReadPduFunction, inputData, out outputData);
            if (error != 0)
            {
                throw new RapiException2(error, "ReadPdu return error!");
            }
        }

        public void WritePdu(byte[] inputData, out byte[] outputData)
        {
            int error = Invoke(WritePduDllPath, WritePduFunction, inputData, out outputData);
            if (error != 0)
            {
                throw new RapiException2(error, "WritePdu return error!");
            }
        }

        /// <summary>
        /// The reply from the delete call is discarded.
        /// </summary>
        public void DeletePdu(byte[] inputData)
        {
            byte[] outputData;
            int error = Invoke(DeletePduDllPath, DeletePduFunction, inputData, out outputData);
            if (error != 0)
            {
                throw new RapiException2(error, "DelPdu return error!");
            }
        }
        #endregion

        #region Static calling func
        /// <summary>
        /// Each static helper needs a RapiChannel whose ceRapi is a RapiContactStore; otherwise the
        /// as-cast gives null and the call throws NullReferenceException. The byte arrays come back
        /// boxed as object.
        /// </summary>
        public static object ReadSimCapsFromChannel(Channel iChannel)
        {
            return ((iChannel as RapiChannel).ceRapi as RapiContactStore).ReadSimCaps();
        }

        public static object ReadSystemInfoFromChannel(Channel iChannel)
        {
            return ((iChannel as RapiChannel).ceRapi as RapiContactStore).ReadSystemInfo();
        }

        public static object ReadDeviceIdentityFromChannel(Channel iChannel)
        {
            return ((iChannel as RapiChannel).ceRapi as RapiContactStore).ReadDeviceIdentity();
        }

        public static object ReadSimStatusFromChannel(Channel iChannel)
        {
            return ((iChannel as RapiChannel).ceRapi as RapiContactStore).ReadSimStatus();
        }
        #endregion

        /// <summary>
        /// Block mode passes the buffers straight to Invoke. Stream mode copies the input into a
        /// MemoryStream, which InvokeRapiStream refills with the reply TLVs; those bytes become
        /// OutputData, or null when there are none. The return value is the status from whichever
        /// path ran.
        /// </summary>
        public int InvokeRapi(AccessMode iMode, string DLLPath, string FunctionName, byte[] InputData,
                        out byte[] OutputData)
        {
            int iRes = 0;

            if (iMode == AccessMode.Block)
            {
                iRes = Invoke(DLLPath, FunctionName, InputData, out OutputData);
            }
            else
            {
                // An empty or null input still runs the call, with an empty stream.
                MemoryStream memData = new MemoryStream();
                if ((InputData != null) && (InputData.Length > 0))
                {
                    memData.Write(InputData, 0, InputData.Length);
                }
                iRes = InvokeRapiStream(DLLPath, FunctionName, memData);
                if (memData.Length > 0)
                    OutputData = memData.ToArray();
                else
                    OutputData = null;
            }
            return iRes;
        }

        /// <summary>
        /// Opens an IRapiStream through CeRapiInvoke, writes the request, then reads TLV records
        /// until tag 0x05 arrives. On return dataStream holds only the reply records. The result is
        /// the end record's first value byte, 0 for an empty end record, or CeRapiInvoke's positive
        /// code.
        /// </summary>
        public int InvokeRapiStream(String DLLPath, String FunctionName, MemoryStream dataStream)
        {
            int outLength = 0;
            int ArgStreamLength = 0;
            IntPtr hResult = IntPtr.Zero;
            int outStatusCode = 0;
            IntPtr pDataStream = IntPtr.Zero;
            IntPtr pComResult = IntPtr.Zero;
            IntPtr pResult = IntPtr.Zero;
            
            try
            {
                if (Log.IsDebug)
                {
                    Log.LogDebug(String.Format("CeRapiInvoke (stream) :> {0}:{1}", DLLPath, FunctionName));
                }

                // Call the function.
                pComResult = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(4);
                outLength = RapiNativeMethods.CeRapiInvoke(DLLPath, FunctionName, ArgStreamLength, hResult, ref outStatusCode, out pDataStream, pComResult, 0);
                // A negative value is an HRESULT and becomes an exception through
                // ThrowExceptionForHR.
                if (outLength < 0)
                {
                    if (Log.IsDebug)
                    {
                        Log.LogDebug(String.Format("CeRapiInvoke (stream) :> A system COM Error occured during opening the stream: {0}.", outLength));
                    }
                    System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(outLength);
                }
                else
                {
                    pResult = System.Runtime.InteropServices.Marshal.ReadIntPtr(pComResult);
                }

                // A positive value is logged and returned as is, with no data exchanged.
                if (outLength > 0)
                {
                    if (Log.IsDebug)
                    {
                        Log.LogDebug(String.Format("CeRapiInvoke (stream) :> An Error occured during opening the stream: {0}.", outLength));
                    }
                }
                else
                {
                    // Check the state.
                    if (pResult != IntPtr.Zero)
                    {
                        if (Log.IsDebug)
                        {
                            Log.LogDebug(String.Format("CeRapiInvoke (stream) :> Stream opened...", new Object[] { }));
                        }

                        // Create the smart pointer.
                        using (ORAPIStream streamIRapiStream = new ORAPIStream(pResult))
                        {
                            byte[] outputData = null;
                            // used for timing evaluation
                            DateTime procInTime;
                            TimeSpan deltaProcTime = TimeSpan.Zero;

                            bool isRapiExit = false;
                            streamIRapiStream.ReadTimeOut = 7;

                            // Exchange the data with the XPC.
                            if (dataStream.Length > 0)
                            {
                                // The whole input is written at once from a copy of the stream's
                                // bytes.
                                outputData = new byte[dataStream.Length];
                                dataStream.Position = 0;
                                dataStream.Read(outputData, 0, (int)dataStream.Length);
                                if (Log.IsDebug)
                                {
                                    Log.LogDebug(String.Format("                inputData[]={0}", new HexBuffer(outputData).ToString()));
                                }

                                // used for timing evaluation
                                procInTime = System.DateTime.Now;
                                streamIRapiStream.Write(outputData, (ulong)outputData.Length);
                                deltaProcTime = System.DateTime.Now - procInTime;

                                // Emptying the stream after the write lets it collect the reply
                                // from position 0.
                                dataStream.SetLength(0);
                                if (Log.IsDebug)
                                {
                                    Log.LogDebug("                Write ElapsedTime:" + deltaProcTime.ToString());
                                }
                            }
                            while (!isRapiExit)
                            {
                                // used for timing evaluation
                                procInTime = System.DateTime.Now;

                                // Each record starts with a 3-byte header: a 1-byte tag, then a
                                // 2-byte big-endian length.
                                byte[] inBuffer = new byte[3];
                                streamIRapiStream.Read(inBuffer, 3);

                                int TAG = inBuffer[0];
                                // Header 01 01 2C gives tag 1 and length 0x012C, which is 300
                                // value bytes.
                                int i_Le = (inBuffer[1] << 8) + inBuffer[2];

                                byte[] VAL = new byte[i_Le];
                                if (i_Le > 0)
                                    streamIRapiStream.Read(VAL, (ulong)i_Le);
                                // Tag 0x05 ends the exchange and is not stored: 05 00 01 00
                                // returns status 0, and 05 00 00 also returns 0.
                                if (TAG == 0x05)
                                {
                                    outLength = (i_Le > 0) ? VAL[0] : 0;
                                    isRapiExit = true;
                                }
                                else
                                {
                                    // Other records are stored with their header, which is why
                                    // callers skip 3 bytes to reach a single value.
                                    dataStream.Write(inBuffer, 0, inBuffer.Length);
                                    dataStream.Write(VAL, 0, VAL.Length);
                                }

                                // used for timing evaluation
                                deltaProcTime = System.DateTime.Now - procInTime;
                                String outputText = String.Format("                output Data : T[{0:X2}], L[{1:X4}], V[ {2}]",
                                    TAG, i_Le, new HexBuffer(VAL).ToString());
                                if (Log.IsDebug)
                                {
                                    Log.LogDebug(outputText);
                                }

                                if (Log.IsDebug)
                                {
                                    Log.LogDebug("                Read ElapsedTime:" + deltaProcTime.ToString());
                                }
                            }

                            // Empty outputData.
                            dataStream.Flush();

                            if (Log.IsDebug)
                            {
                                Log.LogDebug(String.Format("CeRapiInvoke (stream) :> Data exchange has ended.", new Object[] { }));
                            }
                        }
                    }
                    else
                    {
                        if (Log.IsDebug)
                        {
                            Log.LogDebug(String.Format("CeRapiInvoke (stream) :> Unable to open the Stream...", new Object[] { }));
                        }

                        // Unknown state...
                        throw new InvalidCastException("Unable to obtain a valid IRapiStream!");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, then rethrown to the caller.
                Log.LogError(ex.ToString());
                throw ex;
            }
            finally
            {
                // Release the pointer.
                if (pResult != IntPtr.Zero)
                {
                    // pResult is only cleared here, not released.
                    pResult = IntPtr.Zero;
                }
                // Release the pointer.
                if (pComResult != IntPtr.Zero)
                {
                    // Frees the four bytes allocated before CeRapiInvoke.
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pComResult);
                    pComResult = IntPtr.Zero;
                }
            }
            return outLength;
        }
        
        /// <summary>
        /// Chooses InvokeRapi's path: Block is a single buffer exchange through Invoke, Stream is
        /// the TLV record exchange over IRapiStream.
        /// </summary>
        public enum AccessMode
        {
            Block = 0,
            Stream = 1
        }
    }
}
