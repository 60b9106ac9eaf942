/*
 * A PrintDocument that also carries a List or Memo print style. It only stores the style and does
 * not use it for printing itself.
 */
using System.Drawing.Printing;

namespace App.Export
{
    public class StyledPrintDocument : System.Drawing.Printing.PrintDocument
    {
        #region Style of the printing
        public enum PrintStyle : int
        {
            List = 0,
            Memo = 1,
        }
        #endregion

        #region Fields (1) 

        /// <summary>
        /// The field starts at List (0) until Style is set.
        /// </summary>
        private PrintStyle m_Style;

        #endregion Fields 

        #region Properties (1) 

        public PrintStyle Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        #endregion Properties 

        #region Constructors (1) 

        public StyledPrintDocument()
        {
        }

        #endregion Constructors 
    }
}
