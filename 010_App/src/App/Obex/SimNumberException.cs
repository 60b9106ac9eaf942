/*
 * Keeps the SIM string unchanged and quotes it in the message, so "1234" gives Sim is "1234" under
 * code UNKNOWN.
 */
using App.Contacts;
using CountedFields;

namespace App.Obex
{
    public class SimNumberException : ErrorException
    {
        private string _simNumber;

        public SimNumberException(string iSim)
            : base(FileErrorCode.UNKNOWN, string.Concat("Sim is \"", iSim, "\" "))
        {
            _simNumber = iSim;
        }

        public string SimNumber
        {
            get { return _simNumber; }
        }
    }
}
