namespace I
{
    using System.Text;

    /// <summary>
    /// Checks a phone number typed or received before it is dialled or logged.
    /// </summary>
    public class PhoneNumberValidator
    {
        /// <summary>
        /// Removes the separators of a number (spaces, dots, dashes, brackets) and keeps a leading
        /// '+', the digits and the dialling characters * # p w; e.g. "+33 (1) 23-45" becomes
        /// "+3312345". False when nothing dialable is left or another character is found.
        /// </summary>
        public static bool Normalize(ref string ioNumber)
        {
            if (ioNumber == null)
            {
                return false;
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in ioNumber.Trim())
            {
                if (char.IsDigit(c) || c == '*' || c == '#')
                {
                    sb.Append(c);
                }
                else if (c == '+' && sb.Length == 0)
                {
                    sb.Append(c);
                }
                else if ((c == 'p' || c == 'P' || c == 'w' || c == 'W') && sb.Length > 0)
                {
                    sb.Append(char.ToLowerInvariant(c));
                }
                else if (c != ' ' && c != '.' && c != '-' && c != '(' && c != ')' && c != '/')
                {
                    return false;
                }
            }
            if (sb.Length == 0 || sb.ToString() == "+")
            {
                return false;
            }
            ioNumber = sb.ToString();
            return true;
        }
    }
}
