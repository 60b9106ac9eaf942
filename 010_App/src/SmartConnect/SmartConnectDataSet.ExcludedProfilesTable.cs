/*
 * Extends the typed DataSet with one table class for excluded profiles and with typed row classes
 * for the strategy, device, profile type, wireless profile, profile priority and friendly hotspot
 * tables. Each row class caches its owning typed table when it is built, and its properties read
 * and write columns through that table's column objects. Nullable columns use one of two styles:
 * either the getter returns null for DBNull, or it turns the resulting cast failure into a
 * StrongTypingException and pairs with IsXNull/SetXNull helpers. Rows reach related rows through
 * named relations, with child lookups returning an empty array when the relation is absent. The
 * table class passes deletion events on to typed handlers and builds an XML schema type that adds
 * the DataSet's schema to a schema set only when no byte-identical copy is already registered
 * under the same namespace.
 */
namespace SmartConnect {
    
    
    internal partial class SmartConnectDataSet : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ExcludedProfilesTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            /// <summary>
            /// Typed handler invoked from OnRowDeleting. It stays null while nothing is attached,
            /// so every call site checks it before invoking.
            /// </summary>
            private ExcludedProfilesRowChangeHandler rowDeleting;
            
            /// <summary>
            /// Typed handler invoked from OnRowDeleted after the base class has raised its own
            /// event. It is null when no handler is attached.
            /// </summary>
            private ExcludedProfilesRowChangeHandler rowDeleted;

            /// <summary>
            /// Runs after a row has been deleted. The base call comes first so the untyped
            /// RowDeleted event fires before the typed handler sees the same row and action. The
            /// cast of e.Row throws InvalidCastException if the deleted row is not an
            /// ExcludedProfilesFromInternetPoolRow, so only rows of that type may reach this table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                // Skipping this call would stop the standard RowDeleted event from firing for code
                // that subscribes through the plain DataTable API.
                base.OnRowDeleted(e);
                // No handler attached means there is nothing to notify, and invoking a null
                // delegate would throw NullReferenceException.
                if ((this.rowDeleted != null)) {
                    // Wraps the same row and DataRowAction that the base event carried, so typed
                    // listeners see exactly what untyped listeners saw.
                    this.rowDeleted(this, new ExcludedProfilesRowChangeEvent(((ExcludedProfilesFromInternetPoolRow)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Runs before a row is deleted, so the row's current values can still be read inside
            /// the handler. The same base-first order and row cast apply as in OnRowDeleted.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                // The base event is raised first, so the untyped RowDeleting event always fires
                // before the typed handler.
                base.OnRowDeleting(e);
                // A null check is required here for the same reason as in OnRowDeleted: the field
                // is null until a handler is attached.
                if ((this.rowDeleting != null)) {
                    this.rowDeleting(this, new ExcludedProfilesRowChangeEvent(((ExcludedProfilesFromInternetPoolRow)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Rows.Remove takes the row out of the collection outright instead of marking it
            /// Deleted. The effect is like Delete followed by AcceptChanges, so no deleted version
            /// is left behind for change tracking. The row must belong to this table's Rows
            /// collection.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveRow(ExcludedProfilesFromInternetPoolRow row) {
                // Both deletion events still fire during Remove, so the typed handlers above run
                // for rows removed this way too.
                this.Rows.Remove(row);
            }
            
            /// <summary>
            /// Builds the XML schema complex type that describes this table when it is serialized
            /// as part of the DataSet. The type's content is an open sequence: any number of
            /// elements from the XML Schema namespace, followed by a required diffgram element. Two
            /// fixed attributes name the DataSet namespace and the table type. As a side effect,
            /// the DataSet's own schema is added to xs unless an identical one is already there.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                // A fresh DataSet instance is created only so that its Namespace and serializable
                // schema can be read. Each call therefore pays for building a full DataSet.
                SmartConnectDataSet ds = new SmartConnectDataSet();
                // The first wildcard admits inline schema elements, which lets a serialized table
                // carry its schema ahead of its data.
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                // MinOccurs 0 together with MaxOccurs decimal.MaxValue means the wildcard is
                // optional and unbounded, so zero or many schema elements are allowed.
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                // Lax processing validates matched elements only when a declaration for them is
                // known and skips them otherwise.
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                // The second wildcard admits the diffgram element that carries the row data and
                // its change state.
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                // MinOccurs 1 with the default MaxOccurs of 1 makes the diffgram element required
                // exactly once, after any schema elements.
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                // The fixed namespace attribute ties the type to the namespace of the DataSet
                // created above, so readers can tell which DataSet schema the table belongs to.
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                // This fixed attribute records the table type name that readers match against. The
                // value is used as written.
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "ExcludedProfilesFromInternetPoolDataTable";
                type.Attributes.Add(attribute2);
                // The sequence is attached only after both wildcards are in it, so the particle
                // holds them in order: schema elements first, then the diffgram.
                type.Particle = sequence;
                // This is the schema that will be registered in xs, or compared against the copies
                // already there.
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                // If no schema in the set has this target namespace, the comparison is skipped and
                // the schema is added directly at the end.
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    // s1 holds the serialized DataSet schema once, and s2 is reused for each
                    // candidate schema in the loop.
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        // The DataSet schema is written a single time outside the loop, because
                        // each candidate is compared against the same bytes.
                        dsSchema.Write(s1);
                        // Walks every schema already registered under the same target namespace.
                        // Several can share one namespace, so each of them is tried.
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            // Clearing s2 before writing keeps the previous candidate's bytes from
                            // making the length test wrong. For example, a 900-byte candidate
                            // written after a 1,200-byte one would otherwise leave stale trailing
                            // bytes and a length of 1,200.
                            s2.SetLength(0);
                            schema.Write(s2);
                            // The length check rejects most non-matching schemas cheaply. If s1 is
                            // 2,000 bytes and a candidate is 1,990, no bytes are read and the next
                            // candidate is tried.
                            if ((s1.Length == s2.Length)) {
                                // Both streams were just written and sit at their ends, so they
                                // must be rewound before the byte scan.
                                s1.Position = 0;
                                s2.Position = 0;
                                // The loop body is empty because the condition does the work: each
                                // test reads one byte from each stream and advances both. The scan
                                // stops at the first unequal pair or when s1 is used up.
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                // Reaching the end of s1 counts as a match. The method then
                                // returns the type without adding the schema again, so the set
                                // does not gain a second copy of the same DataSet schema.
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        // The finally block closes both streams on every exit path: the early
                        // return on a match, a normal fall-through to Add, and any exception
                        // thrown while writing a schema.
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                // Reached when the namespace was absent or no candidate matched. The DataSet
                // schema is registered so that later lookups in the same set find it.
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class StrategyRow2 : global::System.Data.DataRow {
            /// <summary>
            /// StrategyRow2 gives typed access to one row of the Strategy table. This field caches
            /// the owning table cast to StrategyDataTable, so every property can reach its column
            /// object without casting Table on each access.
            /// </summary>
            private StrategyDataTable strategyTable;

            /// <summary>
            /// Rows are built by the framework through a DataRowBuilder, not by callers; the
            /// internal constructor keeps construction inside this assembly. The cast fails with
            /// InvalidCastException if the row's table is not a StrategyDataTable.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal StrategyRow2(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.strategyTable = ((StrategyDataTable)(this.Table));
            }
            
            /// <summary>
            /// There is no DBNull handling here. If the column holds DBNull, the cast throws a
            /// plain InvalidCastException rather than a StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfileId {
                get {
                    return ((int)(this[this.strategyTable.ProfileIdColumn]));
                }
                set {
                    this[this.strategyTable.ProfileIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfileTypeId {
                get {
                    return ((int)(this[this.strategyTable.ProfileTypeIdColumn]));
                }
                set {
                    this[this.strategyTable.ProfileTypeIdColumn] = value;
                }
            }
            
            /// <summary>
            /// A DBNull value makes the string cast throw InvalidCastException directly, because
            /// this getter has no null check and no catch.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.strategyTable.NameColumn]));
                }
                set {
                    this[this.strategyTable.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DeviceId {
                get {
                    return ((int)(this[this.strategyTable.DeviceIdColumn]));
                }
                set {
                    this[this.strategyTable.DeviceIdColumn] = value;
                }
            }
            
            /// <summary>
            /// A DBNull value makes the int cast throw InvalidCastException, which is rethrown as
            /// StrongTypingException with the original as its inner exception. For example, a row
            /// whose priority was cleared with SetDeviceTransportPriorityNull throws here, so
            /// callers should check IsDeviceTransportPriorityNull first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DeviceTransportPriority {
                get {
                    try {
                        return ((int)(this[this.strategyTable.DeviceTransportPriorityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DeviceTransportPriority\' in table \'Strategy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.strategyTable.DeviceTransportPriorityColumn] = value;
                }
            }
            
            /// <summary>
            /// Reading this property when the column is DBNull throws StrongTypingException;
            /// IsBookNull is the guard to call beforehand.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Book {
                get {
                    try {
                        return ((string)(this[this.strategyTable.BookColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Book\' in table \'Strategy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.strategyTable.BookColumn] = value;
                }
            }
            
            /// <summary>
            /// Same pattern as DeviceTransportPriority: DBNull produces a StrongTypingException, so
            /// test IsWirelessProfileTypeIdNull before reading.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WirelessProfileTypeId {
                get {
                    try {
                        return ((int)(this[this.strategyTable.WirelessProfileTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'WirelessProfileTypeId\' in table \'Strategy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.strategyTable.WirelessProfileTypeIdColumn] = value;
                }
            }
            
            /// <summary>
            /// Unlike the throwing getters, this one checks IsSsidNull and returns null for DBNull.
            /// Callers must therefore handle a null string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Ssid {
                get {
                    if (this.IsSsidNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.strategyTable.SsidColumn]));
                    }
                }
                set {
                    this[this.strategyTable.SsidColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns null when the column holds DBNull, and the stored string otherwise.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Bssid {
                get {
                    if (this.IsBssidNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.strategyTable.BssidColumn]));
                    }
                }
                set {
                    this[this.strategyTable.BssidColumn] = value;
                }
            }
            
            /// <summary>
            /// Throws StrongTypingException on DBNull. DevicesRow2.Imsi returns null in the same
            /// case, so the two Imsi properties behave differently.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Imsi {
                get {
                    try {
                        return ((string)(this[this.strategyTable.ImsiColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Imsi\' in table \'Strategy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.strategyTable.ImsiColumn] = value;
                }
            }
            
            /// <summary>
            /// Follows the FK_Devices_Strategy relation to the owning device row. GetParentRow
            /// returns null when no device row matches this row's key. The setter makes this row
            /// point at the given device row through that relation's key columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DevicesRow2 DevicesRow {
                get {
                    return ((DevicesRow2)(this.GetParentRow(this.Table.ParentRelations["FK_Devices_Strategy"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Devices_Strategy"]);
                }
            }
            
            /// <summary>
            /// Follows the AuthorizedImsi_Strategy relation to its parent row. The getter yields
            /// null when no parent row matches.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AuthorizedImsiRow2 AuthorizedImsiRow {
                get {
                    return ((AuthorizedImsiRow2)(this.GetParentRow(this.Table.ParentRelations["AuthorizedImsi_Strategy"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["AuthorizedImsi_Strategy"]);
                }
            }
            
            /// <summary>
            /// Follows ProfilesPriority_Strategy to the profile priority row. This is the reverse
            /// of ProfilesPriorityRow2.GetStrategyRows, which reads the same relation from the
            /// parent side.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPriorityRow2 ProfilesPriorityRow {
                get {
                    return ((ProfilesPriorityRow2)(this.GetParentRow(this.Table.ParentRelations["ProfilesPriority_Strategy"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ProfilesPriority_Strategy"]);
                }
            }
            
            /// <summary>
            /// Follows WirelessProfilesPriority_Strategy to the wireless priority row.
            /// WirelessProfilesPriorityRow2.GetStrategyRows reads the same relation from the other
            /// side.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfilesPriorityRow2 WirelessProfilesPriorityRow {
                get {
                    return ((WirelessProfilesPriorityRow2)(this.GetParentRow(this.Table.ParentRelations["WirelessProfilesPriority_Strategy"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WirelessProfilesPriority_Strategy"]);
                }
            }
            
            /// <summary>
            /// This is the guard for DeviceTransportPriority: when it returns true, reading that
            /// property throws StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceTransportPriorityNull() {
                return this.IsNull(this.strategyTable.DeviceTransportPriorityColumn);
            }

            /// <summary>
            /// Writes DBNull, not a default such as 0, so afterwards IsDeviceTransportPriorityNull
            /// returns true and the property getter throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceTransportPriorityNull() {
                this[this.strategyTable.DeviceTransportPriorityColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// Returns true exactly when reading Book would throw.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBookNull() {
                return this.IsNull(this.strategyTable.BookColumn);
            }

            /// <summary>
            /// Stores DBNull in the Book column, after which the Book getter throws until a string
            /// is assigned again.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBookNull() {
                this[this.strategyTable.BookColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWirelessProfileTypeIdNull() {
                return this.IsNull(this.strategyTable.WirelessProfileTypeIdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWirelessProfileTypeIdNull() {
                this[this.strategyTable.WirelessProfileTypeIdColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// Ssid already returns null for DBNull, so this check only matters when a caller needs
            /// to tell DBNull apart from other values.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSsidNull() {
                return this.IsNull(this.strategyTable.SsidColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSsidNull() {
                this[this.strategyTable.SsidColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBssidNull() {
                return this.IsNull(this.strategyTable.BssidColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBssidNull() {
                this[this.strategyTable.BssidColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// This is the guard for Imsi, whose getter throws on DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsImsiNull() {
                return this.IsNull(this.strategyTable.ImsiColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetImsiNull() {
                this[this.strategyTable.ImsiColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// Returns the ProfilesPools rows whose key points at this strategy row. When the table
            /// has no child relation with this name, an empty array is returned instead of null, so
            /// callers can loop over the result without a null check.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPoolsRow[] GetProfilesPoolsRows() {
                if ((this.Table.ChildRelations["FK_Strategy_ProfilesPools"] == null)) {
                    return new ProfilesPoolsRow[0];
                }
                else {
                    // The cast to a typed array works only if the child table's rows are
                    // ProfilesPoolsRow instances.
                    return ((ProfilesPoolsRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Strategy_ProfilesPools"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DevicesRow2 : global::System.Data.DataRow {
            /// <summary>
            /// DevicesRow2 gives typed access to one row of the Devices table. This field caches
            /// the owning table as DevicesDataTable, and the constructor sets it once.
            /// </summary>
            private DevicesDataTable devicesTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DevicesRow2(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Throws InvalidCastException if the row belongs to any table other than a
                // DevicesDataTable.
                this.devicesTable = ((DevicesDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DeviceId {
                get {
                    return ((int)(this[this.devicesTable.DeviceIdColumn]));
                }
                set {
                    this[this.devicesTable.DeviceIdColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads without a null check, so a DBNull serial number surfaces as
            /// InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SerialNumber {
                get {
                    return ((string)(this[this.devicesTable.SerialNumberColumn]));
                }
                set {
                    this[this.devicesTable.SerialNumberColumn] = value;
                }
            }
            
            /// <summary>
            /// Wraps the cast failure on DBNull in a StrongTypingException. IsNameNull is the guard
            /// to call first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.devicesTable.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Devices\' is DBNull.", e);
                    }
                }
                set {
                    this[this.devicesTable.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads without DBNull handling; a DBNull value throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TransportTypeId {
                get {
                    return ((int)(this[this.devicesTable.TransportTypeIdColumn]));
                }
                set {
                    this[this.devicesTable.TransportTypeIdColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns null for DBNull, where StrategyRow2.Imsi throws. Code that copies an IMSI
            /// between the two row types has to handle both behaviours.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Imsi {
                get {
                    if (this.IsImsiNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.devicesTable.ImsiColumn]));
                    }
                }
                set {
                    this[this.devicesTable.ImsiColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads without DBNull handling, the same as TransportTypeId.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WirelessDeviceTypeId {
                get {
                    return ((int)(this[this.devicesTable.WirelessDeviceTypeIdColumn]));
                }
                set {
                    this[this.devicesTable.WirelessDeviceTypeIdColumn] = value;
                }
            }
            
            /// <summary>
            /// Follows TransportsPriority_Devices to its parent row, yielding null when no parent
            /// row matches.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TransportsPriorityRow2 TransportsPriorityRow {
                get {
                    return ((TransportsPriorityRow2)(this.GetParentRow(this.Table.ParentRelations["TransportsPriority_Devices"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TransportsPriority_Devices"]);
                }
            }
            
            /// <summary>
            /// Follows WirelessDevicesPriority_Devices to its parent row, yielding null when none
            /// matches.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessDevicesPriorityRow2 WirelessDevicesPriorityRow {
                get {
                    return ((WirelessDevicesPriorityRow2)(this.GetParentRow(this.Table.ParentRelations["WirelessDevicesPriority_Devices"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WirelessDevicesPriority_Devices"]);
                }
            }
            
            /// <summary>
            /// This is the guard for Name, whose getter throws StrongTypingException on DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.devicesTable.NameColumn);
            }

            /// <summary>
            /// Writes DBNull into Name, so later reads of Name throw until a value is set.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.devicesTable.NameColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// Imsi already returns null on DBNull, so this method makes the DBNull state explicit
            /// for callers that need it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsImsiNull() {
                return this.IsNull(this.devicesTable.ImsiColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetImsiNull() {
                this[this.devicesTable.ImsiColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Returns the strategy rows linked to this device through FK_Devices_Strategy, the
            /// same relation that StrategyRow2.DevicesRow follows upward. The result is an empty
            /// array when the relation is not defined.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StrategyRow2[] GetStrategyRows() {
                if ((this.Table.ChildRelations["FK_Devices_Strategy"] == null)) {
                    return new StrategyRow2[0];
                }
                else {
                    return ((StrategyRow2[])(this.GetChildRows(this.Table.ChildRelations["FK_Devices_Strategy"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ProfileTypesRow2 : global::System.Data.DataRow {
            /// <summary>
            /// ProfileTypesRow2 gives typed access to one ProfileTypes row. This field caches the
            /// table as ProfileTypesTable for the column lookups below.
            /// </summary>
            private ProfileTypesTable profileTypesTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ProfileTypesRow2(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Throws InvalidCastException unless the row's table is a ProfileTypesTable.
                this.profileTypesTable = ((ProfileTypesTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfileTypeId {
                get {
                    return ((int)(this[this.profileTypesTable.ProfileTypeIdColumn]));
                }
                set {
                    this[this.profileTypesTable.ProfileTypeIdColumn] = value;
                }
            }
            
            /// <summary>
            /// Throws StrongTypingException when Label holds DBNull. IsLabelNull is the guard to
            /// call first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Label {
                get {
                    try {
                        return ((string)(this[this.profileTypesTable.LabelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Label\' in table \'ProfileTypes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.profileTypesTable.LabelColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLabelNull() {
                return this.IsNull(this.profileTypesTable.LabelColumn);
            }

            /// <summary>
            /// Stores DBNull, after which reading Label throws until a new value is assigned.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLabelNull() {
                this[this.profileTypesTable.LabelColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Returns the priority rows for this profile type through
            /// ProfilesPriority_ProfileTypes, or an empty array if that relation is absent.
            /// ProfilesPriorityRow2.ProfileTypesRow reads the same relation from the child side.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesPriorityRow2[] GetProfilesPriorityRows() {
                if ((this.Table.ChildRelations["ProfilesPriority_ProfileTypes"] == null)) {
                    return new ProfilesPriorityRow2[0];
                }
                else {
                    return ((ProfilesPriorityRow2[])(this.GetChildRows(this.Table.ChildRelations["ProfilesPriority_ProfileTypes"])));
                }
            }
            
            /// <summary>
            /// Returns the child rows through ProfileTypes_ExcludedProfileTypesPriority, or an
            /// empty array when that relation is not defined on the table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedProfileTypesPriorityRow[] GetExcludedProfileTypesPriorityRows() {
                if ((this.Table.ChildRelations["ProfileTypes_ExcludedProfileTypesPriority"] == null)) {
                    return new ExcludedProfileTypesPriorityRow[0];
                }
                else {
                    return ((ExcludedProfileTypesPriorityRow[])(this.GetChildRows(this.Table.ChildRelations["ProfileTypes_ExcludedProfileTypesPriority"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class WirelessProfilesPriorityRow2 : global::System.Data.DataRow {
            /// <summary>
            /// WirelessProfilesPriorityRow2 gives typed access to one WirelessProfilesPriority row.
            /// This field caches the owning table so the column objects can be reached directly.
            /// </summary>
            private WirelessProfilesPriorityTable wirelessProfilesPriorityTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WirelessProfilesPriorityRow2(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Throws InvalidCastException unless the row's table is a
                // WirelessProfilesPriorityTable.
                this.wirelessProfilesPriorityTable = ((WirelessProfilesPriorityTable)(this.Table));
            }
            
            /// <summary>
            /// Reads without DBNull handling, so a missing type id throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WirelessProfileTypeId {
                get {
                    return ((int)(this[this.wirelessProfilesPriorityTable.WirelessProfileTypeIdColumn]));
                }
                set {
                    this[this.wirelessProfilesPriorityTable.WirelessProfileTypeIdColumn] = value;
                }
            }
            
            /// <summary>
            /// On DBNull this getter throws StrongTypingException; check IsPriorityNull first when
            /// a priority may be unset.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    try {
                        return ((int)(this[this.wirelessProfilesPriorityTable.PriorityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Priority\' in table \'WirelessProfilesPriority\' is DBNull.", e);
                    }
                }
                set {
                    this[this.wirelessProfilesPriorityTable.PriorityColumn] = value;
                }
            }
            
            /// <summary>
            /// Follows WirelessProfilesPriority_WirelessProfilesType to the type row, yielding null
            /// when none matches. WirelessProfileTypesRow2.GetWirelessProfilesPriorityRows is the
            /// other side of this relation.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfileTypesRow2 WirelessProfileTypesRow {
                get {
                    return ((WirelessProfileTypesRow2)(this.GetParentRow(this.Table.ParentRelations["WirelessProfilesPriority_WirelessProfilesType"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WirelessProfilesPriority_WirelessProfilesType"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityNull() {
                return this.IsNull(this.wirelessProfilesPriorityTable.PriorityColumn);
            }

            /// <summary>
            /// Clearing the priority to DBNull makes the Priority getter throw until a value is
            /// stored again.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityNull() {
                this[this.wirelessProfilesPriorityTable.PriorityColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Returns the strategy rows that point at this row through
            /// WirelessProfilesPriority_Strategy, or an empty array when that relation is missing.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StrategyRow2[] GetStrategyRows() {
                if ((this.Table.ChildRelations["WirelessProfilesPriority_Strategy"] == null)) {
                    return new StrategyRow2[0];
                }
                else {
                    return ((StrategyRow2[])(this.GetChildRows(this.Table.ChildRelations["WirelessProfilesPriority_Strategy"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class WirelessProfileTypesRow2 : global::System.Data.DataRow {
            /// <summary>
            /// WirelessProfileTypesRow2 gives typed access to one WirelessProfileTypes row. This
            /// field caches the owning table for the accessors below.
            /// </summary>
            private WirelessProfileTypesDataTable wirelessProfileTypesTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WirelessProfileTypesRow2(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Throws InvalidCastException unless the row's table is a
                // WirelessProfileTypesDataTable.
                this.wirelessProfileTypesTable = ((WirelessProfileTypesDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WirelessProfileTypeId {
                get {
                    return ((int)(this[this.wirelessProfileTypesTable.WirelessProfileTypeIdColumn]));
                }
                set {
                    this[this.wirelessProfileTypesTable.WirelessProfileTypeIdColumn] = value;
                }
            }
            
            /// <summary>
            /// Throws StrongTypingException when Label is DBNull, with IsLabelNull as the guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Label {
                get {
                    try {
                        return ((string)(this[this.wirelessProfileTypesTable.LabelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Label\' in table \'WirelessProfileTypes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.wirelessProfileTypesTable.LabelColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLabelNull() {
                return this.IsNull(this.wirelessProfileTypesTable.LabelColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLabelNull() {
                this[this.wirelessProfileTypesTable.LabelColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Returns the wireless priority rows for this type, or an empty array if the named
            /// relation is absent.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WirelessProfilesPriorityRow2[] GetWirelessProfilesPriorityRows() {
                if ((this.Table.ChildRelations["WirelessProfilesPriority_WirelessProfilesType"] == null)) {
                    return new WirelessProfilesPriorityRow2[0];
                }
                else {
                    return ((WirelessProfilesPriorityRow2[])(this.GetChildRows(this.Table.ChildRelations["WirelessProfilesPriority_WirelessProfilesType"])));
                }
            }
            
            /// <summary>
            /// Returns the child rows through
            /// WirelessProfileTypes_ExcludedWirelessProfilesPriority, or an empty array when that
            /// relation is not defined.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExcludedWirelessProfilesPriorityRow[] GetExcludedWirelessProfilesPriorityRows() {
                if ((this.Table.ChildRelations["WirelessProfileTypes_ExcludedWirelessProfilesPriority"] == null)) {
                    return new ExcludedWirelessProfilesPriorityRow[0];
                }
                else {
                    return ((ExcludedWirelessProfilesPriorityRow[])(this.GetChildRows(this.Table.ChildRelations["WirelessProfileTypes_ExcludedWirelessProfilesPriority"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ProfilesPriorityRow2 : global::System.Data.DataRow {
            /// <summary>
            /// ProfilesPriorityRow2 gives typed access to one ProfilesPriority row. This field
            /// caches the owning table, set once by the constructor.
            /// </summary>
            private ProfilesPriorityDataTable profilesPriorityTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ProfilesPriorityRow2(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Throws InvalidCastException unless the row's table is a
                // ProfilesPriorityDataTable.
                this.profilesPriorityTable = ((ProfilesPriorityDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfileTypeId {
                get {
                    return ((int)(this[this.profilesPriorityTable.ProfileTypeIdColumn]));
                }
                set {
                    this[this.profilesPriorityTable.ProfileTypeIdColumn] = value;
                }
            }
            
            /// <summary>
            /// Throws StrongTypingException when Priority is DBNull; IsPriorityNull should be
            /// called first when the value may be unset.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    try {
                        return ((int)(this[this.profilesPriorityTable.PriorityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Priority\' in table \'ProfilesPriority\' is DBNull.", e);
                    }
                }
                set {
                    this[this.profilesPriorityTable.PriorityColumn] = value;
                }
            }
            
            /// <summary>
            /// Follows ProfilesPriority_ProfileTypes up to the profile type row, yielding null when
            /// no type row has the matching key.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfileTypesRow2 ProfileTypesRow {
                get {
                    return ((ProfileTypesRow2)(this.GetParentRow(this.Table.ParentRelations["ProfilesPriority_ProfileTypes"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ProfilesPriority_ProfileTypes"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityNull() {
                return this.IsNull(this.profilesPriorityTable.PriorityColumn);
            }

            /// <summary>
            /// Writes DBNull, so IsPriorityNull becomes true and the Priority getter throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityNull() {
                this[this.profilesPriorityTable.PriorityColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Returns the strategy rows linked through ProfilesPriority_Strategy, or an empty
            /// array if the relation does not exist.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StrategyRow2[] GetStrategyRows() {
                if ((this.Table.ChildRelations["ProfilesPriority_Strategy"] == null)) {
                    return new StrategyRow2[0];
                }
                else {
                    return ((StrategyRow2[])(this.GetChildRows(this.Table.ChildRelations["ProfilesPriority_Strategy"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class FriendlyHotspotsRow : global::System.Data.DataRow {
            /// <summary>
            /// FriendlyHotspotsRow gives typed access to one FriendlyHotspots row. This field
            /// caches the owning table so the hotspot settings below can be read through its column
            /// objects.
            /// </summary>
            private FriendlyHotspotsDataTable friendlyHotspotsTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FriendlyHotspotsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Throws InvalidCastException unless the row's table is a
                // FriendlyHotspotsDataTable.
                this.friendlyHotspotsTable = ((FriendlyHotspotsDataTable)(this.Table));
            }
            
            /// <summary>
            /// Throws StrongTypingException on DBNull, while Bssid below has no handling at all. A
            /// hotspot row can have an unset Ssid, and IsSsidNull tells callers when.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Ssid {
                get {
                    try {
                        return ((string)(this[this.friendlyHotspotsTable.SsidColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Ssid\' in table \'FriendlyHotspots\' is DBNull.", e);
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.SsidColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads without DBNull handling, so a DBNull value throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Bssid {
                get {
                    return ((string)(this[this.friendlyHotspotsTable.BssidColumn]));
                }
                set {
                    this[this.friendlyHotspotsTable.BssidColumn] = value;
                }
            }
            
            /// <summary>
            /// Throws StrongTypingException when SecurityType is DBNull; IsSecurityTypeNull is the
            /// guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SecurityType {
                get {
                    try {
                        return ((int)(this[this.friendlyHotspotsTable.SecurityTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SecurityType\' in table \'FriendlyHotspots\' is DBNull.", e);
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.SecurityTypeColumn] = value;
                }
            }
            
            /// <summary>
            /// Throws StrongTypingException on DBNull. Check IsWepKeyLengthNull first for rows
            /// where this value is unset.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WepKeyLength {
                get {
                    try {
                        return ((int)(this[this.friendlyHotspotsTable.WepKeyLengthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'WepKeyLength\' in table \'FriendlyHotspots\' is DBNull.", e);
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.WepKeyLengthColumn] = value;
                }
            }
            
            /// <summary>
            /// Throws StrongTypingException on DBNull, with IsWepKeyToTransmitNull as the guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WepKeyToTransmit {
                get {
                    try {
                        return ((int)(this[this.friendlyHotspotsTable.WepKeyToTransmitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'WepKeyToTransmit\' in table \'FriendlyHotspots\' is DBNull.", e);
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.WepKeyToTransmitColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns null when the column is DBNull, so an unset key reads as null rather than
            /// throwing.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WepKey {
                get {
                    if (this.IsWepKeyNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.friendlyHotspotsTable.WepKeyColumn]));
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.WepKeyColumn] = value;
                }
            }
            
            /// <summary>
            /// Throws StrongTypingException when WpaProtocol is DBNull; IsWpaProtocolNull is the
            /// guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WpaProtocol {
                get {
                    try {
                        return ((int)(this[this.friendlyHotspotsTable.WpaProtocolColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'WpaProtocol\' in table \'FriendlyHotspots\' is DBNull.", e);
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.WpaProtocolColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns null for DBNull, checking IsIdentityNull before the cast.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Identity {
                get {
                    if (this.IsIdentityNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.friendlyHotspotsTable.IdentityColumn]));
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.IdentityColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns null when the column is DBNull and the stored string otherwise.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Password {
                get {
                    if (this.IsPasswordNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.friendlyHotspotsTable.PasswordColumn]));
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.PasswordColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns null for DBNull instead of throwing.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Thumbprint {
                get {
                    if (this.IsThumbprintNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.friendlyHotspotsTable.ThumbprintColumn]));
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.ThumbprintColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns null when the column holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WpaPskPassPhrase {
                get {
                    if (this.IsWpaPskPassPhraseNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.friendlyHotspotsTable.WpaPskPassPhraseColumn]));
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.WpaPskPassPhraseColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns null for DBNull. The other string settings that follow use the same
            /// check-then-cast pattern.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WisprLogin {
                get {
                    if (this.IsWisprLoginNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.friendlyHotspotsTable.WisprLoginColumn]));
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.WisprLoginColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WisprPassword {
                get {
                    if (this.IsWisprPasswordNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.friendlyHotspotsTable.WisprPasswordColumn]));
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.WisprPasswordColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns null when the column is DBNull, and otherwise the stored string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WisprUrl {
                get {
                    if (this.IsWisprUrlNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.friendlyHotspotsTable.WisprUrlColumn]));
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.WisprUrlColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WisprOperatorRealm {
                get {
                    if (this.IsWisprOperatorRealmNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.friendlyHotspotsTable.WisprOperatorRealmColumn]));
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.WisprOperatorRealmColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns null for DBNull, the same as the other optional string settings in this row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WisprOperatorPrefix {
                get {
                    if (this.IsWisprOperatorPrefixNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.friendlyHotspotsTable.WisprOperatorPrefixColumn]));
                    }
                }
                set {
                    this[this.friendlyHotspotsTable.WisprOperatorPrefixColumn] = value;
                }
            }

            /// <summary>
            /// This is the guard for Ssid, whose getter throws StrongTypingException when this
            /// method returns true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSsidNull() {
                return this.IsNull(this.friendlyHotspotsTable.SsidColumn);
            }

            /// <summary>
            /// Stores DBNull, after which reading Ssid throws until a value is assigned again.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSsidNull() {
                this[this.friendlyHotspotsTable.SsidColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// Returns true exactly when reading SecurityType would throw.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSecurityTypeNull() {
                return this.IsNull(this.friendlyHotspotsTable.SecurityTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSecurityTypeNull() {
                this[this.friendlyHotspotsTable.SecurityTypeColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// This is the guard for WepKeyLength, whose getter throws on DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWepKeyLengthNull() {
                return this.IsNull(this.friendlyHotspotsTable.WepKeyLengthColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWepKeyLengthNull() {
                this[this.friendlyHotspotsTable.WepKeyLengthColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// This is the guard for WepKeyToTransmit, whose getter throws on DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWepKeyToTransmitNull() {
                return this.IsNull(this.friendlyHotspotsTable.WepKeyToTransmitColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWepKeyToTransmitNull() {
                this[this.friendlyHotspotsTable.WepKeyToTransmitColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// WepKey already returns null on DBNull, so this method is only needed to tell DBNull
            /// apart from other values.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWepKeyNull() {
                return this.IsNull(this.friendlyHotspotsTable.WepKeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWepKeyNull() {
                this[this.friendlyHotspotsTable.WepKeyColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// This is the guard for WpaProtocol, whose getter throws on DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWpaProtocolNull() {
                return this.IsNull(this.friendlyHotspotsTable.WpaProtocolColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWpaProtocolNull() {
                this[this.friendlyHotspotsTable.WpaProtocolColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// Identity already maps DBNull to null, and this method exposes the DBNull state
            /// directly.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIdentityNull() {
                return this.IsNull(this.friendlyHotspotsTable.IdentityColumn);
            }

            /// <summary>
            /// Stores DBNull in Identity, after which the Identity getter returns null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIdentityNull() {
                this[this.friendlyHotspotsTable.IdentityColumn] = global::System.Convert.DBNull;
            }
        }
    }
}
