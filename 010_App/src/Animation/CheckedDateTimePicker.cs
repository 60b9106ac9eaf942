using System;
using System.Windows.Forms;

namespace Animation
{
	/// <summary>
	/// Simple extension of two DateTimePickers for help in entering
	/// null dates if the option to do so is used.
	/// </summary>
	public class CheckedDateTimePicker : ContainerControl
	{
		protected CheckBox checkBox;
		protected DateTimePicker datePicker;
		protected DateTimePicker timePicker;
		protected bool isReadOnly = false;
		protected bool hasCheckBox = false;
		protected TextBox textBox;
		protected bool ignoreSeconds = false;

		 /// <summary>
		/// Fired on change in the value
		/// </summary>
		public event EventHandler ValueChanged;
		
		/// <summary>
		/// Standard constructor
		/// </summary>
		public CheckedDateTimePicker(bool iUseCheckBox)
			: this(iUseCheckBox, false)
		{
		}
		/// <summary>
		/// Standard constructor
		/// </summary>
		public CheckedDateTimePicker(bool iUseCheckBox, bool iIgnoreSeconds)
		{
			//initialize bool
			ignoreSeconds		= iIgnoreSeconds;
			// Without a check box, the box is forced to checked and disabled, so Value never
			// returns MinValue.
			hasCheckBox		= iUseCheckBox;

			//instantiate elements
			checkBox				= new CheckBox();
			checkBox.Width		= 17;
			checkBox.Top			= -1;
			if(!hasCheckBox)
			{
				checkBox.Checked	= true;
				checkBox.Enabled	= false;
			}
			datePicker		= new DateTimePicker();
			// The date format follows the picker width: below 100 pixels it uses Short, otherwise
			// Long.
			datePicker.SizeChanged +=new EventHandler(On_DateFormatChange);

			
			timePicker		= new DateTimePicker();

			// With ignoreSeconds set, the seconds of both start values are set to zero.
			if(ignoreSeconds)
			{
				datePicker.Value = new DateTime(datePicker.Value.Year, datePicker.Value.Month, datePicker.Value.Day, datePicker.Value.Hour, datePicker.Value.Minute, 0);
				timePicker.Value = new DateTime(timePicker.Value.Year, timePicker.Value.Month, timePicker.Value.Day, timePicker.Value.Hour, timePicker.Value.Minute, 0);
			}
			//set certain specifics
			timePicker.Format		= DateTimePickerFormat.Custom;
			timePicker.CustomFormat = "HH:mm";
			timePicker.ShowUpDown = true;
			timePicker.Width		= 70;

			//set the default height and width
			this.Height = datePicker.Height;
			// For a 200-pixel date picker, the total width is 17 + 200 + 6 + 70 = 293, and the
			// time picker starts at 223.
			this.Width = checkBox.Width+datePicker.Width+6+timePicker.Width;

			//position control -- stretchable
			datePicker.Left = checkBox.Width;
			// The 6-pixel gap here must match the 6 used in the width above.
			timePicker.Left = datePicker.Right+6;

			//set anchors
			datePicker.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			timePicker.Anchor = System.Windows.Forms.AnchorStyles.Right;


			//text box
			textBox	=	new TextBox();
			textBox.Text = "";
			textBox.ReadOnly = true;
			textBox.Visible = false;		
			textBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
			textBox.Width			= timePicker.Width;


			//wire up events
			checkBox.CheckedChanged			+=new EventHandler(On_Enabled_Changed);
			// A check box change both enables the pickers and raises ValueChanged.
			checkBox.CheckedChanged			+=new EventHandler(On_ControlValueChanged);
			// Time changes raise ValueChanged only through the date picker, after the time is
			// merged into it.
			timePicker.ValueChanged		+=new EventHandler(On_TimeFreqTimeChange);
			datePicker.ValueChanged		+=new EventHandler(On_ControlValueChanged);

			Control.ControlCollection l_CController = this.Controls;
			Control[] l_CArray = new Control[4];
			l_CArray[0] = checkBox;
			l_CArray[1] = datePicker;
			l_CArray[2] = timePicker;
			l_CArray[3] = textBox;
			l_CController.AddRange(l_CArray);
			
		}

		/// <summary>
		/// Read-only boolean
		/// </summary>
		public virtual bool ReadOnly
		{
			get{return isReadOnly;}
			set
			{
				if(isReadOnly != value)
				{
					isReadOnly = value;

					// The check box stays disabled when the control has none, even if it is not
					// read-only.
					checkBox.Enabled = !isReadOnly && hasCheckBox;
					datePicker.Enabled = !isReadOnly && checkBox.Checked;
					timePicker.Enabled = !isReadOnly && checkBox.Checked;
				}
			}


		}

		/// <summary>
		/// Display format from the containing control
		/// </summary>
		private void On_DateFormatChange(object sender, EventArgs e)
		{
			// The format switches when the picker is resized, for example through its anchors.
			this.datePicker.Format = (datePicker.Width<100?DateTimePickerFormat.Short:DateTimePickerFormat.Long);		
		}

		/// <summary>
		/// Relay value changed events
		/// </summary>
		private void On_ControlValueChanged(object sender, EventArgs e)
		{
			if(this.ValueChanged!=null)
			{
				//pass it along
				this.ValueChanged(this, e);
			}
		}

		/// <summary>
		/// Combine the date values
		/// </summary>
		private void On_TimeFreqTimeChange(object sender, EventArgs e)
		{
			if(ignoreSeconds)
			{
				// The date part comes from the date picker and the time from the time picker, with
				// seconds dropped.
				datePicker.Value = new DateTime(datePicker.Value.Year, datePicker.Value.Month, datePicker.Value.Day, timePicker.Value.Hour, timePicker.Value.Minute, 0);
			}
			else
			{
				datePicker.Value = new DateTime(datePicker.Value.Year, datePicker.Value.Month, datePicker.Value.Day, timePicker.Value.Hour, timePicker.Value.Minute, timePicker.Value.Second);
			}
		}

		/// <summary>
		/// Enable the data pickers only if the check is checked
		/// </summary>
		private void On_Enabled_Changed(object sender, EventArgs e)
		{
			datePicker.Enabled = !isReadOnly && checkBox.Checked;
			timePicker.Enabled = !isReadOnly && checkBox.Checked;
		}


		/// <summary>
		/// Property to retrieve the checked value of the check box.  Setting it
		/// will enable/disable the time and date box as needed.
		/// </summary>
		public bool Checked
		{
			get
			{
				return (checkBox.Checked);
			}
			set
			{
				// A control without a check box can never be unchecked. Trying to uncheck it keeps
				// it checked and resets Value to now.
				bool checkme =  value;

				//if the control no longer uses a check box, then the value must always
				//be changed to checked.
				if((!hasCheckBox)&&(!value))
				{
					checkme = true;
					this.Value = System.DateTime.Now;
				}

				checkBox.Checked = checkme;
				datePicker.Enabled = !isReadOnly && checkme;
				timePicker.Enabled = !isReadOnly && checkme;
			}
		}

		/// <summary>
		/// The value of the DateTimePicker with boolean
		/// </summary>
		public DateTime Value
		{
			get
			{
				// An unchecked box means no date, reported as DateTime.MinValue.
				if(!checkBox.Checked)
				{
					//no value present
					return DateTime.MinValue;
				}
				else
				{
					return 	this.datePicker.Value;
				}
			}
			set
			{
				//only if the value is changing
				if(datePicker.Value != value)
				{
					// The comparison uses the untruncated value, so a change in seconds alone
					// still gets through and is then truncated.
					DateTime newDate = value;
					//combine date and time check
					if(ignoreSeconds)
					{
						newDate = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0);
					}
					//disable the datepicker changed handler for a mo
					this.datePicker.ValueChanged	-= new EventHandler(On_ControlValueChanged);
					// ValueChanged is not raised for this assignment.
					this.datePicker.Value			= newDate;
					this.datePicker.ValueChanged	+= new EventHandler(On_ControlValueChanged);

					// Setting the time picker runs On_TimeFreqTimeChange, which writes the date
					// picker again with the handler attached.
					this.timePicker.Value			= newDate;
				}
			}
		}

		/// <summary>
		/// Replaces the time picker by the read-only text when show is true,
		/// restores the time picker otherwise
		/// </summary>
		/// <param name="show"></param>
		public void SetTimeEditorVisible(bool show)
		{
			if(show)
			{
				textBox.Location = timePicker.Location;
				// The read-only text is shown only if it is non-empty. The time picker is hidden
				// either way.
				if(( textBox.Text != null )&&( textBox.Text.Length > 0))
				{
					textBox.Show();
				}
				else
				{
					textBox.Hide();
				}
				timePicker.Hide();
			}
			else
			{
				textBox.Hide();
				timePicker.Show();
			}
		}
		/// <summary>
		/// Sets the read-only text
		/// </summary>
		/// <param name="text"></param>
		public void SetDisplayText(string text)
		{
			textBox.Text = text;
		}

		/// <summary>
		/// method to hide the time picker
		/// </summary>
		public void HideTimePicker()
		{
			this.timePicker.Hide();
		}


		public DateTimePicker Date
		{
			get
			{
				return datePicker;
			}
		}

	}
}
