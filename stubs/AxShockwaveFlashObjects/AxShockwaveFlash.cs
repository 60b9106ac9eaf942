// Stand-in for the Shockwave Flash ActiveX control that the hotspot locator embeds (a host: no
// ActiveX runs under Mono). It is a plain control that says no map can be shown; it plays no movie
// and so never raises FSCommand, and the locator's search by country, region and town works
// without it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    /// <summary>
    /// A command sent by the movie to its host: its name and its argument.
    /// </summary>
    public class _IShockwaveFlashEvents_FSCommandEvent
    {
        public string command;
        public string args;

        public _IShockwaveFlashEvents_FSCommandEvent(string command, string args)
        {
            this.command = command;
            this.args = args;
        }
    }

    public delegate void _IShockwaveFlashEvents_FSCommandEventHandler(object sender, _IShockwaveFlashEvents_FSCommandEvent e);

    /// <summary>
    /// The Flash player control, with the members the hotspot locator uses.
    /// </summary>
    public class AxShockwaveFlash : Control, ISupportInitialize
    {
        private AxHost.State ocxState;

        /// <summary>
        /// Raised by a playing movie; no movie plays here.
        /// </summary>
        public event _IShockwaveFlashEvents_FSCommandEventHandler FSCommand;

        /// <summary>
        /// The control's saved state from the form's resources; kept, not used.
        /// </summary>
        public AxHost.State OcxState
        {
            get { return this.ocxState; }
            set { this.ocxState = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            TextRenderer.DrawText(e.Graphics, "Flash", Font, ClientRectangle, SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
