/*
 * Skinned button that on press asks PopupMenuProvider for a menu and opens it just below itself,
 * or acts as a click button when no menu is supplied. mouseDown marks a press that started here,
 * and menuOpen stops tick and activate handling from changing the image while a menu is open; for
 * a SkinContextMenu it is cleared through the OnPopupClosed callback.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using XmlReader = System.Xml.XmlReader;
using XmlWriter = System.Xml.XmlWriter;
using System.Xml;

namespace App.Controls {
	public class PopupButton : SkinnedControl
	{
		public delegate void PopupMenuHandler(PopupButton iButton, out ContextMenuStrip iMenu);
		public event PopupMenuHandler PopupMenuProvider;
		protected bool mouseDown;
		protected bool menuOpen;

		public override bool IsDisplayItem
		{
			get { return false; }
		}

		public PopupButton(SkinArchive iFile, ButtonNode iData, SkinForm iForm)
			: base (iFile, iData, iForm)
		{
			MustShowHandCursorFlag = true;
		}

		private void OnPopupClosed()
		{
			menuOpen = false;
			CurrentImage = DefaultImage;
			Redraw();
		}

		public void UpdateState()
		{
			CurrentImage = PressedImage.IsValid ? PressedImage : DefaultImage;
			Redraw();
		}

		public void SetNormalState()
		{
			CurrentImage = DefaultImage;
			Redraw();
		}

		public override void HandleMouseDown(object sender, MouseEventArgs e) // MouseDown
		{
			if (Enabled)
			{
				mouseDown = true;
				this.UpdateState();
				if (PopupMenuProvider != null)
				{
					PopupButton inButton = (PopupButton)sender;
					ContextMenuStrip outMenu;
					PopupMenuProvider(inButton, out outMenu);
					if (outMenu != null)
					{
						// Clearing mouseDown means the release that follows does not raise a click
						// once a menu has opened.
						mouseDown = false;
						menuOpen = true;
						// The point is treated as host-form client coordinates; it is converted to
						// screen coordinates for ShowAt, while Show takes it relative to HostForm.
						Point point = new Point(this.Left, this.Top + inButton.Height);
						if (typeof(SkinContextMenu).IsInstanceOfType(outMenu))
						{
							SkinContextMenu item = (SkinContextMenu)outMenu;
							item.ShowAt(HostForm.PointToScreen(point), new SkinContextMenu.CloseCallback(this.OnPopupClosed));
						}
						else
						{
							outMenu.Show(HostForm, point);
						}
					}
				}
			}
		}

		public override void HandleMouseUp(object sender, MouseEventArgs e) // MouseUp
		{
			if (Enabled && mouseDown)
			{
				// A click needs both a press that began on this button and a release inside
				// Bounds; the image is reset to default either way.
				if (this.Bounds.Contains(e.Location))
				{
					OnClick(e);
				}
			}
			this.SetNormalState();
			mouseDown = false;
		}

		public void PerformClick()
		{
			InvokeOnClick(this, new EventArgs());
		}
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
		}

		public override void HandleMouseMove(object sender, MouseEventArgs e) // MouseMove
		{
			if (mouseDown)
			{
				Point mousePos = HostForm.PointToClient(Control.MousePosition);
				ImageState state = this.Bounds.Contains(mousePos) ? PressedImage : DefaultImage;
				// Redraws only when the pressed/default choice changes, not on every move.
				if (!object.ReferenceEquals(state, CurrentImage))
				{
					CurrentImage = state;
					Redraw();
				}
			}
		}

		public override void HandleTick(object sender, EventArgs e)
		{
			if (Enabled && false == menuOpen)
			{
				// While the button is held the pressed image is shown, otherwise the highlighted
				// one.
				CurrentImage = this.mouseDown ? PressedImage : HighlightedImage;
				Redraw();
			}
		}

		public override void HandleActivate(object sender, EventArgs e)
		{
			if (Enabled && false == menuOpen)
			{
				CurrentImage = DefaultImage;
				Redraw();
			}
		}
	}
}
