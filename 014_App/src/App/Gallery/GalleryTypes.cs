/*
 * Gallery helper types. SessionState's hex values run from 0 to 4 in sequence, so they are not bit
 * flags.
 */
namespace App.Gallery
{
    public delegate void ActionHandler();

    internal struct NamePair
    {
        public System.String FileName;
        public System.String FileTitle;
    }

    public enum SessionState
    {
        Initial = 0x00000000,
        PhoneUnplugged = 0x00000001,
        PhoneReady = 0x00000002,
        UsingPhone = 0x00000003,
        PhoneBusy = 0x00000004
    }
}
