// Typed tables of BlobQCJobDS, generated from BlobQCJobDS.xsd with Mono's `xsd /dataset` and kept
// to the nested table, row and event types (the data set members are in BlobQCJobDS.cs, and the
// BlobRow members written there are left out here); tables derive from TypedTableBase<TRow>.
namespace Selratia.Domain.DbEntities.JobAggregate.QcJobBlob
{
    public partial class BlobQCJobDS
    {
        /// <summary>
        /// Signature shared by BlobDataTable's four row events. The sender is the table, and the
        /// argument carries the affected BlobRow with the DataRowAction that caused the event.
        /// </summary>
        public delegate void BlobRowChangeEventHandler(object sender, BlobRowChangeEvent e);
        
        /// <summary>
        /// Same shape for TabAttributesDataTable; the argument carries a TabAttributesRow and its
        /// DataRowAction.
        /// </summary>
        public delegate void TabAttributesRowChangeEventHandler(object sender, TabAttributesRowChangeEvent e);
        
        /// <summary>
        /// Same shape for VisibilityDataTable; the argument carries a VisibilityRow and its
        /// DataRowAction.
        /// </summary>
        public delegate void VisibilityRowChangeEventHandler(object sender, VisibilityRowChangeEvent e);
        
        /// <summary>
        /// Same shape for AttributePrecisionDataTable; the argument carries an
        /// AttributePrecisionRow and its DataRowAction.
        /// </summary>
        public delegate void AttributePrecisionRowChangeEventHandler(object sender, AttributePrecisionRowChangeEvent e);
        
        /// <summary>
        /// Same shape for StatisticsTabAttributesDataTable; the argument carries a
        /// StatisticsTabAttributesRow and its DataRowAction.
        /// </summary>
        public delegate void StatisticsTabAttributesRowChangeEventHandler(object sender, StatisticsTabAttributesRowChangeEvent e);
        
        /// <summary>
        /// Same shape for StatisticsAttributePrecisionDataTable; the argument carries a
        /// StatisticsAttributePrecisionRow and its DataRowAction.
        /// </summary>
        public delegate void StatisticsAttributePrecisionRowChangeEventHandler(object sender, StatisticsAttributePrecisionRowChangeEvent e);
        
        [System.Serializable()]
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class BlobDataTable : System.Data.TypedTableBase<BlobRow> {
            
            /// <summary>
            /// The 35 column fields are declared in the same order that InitClass adds the columns
            /// and AddBlobRow fills them. InitClass creates them for a new table, while
            /// deserialization and Clone rebind them by name through InitVars. Precision is column
            /// 0 and holds an int.
            /// </summary>
            private System.Data.DataColumn columnPrecision;
            
            /// <summary>
            /// Column 1: TabNames, a string.
            /// </summary>
            private System.Data.DataColumn columnTabNames;
            
            /// <summary>
            /// Column 2: PrecisionOfThickness, an int.
            /// </summary>
            private System.Data.DataColumn columnPrecisionOfThickness;
            
            /// <summary>
            /// Column 3: ShowPassedOnPrintout, a bool.
            /// </summary>
            private System.Data.DataColumn columnShowPassedOnPrintout;
            
            /// <summary>
            /// Column 4: TargetColorDepth, an int.
            /// </summary>
            private System.Data.DataColumn columnTargetColorDepth;
            
            /// <summary>
            /// Column 5: dCMC_l, the first of eight consecutive double columns, which run from
            /// position 5 to 12.
            /// </summary>
            private System.Data.DataColumn columndCMC_l;
            
            /// <summary>
            /// Column 6: dCMC_c, a double.
            /// </summary>
            private System.Data.DataColumn columndCMC_c;
            
            /// <summary>
            /// Column 7: dE_94_kl, a double.
            /// </summary>
            private System.Data.DataColumn columndE_94_kl;
            
            /// <summary>
            /// Column 8: dE_94_kc, a double.
            /// </summary>
            private System.Data.DataColumn columndE_94_kc;
            
            /// <summary>
            /// Column 9: dE_94_kh, a double.
            /// </summary>
            private System.Data.DataColumn columndE_94_kh;
            
            /// <summary>
            /// Column 10: dE_2000_kl, a double.
            /// </summary>
            private System.Data.DataColumn columndE_2000_kl;
            
            /// <summary>
            /// Column 11: dE_2000_kc, a double.
            /// </summary>
            private System.Data.DataColumn columndE_2000_kc;
            
            /// <summary>
            /// Column 12: dE_2000_kh, the last of the double columns.
            /// </summary>
            private System.Data.DataColumn columndE_2000_kh;
            
            /// <summary>
            /// Column 13: DefinedWavelength, an int.
            /// </summary>
            private System.Data.DataColumn columnDefinedWavelength;
            
            /// <summary>
            /// Column 14: MetamerismIlluminant1, a string, which starts a run of seven string
            /// columns through position 20.
            /// </summary>
            private System.Data.DataColumn columnMetamerismIlluminant1;
            
            /// <summary>
            /// Column 15: MetamerismIlluminant2, a string.
            /// </summary>
            private System.Data.DataColumn columnMetamerismIlluminant2;
            
            /// <summary>
            /// Column 16: TrendAttributes, a string.
            /// </summary>
            private System.Data.DataColumn columnTrendAttributes;
            
            /// <summary>
            /// Column 17: ColorInconstancyIlluminant1, a string.
            /// </summary>
            private System.Data.DataColumn columnColorInconstancyIlluminant1;
            
            /// <summary>
            /// Column 18: ColorInconstancyIlluminant2, a string.
            /// </summary>
            private System.Data.DataColumn columnColorInconstancyIlluminant2;
            
            /// <summary>
            /// Column 19: SavePathTemplate, a string.
            /// </summary>
            private System.Data.DataColumn columnSavePathTemplate;
            
            /// <summary>
            /// Column 20: QCControlDockLayout, a string.
            /// </summary>
            private System.Data.DataColumn columnQCControlDockLayout;
            
            /// <summary>
            /// Column 21: SmartmatchDeltaType, an int.
            /// </summary>
            private System.Data.DataColumn columnSmartmatchDeltaType;
            
            /// <summary>
            /// Column 22: SummaryShowLastSample, a bool.
            /// </summary>
            private System.Data.DataColumn columnSummaryShowLastSample;
            
            /// <summary>
            /// Column 23: SummaryShowTrendchart, a bool.
            /// </summary>
            private System.Data.DataColumn columnSummaryShowTrendchart;
            
            /// <summary>
            /// Column 24: SpectrumData, a string.
            /// </summary>
            private System.Data.DataColumn columnSpectrumData;
            
            /// <summary>
            /// Column 25: SortOrder, a string.
            /// </summary>
            private System.Data.DataColumn columnSortOrder;
            
            /// <summary>
            /// Column 26: MergeLimits, a bool.
            /// </summary>
            private System.Data.DataColumn columnMergeLimits;
            
            /// <summary>
            /// Column 27: AttributeSortOrder, a string.
            /// </summary>
            private System.Data.DataColumn columnAttributeSortOrder;
            
            /// <summary>
            /// Column 28: GroupByLimit, a bool.
            /// </summary>
            private System.Data.DataColumn columnGroupByLimit;
            
            /// <summary>
            /// Column 29: FilterStandardStatus, a string.
            /// </summary>
            private System.Data.DataColumn columnFilterStandardStatus;
            
            /// <summary>
            /// Column 30: StatusRelativeMode, a bool, which starts the five trailing bool columns
            /// through position 34.
            /// </summary>
            private System.Data.DataColumn columnStatusRelativeMode;
            
            /// <summary>
            /// Column 31: DensityLambdaMaxRelativeMode, a bool.
            /// </summary>
            private System.Data.DataColumn columnDensityLambdaMaxRelativeMode;
            
            /// <summary>
            /// Column 32: DensityDinRelativeMode, a bool.
            /// </summary>
            private System.Data.DataColumn columnDensityDinRelativeMode;
            
            /// <summary>
            /// Column 33: DensityIsoERelativeMode, a bool.
            /// </summary>
            private System.Data.DataColumn columnDensityIsoERelativeMode;
            
            /// <summary>
            /// Column 34: DensityIsoTRelativeMode, the last column, so a full ItemArray has 35
            /// elements.
            /// </summary>
            private System.Data.DataColumn columnDensityIsoTRelativeMode;
            
            /// <summary>
            /// Builds a new empty table. It sets the name Blob, then InitClass creates and adds all
            /// 35 columns and fills the cached fields in the same pass.
            /// </summary>
            public BlobDataTable() {
                this.TableName = "Blob";
                this.InitClass();
            }
            
            /// <summary>
            /// On deserialization the base constructor restores the columns and rows from info, so
            /// only InitVars runs to rebind the fields. Calling InitClass here would add columns
            /// whose names already exist, which the column collection rejects.
            /// </summary>
            protected BlobDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Copies only table-level settings from table, not its columns or rows. It calls
            /// neither InitClass nor InitVars, so the column fields stay null until InitVars is
            /// called. table must belong to a data set, because its settings are compared with
            /// table.DataSet's.
            /// </summary>
            internal BlobDataTable(System.Data.DataTable table) {
                this.TableName = table.TableName;
                // CaseSensitive, Locale and Namespace are copied only when the source table
                // overrides its data set's value. Copying an inherited value would pin it here
                // instead of letting it follow the data set.
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared by their culture names through ToString, so two different
                // CultureInfo objects for the same culture count as equal and nothing is copied.
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                // Prefix, MinimumCapacity and DisplayExpression are copied unconditionally,
                // whatever the data set holds.
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
                this.DisplayExpression = table.DisplayExpression;
            }
            
            /// <summary>
            /// Browsable(false) hides Count from designer property grids. The value counts every
            /// entry in Rows, including rows marked Deleted that have not yet been accepted.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// Returns the cached column, so callers can test IsNull, build expressions or index
            /// cells without a name lookup. BlobRow's accessors reach every cell through these
            /// properties.
            /// </summary>
            public System.Data.DataColumn PrecisionColumn {
                get {
                    return this.columnPrecision;
                }
            }
            
            /// <summary>
            /// Returns null on a table made by the copying constructor until InitVars has run.
            /// </summary>
            public System.Data.DataColumn TabNamesColumn {
                get {
                    return this.columnTabNames;
                }
            }
            
            public System.Data.DataColumn PrecisionOfThicknessColumn {
                get {
                    return this.columnPrecisionOfThickness;
                }
            }
            
            public System.Data.DataColumn ShowPassedOnPrintoutColumn {
                get {
                    return this.columnShowPassedOnPrintout;
                }
            }
            
            /// <summary>
            /// Like every column property here, this returns the field as it was last bound, so
            /// after Clone it refers to the clone's own column.
            /// </summary>
            public System.Data.DataColumn TargetColorDepthColumn {
                get {
                    return this.columnTargetColorDepth;
                }
            }
            
            public System.Data.DataColumn dCMC_lColumn {
                get {
                    return this.columndCMC_l;
                }
            }
            
            public System.Data.DataColumn dCMC_cColumn {
                get {
                    return this.columndCMC_c;
                }
            }
            
            public System.Data.DataColumn dE_94_klColumn {
                get {
                    return this.columndE_94_kl;
                }
            }
            
            public System.Data.DataColumn dE_94_kcColumn {
                get {
                    return this.columndE_94_kc;
                }
            }
            
            public System.Data.DataColumn dE_94_khColumn {
                get {
                    return this.columndE_94_kh;
                }
            }
            
            /// <summary>
            /// The three dE_2000 columns sit at positions 10 to 12, directly after the three dE_94
            /// columns at 7 to 9.
            /// </summary>
            public System.Data.DataColumn dE_2000_klColumn {
                get {
                    return this.columndE_2000_kl;
                }
            }
            
            public System.Data.DataColumn dE_2000_kcColumn {
                get {
                    return this.columndE_2000_kc;
                }
            }
            
            public System.Data.DataColumn dE_2000_khColumn {
                get {
                    return this.columndE_2000_kh;
                }
            }
            
            public System.Data.DataColumn DefinedWavelengthColumn {
                get {
                    return this.columnDefinedWavelength;
                }
            }
            
            public System.Data.DataColumn MetamerismIlluminant1Column {
                get {
                    return this.columnMetamerismIlluminant1;
                }
            }
            
            public System.Data.DataColumn MetamerismIlluminant2Column {
                get {
                    return this.columnMetamerismIlluminant2;
                }
            }
            
            public System.Data.DataColumn TrendAttributesColumn {
                get {
                    return this.columnTrendAttributes;
                }
            }
            
            public System.Data.DataColumn ColorInconstancyIlluminant1Column {
                get {
                    return this.columnColorInconstancyIlluminant1;
                }
            }
            
            public System.Data.DataColumn ColorInconstancyIlluminant2Column {
                get {
                    return this.columnColorInconstancyIlluminant2;
                }
            }
            
            public System.Data.DataColumn SavePathTemplateColumn {
                get {
                    return this.columnSavePathTemplate;
                }
            }
            
            public System.Data.DataColumn QCControlDockLayoutColumn {
                get {
                    return this.columnQCControlDockLayout;
                }
            }
            
            /// <summary>
            /// SmartmatchDeltaType is int-typed, so a value stored through it must be an int or
            /// convertible to one.
            /// </summary>
            public System.Data.DataColumn SmartmatchDeltaTypeColumn {
                get {
                    return this.columnSmartmatchDeltaType;
                }
            }
            
            public System.Data.DataColumn SummaryShowLastSampleColumn {
                get {
                    return this.columnSummaryShowLastSample;
                }
            }
            
            public System.Data.DataColumn SummaryShowTrendchartColumn {
                get {
                    return this.columnSummaryShowTrendchart;
                }
            }
            
            public System.Data.DataColumn SpectrumDataColumn {
                get {
                    return this.columnSpectrumData;
                }
            }
            
            public System.Data.DataColumn SortOrderColumn {
                get {
                    return this.columnSortOrder;
                }
            }
            
            public System.Data.DataColumn MergeLimitsColumn {
                get {
                    return this.columnMergeLimits;
                }
            }
            
            public System.Data.DataColumn AttributeSortOrderColumn {
                get {
                    return this.columnAttributeSortOrder;
                }
            }
            
            public System.Data.DataColumn GroupByLimitColumn {
                get {
                    return this.columnGroupByLimit;
                }
            }
            
            public System.Data.DataColumn FilterStandardStatusColumn {
                get {
                    return this.columnFilterStandardStatus;
                }
            }
            
            /// <summary>
            /// The five RelativeMode columns from here on are the last five positions, 30 to 34.
            /// </summary>
            public System.Data.DataColumn StatusRelativeModeColumn {
                get {
                    return this.columnStatusRelativeMode;
                }
            }
            
            public System.Data.DataColumn DensityLambdaMaxRelativeModeColumn {
                get {
                    return this.columnDensityLambdaMaxRelativeMode;
                }
            }
            
            public System.Data.DataColumn DensityDinRelativeModeColumn {
                get {
                    return this.columnDensityDinRelativeMode;
                }
            }
            
            public System.Data.DataColumn DensityIsoERelativeModeColumn {
                get {
                    return this.columnDensityIsoERelativeMode;
                }
            }
            
            public System.Data.DataColumn DensityIsoTRelativeModeColumn {
                get {
                    return this.columnDensityIsoTRelativeMode;
                }
            }
            
            /// <summary>
            /// Gives positional access to Rows with a cast to BlobRow. An index outside 0 to Count
            /// - 1 throws from the row collection, and rows marked Deleted are still returned.
            /// </summary>
            public BlobRow this[int index] {
                get {
                    return ((BlobRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// Raised after base.OnRowChanged with the row and its action, for example Add when
            /// AddBlobRow inserts a row.
            /// </summary>
            public event BlobRowChangeEventHandler BlobRowChanged;
            
            /// <summary>
            /// Raised from OnRowChanging before a change is applied, with the same row and action
            /// as the matching Changed event.
            /// </summary>
            public event BlobRowChangeEventHandler BlobRowChanging;
            
            /// <summary>
            /// Raised after a row is deleted, including through RemoveBlobRow.
            /// </summary>
            public event BlobRowChangeEventHandler BlobRowDeleted;
            
            /// <summary>
            /// Raised before a deletion, while the row's current values can still be read.
            /// </summary>
            public event BlobRowChangeEventHandler BlobRowDeleting;
            
            /// <summary>
            /// Appends a row built with NewBlobRow. Rows.Add rejects a row that already belongs to
            /// this table or to another table.
            /// </summary>
            public void AddBlobRow(BlobRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Builds, fills and appends a row in one step. Every parameter is non-nullable, so
            /// each of the 35 cells gets a value. To leave cells empty, use NewBlobRow, which
            /// starts with every cell empty, set only the wanted properties and pass the row to
            /// AddBlobRow(row).
            /// </summary>
            public BlobRow AddBlobRow(
                        int Precision, 
                        string TabNames, 
                        int PrecisionOfThickness, 
                        bool ShowPassedOnPrintout, 
                        int TargetColorDepth, 
                        double dCMC_l, 
                        double dCMC_c, 
                        double dE_94_kl, 
                        double dE_94_kc, 
                        double dE_94_kh, 
                        double dE_2000_kl, 
                        double dE_2000_kc, 
                        double dE_2000_kh, 
                        int DefinedWavelength, 
                        string MetamerismIlluminant1, 
                        string MetamerismIlluminant2, 
                        string TrendAttributes, 
                        string ColorInconstancyIlluminant1, 
                        string ColorInconstancyIlluminant2, 
                        string SavePathTemplate, 
                        string QCControlDockLayout, 
                        int SmartmatchDeltaType, 
                        bool SummaryShowLastSample, 
                        bool SummaryShowTrendchart, 
                        string SpectrumData, 
                        string SortOrder, 
                        bool MergeLimits, 
                        string AttributeSortOrder, 
                        bool GroupByLimit, 
                        string FilterStandardStatus, 
                        bool StatusRelativeMode, 
                        bool DensityLambdaMaxRelativeMode, 
                        bool DensityDinRelativeMode, 
                        bool DensityIsoERelativeMode, 
                        bool DensityIsoTRelativeMode) {
                // NewRow goes through NewRowFromBuilder, so this cast always holds. The row is
                // still detached at this point.
                BlobRow rowBlobRow = ((BlobRow)(this.NewRow()));
                // ItemArray is positional: element n goes to column n in InitClass order. For
                // example, dCMC_l, the sixth parameter, lands in column 5. Adding a column means
                // changing InitClass, InitVars, this array and the parameter list together, or
                // later values shift into the wrong columns or fail the column type.
                rowBlobRow.ItemArray = new object[] {
                        Precision,
                        TabNames,
                        PrecisionOfThickness,
                        ShowPassedOnPrintout,
                        TargetColorDepth,
                        dCMC_l,
                        dCMC_c,
                        dE_94_kl,
                        dE_94_kc,
                        dE_94_kh,
                        dE_2000_kl,
                        dE_2000_kc,
                        dE_2000_kh,
                        DefinedWavelength,
                        MetamerismIlluminant1,
                        MetamerismIlluminant2,
                        TrendAttributes,
                        ColorInconstancyIlluminant1,
                        ColorInconstancyIlluminant2,
                        SavePathTemplate,
                        QCControlDockLayout,
                        SmartmatchDeltaType,
                        SummaryShowLastSample,
                        SummaryShowTrendchart,
                        SpectrumData,
                        SortOrder,
                        MergeLimits,
                        AttributeSortOrder,
                        GroupByLimit,
                        FilterStandardStatus,
                        StatusRelativeMode,
                        DensityLambdaMaxRelativeMode,
                        DensityDinRelativeMode,
                        DensityIsoERelativeMode,
                        DensityIsoTRelativeMode};
                // Adding attaches the row and raises BlobRowChanging and then BlobRowChanged with
                // action Add.
                this.Rows.Add(rowBlobRow);
                return rowBlobRow;
            }
            
            /// <summary>
            /// base.Clone copies the schema into a new instance from CreateInstance but no rows.
            /// InitVars then rebinds the fields, so the clone's accessors use the clone's columns
            /// and not this table's.
            /// </summary>
            public override System.Data.DataTable Clone() {
                BlobDataTable cln = ((BlobDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Lets the base class create a BlobDataTable instead of a plain DataTable when it
            /// clones or copies.
            /// </summary>
            protected override System.Data.DataTable CreateInstance() {
                return new BlobDataTable();
            }
            
            /// <summary>
            /// Rebinds each field by looking up its column by name. A name missing from Columns
            /// leaves the field null instead of throwing, so a column renamed in InitClass must be
            /// renamed here too.
            /// </summary>
            internal void InitVars() {
                this.columnPrecision = this.Columns["Precision"];
                this.columnTabNames = this.Columns["TabNames"];
                this.columnPrecisionOfThickness = this.Columns["PrecisionOfThickness"];
                this.columnShowPassedOnPrintout = this.Columns["ShowPassedOnPrintout"];
                this.columnTargetColorDepth = this.Columns["TargetColorDepth"];
                this.columndCMC_l = this.Columns["dCMC_l"];
                this.columndCMC_c = this.Columns["dCMC_c"];
                this.columndE_94_kl = this.Columns["dE_94_kl"];
                this.columndE_94_kc = this.Columns["dE_94_kc"];
                this.columndE_94_kh = this.Columns["dE_94_kh"];
                this.columndE_2000_kl = this.Columns["dE_2000_kl"];
                this.columndE_2000_kc = this.Columns["dE_2000_kc"];
                this.columndE_2000_kh = this.Columns["dE_2000_kh"];
                this.columnDefinedWavelength = this.Columns["DefinedWavelength"];
                this.columnMetamerismIlluminant1 = this.Columns["MetamerismIlluminant1"];
                this.columnMetamerismIlluminant2 = this.Columns["MetamerismIlluminant2"];
                this.columnTrendAttributes = this.Columns["TrendAttributes"];
                this.columnColorInconstancyIlluminant1 = this.Columns["ColorInconstancyIlluminant1"];
                this.columnColorInconstancyIlluminant2 = this.Columns["ColorInconstancyIlluminant2"];
                this.columnSavePathTemplate = this.Columns["SavePathTemplate"];
                this.columnQCControlDockLayout = this.Columns["QCControlDockLayout"];
                this.columnSmartmatchDeltaType = this.Columns["SmartmatchDeltaType"];
                this.columnSummaryShowLastSample = this.Columns["SummaryShowLastSample"];
                this.columnSummaryShowTrendchart = this.Columns["SummaryShowTrendchart"];
                this.columnSpectrumData = this.Columns["SpectrumData"];
                this.columnSortOrder = this.Columns["SortOrder"];
                this.columnMergeLimits = this.Columns["MergeLimits"];
                this.columnAttributeSortOrder = this.Columns["AttributeSortOrder"];
                this.columnGroupByLimit = this.Columns["GroupByLimit"];
                this.columnFilterStandardStatus = this.Columns["FilterStandardStatus"];
                this.columnStatusRelativeMode = this.Columns["StatusRelativeMode"];
                this.columnDensityLambdaMaxRelativeMode = this.Columns["DensityLambdaMaxRelativeMode"];
                this.columnDensityDinRelativeMode = this.Columns["DensityDinRelativeMode"];
                this.columnDensityIsoERelativeMode = this.Columns["DensityIsoERelativeMode"];
                this.columnDensityIsoTRelativeMode = this.Columns["DensityIsoTRelativeMode"];
            }
            
            /// <summary>
            /// Creates the 35 columns in their fixed order, each with MappingType.Element so it is
            /// written as a child element in XML. No column sets a default value, so new rows start
            /// with every cell empty. No key or constraint is declared, so duplicate rows are
            /// accepted.
            /// </summary>
            private void InitClass() {
                // Column 0. The order of these Add calls defines the positions that AddBlobRow
                // relies on.
                this.columnPrecision = new System.Data.DataColumn("Precision", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnPrecision);
                this.columnTabNames = new System.Data.DataColumn("TabNames", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnTabNames);
                this.columnPrecisionOfThickness = new System.Data.DataColumn("PrecisionOfThickness", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnPrecisionOfThickness);
                this.columnShowPassedOnPrintout = new System.Data.DataColumn("ShowPassedOnPrintout", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnShowPassedOnPrintout);
                this.columnTargetColorDepth = new System.Data.DataColumn("TargetColorDepth", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnTargetColorDepth);
                // Columns 5 to 12 are all typed double, so assigning a string to one of them goes
                // through the column's type conversion.
                this.columndCMC_l = new System.Data.DataColumn("dCMC_l", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columndCMC_l);
                this.columndCMC_c = new System.Data.DataColumn("dCMC_c", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columndCMC_c);
                this.columndE_94_kl = new System.Data.DataColumn("dE_94_kl", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columndE_94_kl);
                this.columndE_94_kc = new System.Data.DataColumn("dE_94_kc", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columndE_94_kc);
                this.columndE_94_kh = new System.Data.DataColumn("dE_94_kh", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columndE_94_kh);
                this.columndE_2000_kl = new System.Data.DataColumn("dE_2000_kl", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columndE_2000_kl);
                this.columndE_2000_kc = new System.Data.DataColumn("dE_2000_kc", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columndE_2000_kc);
                this.columndE_2000_kh = new System.Data.DataColumn("dE_2000_kh", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columndE_2000_kh);
                this.columnDefinedWavelength = new System.Data.DataColumn("DefinedWavelength", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnDefinedWavelength);
                this.columnMetamerismIlluminant1 = new System.Data.DataColumn("MetamerismIlluminant1", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnMetamerismIlluminant1);
                this.columnMetamerismIlluminant2 = new System.Data.DataColumn("MetamerismIlluminant2", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnMetamerismIlluminant2);
                this.columnTrendAttributes = new System.Data.DataColumn("TrendAttributes", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnTrendAttributes);
                this.columnColorInconstancyIlluminant1 = new System.Data.DataColumn("ColorInconstancyIlluminant1", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnColorInconstancyIlluminant1);
                this.columnColorInconstancyIlluminant2 = new System.Data.DataColumn("ColorInconstancyIlluminant2", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnColorInconstancyIlluminant2);
                this.columnSavePathTemplate = new System.Data.DataColumn("SavePathTemplate", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnSavePathTemplate);
                this.columnQCControlDockLayout = new System.Data.DataColumn("QCControlDockLayout", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnQCControlDockLayout);
                this.columnSmartmatchDeltaType = new System.Data.DataColumn("SmartmatchDeltaType", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnSmartmatchDeltaType);
                this.columnSummaryShowLastSample = new System.Data.DataColumn("SummaryShowLastSample", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnSummaryShowLastSample);
                this.columnSummaryShowTrendchart = new System.Data.DataColumn("SummaryShowTrendchart", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnSummaryShowTrendchart);
                this.columnSpectrumData = new System.Data.DataColumn("SpectrumData", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnSpectrumData);
                this.columnSortOrder = new System.Data.DataColumn("SortOrder", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnSortOrder);
                this.columnMergeLimits = new System.Data.DataColumn("MergeLimits", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnMergeLimits);
                this.columnAttributeSortOrder = new System.Data.DataColumn("AttributeSortOrder", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnAttributeSortOrder);
                this.columnGroupByLimit = new System.Data.DataColumn("GroupByLimit", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnGroupByLimit);
                this.columnFilterStandardStatus = new System.Data.DataColumn("FilterStandardStatus", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnFilterStandardStatus);
                this.columnStatusRelativeMode = new System.Data.DataColumn("StatusRelativeMode", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnStatusRelativeMode);
                this.columnDensityLambdaMaxRelativeMode = new System.Data.DataColumn("DensityLambdaMaxRelativeMode", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnDensityLambdaMaxRelativeMode);
                this.columnDensityDinRelativeMode = new System.Data.DataColumn("DensityDinRelativeMode", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnDensityDinRelativeMode);
                this.columnDensityIsoERelativeMode = new System.Data.DataColumn("DensityIsoERelativeMode", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnDensityIsoERelativeMode);
                this.columnDensityIsoTRelativeMode = new System.Data.DataColumn("DensityIsoTRelativeMode", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnDensityIsoTRelativeMode);
            }
            
            /// <summary>
            /// Returns a detached row with every cell empty. The row joins the table only when it
            /// is passed to AddBlobRow(row).
            /// </summary>
            public BlobRow NewBlobRow() {
                return ((BlobRow)(this.NewRow()));
            }
            
            /// <summary>
            /// DataTable calls this whenever it creates a row. That makes every row of this table a
            /// BlobRow and lets casts such as the indexer's succeed.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new BlobRow(builder);
            }
            
            /// <summary>
            /// Reports BlobRow as the row type, which the base class uses when it builds typed row
            /// arrays.
            /// </summary>
            protected override System.Type GetRowType() {
                return typeof(BlobRow);
            }
            
            /// <summary>
            /// Calls base first, so handlers on the general RowChanged event run before
            /// BlobRowChanged. The typed event is raised only when it has subscribers, so no event
            /// object is created otherwise.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.BlobRowChanged != null)) {
                    this.BlobRowChanged(this, new BlobRowChangeEvent(((BlobRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Same ordering as OnRowChanged: the general RowChanging handlers run first, then
            /// BlobRowChanging if anyone subscribed.
            /// </summary>
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.BlobRowChanging != null)) {
                    this.BlobRowChanging(this, new BlobRowChangeEvent(((BlobRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards to BlobRowDeleted after the base event. The row passed on is already
            /// deleted, so its current values may no longer be readable.
            /// </summary>
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.BlobRowDeleted != null)) {
                    this.BlobRowDeleted(this, new BlobRowChangeEvent(((BlobRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards to BlobRowDeleting after the base event, while the row still holds its
            /// current values.
            /// </summary>
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.BlobRowDeleting != null)) {
                    this.BlobRowDeleting(this, new BlobRowChangeEvent(((BlobRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Rows.Remove deletes the row and takes it out of the collection at once, rather than
            /// leaving it marked Deleted as Delete does. It raises BlobRowDeleting and
            /// BlobRowDeleted.
            /// </summary>
            public void RemoveBlobRow(BlobRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class BlobRow : System.Data.DataRow {
            /// <summary>
            /// The getter reads the cell through tableBlob's column and casts it. The column is
            /// typed string, so the only value that can fail the cast is DBNull, which is rethrown
            /// as StrongTypingException. Test IsMetamerismIlluminant1Null before reading a cell
            /// that may be empty.
            /// </summary>
            public string MetamerismIlluminant1 {
                get {
                    try {
                        return ((string)(this[this.tableBlob.MetamerismIlluminant1Column]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'MetamerismIlluminant1' in table 'Blob' is DBNull.", e);
                    }
                }
                // On an attached row, assigning raises BlobRowChanging and BlobRowChanged with
                // action Change through the table's overrides.
                set {
                    this[this.tableBlob.MetamerismIlluminant1Column] = value;
                }
            }
            
            /// <summary>
            /// Throws StrongTypingException on an empty cell, which includes every row made by
            /// NewBlobRow until a value is assigned.
            /// </summary>
            public string MetamerismIlluminant2 {
                get {
                    try {
                        return ((string)(this[this.tableBlob.MetamerismIlluminant2Column]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'MetamerismIlluminant2' in table 'Blob' is DBNull.", e);
                    }
                }
                // The string column accepts any string here.
                set {
                    this[this.tableBlob.MetamerismIlluminant2Column] = value;
                }
            }
            
            /// <summary>
            /// Same pattern for column 16: an empty cell throws instead of returning null, so use
            /// IsTrendAttributesNull when the cell may be unset.
            /// </summary>
            public string TrendAttributes {
                get {
                    try {
                        return ((string)(this[this.tableBlob.TrendAttributesColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'TrendAttributes' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.TrendAttributesColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 17. An empty cell surfaces as StrongTypingException, with the
            /// InvalidCastException kept as the inner exception.
            /// </summary>
            public string ColorInconstancyIlluminant1 {
                get {
                    try {
                        return ((string)(this[this.tableBlob.ColorInconstancyIlluminant1Column]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ColorInconstancyIlluminant1' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.ColorInconstancyIlluminant1Column] = value;
                }
            }
            
            /// <summary>
            /// Reads column 18 with the same null rule as the other string accessors.
            /// </summary>
            public string ColorInconstancyIlluminant2 {
                get {
                    try {
                        return ((string)(this[this.tableBlob.ColorInconstancyIlluminant2Column]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ColorInconstancyIlluminant2' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.ColorInconstancyIlluminant2Column] = value;
                }
            }
            
            /// <summary>
            /// Reads column 19. Call IsSavePathTemplateNull first, since a fresh row leaves this
            /// cell empty.
            /// </summary>
            public string SavePathTemplate {
                get {
                    try {
                        return ((string)(this[this.tableBlob.SavePathTemplateColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'SavePathTemplate' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.SavePathTemplateColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 20. An empty cell throws rather than yielding null.
            /// </summary>
            public string QCControlDockLayout {
                get {
                    try {
                        return ((string)(this[this.tableBlob.QCControlDockLayoutColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'QCControlDockLayout' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.QCControlDockLayoutColumn] = value;
                }
            }
            
            /// <summary>
            /// The int column holds only ints or DBNull, so the unboxing cast fails only on an
            /// empty cell.
            /// </summary>
            public int SmartmatchDeltaType {
                get {
                    try {
                        return ((int)(this[this.tableBlob.SmartmatchDeltaTypeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'SmartmatchDeltaType' in table 'Blob' is DBNull.", e);
                    }
                }
                // Stores the int boxed into the row. The column's int type keeps non-convertible
                // values out.
                set {
                    this[this.tableBlob.SmartmatchDeltaTypeColumn] = value;
                }
            }
            
            /// <summary>
            /// The bool column holds only bools or DBNull. An empty cell throws instead of reading
            /// as false.
            /// </summary>
            public bool SummaryShowLastSample {
                get {
                    try {
                        return ((bool)(this[this.tableBlob.SummaryShowLastSampleColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'SummaryShowLastSample' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.SummaryShowLastSampleColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 23. There is no false fallback for an empty cell; test
            /// IsSummaryShowTrendchartNull first.
            /// </summary>
            public bool SummaryShowTrendchart {
                get {
                    try {
                        return ((bool)(this[this.tableBlob.SummaryShowTrendchartColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'SummaryShowTrendchart' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.SummaryShowTrendchartColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 24. An empty cell throws StrongTypingException.
            /// </summary>
            public string SpectrumData {
                get {
                    try {
                        return ((string)(this[this.tableBlob.SpectrumDataColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'SpectrumData' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.SpectrumDataColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 25 with the same empty-cell rule.
            /// </summary>
            public string SortOrder {
                get {
                    try {
                        return ((string)(this[this.tableBlob.SortOrderColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'SortOrder' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.SortOrderColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 26. Unlike a nullable bool, an empty cell here throws rather than
            /// reading as false.
            /// </summary>
            public bool MergeLimits {
                get {
                    try {
                        return ((bool)(this[this.tableBlob.MergeLimitsColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'MergeLimits' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.MergeLimitsColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 27. An empty cell throws StrongTypingException.
            /// </summary>
            public string AttributeSortOrder {
                get {
                    try {
                        return ((string)(this[this.tableBlob.AttributeSortOrderColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'AttributeSortOrder' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.AttributeSortOrderColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 28. An empty cell throws rather than reading as false.
            /// </summary>
            public bool GroupByLimit {
                get {
                    try {
                        return ((bool)(this[this.tableBlob.GroupByLimitColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'GroupByLimit' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.GroupByLimitColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 29. An empty cell throws StrongTypingException.
            /// </summary>
            public string FilterStandardStatus {
                get {
                    try {
                        return ((string)(this[this.tableBlob.FilterStandardStatusColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'FilterStandardStatus' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.FilterStandardStatusColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 30, the first of the five trailing bool columns. An empty cell throws.
            /// </summary>
            public bool StatusRelativeMode {
                get {
                    try {
                        return ((bool)(this[this.tableBlob.StatusRelativeModeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'StatusRelativeMode' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.StatusRelativeModeColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 31. An empty cell throws StrongTypingException.
            /// </summary>
            public bool DensityLambdaMaxRelativeMode {
                get {
                    try {
                        return ((bool)(this[this.tableBlob.DensityLambdaMaxRelativeModeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'DensityLambdaMaxRelativeMode' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.DensityLambdaMaxRelativeModeColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 32. An empty cell throws.
            /// </summary>
            public bool DensityDinRelativeMode {
                get {
                    try {
                        return ((bool)(this[this.tableBlob.DensityDinRelativeModeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'DensityDinRelativeMode' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.DensityDinRelativeModeColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 33. An empty cell throws StrongTypingException.
            /// </summary>
            public bool DensityIsoERelativeMode {
                get {
                    try {
                        return ((bool)(this[this.tableBlob.DensityIsoERelativeModeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'DensityIsoERelativeMode' in table 'Blob' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlob.DensityIsoERelativeModeColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads column 34, the last column of Blob. An empty cell throws.
            /// </summary>
            public bool DensityIsoTRelativeMode {
                get {
                    try {
                        return ((bool)(this[this.tableBlob.DensityIsoTRelativeModeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'DensityIsoTRelativeMode' in table 'Blob' is DBNull.", e);
                    }
                }
                // On an attached row, assigning raises the Blob change events with action Change.
                set {
                    this[this.tableBlob.DensityIsoTRelativeModeColumn] = value;
                }
            }
            
            /// <summary>
            /// True for a row from NewBlobRow until Precision is assigned, because the column has
            /// no default value.
            /// </summary>
            public bool IsPrecisionNull() {
                return this.IsNull(this.tableBlob.PrecisionColumn);
            }
            
            /// <summary>
            /// Writes DBNull. Because the column has no default, this restores the state of a fresh
            /// row, and the cell then reads as null through IsPrecisionNull.
            /// </summary>
            public void SetPrecisionNull() {
                this[this.tableBlob.PrecisionColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Use before reading TabNames through the row when the cell may be unset.
            /// </summary>
            public bool IsTabNamesNull() {
                return this.IsNull(this.tableBlob.TabNamesColumn);
            }
            
            /// <summary>
            /// Stores DBNull, which raises the change events on an attached row like any other
            /// assignment.
            /// </summary>
            public void SetTabNamesNull() {
                this[this.tableBlob.TabNamesColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when PrecisionOfThickness holds DBNull.
            /// </summary>
            public bool IsPrecisionOfThicknessNull() {
                return this.IsNull(this.tableBlob.PrecisionOfThicknessColumn);
            }
            
            public void SetPrecisionOfThicknessNull() {
                this[this.tableBlob.PrecisionOfThicknessColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when ShowPassedOnPrintout has never been set or was cleared. An empty cell is
            /// distinct from false.
            /// </summary>
            public bool IsShowPassedOnPrintoutNull() {
                return this.IsNull(this.tableBlob.ShowPassedOnPrintoutColumn);
            }
            
            public void SetShowPassedOnPrintoutNull() {
                this[this.tableBlob.ShowPassedOnPrintoutColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when TargetColorDepth holds DBNull.
            /// </summary>
            public bool IsTargetColorDepthNull() {
                return this.IsNull(this.tableBlob.TargetColorDepthColumn);
            }
            
            public void SetTargetColorDepthNull() {
                this[this.tableBlob.TargetColorDepthColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// The eight double columns each have their own null test; an empty cell is distinct
            /// from 0.
            /// </summary>
            public bool IsdCMC_lNull() {
                return this.IsNull(this.tableBlob.dCMC_lColumn);
            }
            
            /// <summary>
            /// Writes DBNull into dCMC_l, which is distinct from storing 0.
            /// </summary>
            public void SetdCMC_lNull() {
                this[this.tableBlob.dCMC_lColumn] = System.Convert.DBNull;
            }
            
            public bool IsdCMC_cNull() {
                return this.IsNull(this.tableBlob.dCMC_cColumn);
            }
            
            public void SetdCMC_cNull() {
                this[this.tableBlob.dCMC_cColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when dE_94_kl holds DBNull.
            /// </summary>
            public bool IsdE_94_klNull() {
                return this.IsNull(this.tableBlob.dE_94_klColumn);
            }
            
            public void SetdE_94_klNull() {
                this[this.tableBlob.dE_94_klColumn] = System.Convert.DBNull;
            }
            
            public bool IsdE_94_kcNull() {
                return this.IsNull(this.tableBlob.dE_94_kcColumn);
            }
            
            public void SetdE_94_kcNull() {
                this[this.tableBlob.dE_94_kcColumn] = System.Convert.DBNull;
            }
            
            public bool IsdE_94_khNull() {
                return this.IsNull(this.tableBlob.dE_94_khColumn);
            }
            
            public void SetdE_94_khNull() {
                this[this.tableBlob.dE_94_khColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when dE_2000_kl holds DBNull.
            /// </summary>
            public bool IsdE_2000_klNull() {
                return this.IsNull(this.tableBlob.dE_2000_klColumn);
            }
            
            public void SetdE_2000_klNull() {
                this[this.tableBlob.dE_2000_klColumn] = System.Convert.DBNull;
            }
            
            public bool IsdE_2000_kcNull() {
                return this.IsNull(this.tableBlob.dE_2000_kcColumn);
            }
            
            public void SetdE_2000_kcNull() {
                this[this.tableBlob.dE_2000_kcColumn] = System.Convert.DBNull;
            }
            
            public bool IsdE_2000_khNull() {
                return this.IsNull(this.tableBlob.dE_2000_khColumn);
            }
            
            public void SetdE_2000_khNull() {
                this[this.tableBlob.dE_2000_khColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when DefinedWavelength holds DBNull. An empty cell is distinct from 0.
            /// </summary>
            public bool IsDefinedWavelengthNull() {
                return this.IsNull(this.tableBlob.DefinedWavelengthColumn);
            }
            
            public void SetDefinedWavelengthNull() {
                this[this.tableBlob.DefinedWavelengthColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the MetamerismIlluminant1 getter, which throws on exactly the cells for
            /// which this returns true.
            /// </summary>
            public bool IsMetamerismIlluminant1Null() {
                return this.IsNull(this.tableBlob.MetamerismIlluminant1Column);
            }
            
            /// <summary>
            /// After this call the MetamerismIlluminant1 getter throws until a value is assigned
            /// again.
            /// </summary>
            public void SetMetamerismIlluminant1Null() {
                this[this.tableBlob.MetamerismIlluminant1Column] = System.Convert.DBNull;
            }
            
            public bool IsMetamerismIlluminant2Null() {
                return this.IsNull(this.tableBlob.MetamerismIlluminant2Column);
            }
            
            public void SetMetamerismIlluminant2Null() {
                this[this.tableBlob.MetamerismIlluminant2Column] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the TrendAttributes getter.
            /// </summary>
            public bool IsTrendAttributesNull() {
                return this.IsNull(this.tableBlob.TrendAttributesColumn);
            }
            
            public void SetTrendAttributesNull() {
                this[this.tableBlob.TrendAttributesColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the ColorInconstancyIlluminant1 getter.
            /// </summary>
            public bool IsColorInconstancyIlluminant1Null() {
                return this.IsNull(this.tableBlob.ColorInconstancyIlluminant1Column);
            }
            
            public void SetColorInconstancyIlluminant1Null() {
                this[this.tableBlob.ColorInconstancyIlluminant1Column] = System.Convert.DBNull;
            }
            
            public bool IsColorInconstancyIlluminant2Null() {
                return this.IsNull(this.tableBlob.ColorInconstancyIlluminant2Column);
            }
            
            public void SetColorInconstancyIlluminant2Null() {
                this[this.tableBlob.ColorInconstancyIlluminant2Column] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the SavePathTemplate getter. A row from NewBlobRow returns true here.
            /// </summary>
            public bool IsSavePathTemplateNull() {
                return this.IsNull(this.tableBlob.SavePathTemplateColumn);
            }
            
            public void SetSavePathTemplateNull() {
                this[this.tableBlob.SavePathTemplateColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the QCControlDockLayout getter.
            /// </summary>
            public bool IsQCControlDockLayoutNull() {
                return this.IsNull(this.tableBlob.QCControlDockLayoutColumn);
            }
            
            public void SetQCControlDockLayoutNull() {
                this[this.tableBlob.QCControlDockLayoutColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the SmartmatchDeltaType getter. An empty cell is distinct from 0.
            /// </summary>
            public bool IsSmartmatchDeltaTypeNull() {
                return this.IsNull(this.tableBlob.SmartmatchDeltaTypeColumn);
            }
            
            /// <summary>
            /// Clears the int cell to DBNull. The getter then throws instead of returning a number.
            /// </summary>
            public void SetSmartmatchDeltaTypeNull() {
                this[this.tableBlob.SmartmatchDeltaTypeColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the SummaryShowLastSample getter.
            /// </summary>
            public bool IsSummaryShowLastSampleNull() {
                return this.IsNull(this.tableBlob.SummaryShowLastSampleColumn);
            }
            
            public void SetSummaryShowLastSampleNull() {
                this[this.tableBlob.SummaryShowLastSampleColumn] = System.Convert.DBNull;
            }
            
            public bool IsSummaryShowTrendchartNull() {
                return this.IsNull(this.tableBlob.SummaryShowTrendchartColumn);
            }
            
            public void SetSummaryShowTrendchartNull() {
                this[this.tableBlob.SummaryShowTrendchartColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the SpectrumData getter.
            /// </summary>
            public bool IsSpectrumDataNull() {
                return this.IsNull(this.tableBlob.SpectrumDataColumn);
            }
            
            public void SetSpectrumDataNull() {
                this[this.tableBlob.SpectrumDataColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the SortOrder getter.
            /// </summary>
            public bool IsSortOrderNull() {
                return this.IsNull(this.tableBlob.SortOrderColumn);
            }
            
            public void SetSortOrderNull() {
                this[this.tableBlob.SortOrderColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the MergeLimits getter. An empty cell is distinct from false.
            /// </summary>
            public bool IsMergeLimitsNull() {
                return this.IsNull(this.tableBlob.MergeLimitsColumn);
            }
            
            public void SetMergeLimitsNull() {
                this[this.tableBlob.MergeLimitsColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the AttributeSortOrder getter.
            /// </summary>
            public bool IsAttributeSortOrderNull() {
                return this.IsNull(this.tableBlob.AttributeSortOrderColumn);
            }
            
            public void SetAttributeSortOrderNull() {
                this[this.tableBlob.AttributeSortOrderColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the GroupByLimit getter.
            /// </summary>
            public bool IsGroupByLimitNull() {
                return this.IsNull(this.tableBlob.GroupByLimitColumn);
            }
            
            public void SetGroupByLimitNull() {
                this[this.tableBlob.GroupByLimitColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the FilterStandardStatus getter.
            /// </summary>
            public bool IsFilterStandardStatusNull() {
                return this.IsNull(this.tableBlob.FilterStandardStatusColumn);
            }
            
            public void SetFilterStandardStatusNull() {
                this[this.tableBlob.FilterStandardStatusColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the StatusRelativeMode getter.
            /// </summary>
            public bool IsStatusRelativeModeNull() {
                return this.IsNull(this.tableBlob.StatusRelativeModeColumn);
            }
            
            public void SetStatusRelativeModeNull() {
                this[this.tableBlob.StatusRelativeModeColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the DensityLambdaMaxRelativeMode getter.
            /// </summary>
            public bool IsDensityLambdaMaxRelativeModeNull() {
                return this.IsNull(this.tableBlob.DensityLambdaMaxRelativeModeColumn);
            }
            
            public void SetDensityLambdaMaxRelativeModeNull() {
                this[this.tableBlob.DensityLambdaMaxRelativeModeColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the DensityDinRelativeMode getter.
            /// </summary>
            public bool IsDensityDinRelativeModeNull() {
                return this.IsNull(this.tableBlob.DensityDinRelativeModeColumn);
            }
            
            public void SetDensityDinRelativeModeNull() {
                this[this.tableBlob.DensityDinRelativeModeColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the DensityIsoERelativeMode getter.
            /// </summary>
            public bool IsDensityIsoERelativeModeNull() {
                return this.IsNull(this.tableBlob.DensityIsoERelativeModeColumn);
            }
            
            public void SetDensityIsoERelativeModeNull() {
                this[this.tableBlob.DensityIsoERelativeModeColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the DensityIsoTRelativeMode getter, the last column.
            /// </summary>
            public bool IsDensityIsoTRelativeModeNull() {
                return this.IsNull(this.tableBlob.DensityIsoTRelativeModeColumn);
            }
            
            /// <summary>
            /// Writes DBNull into the last column. A row cleared this way reads as a fresh row for
            /// this cell.
            /// </summary>
            public void SetDensityIsoTRelativeModeNull() {
                this[this.tableBlob.DensityIsoTRelativeModeColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Event data for the four Blob events: the row and the DataRowAction taken from the base
        /// event. Both are fixed at construction and only exposed through getters.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class BlobRowChangeEvent : System.EventArgs {
            
            private BlobRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public BlobRowChangeEvent(BlobRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            /// <summary>
            /// The same BlobRow instance the table holds, not a copy. Changes made through it in a
            /// handler act on the table.
            /// </summary>
            public BlobRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            /// <summary>
            /// The action copied from the base event, for example Add, Change or Delete.
            /// </summary>
            public System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        [System.Serializable()]
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class TabAttributesDataTable : System.Data.TypedTableBase<TabAttributesRow> {
            
            /// <summary>
            /// The four columns, in order, are Index int at 0, Attributes string at 1,
            /// VisibleOnScreen bool at 2 and VisibleOnPrintout bool at 3.
            /// </summary>
            private System.Data.DataColumn columnIndex;
            
            private System.Data.DataColumn columnAttributes;
            
            private System.Data.DataColumn columnVisibleOnScreen;
            
            private System.Data.DataColumn columnVisibleOnPrintout;
            
            /// <summary>
            /// Builds a new empty table named TabAttributes. InitClass adds the four columns and
            /// fills the fields.
            /// </summary>
            public TabAttributesDataTable() {
                this.TableName = "TabAttributes";
                this.InitClass();
            }
            
            /// <summary>
            /// The base constructor restores the columns from info, so only InitVars rebinds the
            /// fields; InitClass would add duplicate names.
            /// </summary>
            protected TabAttributesDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Copies only table-level settings and leaves the column fields null until InitVars
            /// runs. table must belong to a data set.
            /// </summary>
            internal TabAttributesDataTable(System.Data.DataTable table) {
                this.TableName = table.TableName;
                // Copies CaseSensitive only when the source overrides its data set, so an
                // inherited value keeps following the data set.
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                // Compares locales by culture name through ToString.
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                // Prefix, MinimumCapacity and DisplayExpression are always copied.
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
                this.DisplayExpression = table.DisplayExpression;
            }
            
            /// <summary>
            /// Browsable(false) hides Count from designers. Rows marked Deleted but not yet
            /// accepted are included.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// Index is an ordinary int column, not the row's position in Rows. No constraint keeps
            /// it unique or in step with the table order.
            /// </summary>
            public System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public System.Data.DataColumn AttributesColumn {
                get {
                    return this.columnAttributes;
                }
            }
            
            public System.Data.DataColumn VisibleOnScreenColumn {
                get {
                    return this.columnVisibleOnScreen;
                }
            }
            
            public System.Data.DataColumn VisibleOnPrintoutColumn {
                get {
                    return this.columnVisibleOnPrintout;
                }
            }
            
            /// <summary>
            /// Casts Rows[index] to TabAttributesRow. An out-of-range index throws from the row
            /// collection.
            /// </summary>
            public TabAttributesRow this[int index] {
                get {
                    return ((TabAttributesRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// Raised after the base RowChanged event with the row and action.
            /// </summary>
            public event TabAttributesRowChangeEventHandler TabAttributesRowChanged;
            
            /// <summary>
            /// Raised after the base RowChanging event, before the change is applied.
            /// </summary>
            public event TabAttributesRowChangeEventHandler TabAttributesRowChanging;
            
            /// <summary>
            /// Raised after a row is deleted, including through RemoveTabAttributesRow.
            /// </summary>
            public event TabAttributesRowChangeEventHandler TabAttributesRowDeleted;
            
            /// <summary>
            /// Raised before a deletion, while values can still be read.
            /// </summary>
            public event TabAttributesRowChangeEventHandler TabAttributesRowDeleting;
            
            /// <summary>
            /// Appends a row from NewTabAttributesRow. Rows.Add rejects a row already attached to a
            /// table.
            /// </summary>
            public void AddTabAttributesRow(TabAttributesRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Fills all four cells positionally, then adds the row. For example,
            /// AddTabAttributesRow(2, s, true, false) stores 2 in Index, s in Attributes, true in
            /// VisibleOnScreen and false in VisibleOnPrintout. No key is declared, so a second row
            /// with Index 2 is accepted.
            /// </summary>
            public TabAttributesRow AddTabAttributesRow(int Index, string Attributes, bool VisibleOnScreen, bool VisibleOnPrintout) {
                // NewRow runs NewRowFromBuilder, so this cast always holds.
                TabAttributesRow rowTabAttributesRow = ((TabAttributesRow)(this.NewRow()));
                // The element order must match InitClass, or values land in the wrong columns.
                rowTabAttributesRow.ItemArray = new object[] {
                        Index,
                        Attributes,
                        VisibleOnScreen,
                        VisibleOnPrintout};
                // Attaching the row raises TabAttributesRowChanging and then
                // TabAttributesRowChanged with action Add.
                this.Rows.Add(rowTabAttributesRow);
                return rowTabAttributesRow;
            }
            
            /// <summary>
            /// Rebinds the fields after base.Clone, so the clone's accessors use its own columns.
            /// Rows are not copied.
            /// </summary>
            public override System.Data.DataTable Clone() {
                TabAttributesDataTable cln = ((TabAttributesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Makes base cloning and copying produce a TabAttributesDataTable.
            /// </summary>
            protected override System.Data.DataTable CreateInstance() {
                return new TabAttributesDataTable();
            }
            
            /// <summary>
            /// Looks the four columns up by name. A missing name leaves its field null.
            /// </summary>
            internal void InitVars() {
                this.columnIndex = this.Columns["Index"];
                this.columnAttributes = this.Columns["Attributes"];
                this.columnVisibleOnScreen = this.Columns["VisibleOnScreen"];
                this.columnVisibleOnPrintout = this.Columns["VisibleOnPrintout"];
            }
            
            /// <summary>
            /// Adds the four element-mapped columns with no defaults or constraints, so a new row
            /// has all four cells empty.
            /// </summary>
            private void InitClass() {
                this.columnIndex = new System.Data.DataColumn("Index", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnIndex);
                this.columnAttributes = new System.Data.DataColumn("Attributes", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnAttributes);
                this.columnVisibleOnScreen = new System.Data.DataColumn("VisibleOnScreen", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnVisibleOnScreen);
                this.columnVisibleOnPrintout = new System.Data.DataColumn("VisibleOnPrintout", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnVisibleOnPrintout);
            }
            
            /// <summary>
            /// Returns a detached row with every cell empty. Add it with AddTabAttributesRow(row).
            /// </summary>
            public TabAttributesRow NewTabAttributesRow() {
                return ((TabAttributesRow)(this.NewRow()));
            }
            
            /// <summary>
            /// Called for every row the table creates, so every row is a TabAttributesRow.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new TabAttributesRow(builder);
            }
            
            /// <summary>
            /// Reports TabAttributesRow as the row type for typed row arrays.
            /// </summary>
            protected override System.Type GetRowType() {
                return typeof(TabAttributesRow);
            }
            
            /// <summary>
            /// The base event runs first, then the typed one, and only if it has subscribers.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TabAttributesRowChanged != null)) {
                    this.TabAttributesRowChanged(this, new TabAttributesRowChangeEvent(((TabAttributesRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Base RowChanging handlers run before TabAttributesRowChanging.
            /// </summary>
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TabAttributesRowChanging != null)) {
                    this.TabAttributesRowChanging(this, new TabAttributesRowChangeEvent(((TabAttributesRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards deletions to TabAttributesRowDeleted after the base event.
            /// </summary>
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TabAttributesRowDeleted != null)) {
                    this.TabAttributesRowDeleted(this, new TabAttributesRowChangeEvent(((TabAttributesRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards pending deletions to TabAttributesRowDeleting while the row is intact.
            /// </summary>
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TabAttributesRowDeleting != null)) {
                    this.TabAttributesRowDeleting(this, new TabAttributesRowChangeEvent(((TabAttributesRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Deletes and removes the row in one step, raising both deletion events.
            /// </summary>
            public void RemoveTabAttributesRow(TabAttributesRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class TabAttributesRow : System.Data.DataRow {
            /// <summary>
            /// Caches the owning table, so each accessor reaches its column without casting Table
            /// again.
            /// </summary>
            private TabAttributesDataTable tableTabAttributes;
            
            /// <summary>
            /// Rows are created only by the table through NewRowFromBuilder, which is why this
            /// constructor is internal.
            /// </summary>
            internal TabAttributesRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTabAttributes = ((TabAttributesDataTable)(this.Table));
            }
            
            /// <summary>
            /// The column is typed int, so only an empty cell fails the cast, and it surfaces as
            /// StrongTypingException.
            /// </summary>
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableTabAttributes.IndexColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Index' in table 'TabAttributes' is DBNull.", e);
                    }
                }
                // On an attached row, assigning raises the TabAttributes change events with action
                // Change.
                set {
                    this[this.tableTabAttributes.IndexColumn] = value;
                }
            }
            
            /// <summary>
            /// An empty Attributes cell throws rather than returning null. Check IsAttributesNull
            /// first.
            /// </summary>
            public string Attributes {
                get {
                    try {
                        return ((string)(this[this.tableTabAttributes.AttributesColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Attributes' in table 'TabAttributes' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTabAttributes.AttributesColumn] = value;
                }
            }
            
            /// <summary>
            /// An empty cell throws instead of reading as false.
            /// </summary>
            public bool VisibleOnScreen {
                get {
                    try {
                        return ((bool)(this[this.tableTabAttributes.VisibleOnScreenColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'VisibleOnScreen' in table 'TabAttributes' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTabAttributes.VisibleOnScreenColumn] = value;
                }
            }
            
            /// <summary>
            /// Same rule as VisibleOnScreen: an empty cell throws.
            /// </summary>
            public bool VisibleOnPrintout {
                get {
                    try {
                        return ((bool)(this[this.tableTabAttributes.VisibleOnPrintoutColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'VisibleOnPrintout' in table 'TabAttributes' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTabAttributes.VisibleOnPrintoutColumn] = value;
                }
            }
            
            /// <summary>
            /// True for a new row until Index is assigned, because the column has no default.
            /// </summary>
            public bool IsIndexNull() {
                return this.IsNull(this.tableTabAttributes.IndexColumn);
            }
            
            /// <summary>
            /// Writes DBNull. The Index getter then throws until a value is set again.
            /// </summary>
            public void SetIndexNull() {
                this[this.tableTabAttributes.IndexColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the Attributes getter.
            /// </summary>
            public bool IsAttributesNull() {
                return this.IsNull(this.tableTabAttributes.AttributesColumn);
            }
            
            public void SetAttributesNull() {
                this[this.tableTabAttributes.AttributesColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the VisibleOnScreen getter. An empty cell is distinct from false.
            /// </summary>
            public bool IsVisibleOnScreenNull() {
                return this.IsNull(this.tableTabAttributes.VisibleOnScreenColumn);
            }
            
            public void SetVisibleOnScreenNull() {
                this[this.tableTabAttributes.VisibleOnScreenColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the VisibleOnPrintout getter.
            /// </summary>
            public bool IsVisibleOnPrintoutNull() {
                return this.IsNull(this.tableTabAttributes.VisibleOnPrintoutColumn);
            }
            
            public void SetVisibleOnPrintoutNull() {
                this[this.tableTabAttributes.VisibleOnPrintoutColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Carries the TabAttributesRow and action for the four typed events, both fixed at
        /// construction.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class TabAttributesRowChangeEvent : System.EventArgs {
            
            private TabAttributesRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public TabAttributesRowChangeEvent(TabAttributesRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            /// <summary>
            /// The live row from the table, not a copy.
            /// </summary>
            public TabAttributesRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        [System.Serializable()]
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class VisibilityDataTable : System.Data.TypedTableBase<VisibilityRow> {
            
            /// <summary>
            /// The three columns, in order, are Name string at 0, GuiElementState int at 1 and
            /// StepIsVisible bool at 2.
            /// </summary>
            private System.Data.DataColumn columnName;
            
            private System.Data.DataColumn columnGuiElementState;
            
            private System.Data.DataColumn columnStepIsVisible;
            
            /// <summary>
            /// Builds a new empty table named Visibility with its three columns.
            /// </summary>
            public VisibilityDataTable() {
                this.TableName = "Visibility";
                this.InitClass();
            }
            
            /// <summary>
            /// Restores columns from info and only rebinds the fields, avoiding a second Add of the
            /// same names.
            /// </summary>
            protected VisibilityDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Copies only table-level settings. The column fields stay null until InitVars runs,
            /// and table must belong to a data set.
            /// </summary>
            internal VisibilityDataTable(System.Data.DataTable table) {
                this.TableName = table.TableName;
                // Copies CaseSensitive only when it differs from the data set's value.
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                // Copied whether or not they match the data set.
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
                this.DisplayExpression = table.DisplayExpression;
            }
            
            /// <summary>
            /// Includes rows marked Deleted that have not yet been accepted.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// No unique constraint is declared on Name, so several rows may share a name.
            /// </summary>
            public System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public System.Data.DataColumn GuiElementStateColumn {
                get {
                    return this.columnGuiElementState;
                }
            }
            
            public System.Data.DataColumn StepIsVisibleColumn {
                get {
                    return this.columnStepIsVisible;
                }
            }
            
            /// <summary>
            /// Casts the row at index. Out-of-range indexes throw from Rows.
            /// </summary>
            public VisibilityRow this[int index] {
                get {
                    return ((VisibilityRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// Raised after the base RowChanged event.
            /// </summary>
            public event VisibilityRowChangeEventHandler VisibilityRowChanged;
            
            /// <summary>
            /// Raised after the base RowChanging event, before the change is applied.
            /// </summary>
            public event VisibilityRowChangeEventHandler VisibilityRowChanging;
            
            /// <summary>
            /// Raised after a deletion, including through RemoveVisibilityRow.
            /// </summary>
            public event VisibilityRowChangeEventHandler VisibilityRowDeleted;
            
            /// <summary>
            /// Raised before a deletion.
            /// </summary>
            public event VisibilityRowChangeEventHandler VisibilityRowDeleting;
            
            /// <summary>
            /// Appends a detached row from NewVisibilityRow.
            /// </summary>
            public void AddVisibilityRow(VisibilityRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Fills the three cells positionally. For example, AddVisibilityRow(n, 3, true) stores
            /// n in Name, 3 in GuiElementState and true in StepIsVisible, then adds the row.
            /// </summary>
            public VisibilityRow AddVisibilityRow(string Name, int GuiElementState, bool StepIsVisible) {
                VisibilityRow rowVisibilityRow = ((VisibilityRow)(this.NewRow()));
                // The element order must follow InitClass's column order.
                rowVisibilityRow.ItemArray = new object[] {
                        Name,
                        GuiElementState,
                        StepIsVisible};
                // Adding raises VisibilityRowChanging and VisibilityRowChanged with action Add.
                this.Rows.Add(rowVisibilityRow);
                return rowVisibilityRow;
            }
            
            /// <summary>
            /// Rebinds the fields so the clone uses its own columns. Rows are not copied.
            /// </summary>
            public override System.Data.DataTable Clone() {
                VisibilityDataTable cln = ((VisibilityDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Makes base cloning produce a VisibilityDataTable.
            /// </summary>
            protected override System.Data.DataTable CreateInstance() {
                return new VisibilityDataTable();
            }
            
            /// <summary>
            /// A missing column name leaves its field null instead of throwing.
            /// </summary>
            internal void InitVars() {
                this.columnName = this.Columns["Name"];
                this.columnGuiElementState = this.Columns["GuiElementState"];
                this.columnStepIsVisible = this.Columns["StepIsVisible"];
            }
            
            /// <summary>
            /// Three element-mapped columns with no defaults or keys, so every cell of a new row
            /// starts empty.
            /// </summary>
            private void InitClass() {
                this.columnName = new System.Data.DataColumn("Name", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnName);
                this.columnGuiElementState = new System.Data.DataColumn("GuiElementState", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnGuiElementState);
                this.columnStepIsVisible = new System.Data.DataColumn("StepIsVisible", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnStepIsVisible);
            }
            
            /// <summary>
            /// Returns a detached, empty row.
            /// </summary>
            public VisibilityRow NewVisibilityRow() {
                return ((VisibilityRow)(this.NewRow()));
            }
            
            /// <summary>
            /// Makes every row of this table a VisibilityRow.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new VisibilityRow(builder);
            }
            
            /// <summary>
            /// Reports the row type for typed row arrays.
            /// </summary>
            protected override System.Type GetRowType() {
                return typeof(VisibilityRow);
            }
            
            /// <summary>
            /// The base RowChanged handlers run first, then VisibilityRowChanged if anyone
            /// subscribed.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.VisibilityRowChanged != null)) {
                    this.VisibilityRowChanged(this, new VisibilityRowChangeEvent(((VisibilityRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// The base RowChanging handlers run first, then VisibilityRowChanging.
            /// </summary>
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.VisibilityRowChanging != null)) {
                    this.VisibilityRowChanging(this, new VisibilityRowChangeEvent(((VisibilityRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards to VisibilityRowDeleted after the base event.
            /// </summary>
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.VisibilityRowDeleted != null)) {
                    this.VisibilityRowDeleted(this, new VisibilityRowChangeEvent(((VisibilityRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards to VisibilityRowDeleting while the row is still intact.
            /// </summary>
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.VisibilityRowDeleting != null)) {
                    this.VisibilityRowDeleting(this, new VisibilityRowChangeEvent(((VisibilityRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Deletes and removes the row at once rather than marking it Deleted.
            /// </summary>
            public void RemoveVisibilityRow(VisibilityRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class VisibilityRow : System.Data.DataRow {
            /// <summary>
            /// The owning table, cached once so the accessors need no cast.
            /// </summary>
            private VisibilityDataTable tableVisibility;
            
            /// <summary>
            /// Only the table creates rows, through NewRowFromBuilder.
            /// </summary>
            internal VisibilityRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVisibility = ((VisibilityDataTable)(this.Table));
            }
            
            /// <summary>
            /// An empty Name cell throws StrongTypingException rather than returning null.
            /// </summary>
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableVisibility.NameColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Name' in table 'Visibility' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVisibility.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// The int column fails the cast only on an empty cell.
            /// </summary>
            public int GuiElementState {
                get {
                    try {
                        return ((int)(this[this.tableVisibility.GuiElementStateColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'GuiElementState' in table 'Visibility' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVisibility.GuiElementStateColumn] = value;
                }
            }
            
            /// <summary>
            /// An empty cell throws instead of reading as false.
            /// </summary>
            public bool StepIsVisible {
                get {
                    try {
                        return ((bool)(this[this.tableVisibility.StepIsVisibleColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'StepIsVisible' in table 'Visibility' is DBNull.", e);
                    }
                }
                // On an attached row, assigning raises the Visibility change events with action
                // Change.
                set {
                    this[this.tableVisibility.StepIsVisibleColumn] = value;
                }
            }
            
            /// <summary>
            /// Guard for the Name getter. A new row returns true.
            /// </summary>
            public bool IsNameNull() {
                return this.IsNull(this.tableVisibility.NameColumn);
            }
            
            /// <summary>
            /// Clears Name to DBNull. The getter then throws.
            /// </summary>
            public void SetNameNull() {
                this[this.tableVisibility.NameColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the GuiElementState getter. An empty cell is distinct from 0.
            /// </summary>
            public bool IsGuiElementStateNull() {
                return this.IsNull(this.tableVisibility.GuiElementStateColumn);
            }
            
            public void SetGuiElementStateNull() {
                this[this.tableVisibility.GuiElementStateColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the StepIsVisible getter. An empty cell is distinct from false.
            /// </summary>
            public bool IsStepIsVisibleNull() {
                return this.IsNull(this.tableVisibility.StepIsVisibleColumn);
            }
            
            public void SetStepIsVisibleNull() {
                this[this.tableVisibility.StepIsVisibleColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Carries the VisibilityRow and action for the four typed events.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class VisibilityRowChangeEvent : System.EventArgs {
            
            private VisibilityRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public VisibilityRowChangeEvent(VisibilityRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public VisibilityRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        [System.Serializable()]
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class AttributePrecisionDataTable : System.Data.TypedTableBase<AttributePrecisionRow> {
            
            /// <summary>
            /// Two columns, in order: Attribute string at 0 and Precision int at 1.
            /// </summary>
            private System.Data.DataColumn columnAttribute;
            
            private System.Data.DataColumn columnPrecision;
            
            /// <summary>
            /// Builds a new empty table named AttributePrecision with its two columns.
            /// </summary>
            public AttributePrecisionDataTable() {
                this.TableName = "AttributePrecision";
                this.InitClass();
            }
            
            /// <summary>
            /// The base constructor restores the columns from info, and InitVars only rebinds the
            /// fields.
            /// </summary>
            protected AttributePrecisionDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Copies only table-level settings. The column fields stay null until InitVars runs,
            /// and table must belong to a data set.
            /// </summary>
            internal AttributePrecisionDataTable(System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
                this.DisplayExpression = table.DisplayExpression;
            }
            
            /// <summary>
            /// Includes rows marked Deleted but not yet accepted.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// No key is declared on Attribute, so two rows with the same attribute can coexist,
            /// and a lookup must decide which one wins.
            /// </summary>
            public System.Data.DataColumn AttributeColumn {
                get {
                    return this.columnAttribute;
                }
            }
            
            public System.Data.DataColumn PrecisionColumn {
                get {
                    return this.columnPrecision;
                }
            }
            
            /// <summary>
            /// Casts the row at index. Out-of-range indexes throw from Rows.
            /// </summary>
            public AttributePrecisionRow this[int index] {
                get {
                    return ((AttributePrecisionRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// Raised after the base RowChanged event.
            /// </summary>
            public event AttributePrecisionRowChangeEventHandler AttributePrecisionRowChanged;
            
            /// <summary>
            /// Raised before a change is applied.
            /// </summary>
            public event AttributePrecisionRowChangeEventHandler AttributePrecisionRowChanging;
            
            /// <summary>
            /// Raised after a deletion, including through RemoveAttributePrecisionRow.
            /// </summary>
            public event AttributePrecisionRowChangeEventHandler AttributePrecisionRowDeleted;
            
            /// <summary>
            /// Raised before a deletion.
            /// </summary>
            public event AttributePrecisionRowChangeEventHandler AttributePrecisionRowDeleting;
            
            /// <summary>
            /// Appends a detached row from NewAttributePrecisionRow.
            /// </summary>
            public void AddAttributePrecisionRow(AttributePrecisionRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Stores the attribute at position 0 and the precision at 1. For example, (a, 2) gives
            /// Attribute a and Precision 2, then adds the row.
            /// </summary>
            public AttributePrecisionRow AddAttributePrecisionRow(string Attribute, int Precision) {
                AttributePrecisionRow rowAttributePrecisionRow = ((AttributePrecisionRow)(this.NewRow()));
                rowAttributePrecisionRow.ItemArray = new object[] {
                        Attribute,
                        Precision};
                // Adding raises AttributePrecisionRowChanging and AttributePrecisionRowChanged
                // with action Add.
                this.Rows.Add(rowAttributePrecisionRow);
                return rowAttributePrecisionRow;
            }
            
            /// <summary>
            /// Rebinds the fields to the clone's own columns. Rows are not copied.
            /// </summary>
            public override System.Data.DataTable Clone() {
                AttributePrecisionDataTable cln = ((AttributePrecisionDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Makes base cloning produce an AttributePrecisionDataTable.
            /// </summary>
            protected override System.Data.DataTable CreateInstance() {
                return new AttributePrecisionDataTable();
            }
            
            /// <summary>
            /// A missing column name leaves its field null.
            /// </summary>
            internal void InitVars() {
                this.columnAttribute = this.Columns["Attribute"];
                this.columnPrecision = this.Columns["Precision"];
            }
            
            /// <summary>
            /// Two element-mapped columns with no defaults or constraints.
            /// </summary>
            private void InitClass() {
                this.columnAttribute = new System.Data.DataColumn("Attribute", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnAttribute);
                this.columnPrecision = new System.Data.DataColumn("Precision", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnPrecision);
            }
            
            /// <summary>
            /// Returns a detached row with both cells empty.
            /// </summary>
            public AttributePrecisionRow NewAttributePrecisionRow() {
                return ((AttributePrecisionRow)(this.NewRow()));
            }
            
            /// <summary>
            /// Makes every row of this table an AttributePrecisionRow.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new AttributePrecisionRow(builder);
            }
            
            /// <summary>
            /// Reports the row type for typed row arrays.
            /// </summary>
            protected override System.Type GetRowType() {
                return typeof(AttributePrecisionRow);
            }
            
            /// <summary>
            /// The base handlers run first, then the typed event if it has subscribers.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AttributePrecisionRowChanged != null)) {
                    this.AttributePrecisionRowChanged(this, new AttributePrecisionRowChangeEvent(((AttributePrecisionRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// The base RowChanging handlers run before AttributePrecisionRowChanging.
            /// </summary>
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AttributePrecisionRowChanging != null)) {
                    this.AttributePrecisionRowChanging(this, new AttributePrecisionRowChangeEvent(((AttributePrecisionRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards to AttributePrecisionRowDeleted after the base event.
            /// </summary>
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AttributePrecisionRowDeleted != null)) {
                    this.AttributePrecisionRowDeleted(this, new AttributePrecisionRowChangeEvent(((AttributePrecisionRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards to AttributePrecisionRowDeleting while the row is intact.
            /// </summary>
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AttributePrecisionRowDeleting != null)) {
                    this.AttributePrecisionRowDeleting(this, new AttributePrecisionRowChangeEvent(((AttributePrecisionRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Deletes and removes the row in one step.
            /// </summary>
            public void RemoveAttributePrecisionRow(AttributePrecisionRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class AttributePrecisionRow : System.Data.DataRow {
            /// <summary>
            /// The owning table, cached at construction.
            /// </summary>
            private AttributePrecisionDataTable tableAttributePrecision;
            
            /// <summary>
            /// Only the table creates rows, through NewRowFromBuilder.
            /// </summary>
            internal AttributePrecisionRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAttributePrecision = ((AttributePrecisionDataTable)(this.Table));
            }
            
            /// <summary>
            /// An empty Attribute cell throws StrongTypingException.
            /// </summary>
            public string Attribute {
                get {
                    try {
                        return ((string)(this[this.tableAttributePrecision.AttributeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Attribute' in table 'AttributePrecision' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttributePrecision.AttributeColumn] = value;
                }
            }
            
            /// <summary>
            /// This Precision belongs to this table, separate from the Blob table's column of the
            /// same name. An empty cell throws.
            /// </summary>
            public int Precision {
                get {
                    try {
                        return ((int)(this[this.tableAttributePrecision.PrecisionColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Precision' in table 'AttributePrecision' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttributePrecision.PrecisionColumn] = value;
                }
            }
            
            /// <summary>
            /// Guard for the Attribute getter.
            /// </summary>
            public bool IsAttributeNull() {
                return this.IsNull(this.tableAttributePrecision.AttributeColumn);
            }
            
            public void SetAttributeNull() {
                this[this.tableAttributePrecision.AttributeColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the Precision getter. An empty cell is distinct from 0.
            /// </summary>
            public bool IsPrecisionNull() {
                return this.IsNull(this.tableAttributePrecision.PrecisionColumn);
            }
            
            /// <summary>
            /// Clears Precision to DBNull, after which the getter throws.
            /// </summary>
            public void SetPrecisionNull() {
                this[this.tableAttributePrecision.PrecisionColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Carries the AttributePrecisionRow and action for the four typed events.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class AttributePrecisionRowChangeEvent : System.EventArgs {
            
            private AttributePrecisionRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public AttributePrecisionRowChangeEvent(AttributePrecisionRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public AttributePrecisionRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        [System.Serializable()]
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class StatisticsTabAttributesDataTable : System.Data.TypedTableBase<StatisticsTabAttributesRow> {
            
            /// <summary>
            /// Five columns, in order: Name string at 0, Index int at 1, Attributes string at 2,
            /// VisibleOnScreen bool at 3 and VisibleOnPrintout bool at 4. This is the TabAttributes
            /// layout shifted by one, so copying a TabAttributesRow's ItemArray here would put its
            /// Index into Name.
            /// </summary>
            private System.Data.DataColumn columnName;
            
            private System.Data.DataColumn columnIndex;
            
            private System.Data.DataColumn columnAttributes;
            
            private System.Data.DataColumn columnVisibleOnScreen;
            
            private System.Data.DataColumn columnVisibleOnPrintout;
            
            /// <summary>
            /// Builds a new empty table named StatisticsTabAttributes with its five columns.
            /// </summary>
            public StatisticsTabAttributesDataTable() {
                this.TableName = "StatisticsTabAttributes";
                this.InitClass();
            }
            
            /// <summary>
            /// Restores columns from info and only rebinds the fields.
            /// </summary>
            protected StatisticsTabAttributesDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Copies only table-level settings. The column fields stay null until InitVars runs,
            /// and table must belong to a data set.
            /// </summary>
            internal StatisticsTabAttributesDataTable(System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
                this.DisplayExpression = table.DisplayExpression;
            }
            
            /// <summary>
            /// Includes rows marked Deleted but not yet accepted.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// With Name and Index both unkeyed, rows with the same pair are accepted.
            /// </summary>
            public System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            /// <summary>
            /// Index is column 1 here, not column 0 as in TabAttributes.
            /// </summary>
            public System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public System.Data.DataColumn AttributesColumn {
                get {
                    return this.columnAttributes;
                }
            }
            
            public System.Data.DataColumn VisibleOnScreenColumn {
                get {
                    return this.columnVisibleOnScreen;
                }
            }
            
            public System.Data.DataColumn VisibleOnPrintoutColumn {
                get {
                    return this.columnVisibleOnPrintout;
                }
            }
            
            /// <summary>
            /// Casts the row at index. Out-of-range indexes throw from Rows.
            /// </summary>
            public StatisticsTabAttributesRow this[int index] {
                get {
                    return ((StatisticsTabAttributesRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// Raised after the base RowChanged event.
            /// </summary>
            public event StatisticsTabAttributesRowChangeEventHandler StatisticsTabAttributesRowChanged;
            
            /// <summary>
            /// Raised before a change is applied.
            /// </summary>
            public event StatisticsTabAttributesRowChangeEventHandler StatisticsTabAttributesRowChanging;
            
            /// <summary>
            /// Raised after a deletion, including through RemoveStatisticsTabAttributesRow.
            /// </summary>
            public event StatisticsTabAttributesRowChangeEventHandler StatisticsTabAttributesRowDeleted;
            
            /// <summary>
            /// Raised before a deletion.
            /// </summary>
            public event StatisticsTabAttributesRowChangeEventHandler StatisticsTabAttributesRowDeleting;
            
            /// <summary>
            /// Appends a detached row from NewStatisticsTabAttributesRow.
            /// </summary>
            public void AddStatisticsTabAttributesRow(StatisticsTabAttributesRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Unlike AddTabAttributesRow, this takes Name first. For example, (n, 2, s, true,
            /// false) stores n, 2, s, true and false in columns 0 to 4, then adds the row.
            /// </summary>
            public StatisticsTabAttributesRow AddStatisticsTabAttributesRow(string Name, int Index, string Attributes, bool VisibleOnScreen, bool VisibleOnPrintout) {
                StatisticsTabAttributesRow rowStatisticsTabAttributesRow = ((StatisticsTabAttributesRow)(this.NewRow()));
                // The element order must match InitClass, with Name first.
                rowStatisticsTabAttributesRow.ItemArray = new object[] {
                        Name,
                        Index,
                        Attributes,
                        VisibleOnScreen,
                        VisibleOnPrintout};
                // Adding raises the Changing and Changed events with action Add.
                this.Rows.Add(rowStatisticsTabAttributesRow);
                return rowStatisticsTabAttributesRow;
            }
            
            /// <summary>
            /// Rebinds the fields to the clone's own columns. Rows are not copied.
            /// </summary>
            public override System.Data.DataTable Clone() {
                StatisticsTabAttributesDataTable cln = ((StatisticsTabAttributesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Makes base cloning produce this table type.
            /// </summary>
            protected override System.Data.DataTable CreateInstance() {
                return new StatisticsTabAttributesDataTable();
            }
            
            /// <summary>
            /// A missing column name leaves its field null.
            /// </summary>
            internal void InitVars() {
                this.columnName = this.Columns["Name"];
                this.columnIndex = this.Columns["Index"];
                this.columnAttributes = this.Columns["Attributes"];
                this.columnVisibleOnScreen = this.Columns["VisibleOnScreen"];
                this.columnVisibleOnPrintout = this.Columns["VisibleOnPrintout"];
            }
            
            /// <summary>
            /// Five element-mapped columns with no defaults or constraints, so a new row has all
            /// five cells empty.
            /// </summary>
            private void InitClass() {
                this.columnName = new System.Data.DataColumn("Name", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnName);
                this.columnIndex = new System.Data.DataColumn("Index", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnIndex);
                this.columnAttributes = new System.Data.DataColumn("Attributes", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnAttributes);
                this.columnVisibleOnScreen = new System.Data.DataColumn("VisibleOnScreen", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnVisibleOnScreen);
                this.columnVisibleOnPrintout = new System.Data.DataColumn("VisibleOnPrintout", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnVisibleOnPrintout);
            }
            
            /// <summary>
            /// Returns a detached, empty row.
            /// </summary>
            public StatisticsTabAttributesRow NewStatisticsTabAttributesRow() {
                return ((StatisticsTabAttributesRow)(this.NewRow()));
            }
            
            /// <summary>
            /// Makes every row of this table a StatisticsTabAttributesRow.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new StatisticsTabAttributesRow(builder);
            }
            
            /// <summary>
            /// Reports the row type for typed row arrays.
            /// </summary>
            protected override System.Type GetRowType() {
                return typeof(StatisticsTabAttributesRow);
            }
            
            /// <summary>
            /// The base handlers run first, then the typed event if it has subscribers.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.StatisticsTabAttributesRowChanged != null)) {
                    this.StatisticsTabAttributesRowChanged(this, new StatisticsTabAttributesRowChangeEvent(((StatisticsTabAttributesRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// The base RowChanging handlers run before StatisticsTabAttributesRowChanging.
            /// </summary>
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.StatisticsTabAttributesRowChanging != null)) {
                    this.StatisticsTabAttributesRowChanging(this, new StatisticsTabAttributesRowChangeEvent(((StatisticsTabAttributesRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards to StatisticsTabAttributesRowDeleted after the base event.
            /// </summary>
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.StatisticsTabAttributesRowDeleted != null)) {
                    this.StatisticsTabAttributesRowDeleted(this, new StatisticsTabAttributesRowChangeEvent(((StatisticsTabAttributesRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards to StatisticsTabAttributesRowDeleting while the row is intact.
            /// </summary>
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.StatisticsTabAttributesRowDeleting != null)) {
                    this.StatisticsTabAttributesRowDeleting(this, new StatisticsTabAttributesRowChangeEvent(((StatisticsTabAttributesRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Deletes and removes the row in one step.
            /// </summary>
            public void RemoveStatisticsTabAttributesRow(StatisticsTabAttributesRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class StatisticsTabAttributesRow : System.Data.DataRow {
            /// <summary>
            /// The owning table, cached at construction.
            /// </summary>
            private StatisticsTabAttributesDataTable tableStatisticsTabAttributes;
            
            /// <summary>
            /// Only the table creates rows, through NewRowFromBuilder.
            /// </summary>
            internal StatisticsTabAttributesRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableStatisticsTabAttributes = ((StatisticsTabAttributesDataTable)(this.Table));
            }
            
            /// <summary>
            /// An empty Name cell throws StrongTypingException rather than returning null.
            /// </summary>
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableStatisticsTabAttributes.NameColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Name' in table 'StatisticsTabAttributes' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStatisticsTabAttributes.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// The int column fails the cast only on an empty cell.
            /// </summary>
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableStatisticsTabAttributes.IndexColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Index' in table 'StatisticsTabAttributes' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStatisticsTabAttributes.IndexColumn] = value;
                }
            }
            
            /// <summary>
            /// An empty Attributes cell throws StrongTypingException.
            /// </summary>
            public string Attributes {
                get {
                    try {
                        return ((string)(this[this.tableStatisticsTabAttributes.AttributesColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Attributes' in table 'StatisticsTabAttributes' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStatisticsTabAttributes.AttributesColumn] = value;
                }
            }
            
            /// <summary>
            /// An empty cell throws instead of reading as false.
            /// </summary>
            public bool VisibleOnScreen {
                get {
                    try {
                        return ((bool)(this[this.tableStatisticsTabAttributes.VisibleOnScreenColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'VisibleOnScreen' in table 'StatisticsTabAttributes' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStatisticsTabAttributes.VisibleOnScreenColumn] = value;
                }
            }
            
            /// <summary>
            /// Same rule: an empty cell throws.
            /// </summary>
            public bool VisibleOnPrintout {
                get {
                    try {
                        return ((bool)(this[this.tableStatisticsTabAttributes.VisibleOnPrintoutColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'VisibleOnPrintout' in table 'StatisticsTabAttributes' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStatisticsTabAttributes.VisibleOnPrintoutColumn] = value;
                }
            }
            
            /// <summary>
            /// Guard for the Name getter. A new row returns true.
            /// </summary>
            public bool IsNameNull() {
                return this.IsNull(this.tableStatisticsTabAttributes.NameColumn);
            }
            
            public void SetNameNull() {
                this[this.tableStatisticsTabAttributes.NameColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the Index getter. An empty cell is distinct from 0.
            /// </summary>
            public bool IsIndexNull() {
                return this.IsNull(this.tableStatisticsTabAttributes.IndexColumn);
            }
            
            public void SetIndexNull() {
                this[this.tableStatisticsTabAttributes.IndexColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the Attributes getter.
            /// </summary>
            public bool IsAttributesNull() {
                return this.IsNull(this.tableStatisticsTabAttributes.AttributesColumn);
            }
            
            public void SetAttributesNull() {
                this[this.tableStatisticsTabAttributes.AttributesColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the VisibleOnScreen getter.
            /// </summary>
            public bool IsVisibleOnScreenNull() {
                return this.IsNull(this.tableStatisticsTabAttributes.VisibleOnScreenColumn);
            }
            
            public void SetVisibleOnScreenNull() {
                this[this.tableStatisticsTabAttributes.VisibleOnScreenColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the VisibleOnPrintout getter.
            /// </summary>
            public bool IsVisibleOnPrintoutNull() {
                return this.IsNull(this.tableStatisticsTabAttributes.VisibleOnPrintoutColumn);
            }
            
            /// <summary>
            /// Clears the cell to DBNull, after which its getter throws.
            /// </summary>
            public void SetVisibleOnPrintoutNull() {
                this[this.tableStatisticsTabAttributes.VisibleOnPrintoutColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Carries the StatisticsTabAttributesRow and action for the four typed events.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class StatisticsTabAttributesRowChangeEvent : System.EventArgs {
            
            private StatisticsTabAttributesRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public StatisticsTabAttributesRowChangeEvent(StatisticsTabAttributesRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public StatisticsTabAttributesRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        [System.Serializable()]
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class StatisticsAttributePrecisionDataTable : System.Data.TypedTableBase<StatisticsAttributePrecisionRow> {
            
            /// <summary>
            /// Same two-column layout as AttributePrecision: Attribute string at 0 and Precision
            /// int at 1.
            /// </summary>
            private System.Data.DataColumn columnAttribute;
            
            private System.Data.DataColumn columnPrecision;
            
            /// <summary>
            /// Builds a new empty table named StatisticsAttributePrecision with its two columns.
            /// </summary>
            public StatisticsAttributePrecisionDataTable() {
                this.TableName = "StatisticsAttributePrecision";
                this.InitClass();
            }
            
            /// <summary>
            /// Restores columns from info and only rebinds the fields.
            /// </summary>
            protected StatisticsAttributePrecisionDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Copies only table-level settings. The column fields stay null until InitVars runs,
            /// and table must belong to a data set.
            /// </summary>
            internal StatisticsAttributePrecisionDataTable(System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
                this.DisplayExpression = table.DisplayExpression;
            }
            
            /// <summary>
            /// Includes rows marked Deleted but not yet accepted.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// No key is declared on Attribute, so duplicates are accepted.
            /// </summary>
            public System.Data.DataColumn AttributeColumn {
                get {
                    return this.columnAttribute;
                }
            }
            
            public System.Data.DataColumn PrecisionColumn {
                get {
                    return this.columnPrecision;
                }
            }
            
            /// <summary>
            /// Casts the row at index. Out-of-range indexes throw from Rows.
            /// </summary>
            public StatisticsAttributePrecisionRow this[int index] {
                get {
                    return ((StatisticsAttributePrecisionRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// Raised after the base RowChanged event.
            /// </summary>
            public event StatisticsAttributePrecisionRowChangeEventHandler StatisticsAttributePrecisionRowChanged;
            
            /// <summary>
            /// Raised before a change is applied.
            /// </summary>
            public event StatisticsAttributePrecisionRowChangeEventHandler StatisticsAttributePrecisionRowChanging;
            
            /// <summary>
            /// Raised after a deletion, including through RemoveStatisticsAttributePrecisionRow.
            /// </summary>
            public event StatisticsAttributePrecisionRowChangeEventHandler StatisticsAttributePrecisionRowDeleted;
            
            /// <summary>
            /// Raised before a deletion.
            /// </summary>
            public event StatisticsAttributePrecisionRowChangeEventHandler StatisticsAttributePrecisionRowDeleting;
            
            /// <summary>
            /// Appends a detached row from NewStatisticsAttributePrecisionRow.
            /// </summary>
            public void AddStatisticsAttributePrecisionRow(StatisticsAttributePrecisionRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Stores the attribute at position 0 and the precision at 1, then adds the row. For
            /// example, (a, 3) gives Precision 3.
            /// </summary>
            public StatisticsAttributePrecisionRow AddStatisticsAttributePrecisionRow(string Attribute, int Precision) {
                StatisticsAttributePrecisionRow rowStatisticsAttributePrecisionRow = ((StatisticsAttributePrecisionRow)(this.NewRow()));
                rowStatisticsAttributePrecisionRow.ItemArray = new object[] {
                        Attribute,
                        Precision};
                // Adding raises the Changing and Changed events with action Add.
                this.Rows.Add(rowStatisticsAttributePrecisionRow);
                return rowStatisticsAttributePrecisionRow;
            }
            
            /// <summary>
            /// Rebinds the fields to the clone's own columns. Rows are not copied.
            /// </summary>
            public override System.Data.DataTable Clone() {
                StatisticsAttributePrecisionDataTable cln = ((StatisticsAttributePrecisionDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Makes base cloning produce this table type.
            /// </summary>
            protected override System.Data.DataTable CreateInstance() {
                return new StatisticsAttributePrecisionDataTable();
            }
            
            /// <summary>
            /// A missing column name leaves its field null.
            /// </summary>
            internal void InitVars() {
                this.columnAttribute = this.Columns["Attribute"];
                this.columnPrecision = this.Columns["Precision"];
            }
            
            /// <summary>
            /// Two element-mapped columns with no defaults or constraints.
            /// </summary>
            private void InitClass() {
                this.columnAttribute = new System.Data.DataColumn("Attribute", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnAttribute);
                this.columnPrecision = new System.Data.DataColumn("Precision", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnPrecision);
            }
            
            /// <summary>
            /// Returns a detached row with both cells empty.
            /// </summary>
            public StatisticsAttributePrecisionRow NewStatisticsAttributePrecisionRow() {
                return ((StatisticsAttributePrecisionRow)(this.NewRow()));
            }
            
            /// <summary>
            /// Makes every row of this table a StatisticsAttributePrecisionRow.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new StatisticsAttributePrecisionRow(builder);
            }
            
            /// <summary>
            /// Reports the row type for typed row arrays.
            /// </summary>
            protected override System.Type GetRowType() {
                return typeof(StatisticsAttributePrecisionRow);
            }
            
            /// <summary>
            /// The base handlers run first, then the typed event if it has subscribers.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.StatisticsAttributePrecisionRowChanged != null)) {
                    this.StatisticsAttributePrecisionRowChanged(this, new StatisticsAttributePrecisionRowChangeEvent(((StatisticsAttributePrecisionRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// The base RowChanging handlers run before StatisticsAttributePrecisionRowChanging.
            /// </summary>
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.StatisticsAttributePrecisionRowChanging != null)) {
                    this.StatisticsAttributePrecisionRowChanging(this, new StatisticsAttributePrecisionRowChangeEvent(((StatisticsAttributePrecisionRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards to StatisticsAttributePrecisionRowDeleted after the base event.
            /// </summary>
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.StatisticsAttributePrecisionRowDeleted != null)) {
                    this.StatisticsAttributePrecisionRowDeleted(this, new StatisticsAttributePrecisionRowChangeEvent(((StatisticsAttributePrecisionRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards to StatisticsAttributePrecisionRowDeleting while the row is intact.
            /// </summary>
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.StatisticsAttributePrecisionRowDeleting != null)) {
                    this.StatisticsAttributePrecisionRowDeleting(this, new StatisticsAttributePrecisionRowChangeEvent(((StatisticsAttributePrecisionRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Deletes and removes the row in one step.
            /// </summary>
            public void RemoveStatisticsAttributePrecisionRow(StatisticsAttributePrecisionRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class StatisticsAttributePrecisionRow : System.Data.DataRow {
            /// <summary>
            /// The owning table, cached at construction.
            /// </summary>
            private StatisticsAttributePrecisionDataTable tableStatisticsAttributePrecision;
            
            /// <summary>
            /// Only the table creates rows, through NewRowFromBuilder.
            /// </summary>
            internal StatisticsAttributePrecisionRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableStatisticsAttributePrecision = ((StatisticsAttributePrecisionDataTable)(this.Table));
            }
            
            /// <summary>
            /// An empty Attribute cell throws StrongTypingException.
            /// </summary>
            public string Attribute {
                get {
                    try {
                        return ((string)(this[this.tableStatisticsAttributePrecision.AttributeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Attribute' in table 'StatisticsAttributePrecision' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStatisticsAttributePrecision.AttributeColumn] = value;
                }
            }
            
            /// <summary>
            /// The int column fails the cast only on an empty cell.
            /// </summary>
            public int Precision {
                get {
                    try {
                        return ((int)(this[this.tableStatisticsAttributePrecision.PrecisionColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Precision' in table 'StatisticsAttributePrecision' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStatisticsAttributePrecision.PrecisionColumn] = value;
                }
            }
            
            /// <summary>
            /// Guard for the Attribute getter.
            /// </summary>
            public bool IsAttributeNull() {
                return this.IsNull(this.tableStatisticsAttributePrecision.AttributeColumn);
            }
            
            public void SetAttributeNull() {
                this[this.tableStatisticsAttributePrecision.AttributeColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for the Precision getter. An empty cell is distinct from 0.
            /// </summary>
            public bool IsPrecisionNull() {
                return this.IsNull(this.tableStatisticsAttributePrecision.PrecisionColumn);
            }
            
            /// <summary>
            /// Clears Precision to DBNull, after which the getter throws.
            /// </summary>
            public void SetPrecisionNull() {
                this[this.tableStatisticsAttributePrecision.PrecisionColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Carries the StatisticsAttributePrecisionRow and action for the four typed events, both
        /// fixed at construction.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class StatisticsAttributePrecisionRowChangeEvent : System.EventArgs {
            
            private StatisticsAttributePrecisionRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public StatisticsAttributePrecisionRowChangeEvent(StatisticsAttributePrecisionRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            /// <summary>
            /// The live row from the table, not a copy.
            /// </summary>
            public StatisticsAttributePrecisionRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            /// <summary>
            /// The action copied from the base event, such as Add, Change or Delete.
            /// </summary>
            public System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}
