/*
 * Declares modem-side types: baud rates, message folders, a native window procedure and rectangle,
 * interfaces for contact memories and modem sessions, shared error-code maps, file entries and
 * cell location data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using App.Contacts2;

namespace AutoClickHazardousDevice
{
    /// <summary>
    /// Each value equals its rate, so (int)BaudRate.Rate57600 yields 57600; default(BaudRate) is 0
    /// and matches no member.
    /// </summary>
    public enum BaudRate
    {
        Rate19200 = 19200,
        Rate57600 = 57600,
        Rate115200 = 115200,
    }

    public enum MessageFolder
    {
        InBox = 0,
        OutBox = 1,
        SentBox = 2,
        Draft = 3,
        Trash = 4,
    }

    internal delegate IntPtr WindowProcedure(IntPtr hWnd, ushort msg, int wParam, int lParam);

    /// <summary>
    /// C# structs get sequential layout by default, so the four ints keep this order when
    /// marshaled.
    /// </summary>
    internal struct NativeRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    public interface ContactApiBase
    {
        bool Start(Channel iChannel);

        void Detach();

        App.Hotspots.IPhonebook GetMemory(string iIndex);

        ICollection Memories
        {
            get;
        }

        bool IsValid
        {
            get;
        }
    }

    /// <summary>
    /// Being IDisposable, a session belongs in a using block so it is released even when a call
    /// throws.
    /// </summary>
    public interface IModemSession : IDisposable
    {
        bool Start();

        bool Stop();

        bool Download(Uri url, string name);

        bool Remove(string name);
    }
}

namespace App.Modem
{
    /// <summary>
    /// Holds ten static maps from string keys to int codes; the Dictionary indexer throws
    /// KeyNotFoundException on a missing key, so TryGetValue suits lookups.
    /// </summary>
    internal class ErrorCodeTables
    {
        internal static Dictionary<string, int> ErrorCodeMapA;
        internal static Dictionary<string, int> ErrorCodeMapB;
        internal static Dictionary<string, int> ErrorCodeMapC;
        internal static Dictionary<string, int> ErrorCodeMapD;
        internal static Dictionary<string, int> ErrorCodeMapE;
        internal static Dictionary<string, int> ErrorCodeMapF;
        internal static Dictionary<string, int> ErrorCodeMapG;
        internal static Dictionary<string, int> ErrorCodeMapH;
        internal static Dictionary<string, int> ErrorCodeMapI;
        internal static Dictionary<string, int> ErrorCodeMapJ;
    }

    public interface IFileEntry
    {
        string Id
        {
            get;
        }

        string Name
        {
            get;
        }

        string Extension
        {
            get;
        }

        int Size
        {
            get;
        }
    }

    public struct CellLocation
    {
        public int CountryCode;
        public int NetworkCode;
        public int AreaCode;
        public App.Device.PlatformId Cell;
    }

    /// <summary>
    /// Four private uints give a 16-byte block with no padding.
    /// </summary>
    internal struct CalendarEventArgs
    {
        private uint first;
        private uint second;
        private uint third;
        private uint fourth;
    }

    public enum NetworkPreference
    {
        Automatic = 0,
        WCDMAFirst = 1,
        GSMFirst = 2,
        Unknown = 3,
    }
}
