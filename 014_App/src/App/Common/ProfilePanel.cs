using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;

using App.Logging;

using App.Localization;

using P = App.Contacts.D;
	
	
	namespace App.Common
	{
		/// <summary>
		/// This panel that wraps WiFi
		/// </summary>
		public partial class ProfilePanel : BaseUserControl
		{
            #region Filed
			IControlAccessor parent;
			/// <summary>
			/// Pools held here are pushed into the control whenever visibility changes. Null or
			/// empty lists are skipped, so they never clear the pools already shown.
			/// </summary>
			IList<m.M> pools;
            private System.ComponentModel.IContainer components;
            #endregion Filed

            #region Properties

            public i.M SmartConnectInstance
            {
                set { _networkPools.SmartConnectInstance = value; }
            }

            public string SetLabel
            {
                set { _networkPools.Set_Label(value); }
            }

            public Bitmap AddImage
            {
                set { _networkPools.Set_AddImage(value); }
            }

            public Bitmap SetPicture
            {
                set { _networkPools.Set_SetPicture(value); }
            }

            public IList<m.M> Pools
            {
                // Reads and writes go straight to the control. This is separate from
                // NewUserDefinedPools, which is held here.
                get { return _networkPools.Get_Pools(); }
                set { _networkPools.Set_Pools(value); }
            }

            public IList<m.M> NewUserDefinedPools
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
				this.VisibleChanged += new EventHandler(DGeneralPoolsPanel_ControlAdded);
				this.parent = parent;
				// The connection source is set once, at construction, from P.A().
				_networkPools.Connection = P.A();
			}
            #endregion Constructor

            #region Implement Method
            void DGeneralPoolsPanel_ControlAdded(object sender, EventArgs e)
            {
                if (pools != null && pools.Count != 0)
                {
                    _networkPools.Set_Pools(pools);
                }
            }

			/// <summary>
			/// Colours come from the current skin every time the panel loads, and then the panel is
			/// localized.
			/// </summary>
			void WiFiNetworkPools_Load(object sender, EventArgs e)
			{
                this.Dock = DockStyle.Fill;
                _networkPools.BackolorBegin = Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
                _networkPools.BackolorEnd = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
                _networkPools.BackClickedBegin = Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
                _networkPools.BackClickedEnd = Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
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
