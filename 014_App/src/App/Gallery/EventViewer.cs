/*
 * Displays one event with a summary line, a bold caption label, a value label and a small alarm
 * icon. With the parameterless constructor the phone is null, so the designer background and an
 * empty icon remain. On every size change, the value label's maximum width is reset, so its
 * auto-sized text wraps inside the control.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;
using App.Logging;

namespace App.Gallery
{
  public partial class EventViewer : System.Windows.Forms.UserControl
  {
    private PhoneForm phone = null;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label summaryLabel;
    private System.Windows.Forms.Label valuesLabel;
    private System.Windows.Forms.Label namesLabel;
    private PictureBox alarmPictureBox;

    public EventViewer() : this(null)
    {
    }

    public EventViewer(PhoneForm outphone)
    {
      phone = outphone;
      this.InitializeComponent();
      ApplyBackColor();
      this.SizeChanged += new System.EventHandler(this.EventViewer_SizeChanged);

      if (phone != null)
      {
        // Shows image index 4 of the phone's small image list as the alarm icon.
        alarmPictureBox.Image = outphone.SmallImgListPanels.Images[4];
      }
    }

    private void EventViewer_SizeChanged(object sender, System.EventArgs e)
    {
      // Maximum width is the control width minus the label's left edge minus a 20-pixel margin,
      // with the height capped at 1000. For example, width 250 with Left 96 gives 134.
      this.valuesLabel.MaximumSize = new System.Drawing.Size(this.Width - this.valuesLabel.Left - 20, 1000);
    }

    public static string Localize(string iId)
    {
      return Localizer2.Localizer.Translate(iId);
    }

    /// <summary>
    /// Checks the un-converted value. When hour, minute and second are all zero, only the long
    /// local date is shown; otherwise the short local time follows it.
    /// </summary>
    private static string FormatDateTime(DateTime iDateTime)
    {
      DateTime dy;
      if ((iDateTime.Hour + iDateTime.Minute + iDateTime.Second) == 0)
      {
        dy = iDateTime.ToLocalTime();
        return dy.ToLongDateString();
      }
      dy = iDateTime.ToLocalTime();
      return dy.ToLongDateString() + " " + iDateTime.ToLocalTime().ToShortTimeString();
    }

    /// <summary>
    /// Always shows only the long date of the value converted to local time.
    /// </summary>
    private static string FormatDate(DateTime iDateTime){
      return iDateTime.ToLocalTime().ToLongDateString();
    }

    private void ApplyBackColor()
    {
      if (phone != null)
      {
        this.BackColor = phone.BackGroundPanels;
      }
    }

    public Image AlarmeImage{
      set {
        this.alarmPictureBox.Image = value;
      }
      get {
        return this.alarmPictureBox.Image;
      }
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.summaryLabel = new System.Windows.Forms.Label();
      this.valuesLabel = new System.Windows.Forms.Label();
      this.namesLabel = new System.Windows.Forms.Label();
      this.alarmPictureBox = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.alarmPictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // f_Summary
      // 
      this.summaryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.summaryLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline) 
                | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.summaryLabel.Location = new System.Drawing.Point(20, 0);
      this.summaryLabel.Name = "f_Summary";
      this.summaryLabel.Size = new System.Drawing.Size(194, 33);
      this.summaryLabel.TabIndex = 0;
      this.summaryLabel.Text = "summary";
      this.summaryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // f_ValuesLabel
      // 
      this.valuesLabel.AutoSize = true;
      this.valuesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.valuesLabel.Location = new System.Drawing.Point(96, 33);
      this.valuesLabel.Name = "f_ValuesLabel";
      this.valuesLabel.Size = new System.Drawing.Size(41, 15);
      this.valuesLabel.TabIndex = 3;
      this.valuesLabel.Text = "label1";
      // 
      // f_NamesLabel
      // 
      this.namesLabel.AutoSize = true;
      this.namesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.namesLabel.Location = new System.Drawing.Point(13, 33);
      this.namesLabel.Name = "f_NamesLabel";
      this.namesLabel.Size = new System.Drawing.Size(47, 15);
      this.namesLabel.TabIndex = 2;
      this.namesLabel.Text = "label1";
      // 
      // f_PictureBoxAlarme
      // 
      this.alarmPictureBox.Location = new System.Drawing.Point(3, 8);
      this.alarmPictureBox.Name = "f_PictureBoxAlarme";
      this.alarmPictureBox.Size = new System.Drawing.Size(16, 16);
      this.alarmPictureBox.TabIndex = 13;
      this.alarmPictureBox.TabStop = false;
      // 
      // EventViewer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.alarmPictureBox);
      this.Controls.Add(this.valuesLabel);
      this.Controls.Add(this.namesLabel);
      this.Controls.Add(this.summaryLabel);
      this.Name = "EventViewer";
      this.Size = new System.Drawing.Size(250, 120);
      ((System.ComponentModel.ISupportInitialize)(this.alarmPictureBox)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
