	using System.Windows.Forms;
	using System.ComponentModel;
	
	namespace App.Common
	{
		/// <summary>
		/// This control wraps the necessary pieces for accessing an WiFi network
		/// </summary>
		/// <remarks></remarks>
		public partial class WirelessSecurityPanel : BaseUserControl
		{
            #region Fields
            private IControlAccessor _parent;
            private System.ComponentModel.IContainer components;
            #endregion Fields

            #region Properties
            public bool ManualSettings
            {
                get { return _WiFiCtrl.GroupExpanded; }
                set { _WiFiCtrl.GroupExpanded = value; }
            }

            public int SecurityType
            {
                get { return _WiFiCtrl.SecurityType; }
                set { _WiFiCtrl.SecurityType = value; }
            }

            public int WepKeyLength
            {
                get { return _WiFiCtrl.WepKeyLength; }
                set { _WiFiCtrl.WepKeyLength = value; }
            }

            public int WepKeyType
            {
                get { return _WiFiCtrl.WepKeyType; }
                set { _WiFiCtrl.WepKeyType = value; }
            }

            public int WepKeyToTransmit
            {
                get { return _WiFiCtrl.WepKeyToTransmit; }
                set { _WiFiCtrl.WepKeyToTransmit = value; }
            }

            /// <summary>
            /// Byte arrays are passed through as they are, without being copied in this class.
            /// </summary>
            public byte[] WepKey
            {
                get { return _WiFiCtrl.WepKey; }
                set { _WiFiCtrl.WepKey = value; }
            }

            public byte[] Key1
            {
                get { return _WiFiCtrl.Key1; }
                set { _WiFiCtrl.Key1 = value; }
            }

            public byte[] Key2
            {
                get { return _WiFiCtrl.Key2; }
                set { _WiFiCtrl.Key2 = value; }
            }

            public byte[] Key3
            {
                get { return _WiFiCtrl.Key3; }
                set { _WiFiCtrl.Key3 = value; }
            }

            public byte[] Key4
            {
                get { return _WiFiCtrl.Key4; }
                set { _WiFiCtrl.Key4 = value; }
            }

            public byte[] PskPassPhrase
            {
                get { return _WiFiCtrl.PskPassPhrase; }
                set { _WiFiCtrl.PskPassPhrase = value; }
            }

            public string Identity
            {
                get { return _WiFiCtrl.Identity; }
                set { _WiFiCtrl.Identity = value; }
            }

            public string Password
            {
                get { return _WiFiCtrl.Password; }
                set { _WiFiCtrl.Password = value; }
            }

            public string ClientCertificate
            {
                get { return _WiFiCtrl.ClientCertificate; }
                set { _WiFiCtrl.ClientCertificate = value; }
            }

            public int WpaProtocol
            {
                get { return _WiFiCtrl.WpaProtocol; }
                set { _WiFiCtrl.WpaProtocol = value; }
            }

            public string SimCode
            {
                get { return _WiFiCtrl.SimCode; }
                set { _WiFiCtrl.SimCode = value; }
            }

            public bool EapSimSupport
            {
                get { return _WiFiCtrl.EapSimSupport; }
                set { _WiFiCtrl.EapSimSupport = value; }
            }

            public string WisprLogin
            {
                get { return _WiFiCtrl.WisprLogin; }
                set { _WiFiCtrl.WisprLogin = value; }
            }

            public string WisprPassword
            {
                get { return _WiFiCtrl.WisprPassword; }
                set { _WiFiCtrl.WisprPassword = value; }
            }
            #endregion Properties

            #region Constructor
            public WirelessSecurityPanel()
			{
                InitializeComponent();
                SetParent(null);                
			}

			public WirelessSecurityPanel(IControlAccessor parent)
			{
                InitializeComponent();
				SetParent(parent);
			}

            private void SetParent(IControlAccessor parent)
			{
				this._parent = parent;
			}
            #endregion Constructor

            #region Implement Method
            /// <summary>
            /// The default value is whatever Append returns on the inner control.
            /// </summary>
            public override int GetDefaultValue()
			{
                return _WiFiCtrl.Append();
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
