namespace g
{
    using System;
    using App.Contacts.Phone;
    using IPhoneModem = SmartConnect.IPhoneModem;
    using k;

    /// <summary>
    /// Status and network settings of a phone (battery, signal, operator, radio band, flight
    /// mode) over the modem service of its 010 driver (App.Contacts.Phone.IPhoneModem). Failures
    /// of the phone come out as J.DriverCommandException, failures of the channel as
    /// J.ChannelException.
    /// </summary>
    public class PhoneStatus
    {
        private readonly IPhoneModem modem;

        private readonly App.SyncAt.IHotspotService network;

        public PhoneStatus(IPhoneModem iModem, App.SyncAt.IHotspotService iNetwork)
        {
            modem = iModem;
            network = iNetwork;
        }

        public IPhoneModem Modem
        {
            get { return modem; }
        }

        #region Refresh

        /// <summary>
        /// Reads the battery, signal, operator and registration of the phone again.
        /// </summary>
        public void RefreshCellInfo(ChannelHandle iChannel)
        {
            Run(delegate { modem.Refresh(iChannel.Channel); });
        }

        /// <summary>
        /// Readies the phone for reading its messages: its status is read again, which selects
        /// its message memories.
        /// </summary>
        public void PrepareForMessages(ChannelHandle iChannel)
        {
            RefreshCellInfo(iChannel);
        }

        public int GetBatteryCharge() { return modem.BatteryCharge; }
        public int GetSignalQuality() { return modem.SignalQuality; }
        public int GetUnreadSms() { return modem.UnreadSms; }
        public bool IsRoaming() { return modem.Roaming; }
        public bool IsFlightMode() { return modem.FlightMode; }
        public bool SupportsFlightMode() { return modem.HasFlightMode; }

        public global::m.OperatorInfo GetOperator()
        {
            return modem.CurrentOperator == null ? null : new global::m.OperatorInfo(modem.CurrentOperator);
        }

        #endregion

        #region Operator and network

        public bool CanSelectOperator() { return modem.HasOperatorSelection; }
        public bool CanSelectRadioBand() { return modem.HasRadioBandSelection; }
        public bool CanSelectNetwork() { return modem.HasNetworkSelection; }

        /// <summary>
        /// True when the device discovery must leave the ports alone while operators are listed.
        /// </summary>
        public bool HasTelephonyAccess() { return modem.NeedSuspendDiscoveryForOperatorsList; }

        public string[] ListAvailableOperators(ChannelHandle iChannel)
        {
            string[] r = null;
            Run(delegate { r = modem.GetAvailableOperators(iChannel.Channel); });
            return r ?? new string[0];
        }

        public bool ChangeOperator(ChannelHandle iChannel, string iCode, int iPlmnType)
        {
            bool r = false;
            Run(delegate { r = modem.SelectOperator(iChannel.Channel, iCode, iPlmnType); });
            return r;
        }

        /// <summary>
        /// Applies the phone's network selection and acquisition order again after an operator
        /// change.
        /// </summary>
        public bool SelectNetwork(ChannelHandle iChannel)
        {
            bool r = false;
            Run(delegate { r = modem.SetNetworkSelection(iChannel.Channel, modem.NetworkSelectionMode, modem.NetworkAcquisitionMode); });
            return r;
        }

        public int GetCurrentBand(ChannelHandle iChannel)
        {
            int r = -1;
            Run(delegate { r = modem.ReadSelectedRadioBand(iChannel.Channel); });
            return r;
        }

        public int[] GetBandValues() { return modem.RadioBandsValueList; }
        public string[] GetBandNames() { return modem.RadioBandsNameList; }

        public bool ChangeRadioBand(ChannelHandle iChannel, string iPreferred, string iAllowed)
        {
            bool r = false;
            Run(delegate { r = modem.SetRadioBands(iChannel.Channel, iPreferred, iAllowed); });
            return r;
        }

        /// <summary>
        /// Sets the phone's functionality (+CFUN); 0 detaches it from the network.
        /// </summary>
        public bool DetachFromNetwork(ChannelHandle iChannel, int iFunctionality)
        {
            bool r = false;
            Run(delegate { r = modem.SetFunctionality(iChannel.Channel, iFunctionality); });
            return r;
        }

        #endregion

        /// <summary>
        /// Runs a call to the modem service, turning the 010 failures into the engine's.
        /// </summary>
        private static void Run(Action iCall)
        {
            try
            {
                iCall();
            }
            catch (ConnectionModel.StackException e)
            {
                throw new global::J.ChannelException(e.Message, e);
            }
            catch (System.IO.IOException e)
            {
                throw new global::J.ChannelException(e.Message, e);
            }
            catch (App.Contacts.ErrorException e)
            {
                throw new global::J.DriverCommandException(e.Message, e);
            }
        }
    }
}
