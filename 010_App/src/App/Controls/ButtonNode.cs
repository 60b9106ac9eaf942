/*
 * Reads a button's definition from a binary skin stream on top of the label fields, and exposes it
 * through read-only properties. The constructor reads the stream strictly in order. The base class
 * reads its fields first, then come six visual states, the caption, the kind, a blend flag, the
 * parameter, the function code and a channel flag. FormatNode builds a text dump by appending
 * these values to the base dump.
 */
using System;
using System.Text;
using System.IO;

namespace App.Controls
{
	// Buttons
	public class ButtonNode : LabelNode
	{
        /// <summary>
        /// The six states are read one after another in the order declared here, normal through
        /// disabled; reordering the reads would shift every later field in the stream.
        /// </summary>
        protected VisualState NormalState;       // Normal state
        protected VisualState PressedState;      // Pressed state
        protected VisualState DefaultState;      // Default state
        protected VisualState FocusedState;      // Focused state
        protected VisualState HighlightedState;  // Highlighted state
        protected VisualState DisabledState;     // Disabled state
		protected string CaptionText;                // Text of the button
		protected string ParameterText;              // Id for the handler
		protected int ButtonKind ;
		protected int FunctionCode;
		protected bool AlphaBlend;
		protected bool AlphaChannel;
		

		/// <summary>
		/// Runs after the LabelNode constructor, so the reader is already positioned past the label
		/// fields when the first state is read.
		/// </summary>
		public ButtonNode(BinaryReader iBr, int iFileFormatVers)
			: base(iBr, iFileFormatVers)
		//--------------
		{
            NormalState = ReadState(iBr, iFileFormatVers);
            PressedState = ReadState(iBr, iFileFormatVers);
            DefaultState = ReadState(iBr, iFileFormatVers);
            FocusedState = ReadState(iBr, iFileFormatVers);
            HighlightedState = ReadState(iBr, iFileFormatVers);
            DisabledState = ReadState(iBr, iFileFormatVers);
						
			// Caption of the button
            CaptionText = ReadFixedString(iBr, LongNameSize - 1);

			// Type 
			ButtonKind = iBr.ReadInt32() ;
			// The blend flag sits between the kind and the parameter in the stream, not beside the
			// channel flag, so the read order here must stay as it is.
			AlphaBlend = ReadBool(iBr) ;
			
			// Parameter
			ParameterText = ReadFixedString(iBr, MaxParameterSize);
			
			// Function ID
			FunctionCode = iBr.ReadInt32() ;
			// Last field of the button record; whatever the reader holds next belongs to the
			// following node.
			AlphaChannel = ReadBool(iBr);
		}

        public VisualState StateNormal
        //------------
        {
            get { return this.NormalState; }
        }

        public VisualState StatePressed
        //------------
        {
            get { return this.PressedState; }
        }

        public VisualState StateDefault
        //------------
        {
            get { return this.DefaultState; }
        }

        public VisualState StateFocused
        //------------
        {
            get { return this.FocusedState; }
        }

        public VisualState StateHighlighted
        //------------
        {
            get { return this.HighlightedState; }
        }

        public VisualState StateDisabled
        //------------
        {
            get { return this.DisabledState; }
        }

        public string Caption
        //----------
        {
            get { return this.CaptionText; }
        }

        public string Parameter
        //---------
        {
            get { return this.ParameterText; }
        }

        /// <summary>
        /// Returns the raw integer read from the stream; no mapping to named kinds is done here.
        /// </summary>
        public int ButtonType
        //------------
        {
            get { return this.ButtonKind; }
        }

        public int FunctionID
        //------------
        {
            get { return this.FunctionCode; }
        }

        // Return a string representation of the button and its states
        //
        public override string FormatNode(string iIndent)
        {
            StringBuilder aux = new StringBuilder();
            aux.Append(base.FormatNode(iIndent));
			// Lines follow the base dump, each prefixed with the caller's indent and ended with a
			// newline; the state lines come last and are rendered by DescribeState.
			aux.Append(iIndent + "m_Caption:" + this.CaptionText + "\n");
			aux.Append(iIndent + "m_Parameter:" + this.ParameterText + "\n");
			aux.Append(iIndent + "m_ButtonType:" + this.ButtonKind + "\n");
			aux.Append(iIndent + "m_FunctionID:" + this.FunctionCode + "\n");
			aux.Append(iIndent + "m_AlphaBlend:" + this.AlphaBlend + "\n");
			aux.Append(iIndent + "m_AlphaChannel:" + this.AlphaChannel + "\n");

			aux.Append(iIndent + "m_Normal:" + this.DescribeState(this.NormalState) + "\n");
			aux.Append(iIndent + "m_Pressed:" + this.DescribeState(this.PressedState) + "\n");
			aux.Append(iIndent + "m_Default:" + this.DescribeState(this.DefaultState) + "\n");
			aux.Append(iIndent + "m_Focused:" + this.DescribeState(this.FocusedState) + "\n");
			aux.Append(iIndent + "m_Highlighted:" + this.DescribeState(this.HighlightedState) + "\n");
			aux.Append(iIndent + "m_Disabled:" + this.DescribeState(this.DisabledState) + "\n");

            return aux.ToString();
        }
	}
};
