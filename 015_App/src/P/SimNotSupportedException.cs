namespace P
{
    using System;

    /// <summary>
    /// The SIM in the phone is refused by the product.
    /// </summary>
    public class SimNotSupportedException : Exception
    {
        private readonly string simNumber;

        public SimNotSupportedException(string iSimNumber)
            : base("SIM not supported: " + iSimNumber)
        {
            simNumber = iSimNumber;
        }

        public string SimNumber
        {
            get { return simNumber; }
        }
    }
}
