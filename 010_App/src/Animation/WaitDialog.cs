using System;
using System.Drawing;
using System.Windows.Forms;

using App.Obex2;
namespace Animation
{
  public class WaitDialog : Form
  {
    /// <summary>
    /// Create a new instance for message window with label.<br />
    /// This window is normal, it is not modal and it "hangs" in the centre of the parent.
    /// </summary>
    public WaitDialog(string title, string text)
    {
      InitializeComponent();
    }

    /// <summary>
    /// This method can show instance of dialog with normal mode (<i>nonmodal, nonblocking</i>).
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="minimumDisplayTime">Minimum display time (in milliseconds)</param>
    public void ShowFor(IWin32Window owner, int minimumDisplayTime)
    {
      _minimumDisplayTime = minimumDisplayTime;
      _showTime = System.DateTime.Now;
      Show(owner);
    }

    /// <summary>
    /// This method closes instance of dialog. If set, waits minimum display time.
    /// </summary>
    public void CloseWhenReady()
    {
      // A zero or negative time, or a window shown with plain Show, closes at once.
      if (_minimumDisplayTime > 0) // WaitTime > 0 ?
      { // wait if need (somebody define MinimumDisplayTime):
        // This is a blocking wait on the calling thread, polling every 50 ms until the minimum
        // time has passed since ShowFor. On the UI thread it stops message processing for that
        // time.
        while (System.DateTime.Now.Subtract(_showTime).TotalMilliseconds <= _minimumDisplayTime)
        { // infinity loop while don't actually display time, nobody load cpu
          System.Threading.Thread.Sleep(50);
        }
      }
      // now close is possible
      Close();
    }
    #region static calls
    private static WaitDialog _Message;
    private DateTime _showTime;
    private int _minimumDisplayTime = 0;
    public static void ShowWait(Form parent, string title, string text)
    {
      ShowWait(parent, title, text, 0);
    }

    /// <summary>
    /// Only one wait window exists at a time, kept in a static field. A second call only updates
    /// the caption and text; it ignores minimumDisplayTime and the parent.
    /// </summary>
    public static void ShowWait(Form parent, string title, string text, int minimumDisplayTime)
    {
      if (_Message == null || _Message.IsDisposed)
      {
        _Message = new WaitDialog(title, text);
        if (_Message != null)
        {
          _Message.Text = title;
          _Message.label.Text = text;

          // CenterParent does not work for modeless Show, so the position is computed by hand from
          // the parent's bounds. Example: a parent at (100,100) sized 800x600 with a 362x110
          // window gives (399,345).
          if (_Message.StartPosition == FormStartPosition.CenterParent)
          {
            _Message.StartPosition = FormStartPosition.Manual;
            _Message.Location = new Point(parent.Location.X + parent.Width / 2 - _Message.Width / 2, parent.Location.Y + parent.Height / 2 - _Message.Height / 2);
          }
          if (ThemeStyler.CanApplyStyle)
            ThemeStyler.ApplyStyle(_Message, PlatformInfo.IsThemeActive);
          if (minimumDisplayTime > 0)
            _Message.ShowFor(parent, minimumDisplayTime);
          else
            _Message.Show(parent);
          // Forces an immediate paint, because the caller usually keeps the UI thread busy
          // afterwards.
          _Message.Refresh();
          return;
        }
      }
      else
      {
        // change dialog:
        _Message.Text = title;
        _Message.label.Text = text;
      }
    }
    public static void CloseWait()
    {
      if (_Message != null)
      {
        _Message.CloseWhenReady();
        // The field is cleared after closing, so the next ShowWait creates a new window.
        _Message = null;
      }
    }
    #endregion

    private System.ComponentModel.IContainer components = null;
    private Label label;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.label = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // label
      // 
      this.label.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right);
      this.label.Location = new System.Drawing.Point(12, 9);
      this.label.Name = "label";
      this.label.Size = new System.Drawing.Size(322, 56);
      this.label.TabIndex = 0;
      this.label.Text = "blablabla";
      // 
      // MsgWait
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(346, 74);
      this.ControlBox = false;
      this.Controls.Add(this.label);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.Name = "MsgWait";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "MsgWait";
      this.ResumeLayout(false);
    }
  }
}
