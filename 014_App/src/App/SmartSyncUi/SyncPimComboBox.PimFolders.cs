using System;
using System.Drawing;
using App.Logging;
using B;
using Drivers;

namespace App.SmartSyncUi
{
    internal partial class SyncPimComboBox
    {
        /// <summary>
        /// Colours of the placeholder icons of the PIM sources, in PimSource order.
        /// </summary>
        private static readonly Color[] SourceColors = new Color[] { Color.SteelBlue, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple, Color.Gray };

        /// <summary>
        /// Empties the list and readies the icons of the PIM sources; SelectPim then lists the
        /// sources of the program's PIM components and their folders of the item's kind.
        /// </summary>
        public void FillPims()
        {
            TraceLog.Write("SyncPIMComboBox::FillPims");
            Items.Clear();
            if (_imageList.Images.Count == 0)
            {
                foreach (Color color in SourceColors)
                {
                    Bitmap icon = new Bitmap(16, 16);
                    using (Graphics g = Graphics.FromImage(icon))
                    {
                        g.Clear(Color.Transparent);
                        g.FillRectangle(new SolidBrush(color), 2, 2, 12, 12);
                    }
                    _imageList.Images.Add(icon);
                }
            }
            TraceLog.WriteEnd("SyncPIMComboBox::FillPims");
        }

        /// <summary>
        /// Lists each PIM component (a source row) with its folders of kind iType, and selects the
        /// folder iDirectoryId of the source iPhonebook; when that folder is not there, the first
        /// folder listed is selected.
        /// </summary>
        public void SelectPim(ItemType iType, string iPhonebook, string iDirectory, string iDirectoryId)
        {
            TraceLog.Write("SyncPIMComboBox::SelectPim TYPE[" + iType + "] PIM[" + iPhonebook + "] DIR[" + iDirectory + "]");
            foreach (ComponentManager.ManagedComponent component in ComponentManager.Components.Values)
            {
                int sourceIndex = Items.Count;
                Items.Add(new PimComboItem(component.Name, "", iType, -1, sourceIndex, 0, null));
                if (iType == ItemType.Contact)
                {
                    App.CallHistory.Repository root = component.RootContact;
                    if (root != null)
                    {
                        foreach (App.CallHistory.Repository folder in root.SubRepositories)
                        {
                            AddFolder(folder, iType, sourceIndex, 1);
                        }
                    }
                }
                else
                {
                    Connections.Repository root = component.GetClassFolder(iType == ItemType.Task ? "VTODO" : "VEVENT");
                    if (root != null)
                    {
                        foreach (Connections.Repository folder in root.SubRepositories)
                        {
                            AddFolder(folder, iType, sourceIndex, 1);
                        }
                    }
                }
                if (Items.Count == sourceIndex + 1)
                {
                    // A source without a folder of this kind is not offered.
                    Items.RemoveAt(sourceIndex);
                }
            }

            PimComboItem selected = null;
            PimComboItem first = null;
            foreach (PimComboItem item in Items)
            {
                if (item.ParentIndex == -1)
                {
                    continue;
                }
                if (first == null)
                {
                    first = item;
                }
                if (item.Id == iDirectoryId && ((PimComboItem)Items[item.ParentIndex]).InnerText == iPhonebook)
                {
                    selected = item;
                    break;
                }
            }
            if (selected == null)
            {
                selected = first;
            }
            if (selected != null)
            {
                SelectedItem = selected;
            }
            TraceLog.WriteEnd("SyncPIMComboBox::SelectPim");
        }

        /// <summary>
        /// A folder is shown under its own name (kind Undefined); only the sources are looked up
        /// as texts of the item's kind.
        /// </summary>
        private void AddFolder(App.CallHistory.Repository iFolder, ItemType iType, int iParentIndex, int iIndent)
        {
            Items.Add(new PimComboItem(iFolder.Name, iFolder.Id, ItemType.Undefined, iParentIndex, Items.Count, iIndent, null));
            foreach (App.CallHistory.Repository child in iFolder.SubRepositories)
            {
                AddFolder(child, iType, iParentIndex, iIndent + 1);
            }
        }

        private void AddFolder(Connections.Repository iFolder, ItemType iType, int iParentIndex, int iIndent)
        {
            Items.Add(new PimComboItem(iFolder.Name, iFolder.Id, ItemType.Undefined, iParentIndex, Items.Count, iIndent, null));
            foreach (Connections.Repository child in iFolder.SubRepositories)
            {
                AddFolder(child, iType, iParentIndex, iIndent + 1);
            }
        }
    }
}
