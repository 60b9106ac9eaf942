using App.Contacts.Phone;
using App.Contacts.Simulator;
using App.Contacts2;
using DriveSwitching;
using SmartConnect;

namespace App.Connectivity
{
    /// <summary>
    /// SIM PIN service of a phone driver: which codes the SIM has, their state and tries, and
    /// changing, enabling or disabling them.
    /// </summary>
    public interface IPinManager
    {
        SimPinInfo SupportedPins
        {
            get;
        }

        /// <summary>
        /// Reads which codes the SIM supports; false when the service is not available.
        /// </summary>
        bool IsPinLocked(Channel channel);

        SimState GetPinState(Channel channel);

        bool ChangePin(Channel channel, PinType kindOfPin, string previousPinCode, string newPinCode);

        int GetPinAttemptsLeft(PinType kindOfPin);

        bool IsPinVerified(Channel channel);

        bool EnablePin(Channel channel, bool enable, string pinCode);

        PinCodes GetPinInfo(Channel channel);
    }
}
