/*
 * Holds sample limit records in memory as one strongly typed table, nested in a typed DataSet,
 * with 85 columns keyed by a Guid in Sample_Limits_OID and tied to a parent sample through the
 * Guid in Sample_OID. InitClass creates the columns and the primary-key constraint, and InitVars
 * later points the column fields at the columns of a cloned table. Every row comes from NewRow
 * through NewRowFromBuilder, so rows are always Sample_LimitsRow instances. Callers add rows with
 * either Add overload and look them up with FindBySample_Limits_OID. Row changes are raised again
 * as typed events after the base DataTable events.
 */
namespace Selratia.Biz.Datasets{
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("StandardClusterDS")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class StandardClusterDS : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class Sample_LimitsDataTable : global::System.Data.TypedTableBase<Sample_LimitsRow> {
            
            /// <summary>
            /// Counts every entry in Rows, so rows marked deleted but not yet accepted are
            /// included, while rows created by NewSample_LimitsRow but never added are not.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    // An empty table yields 0, and the count grows only through the Rows.Add calls
                    // in the two Add overloads or through other writes to Rows.
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            ///Gets the typed DataRow in the given index.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public Sample_LimitsRow this[int index] {
                // An index outside 0 to Count - 1 makes the underlying DataRowCollection throw
                // IndexOutOfRangeException before the cast runs.
                get {
                    // The cast cannot fail, because NewRowFromBuilder is the only row factory and
                    // it always builds a Sample_LimitsRow.
                    return ((Sample_LimitsRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// Raised from OnRowChanging before an add or change is committed, after the base
            /// RowChanging event has already fired.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event Sample_LimitsRowChangeEventHandler? Sample_LimitsRowChanging;
            
            /// <summary>
            /// Raised from OnRowChanged once an add, change, commit or rollback has taken effect,
            /// after the base RowChanged event.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event Sample_LimitsRowChangeEventHandler? Sample_LimitsRowChanged;
            
            /// <summary>
            /// Uses the same handler type and event argument shape as the other row events of this
            /// table.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event Sample_LimitsRowChangeEventHandler? Sample_LimitsRowDeleting;
            
            /// <summary>
            /// Raised from OnRowDeleted after a row has been marked deleted, so handlers see the
            /// row in the Deleted state.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event Sample_LimitsRowChangeEventHandler? Sample_LimitsRowDeleted;
            
            /// <summary>
            ///Adds a Sample_LimitsRow row to the Sample_Limits table.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void AddSample_LimitsRow(Sample_LimitsRow row) {
                // The row must come from this table's NewSample_LimitsRow and must not be added
                // yet, or Rows.Add throws. A row whose Sample_OID or Sample_Limits_OID is still
                // DBNull is rejected because neither column allows nulls, and a Sample_Limits_OID
                // already present breaks the primary key.
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Builds, fills and adds a row in one call and returns the added row. Every value
            /// except the parent link goes straight into the column at the same position, so the
            /// parameter order must match the column order set up in InitClass. A null parent
            /// leaves Sample_OID unset.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public Sample_LimitsRow AddSample_LimitsRow(System.Guid Sample_Limits_OID, SampleRow parentSampleRowBySample_Sample_Limits, double dE_CIELab, double dE_94, double dE_2000, double lL, double uL, double la, double ua, double lb, double ub, double lC, double uC, double lh, double uh, double lX, double uX, double lY, double uY, double lZ, double uZ, double dCMC, double dFMC2, double dE_Hunter, string Light, int Observer, double BorderlinePercent, double dCMC_l, double dCMC_c, double dE_94_kl, double dE_94_kc, double dE_94_kh, double dE_2000_kl, double dE_2000_kc, double dE_2000_kh, int SpectrumCorrectionMode, string Name, int TargetColorDepth, string MetamerismLight_1, string MetamerismLight_2, bool IsDIN6175_1, double dDIN6175_2, double dDIN6175_2_paintout, int Sequence, string LimitsOrder, string DefaultLimit, bool ApplySaunderson, bool SubtractGlossStd, double GlossSubtractionStd, bool SubtractGlossSample, double GlossSubtractionSample, double dE_CIELab_i, double dE_94_i, double dE_2000_i, double lL_i, double uL_i, double la_i, double ua_i, double lb_i, double ub_i, double lC_i, double uC_i, double lh_i, double uh_i, double lX_i, double uX_i, double lY_i, double uY_i, double lZ_i, double uZ_i, double dCMC_i, double dFMC2_i, double dE_Hunter_i, double dCMC_l_i, double dCMC_c_i, double dE_94_kl_i, double dE_94_kc_i, double dE_94_kh_i, double dE_2000_kl_i, double dE_2000_kc_i, double dE_2000_kh_i, double dDIN6175_2_i, double dDIN6175_2_paintout_i, bool UseExplicitInnerLimits, int Angle) {
                // NewRow goes through NewRowFromBuilder, so the cast always succeeds, and the new
                // row starts with each column's default value.
                Sample_LimitsRow rowSample_LimitsRow = ((Sample_LimitsRow)(this.NewRow()));
                // The array holds 85 values, one per column, in the same order as the Columns.Add
                // calls in InitClass. Adding, removing or reordering a column means changing this
                // list, the parameter list and InitClass together, or values land in the wrong
                // columns or ItemArray throws because the lengths differ.
                object[] columnValuesArray = new object[] {
                        Sample_Limits_OID,
                        null,
                        dE_CIELab,
                        dE_94,
                        dE_2000,
                        lL,
                        uL,
                        la,
                        ua,
                        lb,
                        ub,
                        lC,
                        uC,
                        lh,
                        uh,
                        lX,
                        uX,
                        lY,
                        uY,
                        lZ,
                        uZ,
                        dCMC,
                        dFMC2,
                        dE_Hunter,
                        Light,
                        Observer,
                        BorderlinePercent,
                        dCMC_l,
                        dCMC_c,
                        dE_94_kl,
                        dE_94_kc,
                        dE_94_kh,
                        dE_2000_kl,
                        dE_2000_kc,
                        dE_2000_kh,
                        SpectrumCorrectionMode,
                        Name,
                        TargetColorDepth,
                        MetamerismLight_1,
                        MetamerismLight_2,
                        IsDIN6175_1,
                        dDIN6175_2,
                        dDIN6175_2_paintout,
                        Sequence,
                        LimitsOrder,
                        DefaultLimit,
                        ApplySaunderson,
                        SubtractGlossStd,
                        GlossSubtractionStd,
                        SubtractGlossSample,
                        GlossSubtractionSample,
                        dE_CIELab_i,
                        dE_94_i,
                        dE_2000_i,
                        lL_i,
                        uL_i,
                        la_i,
                        ua_i,
                        lb_i,
                        ub_i,
                        lC_i,
                        uC_i,
                        lh_i,
                        uh_i,
                        lX_i,
                        uX_i,
                        lY_i,
                        uY_i,
                        lZ_i,
                        uZ_i,
                        dCMC_i,
                        dFMC2_i,
                        dE_Hunter_i,
                        dCMC_l_i,
                        dCMC_c_i,
                        dE_94_kl_i,
                        dE_94_kc_i,
                        dE_94_kh_i,
                        dE_2000_kl_i,
                        dE_2000_kc_i,
                        dE_2000_kh_i,
                        dDIN6175_2_i,
                        dDIN6175_2_paintout_i,
                        UseExplicitInnerLimits,
                        Angle};
                // Slot 1 is Sample_OID and starts as null. When ItemArray is assigned, a null
                // entry leaves that column at its default value, which for Sample_OID is DBNull.
                if ((parentSampleRowBySample_Sample_Limits != null)) {
                    // Copies whatever value sits at column position 0 of the parent row into
                    // Sample_OID. That value must convert to Guid, or the ItemArray assignment
                    // throws.
                    columnValuesArray[1] = parentSampleRowBySample_Sample_Limits[0];
                }
                // Values are written to the detached row here, so type, MaxLength and similar
                // column checks run now, before the row reaches the table. For example, a Light
                // string of 51 characters fails here against the 50-character limit.
                rowSample_LimitsRow.ItemArray = columnValuesArray;
                // Adding commits the row and checks the constraints. With a null parent,
                // Sample_OID stays DBNull and the add fails the non-null rule, so no row is added.
                this.Rows.Add(rowSample_LimitsRow);
                // The returned row is already attached, so later property writes on it change the
                // table directly and raise the row change events.
                return rowSample_LimitsRow;
            }
            
            /// <summary>
            /// Looks a row up by primary key and returns null when no row matches. This depends on
            /// the UniqueConstraint created as primary key in InitClass; without a primary key,
            /// Rows.Find throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public Sample_LimitsRow? FindBySample_Limits_OID(System.Guid Sample_Limits_OID) {
                // Find takes an array of key values in primary-key column order, and here the key
                // has one column, Sample_Limits_OID.
                return ((Sample_LimitsRow?)(this.Rows.Find(new object[] {
                            Sample_Limits_OID})));
            }
            
            /// <summary>
            /// Produces a table with the same schema but no rows. The typed column fields of the
            /// copy are then pointed at its own columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                // The base Clone calls CreateInstance, so the result is a Sample_LimitsDataTable
                // and the cast holds.
                Sample_LimitsDataTable cln = ((Sample_LimitsDataTable)(base.Clone()));
                // Binds each column field of the clone to the clone's own columns, found by name,
                // so the typed accessors of the copy never read the original table's columns.
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// DataTable calls this whenever it needs a new empty instance, for example during
            /// Clone and Copy, so copies keep this typed class.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                // A new table made here goes through the parameterless constructor. Clone still
                // calls InitVars on the result before returning it.
                return new Sample_LimitsDataTable();
            }
            
            /// <summary>
            /// Looks up every column field by name in the existing column collection, for tables
            /// whose columns already exist, such as clones. Each name must match the name used in
            /// InitClass exactly.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal void InitVars() {
                // The ! operator only silences the nullable warning. If a column with this name is
                // missing, the collection indexer returns null and the field becomes null, so a
                // later typed read of that column fails.
                this.columnSample_Limits_OID = base.Columns["Sample_Limits_OID"]!;
                // Sample_OID holds the link to the parent sample row that the long Add overload
                // fills from the parent row.
                this.columnSample_OID = base.Columns["Sample_OID"]!;
                this.columndE_CIELab = base.Columns["dE_CIELab"]!;
                this.columndE_94 = base.Columns["dE_94"]!;
                this.columndE_2000 = base.Columns["dE_2000"]!;
                this.columnlL = base.Columns["lL"]!;
                this.columnuL = base.Columns["uL"]!;
                this.columnla = base.Columns["la"]!;
                this.columnua = base.Columns["ua"]!;
                this.columnlb = base.Columns["lb"]!;
                this.columnub = base.Columns["ub"]!;
                this.columnlC = base.Columns["lC"]!;
                this.columnuC = base.Columns["uC"]!;
                this.columnlh = base.Columns["lh"]!;
                this.columnuh = base.Columns["uh"]!;
                this.columnlX = base.Columns["lX"]!;
                this.columnuX = base.Columns["uX"]!;
                this.columnlY = base.Columns["lY"]!;
                this.columnuY = base.Columns["uY"]!;
                this.columnlZ = base.Columns["lZ"]!;
                this.columnuZ = base.Columns["uZ"]!;
                this.columndCMC = base.Columns["dCMC"]!;
                this.columndFMC2 = base.Columns["dFMC2"]!;
                this.columndE_Hunter = base.Columns["dE_Hunter"]!;
                // Light is the only string column with a length limit, 50 characters, set in
                // InitClass.
                this.columnLight = base.Columns["Light"]!;
                this.columnObserver = base.Columns["Observer"]!;
                this.columnBorderlinePercent = base.Columns["BorderlinePercent"]!;
                this.columndCMC_l = base.Columns["dCMC_l"]!;
                this.columndCMC_c = base.Columns["dCMC_c"]!;
                this.columndE_94_kl = base.Columns["dE_94_kl"]!;
                this.columndE_94_kc = base.Columns["dE_94_kc"]!;
                this.columndE_94_kh = base.Columns["dE_94_kh"]!;
                this.columndE_2000_kl = base.Columns["dE_2000_kl"]!;
                this.columndE_2000_kc = base.Columns["dE_2000_kc"]!;
                this.columndE_2000_kh = base.Columns["dE_2000_kh"]!;
                this.columnSpectrumCorrectionMode = base.Columns["SpectrumCorrectionMode"]!;
                // Name, LimitsOrder, DefaultLimit and the two MetamerismLight columns are strings
                // with no length limit.
                this.columnName = base.Columns["Name"]!;
                this.columnTargetColorDepth = base.Columns["TargetColorDepth"]!;
                this.columnMetamerismLight_1 = base.Columns["MetamerismLight_1"]!;
                this.columnMetamerismLight_2 = base.Columns["MetamerismLight_2"]!;
                this.columnIsDIN6175_1 = base.Columns["IsDIN6175_1"]!;
                this.columndDIN6175_2 = base.Columns["dDIN6175_2"]!;
                this.columndDIN6175_2_paintout = base.Columns["dDIN6175_2_paintout"]!;
                this.columnSequence = base.Columns["Sequence"]!;
                this.columnLimitsOrder = base.Columns["LimitsOrder"]!;
                this.columnDefaultLimit = base.Columns["DefaultLimit"]!;
                this.columnApplySaunderson = base.Columns["ApplySaunderson"]!;
                this.columnSubtractGlossStd = base.Columns["SubtractGlossStd"]!;
                this.columnGlossSubtractionStd = base.Columns["GlossSubtractionStd"]!;
                this.columnSubtractGlossSample = base.Columns["SubtractGlossSample"]!;
                this.columnGlossSubtractionSample = base.Columns["GlossSubtractionSample"]!;
                // The columns ending in _i follow the same naming pattern as the earlier limit
                // columns and are bound the same way, one by one, by name.
                this.columndE_CIELab_i = base.Columns["dE_CIELab_i"]!;
                this.columndE_94_i = base.Columns["dE_94_i"]!;
                this.columndE_2000_i = base.Columns["dE_2000_i"]!;
                this.columnlL_i = base.Columns["lL_i"]!;
                this.columnuL_i = base.Columns["uL_i"]!;
                this.columnla_i = base.Columns["la_i"]!;
                this.columnua_i = base.Columns["ua_i"]!;
                this.columnlb_i = base.Columns["lb_i"]!;
                this.columnub_i = base.Columns["ub_i"]!;
                this.columnlC_i = base.Columns["lC_i"]!;
                this.columnuC_i = base.Columns["uC_i"]!;
                this.columnlh_i = base.Columns["lh_i"]!;
                this.columnuh_i = base.Columns["uh_i"]!;
                this.columnlX_i = base.Columns["lX_i"]!;
                this.columnuX_i = base.Columns["uX_i"]!;
                this.columnlY_i = base.Columns["lY_i"]!;
                this.columnuY_i = base.Columns["uY_i"]!;
                this.columnlZ_i = base.Columns["lZ_i"]!;
                this.columnuZ_i = base.Columns["uZ_i"]!;
                this.columndCMC_i = base.Columns["dCMC_i"]!;
                this.columndFMC2_i = base.Columns["dFMC2_i"]!;
                this.columndE_Hunter_i = base.Columns["dE_Hunter_i"]!;
                this.columndCMC_l_i = base.Columns["dCMC_l_i"]!;
                this.columndCMC_c_i = base.Columns["dCMC_c_i"]!;
                this.columndE_94_kl_i = base.Columns["dE_94_kl_i"]!;
                this.columndE_94_kc_i = base.Columns["dE_94_kc_i"]!;
                this.columndE_94_kh_i = base.Columns["dE_94_kh_i"]!;
                this.columndE_2000_kl_i = base.Columns["dE_2000_kl_i"]!;
                this.columndE_2000_kc_i = base.Columns["dE_2000_kc_i"]!;
                this.columndE_2000_kh_i = base.Columns["dE_2000_kh_i"]!;
                this.columndDIN6175_2_i = base.Columns["dDIN6175_2_i"]!;
                this.columndDIN6175_2_paintout_i = base.Columns["dDIN6175_2_paintout_i"]!;
                // UseExplicitInnerLimits is a bool column with no default value, so a row built
                // with NewSample_LimitsRow holds DBNull here until it is set.
                this.columnUseExplicitInnerLimits = base.Columns["UseExplicitInnerLimits"]!;
                // Angle is the last column at position 84, which matches the last entry of the
                // ItemArray built in the long Add overload.
                this.columnAngle = base.Columns["Angle"]!;
            }
            
            /// <summary>
            /// Creates the 85 columns, sets the primary key and sets the null, length and default
            /// rules. The order of the Columns.Add calls fixes each column's position, which the
            /// long Add overload and the parent lookup at position 1 rely on.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass() {
                // MappingType.Element makes each column serialize as an XML child element instead
                // of an attribute when the DataSet is written as XML.
                this.columnSample_Limits_OID = new global::System.Data.DataColumn("Sample_Limits_OID", typeof(System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSample_Limits_OID);
                // Sample_OID is a Guid, so any value copied into it from a parent row must convert
                // to Guid.
                this.columnSample_OID = new global::System.Data.DataColumn("Sample_OID", typeof(System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSample_OID);
                this.columndE_CIELab = new global::System.Data.DataColumn("dE_CIELab", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_CIELab);
                this.columndE_94 = new global::System.Data.DataColumn("dE_94", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_94);
                this.columndE_2000 = new global::System.Data.DataColumn("dE_2000", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_2000);
                this.columnlL = new global::System.Data.DataColumn("lL", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlL);
                this.columnuL = new global::System.Data.DataColumn("uL", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuL);
                this.columnla = new global::System.Data.DataColumn("la", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnla);
                this.columnua = new global::System.Data.DataColumn("ua", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnua);
                this.columnlb = new global::System.Data.DataColumn("lb", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlb);
                this.columnub = new global::System.Data.DataColumn("ub", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnub);
                this.columnlC = new global::System.Data.DataColumn("lC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlC);
                this.columnuC = new global::System.Data.DataColumn("uC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuC);
                this.columnlh = new global::System.Data.DataColumn("lh", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlh);
                this.columnuh = new global::System.Data.DataColumn("uh", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuh);
                this.columnlX = new global::System.Data.DataColumn("lX", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlX);
                this.columnuX = new global::System.Data.DataColumn("uX", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuX);
                this.columnlY = new global::System.Data.DataColumn("lY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlY);
                this.columnuY = new global::System.Data.DataColumn("uY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuY);
                this.columnlZ = new global::System.Data.DataColumn("lZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlZ);
                this.columnuZ = new global::System.Data.DataColumn("uZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuZ);
                this.columndCMC = new global::System.Data.DataColumn("dCMC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndCMC);
                this.columndFMC2 = new global::System.Data.DataColumn("dFMC2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndFMC2);
                this.columndE_Hunter = new global::System.Data.DataColumn("dE_Hunter", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_Hunter);
                // Light and Name are strings, but Observer, SpectrumCorrectionMode,
                // TargetColorDepth, Sequence and Angle are int columns, so assigning a value that
                // cannot convert to int throws.
                this.columnLight = new global::System.Data.DataColumn("Light", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLight);
                this.columnObserver = new global::System.Data.DataColumn("Observer", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObserver);
                this.columnBorderlinePercent = new global::System.Data.DataColumn("BorderlinePercent", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBorderlinePercent);
                this.columndCMC_l = new global::System.Data.DataColumn("dCMC_l", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndCMC_l);
                this.columndCMC_c = new global::System.Data.DataColumn("dCMC_c", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndCMC_c);
                this.columndE_94_kl = new global::System.Data.DataColumn("dE_94_kl", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_94_kl);
                this.columndE_94_kc = new global::System.Data.DataColumn("dE_94_kc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_94_kc);
                this.columndE_94_kh = new global::System.Data.DataColumn("dE_94_kh", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_94_kh);
                this.columndE_2000_kl = new global::System.Data.DataColumn("dE_2000_kl", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_2000_kl);
                this.columndE_2000_kc = new global::System.Data.DataColumn("dE_2000_kc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_2000_kc);
                this.columndE_2000_kh = new global::System.Data.DataColumn("dE_2000_kh", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_2000_kh);
                this.columnSpectrumCorrectionMode = new global::System.Data.DataColumn("SpectrumCorrectionMode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrumCorrectionMode);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnTargetColorDepth = new global::System.Data.DataColumn("TargetColorDepth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTargetColorDepth);
                this.columnMetamerismLight_1 = new global::System.Data.DataColumn("MetamerismLight_1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMetamerismLight_1);
                this.columnMetamerismLight_2 = new global::System.Data.DataColumn("MetamerismLight_2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMetamerismLight_2);
                this.columnIsDIN6175_1 = new global::System.Data.DataColumn("IsDIN6175_1", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDIN6175_1);
                this.columndDIN6175_2 = new global::System.Data.DataColumn("dDIN6175_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndDIN6175_2);
                this.columndDIN6175_2_paintout = new global::System.Data.DataColumn("dDIN6175_2_paintout", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndDIN6175_2_paintout);
                this.columnSequence = new global::System.Data.DataColumn("Sequence", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSequence);
                this.columnLimitsOrder = new global::System.Data.DataColumn("LimitsOrder", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLimitsOrder);
                this.columnDefaultLimit = new global::System.Data.DataColumn("DefaultLimit", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultLimit);
                this.columnApplySaunderson = new global::System.Data.DataColumn("ApplySaunderson", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnApplySaunderson);
                this.columnSubtractGlossStd = new global::System.Data.DataColumn("SubtractGlossStd", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubtractGlossStd);
                this.columnGlossSubtractionStd = new global::System.Data.DataColumn("GlossSubtractionStd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlossSubtractionStd);
                this.columnSubtractGlossSample = new global::System.Data.DataColumn("SubtractGlossSample", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubtractGlossSample);
                this.columnGlossSubtractionSample = new global::System.Data.DataColumn("GlossSubtractionSample", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlossSubtractionSample);
                this.columndE_CIELab_i = new global::System.Data.DataColumn("dE_CIELab_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_CIELab_i);
                this.columndE_94_i = new global::System.Data.DataColumn("dE_94_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_94_i);
                this.columndE_2000_i = new global::System.Data.DataColumn("dE_2000_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_2000_i);
                this.columnlL_i = new global::System.Data.DataColumn("lL_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlL_i);
                this.columnuL_i = new global::System.Data.DataColumn("uL_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuL_i);
                this.columnla_i = new global::System.Data.DataColumn("la_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnla_i);
                this.columnua_i = new global::System.Data.DataColumn("ua_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnua_i);
                this.columnlb_i = new global::System.Data.DataColumn("lb_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlb_i);
                this.columnub_i = new global::System.Data.DataColumn("ub_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnub_i);
                this.columnlC_i = new global::System.Data.DataColumn("lC_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlC_i);
                this.columnuC_i = new global::System.Data.DataColumn("uC_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuC_i);
                this.columnlh_i = new global::System.Data.DataColumn("lh_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlh_i);
                this.columnuh_i = new global::System.Data.DataColumn("uh_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuh_i);
                this.columnlX_i = new global::System.Data.DataColumn("lX_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlX_i);
                this.columnuX_i = new global::System.Data.DataColumn("uX_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuX_i);
                this.columnlY_i = new global::System.Data.DataColumn("lY_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlY_i);
                this.columnuY_i = new global::System.Data.DataColumn("uY_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuY_i);
                this.columnlZ_i = new global::System.Data.DataColumn("lZ_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlZ_i);
                this.columnuZ_i = new global::System.Data.DataColumn("uZ_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuZ_i);
                this.columndCMC_i = new global::System.Data.DataColumn("dCMC_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndCMC_i);
                this.columndFMC2_i = new global::System.Data.DataColumn("dFMC2_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndFMC2_i);
                this.columndE_Hunter_i = new global::System.Data.DataColumn("dE_Hunter_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_Hunter_i);
                this.columndCMC_l_i = new global::System.Data.DataColumn("dCMC_l_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndCMC_l_i);
                this.columndCMC_c_i = new global::System.Data.DataColumn("dCMC_c_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndCMC_c_i);
                this.columndE_94_kl_i = new global::System.Data.DataColumn("dE_94_kl_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_94_kl_i);
                this.columndE_94_kc_i = new global::System.Data.DataColumn("dE_94_kc_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_94_kc_i);
                this.columndE_94_kh_i = new global::System.Data.DataColumn("dE_94_kh_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_94_kh_i);
                this.columndE_2000_kl_i = new global::System.Data.DataColumn("dE_2000_kl_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_2000_kl_i);
                this.columndE_2000_kc_i = new global::System.Data.DataColumn("dE_2000_kc_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_2000_kc_i);
                this.columndE_2000_kh_i = new global::System.Data.DataColumn("dE_2000_kh_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_2000_kh_i);
                this.columndDIN6175_2_i = new global::System.Data.DataColumn("dDIN6175_2_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndDIN6175_2_i);
                this.columndDIN6175_2_paintout_i = new global::System.Data.DataColumn("dDIN6175_2_paintout_i", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndDIN6175_2_paintout_i);
                this.columnUseExplicitInnerLimits = new global::System.Data.DataColumn("UseExplicitInnerLimits", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseExplicitInnerLimits);
                this.columnAngle = new global::System.Data.DataColumn("Angle", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAngle);
                // The primary key consists only of Sample_Limits_OID, so FindBySample_Limits_OID
                // takes exactly one key value.
                global::System.Data.DataColumn[] pkColumns = new global::System.Data.DataColumn[] {
                        this.columnSample_Limits_OID};
                // Passing true makes this unique constraint the table's primary key, which
                // Rows.Find needs. After this, adding a second row with the same Sample_Limits_OID
                // throws ConstraintException.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", pkColumns, true));
                // A key that is DBNull is rejected when the row is added, and no default is set,
                // so every new row needs an explicit Guid here.
                this.columnSample_Limits_OID.AllowDBNull = false;
                // Keeps Sample_Limits_OID unique at the column level as well, so two rows can
                // never share an OID.
                this.columnSample_Limits_OID.Unique = true;
                // Every row must name a parent sample. This is why the long Add overload, given a
                // null parent, leaves a row that cannot be added.
                this.columnSample_OID.AllowDBNull = false;
                // Longer strings are rejected when they are assigned, not cut short.
                this.columnLight.MaxLength = 50;
                // The four gloss-related defaults take effect only for rows built with
                // NewSample_LimitsRow. The long Add overload passes explicit values for all of
                // them, which replace the defaults.
                this.columnApplySaunderson.DefaultValue = ((object)(false));
                this.columnSubtractGlossStd.DefaultValue = ((object)(false));
                // Both gloss subtraction amounts default to 4.0 as a double. For example, a new
                // row that only sets its two OIDs is stored with GlossSubtractionStd and
                // GlossSubtractionSample both at 4 and with both subtract flags false.
                this.columnGlossSubtractionStd.DefaultValue = ((object)(4D));
                this.columnSubtractGlossSample.DefaultValue = ((object)(false));
                this.columnGlossSubtractionSample.DefaultValue = ((object)(4D));
            }
            
            /// <summary>
            /// Returns a detached row that holds the column defaults and DBNull elsewhere. Set
            /// Sample_Limits_OID and Sample_OID, then pass the row to AddSample_LimitsRow, or it
            /// never enters the table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public Sample_LimitsRow NewSample_LimitsRow() {
                // The cast is valid for the same reason as in the long Add overload, because
                // NewRow always goes through NewRowFromBuilder.
                return ((Sample_LimitsRow)(this.NewRow()));
            }
            
            /// <summary>
            /// DataTable calls this for every row it creates, including rows loaded by Load, Merge
            /// or ReadXml. This single override is what lets all casts to Sample_LimitsRow in this
            /// table succeed.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                // The builder ties the new row to this table, so a row made here can be added only
                // to this table.
                return new Sample_LimitsRow(builder);
            }
            
            /// <summary>
            /// Reports the typed row class to the base DataTable, so arrays of rows that it builds,
            /// such as the results of Select, are created as this row type.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Type GetRowType() {
                // Must name the same class that NewRowFromBuilder creates, or array creation and
                // the typed casts no longer agree.
                return typeof(Sample_LimitsRow);
            }
            
            /// <summary>
            /// Runs after a row change has been applied and forwards it to typed subscribers.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                // The base call comes first, so the untyped RowChanged subscribers always run
                // before the typed ones.
                base.OnRowChanged(e);
                // With no subscribers the event is null, and the check skips building the event
                // arguments.
                if ((this.Sample_LimitsRowChanged != null)) {
                    // e.Action tells handlers what happened, for example Add, Change, Commit or
                    // Rollback, and the row is cast because every row in this table has the typed
                    // class.
                    this.Sample_LimitsRowChanged(this, new Sample_LimitsRowChangeEvent(((Sample_LimitsRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Runs before a change is applied. An exception thrown from a handler propagates out
            /// of the call that made the change, such as Rows.Add, so that change does not happen.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                // Base RowChanging subscribers run first, so an exception there means the typed
                // event is never raised.
                base.OnRowChanging(e);
                // The same null check as in OnRowChanged lets the typed event go out only when at
                // least one handler is attached.
                if ((this.Sample_LimitsRowChanging != null)) {
                    this.Sample_LimitsRowChanging(this, new Sample_LimitsRowChangeEvent(((Sample_LimitsRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Runs after Delete has marked the row. The row stays in Rows with the Deleted state
            /// until AcceptChanges removes it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                // Untyped RowDeleted subscribers are notified before the typed
                // Sample_LimitsRowDeleted event.
                base.OnRowDeleted(e);
                // Reading the current values of a deleted row throws
                // DeletedRowInaccessibleException. Handlers that need the values must read them
                // through DataRowVersion.Original.
                if ((this.Sample_LimitsRowDeleted != null)) {
                    this.Sample_LimitsRowDeleted(this, new Sample_LimitsRowChangeEvent(((Sample_LimitsRow)(e.Row)), e.Action));
                }
            }
        }
    }
}
