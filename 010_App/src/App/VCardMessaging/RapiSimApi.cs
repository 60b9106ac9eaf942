using System;
using System.Text;

using App.Configuration;
using App.Connectivity;
using App.Contacts.Phone;
using App.Contacts.Simulator;
using App.Contacts2;
using CiscoVpn;
using DriveSwitching;

namespace App.VCardMessaging
{
	public class RapiSimApi: IPinManager
	{
		#region Constructor and destructor	
        public RapiSimApi(RapiDriver driver, IConfigStore cfg)
        {
        }
		#endregion

		#region Implement Pdu interface
        public SimPinInfo SupportedPins
        {
            get { return null; }
        }

        /// <summary>
        /// Query PIN1-state.
        /// </summary>
        /// <param name="channel">Channel that represent the modem.</param>
        /// <returns>True if PIN 1 is enabled, False otherwise.</returns>
        public bool IsPinLocked(Channel channel)
        {
            // Always reports locked, whatever the device state.
            return true;
        }


        /// <summary>
        /// Get current status of device.
        /// </summary> 
        /// <param name="channel">Channel that represent the modem.</param>
        /// <returns>Actual state of modem.</returns>
        public SimState GetPinState(Channel channel)
        {
            return GetSimState(channel);
        }

        /// <summary>
        /// Set Pin.
        /// </summary>
        public bool ChangePin(Channel channel, PinType kindOfPin, string previousPinCode, string newPinCode)
        {
            //get Old and new pin
            if (string.IsNullOrEmpty(previousPinCode) || string.IsNullOrEmpty(newPinCode))
            {
                return false;
            }

            // Identical old and new codes count as success without contacting the device.
            if (previousPinCode == newPinCode)
            {
                return true;
            }

            // Non-main PINs throw; a main PIN reaches the not-implemented exception below, so a
            // real change never succeeds.
            if (kindOfPin != PinType.Pin)
            {
                throw new RapiException2("RapiPinApi::SetPin fail!\nOnly main Pin query is available!");
            }

            throw new Exception("The method SetPin is not implemented yet!");
        }

        public int GetPinAttemptsLeft(PinType iKind)
        {
            // MaxValue stands for an attempt count that is not tracked.
            return Int32.MaxValue;
        }

        /// <summary>
        /// Get the actual state of PIN. (Does PIN require)
        /// </summary>
        /// <param name="channel">Channel that represent the modem.</param>
        /// <returns>True if Pin is required, False otherwise.</returns>
        public bool IsPinVerified(Channel channel)
        {
            return true;
        }

        /// <summary>
        /// Enables the SIM PIN.
        /// </summary>
        /// <param name="channel">Channel that represent the modem.</param>
        /// <param name="pinCode">Pin to enable SIM PIN.</param>
        /// <returns>True if it succeeds, False otherwise.</returns>
        public bool EnablePin(Channel channel, bool enable, string pinCode)
        {
            return false;
        }

        /// <summary>
        /// Returns the PIN codes information.
        /// </summary>
        /// <param name="channel">I: communication media connection</param>
        public PinCodes GetPinInfo(Channel channel)
        {
            return null;
        }
		#endregion
        #region Implementation

        /// <summary>
        /// Get the actual state of PIN. (Does PIN require)
        /// </summary>
        /// <remarks>
        /// Non supported PIN state returns SimState.SimUnknow
        /// </remarks>    
        /// <param name="iChannel">Communication media</param>
        /// <returns></returns>
        public static SimState GetSimState(Channel iChannel)
        {
            SimState oStatus;

            byte[] tBuffer = null, outBuffer;

            // The same channel shape is required as for MMS: a RapiChannel wrapping a
            // RapiContactStore.
            RapiContactStore rapi = ((iChannel as RapiChannel).ceRapi as RapiContactStore);
            rapi.GetPinStatus(tBuffer, out outBuffer);            

            // Only the first reply byte is read: 0 means ready, 50 means PIN needed, 51 and 52
            // mean blocked, and anything else is unknown.
            switch (outBuffer[0])
            {
                case 0: oStatus = SimState.SimReady;
                        break;
                case 50: oStatus = SimState.SimPin;
                            break;    
                case 51: 
                case 52: oStatus = SimState.SimBlocked;
                            break;
                default:
                    oStatus = SimState.SimUnknow;
                    break;
            }
            return oStatus;
        }

        public static bool IsSimLocked(Channel channel)
        {
            SimState s = GetSimState(channel);
            // Unknown state counts as unlocked, so only the PIN and blocked states report locked.
            return ((s == SimState.SimUnknow) || (s == SimState.SimReady)) ? false : true;
        }

        /// <summary>
        /// Set PIN number to device via RAPI connection.
        /// </summary>
        /// <param name="iChannel">Comm port instance</param>
        /// <param name="pinCode">PIN to set for device</param>
        public static void SetPinCode(Channel iChannel, string pinCode)
        {
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            // A null PIN is sent as an empty buffer; the PIN text is ASCII-encoded.
            Byte[] inBuffer = (pinCode == null) ? new byte[0] : enc.GetBytes(pinCode);

            if (pinCode != null)
            {
                inBuffer = enc.GetBytes(pinCode);
            }

            byte[] outBuffer;

            RapiContactStore rapi = ((iChannel as RapiChannel).ceRapi as RapiContactStore);
            // The reply buffer is ignored; the SIM state is queried afterwards to detect a wrong PIN.
            rapi.VerifyPinCode(inBuffer, out outBuffer);                        
            if (IsSimLocked(iChannel))
            {
                throw new RapiException2("RapiPinApi::SetPinCode fail!\nPIN was not accepted!");
            }
        }

        #endregion
    }
}
