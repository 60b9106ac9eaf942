/*
 * Turns the text box into a clickable skinned button. It builds visuals for the normal,
 * highlighted, disabled, focused and pressed states and sets the Highlighted and Pressed flags
 * from mouse enter, leave, down and up. After each change, RefreshParent repaints the button and
 * invalidates its parent, since drawing lands in parent coordinates. Click is raised on mouse-up
 * only when the pointer is still over the button, so pressing, dragging off and releasing cancels
 * it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace App.Controls
{
    public class SkinnedPushButton : SkinnedTextBox, IButtonControl
    {
        public SkinnedPushButton(SkinArchive iFile, ButtonNode iData, SkinForm iForm)
            : base(iFile, iData, iForm)
        {
            // Re-enables the selection that SkinnedTextBox turns off, so the button can take
            // focus.
            SetStyle(ControlStyles.Selectable, true);
            // Replaces the Normal visual built by ButtonBase and adds the other states;
            // DefaultStyle stays null.
            NormalStyle = new ButtonVisual(ButtonBase.DisplayMode.Normal, iFile, iData);
            HighlightedStyle = new ButtonVisual(ButtonBase.DisplayMode.Highlighted, iFile, iData);
            DisabledStyle = new ButtonVisual(ButtonBase.DisplayMode.Disabled, iFile, iData);
            FocusedStyle = new ButtonVisual(ButtonBase.DisplayMode.Focused, iFile, iData);
            PressedStyle = new ButtonVisual(ButtonBase.DisplayMode.Pressed, iFile, iData);
            dialogResult = DialogResult.None;
            MouseEnter += new EventHandler(HandleEnter);
            MouseLeave += new EventHandler(HandleLeave);
            MouseDown += new MouseEventHandler(HandlePress);
            MouseUp += new MouseEventHandler(HandleRelease);
        }

        /// <summary>
        /// Marks the button pressed; ClearPressed undoes it.
        /// </summary>
        public void SetPressed()
        {
            Pressed = true;
            RefreshParent();
        }

        public void ClearPressed()
        {
            Pressed = false;
            RefreshParent();
        }

        private void HandlePress(object sender, MouseEventArgs e)
        {
            SetPressed();
        }

        private void HandleRelease(object sender, MouseEventArgs e)
        {
            ClearPressed();
            // The test uses client coordinates, matching e.Location, so a release outside 0..Width
            // by 0..Height gives no click.
            Rectangle mouseArea = new Rectangle(0, 0, Width, Height);
            if (mouseArea.Contains(e.Location))
            {
                OnClick(e);
            }
        }

        private void HandleLeave(object sender, EventArgs e)
        {
            // Leaving also clears Pressed, so the pressed look does not stay while the mouse
            // button is held outside the control.
            Pressed = false;
            Highlighted = false;
            Cursor = Cursors.Default;
            RefreshParent();
        }

        private void HandleEnter(object sender, EventArgs e)
        {
            Pressed = false;
            Highlighted = true;
            Cursor = Cursors.Hand;
            RefreshParent();
        }

        /// <summary>
        /// Refresh repaints the button at once. The parent is invalidated too, because the button
        /// paints at Bounds in parent coordinates, so Parent must be set.
        /// </summary>
        protected void RefreshParent()
        {
            Refresh();
            Parent.Invalidate();
        }


        protected override void OnPaint(PaintEventArgs pea)
        {
            base.OnPaint (pea);
        }

        #region IButtonControl Members
        private Boolean isDefault; 
        private System.Windows.Forms.DialogResult dialogResult;

        public System.Windows.Forms.DialogResult DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; } 
        }

        /// <summary>
        /// Only stores the flag the form passes when this button becomes, or stops being, its
        /// default button.
        /// </summary>
        public void NotifyDefault(bool value)
        {
            isDefault = value;
        }

        public void PerformClick()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        private System.ComponentModel.IContainer components;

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
            components = new System.ComponentModel.Container();
        }
    }
}
