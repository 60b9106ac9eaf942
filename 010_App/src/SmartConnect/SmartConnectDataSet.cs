namespace SmartConnect {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data: the SmartConnect database read from
    ///and written to Connect\SmartConnect.xml.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute("SmartConnectDataSet")]
    internal partial class SmartConnectDataSet : global::System.Data.DataSet {
        
        private StrategyDataTable tableStrategy;
        
        private DevicesDataTable tableDevices;
        
        private ProfileTypesTable tableProfileTypes;
        
        private ProfilesPriorityDataTable tableProfilesPriority;
        
        private WirelessProfileTypesDataTable tableWirelessProfileTypes;
        
        private WirelessProfilesPriorityTable tableWirelessProfilesPriority;
        
        private TransportTypesDataTable tableTransportTypes;
        
        private TransportsPriorityDataTable tableTransportsPriority;
        
        private WirelessDeviceTypesDataTable tableWirelessDeviceTypes;
        
        private WirelessDevicesPriorityDataTable tableWirelessDevicesPriority;
        
        private FriendlyHotspotsDataTable tableFriendlyHotspots;
        
        private ProfilesDataTable tableSmartConnectParameters;
        
        private AuthorizedImsiDataTable tableAuthorizedImsi;
        
        private ExcludedProfileTypesPriorityDataTable tableExcludedProfileTypesPriority;
        
        private ExcludedWirelessProfilesPriorityDataTable tableExcludedWirelessProfilesPriority;
        
        private ExcludedTransportsDataTable tableVersions;
        
        private PoolsDataTable tablePools;
        
        private ProfilesPoolsDataTable tableProfilesPools;
        
        private ExcludedPoolsDataTable tablePoolSettings;
        
        private ExcludedProfilesTable tableExcludedProfilesFromInternetPool;
        
        private global::System.Data.DataRelation relationFK_Devices_Strategy;
        
        private global::System.Data.DataRelation relationFK_Strategy_ProfilesPools;
        
        private global::System.Data.DataRelation relationFK_Pools_ProfilesPools;
        
        private global::System.Data.DataRelation relationAuthorizedImsi_Strategy;
        
        private global::System.Data.DataRelation relationProfilesPriority_Strategy;
        
        private global::System.Data.DataRelation relationWirelessProfilesPriority_Strategy;
        
        private global::System.Data.DataRelation relationTransportsPriority_Devices;
        
        private global::System.Data.DataRelation relationWirelessDevicesPriority_Devices;
        
        private global::System.Data.DataRelation relationProfilesPriority_ProfileTypes;
        
        private global::System.Data.DataRelation relationProfileTypes_ExcludedProfileTypesPriority;
        
        private global::System.Data.DataRelation relationWirelessProfilesPriority_WirelessProfilesType;
        
        private global::System.Data.DataRelation relationWirelessProfileTypes_ExcludedWirelessProfilesPriority;
        
        private global::System.Data.DataRelation relationTransportsPriority_TransportTypes;
        
        private global::System.Data.DataRelation relationWirelessDeviceTypes_WirelessDevicesPriority;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public SmartConnectDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public StrategyDataTable Strategy {
            get {
                return this.tableStrategy;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DevicesDataTable Devices {
            get {
                return this.tableDevices;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ProfileTypesTable ProfileTypes {
            get {
                return this.tableProfileTypes;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ProfilesPriorityDataTable ProfilesPriority {
            get {
                return this.tableProfilesPriority;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WirelessProfileTypesDataTable WirelessProfileTypes {
            get {
                return this.tableWirelessProfileTypes;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WirelessProfilesPriorityTable WirelessProfilesPriority {
            get {
                return this.tableWirelessProfilesPriority;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TransportTypesDataTable TransportTypes {
            get {
                return this.tableTransportTypes;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TransportsPriorityDataTable TransportsPriority {
            get {
                return this.tableTransportsPriority;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WirelessDeviceTypesDataTable WirelessDeviceTypes {
            get {
                return this.tableWirelessDeviceTypes;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WirelessDevicesPriorityDataTable WirelessDevicesPriority {
            get {
                return this.tableWirelessDevicesPriority;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public FriendlyHotspotsDataTable FriendlyHotspots {
            get {
                return this.tableFriendlyHotspots;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ProfilesDataTable SmartConnectParameters {
            get {
                return this.tableSmartConnectParameters;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AuthorizedImsiDataTable AuthorizedImsi {
            get {
                return this.tableAuthorizedImsi;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ExcludedProfileTypesPriorityDataTable ExcludedProfileTypesPriority {
            get {
                return this.tableExcludedProfileTypesPriority;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ExcludedWirelessProfilesPriorityDataTable ExcludedWirelessProfilesPriority {
            get {
                return this.tableExcludedWirelessProfilesPriority;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ExcludedTransportsDataTable Versions {
            get {
                return this.tableVersions;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public PoolsDataTable Pools {
            get {
                return this.tablePools;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ProfilesPoolsDataTable ProfilesPools {
            get {
                return this.tableProfilesPools;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ExcludedPoolsDataTable PoolSettings {
            get {
                return this.tablePoolSettings;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ExcludedProfilesTable ExcludedProfilesFromInternetPool {
            get {
                return this.tableExcludedProfilesFromInternetPool;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            SmartConnectDataSet cln = ((SmartConnectDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.tableStrategy = ((StrategyDataTable)(base.Tables["Strategy"]));
            if ((this.tableStrategy != null)) {
                this.tableStrategy.InitVars();
            }
            this.tableDevices = ((DevicesDataTable)(base.Tables["Devices"]));
            if ((this.tableDevices != null)) {
                this.tableDevices.InitVars();
            }
            this.tableProfileTypes = ((ProfileTypesTable)(base.Tables["ProfileTypes"]));
            if ((this.tableProfileTypes != null)) {
                this.tableProfileTypes.InitVars();
            }
            this.tableProfilesPriority = ((ProfilesPriorityDataTable)(base.Tables["ProfilesPriority"]));
            if ((this.tableProfilesPriority != null)) {
                this.tableProfilesPriority.InitVars();
            }
            this.tableWirelessProfileTypes = ((WirelessProfileTypesDataTable)(base.Tables["WirelessProfileTypes"]));
            if ((this.tableWirelessProfileTypes != null)) {
                this.tableWirelessProfileTypes.InitVars();
            }
            this.tableWirelessProfilesPriority = ((WirelessProfilesPriorityTable)(base.Tables["WirelessProfilesPriority"]));
            if ((this.tableWirelessProfilesPriority != null)) {
                this.tableWirelessProfilesPriority.InitVars();
            }
            this.tableTransportTypes = ((TransportTypesDataTable)(base.Tables["TransportTypes"]));
            if ((this.tableTransportTypes != null)) {
                this.tableTransportTypes.InitVars();
            }
            this.tableTransportsPriority = ((TransportsPriorityDataTable)(base.Tables["TransportsPriority"]));
            if ((this.tableTransportsPriority != null)) {
                this.tableTransportsPriority.InitVars();
            }
            this.tableWirelessDeviceTypes = ((WirelessDeviceTypesDataTable)(base.Tables["WirelessDeviceTypes"]));
            if ((this.tableWirelessDeviceTypes != null)) {
                this.tableWirelessDeviceTypes.InitVars();
            }
            this.tableWirelessDevicesPriority = ((WirelessDevicesPriorityDataTable)(base.Tables["WirelessDevicesPriority"]));
            if ((this.tableWirelessDevicesPriority != null)) {
                this.tableWirelessDevicesPriority.InitVars();
            }
            this.tableFriendlyHotspots = ((FriendlyHotspotsDataTable)(base.Tables["FriendlyHotspots"]));
            if ((this.tableFriendlyHotspots != null)) {
                this.tableFriendlyHotspots.InitVars();
            }
            this.tableSmartConnectParameters = ((ProfilesDataTable)(base.Tables["SmartConnectParameters"]));
            if ((this.tableSmartConnectParameters != null)) {
                this.tableSmartConnectParameters.InitVars();
            }
            this.tableAuthorizedImsi = ((AuthorizedImsiDataTable)(base.Tables["AuthorizedImsi"]));
            if ((this.tableAuthorizedImsi != null)) {
                this.tableAuthorizedImsi.InitVars();
            }
            this.tableExcludedProfileTypesPriority = ((ExcludedProfileTypesPriorityDataTable)(base.Tables["ExcludedProfileTypesPriority"]));
            if ((this.tableExcludedProfileTypesPriority != null)) {
                this.tableExcludedProfileTypesPriority.InitVars();
            }
            this.tableExcludedWirelessProfilesPriority = ((ExcludedWirelessProfilesPriorityDataTable)(base.Tables["ExcludedWirelessProfilesPriority"]));
            if ((this.tableExcludedWirelessProfilesPriority != null)) {
                this.tableExcludedWirelessProfilesPriority.InitVars();
            }
            this.tableVersions = ((ExcludedTransportsDataTable)(base.Tables["Versions"]));
            if ((this.tableVersions != null)) {
                this.tableVersions.InitVars();
            }
            this.tablePools = ((PoolsDataTable)(base.Tables["Pools"]));
            if ((this.tablePools != null)) {
                this.tablePools.InitVars();
            }
            this.tableProfilesPools = ((ProfilesPoolsDataTable)(base.Tables["ProfilesPools"]));
            if ((this.tableProfilesPools != null)) {
                this.tableProfilesPools.InitVars();
            }
            this.tablePoolSettings = ((ExcludedPoolsDataTable)(base.Tables["PoolSettings"]));
            if ((this.tablePoolSettings != null)) {
                this.tablePoolSettings.InitVars();
            }
            this.tableExcludedProfilesFromInternetPool = ((ExcludedProfilesTable)(base.Tables["ExcludedProfilesFromInternetPool"]));
            if ((this.tableExcludedProfilesFromInternetPool != null)) {
                this.tableExcludedProfilesFromInternetPool.InitVars();
            }
            this.relationFK_Devices_Strategy = this.Relations["FK_Devices_Strategy"];
            this.relationFK_Strategy_ProfilesPools = this.Relations["FK_Strategy_ProfilesPools"];
            this.relationFK_Pools_ProfilesPools = this.Relations["FK_Pools_ProfilesPools"];
            this.relationAuthorizedImsi_Strategy = this.Relations["AuthorizedImsi_Strategy"];
            this.relationProfilesPriority_Strategy = this.Relations["ProfilesPriority_Strategy"];
            this.relationWirelessProfilesPriority_Strategy = this.Relations["WirelessProfilesPriority_Strategy"];
            this.relationTransportsPriority_Devices = this.Relations["TransportsPriority_Devices"];
            this.relationWirelessDevicesPriority_Devices = this.Relations["WirelessDevicesPriority_Devices"];
            this.relationProfilesPriority_ProfileTypes = this.Relations["ProfilesPriority_ProfileTypes"];
            this.relationProfileTypes_ExcludedProfileTypesPriority = this.Relations["ProfileTypes_ExcludedProfileTypesPriority"];
            this.relationWirelessProfilesPriority_WirelessProfilesType = this.Relations["WirelessProfilesPriority_WirelessProfilesType"];
            this.relationWirelessProfileTypes_ExcludedWirelessProfilesPriority = this.Relations["WirelessProfileTypes_ExcludedWirelessProfilesPriority"];
            this.relationTransportsPriority_TransportTypes = this.Relations["TransportsPriority_TransportTypes"];
            this.relationWirelessDeviceTypes_WirelessDevicesPriority = this.Relations["WirelessDeviceTypes_WirelessDevicesPriority"];
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "SmartConnectDataSet";
            this.Locale = global::System.Globalization.CultureInfo.InvariantCulture;
            this.EnforceConstraints = true;
            this.tableStrategy = new StrategyDataTable();
            base.Tables.Add(this.tableStrategy);
            this.tableDevices = new DevicesDataTable();
            base.Tables.Add(this.tableDevices);
            this.tableProfileTypes = new ProfileTypesTable();
            base.Tables.Add(this.tableProfileTypes);
            this.tableProfilesPriority = new ProfilesPriorityDataTable();
            base.Tables.Add(this.tableProfilesPriority);
            this.tableWirelessProfileTypes = new WirelessProfileTypesDataTable();
            base.Tables.Add(this.tableWirelessProfileTypes);
            this.tableWirelessProfilesPriority = new WirelessProfilesPriorityTable();
            base.Tables.Add(this.tableWirelessProfilesPriority);
            this.tableTransportTypes = new TransportTypesDataTable();
            base.Tables.Add(this.tableTransportTypes);
            this.tableTransportsPriority = new TransportsPriorityDataTable();
            base.Tables.Add(this.tableTransportsPriority);
            this.tableWirelessDeviceTypes = new WirelessDeviceTypesDataTable();
            base.Tables.Add(this.tableWirelessDeviceTypes);
            this.tableWirelessDevicesPriority = new WirelessDevicesPriorityDataTable();
            base.Tables.Add(this.tableWirelessDevicesPriority);
            this.tableFriendlyHotspots = new FriendlyHotspotsDataTable();
            base.Tables.Add(this.tableFriendlyHotspots);
            this.tableSmartConnectParameters = new ProfilesDataTable();
            base.Tables.Add(this.tableSmartConnectParameters);
            this.tableAuthorizedImsi = new AuthorizedImsiDataTable();
            base.Tables.Add(this.tableAuthorizedImsi);
            this.tableExcludedProfileTypesPriority = new ExcludedProfileTypesPriorityDataTable();
            base.Tables.Add(this.tableExcludedProfileTypesPriority);
            this.tableExcludedWirelessProfilesPriority = new ExcludedWirelessProfilesPriorityDataTable();
            base.Tables.Add(this.tableExcludedWirelessProfilesPriority);
            this.tableVersions = new ExcludedTransportsDataTable();
            base.Tables.Add(this.tableVersions);
            this.tablePools = new PoolsDataTable();
            base.Tables.Add(this.tablePools);
            this.tableProfilesPools = new ProfilesPoolsDataTable();
            base.Tables.Add(this.tableProfilesPools);
            this.tablePoolSettings = new ExcludedPoolsDataTable();
            base.Tables.Add(this.tablePoolSettings);
            this.tableExcludedProfilesFromInternetPool = new ExcludedProfilesTable();
            base.Tables.Add(this.tableExcludedProfilesFromInternetPool);
            global::System.Data.ForeignKeyConstraint fkc;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Devices_Strategy", new global::System.Data.DataColumn[] {
                        this.tableDevices.DeviceIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableStrategy.DeviceIdColumn});
            this.tableStrategy.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Strategy_ProfilesPools", new global::System.Data.DataColumn[] {
                        this.tableStrategy.ProfileIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableProfilesPools.ProfileIdColumn});
            this.tableProfilesPools.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Pools_ProfilesPools", new global::System.Data.DataColumn[] {
                        this.tablePools.PoolIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableProfilesPools.PoolIdColumn});
            this.tableProfilesPools.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            this.relationFK_Devices_Strategy = new global::System.Data.DataRelation("FK_Devices_Strategy", new global::System.Data.DataColumn[] {
                        this.tableDevices.DeviceIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableStrategy.DeviceIdColumn}, false);
            this.Relations.Add(this.relationFK_Devices_Strategy);
            this.relationFK_Strategy_ProfilesPools = new global::System.Data.DataRelation("FK_Strategy_ProfilesPools", new global::System.Data.DataColumn[] {
                        this.tableStrategy.ProfileIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableProfilesPools.ProfileIdColumn}, false);
            this.Relations.Add(this.relationFK_Strategy_ProfilesPools);
            this.relationFK_Pools_ProfilesPools = new global::System.Data.DataRelation("FK_Pools_ProfilesPools", new global::System.Data.DataColumn[] {
                        this.tablePools.PoolIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableProfilesPools.PoolIdColumn}, false);
            this.Relations.Add(this.relationFK_Pools_ProfilesPools);
            this.relationAuthorizedImsi_Strategy = new global::System.Data.DataRelation("AuthorizedImsi_Strategy", new global::System.Data.DataColumn[] {
                        this.tableAuthorizedImsi.ImsiColumn}, new global::System.Data.DataColumn[] {
                        this.tableStrategy.ImsiColumn}, false);
            this.Relations.Add(this.relationAuthorizedImsi_Strategy);
            this.relationProfilesPriority_Strategy = new global::System.Data.DataRelation("ProfilesPriority_Strategy", new global::System.Data.DataColumn[] {
                        this.tableProfilesPriority.ProfileTypeIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableStrategy.ProfileTypeIdColumn}, false);
            this.Relations.Add(this.relationProfilesPriority_Strategy);
            this.relationWirelessProfilesPriority_Strategy = new global::System.Data.DataRelation("WirelessProfilesPriority_Strategy", new global::System.Data.DataColumn[] {
                        this.tableWirelessProfilesPriority.WirelessProfileTypeIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableStrategy.WirelessProfileTypeIdColumn}, false);
            this.Relations.Add(this.relationWirelessProfilesPriority_Strategy);
            this.relationTransportsPriority_Devices = new global::System.Data.DataRelation("TransportsPriority_Devices", new global::System.Data.DataColumn[] {
                        this.tableTransportsPriority.TransportTypeIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableDevices.TransportTypeIdColumn}, false);
            this.Relations.Add(this.relationTransportsPriority_Devices);
            this.relationWirelessDevicesPriority_Devices = new global::System.Data.DataRelation("WirelessDevicesPriority_Devices", new global::System.Data.DataColumn[] {
                        this.tableWirelessDevicesPriority.WirelessDeviceTypeIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableDevices.WirelessDeviceTypeIdColumn}, false);
            this.Relations.Add(this.relationWirelessDevicesPriority_Devices);
            this.relationProfilesPriority_ProfileTypes = new global::System.Data.DataRelation("ProfilesPriority_ProfileTypes", new global::System.Data.DataColumn[] {
                        this.tableProfileTypes.ProfileTypeIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableProfilesPriority.ProfileTypeIdColumn}, false);
            this.Relations.Add(this.relationProfilesPriority_ProfileTypes);
            this.relationProfileTypes_ExcludedProfileTypesPriority = new global::System.Data.DataRelation("ProfileTypes_ExcludedProfileTypesPriority", new global::System.Data.DataColumn[] {
                        this.tableProfileTypes.ProfileTypeIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableExcludedProfileTypesPriority.ProfileTypeIdColumn}, false);
            this.Relations.Add(this.relationProfileTypes_ExcludedProfileTypesPriority);
            this.relationWirelessProfilesPriority_WirelessProfilesType = new global::System.Data.DataRelation("WirelessProfilesPriority_WirelessProfilesType", new global::System.Data.DataColumn[] {
                        this.tableWirelessProfileTypes.WirelessProfileTypeIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableWirelessProfilesPriority.WirelessProfileTypeIdColumn}, false);
            this.Relations.Add(this.relationWirelessProfilesPriority_WirelessProfilesType);
            this.relationWirelessProfileTypes_ExcludedWirelessProfilesPriority = new global::System.Data.DataRelation("WirelessProfileTypes_ExcludedWirelessProfilesPriority", new global::System.Data.DataColumn[] {
                        this.tableWirelessProfileTypes.WirelessProfileTypeIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableExcludedWirelessProfilesPriority.WirelessProfileTypeIdColumn}, false);
            this.Relations.Add(this.relationWirelessProfileTypes_ExcludedWirelessProfilesPriority);
            this.relationTransportsPriority_TransportTypes = new global::System.Data.DataRelation("TransportsPriority_TransportTypes", new global::System.Data.DataColumn[] {
                        this.tableTransportTypes.TransportTypeIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableTransportsPriority.TransportTypeIdColumn}, false);
            this.Relations.Add(this.relationTransportsPriority_TransportTypes);
            this.relationWirelessDeviceTypes_WirelessDevicesPriority = new global::System.Data.DataRelation("WirelessDeviceTypes_WirelessDevicesPriority", new global::System.Data.DataColumn[] {
                        this.tableWirelessDeviceTypes.WirelessDeviceTypeIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableWirelessDevicesPriority.WirelessDeviceTypeIdColumn}, false);
            this.Relations.Add(this.relationWirelessDeviceTypes_WirelessDevicesPriority);
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class StrategyDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnProfileId;
            
            private global::System.Data.DataColumn columnProfileTypeId;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnDeviceId;
            
            private global::System.Data.DataColumn columnDeviceTransportPriority;
            
            private global::System.Data.DataColumn columnBook;
            
            private global::System.Data.DataColumn columnWirelessProfileTypeId;
            
            private global::System.Data.DataColumn columnSsid;
            
            private global::System.Data.DataColumn columnBssid;
            
            private global::System.Data.DataColumn columnImsi;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StrategyDataTable() {
                this.TableName = "Strategy";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfileIdColumn {
                get {
                    return this.columnProfileId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfileTypeIdColumn {
                get {
                    return this.columnProfileTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DeviceIdColumn {
                get {
                    return this.columnDeviceId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DeviceTransportPriorityColumn {
                get {
                    return this.columnDeviceTransportPriority;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BookColumn {
                get {
                    return this.columnBook;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WirelessProfileTypeIdColumn {
                get {
                    return this.columnWirelessProfileTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SsidColumn {
                get {
                    return this.columnSsid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BssidColumn {
                get {
                    return this.columnBssid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ImsiColumn {
                get {
                    return this.columnImsi;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StrategyRow2 this[int index] {
                get {
                    return ((StrategyRow2)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddStrategyRow(StrategyRow2 row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                StrategyDataTable cln = ((StrategyDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new StrategyDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnProfileId = base.Columns["ProfileId"];
                this.columnProfileTypeId = base.Columns["ProfileTypeId"];
                this.columnName = base.Columns["Name"];
                this.columnDeviceId = base.Columns["DeviceId"];
                this.columnDeviceTransportPriority = base.Columns["DeviceTransportPriority"];
                this.columnBook = base.Columns["Book"];
                this.columnWirelessProfileTypeId = base.Columns["WirelessProfileTypeId"];
                this.columnSsid = base.Columns["Ssid"];
                this.columnBssid = base.Columns["Bssid"];
                this.columnImsi = base.Columns["Imsi"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnProfileId = new global::System.Data.DataColumn("ProfileId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfileId);
                this.columnProfileTypeId = new global::System.Data.DataColumn("ProfileTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfileTypeId);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDeviceId = new global::System.Data.DataColumn("DeviceId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceId);
                this.columnDeviceTransportPriority = new global::System.Data.DataColumn("DeviceTransportPriority", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceTransportPriority);
                this.columnBook = new global::System.Data.DataColumn("Book", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBook);
                this.columnWirelessProfileTypeId = new global::System.Data.DataColumn("WirelessProfileTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWirelessProfileTypeId);
                this.columnSsid = new global::System.Data.DataColumn("Ssid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSsid);
                this.columnBssid = new global::System.Data.DataColumn("Bssid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBssid);
                this.columnImsi = new global::System.Data.DataColumn("Imsi", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImsi);
                this.columnProfileId.AutoIncrement = true;
                this.columnProfileId.AutoIncrementSeed = 0;
                this.columnProfileId.AutoIncrementStep = 1;
                this.columnProfileId.AllowDBNull = false;
                this.columnProfileId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StrategyRow2 NewStrategyRow() {
                return ((StrategyRow2)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new StrategyRow2(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(StrategyRow2);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class DevicesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnDeviceId;
            
            private global::System.Data.DataColumn columnSerialNumber;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnTransportTypeId;
            
            private global::System.Data.DataColumn columnImsi;
            
            private global::System.Data.DataColumn columnWirelessDeviceTypeId;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DevicesDataTable() {
                this.TableName = "Devices";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DeviceIdColumn {
                get {
                    return this.columnDeviceId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SerialNumberColumn {
                get {
                    return this.columnSerialNumber;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TransportTypeIdColumn {
                get {
                    return this.columnTransportTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ImsiColumn {
                get {
                    return this.columnImsi;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WirelessDeviceTypeIdColumn {
                get {
                    return this.columnWirelessDeviceTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DevicesRow2 this[int index] {
                get {
                    return ((DevicesRow2)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddDevicesRow(DevicesRow2 row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                DevicesDataTable cln = ((DevicesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new DevicesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnDeviceId = base.Columns["DeviceId"];
                this.columnSerialNumber = base.Columns["SerialNumber"];
                this.columnName = base.Columns["Name"];
                this.columnTransportTypeId = base.Columns["TransportTypeId"];
                this.columnImsi = base.Columns["Imsi"];
                this.columnWirelessDeviceTypeId = base.Columns["WirelessDeviceTypeId"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnDeviceId = new global::System.Data.DataColumn("DeviceId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceId);
                this.columnSerialNumber = new global::System.Data.DataColumn("SerialNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSerialNumber);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnTransportTypeId = new global::System.Data.DataColumn("TransportTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportTypeId);
                this.columnImsi = new global::System.Data.DataColumn("Imsi", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImsi);
                this.columnWirelessDeviceTypeId = new global::System.Data.DataColumn("WirelessDeviceTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWirelessDeviceTypeId);
                this.columnDeviceId.AutoIncrement = true;
                this.columnDeviceId.AutoIncrementSeed = 0;
                this.columnDeviceId.AutoIncrementStep = 1;
                this.columnDeviceId.AllowDBNull = false;
                this.columnDeviceId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DevicesRow2 NewDevicesRow() {
                return ((DevicesRow2)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DevicesRow2(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(DevicesRow2);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveDevicesRow(DevicesRow2 row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class ProfileTypesTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnProfileTypeId;
            
            private global::System.Data.DataColumn columnLabel;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfileTypesTable() {
                this.TableName = "ProfileTypes";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfileTypeIdColumn {
                get {
                    return this.columnProfileTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LabelColumn {
                get {
                    return this.columnLabel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfileTypesRow2 this[int index] {
                get {
                    return ((ProfileTypesRow2)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddProfileTypesRow(ProfileTypesRow2 row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfileTypesRow2 AddProfileTypes(string Label) {
                ProfileTypesRow2 rowLabel = ((ProfileTypesRow2)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        Label};
                rowLabel.ItemArray = columnValuesArray;
                this.Rows.Add(rowLabel);
                return rowLabel;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ProfileTypesTable cln = ((ProfileTypesTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ProfileTypesTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnProfileTypeId = base.Columns["ProfileTypeId"];
                this.columnLabel = base.Columns["Label"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnProfileTypeId = new global::System.Data.DataColumn("ProfileTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfileTypeId);
                this.columnLabel = new global::System.Data.DataColumn("Label", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLabel);
                this.columnProfileTypeId.AutoIncrement = true;
                this.columnProfileTypeId.AutoIncrementSeed = 0;
                this.columnProfileTypeId.AutoIncrementStep = 1;
                this.columnProfileTypeId.AllowDBNull = false;
                this.columnProfileTypeId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfileTypesRow2 NewProfileTypesRow() {
                return ((ProfileTypesRow2)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProfileTypesRow2(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ProfileTypesRow2);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class ProfilesPriorityDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnProfileTypeId;
            
            private global::System.Data.DataColumn columnPriority;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPriorityDataTable() {
                this.TableName = "ProfilesPriority";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfileTypeIdColumn {
                get {
                    return this.columnProfileTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityColumn {
                get {
                    return this.columnPriority;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPriorityRow2 this[int index] {
                get {
                    return ((ProfilesPriorityRow2)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddProfilesPriorityRow(ProfilesPriorityRow2 row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ProfilesPriorityDataTable cln = ((ProfilesPriorityDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ProfilesPriorityDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnProfileTypeId = base.Columns["ProfileTypeId"];
                this.columnPriority = base.Columns["Priority"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnProfileTypeId = new global::System.Data.DataColumn("ProfileTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfileTypeId);
                this.columnPriority = new global::System.Data.DataColumn("Priority", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriority);
                this.columnProfileTypeId.AllowDBNull = false;
                this.columnProfileTypeId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPriorityRow2 NewProfilesPriorityRow() {
                return ((ProfilesPriorityRow2)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProfilesPriorityRow2(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ProfilesPriorityRow2);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class WirelessProfileTypesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnWirelessProfileTypeId;
            
            private global::System.Data.DataColumn columnLabel;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfileTypesDataTable() {
                this.TableName = "WirelessProfileTypes";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WirelessProfileTypeIdColumn {
                get {
                    return this.columnWirelessProfileTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LabelColumn {
                get {
                    return this.columnLabel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfileTypesRow2 this[int index] {
                get {
                    return ((WirelessProfileTypesRow2)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddWirelessProfileTypesRow(WirelessProfileTypesRow2 row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfileTypesRow2 AddWirelessProfileTypes(string Label) {
                WirelessProfileTypesRow2 rowLabel = ((WirelessProfileTypesRow2)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        Label};
                rowLabel.ItemArray = columnValuesArray;
                this.Rows.Add(rowLabel);
                return rowLabel;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                WirelessProfileTypesDataTable cln = ((WirelessProfileTypesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new WirelessProfileTypesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnWirelessProfileTypeId = base.Columns["WirelessProfileTypeId"];
                this.columnLabel = base.Columns["Label"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnWirelessProfileTypeId = new global::System.Data.DataColumn("WirelessProfileTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWirelessProfileTypeId);
                this.columnLabel = new global::System.Data.DataColumn("Label", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLabel);
                this.columnWirelessProfileTypeId.AutoIncrement = true;
                this.columnWirelessProfileTypeId.AutoIncrementSeed = 0;
                this.columnWirelessProfileTypeId.AutoIncrementStep = 1;
                this.columnWirelessProfileTypeId.AllowDBNull = false;
                this.columnWirelessProfileTypeId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfileTypesRow2 NewWirelessProfileTypesRow() {
                return ((WirelessProfileTypesRow2)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new WirelessProfileTypesRow2(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(WirelessProfileTypesRow2);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class WirelessProfilesPriorityTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnWirelessProfileTypeId;
            
            private global::System.Data.DataColumn columnPriority;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfilesPriorityTable() {
                this.TableName = "WirelessProfilesPriority";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WirelessProfileTypeIdColumn {
                get {
                    return this.columnWirelessProfileTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityColumn {
                get {
                    return this.columnPriority;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfilesPriorityRow2 this[int index] {
                get {
                    return ((WirelessProfilesPriorityRow2)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddWirelessProfilesPriorityRow(WirelessProfilesPriorityRow2 row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                WirelessProfilesPriorityTable cln = ((WirelessProfilesPriorityTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new WirelessProfilesPriorityTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnWirelessProfileTypeId = base.Columns["WirelessProfileTypeId"];
                this.columnPriority = base.Columns["Priority"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnWirelessProfileTypeId = new global::System.Data.DataColumn("WirelessProfileTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWirelessProfileTypeId);
                this.columnPriority = new global::System.Data.DataColumn("Priority", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriority);
                this.columnWirelessProfileTypeId.AllowDBNull = false;
                this.columnWirelessProfileTypeId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfilesPriorityRow2 NewWirelessProfilesPriorityRow() {
                return ((WirelessProfilesPriorityRow2)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new WirelessProfilesPriorityRow2(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(WirelessProfilesPriorityRow2);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class TransportTypesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnTransportTypeId;
            
            private global::System.Data.DataColumn columnLabel;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TransportTypesDataTable() {
                this.TableName = "TransportTypes";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TransportTypeIdColumn {
                get {
                    return this.columnTransportTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LabelColumn {
                get {
                    return this.columnLabel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table1ChangingRow this[int index] {
                get {
                    return ((Table1ChangingRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTransportTypesRow(Table1ChangingRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table1ChangingRow AddTransportTypes(string Label) {
                Table1ChangingRow rowLabel = ((Table1ChangingRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        Label};
                rowLabel.ItemArray = columnValuesArray;
                this.Rows.Add(rowLabel);
                return rowLabel;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TransportTypesDataTable cln = ((TransportTypesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TransportTypesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnTransportTypeId = base.Columns["TransportTypeId"];
                this.columnLabel = base.Columns["Label"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnTransportTypeId = new global::System.Data.DataColumn("TransportTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportTypeId);
                this.columnLabel = new global::System.Data.DataColumn("Label", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLabel);
                this.columnTransportTypeId.AutoIncrement = true;
                this.columnTransportTypeId.AutoIncrementSeed = 0;
                this.columnTransportTypeId.AutoIncrementStep = 1;
                this.columnTransportTypeId.AllowDBNull = false;
                this.columnTransportTypeId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table1ChangingRow NewTransportTypesRow() {
                return ((Table1ChangingRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new Table1ChangingRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(Table1ChangingRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class TransportsPriorityDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnTransportTypeId;
            
            private global::System.Data.DataColumn columnPriority;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TransportsPriorityDataTable() {
                this.TableName = "TransportsPriority";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TransportTypeIdColumn {
                get {
                    return this.columnTransportTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityColumn {
                get {
                    return this.columnPriority;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TransportsPriorityRow2 this[int index] {
                get {
                    return ((TransportsPriorityRow2)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTransportsPriorityRow(TransportsPriorityRow2 row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TransportsPriorityDataTable cln = ((TransportsPriorityDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TransportsPriorityDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnTransportTypeId = base.Columns["TransportTypeId"];
                this.columnPriority = base.Columns["Priority"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnTransportTypeId = new global::System.Data.DataColumn("TransportTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportTypeId);
                this.columnPriority = new global::System.Data.DataColumn("Priority", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriority);
                this.columnTransportTypeId.AllowDBNull = false;
                this.columnTransportTypeId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TransportsPriorityRow2 NewTransportsPriorityRow() {
                return ((TransportsPriorityRow2)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TransportsPriorityRow2(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TransportsPriorityRow2);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class WirelessDeviceTypesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnWirelessDeviceTypeId;
            
            private global::System.Data.DataColumn columnLabel;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessDeviceTypesDataTable() {
                this.TableName = "WirelessDeviceTypes";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WirelessDeviceTypeIdColumn {
                get {
                    return this.columnWirelessDeviceTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LabelColumn {
                get {
                    return this.columnLabel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table4Row this[int index] {
                get {
                    return ((Table4Row)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddWirelessDeviceTypesRow(Table4Row row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table4Row AddWirelessDeviceTypes(int WirelessDeviceTypeId, string Label) {
                Table4Row rowLabel = ((Table4Row)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        WirelessDeviceTypeId,
                        Label};
                rowLabel.ItemArray = columnValuesArray;
                this.Rows.Add(rowLabel);
                return rowLabel;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                WirelessDeviceTypesDataTable cln = ((WirelessDeviceTypesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new WirelessDeviceTypesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnWirelessDeviceTypeId = base.Columns["WirelessDeviceTypeId"];
                this.columnLabel = base.Columns["Label"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnWirelessDeviceTypeId = new global::System.Data.DataColumn("WirelessDeviceTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWirelessDeviceTypeId);
                this.columnLabel = new global::System.Data.DataColumn("Label", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLabel);
                this.columnWirelessDeviceTypeId.AllowDBNull = false;
                this.columnWirelessDeviceTypeId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table4Row NewWirelessDeviceTypesRow() {
                return ((Table4Row)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new Table4Row(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(Table4Row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class WirelessDevicesPriorityDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnWirelessDeviceTypeId;
            
            private global::System.Data.DataColumn columnPriority;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessDevicesPriorityDataTable() {
                this.TableName = "WirelessDevicesPriority";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WirelessDeviceTypeIdColumn {
                get {
                    return this.columnWirelessDeviceTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityColumn {
                get {
                    return this.columnPriority;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessDevicesPriorityRow2 this[int index] {
                get {
                    return ((WirelessDevicesPriorityRow2)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddWirelessDevicesPriorityRow(WirelessDevicesPriorityRow2 row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                WirelessDevicesPriorityDataTable cln = ((WirelessDevicesPriorityDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new WirelessDevicesPriorityDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnWirelessDeviceTypeId = base.Columns["WirelessDeviceTypeId"];
                this.columnPriority = base.Columns["Priority"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnWirelessDeviceTypeId = new global::System.Data.DataColumn("WirelessDeviceTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWirelessDeviceTypeId);
                this.columnPriority = new global::System.Data.DataColumn("Priority", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriority);
                this.columnWirelessDeviceTypeId.AllowDBNull = false;
                this.columnWirelessDeviceTypeId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessDevicesPriorityRow2 NewWirelessDevicesPriorityRow() {
                return ((WirelessDevicesPriorityRow2)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new WirelessDevicesPriorityRow2(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(WirelessDevicesPriorityRow2);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class FriendlyHotspotsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSsid;
            
            private global::System.Data.DataColumn columnBssid;
            
            private global::System.Data.DataColumn columnSecurityType;
            
            private global::System.Data.DataColumn columnWepKeyLength;
            
            private global::System.Data.DataColumn columnWepKeyToTransmit;
            
            private global::System.Data.DataColumn columnWepKey;
            
            private global::System.Data.DataColumn columnWpaProtocol;
            
            private global::System.Data.DataColumn columnIdentity;
            
            private global::System.Data.DataColumn columnPassword;
            
            private global::System.Data.DataColumn columnThumbprint;
            
            private global::System.Data.DataColumn columnWpaPskPassPhrase;
            
            private global::System.Data.DataColumn columnWisprLogin;
            
            private global::System.Data.DataColumn columnWisprPassword;
            
            private global::System.Data.DataColumn columnWisprUrl;
            
            private global::System.Data.DataColumn columnWisprOperatorRealm;
            
            private global::System.Data.DataColumn columnWisprOperatorPrefix;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FriendlyHotspotsDataTable() {
                this.TableName = "FriendlyHotspots";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SsidColumn {
                get {
                    return this.columnSsid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BssidColumn {
                get {
                    return this.columnBssid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SecurityTypeColumn {
                get {
                    return this.columnSecurityType;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WepKeyLengthColumn {
                get {
                    return this.columnWepKeyLength;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WepKeyToTransmitColumn {
                get {
                    return this.columnWepKeyToTransmit;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WepKeyColumn {
                get {
                    return this.columnWepKey;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WpaProtocolColumn {
                get {
                    return this.columnWpaProtocol;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IdentityColumn {
                get {
                    return this.columnIdentity;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PasswordColumn {
                get {
                    return this.columnPassword;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ThumbprintColumn {
                get {
                    return this.columnThumbprint;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WpaPskPassPhraseColumn {
                get {
                    return this.columnWpaPskPassPhrase;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WisprLoginColumn {
                get {
                    return this.columnWisprLogin;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WisprPasswordColumn {
                get {
                    return this.columnWisprPassword;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WisprUrlColumn {
                get {
                    return this.columnWisprUrl;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WisprOperatorRealmColumn {
                get {
                    return this.columnWisprOperatorRealm;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WisprOperatorPrefixColumn {
                get {
                    return this.columnWisprOperatorPrefix;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FriendlyHotspotsRow this[int index] {
                get {
                    return ((FriendlyHotspotsRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddFriendlyHotspotsRow(FriendlyHotspotsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                FriendlyHotspotsDataTable cln = ((FriendlyHotspotsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new FriendlyHotspotsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSsid = base.Columns["Ssid"];
                this.columnBssid = base.Columns["Bssid"];
                this.columnSecurityType = base.Columns["SecurityType"];
                this.columnWepKeyLength = base.Columns["WepKeyLength"];
                this.columnWepKeyToTransmit = base.Columns["WepKeyToTransmit"];
                this.columnWepKey = base.Columns["WepKey"];
                this.columnWpaProtocol = base.Columns["WpaProtocol"];
                this.columnIdentity = base.Columns["Identity"];
                this.columnPassword = base.Columns["Password"];
                this.columnThumbprint = base.Columns["Thumbprint"];
                this.columnWpaPskPassPhrase = base.Columns["WpaPskPassPhrase"];
                this.columnWisprLogin = base.Columns["WisprLogin"];
                this.columnWisprPassword = base.Columns["WisprPassword"];
                this.columnWisprUrl = base.Columns["WisprUrl"];
                this.columnWisprOperatorRealm = base.Columns["WisprOperatorRealm"];
                this.columnWisprOperatorPrefix = base.Columns["WisprOperatorPrefix"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSsid = new global::System.Data.DataColumn("Ssid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSsid);
                this.columnBssid = new global::System.Data.DataColumn("Bssid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBssid);
                this.columnSecurityType = new global::System.Data.DataColumn("SecurityType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecurityType);
                this.columnWepKeyLength = new global::System.Data.DataColumn("WepKeyLength", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWepKeyLength);
                this.columnWepKeyToTransmit = new global::System.Data.DataColumn("WepKeyToTransmit", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWepKeyToTransmit);
                this.columnWepKey = new global::System.Data.DataColumn("WepKey", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWepKey);
                this.columnWpaProtocol = new global::System.Data.DataColumn("WpaProtocol", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWpaProtocol);
                this.columnIdentity = new global::System.Data.DataColumn("Identity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIdentity);
                this.columnPassword = new global::System.Data.DataColumn("Password", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPassword);
                this.columnThumbprint = new global::System.Data.DataColumn("Thumbprint", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnThumbprint);
                this.columnWpaPskPassPhrase = new global::System.Data.DataColumn("WpaPskPassPhrase", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWpaPskPassPhrase);
                this.columnWisprLogin = new global::System.Data.DataColumn("WisprLogin", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWisprLogin);
                this.columnWisprPassword = new global::System.Data.DataColumn("WisprPassword", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWisprPassword);
                this.columnWisprUrl = new global::System.Data.DataColumn("WisprUrl", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWisprUrl);
                this.columnWisprOperatorRealm = new global::System.Data.DataColumn("WisprOperatorRealm", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWisprOperatorRealm);
                this.columnWisprOperatorPrefix = new global::System.Data.DataColumn("WisprOperatorPrefix", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWisprOperatorPrefix);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FriendlyHotspotsRow NewFriendlyHotspotsRow() {
                return ((FriendlyHotspotsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FriendlyHotspotsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(FriendlyHotspotsRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class ProfilesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnLowSignalLevelThreshold;
            
            private global::System.Data.DataColumn columnDefaultCategory;
            
            private global::System.Data.DataColumn columnIsSavedProperly;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesDataTable() {
                this.TableName = "SmartConnectParameters";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LowSignalLevelThresholdColumn {
                get {
                    return this.columnLowSignalLevelThreshold;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DefaultCategoryColumn {
                get {
                    return this.columnDefaultCategory;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsSavedProperlyColumn {
                get {
                    return this.columnIsSavedProperly;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SmartConnectParametersRow this[int index] {
                get {
                    return ((SmartConnectParametersRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSmartConnectParametersRow(SmartConnectParametersRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ProfilesDataTable cln = ((ProfilesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ProfilesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnLowSignalLevelThreshold = base.Columns["LowSignalLevelThreshold"];
                this.columnDefaultCategory = base.Columns["DefaultCategory"];
                this.columnIsSavedProperly = base.Columns["IsSavedProperly"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnLowSignalLevelThreshold = new global::System.Data.DataColumn("LowSignalLevelThreshold", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLowSignalLevelThreshold);
                this.columnDefaultCategory = new global::System.Data.DataColumn("DefaultCategory", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultCategory);
                this.columnIsSavedProperly = new global::System.Data.DataColumn("IsSavedProperly", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSavedProperly);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SmartConnectParametersRow NewSmartConnectParametersRow() {
                return ((SmartConnectParametersRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SmartConnectParametersRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SmartConnectParametersRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class AuthorizedImsiDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnImsi;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AuthorizedImsiDataTable() {
                this.TableName = "AuthorizedImsi";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ImsiColumn {
                get {
                    return this.columnImsi;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AuthorizedImsiRow2 this[int index] {
                get {
                    return ((AuthorizedImsiRow2)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddAuthorizedImsiRow(AuthorizedImsiRow2 row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AuthorizedImsiRow2 AddAuthorizedImsiRow(string Imsi) {
                AuthorizedImsiRow2 rowAuthorizedImsi = ((AuthorizedImsiRow2)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Imsi};
                rowAuthorizedImsi.ItemArray = columnValuesArray;
                this.Rows.Add(rowAuthorizedImsi);
                return rowAuthorizedImsi;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                AuthorizedImsiDataTable cln = ((AuthorizedImsiDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new AuthorizedImsiDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnImsi = base.Columns["Imsi"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnImsi = new global::System.Data.DataColumn("Imsi", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImsi);
                this.columnImsi.AllowDBNull = false;
                this.columnImsi.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AuthorizedImsiRow2 NewAuthorizedImsiRow() {
                return ((AuthorizedImsiRow2)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AuthorizedImsiRow2(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(AuthorizedImsiRow2);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class ExcludedProfileTypesPriorityDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnProfileTypeId;
            
            private global::System.Data.DataColumn columnPriority;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedProfileTypesPriorityDataTable() {
                this.TableName = "ExcludedProfileTypesPriority";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfileTypeIdColumn {
                get {
                    return this.columnProfileTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityColumn {
                get {
                    return this.columnPriority;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedProfileTypesPriorityRow this[int index] {
                get {
                    return ((ExcludedProfileTypesPriorityRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddExcludedProfileTypesPriorityRow(ExcludedProfileTypesPriorityRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ExcludedProfileTypesPriorityDataTable cln = ((ExcludedProfileTypesPriorityDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ExcludedProfileTypesPriorityDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnProfileTypeId = base.Columns["ProfileTypeId"];
                this.columnPriority = base.Columns["Priority"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnProfileTypeId = new global::System.Data.DataColumn("ProfileTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfileTypeId);
                this.columnPriority = new global::System.Data.DataColumn("Priority", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriority);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedProfileTypesPriorityRow NewExcludedProfileTypesPriorityRow() {
                return ((ExcludedProfileTypesPriorityRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ExcludedProfileTypesPriorityRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ExcludedProfileTypesPriorityRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class ExcludedWirelessProfilesPriorityDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnWirelessProfileTypeId;
            
            private global::System.Data.DataColumn columnPriority;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedWirelessProfilesPriorityDataTable() {
                this.TableName = "ExcludedWirelessProfilesPriority";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WirelessProfileTypeIdColumn {
                get {
                    return this.columnWirelessProfileTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityColumn {
                get {
                    return this.columnPriority;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedWirelessProfilesPriorityRow this[int index] {
                get {
                    return ((ExcludedWirelessProfilesPriorityRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddExcludedWirelessProfilesPriorityRow(ExcludedWirelessProfilesPriorityRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ExcludedWirelessProfilesPriorityDataTable cln = ((ExcludedWirelessProfilesPriorityDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ExcludedWirelessProfilesPriorityDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnWirelessProfileTypeId = base.Columns["WirelessProfileTypeId"];
                this.columnPriority = base.Columns["Priority"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnWirelessProfileTypeId = new global::System.Data.DataColumn("WirelessProfileTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWirelessProfileTypeId);
                this.columnPriority = new global::System.Data.DataColumn("Priority", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriority);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedWirelessProfilesPriorityRow NewExcludedWirelessProfilesPriorityRow() {
                return ((ExcludedWirelessProfilesPriorityRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ExcludedWirelessProfilesPriorityRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ExcludedWirelessProfilesPriorityRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class ExcludedTransportsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnDBVersion;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedTransportsDataTable() {
                this.TableName = "Versions";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DBVersionColumn {
                get {
                    return this.columnDBVersion;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table5ChangingRow this[int index] {
                get {
                    return ((Table5ChangingRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddVersionsRow(Table5ChangingRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table5ChangingRow AddVersion(string DBVersion) {
                Table5ChangingRow rowVersions = ((Table5ChangingRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        DBVersion};
                rowVersions.ItemArray = columnValuesArray;
                this.Rows.Add(rowVersions);
                return rowVersions;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ExcludedTransportsDataTable cln = ((ExcludedTransportsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ExcludedTransportsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnDBVersion = base.Columns["DBVersion"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnDBVersion = new global::System.Data.DataColumn("DBVersion", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDBVersion);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Table5ChangingRow NewVersionsRow() {
                return ((Table5ChangingRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new Table5ChangingRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(Table5ChangingRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class PoolsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPoolId;
            
            private global::System.Data.DataColumn columnLabel;
            
            private global::System.Data.DataColumn columnReadonly;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PoolsDataTable() {
                this.TableName = "Pools";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PoolIdColumn {
                get {
                    return this.columnPoolId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LabelColumn {
                get {
                    return this.columnLabel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ReadonlyColumn {
                get {
                    return this.columnReadonly;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PoolsRow2 this[int index] {
                get {
                    return ((PoolsRow2)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddPoolsRow(PoolsRow2 row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PoolsRow2 AddPools(string Label, bool Readonly) {
                PoolsRow2 rowPools = ((PoolsRow2)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        Label,
                        Readonly};
                rowPools.ItemArray = columnValuesArray;
                this.Rows.Add(rowPools);
                return rowPools;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                PoolsDataTable cln = ((PoolsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PoolsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPoolId = base.Columns["PoolId"];
                this.columnLabel = base.Columns["Label"];
                this.columnReadonly = base.Columns["Readonly"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPoolId = new global::System.Data.DataColumn("PoolId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPoolId);
                this.columnLabel = new global::System.Data.DataColumn("Label", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLabel);
                this.columnReadonly = new global::System.Data.DataColumn("Readonly", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReadonly);
                this.columnPoolId.AutoIncrement = true;
                this.columnPoolId.AutoIncrementSeed = 0;
                this.columnPoolId.AutoIncrementStep = 1;
                this.columnPoolId.AllowDBNull = false;
                this.columnPoolId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PoolsRow2 NewPoolsRow() {
                return ((PoolsRow2)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PoolsRow2(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PoolsRow2);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class ProfilesPoolsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPoolId;
            
            private global::System.Data.DataColumn columnProfileId;
            
            private global::System.Data.DataColumn columnPriority;
            
            private global::System.Data.DataColumn columnProfileName;
            
            private global::System.Data.DataColumn columnBssid;
            
            private global::System.Data.DataColumn columnOrder;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPoolsDataTable() {
                this.TableName = "ProfilesPools";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PoolIdColumn {
                get {
                    return this.columnPoolId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfileIdColumn {
                get {
                    return this.columnProfileId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityColumn {
                get {
                    return this.columnPriority;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfileNameColumn {
                get {
                    return this.columnProfileName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BssidColumn {
                get {
                    return this.columnBssid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OrderColumn {
                get {
                    return this.columnOrder;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPoolsRow this[int index] {
                get {
                    return ((ProfilesPoolsRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddProfilesPoolsRow(ProfilesPoolsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ProfilesPoolsDataTable cln = ((ProfilesPoolsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ProfilesPoolsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPoolId = base.Columns["PoolId"];
                this.columnProfileId = base.Columns["ProfileId"];
                this.columnPriority = base.Columns["Priority"];
                this.columnProfileName = base.Columns["ProfileName"];
                this.columnBssid = base.Columns["Bssid"];
                this.columnOrder = base.Columns["Order"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPoolId = new global::System.Data.DataColumn("PoolId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPoolId);
                this.columnProfileId = new global::System.Data.DataColumn("ProfileId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfileId);
                this.columnPriority = new global::System.Data.DataColumn("Priority", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriority);
                this.columnProfileName = new global::System.Data.DataColumn("ProfileName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfileName);
                this.columnBssid = new global::System.Data.DataColumn("Bssid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBssid);
                this.columnOrder = new global::System.Data.DataColumn("Order", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPoolsRow NewProfilesPoolsRow() {
                return ((ProfilesPoolsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProfilesPoolsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ProfilesPoolsRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class ExcludedPoolsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPoolId;
            
            private global::System.Data.DataColumn columnProfileId;
            
            private global::System.Data.DataColumn columnPriority;
            
            private global::System.Data.DataColumn columnProfileName;
            
            private global::System.Data.DataColumn columnBssid;
            
            private global::System.Data.DataColumn columnOrder;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedPoolsDataTable() {
                this.TableName = "PoolSettings";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PoolIdColumn {
                get {
                    return this.columnPoolId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfileIdColumn {
                get {
                    return this.columnProfileId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityColumn {
                get {
                    return this.columnPriority;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfileNameColumn {
                get {
                    return this.columnProfileName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BssidColumn {
                get {
                    return this.columnBssid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OrderColumn {
                get {
                    return this.columnOrder;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PoolProfileRow this[int index] {
                get {
                    return ((PoolProfileRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddPoolSettingsRow(PoolProfileRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ExcludedPoolsDataTable cln = ((ExcludedPoolsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ExcludedPoolsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPoolId = base.Columns["PoolId"];
                this.columnProfileId = base.Columns["ProfileId"];
                this.columnPriority = base.Columns["Priority"];
                this.columnProfileName = base.Columns["ProfileName"];
                this.columnBssid = base.Columns["Bssid"];
                this.columnOrder = base.Columns["Order"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPoolId = new global::System.Data.DataColumn("PoolId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPoolId);
                this.columnProfileId = new global::System.Data.DataColumn("ProfileId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfileId);
                this.columnPriority = new global::System.Data.DataColumn("Priority", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriority);
                this.columnProfileName = new global::System.Data.DataColumn("ProfileName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfileName);
                this.columnBssid = new global::System.Data.DataColumn("Bssid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBssid);
                this.columnOrder = new global::System.Data.DataColumn("Order", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PoolProfileRow NewPoolSettingsRow() {
                return ((PoolProfileRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PoolProfileRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PoolProfileRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemovePoolSettingsRow(PoolProfileRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class ExcludedProfilesTable {
            
            private global::System.Data.DataColumn columnPoolId;
            
            private global::System.Data.DataColumn columnProfileId;
            
            private global::System.Data.DataColumn columnPriority;
            
            private global::System.Data.DataColumn columnProfileName;
            
            private global::System.Data.DataColumn columnBssid;
            
            private global::System.Data.DataColumn columnOrder;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedProfilesTable() {
                this.TableName = "ExcludedProfilesFromInternetPool";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PoolIdColumn {
                get {
                    return this.columnPoolId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfileIdColumn {
                get {
                    return this.columnProfileId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityColumn {
                get {
                    return this.columnPriority;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfileNameColumn {
                get {
                    return this.columnProfileName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BssidColumn {
                get {
                    return this.columnBssid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OrderColumn {
                get {
                    return this.columnOrder;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedProfilesFromInternetPoolRow this[int index] {
                get {
                    return ((ExcludedProfilesFromInternetPoolRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddExcludedProfilesFromInternetPoolRow(ExcludedProfilesFromInternetPoolRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ExcludedProfilesTable cln = ((ExcludedProfilesTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ExcludedProfilesTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPoolId = base.Columns["PoolId"];
                this.columnProfileId = base.Columns["ProfileId"];
                this.columnPriority = base.Columns["Priority"];
                this.columnProfileName = base.Columns["ProfileName"];
                this.columnBssid = base.Columns["Bssid"];
                this.columnOrder = base.Columns["Order"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPoolId = new global::System.Data.DataColumn("PoolId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPoolId);
                this.columnProfileId = new global::System.Data.DataColumn("ProfileId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfileId);
                this.columnPriority = new global::System.Data.DataColumn("Priority", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriority);
                this.columnProfileName = new global::System.Data.DataColumn("ProfileName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfileName);
                this.columnBssid = new global::System.Data.DataColumn("Bssid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBssid);
                this.columnOrder = new global::System.Data.DataColumn("Order", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedProfilesFromInternetPoolRow NewExcludedProfilesFromInternetPoolRow() {
                return ((ExcludedProfilesFromInternetPoolRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ExcludedProfilesFromInternetPoolRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ExcludedProfilesFromInternetPoolRow);
            }
        }
    }
}
