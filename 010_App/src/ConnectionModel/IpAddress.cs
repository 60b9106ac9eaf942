/*
 * Holds an IPv4 address as an int and formats it in dotted decimal, lowest byte first.
 */
namespace ConnectionModel
{
    internal class IpAddress
    {
        private int uip;   // IP as int

        public IpAddress(int IP)
        {
            this.uip = IP;
        }

        public static string FormatIpAddress(int IP)
        {
            uint uip = (uint)IP;
            byte b = 0;
            string sip = "";
            for (byte i = 0; i < 4; i++)
            {
                // Byte i comes from bits i*8 to i*8+7, so 0x0100007F prints as 127.0.0.1.
                b = (byte)((uip & (0xff << (i * 8))) >> (i * 8));
                sip += b.ToString();
                if (i < 3)
                    sip += ".";
            }
            return sip;
        }

        public override string ToString()
        {
            return IpAddress.FormatIpAddress(uip);
        }

    }
}
