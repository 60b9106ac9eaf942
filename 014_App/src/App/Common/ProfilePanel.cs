/*
 * Wraps a network-pools control, forwarding most of its properties straight to it and colouring
 * its headers from the current skin. User-defined pools are held here and handed to the inner
 * control whenever this panel's visibility changes, but only if the list is non-null and
 * non-empty.
 */
using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;

using App.Logging;

using App.Localization;

	
	
	namespace App.Common
	{
		/// <summary>
		/// This panel that wraps WiFi
		/// </summary>
		public partial class ProfilePanel : BaseUserControl
		{
            #region Filed
			/// <summary>
			/// The accessor passed to the constructor; it is null when the panel is built with the
			/// parameterless constructor.
			/// </summary>
			IControlAccessor parent;
			/// <summary>
			/// Pending user-defined pools, set through NewUserDefinedPools.
			/// </summary>
			IList<ActiveSync.ControlFile> pools;
            private System.ComponentModel.IContainer components;
            #endregion Filed

            #region Properties

            public ActiveSync.IConnectionService SmartConnectInstance
            {
                set { _networkPools.SmartConnectInstance = value; }
            }

            public string SetLabel
            {
                set { _networkPools.SetLabel = value; }
            }

            public Bitmap AddImage
            {
                set { _networkPools.AddImage = value; }
            }

            public Bitmap SetPicture
            {
                set { _networkPools.SetPicture = value; }
            }

            public IList<ActiveSync.ControlFile> Pools
            {
                get { return _networkPools.Pools; }
                set { _networkPools.Pools = value; }
            }

            /// <summary>
            /// Unlike Pools, setting this does not reach the inner control right away; the same
            /// list object is handed over on the next visibility change.
            /// </summary>
            public IList<ActiveSync.ControlFile> NewUserDefinedPools
            {
                get { return pools; }
                set { pools = value; }
            }
            #endregion Properties

            #region Constructor
            public ProfilePanel():this(null)
			{}

			public ProfilePanel(IControlAccessor parent)
			{
				InitializeComponent();
				// The handler is wired to VisibleChanged, so it runs on both show and hide.
				this.VisibleChanged += new EventHandler(DGeneralPoolsPanel_ControlAdded);
				this.parent = parent;
				// The connection source is set once, at construction, from SmartConnectManagerHolder.GetSmartConnectManager().
				_networkPools.SmartConnectInstance = App.Sims.SmartConnectManagerHolder.GetSmartConnectManager();
			}
            #endregion Constructor

            #region Implement Method
            void DGeneralPoolsPanel_ControlAdded(object sender, EventArgs e)
            {
                // A null or empty list is not passed on, which leaves whatever the inner control
                // already holds.
                if (pools != null && pools.Count != 0)
                {
                    _networkPools.NewUserDefinedPools = pools;
                }
            }

			void WiFiNetworkPools_Load(object sender, EventArgs e)
			{
                // Header gradients use the current skin's toolstrip colours, and the selected
                // header uses the overflow-button colours.
                this.Dock = DockStyle.Fill;
                _networkPools.HeaderBackColorBegin = Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
                _networkPools.HeaderBackColorEnd = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
                _networkPools.HeaderSelectBackColorBegin = Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
                _networkPools.HeaderSelectBackColorEnd = Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
				ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);
            }
            #endregion Implement Method

            #region Dispose
            protected override void Dispose(bool disposing)
            {
                if (disposing && components != null)
                    components.Dispose();
                base.Dispose(disposing);
            }
            #endregion Dispose
        }
	}
