using System;

namespace App.Contacts 
{
    /// <summary>
    /// Single-bit flags. Zero has no name, and Unknown is bit 0x80.
    /// </summary>
    [Flags]
	public enum CallState : uint
    {
        Active	= 0x01,
        Held	= 0x02,
        Dialing	= 0x04,
        Alerting= 0x08,
        Incoming= 0x10,
        Waiting	= 0x20,
        Terminated= 0x40,
        Unknown  =0x80,
    };
}
