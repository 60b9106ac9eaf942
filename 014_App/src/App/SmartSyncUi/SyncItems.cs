/*
 * Hosts three collapsible SyncItem panels (contacts, events, tasks) stacked vertically in one
 * panel. The constructor skins their background and wires each item's resize and settings
 * callbacks back to this control. InitItems must then record the expanded size and bind each item
 * to its index and the phone. When an item changes height, the items below it are shifted at once,
 * while the height deltas accumulate and a 30 ms timer reports their sum upward in a single
 * ControlResized call. An amount of -1 is handled differently: it toggles every other expanded
 * item.
 */
using App.Logging;
using B;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.SmartSyncUi
{
    public class SyncItems : SyncCustomControl
    {
        /// <summary>
        /// Height change not yet reported to the parent; added to on each resize and reset to 0
        /// after the timer reports it.
        /// </summary>
        private int _plusHeight;

        private IContainer components;
        private Panel panel;
        private Timer timerResizeControl;
        private SyncItem _pimContacts;
        private SyncItem _pimEvents;
        private SyncItem _pimTasks;

        public SyncItems()
        {
            TraceLog.Write("SyncItems::Constructor");

            InitializeComponent();

            // Uses the skin colour for the key when there is one, otherwise keeps the colour set
            // in InitializeComponent.
            _pimContacts.BackColor = Localizer2.CurSkin.GetColorOrDefault("smartsync_panel", _pimContacts.BackColor);
            _pimEvents.BackColor = Localizer2.CurSkin.GetColorOrDefault("smartsync_panel", _pimEvents.BackColor);
            _pimTasks.BackColor = Localizer2.CurSkin.GetColorOrDefault("smartsync_panel", _pimTasks.BackColor);

            _pimContacts.ControlResized = new SyncItem.ItemResizedHandler(OnResizeControl);
            _pimContacts.SettingsChanged = new SyncItem.ItemSettingsHandler(OnSettingsChanged);
            _pimEvents.ControlResized = new SyncItem.ItemResizedHandler(OnResizeControl);
            _pimEvents.SettingsChanged = new SyncItem.ItemSettingsHandler(OnSettingsChanged);
            _pimTasks.ControlResized = new SyncItem.ItemResizedHandler(OnResizeControl);
            _pimTasks.SettingsChanged = new SyncItem.ItemSettingsHandler(OnSettingsChanged);

            TraceLog.WriteEnd("SyncItems::Constructor");
        }

        /// <summary>
        /// Records the current size as the expanded size first, then binds items 0, 1 and 2. These
        /// indices must match each item's position in panel.Controls, because OnResizeControl uses
        /// them to find the items below.
        /// </summary>
        public void InitItems(global::App.CallLists.PhoneBase iPhone)
        {
            TraceLog.Write("SyncItems::Init");

            base.SetExpandedSize(Size);

            _pimContacts.Initialize(0, B.ItemType.Contact, iPhone);
            _pimEvents.Initialize(1, B.ItemType.Event, iPhone);
            _pimTasks.Initialize(2, B.ItemType.Task, iPhone);

            TraceLog.WriteEnd("SyncItems::Init");
        }

        public void ReloadSettings()
        {
            TraceLog.Write("SyncItems::ReloadSettings");

            _pimContacts.UpdateLastSync();
            _pimEvents.UpdateLastSync();
            _pimTasks.UpdateLastSync();

            TraceLog.WriteEnd("SyncItems::ReloadSettings");
        }

        protected override void OnVisibilityChanged(bool iVisible)
        {
            TraceLog.Write("SyncItems::ToggleControlVisibility VALUE[" + iVisible + "]");

            _pimContacts.Visible = iVisible;
            _pimEvents.Visible = iVisible;
            _pimTasks.Visible = iVisible;

            TraceLog.WriteEnd("SyncItems::ToggleControlVisibility");
        }

        /// <summary>
        /// A positive or negative amount is a height delta. -1 is a signal instead: every other
        /// item whose IsExpended is true gets ToggleState, and nothing moves or accumulates.
        /// </summary>
        private void OnResizeControl(int iIndex, int iAmount)
        {
            TraceLog.Write("SyncItems::OnResizeControl INDEX[" + iIndex + "] AMOUNT[" + iAmount + "]");

            if(iAmount == -1)
            {
                for(int i = 0; i < panel.Controls.Count; i++)
                {
                    if (i != iIndex)
                    {
                        // The cast assumes panel.Controls holds only SyncItem controls.
                        SyncItem item = (SyncItem)panel.Controls[i];

                        if (item != null && item.IsExpended)
                        {
                            item.ToggleState();
                        }
                    }
                }
            }
            else
            {
                // Example: the events item (index 1) grows by 40. The tasks item moves from y 231
                // to 271, and _plusHeight rises by 40. Restarting the timer on every call means a
                // burst of resizes within 30 ms is reported once, as their total.
                _plusHeight += iAmount;

                timerResizeControl.Stop();
                timerResizeControl.Interval = 30;
                timerResizeControl.Start();

                // Only items after iIndex move; items above the resized one keep their place.
                for (int i = iIndex + 1; i < panel.Controls.Count; i++)
                {
                    SyncItem item = (SyncItem)panel.Controls[i];

                    if (item != null)
                    {
                        item.Location = new Point(item.Location.X, item.Location.Y + iAmount);
                    }
                }
            }

            TraceLog.WriteEnd("SyncItems::OnResizeControl");
        }

        private void OnSettingsChanged(B.IEraseAleaSettings iItem)
        {
            TraceLog.Write("SyncItems::OnSettingsChanged");

            SettingsChanged(iItem);

            TraceLog.WriteEnd("SyncItems::OnSettingsChanged");
        }

        /// <summary>
        /// Stops the timer first so it acts once per burst. It grows the stored expanded height and
        /// then notifies the parent. A burst whose deltas cancel out to 0 reports nothing.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            timerResizeControl.Stop();

            if(_plusHeight != 0)
            {
                expandedSize.Height += _plusHeight;
            
                ControlResized(_plusHeight);
                _plusHeight = 0;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Adds the items to panel.Controls in the order contacts, events, tasks, at y 15, 123 and
        /// 231 (100 high with an 8 px gap). The index-based lookups above rely on that order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel = new System.Windows.Forms.Panel();
            this._pimContacts = new App.SmartSyncUi.SyncItem();
            this._pimEvents = new App.SmartSyncUi.SyncItem();
            this._pimTasks = new App.SmartSyncUi.SyncItem();
            this.timerResizeControl = new System.Windows.Forms.Timer(this.components);
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.Color.GhostWhite;
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel.Controls.Add(this._pimContacts);
            this.panel.Controls.Add(this._pimEvents);
            this.panel.Controls.Add(this._pimTasks);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Margin = new System.Windows.Forms.Padding(4);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(587, 367);
            this.panel.TabIndex = 0;
            // 
            // _pimContacts
            // 
            this._pimContacts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pimContacts.BackColor = System.Drawing.Color.Gainsboro;
            this._pimContacts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._pimContacts.ControlResized = null;
            this._pimContacts.Location = new System.Drawing.Point(12, 15);
            this._pimContacts.Margin = new System.Windows.Forms.Padding(5);
            this._pimContacts.Name = "itemContacts";
            this._pimContacts.SettingsChanged = null;
            this._pimContacts.Size = new System.Drawing.Size(558, 100);
            this._pimContacts.TabIndex = 0;
            this._pimContacts.TabStop = false;
            // 
            // _pimEvents
            // 
            this._pimEvents.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pimEvents.BackColor = System.Drawing.Color.Gainsboro;
            this._pimEvents.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._pimEvents.ControlResized = null;
            this._pimEvents.Location = new System.Drawing.Point(12, 123);
            this._pimEvents.Margin = new System.Windows.Forms.Padding(5);
            this._pimEvents.Name = "itemEvents";
            this._pimEvents.SettingsChanged = null;
            this._pimEvents.Size = new System.Drawing.Size(558, 100);
            this._pimEvents.TabIndex = 1;
            this._pimEvents.TabStop = false;
            // 
            // _pimTasks
            // 
            this._pimTasks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pimTasks.BackColor = System.Drawing.Color.Gainsboro;
            this._pimTasks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._pimTasks.ControlResized = null;
            this._pimTasks.Location = new System.Drawing.Point(12, 231);
            this._pimTasks.Margin = new System.Windows.Forms.Padding(5);
            this._pimTasks.Name = "itemTasks";
            this._pimTasks.SettingsChanged = null;
            this._pimTasks.Size = new System.Drawing.Size(558, 100);
            this._pimTasks.TabIndex = 2;
            this._pimTasks.TabStop = false;
            // 
            // timerResizeControl
            // 
            this.timerResizeControl.Tick += new System.EventHandler(this.OnTimerTick);
            // 
            // SyncItems
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SyncItems";
            this.Size = new System.Drawing.Size(587, 367);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
