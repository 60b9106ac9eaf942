using App.Contacts.Phone;
using App.Contacts.Sim;
using App.Contacts.Simulator;
using App.Contacts2;
using App.SyncAt;

namespace SmartConnect
{
    /// <summary>
    /// Modem and network information of a phone driver: battery, signal, operator, registration,
    /// radio bands, network selection, flight mode and functionality.
    /// </summary>
    public interface IPhoneModem
    {
        bool Initialize(Channel iChannel);

        void Refresh(Channel iChannel);

        int BatteryCharge { get; }

        int SignalQuality { get; }

        int UnreadSms { get; }

        int PhoneFunctionality { get; }

        bool FlightMode { get; }

        bool ApplySettings(Channel iChannel);

        IOperatorInfo CurrentOperator { get; }

        bool Roaming { get; }

        NetworkRegistrationState RegisterState { get; }

        NetworkModePreference NetworkSelectionMode { get; }

        AcquisitionOrder NetworkAcquisitionMode { get; }

        bool HasBatterySupport { get; }

        bool HasOperatorSelection { get; }

        bool NeedSuspendDiscoveryForOperatorsList { get; }

        string[] GetAvailableOperators(Channel iChannel);

        bool SelectOperator(Channel iChannel, string operatorCode, int plmnType);

        bool HasRadioBandSelection { get; }

        int ReadSelectedRadioBand(Channel iChannel);

        bool HasNetworkSelection { get; }

        int[] RadioBandsValueList { get; }

        string[] RadioBandsNameList { get; }

        bool SetRadioBands(Channel iChannel, string preferred, string allowed);

        bool SetNetworkSelection(Channel iChannel, NetworkModePreference mode, AcquisitionOrder acqOrder);

        bool ResetModem(Channel iChannel);

        bool HasSendSpecificCommandsOnClose { get; }

        bool ConnectModem(Channel iChannel);

        bool HasPhoneFunctionality { get; }

        bool HasFlightMode { get; }

        bool SetFlightMode(Channel iChannel, bool enable);

        bool SaveSettings(Channel iChannel);

        bool SetFunctionality(Channel iChannel, int mode);
    }
}
