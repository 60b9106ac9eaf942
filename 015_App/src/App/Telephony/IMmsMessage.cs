/*
 * Defines the contract for a stored message record: identifiers, size, addressing, subject, read
 * flag, date and the StorageLocation where it is kept.
 */
namespace App.Telephony
{
    using global::Configuration;
    using System;
    using System.Runtime.CompilerServices;

    public interface IMmsMessage
    {
        int MessageId { get; set; }

        string Key { get; set; }

        int Size { get; set; }

        string Sender { get; set; }

        string Recipients { get; set; }

        string Subject { get; set; }

        string[] Storage { get; set; }

        /// <summary>
        /// IsMms is read-only, unlike the other properties.
        /// </summary>
        bool IsMms { get; }

        bool IsRead { get; set; }

        DateTime Date { get; set; }

        StorageLocation Location { get; set; }

        void Forward(App.CallHistory.IDeviceMessage iMsg);
    }
}
