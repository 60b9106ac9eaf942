using System; 
using System.Drawing.Text; 
using System.Drawing.Imaging; 
using System.Drawing.Drawing2D; 
using System.Windows.Forms; 

namespace App.Controls2
{
    /// <summary>
    /// Event arguments for a slider value change.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the slider's new value together with an optional source name. SliderBar always
        /// passes an empty name.
        /// </summary>
        private string name;
        private int value;

        #region Constructor
        /// <summary>
        /// ValueChangedEventArgs constructor
        /// </summary>
        /// <param name="value">int</param>
        /// <param name="name">string</param>
        public ValueChangedEventArgs(string name, int value)
        {
            this.name = name;
            this.value = value;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Value
        /// </summary>
        public int Value
        {
            get { return value; }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        #endregion
    }

    /// <summary>
    /// Event arguments for a checked state change.
    /// </summary>  
    public class CheckedChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries a checked state with a name. The constructor's first argument is stored as Name.
        /// </summary>
        private string name;
        private bool check;

        #region Constructor
        /// <summary>
        /// CheckedChangedEventArgs constructor
        /// </summary>
        /// <param name="value">string</param>
        /// <param name="check">bool</param>
        public CheckedChangedEventArgs(string value, bool check)
        {
            this.name = value;
            this.check = check;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Checked
        /// </summary>
        public bool Checked
        {
            get { return check; }
        }
        #endregion
    }
}
