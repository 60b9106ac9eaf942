using System;
using System.Collections.Generic;

namespace DiscoveryDecoration
{
    /// <summary>
    /// The device-name patterns of one device path, in the order they are tried.
    /// </summary>
    public class DecorationFileSubPatternContainer
    {
        public List<DecorationFileSubPattern> subPatterns = new List<DecorationFileSubPattern>();
    }

    /// <summary>
    /// A device-name regex and the PortInfo given to the port of a device whose name it matches.
    /// </summary>
    public class DecorationFileSubPattern
    {
        public DecorationFileSubPattern()
        {
        }

        public DecorationFileSubPattern(string deviceName)
        {
            szDeviceName = deviceName;
        }

        public string szDeviceName;
        public PortInfo portInfo = new PortInfo();
    }
}
