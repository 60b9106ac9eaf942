/*
 * Modal, always-on-top error window filled from an AppError. The bold upper box shows Msg. The
 * lower box shows AdditionalMsg, or it is hidden and its space goes to the upper box. Localization
 * and the current skin are applied in the constructor when they exist, and the skin is applied
 * again on every layout pass. The first layout pass records the designed height and at once runs
 * the More/Less toggle, which shrinks the form so the exception text box below the More button is
 * cut off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Core;
using App.Localization;

namespace App.Logging
{
  /// <summary>
  /// Dialog showing an error with its short and additional messages.
  /// </summary>
  public class ErrorDialog : Form
  {
    /// <summary>
    /// Zero until the first layout pass; OnDialogLayout uses that zero as its run-once flag.
    /// </summary>
    private int _collapsedHeight;
    private int _expandedHeight;
    private IContainer components;
    private Button f_OkBtn;
    private Button f_MoreBtn;
    private TextBox f_ExceptionText;
    private RichTextBox rTBShort;
    private RichTextBox rTBLong;

    /// <summary>
    /// Shortcut that wraps the exception in an AppError first.
    /// </summary>
    public ErrorDialog(Exception exception) : this(new AppError(exception))
    {
    }

    public ErrorDialog(AppError iError)
    {
      InitializeComponent();
      if (Localizer2.Localizer != null)
      {
        ControlLocalizer.Localize(Localizer2.Localizer, this);
      }
      if (Localizer2.CurSkin != null)
      {
        Localizer2.CurSkin.ApplyTheme(this, NetworkInfo.UsesVisualStyles());
      }
      rTBShort.BackColor = BackColor;
      rTBShort.Clear();
      rTBShort.AppendText(iError.Msg);
      rTBLong.BackColor = BackColor;
      rTBLong.Clear();
      if (iError.AdditionalMsg == null || iError.AdditionalMsg.Equals(""))
      {
        rTBLong.Visible = false;
        // With the designer sizes, the short box grows from 56 to 56 + 47 + 6 = 109 pixels, taking
        // over the hidden box's area and the 6-pixel gap between the two boxes.
        rTBShort.Height += rTBLong.Height + 6;
      }
      else
      {
        rTBLong.AppendText(iError.AdditionalMsg);
      }
      // With the More button hidden, the toggle runs only from OnDialogLayout.
      f_MoreBtn.Visible = false;
      f_ExceptionText.BackColor = BackColor;
      Layout += new LayoutEventHandler(OnDialogLayout);
    }

    private void OnDialogLayout(object sender, LayoutEventArgs e)
    {
      if (_collapsedHeight == 0)
      {
        _collapsedHeight = Height;
        // With the designer positions, OK's bottom is 283 and More's is 146, so this is Height -
        // 137; OK, anchored to the bottom, then ends level with the More button.
        _expandedHeight = Height + f_MoreBtn.Bottom - f_OkBtn.Bottom;
        // Called once here rather than by a click, so the shorter height is applied at the start.
        OnMoreClick(null, null);
      }
      if (Localizer2.CurSkin != null)
      {
        Localizer2.CurSkin.ApplyTheme(this, NetworkInfo.UsesVisualStyles());
      }
    }

    private void OnOkClick(object sender, EventArgs e)
    {
      Close();
    }

    private void OnMoreClick(object sender, EventArgs e)
    {
      // Compares button bottoms instead of keeping a flag: on the first call 283 > 146 selects
      // _expandedHeight, after which both bottoms are 146 and the next call restores
      // _collapsedHeight.
      if (f_OkBtn.Bottom > f_MoreBtn.Bottom)
      {
        Height = _expandedHeight;
        f_MoreBtn.Text = Translate("LB_MORE");
      }
      else
      {
        Height = _collapsedHeight;
        f_MoreBtn.Text = Translate("LB_LESS");
      }
    }

    public static string Translate(string iId)
    {
      // Without a localizer the id itself is shown, e.g. "LB_MORE".
      if (Localizer2.Localizer == null)
      {
        return iId;
      }
      return Localizer2.Localizer.Translate(iId);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// OK is both AcceptButton and CancelButton, with DialogResult.Cancel, and the control box is
    /// off, so Enter, Escape or the OK button close the window.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ErrorDialog));
      f_OkBtn = new Button();
      f_MoreBtn = new Button();
      f_ExceptionText = new TextBox();
      rTBShort = new RichTextBox();
      rTBLong = new RichTextBox();
      SuspendLayout();
      // 
      // f_OkBtn
      // 
      f_OkBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      f_OkBtn.DialogResult = DialogResult.Cancel;
      f_OkBtn.Location = new Point(490, 260);
      f_OkBtn.Name = "f_OkBtn";
      f_OkBtn.Size = new Size(107, 23);
      f_OkBtn.TabIndex = 0;
      f_OkBtn.Text = "_LB_OK";
      f_OkBtn.UseVisualStyleBackColor = true;
      f_OkBtn.Click += new EventHandler(OnOkClick);
      // 
      // f_MoreBtn
      // 
      f_MoreBtn.Location = new Point(19, 123);
      f_MoreBtn.Name = "f_MoreBtn";
      f_MoreBtn.Size = new Size(109, 23);
      f_MoreBtn.TabIndex = 3;
      f_MoreBtn.UseVisualStyleBackColor = true;
      f_MoreBtn.Click += new EventHandler(OnMoreClick);
      // 
      // f_ExceptionText
      // 
      f_ExceptionText.Location = new Point(19, 162);
      f_ExceptionText.Multiline = true;
      f_ExceptionText.Name = "f_ExceptionText";
      f_ExceptionText.ReadOnly = true;
      f_ExceptionText.ScrollBars = ScrollBars.Both;
      f_ExceptionText.Size = new Size(578, 88);
      f_ExceptionText.TabIndex = 4;
      // 
      // rTBShort
      // 
      rTBShort.BackColor = SystemColors.Control;
      rTBShort.BorderStyle = BorderStyle.FixedSingle;
      rTBShort.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      rTBShort.Location = new Point(19, 8);
      rTBShort.Name = "rTBShort";
      rTBShort.ReadOnly = true;
      rTBShort.Size = new Size(578, 56);
      rTBShort.TabIndex = 5;
      rTBShort.Text = "Short. Ceci est un message qui tient sur deux lignes. Ceci est un message qui tient sur deux lignes. Ceci est un message qui tient sur deux lignes. Ceci est un message qui tient sur deux lignes.";
      // 
      // rTBLong
      // 
      rTBLong.BackColor = SystemColors.Control;
      rTBLong.BorderStyle = BorderStyle.FixedSingle;
      rTBLong.Location = new Point(19, 70);
      rTBLong.Name = "rTBLong";
      rTBLong.ReadOnly = true;
      rTBLong.Size = new Size(578, 47);
      rTBLong.TabIndex = 6;
      rTBLong.Text = resources.GetString("rTBLong.Text");
      // 
      // ErrorDialog
      // 
      AcceptButton = f_OkBtn;
      AutoScaleMode = AutoScaleMode.None;
      CancelButton = f_OkBtn;
      ClientSize = new Size(609, 295);
      ControlBox = false;
      Controls.Add(rTBLong);
      Controls.Add(rTBShort);
      Controls.Add(f_ExceptionText);
      Controls.Add(f_MoreBtn);
      Controls.Add(f_OkBtn);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      Name = "ErrorDlg";
      Text = "_LB_ERROR";
      TopMost = true;
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
