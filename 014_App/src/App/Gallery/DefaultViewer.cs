/*
 * Empty bordered placeholder panel; the constructor replaces the red background set in the
 * designer with the phone form's panel colour.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data.Common;
using System.Data.SqlClient;

namespace App.Gallery
{
  public class DefaultViewer : System.Windows.Forms.UserControl
  {
    private System.ComponentModel.IContainer components = null;

    public DefaultViewer(PhoneForm outphone)
    {
      this.InitializeComponent();
      // Dereferences outphone without a null check, so a phone form is required.
      this.BackColor = outphone.BackGroundPanels;
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
          components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // DefaultViewer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Red;
      this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.Name = "DefaultViewer";
      this.Size = new System.Drawing.Size(398, 146);
      this.ResumeLayout(false);

    }
  }
}
