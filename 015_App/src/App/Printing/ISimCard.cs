/*
 * Defines the contract for a SIM card: the Connect, Reset and Disconnect calls, a readiness check,
 * and access to its contact stores, phone and number.
 */
namespace App.Printing
{
    using App.CallLists;
    using App.Sims;
    using System.Runtime.CompilerServices;

    public interface ISimCard
    {
        void Connect();
        void Reset();
        void Disconnect();

        bool IsReady();

        bool HasSimContacts { get; }

        bool HasMMSimContacts { get; }

        bool HasSimVCards { get; }

        string SimCacheFolder { get; }

        ContactsStore MMSimContacts { get; }

        ContactsStore SimContacts { get; }

        PhoneBase Phone { get; }

        string SimNumber { get; }
    }
}
