namespace P
{
    /// <summary>
    /// Attempts left for each SIM code (-1 when the phone does not tell).
    /// </summary>
    public class PinTriesInfo
    {
        public PinTriesInfo(int iPin, int iPuk, int iPin2, int iPuk2)
        {
            Pin = iPin;
            Puk = iPuk;
            Pin2 = iPin2;
            Puk2 = iPuk2;
        }

        public int Pin { get; private set; }

        public int Puk { get; private set; }

        public int Pin2 { get; private set; }

        public int Puk2 { get; private set; }

        /// <summary>
        /// The attempts read by a 010 driver; null when none were read.
        /// </summary>
        public static PinTriesInfo From(DriveSwitching.PinCodes iCodes)
        {
            return iCodes == null ? null : new PinTriesInfo(iCodes.Pin, iCodes.Puk, iCodes.Pin2, iCodes.Puk2);
        }
    }
}
