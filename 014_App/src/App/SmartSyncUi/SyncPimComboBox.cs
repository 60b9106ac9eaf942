/*
 * An owner-drawn combo box listing PIM sources and their folders as a flat list. Each folder entry
 * points to its source through ParentIndex, which is used directly as a position in Items. Drawing
 * picks an icon from the source type and indents folders; the edit area shows "source - folder". A
 * selection change resolves the phonebook name, folder name and folder id from the selected entry
 * and its parent or first child, updates the tooltip and raises PIMChanged. Items must hold only
 * PimComboItem objects, since the selection scan casts every entry.
 */
using App.Logging;
using B;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace App.SmartSyncUi
{
    internal partial class SyncPimComboBox : ComboBox
    {
        /// <summary>
        /// Values double as image indices into _imageList when drawing, so the image order must
        /// follow this enum.
        /// </summary>
        public enum PimSource
        {
            Outlook = 0,
            Wab = 1,
            Notes = 2,
            Vista = 3,
            Directory = 4,
        }

        #region PimComboItem_CLASS

        /// <summary>
        /// One node of the flattened tree. ParentIndex is -1 for a top-level source; otherwise it
        /// is the Index of its source. Index is compared with children's ParentIndex, and
        /// ParentIndex is also used as a position in Items, so Index must equal the entry's
        /// position in the list.
        /// </summary>
        private class PimComboItem
        {
            private PimSource           _type;
            private string              _innerText;
            private string              _id;
            private string              _typeString;
            private int                 _parentIndex;
            private int                 _index;
            private int                 _indent;
            private string              _roParentName;

            public PimSource Style
            {
                get { return _type; }
            }

            public string InnerText
            {
                get { return _innerText; }
            }

            public string Id
            {
                get { return _id; }
            }

            public int ParentIndex
            {
                get { return _parentIndex; }
            }

            public int Index
            {
                get { return _index; }
            }

            public int Indent
            {
                get { return _indent; }
            }

            public string ROParentName
            {
                get
                {
                    return _roParentName;
                }
            }

            /// <summary>
            /// Maps the entry text to a source. "Mapi" maps to Outlook, and any name not listed,
            /// including a folder name such as "Inbox", falls through to Directory (4).
            /// </summary>
            private PimSource GetTypeId(string iName)
            {
                if (iName == "Mapi")
                    return PimSource.Outlook;
                if (iName == "Wab")
                    return PimSource.Wab;
                if (iName == "Notes")
                    return PimSource.Notes;
                if (iName == "Vista")
                    return PimSource.Vista;
                else
                    return PimSource.Directory;
            }

            /// <summary>
            /// The display text is a translation looked up by a type prefix plus the inner text;
            /// for example, a Contact entry "Wab" looks up "LB_ADDRESSBOOK_Wab". Undefined shows
            /// the raw text. Any other ItemType leaves _typeString null.
            /// </summary>
            public PimComboItem(string iInnerText, string iId, B.ItemType type, int iParentIndex, int iIndex, int iIndent, string iROParentName)
            {
                _type = GetTypeId(iInnerText);
                _innerText = iInnerText;
                _id = iId;
                _index = iIndex;
                _parentIndex = iParentIndex;
                _indent = iIndent;
                _roParentName = iROParentName;
                switch (type)
                {
                    case B.ItemType.Contact: _typeString = Localizer2.Localizer.Translate("LB_ADDRESSBOOK_" + iInnerText); break;
                    case B.ItemType.Event: _typeString = Localizer2.Localizer.Translate("LB_EVENTS_" + iInnerText); break;
                    case B.ItemType.Task: _typeString = Localizer2.Localizer.Translate("LB_TODOS_" + iInnerText); break;
                    case B.ItemType.Undefined: _typeString = _innerText; break;
                }
            }

            /// <summary>
            /// Appends the read-only parent name in parentheses when one is set: "Tasks" with
            /// parent "Shared" gives "Tasks (Shared)".
            /// </summary>
            public override string ToString()
            {
                if (string.IsNullOrEmpty(_roParentName))
                {
                    return _typeString;
                }
                return string.Format("{0} ({1})", _typeString, _roParentName);
            }
        }
        #endregion
        #region EVENTS

        public delegate void PimChangedHandler(string iPhonebook, string iDirectory, string iDirectoryId);

        private PimChangedHandler    _pimChangedEventHandler;
        
        /// <summary>
        /// The setter adds with +=, so each assignment appends a handler. Nothing can be removed or
        /// reset through this property, and assigning null leaves it unchanged.
        /// </summary>
        public PimChangedHandler    PIMChanged
        {
            get { return _pimChangedEventHandler; }
            set { _pimChangedEventHandler += value; }
        }
        #endregion

        /// <summary>
        /// OnDrawItem reads Images by PimSource value, so this list needs one 16x16 image per
        /// source value, in enum order, before any item is drawn.
        /// </summary>
        private ImageList           _imageList = new ImageList();   
        private ToolTip             _toolTip = new ToolTip();

        public SyncPimComboBox()
        {
        }

        /// <summary>
        /// Each entry is painted into a bitmap the size of its bounds and copied to e.Graphics in
        /// one DrawImage. Both the bitmap and its Graphics are disposed afterwards. Index -1 or a
        /// non-PimComboItem entry draws nothing.
        /// </summary>
        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            if( e.Index != -1 )
            {
                PimComboItem pimComboItem = Items[e.Index] as PimComboItem;
                if (pimComboItem != null)
                {
                    Rectangle r = e.Bounds;

                    Bitmap bmp = new Bitmap(r.Width, e.Bounds.Height, e.Graphics);
                    Graphics g = Graphics.FromImage(bmp);
                    
                    int indent = 0;
                    int imageIndex = 0;
                    string text = "";
                    // In the edit area the text combines source and folder as "source - folder".
                    // For a top-level source, the entry directly after it is taken as the folder
                    // when it is a child of that source; otherwise only the source is shown.
                    if ((e.State & DrawItemState.ComboBoxEdit) != 0)
                    {
                        indent = 0;
                        
                        if (pimComboItem.ParentIndex == -1)
                        {
                            // Checks the bounds before reading the next entry, so a source at the
                            // end of the list shows on its own.
                            PimComboItem item = e.Index + 1 < Items.Count ? Items[e.Index + 1] as PimComboItem : null;
                            if (item != null && item.ParentIndex == pimComboItem.Index)
                            {
                                text = pimComboItem.ToString() + " - " + item.ToString();
                                imageIndex = (int)pimComboItem.Style;
                            }
                            else
                            {
                                text = pimComboItem.ToString();
                                imageIndex = (int)pimComboItem.Style;
                            }
                        }
                        else
                        {
                            // For a folder, the parent supplies both the prefix and the icon, so a
                            // folder displays with its source's icon.
                            PimComboItem item = Items[pimComboItem.ParentIndex] as PimComboItem;
                            if (item != null)
                            {
                                text = item.ToString() + " - " + pimComboItem.ToString();
                                imageIndex = (int)item.Style;
                            }
                        }
                    }
                    else
                    {
                        text = pimComboItem.ToString();
                        imageIndex = (int)pimComboItem.Style;
                        if (pimComboItem.ParentIndex == -1)
                        {
                            indent = 0;
                        }
                        else
                        {
                            // Folders are indented by depth, for example Indent 0 gives 20 px and
                            // Indent 2 gives 20 + 32 = 52 px. The icon is drawn at x 6 + indent
                            // and the text at 28 + indent, so a top-level source has its icon at 6
                            // and its text at 28.
                            indent = 20 + (pimComboItem.Indent * 16);
                        }
                    }
                    
                    using (SolidBrush backBrush = new SolidBrush(e.BackColor))
                        g.FillRectangle(backBrush, new Rectangle(0, 0, bmp.Width, bmp.Height));
                    using (SolidBrush foreBrush = new SolidBrush(e.ForeColor))
                        g.DrawString(text, e.Font, foreBrush, new Point(28 + indent, ( bmp.Height - e.Font.Height ) / 2));

                    // The icon is drawn at y 0 in a fixed 16x16 box, not centred like the text.
                    g.DrawImage(_imageList.Images[imageIndex], new Rectangle(new Point(6 + indent, 0), new Size(16, 16)));

                    e.Graphics.DrawImage(bmp, e.Bounds.X, e.Bounds.Y);
                    g.Dispose();
                    bmp.Dispose();
                }
            }
        }

        /// <summary>
        /// A selected source takes the first entry in Items whose ParentIndex equals its Index as
        /// the folder, then stops the scan. If the source has no folder, all three strings stay
        /// empty and the tooltip keeps its previous text.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            TraceLog.Write("SyncPIMComboBox::OnSelectedIndexChanged");

            string phonebook = "";
            string directory = "";
            string directoryId = "";

            PimComboItem selectedItem = SelectedItem as PimComboItem;
            if (selectedItem != null)
            {
                if (selectedItem.ParentIndex == -1)
                {
                    // The foreach casts every entry, so a non-PimComboItem in Items throws
                    // InvalidCastException here.
                    foreach (PimComboItem item in Items)
                    {
                        if (item.ParentIndex == selectedItem.Index)
                        {
                            phonebook = selectedItem.InnerText;
                            directory = item.InnerText;
                            directoryId = item.Id;

                            _toolTip.SetToolTip(this, string.Format("{0} - {1}", selectedItem.ToString(), item.ToString()));
                            break;
                        }
                    }
                }
                else
                {
                    PimComboItem item = Items[selectedItem.ParentIndex] as PimComboItem;
                    if (item != null)
                    {
                        phonebook = item.InnerText;
                        directory = selectedItem.InnerText;
                        directoryId = selectedItem.Id;

                        _toolTip.SetToolTip(this, string.Format("{0} - {1}", item.ToString(), selectedItem.ToString()));
                    }
                }
            }

            // Raised on every selection change, including when nothing usable is selected; in that
            // case the handler receives three empty strings.
            if (PIMChanged != null)
                PIMChanged(phonebook, directory, directoryId);

            TraceLog.WriteEnd("SyncPIMComboBox::OnSelectedIndexChanged");
        }

        /// <summary>
        /// Linear scan by folder id using string value equality; returns true at the first match.
        /// </summary>
        private bool FolderExists(string iDirectoryId)
        {
            foreach(PimComboItem item in Items)
            {
                if(item.Id == iDirectoryId)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
