	/*
	 * Exposes the settings of an inner WiFi control as properties. Each getter and setter calls
	 * the matching Get or Set method on _WiFiCtrl, and this panel holds none of the values itself.
	 * The settings span WEP keys, WPA and PSK values, EAP credentials, a SIM code and WISPr login
	 * details. GetDefaultValue hands back whatever the inner control's ValidateSettings returns.
	 */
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
            /// <summary>
            /// Recorded by either constructor through SetParent; it is null when the parameterless
            /// constructor is used.
            /// </summary>
            private IControlAccessor _parent;
            private System.ComponentModel.IContainer components;
            #endregion Fields

            #region Properties
            public bool ManualSettings
            {
                // Whether the manual settings group is expanded, read from and written to the
                // inner control.
                get { return _WiFiCtrl.GetGroupExpanded(); }
                set { _WiFiCtrl.SetGroupExpanded(value); }
            }

            public int SecurityType
            {
                get { return _WiFiCtrl.GetSecurityType(); }
                set { _WiFiCtrl.SetSecurityType(value); }
            }

            /// <summary>
            /// The WEP values are separate properties on the inner control, and this panel does not
            /// check them against one another.
            /// </summary>
            public int WepKeyLength
            {
                get { return _WiFiCtrl.GetWepKeyLength(); }
                set { _WiFiCtrl.SetWepKeyLength(value); }
            }

            public int WepKeyType
            {
                get { return _WiFiCtrl.GetWepKeyType(); }
                set { _WiFiCtrl.SetWepKeyType(value); }
            }

            public int WepKeyToTransmit
            {
                get { return _WiFiCtrl.GetWepKeyToTransmit(); }
                set { _WiFiCtrl.SetWepKeyToTransmit(value); }
            }

            public byte[] WepKey
            {
                get { return _WiFiCtrl.GetWepKey(); }
                set { _WiFiCtrl.SetWepKey(value); }
            }

            /// <summary>
            /// The four numbered keys each map to their own pair of inner methods, separately from
            /// WepKey and WepKeyToTransmit.
            /// </summary>
            public byte[] Key1
            {
                get { return _WiFiCtrl.GetKey1(); }
                set { _WiFiCtrl.SetKey1(value); }
            }

            public byte[] Key2
            {
                get { return _WiFiCtrl.GetKey2(); }
                set { _WiFiCtrl.SetKey2(value); }
            }

            public byte[] Key3
            {
                get { return _WiFiCtrl.GetKey3(); }
                set { _WiFiCtrl.SetKey3(value); }
            }

            public byte[] Key4
            {
                get { return _WiFiCtrl.GetKey4(); }
                set { _WiFiCtrl.SetKey4(value); }
            }

            /// <summary>
            /// The pass phrase travels as bytes, while Identity, Password and the WISPr values
            /// travel as strings.
            /// </summary>
            public byte[] PskPassPhrase
            {
                get { return _WiFiCtrl.GetPskPassPhrase(); }
                set { _WiFiCtrl.SetPskPassPhrase(value); }
            }

            public string Identity
            {
                get { return _WiFiCtrl.GetIdentity(); }
                set { _WiFiCtrl.SetIdentity(value); }
            }

            public string Password
            {
                get { return _WiFiCtrl.GetPassword(); }
                set { _WiFiCtrl.SetPassword(value); }
            }

            public string ClientCertificate
            {
                get { return _WiFiCtrl.GetClientCertificate(); }
                set { _WiFiCtrl.SetClientCertificate(value); }
            }

            public int WpaProtocol
            {
                get { return _WiFiCtrl.GetWpaProtocol(); }
                set { _WiFiCtrl.SetWpaProtocol(value); }
            }

            public string SimCode
            {
                get { return _WiFiCtrl.GetSimCode(); }
                set { _WiFiCtrl.SetSimCode(value); }
            }

            public bool EapSimSupport
            {
                get { return _WiFiCtrl.GetEapSimSupport(); }
                set { _WiFiCtrl.SetEapSimSupport(value); }
            }

            public string WisprLogin
            {
                get { return _WiFiCtrl.GetWisprLogin(); }
                set { _WiFiCtrl.SetWisprLogin(value); }
            }

            public string WisprPassword
            {
                get { return _WiFiCtrl.GetWisprPassword(); }
                set { _WiFiCtrl.SetWisprPassword(value); }
            }
            #endregion Properties

            #region Constructor
            public WirelessSecurityPanel()
			{
                InitializeComponent();
                // Both constructors build the designer controls before recording the accessor.
                SetParent(null);                
			}

			public WirelessSecurityPanel(IControlAccessor parent)
			{
                InitializeComponent();
				SetParent(parent);
			}

            /// <summary>
            /// The only place that writes _parent.
            /// </summary>
            private void SetParent(IControlAccessor parent)
			{
				this._parent = parent;
			}
            #endregion Constructor

            #region Implement Method
            public override int GetDefaultValue()
			{
                // The result is whatever ValidateSettings returns for the inner control's current
                // settings; nothing is added or cached here.
                return _WiFiCtrl.ValidateSettings();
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
