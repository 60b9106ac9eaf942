/*
 * Works out which edit commands apply to the control that has keyboard focus, and runs them on it.
 * GetFocusedEditor asks Win32 for the focused window handle and maps it to a WinForms control. If
 * that control implements EditTarget it is used directly; a TextBox or RichTextBox is wrapped in a
 * small adapter instead. The static GetAvailableActions and PerformAction find the focused control
 * again on every call, so nothing is kept between enabling a menu and running a command.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Animation
{
    /// <summary>
    /// Helper functions to access the currently focused window
    /// </summary>
    public class EditorFocusHelper
    {
        #region Text box editors

        //
        // These two classes are intended to be used to manipulate the 
        // standard textbox controls.

        protected class TextBoxEditor : EditTarget
        {
            TextBox theTxtBox;
            public TextBoxEditor(TextBox iTextBox)
            {
                theTxtBox = iTextBox;
            }
            public EditMenuChoice GetAvailableActions()
            {
                EditMenuChoice theItems = EditMenuChoice.None;
                // SelectAll is offered only when the selection does not already cover all the
                // text. For an empty box both lengths are 0, so it is not offered. Plain
                // assignment is enough here because theItems is still None.
                if (theTxtBox.SelectionLength != theTxtBox.TextLength)
                    theItems = EditMenuChoice.SelectAll;
                // Cut and Clear change the text, so they need a selection and a writable box.
                // Copy, just below, needs only a selection.
                if (theTxtBox.SelectionLength > 0 && !theTxtBox.ReadOnly)
                    theItems |= EditMenuChoice.Cut | EditMenuChoice.Clear;
                if (theTxtBox.SelectionLength > 0)
                    theItems |= EditMenuChoice.Copy;
                if (theTxtBox.CanUndo)
                    theItems |= EditMenuChoice.Undo;
                // Paste depends on there being text on the system clipboard, not on the selection.
                if (Clipboard.ContainsText() && !theTxtBox.ReadOnly)
                    theItems |= EditMenuChoice.Paste;
                return theItems;
            }
            public void ExecuteAction(EditMenuChoice iItem)
            {
                EditMenuChoice toBeDoneItem = iItem;
                // Each case matches a single flag value. A combined value such as Cut | Copy
                // matches no case, so nothing happens.
                switch (toBeDoneItem)
                {
                    case EditMenuChoice.Cut:
                        theTxtBox.Cut();
                        break;
                    case EditMenuChoice.Copy:
                        theTxtBox.Copy();
                        break;
                    case EditMenuChoice.Paste:
                        theTxtBox.Paste();
                        break;
                    case EditMenuChoice.Undo:
                        theTxtBox.Undo();
                        break;
                    case EditMenuChoice.Clear:
                        // Clear replaces the selection with an empty string, so unlike Cut it puts
                        // nothing on the clipboard.
                        theTxtBox.SelectedText = "";
                        break;
                    case EditMenuChoice.SelectAll:
                        theTxtBox.SelectAll();
                        break;
                }
            }
        }

        protected class RichTextBoxEditor : EditTarget
        {
            RichTextBox theTxtBox;
            public RichTextBoxEditor(RichTextBox iTextBox)
            {
                theTxtBox = iTextBox;
            }
            public EditMenuChoice GetAvailableActions()
            {
                // Unlike TextBoxEditor, SelectAll is always offered here, even when everything is
                // already selected or the box is empty.
                EditMenuChoice theItems = EditMenuChoice.SelectAll;
                if (theTxtBox.SelectionLength > 0 && !theTxtBox.ReadOnly)
                    theItems |= EditMenuChoice.Cut | EditMenuChoice.Clear;
                if (theTxtBox.SelectionLength > 0)
                    theItems |= EditMenuChoice.Copy;
                if (theTxtBox.CanUndo)
                    theItems |= EditMenuChoice.Undo;
                if (Clipboard.ContainsText() && !theTxtBox.ReadOnly)
                    theItems |= EditMenuChoice.Paste;
                return theItems;
            }
            public void ExecuteAction(EditMenuChoice iItem)
            {
                EditMenuChoice toBeDoneItem = iItem;
                switch (toBeDoneItem)
                {
                    case EditMenuChoice.Cut:
                        theTxtBox.Cut();
                        break;
                    case EditMenuChoice.Copy:
                        theTxtBox.Copy();
                        break;
                    case EditMenuChoice.Paste:
                        theTxtBox.Paste();
                        break;
                    case EditMenuChoice.Undo:
                        theTxtBox.Undo();
                        break;
                    case EditMenuChoice.Clear:
                        theTxtBox.SelectedText = "";
                        break;
                    case EditMenuChoice.SelectAll:
                        theTxtBox.SelectAll();
                        break;
                }
            }
        }

        #endregion Text box editors

        // Accesses the focus window right now
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr GetFocus();
        protected static EditTarget GetFocusedEditor()
        {
            // GetFocus returns the handle focused on the calling thread. FromChildHandle finds the
            // control that owns that handle or one of its parents, and gives null when none is a
            // WinForms control.
            Control czFocus = Control.FromChildHandle(GetFocus());
            if (czFocus != null)
            {
                // The EditTarget check comes first, so a control with its own edit logic is used
                // as it is even if it also derives from TextBox or RichTextBox.
                if (typeof(EditTarget).IsAssignableFrom(czFocus.GetType()))
                    return (EditTarget)czFocus;
                else if (typeof(TextBox).IsAssignableFrom(czFocus.GetType()))
                    return new TextBoxEditor((TextBox)czFocus);
                else if (typeof(RichTextBox).IsAssignableFrom(czFocus.GetType()))
                    return new RichTextBoxEditor((RichTextBox)czFocus);

            }
            // Null means no WinForms control has focus, or the focused control is of an
            // unsupported type.
            return null;
        }


        public static EditMenuChoice GetAvailableActions()
        {
            EditTarget theItems = GetFocusedEditor();
            // With no editable control focused, every menu choice is reported as unavailable.
            if (theItems != null)
                return theItems.GetAvailableActions();
            else
                return EditMenuChoice.None;
        }

        public static void PerformAction(EditMenuChoice iItem)
        {
            EditTarget theItems = GetFocusedEditor();
            // The action is dropped silently when no supported control has focus.
            if (theItems != null)
                theItems.ExecuteAction(iItem);
        }
    }
}
