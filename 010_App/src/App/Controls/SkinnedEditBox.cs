/*
 * Makes a skinned text box focusable again after SkinnedTextBox turned selection off, and shows an
 * I-beam cursor while the mouse is over it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace App.Controls
{
    public class SkinnedEditBox : SkinnedTextBox
    {
        public SkinnedEditBox(SkinArchive iFile, ButtonNode iData, SkinForm iForm)
            : base(iFile, iData, iForm)
        {
            SetStyle(ControlStyles.Selectable, true);
            MouseEnter += new EventHandler(HandleEnter);
            MouseLeave += new EventHandler(HandleLeave);
        }
        
        private void HandleLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void HandleEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.IBeam;
        }

        /// <summary>
        /// Left empty so that automatic form scaling never resizes or moves the control away from
        /// its skin rectangle.
        /// </summary>
        protected override void ScaleControl(System.Drawing.SizeF factor, 
            System.Windows.Forms.BoundsSpecified specified)
        {
        }
    }
}
