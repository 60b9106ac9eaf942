/*
 * Declares device kinds and a device message contract exposing content, an acknowledgement form
 * and an IsAck flag.
 */
namespace App.CallHistory
{
    using O;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Values run 0 to 8 in declaration order.
    /// </summary>
    public enum DeviceKind
    {
        Peripheral,
        Phone,
        CellPhone,
        PCCard,
        Usb,
        SimCard,
        SimCardAck,
        PhoneAck,
        UsbModem
    }

    public interface IDeviceMessage
    {
        string RecipientsText { get; set; }

        App.Sims.MessageContent Msg { get; }

        AckMessage MsgAck { get; }

        bool IsAck { get; }

        string AckRef { get; set; }

        string MeId { get; set; }

    }
}
