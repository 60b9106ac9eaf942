using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using App.Storage;

namespace Animation
{
    /// <summary>
    /// Diese Klasse kapselt alle Editwerkzeuge
    /// </summary>
    public class ToolStripStateManager
    {
        /// <summary>
        /// Diese Klasse kapselt die einzelnen Items
        /// </summary>
        public class ToolItem
        {
            protected ToolStripItem item;                                        // Item
            /// <summary>
            /// Items that share a Name are chained, so one setter updates a toolbar button and its
            /// menu entry together.
            /// </summary>
            protected ToolItem nextItem;                                        // aktueller Nachfolger
            protected bool isVisible = true;                                  // Visible des Items

            /// <summary>
            /// Konstruktor. Erzeugt neue Instanz
            /// </summary>
            /// <param name="iItem">Item (input)</param>
            public ToolItem(ToolStripItem iItem)
            {
                this.item = iItem;
            }

            // Properties
            /// <summary>
            /// Das Item aus der Liste
            /// </summary>
            public ToolStripItem Item
            {
                set { this.item = value; }
                get { return this.item; }
            }
            /// <summary>
            /// Der hier gehostete Nachfolger
            /// </summary>
            public ToolItem Next
            {
                set { this.nextItem = value; }
                get { return this.nextItem; }
            }
            /// <summary>
            /// Enabled-Zustand des Items
            /// </summary>
            public bool Enabled
            {
                // Reads only this item's state. Items further down the chain are assumed to have
                // the same state, since only the setter below changes them.
                get { return this.item.Enabled; }
                set
                {
                    ToolItem temp = this;
                    while (temp != null)
                    {
                        temp.item.Enabled = value;
                        temp = temp.nextItem;
                    }
                }
            }
            /// <summary>
            /// Visible-Zustand des Items
            /// </summary>
            public bool Visible
            {
                // Cached in a field. ToolStripItem.Visible also reports false while the item's
                // owner is hidden, so reading the item would not return the value that was set.
                get { return this.isVisible; }
                set
                {
                    this.isVisible = value;
                    ToolItem temp = this;
                    while (temp != null)
                    {
                        temp.item.Visible = value;
                        temp = temp.nextItem;
                    }
                }
            }
            /// <summary>
            /// Image des Items
            /// </summary>
            public Image Image
            {
                set
                {
                    ToolItem temp = this;
                    while (temp != null)
                    {
                        temp.item.Image = value;
                        temp = temp.nextItem;
                    }
                }
                get { return this.item.Image; }
            }
            /// <summary>
            /// Textzustand des Items
            /// </summary>
            public string Text 
            {
                get { return this.item.Text; }
                set
                {
                    ToolItem temp = this;
                    while (temp != null)
                    {
                        temp.item.Text = value;
                        temp = temp.nextItem;
                    }
                }
            }
            /// <summary>
            /// Tooltiptextzustand des Items
            /// </summary>
            public string ToolTipText
            {
                get { return this.item.ToolTipText; }
                set
                {
                    ToolItem temp = this;
                    while (temp != null)
                    {
                        temp.item.ToolTipText = value;
                        temp = temp.nextItem;
                    }
                }
            }
        }
        /// <summary>
        /// Diese Klasse kapselt mehrere Items, die im Array übergeben werden
        /// </summary>
        public class ToolItemGroup
        {
            protected ToolItem[] tools;                                          // Werkzeuge

            /// <summary>
            /// Konstruktor. Erzeugt neue Instanz
            /// </summary>
            /// <param name="iTools">ToolItems (input)</param>
            public ToolItemGroup(ToolItem[] iTools)
            {
                this.tools = iTools;
            }

            // Properties
            /// <summary>
            /// Enabled-Zustand der Items
            /// </summary>
            public bool Enabled
            {
                set
                {
                    // An empty group does nothing. Every contained ToolItem passes the value along
                    // its own chain.
                    foreach (ToolItem tool in this.tools)
                    {
                        tool.Enabled = value;
                    }
                }
            }
            /// <summary>
            /// Visible-Zustand der Items
            /// </summary>
            public bool Visible
            {
                set
                {
                    foreach (ToolItem tool in this.tools)
                    {
                        tool.Visible = value;
                    }
                }
            }

            // methods
            /// <summary>
            /// Alle Werkzeuge aktivieren
            /// </summary>
            public void EnableAll()
            {
                this.Enabled = true;
            }
            /// <summary>
            /// Alle Werkzeuge deaktivieren
            /// </summary>
            public void DisableAll()
            {
                this.Enabled = false;
            }
            /// <summary>
            /// Alle Werkzeuge anzeigen
            /// </summary>
            public void ShowAll()
            {
                this.Visible = true;
            }
            /// <summary>
            /// Alle Werkzeuge verstecken
            /// </summary>
            public void HideAll()
            {
                this.Visible = false;
            }
        }

        #region EventHandler
        /// <summary>
        /// Eventhandler
        /// </summary>
        private EventHandler clickHandlers;                               // Mitgliedsvariable
        /// <summary>
        /// Event bei Auslösung des Click zum Verteilen an die MenuItems
        /// </summary>
        public event EventHandler Click                         // Eventregistrierung
        {
            // Raised for a click on any registered item, including drop-down parents and
            // separators. The sender tells which item was clicked.
            add { this.clickHandlers += value; }
            remove { this.clickHandlers -= value; }
        }
        #endregion
        protected Dictionary<String, ToolItem> itemsByName = new Dictionary<String, ToolItem>();

        /// <summary>
        /// Konstruktor, der die einzelnen MenuItems findet und die Bedienwerkzeuge vorbereitet
        /// </summary>
        /// <param name="iForm">Basisformular</param>
        public ToolStripStateManager(Form iForm)
        {
            // Only ToolStrips directly in the form's Controls are found, including MenuStrip and
            // StatusStrip since they derive from ToolStrip. Strips nested in panels or containers
            // are not registered.
            foreach (Control con in iForm.Controls)
            {
                if (typeof(ToolStrip).IsAssignableFrom(con.GetType()))
                {
                    // ToolStrip gefunden. die Items verarbeiten
                    foreach (ToolStripItem item in ((ToolStrip)con).Items)
                    {
                        this.RegisterItem(item);
                    }
                }
            }
        }

        /// <summary>
        /// Verarbeitet die Items inkls. weiterer Untervariablen
        /// </summary>
        /// <param name="iItem">Item</param>
        protected void RegisterItem(ToolStripItem iItem)
        {
            // Clickeventhandler zuweisen
            iItem.Click += new EventHandler(this.OnItemClick);
            // erst muss man das Object suchen/erzeugen
            ToolItem temp;
            // dann den Rest
            if (itemsByName.TryGetValue(iItem.Name, out temp))
            {
                // wenn gefunden, dann Eintrag hinzufügen
                temp.Next = new ToolItem(iItem);
            }
            else
            {
                // falls noch nicht vorhanden, dann neu!
                this.itemsByName.Add(iItem.Name, new ToolItem(iItem));
            }

            // Subitems
            if (typeof(ToolStripMenuItem).IsAssignableFrom(iItem.GetType()))
            {
                // An exact type match, so only menus built by CreateEditMenu get the
                // open/click/close hooks, not subclasses of EditMenuItem.
                if (iItem.GetType() == typeof(EditMenuItem))
                {
                    // Zustände beim Aufklappen ermitteln
                    ((ToolStripMenuItem)iItem).DropDownOpening += new EventHandler(this.OnDropDownOpening);
                    // eigene Handler einlinken
                    ((ToolStripMenuItem)iItem).DropDownItemClicked += new ToolStripItemClickedEventHandler(this.OnDropDownItemClicked);
                    ((ToolStripMenuItem)iItem).DropDownClosed += new EventHandler(this.OnDropDownClosed);
                }

                // jedes Subitem finden (recursiv)
                foreach (ToolStripItem item in ((ToolStripMenuItem)iItem).DropDownItems)
                {
                    // Sub-items are registered recursively, so nested drop-downs take part in name
                    // lookup and chaining too.
                    this.RegisterItem(item);
                }
            }
        }
        /// <summary>
        /// Zustände nach dem Schließen zurücksetzen
        /// </summary>
        /// <param name="iSender">Sender</param>
        /// <param name="iE">Parameter</param>
        private void OnDropDownClosed(object iSender, EventArgs iE)
        {
            // When the menu closes, all six edit items are set from EditMenuChoice.Undefined, so
            // their states no longer reflect the focused editor until the next opening.
            this.ApplyEnabledState(EditMenuChoice.Undefined);
        }
        /// <summary>
        /// Item-Click durchlassen
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Parameter</param>
        private void OnItemClick(Object sender, System.EventArgs e)
        {
            if (this.clickHandlers != null)
            {
                // Eventhandler aufrufen
                this.clickHandlers(sender, e);
            }
        }

        /// <summary>
        /// Aktivierung der Werkzeuge
        /// </summary>
        public void ApplyCurrentState()
        {
            // neue Zustände ermitteln und setzen
            this.ApplyEnabledState(EditorFocusHelper.GetAvailableActions());
        }
        public void ApplyEnabledState(EditMenuChoice iEnabled)
        {
            // Names with no registered item are skipped, so forms without an edit menu or with
            // only part of it work.
            if (this.itemsByName.ContainsKey("cut") == true)
            {
                // An item is enabled only when its flag bit is set in iEnabled. Other bits are
                // ignored.
                this.itemsByName["cut"].Enabled = ((iEnabled & EditMenuChoice.Cut) == 0) ? false : true;
            }
            if (this.itemsByName.ContainsKey("copy") == true)
            {
                this.itemsByName["copy"].Enabled = ((iEnabled & EditMenuChoice.Copy) == 0) ? false : true;
            }
            if (this.itemsByName.ContainsKey("paste") == true)
            {
                this.itemsByName["paste"].Enabled = ((iEnabled & EditMenuChoice.Paste) == 0) ? false : true;
            }
            if (this.itemsByName.ContainsKey("selectall") == true)
            {
                this.itemsByName["selectall"].Enabled = ((iEnabled & EditMenuChoice.SelectAll) == 0) ? false : true;
            }
            if (this.itemsByName.ContainsKey("undo") == true)
            {
                this.itemsByName["undo"].Enabled = ((iEnabled & EditMenuChoice.Undo) == 0) ? false : true;
            }
            if (this.itemsByName.ContainsKey("clear") == true)
            {
                this.itemsByName["clear"].Enabled = ((iEnabled & EditMenuChoice.Clear) == 0) ? false : true;
            }
        }

        /// <summary>
        /// Ausführung der gewünschten Clickanfrage
        /// </summary>
        /// <param name="iName">Item-Name</param>
        public bool ExecuteCommand(String iName)
        {
            EditMenuChoice choice = EditMenuChoice.None;
            // Names outside these six, including separators and "edit", leave choice at None and
            // return false.
            switch (iName)
            {
                case "cut": choice = EditMenuChoice.Cut; break;
                case "copy": choice = EditMenuChoice.Copy; break;
                case "paste": choice = EditMenuChoice.Paste; break;
                case "selectall": choice = EditMenuChoice.SelectAll; break;
                case "undo": choice = EditMenuChoice.Undo; break;
                case "clear": choice = EditMenuChoice.Clear; break;
            }
            // The action runs only if it is available at this moment, even when a shortcut fires
            // while the item is shown enabled.
            if ((choice != EditMenuChoice.None) &&
                ((EditorFocusHelper.GetAvailableActions() & choice) != 0))
            {
                EditorFocusHelper.PerformAction(choice);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Edit-Tool definieren vom Designer in Anspr. nehmen
        /// </summary>
        /// <param name="iLocalizer">Localizerinstanz</param>
        /// <returns>ToolStripMenuItem (output)</returns>
        public static ToolStripMenuItem CreateEditMenu(Localizer iLocalizer)
        {
            // The item names (edit, undo, cut, copy, paste, clear, selectall) are the keys that
            // ApplyEnabledState and ExecuteCommand look up. Renaming one cuts it off from state
            // updates and execution.
            ToolStripMenuItem edit = new EditMenuItem(iLocalizer.Translate("LB_EDIT"), null, null, "edit");
            ToolStripMenuItem undo = new ToolStripMenuItem(iLocalizer.Translate("LB_UNDO"), null, null, "undo");
            // Shortcuts fire only while the menu is on a form's menu strip. They then go through
            // DropDownItemClicked to ExecuteCommand.
            undo.ShortcutKeys = Keys.Z | Keys.Control;
            ToolStripSeparator toolStripMenuItem1 = new ToolStripSeparator();
            ToolStripMenuItem cut = new ToolStripMenuItem(iLocalizer.Translate("LB_CUT"), null, null, "cut");
            cut.ShortcutKeys = Keys.X | Keys.Control;
            ToolStripMenuItem copy = new ToolStripMenuItem(iLocalizer.Translate("LB_COPY"), null, null, "copy");
            copy.ShortcutKeys = Keys.C | Keys.Control;
            ToolStripMenuItem paste = new ToolStripMenuItem(iLocalizer.Translate("LB_PASTE"), null, null, "paste");
            paste.ShortcutKeys = Keys.V | Keys.Control;
            ToolStripMenuItem clear = new ToolStripMenuItem(iLocalizer.Translate("LB_CLEAR"), null, null, "clear");
            ToolStripSeparator toolStripMenuItem3 = new ToolStripSeparator();
            ToolStripMenuItem selectAll = new ToolStripMenuItem(iLocalizer.Translate("LB_SELECT_ALL"), null, null, "selectall");
            selectAll.ShortcutKeys = Keys.A | Keys.Control;

            edit.DropDownItems.AddRange(new ToolStripItem[] {
                undo,
                toolStripMenuItem1,
                cut,
                copy,
                paste,
                clear,
                toolStripMenuItem3,
                selectAll});
            return edit;
        }

        /// <summary>
        /// Ausführung der gewünschten Clickanfrage
        /// </summary>
        /// <param name="iSender">Absender</param>
        /// <param name="iE">Eventpararmeter</param>
        private void OnDropDownItemClicked(Object iSender, ToolStripItemClickedEventArgs iE)
        {
            this.ExecuteCommand(iE.ClickedItem.Name);
        }

        /// <summary>
        /// Zustände vor dem Aufklappen aktualisieren
        /// </summary>
        /// <param name="iSender">Absender</param>
        /// <param name="iE">Eventpararmeter</param>
        private void OnDropDownOpening(Object iSender, EventArgs iE)
        {
            this.ApplyCurrentState();
        }

        /// <summary>
        /// Itemstruktur zurück
        /// </summary>
        /// <param name="iName">Itemname</param>
        /// <returns>ToolItem (output)</returns>
        public ToolItem FindItem(string iName)
        {
            // Returns the first item registered under the name. Setters on it also reach the
            // chained items. Unknown names return null, and the callers below then do nothing.
            if (this.itemsByName.ContainsKey(iName) == true)
            {
                return this.itemsByName[iName];
            }
            return null;
        }

        /// <summary>
        /// Menüitem aktivieren/deaktivieren
        /// </summary>
        /// <param name="iName">Itemname</param>
        /// <param name="iValue">Wert</param>
        public void SetEnabled(string iName, bool iValue)
        {
            ToolItem temp = this.FindItem(iName);
            if (temp != null)
            {
                temp.Enabled = iValue;
            }
        }

        /// <summary>
        /// aktivieren Menüitem 
        /// </summary>
        /// <param name="iName">Itemname</param>
        public void EnableItem(string iName)
        {
            ToolItem temp = this.FindItem(iName);
            if (temp != null)
            {
                temp.Enabled = true;
            }
        }

        /// <summary>
        /// deaktivieren Menüitem 
        /// </summary>
        /// <param name="iName">Itemname</param>
        public void DisableItem(string iName)
        {
            ToolItem temp = this.FindItem(iName);
            if (temp != null)
            {
                temp.Enabled = false;
            }
        }

        /// <summary>
        /// Menüitem ver- bzw. entstecken
        /// </summary>
        /// <param name="iName">Itemname</param>
        /// <param name="iValue">Wert</param>
        public void SetVisible(string iName, bool iValue)
        {
            ToolItem temp = this.FindItem(iName);
            if (temp != null)
            {
                temp.Visible = iValue;
            }
        }

        /// <summary>
        /// anzeigen Menüitem 
        /// </summary>
        /// <param name="iName">Itemname</param>
        public void ShowItem(string iName)
        {
            ToolItem temp = this.FindItem(iName);
            if (temp != null)
            {
                temp.Visible = true;
            }
        }

        /// <summary>
        /// verstecken Menüitem
        /// </summary>
        /// <param name="iName">Itemname</param>
        public void HideItem(string iName)
        {
            ToolItem temp = this.FindItem(iName);
            if (temp != null)
            {
                temp.Visible = false;
            }
        }

        /// <summary>
        /// Werkzeuge zurück
        /// </summary>
        /// <param name="iNames">Item-Namen</param>
        /// <returns>ToolItemGroup (output)</returns>
        public ToolItemGroup GetGroup(string[] iNames)
        {
            List<ToolItem> temp = new List<ToolItem>();
            ToolItem item;
            // Unknown names are left out silently, so the group may hold fewer items than names
            // were passed.
            foreach (String name in iNames)
            {
                item = this.FindItem(name);
                if (item != null)
                {
                    temp.Add(item);
                }
            }
            return new ToolItemGroup(temp.ToArray());
        }

        /// <summary>
        /// interne Klasse
        /// </summary>
        protected class EditMenuItem : ToolStripMenuItem
        {
            public EditMenuItem(String text, Image image, EventHandler onClick, String name)
                : base(text, image, onClick, name)
            {
            }
        }
    }
}
