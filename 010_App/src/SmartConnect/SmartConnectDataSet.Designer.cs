namespace SmartConnect {
    internal partial class SmartConnectDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class FriendlyHotspotsRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPasswordNull() {
                return this.IsNull(this.friendlyHotspotsTable.PasswordColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPasswordNull() {
                this[this.friendlyHotspotsTable.PasswordColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsThumbprintNull() {
                return this.IsNull(this.friendlyHotspotsTable.ThumbprintColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetThumbprintNull() {
                this[this.friendlyHotspotsTable.ThumbprintColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWpaPskPassPhraseNull() {
                return this.IsNull(this.friendlyHotspotsTable.WpaPskPassPhraseColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWpaPskPassPhraseNull() {
                this[this.friendlyHotspotsTable.WpaPskPassPhraseColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWisprLoginNull() {
                return this.IsNull(this.friendlyHotspotsTable.WisprLoginColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWisprLoginNull() {
                this[this.friendlyHotspotsTable.WisprLoginColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWisprPasswordNull() {
                return this.IsNull(this.friendlyHotspotsTable.WisprPasswordColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWisprPasswordNull() {
                this[this.friendlyHotspotsTable.WisprPasswordColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWisprUrlNull() {
                return this.IsNull(this.friendlyHotspotsTable.WisprUrlColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWisprUrlNull() {
                this[this.friendlyHotspotsTable.WisprUrlColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWisprOperatorRealmNull() {
                return this.IsNull(this.friendlyHotspotsTable.WisprOperatorRealmColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWisprOperatorRealmNull() {
                this[this.friendlyHotspotsTable.WisprOperatorRealmColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWisprOperatorPrefixNull() {
                return this.IsNull(this.friendlyHotspotsTable.WisprOperatorPrefixColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWisprOperatorPrefixNull() {
                this[this.friendlyHotspotsTable.WisprOperatorPrefixColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table1ChangingRow : global::System.Data.DataRow {

            private TransportTypesDataTable transportTypesTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Table1ChangingRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.transportTypesTable = ((TransportTypesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TransportTypeId {
                get {
                    return ((int)(this[this.transportTypesTable.TransportTypeIdColumn]));
                }
                set {
                    this[this.transportTypesTable.TransportTypeIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Label {
                get {
                    try {
                        return ((string)(this[this.transportTypesTable.LabelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Label\' in table \'TransportTypes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.transportTypesTable.LabelColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLabelNull() {
                return this.IsNull(this.transportTypesTable.LabelColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLabelNull() {
                this[this.transportTypesTable.LabelColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TransportsPriorityRow2[] GetTransportsPriorityRows() {
                if ((this.Table.ChildRelations["TransportsPriority_TransportTypes"] == null)) {
                    return new TransportsPriorityRow2[0];
                }
                else {
                    return ((TransportsPriorityRow2[])(base.GetChildRows(this.Table.ChildRelations["TransportsPriority_TransportTypes"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TransportsPriorityRow2 : global::System.Data.DataRow {

            private TransportsPriorityDataTable transportsPriorityTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TransportsPriorityRow2(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.transportsPriorityTable = ((TransportsPriorityDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TransportTypeId {
                get {
                    return ((int)(this[this.transportsPriorityTable.TransportTypeIdColumn]));
                }
                set {
                    this[this.transportsPriorityTable.TransportTypeIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    try {
                        return ((int)(this[this.transportsPriorityTable.PriorityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Priority\' in table \'TransportsPriority\' is DBNull.", e);
                    }
                }
                set {
                    this[this.transportsPriorityTable.PriorityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table1ChangingRow TransportTypesRow {
                get {
                    return ((Table1ChangingRow)(this.GetParentRow(this.Table.ParentRelations["TransportsPriority_TransportTypes"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TransportsPriority_TransportTypes"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityNull() {
                return this.IsNull(this.transportsPriorityTable.PriorityColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityNull() {
                this[this.transportsPriorityTable.PriorityColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DevicesRow2[] GetDevicesRows() {
                if ((this.Table.ChildRelations["TransportsPriority_Devices"] == null)) {
                    return new DevicesRow2[0];
                }
                else {
                    return ((DevicesRow2[])(base.GetChildRows(this.Table.ChildRelations["TransportsPriority_Devices"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SmartConnectParametersRow : global::System.Data.DataRow {

            private ProfilesDataTable smartConnectParametersTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SmartConnectParametersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.smartConnectParametersTable = ((ProfilesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int LowSignalLevelThreshold {
                get {
                    try {
                        return ((int)(this[this.smartConnectParametersTable.LowSignalLevelThresholdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LowSignalLevelThreshold\' in table \'SmartConnectParameters\'" +
                                " is DBNull.", e);
                    }
                }
                set {
                    this[this.smartConnectParametersTable.LowSignalLevelThresholdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DefaultCategory {
                get {
                    try {
                        return ((int)(this[this.smartConnectParametersTable.DefaultCategoryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultCategory\' in table \'SmartConnectParameters\' is DBNu" +
                                "ll.", e);
                    }
                }
                set {
                    this[this.smartConnectParametersTable.DefaultCategoryColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSavedProperly {
                get {
                    return ((bool)(this[this.smartConnectParametersTable.IsSavedProperlyColumn]));
                }
                set {
                    this[this.smartConnectParametersTable.IsSavedProperlyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLowSignalLevelThresholdNull() {
                return this.IsNull(this.smartConnectParametersTable.LowSignalLevelThresholdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLowSignalLevelThresholdNull() {
                this[this.smartConnectParametersTable.LowSignalLevelThresholdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDefaultCategoryNull() {
                return this.IsNull(this.smartConnectParametersTable.DefaultCategoryColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDefaultCategoryNull() {
                this[this.smartConnectParametersTable.DefaultCategoryColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class AuthorizedImsiRow2 : global::System.Data.DataRow {

            private AuthorizedImsiDataTable authorizedImsiTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AuthorizedImsiRow2(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.authorizedImsiTable = ((AuthorizedImsiDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Imsi {
                get {
                    return ((string)(this[this.authorizedImsiTable.ImsiColumn]));
                }
                set {
                    this[this.authorizedImsiTable.ImsiColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StrategyRow2[] GetStrategyRows() {
                if ((this.Table.ChildRelations["AuthorizedImsi_Strategy"] == null)) {
                    return new StrategyRow2[0];
                }
                else {
                    return ((StrategyRow2[])(base.GetChildRows(this.Table.ChildRelations["AuthorizedImsi_Strategy"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class WirelessDevicesPriorityRow2 : global::System.Data.DataRow {

            private WirelessDevicesPriorityDataTable wirelessDevicesPriorityTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WirelessDevicesPriorityRow2(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.wirelessDevicesPriorityTable = ((WirelessDevicesPriorityDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WirelessDeviceTypeId {
                get {
                    return ((int)(this[this.wirelessDevicesPriorityTable.WirelessDeviceTypeIdColumn]));
                }
                set {
                    this[this.wirelessDevicesPriorityTable.WirelessDeviceTypeIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    return ((int)(this[this.wirelessDevicesPriorityTable.PriorityColumn]));
                }
                set {
                    this[this.wirelessDevicesPriorityTable.PriorityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table4Row WirelessDeviceTypesRow {
                get {
                    return ((Table4Row)(this.GetParentRow(this.Table.ParentRelations["WirelessDeviceTypes_WirelessDevicesPriority"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WirelessDeviceTypes_WirelessDevicesPriority"]);
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DevicesRow2[] GetDevicesRows() {
                if ((this.Table.ChildRelations["WirelessDevicesPriority_Devices"] == null)) {
                    return new DevicesRow2[0];
                }
                else {
                    return ((DevicesRow2[])(base.GetChildRows(this.Table.ChildRelations["WirelessDevicesPriority_Devices"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table4Row : global::System.Data.DataRow {

            private WirelessDeviceTypesDataTable wirelessDeviceTypesTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Table4Row(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.wirelessDeviceTypesTable = ((WirelessDeviceTypesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WirelessDeviceTypeId {
                get {
                    return ((int)(this[this.wirelessDeviceTypesTable.WirelessDeviceTypeIdColumn]));
                }
                set {
                    this[this.wirelessDeviceTypesTable.WirelessDeviceTypeIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Label {
                get {
                    try {
                        return ((string)(this[this.wirelessDeviceTypesTable.LabelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Label\' in table \'WirelessDeviceTypes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.wirelessDeviceTypesTable.LabelColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLabelNull() {
                return this.IsNull(this.wirelessDeviceTypesTable.LabelColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLabelNull() {
                this[this.wirelessDeviceTypesTable.LabelColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessDevicesPriorityRow2[] GetWirelessDevicesPriorityRows() {
                if ((this.Table.ChildRelations["WirelessDeviceTypes_WirelessDevicesPriority"] == null)) {
                    return new WirelessDevicesPriorityRow2[0];
                }
                else {
                    return ((WirelessDevicesPriorityRow2[])(base.GetChildRows(this.Table.ChildRelations["WirelessDeviceTypes_WirelessDevicesPriority"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ExcludedProfileTypesPriorityRow : global::System.Data.DataRow {

            private ExcludedProfileTypesPriorityDataTable excludedProfileTypesPriorityTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ExcludedProfileTypesPriorityRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.excludedProfileTypesPriorityTable = ((ExcludedProfileTypesPriorityDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfileTypeId {
                get {
                    return ((int)(this[this.excludedProfileTypesPriorityTable.ProfileTypeIdColumn]));
                }
                set {
                    this[this.excludedProfileTypesPriorityTable.ProfileTypeIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    try {
                        return ((int)(this[this.excludedProfileTypesPriorityTable.PriorityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Priority\' in table \'ExcludedProfileTypesPriority\' is " +
                                "DBNull.", e);
                    }
                }
                set {
                    this[this.excludedProfileTypesPriorityTable.PriorityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfileTypesRow2 ProfileTypesRow {
                get {
                    return ((ProfileTypesRow2)(this.GetParentRow(this.Table.ParentRelations["ProfileTypes_ExcludedProfileTypesPriority"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ProfileTypes_ExcludedProfileTypesPriority"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityNull() {
                return this.IsNull(this.excludedProfileTypesPriorityTable.PriorityColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityNull() {
                this[this.excludedProfileTypesPriorityTable.PriorityColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ExcludedWirelessProfilesPriorityRow : global::System.Data.DataRow {

            private ExcludedWirelessProfilesPriorityDataTable excludedWirelessProfilesPriorityTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ExcludedWirelessProfilesPriorityRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.excludedWirelessProfilesPriorityTable = ((ExcludedWirelessProfilesPriorityDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WirelessProfileTypeId {
                get {
                    return ((int)(this[this.excludedWirelessProfilesPriorityTable.WirelessProfileTypeIdColumn]));
                }
                set {
                    this[this.excludedWirelessProfilesPriorityTable.WirelessProfileTypeIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    try {
                        return ((int)(this[this.excludedWirelessProfilesPriorityTable.PriorityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Priority\' in table \'ExcludedWirelessProfilesPriority\' " +
                                "is DBNull.", e);
                    }
                }
                set {
                    this[this.excludedWirelessProfilesPriorityTable.PriorityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfileTypesRow2 WirelessProfileTypesRow {
                get {
                    return ((WirelessProfileTypesRow2)(this.GetParentRow(this.Table.ParentRelations["WirelessProfileTypes_ExcludedWirelessProfilesPriority"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WirelessProfileTypes_ExcludedWirelessProfilesPriority"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityNull() {
                return this.IsNull(this.excludedWirelessProfilesPriorityTable.PriorityColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityNull() {
                this[this.excludedWirelessProfilesPriorityTable.PriorityColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table5ChangingRow : global::System.Data.DataRow {

            private ExcludedTransportsDataTable versionsTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Table5ChangingRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.versionsTable = ((ExcludedTransportsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DBVersion {
                get {
                    try {
                        return ((string)(this[this.versionsTable.DBVersionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DBVersion\' in table \'Versions\' is DBNull.", e);
                    }
                }
                set {
                    this[this.versionsTable.DBVersionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDBVersionNull() {
                return this.IsNull(this.versionsTable.DBVersionColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDBVersionNull() {
                this[this.versionsTable.DBVersionColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PoolsRow2 : global::System.Data.DataRow {

            private PoolsDataTable poolsTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PoolsRow2(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.poolsTable = ((PoolsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PoolId {
                get {
                    return ((int)(this[this.poolsTable.PoolIdColumn]));
                }
                set {
                    this[this.poolsTable.PoolIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Label {
                get {
                    return ((string)(this[this.poolsTable.LabelColumn]));
                }
                set {
                    this[this.poolsTable.LabelColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Readonly {
                get {
                    return ((bool)(this[this.poolsTable.ReadonlyColumn]));
                }
                set {
                    this[this.poolsTable.ReadonlyColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPoolsRow[] GetProfilesPoolsRows() {
                if ((this.Table.ChildRelations["FK_Pools_ProfilesPools"] == null)) {
                    return new ProfilesPoolsRow[0];
                }
                else {
                    return ((ProfilesPoolsRow[])(base.GetChildRows(this.Table.ChildRelations["FK_Pools_ProfilesPools"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ProfilesPoolsRow : global::System.Data.DataRow {

            private ProfilesPoolsDataTable profilesPoolsTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ProfilesPoolsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.profilesPoolsTable = ((ProfilesPoolsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PoolId {
                get {
                    return ((int)(this[this.profilesPoolsTable.PoolIdColumn]));
                }
                set {
                    this[this.profilesPoolsTable.PoolIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfileId {
                get {
                    return ((int)(this[this.profilesPoolsTable.ProfileIdColumn]));
                }
                set {
                    this[this.profilesPoolsTable.ProfileIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    return ((int)(this[this.profilesPoolsTable.PriorityColumn]));
                }
                set {
                    this[this.profilesPoolsTable.PriorityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ProfileName {
                get {
                    if (this.IsProfileNameNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.profilesPoolsTable.ProfileNameColumn]));
                    }
                }
                set {
                    this[this.profilesPoolsTable.ProfileNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Bssid {
                get {
                    if (this.IsBssidNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.profilesPoolsTable.BssidColumn]));
                    }
                }
                set {
                    this[this.profilesPoolsTable.BssidColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Order {
                get {
                    return ((int)(this[this.profilesPoolsTable.OrderColumn]));
                }
                set {
                    this[this.profilesPoolsTable.OrderColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PoolsRow2 PoolsRow {
                get {
                    return ((PoolsRow2)(this.GetParentRow(this.Table.ParentRelations["FK_Pools_ProfilesPools"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Pools_ProfilesPools"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StrategyRow2 StrategyRow {
                get {
                    return ((StrategyRow2)(this.GetParentRow(this.Table.ParentRelations["FK_Strategy_ProfilesPools"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Strategy_ProfilesPools"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsProfileNameNull() {
                return this.IsNull(this.profilesPoolsTable.ProfileNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetProfileNameNull() {
                this[this.profilesPoolsTable.ProfileNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBssidNull() {
                return this.IsNull(this.profilesPoolsTable.BssidColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBssidNull() {
                this[this.profilesPoolsTable.BssidColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PoolProfileRow : global::System.Data.DataRow {

            private ExcludedPoolsDataTable poolProfilesTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PoolProfileRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.poolProfilesTable = ((ExcludedPoolsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PoolId {
                get {
                    return ((int)(this[this.poolProfilesTable.PoolIdColumn]));
                }
                set {
                    this[this.poolProfilesTable.PoolIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfileId {
                get {
                    return ((int)(this[this.poolProfilesTable.ProfileIdColumn]));
                }
                set {
                    this[this.poolProfilesTable.ProfileIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    return ((int)(this[this.poolProfilesTable.PriorityColumn]));
                }
                set {
                    this[this.poolProfilesTable.PriorityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ProfileName {
                get {
                    if (this.IsProfileNameNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.poolProfilesTable.ProfileNameColumn]));
                    }
                }
                set {
                    this[this.poolProfilesTable.ProfileNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Bssid {
                get {
                    if (this.IsBssidNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.poolProfilesTable.BssidColumn]));
                    }
                }
                set {
                    this[this.poolProfilesTable.BssidColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Order {
                get {
                    return ((int)(this[this.poolProfilesTable.OrderColumn]));
                }
                set {
                    this[this.poolProfilesTable.OrderColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsProfileNameNull() {
                return this.IsNull(this.poolProfilesTable.ProfileNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetProfileNameNull() {
                this[this.poolProfilesTable.ProfileNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBssidNull() {
                return this.IsNull(this.poolProfilesTable.BssidColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBssidNull() {
                this[this.poolProfilesTable.BssidColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ExcludedProfilesFromInternetPoolRow : global::System.Data.DataRow {

            private ExcludedProfilesTable excludedProfilesFromInternetPoolTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ExcludedProfilesFromInternetPoolRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.excludedProfilesFromInternetPoolTable = ((ExcludedProfilesTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PoolId {
                get {
                    return ((int)(this[this.excludedProfilesFromInternetPoolTable.PoolIdColumn]));
                }
                set {
                    this[this.excludedProfilesFromInternetPoolTable.PoolIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfileId {
                get {
                    return ((int)(this[this.excludedProfilesFromInternetPoolTable.ProfileIdColumn]));
                }
                set {
                    this[this.excludedProfilesFromInternetPoolTable.ProfileIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    return ((int)(this[this.excludedProfilesFromInternetPoolTable.PriorityColumn]));
                }
                set {
                    this[this.excludedProfilesFromInternetPoolTable.PriorityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ProfileName {
                get {
                    try {
                        return ((string)(this[this.excludedProfilesFromInternetPoolTable.ProfileNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProfileName\' in table \'ExcludedProfilesFromInternetPool\'" +
                                " is DBNull.", e);
                    }
                }
                set {
                    this[this.excludedProfilesFromInternetPoolTable.ProfileNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Bssid {
                get {
                    try {
                        return ((string)(this[this.excludedProfilesFromInternetPoolTable.BssidColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Bssid\' in table \'ExcludedProfilesFromInternetPool\' is D" +
                                "BNull.", e);
                    }
                }
                set {
                    this[this.excludedProfilesFromInternetPoolTable.BssidColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Order {
                get {
                    return ((int)(this[this.excludedProfilesFromInternetPoolTable.OrderColumn]));
                }
                set {
                    this[this.excludedProfilesFromInternetPoolTable.OrderColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsProfileNameNull() {
                return this.IsNull(this.excludedProfilesFromInternetPoolTable.ProfileNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetProfileNameNull() {
                this[this.excludedProfilesFromInternetPoolTable.ProfileNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBssidNull() {
                return this.IsNull(this.excludedProfilesFromInternetPoolTable.BssidColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBssidNull() {
                this[this.excludedProfilesFromInternetPoolTable.BssidColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRowChangeEvent.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class StrategyRowChangeEvent : global::System.EventArgs {

            private StrategyRow2 strategyRow;

            private global::System.Data.DataRowAction action;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StrategyRowChangeEvent(StrategyRow2 row, global::System.Data.DataRowAction action) {
                this.strategyRow = row;
                this.action = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StrategyRow2 Row {
                get {
                    return this.strategyRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.action;
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRowChangeEvent.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DevicesRowChangeEvent : global::System.EventArgs {

            private DevicesRow2 deviceRow;

            private global::System.Data.DataRowAction action;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DevicesRowChangeEvent(DevicesRow2 row, global::System.Data.DataRowAction action) {
                this.deviceRow = row;
                this.action = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DevicesRow2 Row {
                get {
                    return this.deviceRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.action;
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRowChangeEvent.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ProfileTypesRowChangeEvent : global::System.EventArgs {

            private ProfileTypesRow2 profileTypesRow;

            private global::System.Data.DataRowAction action;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfileTypesRowChangeEvent(ProfileTypesRow2 row, global::System.Data.DataRowAction action) {
                this.profileTypesRow = row;
                this.action = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfileTypesRow2 Row {
                get {
                    return this.profileTypesRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.action;
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRowChangeEvent.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ProfileTypeEntryRowChangeEvent : global::System.EventArgs {

            private WirelessProfilesPriorityRow2 profileTypeEntryRow;

            private global::System.Data.DataRowAction action;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfileTypeEntryRowChangeEvent(WirelessProfilesPriorityRow2 row, global::System.Data.DataRowAction action) {
                this.profileTypeEntryRow = row;
                this.action = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfilesPriorityRow2 Row {
                get {
                    return this.profileTypeEntryRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.action;
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRowChangeEvent.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class WirelessProfileTypesRowChangeEvent : global::System.EventArgs {

            private WirelessProfileTypesRow2 wirelessProfileTypesRow;

            private global::System.Data.DataRowAction action;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfileTypesRowChangeEvent(WirelessProfileTypesRow2 row, global::System.Data.DataRowAction action) {
                this.wirelessProfileTypesRow = row;
                this.action = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfileTypesRow2 Row {
                get {
                    return this.wirelessProfileTypesRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.action;
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRowChangeEvent.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ProfilesPriorityRowChangeEvent : global::System.EventArgs {

            private ProfilesPriorityRow2 wirelessProfileRow;

            private global::System.Data.DataRowAction action;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPriorityRowChangeEvent(ProfilesPriorityRow2 row, global::System.Data.DataRowAction action) {
                this.wirelessProfileRow = row;
                this.action = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPriorityRow2 Row {
                get {
                    return this.wirelessProfileRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.action;
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRowChangeEvent.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class SecurityDetailsRowChangeEvent : global::System.EventArgs {

            private FriendlyHotspotsRow row;

            private global::System.Data.DataRowAction action;
        }
    }
}
#pragma warning restore 1591
