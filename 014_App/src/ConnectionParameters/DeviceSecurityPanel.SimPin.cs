using System;
using App.CallLists;
using App.Connectivity;
using App.Contacts.Phone;
using App.Localization;
using App.Logging;
using k;
using M;

namespace ConnectionParameters
{
    public partial class DeviceSecurityPanel
    {
        public DeviceSecurityPanel()
        {
            InitializeComponent();
            pinFormat = SettingsForm.Localize("MG_PIN_TRIES");
            ControlLocalizer.Localize(Localizer2.Localizer, this);
        }

        /// <summary>
        /// The PIN manager of the phone's driver; null when the phone has none or is not a
        /// connected phone.
        /// </summary>
        private IPinManager PinManager
        {
            get
            {
                PhoneBase phoneBase = phone as PhoneBase;
                if (phoneBase == null || !phoneBase.IsConnected || phoneBase.Driver == null)
                {
                    return null;
                }
                return phoneBase.Driver.GetPinManager() as IPinManager;
            }
        }

        /// <summary>
        /// Reads from the phone whether its SIM asks for the PIN, whether the PIN was given, and
        /// the tries left, and shows them.
        /// </summary>
        private void UpdateSecurityState()
        {
            IPinManager pins = PinManager;
            ChannelHandle handle = pins != null ? ((PhoneBase)phone).OpenChannel(SessionHandler.ChannelUsageType.STK, "pin") : null;
            if (handle == null)
            {
                this.radioButtonEnable.Enabled = this.radioButtonDisable.Enabled = this.tbPinCode.Enabled = false;
                UpdatePinTries(null);
                return;
            }
            try
            {
                // IsPinLocked reads which PINs the SIM has; IsPinVerified whether it asks for its
                // PIN; a SIM still waiting for its PIN or PUK can't be changed.
                bool hasPin = pins.IsPinLocked(handle.Channel);
                this.isSecuredSim = pins.IsPinVerified(handle.Channel);
                SimState state = pins.GetPinState(handle.Channel);
                this.isSimLock = state == SimState.SimPin || state == SimState.SimPuk;
                this.radioButtonEnable.Checked = this.isSecuredSim;
                this.radioButtonDisable.Checked = !this.isSecuredSim;
                this.enableSecuredSim = this.isSecuredSim;
                this.radioButtonEnable.Enabled = this.radioButtonDisable.Enabled = hasPin && !this.isSimLock;
                UpdatePinTries(P.PinTriesInfo.From(pins.GetPinInfo(handle.Channel)));
            }
            finally
            {
                handle.Close();
            }
        }

        /// <summary>
        /// Turns the SIM's PIN request on or off as the radio buttons say, with the PIN typed; a
        /// refused PIN is shown by the box.
        /// </summary>
        private void ApplySimSetting()
        {
            IPinManager pins = PinManager;
            ChannelHandle handle = pins != null ? ((PhoneBase)phone).OpenChannel(SessionHandler.ChannelUsageType.STK, "pin") : null;
            if (handle == null)
            {
                return;
            }
            bool applied;
            try
            {
                applied = pins.EnablePin(handle.Channel, this.radioButtonEnable.Checked, this.tbPinCode.Text);
            }
            finally
            {
                handle.Close();
            }
            this.tbPinCode.Text = "";
            if (applied)
            {
                this.isSIMLockChanged = true;
                this.errorProvider.SetError(this.tbPinCode, "");
            }
            else
            {
                this.errorProvider.SetError(this.tbPinCode, Localizer2.Get("LB_BAD_SIM_PIN"));
            }
            UpdateSecurityState();
        }
    }
}
