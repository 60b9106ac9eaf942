#pragma warning disable 1591

namespace SmartConnect {
    
    
    internal partial class SmartConnectDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Row event argument class.
        ///</summary>
        public partial class SecurityDetailsRowChangeEvent : global::System.EventArgs {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SecurityDetailsRowChangeEvent(FriendlyHotspotsRow row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FriendlyHotspotsRow Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table1RowChangingEventArgs : global::System.EventArgs {
            
            private Table1ChangingRow row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table1RowChangingEventArgs(Table1ChangingRow row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table1ChangingRow Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table2RowChangedEventArgs : global::System.EventArgs {
            
            private TransportsPriorityRow2 row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table2RowChangedEventArgs(TransportsPriorityRow2 row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TransportsPriorityRow2 Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table2RowChangingEventArgs : global::System.EventArgs {
            
            private SmartConnectParametersRow row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table2RowChangingEventArgs(SmartConnectParametersRow row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SmartConnectParametersRow Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table3RowChangedEventArgs : global::System.EventArgs {
            
            private AuthorizedImsiRow2 row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table3RowChangedEventArgs(AuthorizedImsiRow2 row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AuthorizedImsiRow2 Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table3RowChangingEventArgs : global::System.EventArgs {
            
            private WirelessDevicesPriorityRow2 row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table3RowChangingEventArgs(WirelessDevicesPriorityRow2 row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessDevicesPriorityRow2 Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table4RowChangedEventArgs : global::System.EventArgs {
            
            private Table4Row row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table4RowChangedEventArgs(Table4Row row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table4Row Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table4RowChangingEventArgs : global::System.EventArgs {
            
            private ExcludedProfileTypesPriorityRow row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table4RowChangingEventArgs(ExcludedProfileTypesPriorityRow row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedProfileTypesPriorityRow Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table5RowChangedEventArgs : global::System.EventArgs {
            
            private ExcludedWirelessProfilesPriorityRow row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table5RowChangedEventArgs(ExcludedWirelessProfilesPriorityRow row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedWirelessProfilesPriorityRow Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table5RowChangingEventArgs : global::System.EventArgs {
            
            private Table5ChangingRow row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table5RowChangingEventArgs(Table5ChangingRow row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table5ChangingRow Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table6RowChangedEventArgs : global::System.EventArgs {
            
            private PoolsRow2 row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table6RowChangedEventArgs(PoolsRow2 row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PoolsRow2 Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table6RowChangingEventArgs : global::System.EventArgs {
            
            private ProfilesPoolsRow row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table6RowChangingEventArgs(ProfilesPoolsRow row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPoolsRow Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Table7RowChangedEventArgs : global::System.EventArgs {
            
            private PoolProfileRow row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table7RowChangedEventArgs(PoolProfileRow row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PoolProfileRow Row {
                get {
                    return this.row;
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
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ExcludedProfilesRowChangeEvent : global::System.EventArgs {
            
            private ExcludedProfilesFromInternetPoolRow row;
            
            private global::System.Data.DataRowAction action;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedProfilesRowChangeEvent(ExcludedProfilesFromInternetPoolRow row, global::System.Data.DataRowAction action) {
                this.row = row;
                this.action = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedProfilesFromInternetPoolRow Row {
                get {
                    return this.row;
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
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table8RowChangedEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.StrategyRowChangeEvent e);

        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void ProfileTypesRowChangeEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.ProfileTypesRowChangeEvent e);

        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table10RowChangedEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.WirelessProfileTypesRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void FriendlyHotspotsRowChangeEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.SecurityDetailsRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table2RowChangedEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table2RowChangedEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table3RowChangedEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table3RowChangedEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table4RowChangedEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table4RowChangedEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table5RowChangedEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table5RowChangedEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table6RowChangedEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table6RowChangedEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table7RowChangedEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table7RowChangedEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void DevicesRowChangeEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.DevicesRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table9RowChangingEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.ProfileTypeEntryRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void ProfilesPriorityRowChangeEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.ProfilesPriorityRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table1RowChangingEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table1RowChangingEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table2RowChangingEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table2RowChangingEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table3RowChangingEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table3RowChangingEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table4RowChangingEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table4RowChangingEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table5RowChangingEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table5RowChangingEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void Table6RowChangingEventHandler(object sender, global::SmartConnect.SmartConnectDataSet.Table6RowChangingEventArgs e);
        
        /// <summary>
        ///Represents the method that will handle a row event of the data set.
        ///</summary>
        public delegate void ExcludedProfilesRowChangeHandler(object sender, global::SmartConnect.SmartConnectDataSet.ExcludedProfilesRowChangeEvent e);
    }
}

#pragma warning restore 1591
