/*
 * Binds a licence file to one machine: a machine ID is generated once, stored in the registry as a
 * value pair that is checked against a hash of hardware description values, and written with a
 * 16-character serial into a 32-byte file. GetRegistryMachineId supplies the ID that WriteLicense
 * stores and that ReadLicenseFile compares against, and DefaultMachineId is accepted as a
 * machine-independent alternative. File contents go through Encode on write and Decode on read,
 * and both depend on the shared InitGeneratorValues table, so a file reads back only under the
 * same table. SerialNumber2 unpacks an integer array into a serial's class, product and validity
 * window.
 */
using App.Contacts2;
using System;
using System.IO;
using System.Text;

namespace App.Configuration {
    public class MachineLicense {

        /// <summary>
        /// ID that ReadLicenseFile accepts on any machine; WriteLicenseDefault writes it in place
        /// of the registry ID.
        /// </summary>
        protected const UInt64 DefaultMachineId = 12107758201542125413UL;
        /// <summary>
        /// Length of InitGeneratorValues; every index into that table is reduced modulo this value.
        /// </summary>
        private const int MaxInitCharacters = 80;

        /// <summary>
        /// Hashes a string by XOR-ing each character, shifted by a rotating bit offset, into a seed
        /// equal to its length. A string[] hashes to the XOR of its elements' hashes, so two equal
        /// elements cancel out. Null and every other runtime type, byte[] included, give 0.
        /// </summary>
        protected static UInt64 HashObject(object iObject) {
            UInt64 lRet = 0;

            if (iObject == null)
                return 0;

            if (iObject.GetType() == typeof(string[])) {
                foreach (string lStr in (string[])iObject)
                    lRet ^= HashObject(lStr);
            }
            else if (iObject.GetType() == typeof(string)) {
                string lChaine = (string)iObject;

                lRet = (UInt64)lChaine.Length;
                int lOffset = 0;
                foreach (char lChar in lChaine) {
                    lRet ^= ((UInt64)lChar) << lOffset;
                    lOffset += 8;
                    // Offsets run 0, 8, ... 56; the next step, 64, becomes 64 % 7 + 1 = 2, then 10
                    // ... 58, then 66 becomes 4, so later characters land on shifted bit positions
                    // instead of repeating the same ones.
                    if (lOffset > 56)
                        lOffset = lOffset % 7 + 1;
                }
            }
            return lRet;
        }

        // Scrambling table for licence files: placeholder, supply the 80 real values
        private static byte[] InitGeneratorValues = new byte[MaxInitCharacters];

        /// <summary>
        /// Returns a different value on each call. The high 48 bits come from the first string
        /// LogEncoder.hpb() yields, read as hex after removing colons. When that gives 0 or throws,
        /// they come from a hash of machine and user name plus TickCount instead. The low 16 bits
        /// always come from the clock. Because of that low part the result cannot be reproduced,
        /// which is why GetRegistryMachineId stores it.
        /// </summary>
        public static ulong GetMachineId() {
            ulong lId = 0;

            try {
                // Only the first entry is used; an empty sequence leaves lId at 0 and triggers the
                // fallback below.
                foreach (string lAddress in LogEncoder.hpb()) {
                    lId = UInt64.Parse(lAddress.Replace(":", ""), System.Globalization.NumberStyles.HexNumber) << 16;
                    break;
                }
            }
            catch (Exception ex) {
                Log.LogError("Impossible to retrieve Mac Addresses. Exception: {0}", new object[] { ex });
            }

            // If it fails, generate an apparent wletId
            if (lId == 0) {
                lId = HashObject(Environment.MachineName + Environment.UserName);
                // Folds the hash's low half into its high half and clears the low 32 bits, e.g.
                // 0x0000000100000002 becomes 0x0000000300000000.
                lId = (lId ^ lId << 32) & 0xFFFFFFFF00000000;   // Hi-Part from user name
                lId += (UInt64)Environment.TickCount << 16;     // Lo-Part from Computer status
            }

            // Milliseconds since year 1, truncated to 16 bits, fill the low bits that the shift by
            // 16 left empty.
            lId |= (UInt64)((DateTime.Now.Ticks / 10000) & 0xFFFF);
            return lId;
        }

        /// <summary>
        /// Removes the key in which GetRegistryMachineId keeps its stored ID, so that its next call
        /// generates a new one. Returns false when the deletion throws, for example on a missing
        /// key or denied access.
        /// </summary>
        public static bool DeleteMarkerKey() {
            try {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(@"SOFTWARE\SmartPhones");
                return true;
            }
            catch {
            }
            return false;
        }

        /// <summary>
        /// Returns the ID stored under SOFTWARE\SmartPhones when its value pair still matches the
        /// current hardware hash. Otherwise, when the key is writable, it creates a new ID with
        /// GetMachineId and stores it. Returns 0 when the key can be neither created nor opened, or
        /// when it is read-only and holds no valid pair.
        /// </summary>
        public static ulong GetRegistryMachineId() {
            Microsoft.Win32.RegistryKey regKey = null;
            bool writeKey = true; // Incalculable variable because the user can 
            // switch from standard user to administrator.
            ulong lHardId = 0;
            try {
                regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System", false);

                if (regKey != null) {
                    // lHardId is the XOR of four hashed hardware description values; a missing
                    // value contributes 0.
                    lHardId ^= HashObject(regKey.GetValue("Identifier"));
                    lHardId ^= HashObject(regKey.GetValue("SystemBiosDate"));
                    lHardId ^= HashObject(regKey.GetValue("SystemBiosVersion"));
                    lHardId ^= HashObject(regKey.GetValue("VideoBiosDate"));
                }
                regKey.Close();
            }
            catch (Exception ex) {
                Log.LogError("Error 1 in MachineId: {0}", new object[] { ex.Message });
            }
            regKey = null;

            try {
                // CreateSubKey opens or creates the key with write access and throws without write
                // rights on HKLM. The read-only fallback then clears writeKey so that nothing is
                // written later.
                regKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SmartPhones");
            }
            catch (Exception) { // Impossible to create software key
                try {
                    writeKey = false;
                    regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\SmartPhones", false);
                }
                catch (Exception ex) {
                    Log.LogError("Error 2 in MachineId: {0}", new object[] { ex.Message });
                }
            }

            if (regKey == null)
                return 0;

            ulong lId = 0;
            object lStr = regKey.GetValue("Motorola_V120");
            object lObj = regKey.GetValue("OBBEMEX_myV-75");

            if (lStr != null && lObj != null &&
                ulong.TryParse(lStr.ToString(), out ulong lValueId) &&
                ulong.TryParse(lObj.ToString(), out ulong lValueIdXor)) {
                // The second value stores the ID XOR-ed with the hardware hash, so the pair is
                // valid only on the same hardware: with ID 16 and hash 3 the values are 16 and 19,
                // and 19 ^ 3 = 16. A changed hardware value alters lHardId and makes this check
                // fail.
                if (lValueId == (lValueIdXor ^ lHardId))
                    lId = lValueId;
            }

            // A missing, unparsable or mismatching pair is replaced here by a new ID; on a
            // read-only key lId stays 0.
            if (lId == 0 && writeKey) {
                lId = GetMachineId();
                regKey.SetValue("Motorola_V120", lId.ToString());
                regKey.SetValue("OBBEMEX_myV-75", (lId ^ lHardId).ToString());
            }

            regKey.Close();
            return lId;
        }

        /// <summary>
        /// Returns the 16-character serial, or null when the file is missing or shorter than 32
        /// bytes, when its ID is not hex, or when that ID is neither DefaultMachineId nor this
        /// machine's registry ID. The call to GetRegistryMachineId can itself create and store a
        /// machine ID.
        /// </summary>
        public static string ReadLicenseFile(string iPath) {
            if (!File.Exists(iPath))
                return null;

            try {
                BinaryReader lReader = new BinaryReader(new FileStream(iPath, FileMode.Open, FileAccess.Read));

                try {
                    // Layout after decoding: 16 ASCII hex ID bytes, then 16 serial bytes XOR-ed
                    // position by position with those ID bytes.
                    byte[] lBuffer = Decode(lReader.ReadBytes(32));
                    byte[] lId = new byte[16];
                    byte[] lSn = new byte[16];
                    Array.Copy(lBuffer, lId, 16);
                    Array.Copy(lBuffer, 16, lSn, 0, 16);

                    // Decrypt serial number with MacId
                    for (int lCount = 0; lCount < 16; lCount++)
                        lSn[lCount] = (byte)(lSn[lCount] ^ lId[lCount]);

                    ulong lMacId = ulong.Parse(Encoding.ASCII.GetString(lId), System.Globalization.NumberStyles.HexNumber);
                    if (lMacId != DefaultMachineId && lMacId != GetRegistryMachineId()) {
                        Log.LogError("Incorrect ID in license file {0}", new object[] { iPath });
                        return null;
                    }

                    return Encoding.ASCII.GetString(lSn);
                }
                catch {
                    return null;
                }
                finally {
                    lReader.Close();
                }
            }
            catch {
            }
            return null;
        }

        /// <summary>
        /// The registry ID can be 0 when the key is unavailable; such a file then reads back only
        /// where GetRegistryMachineId also returns 0.
        /// </summary>
        public static void WriteLicense(string iPath, string iSn) {
            SaveLicenseFile(iPath, iSn, GetRegistryMachineId());
        }

        public static void WriteLicenseDefault(string iPath, string iSn) {
            SaveLicenseFile(iPath, iSn, DefaultMachineId);
        }

        /// <summary>
        /// Left-pads the uppercase hex form to 16 characters: 0x1A gives 15 zeros plus "1A", 17
        /// characters, and the last 16 are "000000000000001A".
        /// </summary>
        protected static string FormatId(ulong iId) {
            string lId = "000000000000000" + iId.ToString("X");
            return lId.Substring(lId.Length - 16);
        }

        /// <summary>
        /// Returns false before opening any file unless the serial encodes to exactly 16 ASCII
        /// bytes; FormatId always yields 16. FileMode.Create replaces an existing file, and a
        /// failure while writing also returns false.
        /// </summary>
        protected static bool SaveLicenseFile(string iPath, string iSn, ulong iMacId) {
            byte[] lId = Encoding.ASCII.GetBytes(FormatId(iMacId));
            byte[] lSn = Encoding.ASCII.GetBytes(iSn);

            if (lId.Length != 16 || lSn.Length != 16)
                return false;

            try {
                BinaryWriter lWriter = new BinaryWriter(new FileStream(iPath, FileMode.Create, FileAccess.ReadWrite));

                try {
                    // Crypt serial number with MacId
                    for (int lCount = 0; lCount < 16; lCount++)
                        lSn[lCount] = (byte)(lSn[lCount] ^ lId[lCount]);

                    byte[] lBuffer = new byte[32];
                    Array.Copy(lId, 0, lBuffer, 0, 16);
                    Array.Copy(lSn, 0, lBuffer, 16, 16);
                    lWriter.Write(Encode(lBuffer));

                    return true;
                }
                catch {
                }
                finally {
                    lWriter.Close();
                }
            }
            catch {
            }
            return false;
        }

        /// <summary>
        /// Holds the fields of one serial number as unpacked from an integer array; Index and
        /// Network are set only for the Single and Group classes.
        /// </summary>
        public class SerialNumber2 {
            public enum SerialClass {
                Single,
                Group,
                Date,
                RelativeDate,
                Time
            }

            /// <summary>
            /// Shared by all instances; it must be set before a RelativeDate serial is built, or
            /// that serial's window starts at DateTime.MinValue.
            /// </summary>
            private static DateTime sInstallDate = DateTime.MinValue;
            public static DateTime InstallDate {
                get { return sInstallDate; }
                set { sInstallDate = value; }
            }

            private string mValue;
            private SerialClass mClass;
            private DateTime mEndDate;
            private DateTime mStartDate;
            private uint mIndex;
            private bool mNetwork;
            private int mProductId;
            private int[] mData;

            public string Value {
                // Dashes are stripped on every read, while mValue keeps the string as given.
                get { return mValue.Replace("-", ""); }
            }
            public SerialClass Class {
                get { return mClass; }
            }
            public DateTime EndDate {
                get { return mEndDate; }
            }
            public uint Index {
                get { return mIndex; }
            }
            public bool Network {
                get { return mNetwork; }
            }
            public int ProductId {
                get { return mProductId; }
            }

            public DateTime StartDate {
                get { return mStartDate; }
            }

            public int[] Data { get { return mData; } }

            /// <summary>
            /// iData[0] is the class and [1] the product ID; [2] and [3] give index and network
            /// flag for Single and Group, [4] to [6] give year, month and day for Date, and [7]
            /// gives the window length, in days for Date and in minutes for Time and RelativeDate.
            /// A class value outside the enum leaves both dates at their default.
            /// </summary>
            public SerialNumber2(string iStr, int[] iData) {
                mValue = iStr;
                mData = iData;
                mClass = (SerialClass)iData[0];
                mProductId = iData[1];
                switch (mClass) {
                    case SerialClass.Single:
                    case SerialClass.Group:
                        mStartDate = new DateTime(1900, 1, 1);
                        mEndDate = DateTime.Now.AddYears(1000);
                        mIndex = (uint)iData[2];
                        mNetwork = (iData[3] != 0);
                        break;
                    case SerialClass.Date:
                        mStartDate = new DateTime(iData[4], iData[5], iData[6]);
                        mEndDate = mStartDate.AddDays(iData[7]);
                        break;
                    case SerialClass.Time:
                        mStartDate = DateTime.Now;
                        mEndDate = mStartDate.AddMinutes(iData[7]);
                        break;
                    case SerialClass.RelativeDate:
                        mStartDate = InstallDate;
                        mEndDate = mStartDate.AddMinutes(iData[7]);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a permutation of 0..iLength-1. Value i goes to the slot reached by stepping from
        /// the previous slot by the next table byte, moving forward past occupied slots, so every
        /// slot is filled exactly once. With length 4, if the step lands on slot 2 and it is taken,
        /// slot 3 is tried, then slot 0. The table position starts at iInitialValue modulo 80 and
        /// wraps.
        /// </summary>
        protected static int[] BuildPermutation(int iLength, int iInitialValue) {
            int[] lData = new int[iLength];

            for (int i = 0; i < iLength; i++)
                lData[i] = -1;

            int lIndex = 0;
            int lInitial = iInitialValue % MaxInitCharacters;

            for (int i = 0; i < iLength; i++) {
                lIndex = (lIndex + InitGeneratorValues[lInitial]) % iLength;
                while (lData[lIndex] != -1)
                    lIndex = (lIndex + 1) % iLength;

                lData[lIndex] = i;
                lInitial = (lInitial + 1) % MaxInitCharacters;
            }
            return lData;
        }

        /// <summary>
        /// Seeds the permutation with the byte sum, which reordering cannot change, so Decode
        /// recomputes the same permutation from the permuted bytes. Encoding gathers (output[k] =
        /// input[perm[k]]) and decoding scatters (output[perm[k]] = input[k]), which undoes it.
        /// </summary>
        protected static byte[] Permute(byte[] iSource, bool iEncode) {
            int lSum = 0;
            for (int lCpt = 0; lCpt < iSource.Length; lCpt++)
                lSum += iSource[lCpt];

            int[] lTemp = BuildPermutation(iSource.Length, lSum);

            byte[] lRet = new byte[iSource.Length];
            if (iEncode) {
                for (int lCpt = 0; lCpt < iSource.Length; lCpt++)
                    lRet[lCpt] = iSource[lTemp[lCpt]];
            }
            else {
                for (int lCpt = 0; lCpt < iSource.Length; lCpt++)
                    lRet[lTemp[lCpt]] = iSource[lCpt];
            }

            return lRet;
        }

        /// <summary>
        /// XORs each byte with a running sum of table bytes, starting at a table position taken
        /// from the first byte. The first byte is XOR-ed with 0 and never changes, so both sides
        /// derive the same key stream and Scramble is its own inverse. An empty array throws on
        /// iSource[0].
        /// </summary>
        protected static byte[] Scramble(byte[] iSource) {
            byte[] lRet = new byte[iSource.Length];
            int lIndex = iSource[0] % MaxInitCharacters;
            byte lDelta = 0;
            for (int lCpt = 0; lCpt < iSource.Length; lCpt++) {
                lRet[lCpt] = (byte)(iSource[lCpt] ^ lDelta);
                lIndex = (lIndex + 1) % MaxInitCharacters;
                lDelta += InitGeneratorValues[lIndex];
            }

            return lRet;
        }

        /// <summary>
        /// Permutes first and then scrambles; Decode undoes the two steps in reverse order.
        /// </summary>
        public static byte[] Encode(byte[] iSource) {
            return Scramble(
                Permute(iSource, true) // encode
            );
        }

        public static byte[] Decode(byte[] iSource) {
            return Permute(Scramble(iSource), false); // decode
        }
    }
}
