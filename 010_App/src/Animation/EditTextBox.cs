/*
 * A TextBox that adds a localized right-click menu with undo, cut, copy, paste and select all,
 * plus Ctrl+A select-all and a Return notification. Each time the menu pops up, its items are
 * enabled or disabled from the current selection, the read-only state and the undo buffer. The
 * menu is built only when a current localizer exists at construction; the key handlers are
 * attached either way. KeyDown and KeyPress share a one-shot flag: KeyDown sets it after Ctrl+A,
 * and the next KeyPress consumes the character and clears the flag. Return is swallowed only when
 * something subscribes to ReturnPressed.
 */
using System;
using System.Windows.Forms;
using App.Storage;

namespace Animation
{
    /// <summary>
    /// Spezialisierte TextBox
    /// </summary>
    public class EditTextBox : TextBox
    {
        // events
        /// <summary>
        /// Diese Methode wird bei gedrückter Return-Taste aufgerufen
        /// </summary>
        public delegate void ReturnHandler();                                             // Delegate
        /// <summary>
        /// Diese Methode wird bei gedrückter Return-Taste aufgerufen
        /// </summary>
        public event ReturnHandler ReturnPressed;                                         // Event-Variable

        // -------------------------------------------
        #region Variablen
        MenuItem undoItem = null;                                              // MI
        MenuItem cutItem = null;                                              // MI
        MenuItem copyItem = null;                                              // MI
        MenuItem pasteItem = null;                                              // MI
        MenuItem selectAllItem = null;                                              // MI
        ContextMenu contextMenu = null;                                          // KCont
        /// <summary>
        /// One-shot flag set by KeyDown after Ctrl+A, so that the next KeyPress is discarded and
        /// the flag is cleared again.
        /// </summary>
        bool suppressKeyPress = false;                                            // Disable-Flag       
        #endregion
        
        /// <summary>
        /// Konstruktor
        /// </summary>
        public EditTextBox()
        {
            this.suppressKeyPress = false;
            // Without a current localizer, no menu items are created, and the popup and click
            // handlers that use these fields are never attached.
            if (Localizer.CurrentLocalizer != null)
            {
                this.undoItem = new MenuItem(Localizer.CurrentLocalizer.Translate("LB_UNDO"));
                this.cutItem = new MenuItem(Localizer.CurrentLocalizer.Translate("LB_CUT"));
                this.copyItem = new MenuItem(Localizer.CurrentLocalizer.Translate("LB_COPY"));
                this.pasteItem = new MenuItem(Localizer.CurrentLocalizer.Translate("LB_PASTE"));
                this.selectAllItem = new MenuItem(Localizer.CurrentLocalizer.Translate("LB_SELECT_ALL"));
                // The "-" entries show as separators. Only the five stored items get Click
                // handlers and are toggled in OnContextMenuPopup.
                this.contextMenu = new ContextMenu(new MenuItem[] {
                    this.undoItem,
                    new MenuItem("-"),
                    this.cutItem, 
                    this.copyItem, 
                    this.pasteItem, 
                    new MenuItem("-"),
                    this.selectAllItem});
                // Assigning the inherited ContextMenu property makes this menu the one shown on
                // right-click.
                this.ContextMenu = this.contextMenu;

                // Events
                this.contextMenu.Popup += new EventHandler(this.OnContextMenuPopup);   // aufsteigender Event bei Aufklappung
                // Popup fires before each display, so enabled states are recomputed every time the
                // menu opens instead of being tracked during editing.
                this.undoItem.Click += new EventHandler(this.OnUndoClick);   // Undo
                this.cutItem.Click += new EventHandler(this.OnCutClick);   // Cut
                this.copyItem.Click += new EventHandler(this.OnCopyClick);   // Copy
                this.pasteItem.Click += new EventHandler(this.OnPasteClick);   // Paste
                this.selectAllItem.Click += new EventHandler(this.OnSelectAllClick);   // Select all
            }

            // Eventhandler für explizit Taste gedrückt-Events
            this.KeyDown += new KeyEventHandler(this.OnTextKeyDown);
            // For the same keystroke KeyDown runs before KeyPress, and the suppressKeyPress
            // handshake depends on that order.
            this.KeyPress += new KeyPressEventHandler(this.OnTextKeyPress);
        }

        /// <summary>
        /// Eingabe der Suchbox
        /// </summary>
        /// <param name="iSender">Sender</param>
        /// <param name="iE">Parameter</param>
        private void OnTextKeyPress(object iSender, KeyPressEventArgs iE)
        {
            if (this.suppressKeyPress == true)
            {
                // Ctrl+A arrives in KeyPress as a control character; marking it handled keeps it
                // out of the text.
                iE.Handled = true;
                // Resetting the flag means only the one keystroke right after Ctrl+A is dropped.
                this.suppressKeyPress = false;
            }
        }

        /// <summary>
        /// Eingabe der Suchbox
        /// </summary>
        /// <param name="iSender">Sender</param>
        /// <param name="iE">Parameter</param>
        private void OnTextKeyDown(Object iSender, KeyEventArgs iE)
        {
            if (iE.Control && (iE.KeyCode == Keys.A))
            {
                this.SelectAll();
                this.suppressKeyPress = true;
            }
            // Return is intercepted only when there is a subscriber; otherwise the key reaches the
            // TextBox unchanged.
            if ((this.ReturnPressed != null) && (iE.KeyCode == Keys.Return))
            {
                // SuppressKeyPress also cancels the matching KeyPress, so no Return character is
                // inserted before the subscriber runs.
                iE.SuppressKeyPress = true;
                this.ReturnPressed();
            }
        }

        /// <summary>
        /// Kontextmenü wird aufgeklappt
        /// </summary>
        /// <param name="sender">Absender</param>
        /// <param name="e">Eventparameter</param>
        private void OnContextMenuPopup(object sender, EventArgs e)
        {
            // aktuell selektierter Text
            if (this.SelectionLength == 0)
            {
                // With nothing selected there is nothing to cut or copy.
                this.cutItem.Enabled = false;
                this.copyItem.Enabled = false;
            }
            else
            {
                // Read-only text may still be copied but not cut, because cutting would remove it.
                if (this.ReadOnly == true)
                {
                    this.cutItem.Enabled = false;
                }
                else
                {
                    this.cutItem.Enabled = true;
                }
                this.copyItem.Enabled = true;
            }

            // Select All
            if (this.SelectionLength == this.TextLength)
            {
                // Select all is disabled when everything is already selected, which includes empty
                // text, where both lengths are 0.
                this.selectAllItem.Enabled = false;
            }
            else
            {
                this.selectAllItem.Enabled = true;
            }

            // Undo
            if (this.CanUndo != true)
            {
                // Undo follows CanUndo directly.
                this.undoItem.Enabled = false;
            }
            else
            {
                this.undoItem.Enabled = true;
            }

            // Paste
            if (this.ReadOnly == true)
            {
                // Paste depends only on whether the box is editable; the clipboard content is not
                // checked.
                this.pasteItem.Enabled = false;
            }
            else
            {
                this.pasteItem.Enabled = true;
            }
        }

        /// <summary>
        /// Undo-Event
        /// </summary>
        /// <param name="sender">Absender</param>
        /// <param name="e">Eventparameter</param>
        private void OnUndoClick(object sender, EventArgs e)
        {
            // Each menu handler forwards to the matching built-in TextBox operation.
            this.Undo();
        }

        /// <summary>
        /// Cut-Event
        /// </summary>
        /// <param name="sender">Absender</param>
        /// <param name="e">Eventparameter</param>
        private void OnCutClick(object sender, EventArgs e)
        {
            this.Cut();
        }

        /// <summary>
        /// Copy-Event
        /// </summary>
        /// <param name="sender">Absender</param>
        /// <param name="e">Eventparameter</param>
        private void OnCopyClick(object sender, EventArgs e)
        {
            this.Copy();
        }

        /// <summary>
        /// Paste-Event
        /// </summary>
        /// <param name="sender">Absender</param>
        /// <param name="e">Eventparameter</param>
        private void OnPasteClick(Object sender, EventArgs e)
        {
            this.Paste();
        }

        /// <summary>
        /// Select All-Event
        /// </summary>
        /// <param name="sender">Absender</param>
        /// <param name="e">Eventparameter</param>
        private void OnSelectAllClick(Object sender, EventArgs e)
        {
            this.SelectAll();
        }
    }
}
