// Generated from CombinatoricsParametersDS.xsd with Mono's `xsd /dataset`: the data set members
// that CombinatoricsParametersDS.cs does not hold (schema set-up, relations, the leftover tables) and
// the nested table, row and event types; tables derive from TypedTableBase<TRow>.
namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob
{
    public partial class CombinatoricsParametersDS
    {
        /// <summary>
        /// Returns the cached field rather than looking the table up. After ReadXmlSerializable
        /// reads XML without a Leftovers table, InitVars sets the field to null, so callers must
        /// allow for null.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public LeftoversDataTable Leftovers {
            get {
                return this.tableLeftovers;
            }
        }
        
        /// <summary>
        /// Uses the same caching as Leftovers. It also reads null when LeftoverIngredient was
        /// missing from the last XML read. Browsable(false) hides it from property grids.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public LeftoverIngredientDataTable LeftoverIngredient {
            get {
                return this.tableLeftoverIngredient;
            }
        }
        
        /// <summary>
        /// base.Clone copies the schema without any rows. InitVars then rebinds the cached table
        /// and relation fields to the copy's own collections, so the copy's typed accessors point
        /// at the copy's tables and not at this instance's.
        /// </summary>
        public override System.Data.DataSet Clone() {
            CombinatoricsParametersDS cln = ((CombinatoricsParametersDS)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        /// <summary>
        /// Rebinds the table fields and the column fields inside each table. ReadXmlSerializable,
        /// Clone and SchemaChanged all end by calling it.
        /// </summary>
        internal void InitVars() {
            this.InitVars(true);
        }
        
        /// <summary>
        /// Returns false so that designer serialization does not write the Tables collection as a
        /// property. The tables are recreated in code by InitClass instead.
        /// </summary>
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        /// <summary>
        /// Returns false for the same reason: the five relations come from InitClass, so they are
        /// not persisted as a property.
        /// </summary>
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        /// <summary>
        /// Builds the schema description that XML serialization needs. The complete data set schema
        /// is added to xs, and the returned complex type states only that the element holds any
        /// content from the data set's namespace, leaving the detail to the added schema.
        /// </summary>
        public static System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(System.Xml.Schema.XmlSchemaSet xs) {
            // A throwaway instance supplies the schema, because the method is static and has no
            // data set of its own.
            CombinatoricsParametersDS ds = new CombinatoricsParametersDS();
            xs.Add(ds.GetSchemaSerializable());
            System.Xml.Schema.XmlSchemaComplexType type = new System.Xml.Schema.XmlSchemaComplexType();
            System.Xml.Schema.XmlSchemaSequence sequence = new System.Xml.Schema.XmlSchemaSequence();
            // XmlSchemaAny with Namespace set to ds.Namespace admits elements of that one
            // namespace. It is wrapped in a sequence because an XSD complex type's content
            // particle must be a group such as a sequence.
            System.Xml.Schema.XmlSchemaAny any = new System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            return type;
        }
        
        /// <summary>
        /// Replaces the whole content with what the reader holds. The XML first goes into a plain
        /// DataSet, where its schema is read or inferred. Then only the tables with the eight known
        /// names are created as typed tables here, and Merge fills them with columns and rows.
        /// </summary>
        protected override void ReadXmlSerializable(System.Xml.XmlReader reader) {
            // Reset removes all tables, relations and constraints, so only what the XML contains
            // is rebuilt, and relations return only if ds has them and Merge copies them in. Until
            // InitVars runs at the end, the cached table fields still refer to the removed tables.
            this.Reset();
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.ReadXml(reader);
            // A typed table is created only when the XML had that table. Its DataTable constructor
            // copies the name, namespace and settings so that Merge matches it by name instead of
            // adding an untyped twin. Example: XML holding only Ingredient and Constraint yields
            // just those two typed tables.
            if ((ds.Tables["Ingredient"] != null)) {
                this.Tables.Add(new IngredientDataTable(ds.Tables["Ingredient"]));
            }
            if ((ds.Tables["AttachedIngredient"] != null)) {
                this.Tables.Add(new AttachedIngredientDataTable(ds.Tables["AttachedIngredient"]));
            }
            if ((ds.Tables["IngredientGroup"] != null)) {
                this.Tables.Add(new IngredientGroupDataTable(ds.Tables["IngredientGroup"]));
            }
            if ((ds.Tables["SumLimits"] != null)) {
                this.Tables.Add(new SumLimitsDataTable(ds.Tables["SumLimits"]));
            }
            if ((ds.Tables["IngredientCombiList"] != null)) {
                this.Tables.Add(new IngredientCombiListDataTable(ds.Tables["IngredientCombiList"]));
            }
            if ((ds.Tables["Constraint"] != null)) {
                this.Tables.Add(new ConstraintDataTable(ds.Tables["Constraint"]));
            }
            // The two leftover tables follow the same rule. When they are absent, their typed
            // properties read null after InitVars.
            if ((ds.Tables["Leftovers"] != null)) {
                this.Tables.Add(new LeftoversDataTable(ds.Tables["Leftovers"]));
            }
            if ((ds.Tables["LeftoverIngredient"] != null)) {
                this.Tables.Add(new LeftoverIngredientDataTable(ds.Tables["LeftoverIngredient"]));
            }
            // The data-set settings are copied before Merge, so the merged rows are compared under
            // the locale and case rule that came with the XML.
            this.DataSetName = ds.DataSetName;
            this.Prefix = ds.Prefix;
            this.Namespace = ds.Namespace;
            this.Locale = ds.Locale;
            this.CaseSensitive = ds.CaseSensitive;
            // EnforceConstraints also comes from the XML, and it applies to whatever keys the
            // merge brings in. The typed tables created above start without the unique keys that
            // InitClass would have added.
            this.EnforceConstraints = ds.EnforceConstraints;
            // With preserveChanges false, incoming values win. MissingSchemaAction.Add brings in
            // every column, constraint and relation missing here, plus any table with a name not
            // listed above, which ends up as a plain DataTable.
            this.Merge(ds, false, System.Data.MissingSchemaAction.Add);
            // This must run last, because only after Merge do the typed tables have columns.
            // Binding the column fields any earlier would leave them all null.
            this.InitVars();
        }
        
        /// <summary>
        /// Writes the schema into memory and parses it back, so it can be handed over as an
        /// XmlSchema object.
        /// </summary>
        protected override System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // A null encoding makes XmlTextWriter write UTF-8.
            this.WriteXmlSchema(new System.Xml.XmlTextWriter(stream, null));
            // Rewinding is required because writing leaves the stream position at the end. Without
            // it the reader would find no content and XmlSchema.Read would fail.
            stream.Position = 0;
            // A null validation handler makes XmlSchema.Read throw on an invalid schema instead of
            // reporting the error to a callback.
            return System.Xml.Schema.XmlSchema.Read(new System.Xml.XmlTextReader(stream), null);
        }
        
        /// <summary>
        /// Re-reads each table by name and casts it to its typed class. A missing table yields null
        /// rather than an error, but a table with that name that is not the typed class makes the
        /// cast throw InvalidCastException.
        /// </summary>
        internal void InitVars(bool initTable) {
            this.tableIngredient = ((IngredientDataTable)(this.Tables["Ingredient"]));
            // With initTable true, each table's own InitVars rebinds its column fields as well.
            // With false, only the table and relation references here are refreshed.
            if ((initTable == true)) {
                if ((this.tableIngredient != null)) {
                    this.tableIngredient.InitVars();
                }
            }
            this.tableAttachedIngredient = ((AttachedIngredientDataTable)(this.Tables["AttachedIngredient"]));
            if ((initTable == true)) {
                if ((this.tableAttachedIngredient != null)) {
                    this.tableAttachedIngredient.InitVars();
                }
            }
            this.tableIngredientGroup = ((IngredientGroupDataTable)(this.Tables["IngredientGroup"]));
            if ((initTable == true)) {
                if ((this.tableIngredientGroup != null)) {
                    this.tableIngredientGroup.InitVars();
                }
            }
            this.tableSumLimits = ((SumLimitsDataTable)(this.Tables["SumLimits"]));
            if ((initTable == true)) {
                if ((this.tableSumLimits != null)) {
                    this.tableSumLimits.InitVars();
                }
            }
            this.tableIngredientCombiList = ((IngredientCombiListDataTable)(this.Tables["IngredientCombiList"]));
            if ((initTable == true)) {
                if ((this.tableIngredientCombiList != null)) {
                    this.tableIngredientCombiList.InitVars();
                }
            }
            this.tableConstraint = ((ConstraintDataTable)(this.Tables["Constraint"]));
            if ((initTable == true)) {
                if ((this.tableConstraint != null)) {
                    this.tableConstraint.InitVars();
                }
            }
            this.tableLeftovers = ((LeftoversDataTable)(this.Tables["Leftovers"]));
            if ((initTable == true)) {
                if ((this.tableLeftovers != null)) {
                    this.tableLeftovers.InitVars();
                }
            }
            this.tableLeftoverIngredient = ((LeftoverIngredientDataTable)(this.Tables["LeftoverIngredient"]));
            if ((initTable == true)) {
                if ((this.tableLeftoverIngredient != null)) {
                    this.tableLeftoverIngredient.InitVars();
                }
            }
            // Relations are also looked up by name, and each is null when absent, for example
            // after an XML read that defined none. Row navigation members that look up the same
            // names would then receive a null relation.
            this.relationIngredientGroup_Ingredient = this.Relations["IngredientGroup_Ingredient"];
            this.relationIngredient_DependentIngredient = this.Relations["Ingredient_DependentIngredient"];
            this.relationFK_Ingredient_Constraint = this.Relations["FK_Ingredient_Constraint"];
            this.relationFK_Leftovers_LeftoverIngredient = this.Relations["FK_Leftovers_LeftoverIngredient"];
            this.relationIngredient_LeftoverIngredient = this.Relations["Ingredient_LeftoverIngredient"];
        }
        
        /// <summary>
        /// Builds the fixed schema: the data-set settings, the eight typed tables in order, and
        /// then the five relations between them.
        /// </summary>
        private void InitClass() {
            this.DataSetName = "CombinatoricsParametersDS";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/CombinatoricsParametersDS.xsd";
            // A fixed en-US locale keeps comparisons independent of the machine's culture.
            // CaseSensitive false makes string comparisons in keys and expressions ignore case.
            this.Locale = new System.Globalization.CultureInfo("en-US");
            this.CaseSensitive = false;
            // With EnforceConstraints true, the unique keys on Ingredient, IngredientGroup and
            // Leftovers are checked on every add or change.
            this.EnforceConstraints = true;
            // The tables are added before the relations below, because a DataRelation can be added
            // only when both of its tables belong to this data set.
            this.tableIngredient = new IngredientDataTable();
            this.Tables.Add(this.tableIngredient);
            this.tableAttachedIngredient = new AttachedIngredientDataTable();
            this.Tables.Add(this.tableAttachedIngredient);
            this.tableIngredientGroup = new IngredientGroupDataTable();
            this.Tables.Add(this.tableIngredientGroup);
            this.tableSumLimits = new SumLimitsDataTable();
            this.Tables.Add(this.tableSumLimits);
            this.tableIngredientCombiList = new IngredientCombiListDataTable();
            this.Tables.Add(this.tableIngredientCombiList);
            this.tableConstraint = new ConstraintDataTable();
            this.Tables.Add(this.tableConstraint);
            this.tableLeftovers = new LeftoversDataTable();
            this.Tables.Add(this.tableLeftovers);
            this.tableLeftoverIngredient = new LeftoverIngredientDataTable();
            this.Tables.Add(this.tableLeftoverIngredient);
            // Every relation is built with createConstraints false, so no foreign key is made. A
            // child may name a parent key that does not exist, and deleting a parent neither
            // cascades nor fails. The relations serve only for navigation through GetParentRow and
            // GetChildRows.
            this.relationIngredientGroup_Ingredient = new System.Data.DataRelation("IngredientGroup_Ingredient", new System.Data.DataColumn[] {
                        this.tableIngredientGroup.IngredientGroupIDColumn}, new System.Data.DataColumn[] {
                        this.tableIngredient.IngredientGroupIDColumn}, false);
            this.Relations.Add(this.relationIngredientGroup_Ingredient);
            // Attached ingredients point to their parent through ParentIngredient_OID, not through
            // their own Ingredient_OID, which is just an ordinary column of the child.
            this.relationIngredient_DependentIngredient = new System.Data.DataRelation("Ingredient_DependentIngredient", new System.Data.DataColumn[] {
                        this.tableIngredient.Ingredient_OIDColumn}, new System.Data.DataColumn[] {
                        this.tableAttachedIngredient.ParentIngredient_OIDColumn}, false);
            this.Relations.Add(this.relationIngredient_DependentIngredient);
            // Constraints link to ingredients on the same-named column, Ingredient_OID, and one
            // ingredient can own any number of constraint rows.
            this.relationFK_Ingredient_Constraint = new System.Data.DataRelation("FK_Ingredient_Constraint", new System.Data.DataColumn[] {
                        this.tableIngredient.Ingredient_OIDColumn}, new System.Data.DataColumn[] {
                        this.tableConstraint.Ingredient_OIDColumn}, false);
            this.Relations.Add(this.relationFK_Ingredient_Constraint);
            // The parent key InkLeftoverOid matches the child column LeftoversOid. The names
            // differ, so the two columns are paired only by this relation.
            this.relationFK_Leftovers_LeftoverIngredient = new System.Data.DataRelation("FK_Leftovers_LeftoverIngredient", new System.Data.DataColumn[] {
                        this.tableLeftovers.InkLeftoverOidColumn}, new System.Data.DataColumn[] {
                        this.tableLeftoverIngredient.LeftoversOidColumn}, false);
            this.Relations.Add(this.relationFK_Leftovers_LeftoverIngredient);
            // Together with the relation above, this makes LeftoverIngredient a link table in
            // which each row ties one ingredient to one leftover and carries an amount.
            this.relationIngredient_LeftoverIngredient = new System.Data.DataRelation("Ingredient_LeftoverIngredient", new System.Data.DataColumn[] {
                        this.tableIngredient.Ingredient_OIDColumn}, new System.Data.DataColumn[] {
                        this.tableLeftoverIngredient.Ingredient_OIDColumn}, false);
            this.Relations.Add(this.relationIngredient_LeftoverIngredient);
        }
        
        /// <summary>
        /// These per-table ShouldSerialize methods return false for the same reason as
        /// ShouldSerializeTables: the typed table properties are not written by designer
        /// serialization.
        /// </summary>
        private bool ShouldSerializeIngredient() {
            return false;
        }
        
        private bool ShouldSerializeAttachedIngredient() {
            return false;
        }
        
        private bool ShouldSerializeIngredientGroup() {
            return false;
        }
        
        private bool ShouldSerializeSumLimits() {
            return false;
        }
        
        private bool ShouldSerializeIngredientCombiList() {
            return false;
        }
        
        private bool ShouldSerializeConstraint() {
            return false;
        }
        
        private bool ShouldSerializeLeftovers() {
            return false;
        }
        
        private bool ShouldSerializeLeftoverIngredient() {
            return false;
        }
        
        /// <summary>
        /// Only a removal refreshes the cached fields, so a removed table stops being returned by
        /// its typed property. Added tables are not picked up here.
        /// </summary>
        private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        /// <summary>
        /// Each delegate type carries the typed change event of one table, so handlers receive the
        /// row already cast to its typed class.
        /// </summary>
        public delegate void IngredientRowChangeEventHandler(object sender, IngredientRowChangeEvent e);
        
        public delegate void AttachedIngredientRowChangeEventHandler(object sender, AttachedIngredientRowChangeEvent e);
        
        public delegate void IngredientGroupRowChangeEventHandler(object sender, IngredientGroupRowChangeEvent e);
        
        public delegate void SumLimitsRowChangeEventHandler(object sender, SumLimitsRowChangeEvent e);
        
        public delegate void IngredientCombiListRowChangeEventHandler(object sender, IngredientCombiListRowChangeEvent e);
        
        public delegate void ConstraintRowChangeEventHandler(object sender, ConstraintRowChangeEvent e);
        
        public delegate void LeftoversRowChangeEventHandler(object sender, LeftoversRowChangeEvent e);
        
        public delegate void LeftoverIngredientRowChangeEventHandler(object sender, LeftoverIngredientRowChangeEvent e);
        
        [System.Serializable()]
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class IngredientDataTable : System.Data.TypedTableBase<IngredientRow> {
            
            /// <summary>
            /// Ingredient table, one row per ingredient keyed by Ingredient_OID, holding group,
            /// colour, price, calculation flags, concentration limits and amounts. These fields
            /// cache the columns so the typed row properties avoid name lookups. InitClass and
            /// InitVars fill them.
            /// </summary>
            private System.Data.DataColumn columnIngredient_OID;
            
            private System.Data.DataColumn columnIngredientType;
            
            private System.Data.DataColumn columnIngredientGroupID;
            
            private System.Data.DataColumn columnName;
            
            private System.Data.DataColumn columnColorGroup;
            
            private System.Data.DataColumn columnDisplayColorOverWhiteBlack;
            
            private System.Data.DataColumn columnPrice;
            
            private System.Data.DataColumn columnInCalculation;
            
            private System.Data.DataColumn columnMandatory;
            
            private System.Data.DataColumn columnLowConcLimit;
            
            private System.Data.DataColumn columnUpperConcLimit;
            
            private System.Data.DataColumn columnPot1;
            
            private System.Data.DataColumn columnPot2;
            
            private System.Data.DataColumn columnPot3;
            
            /// <summary>
            /// The fix and fixConc columns keep lower-case names in both the column and the
            /// property, so code must use them exactly as spelled.
            /// </summary>
            private System.Data.DataColumn columnfix;
            
            private System.Data.DataColumn columnfixConc;
            
            private System.Data.DataColumn columnInStockAmount;
            
            private System.Data.DataColumn columnPasteConcentration;
            
            private System.Data.DataColumn columnFormulationConcentration;
            
            private System.Data.DataColumn columnDensity;
            
            private System.Data.DataColumn columnHeavyInkAmount;
            
            private System.Data.DataColumn columnPasteInkAmount;
            
            private System.Data.DataColumn columnSequence;
            
            private System.Data.DataColumn columnPRInkAmount;
            
            private System.Data.DataColumn columnUseLeftoverAsColorant;
            
            private System.Data.DataColumn columnFixFormulationConcentration;
            
            private System.Data.DataColumn columnProductCode;
            
            /// <summary>
            /// Used for new, empty tables: it names the table and builds all 27 columns and the key
            /// through InitClass.
            /// </summary>
            public IngredientDataTable() {
                this.TableName = "Ingredient";
                this.InitClass();
            }
            
            /// <summary>
            /// Runs during binary deserialization. The base restores the columns and rows, and
            /// InitVars then binds the column fields to them by name.
            /// </summary>
            protected IngredientDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Used by ReadXmlSerializable to copy table-level settings from a table read from XML.
            /// No columns are created here; they arrive later through Merge. The source must belong
            /// to a DataSet, because its settings are compared with table.DataSet.
            /// </summary>
            internal IngredientDataTable(System.Data.DataTable table) {
                this.TableName = table.TableName;
                // Case sensitivity, locale and namespace are copied only when the source overrides
                // its data set's value. Otherwise this table follows the data set it joins.
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared by their ToString names, so two cultures both named en-US
                // count as equal.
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
            /// Counts every row in Rows, including rows marked Deleted that have not yet been
            /// accepted.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// Each column accessor returns the cached DataColumn, which is null if InitVars ran on
            /// a table that lacks that column.
            /// </summary>
            public System.Data.DataColumn Ingredient_OIDColumn {
                get {
                    return this.columnIngredient_OID;
                }
            }
            
            public System.Data.DataColumn IngredientTypeColumn {
                get {
                    return this.columnIngredientType;
                }
            }
            
            public System.Data.DataColumn IngredientGroupIDColumn {
                get {
                    return this.columnIngredientGroupID;
                }
            }
            
            public System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public System.Data.DataColumn ColorGroupColumn {
                get {
                    return this.columnColorGroup;
                }
            }
            
            public System.Data.DataColumn DisplayColorOverWhiteBlackColumn {
                get {
                    return this.columnDisplayColorOverWhiteBlack;
                }
            }
            
            public System.Data.DataColumn PriceColumn {
                get {
                    return this.columnPrice;
                }
            }
            
            public System.Data.DataColumn InCalculationColumn {
                get {
                    return this.columnInCalculation;
                }
            }
            
            public System.Data.DataColumn MandatoryColumn {
                get {
                    return this.columnMandatory;
                }
            }
            
            public System.Data.DataColumn LowConcLimitColumn {
                get {
                    return this.columnLowConcLimit;
                }
            }
            
            public System.Data.DataColumn UpperConcLimitColumn {
                get {
                    return this.columnUpperConcLimit;
                }
            }
            
            public System.Data.DataColumn Pot1Column {
                get {
                    return this.columnPot1;
                }
            }
            
            public System.Data.DataColumn Pot2Column {
                get {
                    return this.columnPot2;
                }
            }
            
            public System.Data.DataColumn Pot3Column {
                get {
                    return this.columnPot3;
                }
            }
            
            public System.Data.DataColumn fixColumn {
                get {
                    return this.columnfix;
                }
            }
            
            public System.Data.DataColumn fixConcColumn {
                get {
                    return this.columnfixConc;
                }
            }
            
            public System.Data.DataColumn InStockAmountColumn {
                get {
                    return this.columnInStockAmount;
                }
            }
            
            public System.Data.DataColumn PasteConcentrationColumn {
                get {
                    return this.columnPasteConcentration;
                }
            }
            
            public System.Data.DataColumn FormulationConcentrationColumn {
                get {
                    return this.columnFormulationConcentration;
                }
            }
            
            public System.Data.DataColumn DensityColumn {
                get {
                    return this.columnDensity;
                }
            }
            
            public System.Data.DataColumn HeavyInkAmountColumn {
                get {
                    return this.columnHeavyInkAmount;
                }
            }
            
            public System.Data.DataColumn PasteInkAmountColumn {
                get {
                    return this.columnPasteInkAmount;
                }
            }
            
            public System.Data.DataColumn SequenceColumn {
                get {
                    return this.columnSequence;
                }
            }
            
            public System.Data.DataColumn PRInkAmountColumn {
                get {
                    return this.columnPRInkAmount;
                }
            }
            
            public System.Data.DataColumn UseLeftoverAsColorantColumn {
                get {
                    return this.columnUseLeftoverAsColorant;
                }
            }
            
            public System.Data.DataColumn FixFormulationConcentrationColumn {
                get {
                    return this.columnFixFormulationConcentration;
                }
            }
            
            public System.Data.DataColumn ProductCodeColumn {
                get {
                    return this.columnProductCode;
                }
            }
            
            /// <summary>
            /// Indexes Rows directly, so deleted but unaccepted rows are included, and an index
            /// outside 0 to Count-1 throws.
            /// </summary>
            public IngredientRow this[int index] {
                get {
                    return ((IngredientRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// These typed counterparts of the DataTable row events are raised from the OnRow
            /// overrides below, after the base events.
            /// </summary>
            public event IngredientRowChangeEventHandler IngredientRowChanged;
            
            /// <summary>
            /// Raised before an add or change takes effect, which gives a handler the chance to
            /// inspect the proposed values.
            /// </summary>
            public event IngredientRowChangeEventHandler IngredientRowChanging;
            
            /// <summary>
            /// Raised after a row is marked Deleted, when its current values can no longer be read.
            /// </summary>
            public event IngredientRowChangeEventHandler IngredientRowDeleted;
            
            /// <summary>
            /// Raised before deletion, while the row's values can still be read.
            /// </summary>
            public event IngredientRowChangeEventHandler IngredientRowDeleting;
            
            /// <summary>
            /// The row must come from NewIngredientRow and not be attached yet. Its Ingredient_OID
            /// must be set, because the column disallows null, and must not repeat an existing OID.
            /// </summary>
            public void AddIngredientRow(IngredientRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Builds and adds a row in one call. Values go into ItemArray in InitClass column
            /// order, so the argument order must match that order exactly.
            /// </summary>
            public IngredientRow AddIngredientRow(
                        System.Guid Ingredient_OID, 
                        int IngredientType, 
                        IngredientGroupRow parentIngredientGroupRowByIngredientGroup_Ingredient, 
                        string Name, 
                        int ColorGroup, 
                        string DisplayColorOverWhiteBlack, 
                        decimal Price, 
                        bool InCalculation, 
                        bool Mandatory, 
                        double LowConcLimit, 
                        double UpperConcLimit, 
                        bool Pot1, 
                        bool Pot2, 
                        bool Pot3, 
                        bool fix, 
                        double fixConc, 
                        double InStockAmount, 
                        double PasteConcentration, 
                        double FormulationConcentration, 
                        double Density, 
                        double HeavyInkAmount, 
                        double PasteInkAmount, 
                        int Sequence, 
                        double PRInkAmount, 
                        bool UseLeftoverAsColorant, 
                        bool FixFormulationConcentration, 
                        string ProductCode) {
                // NewRow returns an IngredientRow because NewRowFromBuilder is overridden below.
                IngredientRow rowIngredientRow = ((IngredientRow)(this.NewRow()));
                // The third entry is the parent group's first column, IngredientGroupID. Example:
                // a group row with ID 4 makes this row's IngredientGroupID 4. A null group row
                // throws NullReferenceException before anything is added.
                rowIngredientRow.ItemArray = new object[] {
                        Ingredient_OID,
                        IngredientType,
                        parentIngredientGroupRowByIngredientGroup_Ingredient[0],
                        Name,
                        ColorGroup,
                        DisplayColorOverWhiteBlack,
                        Price,
                        InCalculation,
                        Mandatory,
                        LowConcLimit,
                        UpperConcLimit,
                        Pot1,
                        Pot2,
                        Pot3,
                        fix,
                        fixConc,
                        InStockAmount,
                        PasteConcentration,
                        FormulationConcentration,
                        Density,
                        HeavyInkAmount,
                        PasteInkAmount,
                        Sequence,
                        PRInkAmount,
                        UseLeftoverAsColorant,
                        FixFormulationConcentration,
                        ProductCode};
                // Adding checks the unique key, so a second row with the same Ingredient_OID
                // throws ConstraintException and is not added.
                this.Rows.Add(rowIngredientRow);
                return rowIngredientRow;
            }
            
            /// <summary>
            /// Searches the primary key set by InitClass and returns null when no row has that OID.
            /// On a table built by ReadXmlSerializable, Find needs the merged schema to supply a
            /// key, otherwise it throws MissingPrimaryKeyException.
            /// </summary>
            public IngredientRow FindByIngredient_OID(System.Guid Ingredient_OID) {
                return ((IngredientRow)(this.Rows.Find(new object[] {
                            Ingredient_OID})));
            }
            
            /// <summary>
            /// Copies the structure without rows, and InitVars binds the copy's column fields to
            /// its own columns.
            /// </summary>
            public override System.Data.DataTable Clone() {
                IngredientDataTable cln = ((IngredientDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// DataTable calls this when it needs a fresh instance of the same class, so copies
            /// stay typed as IngredientDataTable.
            /// </summary>
            protected override System.Data.DataTable CreateInstance() {
                return new IngredientDataTable();
            }
            
            /// <summary>
            /// Re-reads every column field by name. A column missing from the table leaves its
            /// field null, and the typed row property that uses it then fails.
            /// </summary>
            internal void InitVars() {
                this.columnIngredient_OID = this.Columns["Ingredient_OID"];
                this.columnIngredientType = this.Columns["IngredientType"];
                this.columnIngredientGroupID = this.Columns["IngredientGroupID"];
                this.columnName = this.Columns["Name"];
                this.columnColorGroup = this.Columns["ColorGroup"];
                this.columnDisplayColorOverWhiteBlack = this.Columns["DisplayColorOverWhiteBlack"];
                this.columnPrice = this.Columns["Price"];
                this.columnInCalculation = this.Columns["InCalculation"];
                this.columnMandatory = this.Columns["Mandatory"];
                this.columnLowConcLimit = this.Columns["LowConcLimit"];
                this.columnUpperConcLimit = this.Columns["UpperConcLimit"];
                this.columnPot1 = this.Columns["Pot1"];
                this.columnPot2 = this.Columns["Pot2"];
                this.columnPot3 = this.Columns["Pot3"];
                this.columnfix = this.Columns["fix"];
                this.columnfixConc = this.Columns["fixConc"];
                this.columnInStockAmount = this.Columns["InStockAmount"];
                this.columnPasteConcentration = this.Columns["PasteConcentration"];
                this.columnFormulationConcentration = this.Columns["FormulationConcentration"];
                this.columnDensity = this.Columns["Density"];
                this.columnHeavyInkAmount = this.Columns["HeavyInkAmount"];
                this.columnPasteInkAmount = this.Columns["PasteInkAmount"];
                this.columnSequence = this.Columns["Sequence"];
                this.columnPRInkAmount = this.Columns["PRInkAmount"];
                this.columnUseLeftoverAsColorant = this.Columns["UseLeftoverAsColorant"];
                this.columnFixFormulationConcentration = this.Columns["FixFormulationConcentration"];
                this.columnProductCode = this.Columns["ProductCode"];
            }
            
            /// <summary>
            /// The column order here fixes the ItemArray positions that AddIngredientRow uses, from
            /// Ingredient_OID at 0 to ProductCode at 26.
            /// </summary>
            private void InitClass() {
                this.columnIngredient_OID = new System.Data.DataColumn("Ingredient_OID", typeof(System.Guid), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnIngredient_OID);
                this.columnIngredientType = new System.Data.DataColumn("IngredientType", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnIngredientType);
                this.columnIngredientGroupID = new System.Data.DataColumn("IngredientGroupID", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnIngredientGroupID);
                this.columnName = new System.Data.DataColumn("Name", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnName);
                this.columnColorGroup = new System.Data.DataColumn("ColorGroup", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnColorGroup);
                this.columnDisplayColorOverWhiteBlack = new System.Data.DataColumn("DisplayColorOverWhiteBlack", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnDisplayColorOverWhiteBlack);
                // Price is the only decimal column. The other numeric columns are int or double.
                this.columnPrice = new System.Data.DataColumn("Price", typeof(decimal), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnPrice);
                this.columnInCalculation = new System.Data.DataColumn("InCalculation", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnInCalculation);
                this.columnMandatory = new System.Data.DataColumn("Mandatory", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnMandatory);
                this.columnLowConcLimit = new System.Data.DataColumn("LowConcLimit", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnLowConcLimit);
                this.columnUpperConcLimit = new System.Data.DataColumn("UpperConcLimit", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnUpperConcLimit);
                this.columnPot1 = new System.Data.DataColumn("Pot1", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnPot1);
                this.columnPot2 = new System.Data.DataColumn("Pot2", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnPot2);
                this.columnPot3 = new System.Data.DataColumn("Pot3", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnPot3);
                this.columnfix = new System.Data.DataColumn("fix", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnfix);
                this.columnfixConc = new System.Data.DataColumn("fixConc", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnfixConc);
                this.columnInStockAmount = new System.Data.DataColumn("InStockAmount", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnInStockAmount);
                this.columnPasteConcentration = new System.Data.DataColumn("PasteConcentration", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnPasteConcentration);
                this.columnFormulationConcentration = new System.Data.DataColumn("FormulationConcentration", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnFormulationConcentration);
                this.columnDensity = new System.Data.DataColumn("Density", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnDensity);
                this.columnHeavyInkAmount = new System.Data.DataColumn("HeavyInkAmount", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnHeavyInkAmount);
                this.columnPasteInkAmount = new System.Data.DataColumn("PasteInkAmount", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnPasteInkAmount);
                this.columnSequence = new System.Data.DataColumn("Sequence", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnSequence);
                this.columnPRInkAmount = new System.Data.DataColumn("PRInkAmount", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnPRInkAmount);
                this.columnUseLeftoverAsColorant = new System.Data.DataColumn("UseLeftoverAsColorant", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnUseLeftoverAsColorant);
                this.columnFixFormulationConcentration = new System.Data.DataColumn("FixFormulationConcentration", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnFixFormulationConcentration);
                this.columnProductCode = new System.Data.DataColumn("ProductCode", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnProductCode);
                // The constraint marks Ingredient_OID as the primary key, which enables
                // FindByIngredient_OID. AllowDBNull false and Unique true restate that every row
                // needs a distinct, non-null OID.
                this.Constraints.Add(new System.Data.UniqueConstraint("IngredientKey", new System.Data.DataColumn[] {
                                this.columnIngredient_OID}, true));
                this.columnIngredient_OID.AllowDBNull = false;
                this.columnIngredient_OID.Unique = true;
            }
            
            /// <summary>
            /// Returns a detached row with every column DBNull, because no column has a default
            /// value. The row joins the table only through AddIngredientRow.
            /// </summary>
            public IngredientRow NewIngredientRow() {
                return ((IngredientRow)(this.NewRow()));
            }
            
            /// <summary>
            /// DataTable uses this factory hook for every row it creates, which is why rows of this
            /// table can always be cast to IngredientRow.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new IngredientRow(builder);
            }
            
            /// <summary>
            /// Gives DataTable the row type for the arrays it creates. This is why GetChildRows
            /// results from this table can be cast to IngredientRow[], as GetIngredientRows does.
            /// </summary>
            protected override System.Type GetRowType() {
                return typeof(IngredientRow);
            }
            
            /// <summary>
            /// Base handlers run first, then the typed event. With no subscriber, no event object
            /// is created.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.IngredientRowChanged != null)) {
                    this.IngredientRowChanged(this, new IngredientRowChangeEvent(((IngredientRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Raised before a change is committed. An exception thrown by a handler propagates and
            /// stops the change.
            /// </summary>
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.IngredientRowChanging != null)) {
                    this.IngredientRowChanging(this, new IngredientRowChangeEvent(((IngredientRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Fires after the row is marked Deleted, so handlers can read only its original
            /// values.
            /// </summary>
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.IngredientRowDeleted != null)) {
                    this.IngredientRowDeleted(this, new IngredientRowChangeEvent(((IngredientRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Fires before the row is marked Deleted, while its current values can still be read.
            /// </summary>
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.IngredientRowDeleting != null)) {
                    this.IngredientRowDeleting(this, new IngredientRowChangeEvent(((IngredientRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Remove deletes and accepts in one step, so the row leaves Rows entirely instead of
            /// staying behind as a Deleted row.
            /// </summary>
            public void RemoveIngredientRow(IngredientRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class IngredientRow : System.Data.DataRow {
            /// <summary>
            /// Typed view of one Ingredient row. The table is cached here so each property reaches
            /// its column without a name lookup.
            /// </summary>
            private IngredientDataTable tableIngredient;
            
            /// <summary>
            /// Only DataTable creates these rows, through NewRowFromBuilder, so the Table cast here
            /// always matches.
            /// </summary>
            internal IngredientRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableIngredient = ((IngredientDataTable)(this.Table));
            }
            
            /// <summary>
            /// There is no DBNull guard, because the key column disallows null and an attached row
            /// therefore holds a Guid. A detached row read before assignment fails the cast with a
            /// plain InvalidCastException.
            /// </summary>
            public System.Guid Ingredient_OID {
                get {
                    return ((System.Guid)(this[this.tableIngredient.Ingredient_OIDColumn]));
                }
                // Changing the key of an attached row is checked against the unique constraint,
                // and a duplicate value throws ConstraintException.
                set {
                    this[this.tableIngredient.Ingredient_OIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Nullable columns are read through a cast that fails on DBNull, and that
            /// InvalidCastException is rethrown as StrongTypingException naming the column. Call
            /// IsIngredientTypeNull first to avoid it.
            /// </summary>
            public int IngredientType {
                get {
                    try {
                        return ((int)(this[this.tableIngredient.IngredientTypeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'IngredientType' in table 'Ingredient' is DBNull.", e);
                    }
                }
                // Setters write the typed value straight into the column. On an attached row this
                // raises the changing and changed events.
                set {
                    this[this.tableIngredient.IngredientTypeColumn] = value;
                }
            }
            
            /// <summary>
            /// The stored group ID also drives IngredientGroupRow below. Any int is accepted,
            /// because the relation does not require a matching group to exist.
            /// </summary>
            public int IngredientGroupID {
                get {
                    try {
                        return ((int)(this[this.tableIngredient.IngredientGroupIDColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'IngredientGroupID' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.IngredientGroupIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Name may be DBNull, and reading it then throws StrongTypingException rather than
            /// returning null.
            /// </summary>
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableIngredient.NameColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Name' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.NameColumn] = value;
                }
            }
            
            public int ColorGroup {
                get {
                    try {
                        return ((int)(this[this.tableIngredient.ColorGroupColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ColorGroup' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.ColorGroupColumn] = value;
                }
            }
            
            public string DisplayColorOverWhiteBlack {
                get {
                    try {
                        return ((string)(this[this.tableIngredient.DisplayColorOverWhiteBlackColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'DisplayColorOverWhiteBlack' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.DisplayColorOverWhiteBlackColumn] = value;
                }
            }
            
            /// <summary>
            /// Read as decimal to match the column type, with no conversion to double.
            /// </summary>
            public decimal Price {
                get {
                    try {
                        return ((decimal)(this[this.tableIngredient.PriceColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Price' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.PriceColumn] = value;
                }
            }
            
            /// <summary>
            /// InCalculation and Mandatory are separate bool columns, and each can also be DBNull,
            /// which is a third state apart from true and false.
            /// </summary>
            public bool InCalculation {
                get {
                    try {
                        return ((bool)(this[this.tableIngredient.InCalculationColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'InCalculation' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.InCalculationColumn] = value;
                }
            }
            
            public bool Mandatory {
                get {
                    try {
                        return ((bool)(this[this.tableIngredient.MandatoryColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Mandatory' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.MandatoryColumn] = value;
                }
            }
            
            /// <summary>
            /// LowConcLimit and UpperConcLimit are independent columns, and nothing in the row
            /// checks how they relate to each other.
            /// </summary>
            public double LowConcLimit {
                get {
                    try {
                        return ((double)(this[this.tableIngredient.LowConcLimitColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'LowConcLimit' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.LowConcLimitColumn] = value;
                }
            }
            
            public double UpperConcLimit {
                get {
                    try {
                        return ((double)(this[this.tableIngredient.UpperConcLimitColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'UpperConcLimit' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.UpperConcLimitColumn] = value;
                }
            }
            
            /// <summary>
            /// Pot1, Pot2 and Pot3 are three separate bool columns, each read and null-checked on
            /// its own.
            /// </summary>
            public bool Pot1 {
                get {
                    try {
                        return ((bool)(this[this.tableIngredient.Pot1Column]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Pot1' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.Pot1Column] = value;
                }
            }
            
            public bool Pot2 {
                get {
                    try {
                        return ((bool)(this[this.tableIngredient.Pot2Column]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Pot2' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.Pot2Column] = value;
                }
            }
            
            public bool Pot3 {
                get {
                    try {
                        return ((bool)(this[this.tableIngredient.Pot3Column]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Pot3' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.Pot3Column] = value;
                }
            }
            
            /// <summary>
            /// fix and fixConc are separate columns, so the flag and its concentration can each be
            /// set or left DBNull independently.
            /// </summary>
            public bool fix {
                get {
                    try {
                        return ((bool)(this[this.tableIngredient.fixColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'fix' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.fixColumn] = value;
                }
            }
            
            public double fixConc {
                get {
                    try {
                        return ((double)(this[this.tableIngredient.fixConcColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'fixConc' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.fixConcColumn] = value;
                }
            }
            
            public double InStockAmount {
                get {
                    try {
                        return ((double)(this[this.tableIngredient.InStockAmountColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'InStockAmount' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.InStockAmountColumn] = value;
                }
            }
            
            /// <summary>
            /// PasteConcentration and FormulationConcentration are stored side by side, and neither
            /// is derived from the other here.
            /// </summary>
            public double PasteConcentration {
                get {
                    try {
                        return ((double)(this[this.tableIngredient.PasteConcentrationColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'PasteConcentration' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.PasteConcentrationColumn] = value;
                }
            }
            
            /// <summary>
            /// FixFormulationConcentration, further down, is a separate bool column from this
            /// value.
            /// </summary>
            public double FormulationConcentration {
                get {
                    try {
                        return ((double)(this[this.tableIngredient.FormulationConcentrationColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'FormulationConcentration' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.FormulationConcentrationColumn] = value;
                }
            }
            
            public double Density {
                get {
                    try {
                        return ((double)(this[this.tableIngredient.DensityColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Density' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.DensityColumn] = value;
                }
            }
            
            /// <summary>
            /// HeavyInkAmount, PasteInkAmount and PRInkAmount are three independent double columns,
            /// stored exactly as given.
            /// </summary>
            public double HeavyInkAmount {
                get {
                    try {
                        return ((double)(this[this.tableIngredient.HeavyInkAmountColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'HeavyInkAmount' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.HeavyInkAmountColumn] = value;
                }
            }
            
            public double PasteInkAmount {
                get {
                    try {
                        return ((double)(this[this.tableIngredient.PasteInkAmountColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'PasteInkAmount' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.PasteInkAmountColumn] = value;
                }
            }
            
            /// <summary>
            /// Sequence is an int stored as given, and this table enforces neither uniqueness nor
            /// any order for it.
            /// </summary>
            public int Sequence {
                get {
                    try {
                        return ((int)(this[this.tableIngredient.SequenceColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Sequence' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.SequenceColumn] = value;
                }
            }
            
            public double PRInkAmount {
                get {
                    try {
                        return ((double)(this[this.tableIngredient.PRInkAmountColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'PRInkAmount' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.PRInkAmountColumn] = value;
                }
            }
            
            /// <summary>
            /// A bool flag per ingredient. The leftover rows that actually belong to the ingredient
            /// come from GetLeftoverIngredientRows, not from this value.
            /// </summary>
            public bool UseLeftoverAsColorant {
                get {
                    try {
                        return ((bool)(this[this.tableIngredient.UseLeftoverAsColorantColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'UseLeftoverAsColorant' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.UseLeftoverAsColorantColumn] = value;
                }
            }
            
            public bool FixFormulationConcentration {
                get {
                    try {
                        return ((bool)(this[this.tableIngredient.FixFormulationConcentrationColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'FixFormulationConcentration' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.FixFormulationConcentrationColumn] = value;
                }
            }
            
            /// <summary>
            /// ProductCode is the last column, at ItemArray position 26, and like Name it throws
            /// when read while DBNull.
            /// </summary>
            public string ProductCode {
                get {
                    try {
                        return ((string)(this[this.tableIngredient.ProductCodeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ProductCode' in table 'Ingredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredient.ProductCodeColumn] = value;
                }
            }
            
            /// <summary>
            /// Navigates IngredientGroup_Ingredient. It returns null when IngredientGroupID is
            /// DBNull or no group has that ID, because the relation creates no foreign key.
            /// </summary>
            public IngredientGroupRow IngredientGroupRow {
                get {
                    return ((IngredientGroupRow)(this.GetParentRow(this.Table.ParentRelations["IngredientGroup_Ingredient"])));
                }
                // Setting copies the group's IngredientGroupID into this row, and passing null
                // sets IngredientGroupID to DBNull.
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["IngredientGroup_Ingredient"]);
                }
            }
            
            /// <summary>
            /// Each Is...Null and Set...Null pair checks or writes DBNull for one column. After
            /// Set...Null the typed getter for that column throws, so the pair is the only way to
            /// tell unset apart from a stored value.
            /// </summary>
            public bool IsIngredientTypeNull() {
                return this.IsNull(this.tableIngredient.IngredientTypeColumn);
            }
            
            public void SetIngredientTypeNull() {
                this[this.tableIngredient.IngredientTypeColumn] = System.Convert.DBNull;
            }
            
            public bool IsIngredientGroupIDNull() {
                return this.IsNull(this.tableIngredient.IngredientGroupIDColumn);
            }
            
            public void SetIngredientGroupIDNull() {
                this[this.tableIngredient.IngredientGroupIDColumn] = System.Convert.DBNull;
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableIngredient.NameColumn);
            }
            
            public void SetNameNull() {
                this[this.tableIngredient.NameColumn] = System.Convert.DBNull;
            }
            
            public bool IsColorGroupNull() {
                return this.IsNull(this.tableIngredient.ColorGroupColumn);
            }
            
            public void SetColorGroupNull() {
                this[this.tableIngredient.ColorGroupColumn] = System.Convert.DBNull;
            }
            
            public bool IsDisplayColorOverWhiteBlackNull() {
                return this.IsNull(this.tableIngredient.DisplayColorOverWhiteBlackColumn);
            }
            
            public void SetDisplayColorOverWhiteBlackNull() {
                this[this.tableIngredient.DisplayColorOverWhiteBlackColumn] = System.Convert.DBNull;
            }
            
            public bool IsPriceNull() {
                return this.IsNull(this.tableIngredient.PriceColumn);
            }
            
            public void SetPriceNull() {
                this[this.tableIngredient.PriceColumn] = System.Convert.DBNull;
            }
            
            public bool IsInCalculationNull() {
                return this.IsNull(this.tableIngredient.InCalculationColumn);
            }
            
            public void SetInCalculationNull() {
                this[this.tableIngredient.InCalculationColumn] = System.Convert.DBNull;
            }
            
            public bool IsMandatoryNull() {
                return this.IsNull(this.tableIngredient.MandatoryColumn);
            }
            
            public void SetMandatoryNull() {
                this[this.tableIngredient.MandatoryColumn] = System.Convert.DBNull;
            }
            
            public bool IsLowConcLimitNull() {
                return this.IsNull(this.tableIngredient.LowConcLimitColumn);
            }
            
            public void SetLowConcLimitNull() {
                this[this.tableIngredient.LowConcLimitColumn] = System.Convert.DBNull;
            }
            
            public bool IsUpperConcLimitNull() {
                return this.IsNull(this.tableIngredient.UpperConcLimitColumn);
            }
            
            public void SetUpperConcLimitNull() {
                this[this.tableIngredient.UpperConcLimitColumn] = System.Convert.DBNull;
            }
            
            public bool IsPot1Null() {
                return this.IsNull(this.tableIngredient.Pot1Column);
            }
            
            public void SetPot1Null() {
                this[this.tableIngredient.Pot1Column] = System.Convert.DBNull;
            }
            
            public bool IsPot2Null() {
                return this.IsNull(this.tableIngredient.Pot2Column);
            }
            
            public void SetPot2Null() {
                this[this.tableIngredient.Pot2Column] = System.Convert.DBNull;
            }
            
            public bool IsPot3Null() {
                return this.IsNull(this.tableIngredient.Pot3Column);
            }
            
            public void SetPot3Null() {
                this[this.tableIngredient.Pot3Column] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// The lower-case spelling carries over to IsfixNull and SetfixNull, as it does to the
            /// pair for fixConc below.
            /// </summary>
            public bool IsfixNull() {
                return this.IsNull(this.tableIngredient.fixColumn);
            }
            
            public void SetfixNull() {
                this[this.tableIngredient.fixColumn] = System.Convert.DBNull;
            }
            
            public bool IsfixConcNull() {
                return this.IsNull(this.tableIngredient.fixConcColumn);
            }
            
            public void SetfixConcNull() {
                this[this.tableIngredient.fixConcColumn] = System.Convert.DBNull;
            }
            
            public bool IsInStockAmountNull() {
                return this.IsNull(this.tableIngredient.InStockAmountColumn);
            }
            
            public void SetInStockAmountNull() {
                this[this.tableIngredient.InStockAmountColumn] = System.Convert.DBNull;
            }
            
            public bool IsPasteConcentrationNull() {
                return this.IsNull(this.tableIngredient.PasteConcentrationColumn);
            }
            
            public void SetPasteConcentrationNull() {
                this[this.tableIngredient.PasteConcentrationColumn] = System.Convert.DBNull;
            }
            
            public bool IsFormulationConcentrationNull() {
                return this.IsNull(this.tableIngredient.FormulationConcentrationColumn);
            }
            
            public void SetFormulationConcentrationNull() {
                this[this.tableIngredient.FormulationConcentrationColumn] = System.Convert.DBNull;
            }
            
            public bool IsDensityNull() {
                return this.IsNull(this.tableIngredient.DensityColumn);
            }
            
            public void SetDensityNull() {
                this[this.tableIngredient.DensityColumn] = System.Convert.DBNull;
            }
            
            public bool IsHeavyInkAmountNull() {
                return this.IsNull(this.tableIngredient.HeavyInkAmountColumn);
            }
            
            public void SetHeavyInkAmountNull() {
                this[this.tableIngredient.HeavyInkAmountColumn] = System.Convert.DBNull;
            }
            
            public bool IsPasteInkAmountNull() {
                return this.IsNull(this.tableIngredient.PasteInkAmountColumn);
            }
            
            public void SetPasteInkAmountNull() {
                this[this.tableIngredient.PasteInkAmountColumn] = System.Convert.DBNull;
            }
            
            public bool IsSequenceNull() {
                return this.IsNull(this.tableIngredient.SequenceColumn);
            }
            
            public void SetSequenceNull() {
                this[this.tableIngredient.SequenceColumn] = System.Convert.DBNull;
            }
            
            public bool IsPRInkAmountNull() {
                return this.IsNull(this.tableIngredient.PRInkAmountColumn);
            }
            
            public void SetPRInkAmountNull() {
                this[this.tableIngredient.PRInkAmountColumn] = System.Convert.DBNull;
            }
            
            public bool IsUseLeftoverAsColorantNull() {
                return this.IsNull(this.tableIngredient.UseLeftoverAsColorantColumn);
            }
            
            public void SetUseLeftoverAsColorantNull() {
                this[this.tableIngredient.UseLeftoverAsColorantColumn] = System.Convert.DBNull;
            }
            
            public bool IsFixFormulationConcentrationNull() {
                return this.IsNull(this.tableIngredient.FixFormulationConcentrationColumn);
            }
            
            public void SetFixFormulationConcentrationNull() {
                this[this.tableIngredient.FixFormulationConcentrationColumn] = System.Convert.DBNull;
            }
            
            public bool IsProductCodeNull() {
                return this.IsNull(this.tableIngredient.ProductCodeColumn);
            }
            
            public void SetProductCodeNull() {
                this[this.tableIngredient.ProductCodeColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Returns the child rows whose ParentIngredient_OID equals this Ingredient_OID, or an
            /// empty array when there are none. The cast works because the child table's GetRowType
            /// makes the array typed.
            /// </summary>
            public AttachedIngredientRow[] GetAttachedIngredientRows() {
                return ((AttachedIngredientRow[])(this.GetChildRows(this.Table.ChildRelations["Ingredient_DependentIngredient"])));
            }
            
            /// <summary>
            /// Returns the Constraint rows whose Ingredient_OID equals this row's key; one
            /// ingredient may have several.
            /// </summary>
            public ConstraintRow[] GetConstraintRows() {
                return ((ConstraintRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Ingredient_Constraint"])));
            }
            
            /// <summary>
            /// Returns the link rows that tie this ingredient to leftovers. Each row's LeftoversRow
            /// gives the leftover itself.
            /// </summary>
            public LeftoverIngredientRow[] GetLeftoverIngredientRows() {
                return ((LeftoverIngredientRow[])(this.GetChildRows(this.Table.ChildRelations["Ingredient_LeftoverIngredient"])));
            }
        }
        
        /// <summary>
        /// Event data for the typed Ingredient events, holding the affected row and the
        /// DataRowAction of the change, both fixed when the event object is constructed.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class IngredientRowChangeEvent : System.EventArgs {
            
            private IngredientRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public IngredientRowChangeEvent(IngredientRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public IngredientRow Row {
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
        public partial class AttachedIngredientDataTable : System.Data.TypedTableBase<AttachedIngredientRow> {
            
            /// <summary>
            /// AttachedIngredient table: rows that depend on an ingredient, linked through
            /// ParentIngredient_OID, with a Ratio and a ParentPercentage. It defines no key, so
            /// Ingredient_OID may be DBNull or repeat, and the table has no Find method.
            /// </summary>
            private System.Data.DataColumn columnIngredient_OID;
            
            private System.Data.DataColumn columnParentIngredient_OID;
            
            private System.Data.DataColumn columnIngredientType;
            
            private System.Data.DataColumn columnName;
            
            private System.Data.DataColumn columnColorGroup;
            
            private System.Data.DataColumn columnDisplayColor;
            
            private System.Data.DataColumn columnRatio;
            
            private System.Data.DataColumn columnParentPercentage;
            
            /// <summary>
            /// Builds the eight columns through InitClass. Unlike Ingredient, no constraint is
            /// added.
            /// </summary>
            public AttachedIngredientDataTable() {
                this.TableName = "AttachedIngredient";
                this.InitClass();
            }
            
            /// <summary>
            /// Deserialization path. InitVars binds the fields to the restored columns.
            /// </summary>
            protected AttachedIngredientDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Copies only the table settings, for use by ReadXmlSerializable. The columns come
            /// from Merge afterwards.
            /// </summary>
            internal AttachedIngredientDataTable(System.Data.DataTable table) {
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
            /// The row count includes rows whose deletion is not yet accepted.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public System.Data.DataColumn Ingredient_OIDColumn {
                get {
                    return this.columnIngredient_OID;
                }
            }
            
            /// <summary>
            /// Child side of Ingredient_DependentIngredient. Its type must stay Guid, because a
            /// DataRelation requires the parent and child columns to have the same type.
            /// </summary>
            public System.Data.DataColumn ParentIngredient_OIDColumn {
                get {
                    return this.columnParentIngredient_OID;
                }
            }
            
            public System.Data.DataColumn IngredientTypeColumn {
                get {
                    return this.columnIngredientType;
                }
            }
            
            public System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public System.Data.DataColumn ColorGroupColumn {
                get {
                    return this.columnColorGroup;
                }
            }
            
            public System.Data.DataColumn DisplayColorColumn {
                get {
                    return this.columnDisplayColor;
                }
            }
            
            public System.Data.DataColumn RatioColumn {
                get {
                    return this.columnRatio;
                }
            }
            
            public System.Data.DataColumn ParentPercentageColumn {
                get {
                    return this.columnParentPercentage;
                }
            }
            
            /// <summary>
            /// Indexes Rows directly, so an out-of-range index throws.
            /// </summary>
            public AttachedIngredientRow this[int index] {
                get {
                    return ((AttachedIngredientRow)(this.Rows[index]));
                }
            }
            
            public event AttachedIngredientRowChangeEventHandler AttachedIngredientRowChanged;
            
            public event AttachedIngredientRowChangeEventHandler AttachedIngredientRowChanging;
            
            public event AttachedIngredientRowChangeEventHandler AttachedIngredientRowDeleted;
            
            public event AttachedIngredientRowChangeEventHandler AttachedIngredientRowDeleting;
            
            /// <summary>
            /// Adds a row created by NewAttachedIngredientRow. With no unique constraint, duplicate
            /// rows are accepted.
            /// </summary>
            public void AddAttachedIngredientRow(AttachedIngredientRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// The ItemArray holds Ingredient_OID, then the parent key, then the rest in column
            /// order. Example: a parent ingredient with OID g gives this row ParentIngredient_OID
            /// g. A null parent row throws.
            /// </summary>
            public AttachedIngredientRow AddAttachedIngredientRow(System.Guid Ingredient_OID, IngredientRow parentIngredientRowByIngredient_DependentIngredient, int IngredientType, string Name, int ColorGroup, string DisplayColor, double Ratio, double ParentPercentage) {
                AttachedIngredientRow rowAttachedIngredientRow = ((AttachedIngredientRow)(this.NewRow()));
                rowAttachedIngredientRow.ItemArray = new object[] {
                        Ingredient_OID,
                        parentIngredientRowByIngredient_DependentIngredient[0],
                        IngredientType,
                        Name,
                        ColorGroup,
                        DisplayColor,
                        Ratio,
                        ParentPercentage};
                this.Rows.Add(rowAttachedIngredientRow);
                return rowAttachedIngredientRow;
            }
            
            /// <summary>
            /// Copies the structure only and rebinds the copy's column fields.
            /// </summary>
            public override System.Data.DataTable Clone() {
                AttachedIngredientDataTable cln = ((AttachedIngredientDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Keeps copies typed as AttachedIngredientDataTable.
            /// </summary>
            protected override System.Data.DataTable CreateInstance() {
                return new AttachedIngredientDataTable();
            }
            
            /// <summary>
            /// Rebinds the eight column fields by name.
            /// </summary>
            internal void InitVars() {
                this.columnIngredient_OID = this.Columns["Ingredient_OID"];
                this.columnParentIngredient_OID = this.Columns["ParentIngredient_OID"];
                this.columnIngredientType = this.Columns["IngredientType"];
                this.columnName = this.Columns["Name"];
                this.columnColorGroup = this.Columns["ColorGroup"];
                this.columnDisplayColor = this.Columns["DisplayColor"];
                this.columnRatio = this.Columns["Ratio"];
                this.columnParentPercentage = this.Columns["ParentPercentage"];
            }
            
            /// <summary>
            /// The columns in this order fix ItemArray positions 0 to 7. No AllowDBNull restriction
            /// is set, so every column may be DBNull.
            /// </summary>
            private void InitClass() {
                this.columnIngredient_OID = new System.Data.DataColumn("Ingredient_OID", typeof(System.Guid), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnIngredient_OID);
                this.columnParentIngredient_OID = new System.Data.DataColumn("ParentIngredient_OID", typeof(System.Guid), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnParentIngredient_OID);
                this.columnIngredientType = new System.Data.DataColumn("IngredientType", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnIngredientType);
                this.columnName = new System.Data.DataColumn("Name", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnName);
                this.columnColorGroup = new System.Data.DataColumn("ColorGroup", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnColorGroup);
                this.columnDisplayColor = new System.Data.DataColumn("DisplayColor", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnDisplayColor);
                this.columnRatio = new System.Data.DataColumn("Ratio", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnRatio);
                this.columnParentPercentage = new System.Data.DataColumn("ParentPercentage", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnParentPercentage);
            }
            
            /// <summary>
            /// Returns a detached row with all columns DBNull until they are set.
            /// </summary>
            public AttachedIngredientRow NewAttachedIngredientRow() {
                return ((AttachedIngredientRow)(this.NewRow()));
            }
            
            /// <summary>
            /// Makes every row created here an AttachedIngredientRow.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new AttachedIngredientRow(builder);
            }
            
            /// <summary>
            /// Makes the array returned by GetAttachedIngredientRows a typed
            /// AttachedIngredientRow[].
            /// </summary>
            protected override System.Type GetRowType() {
                return typeof(AttachedIngredientRow);
            }
            
            /// <summary>
            /// The typed events fire after the base events, and only when something has subscribed.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AttachedIngredientRowChanged != null)) {
                    this.AttachedIngredientRowChanged(this, new AttachedIngredientRowChangeEvent(((AttachedIngredientRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AttachedIngredientRowChanging != null)) {
                    this.AttachedIngredientRowChanging(this, new AttachedIngredientRowChangeEvent(((AttachedIngredientRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AttachedIngredientRowDeleted != null)) {
                    this.AttachedIngredientRowDeleted(this, new AttachedIngredientRowChangeEvent(((AttachedIngredientRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AttachedIngredientRowDeleting != null)) {
                    this.AttachedIngredientRowDeleting(this, new AttachedIngredientRowChangeEvent(((AttachedIngredientRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Removes the row outright rather than marking it Deleted.
            /// </summary>
            public void RemoveAttachedIngredientRow(AttachedIngredientRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class AttachedIngredientRow : System.Data.DataRow {
            /// <summary>
            /// Typed row over AttachedIngredient, with the table cached when the row is
            /// constructed.
            /// </summary>
            private AttachedIngredientDataTable tableAttachedIngredient;
            
            internal AttachedIngredientRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAttachedIngredient = ((AttachedIngredientDataTable)(this.Table));
            }
            
            /// <summary>
            /// Unlike Ingredient's key, this Guid is nullable, so it gets the DBNull guard like
            /// every other column, and DBNull throws StrongTypingException.
            /// </summary>
            public System.Guid Ingredient_OID {
                get {
                    try {
                        return ((System.Guid)(this[this.tableAttachedIngredient.Ingredient_OIDColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Ingredient_OID' in table 'AttachedIngredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachedIngredient.Ingredient_OIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Holds the parent's Ingredient_OID, which IngredientRow below resolves.
            /// </summary>
            public System.Guid ParentIngredient_OID {
                get {
                    try {
                        return ((System.Guid)(this[this.tableAttachedIngredient.ParentIngredient_OIDColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ParentIngredient_OID' in table 'AttachedIngredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachedIngredient.ParentIngredient_OIDColumn] = value;
                }
            }
            
            public int IngredientType {
                get {
                    try {
                        return ((int)(this[this.tableAttachedIngredient.IngredientTypeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'IngredientType' in table 'AttachedIngredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachedIngredient.IngredientTypeColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableAttachedIngredient.NameColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Name' in table 'AttachedIngredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachedIngredient.NameColumn] = value;
                }
            }
            
            public int ColorGroup {
                get {
                    try {
                        return ((int)(this[this.tableAttachedIngredient.ColorGroupColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ColorGroup' in table 'AttachedIngredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachedIngredient.ColorGroupColumn] = value;
                }
            }
            
            public string DisplayColor {
                get {
                    try {
                        return ((string)(this[this.tableAttachedIngredient.DisplayColorColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'DisplayColor' in table 'AttachedIngredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachedIngredient.DisplayColorColumn] = value;
                }
            }
            
            /// <summary>
            /// Ratio and ParentPercentage are stored doubles, and nothing here derives one from the
            /// other.
            /// </summary>
            public double Ratio {
                get {
                    try {
                        return ((double)(this[this.tableAttachedIngredient.RatioColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Ratio' in table 'AttachedIngredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachedIngredient.RatioColumn] = value;
                }
            }
            
            public double ParentPercentage {
                get {
                    try {
                        return ((double)(this[this.tableAttachedIngredient.ParentPercentageColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ParentPercentage' in table 'AttachedIngredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachedIngredient.ParentPercentageColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns the parent ingredient found by ParentIngredient_OID. It is null when that
            /// column is DBNull or names no ingredient, because no foreign key is enforced.
            /// </summary>
            public IngredientRow IngredientRow {
                get {
                    return ((IngredientRow)(this.GetParentRow(this.Table.ParentRelations["Ingredient_DependentIngredient"])));
                }
                // Assigning copies the parent's Ingredient_OID into ParentIngredient_OID, and
                // assigning null clears it to DBNull.
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Ingredient_DependentIngredient"]);
                }
            }
            
            /// <summary>
            /// One null helper pair per column, including the OID, because no column of this table
            /// disallows DBNull.
            /// </summary>
            public bool IsIngredient_OIDNull() {
                return this.IsNull(this.tableAttachedIngredient.Ingredient_OIDColumn);
            }
            
            public void SetIngredient_OIDNull() {
                this[this.tableAttachedIngredient.Ingredient_OIDColumn] = System.Convert.DBNull;
            }
            
            public bool IsParentIngredient_OIDNull() {
                return this.IsNull(this.tableAttachedIngredient.ParentIngredient_OIDColumn);
            }
            
            public void SetParentIngredient_OIDNull() {
                this[this.tableAttachedIngredient.ParentIngredient_OIDColumn] = System.Convert.DBNull;
            }
            
            public bool IsIngredientTypeNull() {
                return this.IsNull(this.tableAttachedIngredient.IngredientTypeColumn);
            }
            
            public void SetIngredientTypeNull() {
                this[this.tableAttachedIngredient.IngredientTypeColumn] = System.Convert.DBNull;
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableAttachedIngredient.NameColumn);
            }
            
            public void SetNameNull() {
                this[this.tableAttachedIngredient.NameColumn] = System.Convert.DBNull;
            }
            
            public bool IsColorGroupNull() {
                return this.IsNull(this.tableAttachedIngredient.ColorGroupColumn);
            }
            
            public void SetColorGroupNull() {
                this[this.tableAttachedIngredient.ColorGroupColumn] = System.Convert.DBNull;
            }
            
            public bool IsDisplayColorNull() {
                return this.IsNull(this.tableAttachedIngredient.DisplayColorColumn);
            }
            
            public void SetDisplayColorNull() {
                this[this.tableAttachedIngredient.DisplayColorColumn] = System.Convert.DBNull;
            }
            
            public bool IsRatioNull() {
                return this.IsNull(this.tableAttachedIngredient.RatioColumn);
            }
            
            public void SetRatioNull() {
                this[this.tableAttachedIngredient.RatioColumn] = System.Convert.DBNull;
            }
            
            public bool IsParentPercentageNull() {
                return this.IsNull(this.tableAttachedIngredient.ParentPercentageColumn);
            }
            
            public void SetParentPercentageNull() {
                this[this.tableAttachedIngredient.ParentPercentageColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Event data carrying one AttachedIngredient row and its action.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class AttachedIngredientRowChangeEvent : System.EventArgs {
            
            private AttachedIngredientRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public AttachedIngredientRowChangeEvent(AttachedIngredientRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public AttachedIngredientRow Row {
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
        public partial class IngredientGroupDataTable : System.Data.TypedTableBase<IngredientGroupRow> {
            
            /// <summary>
            /// IngredientGroup table: an int key and a name, and the parent of Ingredient rows
            /// through IngredientGroup_Ingredient.
            /// </summary>
            private System.Data.DataColumn columnIngredientGroupID;
            
            private System.Data.DataColumn columnName;
            
            /// <summary>
            /// Creates a new empty table with both columns and the primary key.
            /// </summary>
            public IngredientGroupDataTable() {
                this.TableName = "IngredientGroup";
                this.InitClass();
            }
            
            /// <summary>
            /// Deserialization path, which binds the fields after the base restores the table.
            /// </summary>
            protected IngredientGroupDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Settings-only copy used by ReadXmlSerializable.
            /// </summary>
            internal IngredientGroupDataTable(System.Data.DataTable table) {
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
            /// The count includes rows awaiting deletion.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public System.Data.DataColumn IngredientGroupIDColumn {
                get {
                    return this.columnIngredientGroupID;
                }
            }
            
            public System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            /// <summary>
            /// Indexes Rows directly.
            /// </summary>
            public IngredientGroupRow this[int index] {
                get {
                    return ((IngredientGroupRow)(this.Rows[index]));
                }
            }
            
            public event IngredientGroupRowChangeEventHandler IngredientGroupRowChanged;
            
            public event IngredientGroupRowChangeEventHandler IngredientGroupRowChanging;
            
            public event IngredientGroupRowChangeEventHandler IngredientGroupRowDeleted;
            
            public event IngredientGroupRowChangeEventHandler IngredientGroupRowDeleting;
            
            /// <summary>
            /// The group ID must be set and not already used before the row is added.
            /// </summary>
            public void AddIngredientGroupRow(IngredientGroupRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Example: AddIngredientGroupRow(4, name) stores ID 4 at position 0, and a second call
            /// with 4 throws ConstraintException.
            /// </summary>
            public IngredientGroupRow AddIngredientGroupRow(int IngredientGroupID, string Name) {
                IngredientGroupRow rowIngredientGroupRow = ((IngredientGroupRow)(this.NewRow()));
                rowIngredientGroupRow.ItemArray = new object[] {
                        IngredientGroupID,
                        Name};
                this.Rows.Add(rowIngredientGroupRow);
                return rowIngredientGroupRow;
            }
            
            /// <summary>
            /// Looks up the key IngredientGroupID and returns null when no group has it.
            /// </summary>
            public IngredientGroupRow FindByIngredientGroupID(int IngredientGroupID) {
                return ((IngredientGroupRow)(this.Rows.Find(new object[] {
                            IngredientGroupID})));
            }
            
            /// <summary>
            /// Copies the structure and rebinds the copy's fields.
            /// </summary>
            public override System.Data.DataTable Clone() {
                IngredientGroupDataTable cln = ((IngredientGroupDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override System.Data.DataTable CreateInstance() {
                return new IngredientGroupDataTable();
            }
            
            /// <summary>
            /// Rebinds both column fields by name.
            /// </summary>
            internal void InitVars() {
                this.columnIngredientGroupID = this.Columns["IngredientGroupID"];
                this.columnName = this.Columns["Name"];
            }
            
            /// <summary>
            /// The int key is column 0, which is the value AddIngredientRow reads from a parent
            /// group row through [0].
            /// </summary>
            private void InitClass() {
                this.columnIngredientGroupID = new System.Data.DataColumn("IngredientGroupID", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnIngredientGroupID);
                this.columnName = new System.Data.DataColumn("Name", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnName);
                // The primary-key constraint, together with AllowDBNull false and Unique true,
                // requires a distinct, non-null ID for every group.
                this.Constraints.Add(new System.Data.UniqueConstraint("IngredientGroupKey", new System.Data.DataColumn[] {
                                this.columnIngredientGroupID}, true));
                this.columnIngredientGroupID.AllowDBNull = false;
                this.columnIngredientGroupID.Unique = true;
            }
            
            /// <summary>
            /// Returns a detached row. IngredientGroupID must be assigned before the row is added.
            /// </summary>
            public IngredientGroupRow NewIngredientGroupRow() {
                return ((IngredientGroupRow)(this.NewRow()));
            }
            
            /// <summary>
            /// Makes every row of this table an IngredientGroupRow.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new IngredientGroupRow(builder);
            }
            
            /// <summary>
            /// Makes arrays of this table's rows typed IngredientGroupRow[].
            /// </summary>
            protected override System.Type GetRowType() {
                return typeof(IngredientGroupRow);
            }
            
            /// <summary>
            /// The typed events fire after the base ones, and only when something has subscribed.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.IngredientGroupRowChanged != null)) {
                    this.IngredientGroupRowChanged(this, new IngredientGroupRowChangeEvent(((IngredientGroupRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.IngredientGroupRowChanging != null)) {
                    this.IngredientGroupRowChanging(this, new IngredientGroupRowChangeEvent(((IngredientGroupRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.IngredientGroupRowDeleted != null)) {
                    this.IngredientGroupRowDeleted(this, new IngredientGroupRowChangeEvent(((IngredientGroupRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.IngredientGroupRowDeleting != null)) {
                    this.IngredientGroupRowDeleting(this, new IngredientGroupRowChangeEvent(((IngredientGroupRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Removes the group at once. Its Ingredient rows keep their IngredientGroupID, because
            /// no cascading constraint exists.
            /// </summary>
            public void RemoveIngredientGroupRow(IngredientGroupRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class IngredientGroupRow : System.Data.DataRow {
            /// <summary>
            /// Typed row over IngredientGroup.
            /// </summary>
            private IngredientGroupDataTable tableIngredientGroup;
            
            internal IngredientGroupRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableIngredientGroup = ((IngredientGroupDataTable)(this.Table));
            }
            
            /// <summary>
            /// There is no DBNull guard, because the column disallows null in the table.
            /// </summary>
            public int IngredientGroupID {
                get {
                    return ((int)(this[this.tableIngredientGroup.IngredientGroupIDColumn]));
                }
                set {
                    this[this.tableIngredientGroup.IngredientGroupIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Name may be DBNull, and reading it then throws StrongTypingException.
            /// </summary>
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableIngredientGroup.NameColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Name' in table 'IngredientGroup' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredientGroup.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// Null helpers exist for Name only, because the ID cannot be null.
            /// </summary>
            public bool IsNameNull() {
                return this.IsNull(this.tableIngredientGroup.NameColumn);
            }
            
            public void SetNameNull() {
                this[this.tableIngredientGroup.NameColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// Returns the Ingredient rows whose IngredientGroupID equals this ID, or an empty
            /// array when there are none. The array is typed through Ingredient's GetRowType.
            /// </summary>
            public IngredientRow[] GetIngredientRows() {
                return ((IngredientRow[])(this.GetChildRows(this.Table.ChildRelations["IngredientGroup_Ingredient"])));
            }
        }
        
        /// <summary>
        /// Event data for one IngredientGroup row and its action.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class IngredientGroupRowChangeEvent : System.EventArgs {
            
            private IngredientGroupRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public IngredientGroupRowChangeEvent(IngredientGroupRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public IngredientGroupRow Row {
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
        public partial class SumLimitsDataTable : System.Data.TypedTableBase<SumLimitsRow> {
            
            /// <summary>
            /// SumLimits table: binder and colorant fix values with lower and upper sums, limit
            /// counts, a correction flag and min/max unit settings. It has no key and no row limit,
            /// so nothing here keeps it to a single row.
            /// </summary>
            private System.Data.DataColumn columnBinderFix;
            
            private System.Data.DataColumn columnBinderLower;
            
            private System.Data.DataColumn columnBinderUpper;
            
            private System.Data.DataColumn columnColorantsFix;
            
            private System.Data.DataColumn columnColorantsLower;
            
            private System.Data.DataColumn columnColorantsUpper;
            
            private System.Data.DataColumn columnNumberOfBinderLimits;
            
            private System.Data.DataColumn columnNumberOfColorantLimits;
            
            private System.Data.DataColumn columnEnforceConstraintsInCorrection;
            
            private System.Data.DataColumn columnMinMaxUnit;
            
            private System.Data.DataColumn columnMinMaxBaseAmount;
            
            /// <summary>
            /// Creates a new table with eleven columns and no constraints.
            /// </summary>
            public SumLimitsDataTable() {
                this.TableName = "SumLimits";
                this.InitClass();
            }
            
            /// <summary>
            /// Deserialization path, which binds the column fields.
            /// </summary>
            protected SumLimitsDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Settings-only copy for ReadXmlSerializable. The columns follow from Merge.
            /// </summary>
            internal SumLimitsDataTable(System.Data.DataTable table) {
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
            /// Counts all rows, including pending deletions.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public System.Data.DataColumn BinderFixColumn {
                get {
                    return this.columnBinderFix;
                }
            }
            
            public System.Data.DataColumn BinderLowerColumn {
                get {
                    return this.columnBinderLower;
                }
            }
            
            public System.Data.DataColumn BinderUpperColumn {
                get {
                    return this.columnBinderUpper;
                }
            }
            
            public System.Data.DataColumn ColorantsFixColumn {
                get {
                    return this.columnColorantsFix;
                }
            }
            
            public System.Data.DataColumn ColorantsLowerColumn {
                get {
                    return this.columnColorantsLower;
                }
            }
            
            public System.Data.DataColumn ColorantsUpperColumn {
                get {
                    return this.columnColorantsUpper;
                }
            }
            
            public System.Data.DataColumn NumberOfBinderLimitsColumn {
                get {
                    return this.columnNumberOfBinderLimits;
                }
            }
            
            public System.Data.DataColumn NumberOfColorantLimitsColumn {
                get {
                    return this.columnNumberOfColorantLimits;
                }
            }
            
            public System.Data.DataColumn EnforceConstraintsInCorrectionColumn {
                get {
                    return this.columnEnforceConstraintsInCorrection;
                }
            }
            
            public System.Data.DataColumn MinMaxUnitColumn {
                get {
                    return this.columnMinMaxUnit;
                }
            }
            
            public System.Data.DataColumn MinMaxBaseAmountColumn {
                get {
                    return this.columnMinMaxBaseAmount;
                }
            }
            
            /// <summary>
            /// Indexes Rows directly, so index 0 throws when the table has no rows.
            /// </summary>
            public SumLimitsRow this[int index] {
                get {
                    return ((SumLimitsRow)(this.Rows[index]));
                }
            }
            
            public event SumLimitsRowChangeEventHandler SumLimitsRowChanged;
            
            public event SumLimitsRowChangeEventHandler SumLimitsRowChanging;
            
            public event SumLimitsRowChangeEventHandler SumLimitsRowDeleted;
            
            public event SumLimitsRowChangeEventHandler SumLimitsRowDeleting;
            
            /// <summary>
            /// Adds a prepared row, with no uniqueness check.
            /// </summary>
            public void AddSumLimitsRow(SumLimitsRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// The eleven values go into ItemArray in column order, for example BinderLower at 1
            /// and MinMaxBaseAmount at 10. There is no parent row.
            /// </summary>
            public SumLimitsRow AddSumLimitsRow(double BinderFix, double BinderLower, double BinderUpper, double ColorantsFix, double ColorantsLower, double ColorantsUpper, int NumberOfBinderLimits, int NumberOfColorantLimits, bool EnforceConstraintsInCorrection, int MinMaxUnit, double MinMaxBaseAmount) {
                SumLimitsRow rowSumLimitsRow = ((SumLimitsRow)(this.NewRow()));
                rowSumLimitsRow.ItemArray = new object[] {
                        BinderFix,
                        BinderLower,
                        BinderUpper,
                        ColorantsFix,
                        ColorantsLower,
                        ColorantsUpper,
                        NumberOfBinderLimits,
                        NumberOfColorantLimits,
                        EnforceConstraintsInCorrection,
                        MinMaxUnit,
                        MinMaxBaseAmount};
                this.Rows.Add(rowSumLimitsRow);
                return rowSumLimitsRow;
            }
            
            /// <summary>
            /// Copies the structure and rebinds the fields.
            /// </summary>
            public override System.Data.DataTable Clone() {
                SumLimitsDataTable cln = ((SumLimitsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override System.Data.DataTable CreateInstance() {
                return new SumLimitsDataTable();
            }
            
            /// <summary>
            /// Rebinds all eleven column fields by name.
            /// </summary>
            internal void InitVars() {
                this.columnBinderFix = this.Columns["BinderFix"];
                this.columnBinderLower = this.Columns["BinderLower"];
                this.columnBinderUpper = this.Columns["BinderUpper"];
                this.columnColorantsFix = this.Columns["ColorantsFix"];
                this.columnColorantsLower = this.Columns["ColorantsLower"];
                this.columnColorantsUpper = this.Columns["ColorantsUpper"];
                this.columnNumberOfBinderLimits = this.Columns["NumberOfBinderLimits"];
                this.columnNumberOfColorantLimits = this.Columns["NumberOfColorantLimits"];
                this.columnEnforceConstraintsInCorrection = this.Columns["EnforceConstraintsInCorrection"];
                this.columnMinMaxUnit = this.Columns["MinMaxUnit"];
                this.columnMinMaxBaseAmount = this.Columns["MinMaxBaseAmount"];
            }
            
            /// <summary>
            /// All columns are nullable. The six binder and colorant values are doubles, the two
            /// counts and MinMaxUnit are ints, and EnforceConstraintsInCorrection is a bool.
            /// </summary>
            private void InitClass() {
                this.columnBinderFix = new System.Data.DataColumn("BinderFix", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnBinderFix);
                this.columnBinderLower = new System.Data.DataColumn("BinderLower", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnBinderLower);
                this.columnBinderUpper = new System.Data.DataColumn("BinderUpper", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnBinderUpper);
                this.columnColorantsFix = new System.Data.DataColumn("ColorantsFix", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnColorantsFix);
                this.columnColorantsLower = new System.Data.DataColumn("ColorantsLower", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnColorantsLower);
                this.columnColorantsUpper = new System.Data.DataColumn("ColorantsUpper", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnColorantsUpper);
                this.columnNumberOfBinderLimits = new System.Data.DataColumn("NumberOfBinderLimits", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnNumberOfBinderLimits);
                this.columnNumberOfColorantLimits = new System.Data.DataColumn("NumberOfColorantLimits", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnNumberOfColorantLimits);
                this.columnEnforceConstraintsInCorrection = new System.Data.DataColumn("EnforceConstraintsInCorrection", typeof(bool), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnEnforceConstraintsInCorrection);
                this.columnMinMaxUnit = new System.Data.DataColumn("MinMaxUnit", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnMinMaxUnit);
                this.columnMinMaxBaseAmount = new System.Data.DataColumn("MinMaxBaseAmount", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnMinMaxBaseAmount);
            }
            
            /// <summary>
            /// Returns a detached row with every limit DBNull.
            /// </summary>
            public SumLimitsRow NewSumLimitsRow() {
                return ((SumLimitsRow)(this.NewRow()));
            }
            
            /// <summary>
            /// Makes every row here a SumLimitsRow.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new SumLimitsRow(builder);
            }
            
            /// <summary>
            /// Makes arrays of this table's rows typed SumLimitsRow[].
            /// </summary>
            protected override System.Type GetRowType() {
                return typeof(SumLimitsRow);
            }
            
            /// <summary>
            /// The typed events fire after the base events.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SumLimitsRowChanged != null)) {
                    this.SumLimitsRowChanged(this, new SumLimitsRowChangeEvent(((SumLimitsRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SumLimitsRowChanging != null)) {
                    this.SumLimitsRowChanging(this, new SumLimitsRowChangeEvent(((SumLimitsRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SumLimitsRowDeleted != null)) {
                    this.SumLimitsRowDeleted(this, new SumLimitsRowChangeEvent(((SumLimitsRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SumLimitsRowDeleting != null)) {
                    this.SumLimitsRowDeleting(this, new SumLimitsRowChangeEvent(((SumLimitsRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Removes the row immediately rather than marking it Deleted.
            /// </summary>
            public void RemoveSumLimitsRow(SumLimitsRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class SumLimitsRow : System.Data.DataRow {
            /// <summary>
            /// Typed row over SumLimits. Every property can be DBNull, and reading one in that
            /// state throws StrongTypingException.
            /// </summary>
            private SumLimitsDataTable tableSumLimits;
            
            internal SumLimitsRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSumLimits = ((SumLimitsDataTable)(this.Table));
            }
            
            /// <summary>
            /// BinderFix, BinderLower and BinderUpper are stored independently, and this row checks
            /// no order between lower and upper.
            /// </summary>
            public double BinderFix {
                get {
                    try {
                        return ((double)(this[this.tableSumLimits.BinderFixColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'BinderFix' in table 'SumLimits' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSumLimits.BinderFixColumn] = value;
                }
            }
            
            public double BinderLower {
                get {
                    try {
                        return ((double)(this[this.tableSumLimits.BinderLowerColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'BinderLower' in table 'SumLimits' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSumLimits.BinderLowerColumn] = value;
                }
            }
            
            public double BinderUpper {
                get {
                    try {
                        return ((double)(this[this.tableSumLimits.BinderUpperColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'BinderUpper' in table 'SumLimits' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSumLimits.BinderUpperColumn] = value;
                }
            }
            
            /// <summary>
            /// The colorant values mirror the binder ones, as three independent doubles with their
            /// own null state.
            /// </summary>
            public double ColorantsFix {
                get {
                    try {
                        return ((double)(this[this.tableSumLimits.ColorantsFixColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ColorantsFix' in table 'SumLimits' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSumLimits.ColorantsFixColumn] = value;
                }
            }
            
            public double ColorantsLower {
                get {
                    try {
                        return ((double)(this[this.tableSumLimits.ColorantsLowerColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ColorantsLower' in table 'SumLimits' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSumLimits.ColorantsLowerColumn] = value;
                }
            }
            
            public double ColorantsUpper {
                get {
                    try {
                        return ((double)(this[this.tableSumLimits.ColorantsUpperColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ColorantsUpper' in table 'SumLimits' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSumLimits.ColorantsUpperColumn] = value;
                }
            }
            
            /// <summary>
            /// An int count stored as given, not tied to how many of the limit columns hold values.
            /// </summary>
            public int NumberOfBinderLimits {
                get {
                    try {
                        return ((int)(this[this.tableSumLimits.NumberOfBinderLimitsColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'NumberOfBinderLimits' in table 'SumLimits' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSumLimits.NumberOfBinderLimitsColumn] = value;
                }
            }
            
            public int NumberOfColorantLimits {
                get {
                    try {
                        return ((int)(this[this.tableSumLimits.NumberOfColorantLimitsColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'NumberOfColorantLimits' in table 'SumLimits' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSumLimits.NumberOfColorantLimitsColumn] = value;
                }
            }
            
            /// <summary>
            /// A bool read through the same DBNull guard. Check
            /// IsEnforceConstraintsInCorrectionNull before reading a flag that may be unset.
            /// </summary>
            public bool EnforceConstraintsInCorrection {
                get {
                    try {
                        return ((bool)(this[this.tableSumLimits.EnforceConstraintsInCorrectionColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'EnforceConstraintsInCorrection' in table 'SumLimits' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSumLimits.EnforceConstraintsInCorrectionColumn] = value;
                }
            }
            
            /// <summary>
            /// MinMaxUnit is an int code and MinMaxBaseAmount is a double, and both are plain
            /// stored values.
            /// </summary>
            public int MinMaxUnit {
                get {
                    try {
                        return ((int)(this[this.tableSumLimits.MinMaxUnitColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'MinMaxUnit' in table 'SumLimits' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSumLimits.MinMaxUnitColumn] = value;
                }
            }
            
            public double MinMaxBaseAmount {
                get {
                    try {
                        return ((double)(this[this.tableSumLimits.MinMaxBaseAmountColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'MinMaxBaseAmount' in table 'SumLimits' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSumLimits.MinMaxBaseAmountColumn] = value;
                }
            }
            
            /// <summary>
            /// One Is/Set Null pair per column. This is the only way to tell an unset limit from a
            /// stored zero.
            /// </summary>
            public bool IsBinderFixNull() {
                return this.IsNull(this.tableSumLimits.BinderFixColumn);
            }
            
            public void SetBinderFixNull() {
                this[this.tableSumLimits.BinderFixColumn] = System.Convert.DBNull;
            }
            
            public bool IsBinderLowerNull() {
                return this.IsNull(this.tableSumLimits.BinderLowerColumn);
            }
            
            public void SetBinderLowerNull() {
                this[this.tableSumLimits.BinderLowerColumn] = System.Convert.DBNull;
            }
            
            public bool IsBinderUpperNull() {
                return this.IsNull(this.tableSumLimits.BinderUpperColumn);
            }
            
            public void SetBinderUpperNull() {
                this[this.tableSumLimits.BinderUpperColumn] = System.Convert.DBNull;
            }
            
            public bool IsColorantsFixNull() {
                return this.IsNull(this.tableSumLimits.ColorantsFixColumn);
            }
            
            public void SetColorantsFixNull() {
                this[this.tableSumLimits.ColorantsFixColumn] = System.Convert.DBNull;
            }
            
            public bool IsColorantsLowerNull() {
                return this.IsNull(this.tableSumLimits.ColorantsLowerColumn);
            }
            
            public void SetColorantsLowerNull() {
                this[this.tableSumLimits.ColorantsLowerColumn] = System.Convert.DBNull;
            }
            
            public bool IsColorantsUpperNull() {
                return this.IsNull(this.tableSumLimits.ColorantsUpperColumn);
            }
            
            public void SetColorantsUpperNull() {
                this[this.tableSumLimits.ColorantsUpperColumn] = System.Convert.DBNull;
            }
            
            public bool IsNumberOfBinderLimitsNull() {
                return this.IsNull(this.tableSumLimits.NumberOfBinderLimitsColumn);
            }
            
            public void SetNumberOfBinderLimitsNull() {
                this[this.tableSumLimits.NumberOfBinderLimitsColumn] = System.Convert.DBNull;
            }
            
            public bool IsNumberOfColorantLimitsNull() {
                return this.IsNull(this.tableSumLimits.NumberOfColorantLimitsColumn);
            }
            
            public void SetNumberOfColorantLimitsNull() {
                this[this.tableSumLimits.NumberOfColorantLimitsColumn] = System.Convert.DBNull;
            }
            
            public bool IsEnforceConstraintsInCorrectionNull() {
                return this.IsNull(this.tableSumLimits.EnforceConstraintsInCorrectionColumn);
            }
            
            public void SetEnforceConstraintsInCorrectionNull() {
                this[this.tableSumLimits.EnforceConstraintsInCorrectionColumn] = System.Convert.DBNull;
            }
            
            public bool IsMinMaxUnitNull() {
                return this.IsNull(this.tableSumLimits.MinMaxUnitColumn);
            }
            
            public void SetMinMaxUnitNull() {
                this[this.tableSumLimits.MinMaxUnitColumn] = System.Convert.DBNull;
            }
            
            public bool IsMinMaxBaseAmountNull() {
                return this.IsNull(this.tableSumLimits.MinMaxBaseAmountColumn);
            }
            
            public void SetMinMaxBaseAmountNull() {
                this[this.tableSumLimits.MinMaxBaseAmountColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Event data for one SumLimits row and its action.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class SumLimitsRowChangeEvent : System.EventArgs {
            
            private SumLimitsRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public SumLimitsRowChangeEvent(SumLimitsRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public SumLimitsRow Row {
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
        public partial class IngredientCombiListDataTable : System.Data.TypedTableBase<IngredientCombiListRow> {
            
            /// <summary>
            /// IngredientCombiList table: a single nullable Guid column, ExcludeListOid, with no
            /// key, so the same Guid can appear more than once.
            /// </summary>
            private System.Data.DataColumn columnExcludeListOid;
            
            /// <summary>
            /// Creates a new one-column table.
            /// </summary>
            public IngredientCombiListDataTable() {
                this.TableName = "IngredientCombiList";
                this.InitClass();
            }
            
            /// <summary>
            /// Deserialization path, which binds the single column field.
            /// </summary>
            protected IngredientCombiListDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Settings-only copy used when reading XML.
            /// </summary>
            internal IngredientCombiListDataTable(System.Data.DataTable table) {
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
            /// The count includes pending deletions.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public System.Data.DataColumn ExcludeListOidColumn {
                get {
                    return this.columnExcludeListOid;
                }
            }
            
            public IngredientCombiListRow this[int index] {
                get {
                    return ((IngredientCombiListRow)(this.Rows[index]));
                }
            }
            
            public event IngredientCombiListRowChangeEventHandler IngredientCombiListRowChanged;
            
            public event IngredientCombiListRowChangeEventHandler IngredientCombiListRowChanging;
            
            public event IngredientCombiListRowChangeEventHandler IngredientCombiListRowDeleted;
            
            public event IngredientCombiListRowChangeEventHandler IngredientCombiListRowDeleting;
            
            public void AddIngredientCombiListRow(IngredientCombiListRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Example: AddIngredientCombiListRow(g) yields a row with ExcludeListOid g at position
            /// 0.
            /// </summary>
            public IngredientCombiListRow AddIngredientCombiListRow(System.Guid ExcludeListOid) {
                IngredientCombiListRow rowIngredientCombiListRow = ((IngredientCombiListRow)(this.NewRow()));
                rowIngredientCombiListRow.ItemArray = new object[] {
                        ExcludeListOid};
                this.Rows.Add(rowIngredientCombiListRow);
                return rowIngredientCombiListRow;
            }
            
            public override System.Data.DataTable Clone() {
                IngredientCombiListDataTable cln = ((IngredientCombiListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override System.Data.DataTable CreateInstance() {
                return new IngredientCombiListDataTable();
            }
            
            /// <summary>
            /// Rebinds the only column field.
            /// </summary>
            internal void InitVars() {
                this.columnExcludeListOid = this.Columns["ExcludeListOid"];
            }
            
            /// <summary>
            /// No constraint is added, so the column allows both DBNull and duplicates.
            /// </summary>
            private void InitClass() {
                this.columnExcludeListOid = new System.Data.DataColumn("ExcludeListOid", typeof(System.Guid), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnExcludeListOid);
            }
            
            public IngredientCombiListRow NewIngredientCombiListRow() {
                return ((IngredientCombiListRow)(this.NewRow()));
            }
            
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new IngredientCombiListRow(builder);
            }
            
            protected override System.Type GetRowType() {
                return typeof(IngredientCombiListRow);
            }
            
            /// <summary>
            /// The typed events fire after the base events.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.IngredientCombiListRowChanged != null)) {
                    this.IngredientCombiListRowChanged(this, new IngredientCombiListRowChangeEvent(((IngredientCombiListRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.IngredientCombiListRowChanging != null)) {
                    this.IngredientCombiListRowChanging(this, new IngredientCombiListRowChangeEvent(((IngredientCombiListRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.IngredientCombiListRowDeleted != null)) {
                    this.IngredientCombiListRowDeleted(this, new IngredientCombiListRowChangeEvent(((IngredientCombiListRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.IngredientCombiListRowDeleting != null)) {
                    this.IngredientCombiListRowDeleting(this, new IngredientCombiListRowChangeEvent(((IngredientCombiListRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Removes the row at once.
            /// </summary>
            public void RemoveIngredientCombiListRow(IngredientCombiListRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class IngredientCombiListRow : System.Data.DataRow {
            /// <summary>
            /// Typed row over IngredientCombiList.
            /// </summary>
            private IngredientCombiListDataTable tableIngredientCombiList;
            
            internal IngredientCombiListRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableIngredientCombiList = ((IngredientCombiListDataTable)(this.Table));
            }
            
            /// <summary>
            /// Reading DBNull throws StrongTypingException. IsExcludeListOidNull tells an unset row
            /// apart.
            /// </summary>
            public System.Guid ExcludeListOid {
                get {
                    try {
                        return ((System.Guid)(this[this.tableIngredientCombiList.ExcludeListOidColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ExcludeListOid' in table 'IngredientCombiList' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIngredientCombiList.ExcludeListOidColumn] = value;
                }
            }
            
            public bool IsExcludeListOidNull() {
                return this.IsNull(this.tableIngredientCombiList.ExcludeListOidColumn);
            }
            
            public void SetExcludeListOidNull() {
                this[this.tableIngredientCombiList.ExcludeListOidColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Event data for one IngredientCombiList row and its action.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class IngredientCombiListRowChangeEvent : System.EventArgs {
            
            private IngredientCombiListRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public IngredientCombiListRowChangeEvent(IngredientCombiListRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public IngredientCombiListRow Row {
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
        public partial class ConstraintDataTable : System.Data.TypedTableBase<ConstraintRow> {
            
            /// <summary>
            /// Constraint table: bounds and a value for one ingredient, linked by Ingredient_OID
            /// through FK_Ingredient_Constraint. Constraint_OID is an ordinary nullable column
            /// here, with no key or Find method.
            /// </summary>
            private System.Data.DataColumn columnConstraint_OID;
            
            private System.Data.DataColumn columnIngredient_OID;
            
            private System.Data.DataColumn columnLowerBound;
            
            private System.Data.DataColumn columnUpperBound;
            
            private System.Data.DataColumn columnValue;
            
            private System.Data.DataColumn columnRelativeConstraintBaseLineType;
            
            /// <summary>
            /// Creates a new table with six columns and no constraint.
            /// </summary>
            public ConstraintDataTable() {
                this.TableName = "Constraint";
                this.InitClass();
            }
            
            /// <summary>
            /// Deserialization path, which binds the column fields.
            /// </summary>
            protected ConstraintDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Settings-only copy for ReadXmlSerializable.
            /// </summary>
            internal ConstraintDataTable(System.Data.DataTable table) {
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
            /// Counts all rows, including pending deletions.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public System.Data.DataColumn Constraint_OIDColumn {
                get {
                    return this.columnConstraint_OID;
                }
            }
            
            public System.Data.DataColumn Ingredient_OIDColumn {
                get {
                    return this.columnIngredient_OID;
                }
            }
            
            public System.Data.DataColumn LowerBoundColumn {
                get {
                    return this.columnLowerBound;
                }
            }
            
            public System.Data.DataColumn UpperBoundColumn {
                get {
                    return this.columnUpperBound;
                }
            }
            
            public System.Data.DataColumn ValueColumn {
                get {
                    return this.columnValue;
                }
            }
            
            public System.Data.DataColumn RelativeConstraintBaseLineTypeColumn {
                get {
                    return this.columnRelativeConstraintBaseLineType;
                }
            }
            
            public ConstraintRow this[int index] {
                get {
                    return ((ConstraintRow)(this.Rows[index]));
                }
            }
            
            public event ConstraintRowChangeEventHandler ConstraintRowChanged;
            
            public event ConstraintRowChangeEventHandler ConstraintRowChanging;
            
            public event ConstraintRowChangeEventHandler ConstraintRowDeleted;
            
            public event ConstraintRowChangeEventHandler ConstraintRowDeleting;
            
            public void AddConstraintRow(ConstraintRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Example: AddConstraintRow(c, ing, 0.5, 2.0, 1.0, 0) stores c, then ing's
            /// Ingredient_OID taken from its column 0, then 0.5, 2.0, 1.0 and 0 in column order. A
            /// null ingredient row throws.
            /// </summary>
            public ConstraintRow AddConstraintRow(System.Guid Constraint_OID, IngredientRow parentIngredientRowByFK_Ingredient_Constraint, double LowerBound, double UpperBound, double Value, int RelativeConstraintBaseLineType) {
                ConstraintRow rowConstraintRow = ((ConstraintRow)(this.NewRow()));
                rowConstraintRow.ItemArray = new object[] {
                        Constraint_OID,
                        parentIngredientRowByFK_Ingredient_Constraint[0],
                        LowerBound,
                        UpperBound,
                        Value,
                        RelativeConstraintBaseLineType};
                this.Rows.Add(rowConstraintRow);
                return rowConstraintRow;
            }
            
            public override System.Data.DataTable Clone() {
                ConstraintDataTable cln = ((ConstraintDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override System.Data.DataTable CreateInstance() {
                return new ConstraintDataTable();
            }
            
            /// <summary>
            /// Rebinds the six column fields.
            /// </summary>
            internal void InitVars() {
                this.columnConstraint_OID = this.Columns["Constraint_OID"];
                this.columnIngredient_OID = this.Columns["Ingredient_OID"];
                this.columnLowerBound = this.Columns["LowerBound"];
                this.columnUpperBound = this.Columns["UpperBound"];
                this.columnValue = this.Columns["Value"];
                this.columnRelativeConstraintBaseLineType = this.Columns["RelativeConstraintBaseLineType"];
            }
            
            /// <summary>
            /// Ingredient_OID is a Guid to match the parent key type that the relation requires. No
            /// column has AllowDBNull false.
            /// </summary>
            private void InitClass() {
                this.columnConstraint_OID = new System.Data.DataColumn("Constraint_OID", typeof(System.Guid), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnConstraint_OID);
                this.columnIngredient_OID = new System.Data.DataColumn("Ingredient_OID", typeof(System.Guid), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnIngredient_OID);
                this.columnLowerBound = new System.Data.DataColumn("LowerBound", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnLowerBound);
                this.columnUpperBound = new System.Data.DataColumn("UpperBound", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnUpperBound);
                this.columnValue = new System.Data.DataColumn("Value", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnValue);
                this.columnRelativeConstraintBaseLineType = new System.Data.DataColumn("RelativeConstraintBaseLineType", typeof(int), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnRelativeConstraintBaseLineType);
            }
            
            /// <summary>
            /// Returns a detached row with all columns DBNull.
            /// </summary>
            public ConstraintRow NewConstraintRow() {
                return ((ConstraintRow)(this.NewRow()));
            }
            
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new ConstraintRow(builder);
            }
            
            protected override System.Type GetRowType() {
                return typeof(ConstraintRow);
            }
            
            /// <summary>
            /// The typed events fire after the base events.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ConstraintRowChanged != null)) {
                    this.ConstraintRowChanged(this, new ConstraintRowChangeEvent(((ConstraintRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ConstraintRowChanging != null)) {
                    this.ConstraintRowChanging(this, new ConstraintRowChangeEvent(((ConstraintRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ConstraintRowDeleted != null)) {
                    this.ConstraintRowDeleted(this, new ConstraintRowChangeEvent(((ConstraintRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ConstraintRowDeleting != null)) {
                    this.ConstraintRowDeleting(this, new ConstraintRowChangeEvent(((ConstraintRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Removes the row immediately.
            /// </summary>
            public void RemoveConstraintRow(ConstraintRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class ConstraintRow : System.Data.DataRow {
            /// <summary>
            /// Typed row over Constraint.
            /// </summary>
            private ConstraintDataTable tableConstraint;
            
            internal ConstraintRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableConstraint = ((ConstraintDataTable)(this.Table));
            }
            
            /// <summary>
            /// The constraint's own OID is nullable here, so it goes through the DBNull guard like
            /// the other columns.
            /// </summary>
            public System.Guid Constraint_OID {
                get {
                    try {
                        return ((System.Guid)(this[this.tableConstraint.Constraint_OIDColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Constraint_OID' in table 'Constraint' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConstraint.Constraint_OIDColumn] = value;
                }
            }
            
            public System.Guid Ingredient_OID {
                get {
                    try {
                        return ((System.Guid)(this[this.tableConstraint.Ingredient_OIDColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Ingredient_OID' in table 'Constraint' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConstraint.Ingredient_OIDColumn] = value;
                }
            }
            
            /// <summary>
            /// LowerBound and UpperBound are separate stored doubles, and the row does not compare
            /// them.
            /// </summary>
            public double LowerBound {
                get {
                    try {
                        return ((double)(this[this.tableConstraint.LowerBoundColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'LowerBound' in table 'Constraint' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConstraint.LowerBoundColumn] = value;
                }
            }
            
            public double UpperBound {
                get {
                    try {
                        return ((double)(this[this.tableConstraint.UpperBoundColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'UpperBound' in table 'Constraint' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConstraint.UpperBoundColumn] = value;
                }
            }
            
            /// <summary>
            /// Value and RelativeConstraintBaseLineType are stored as given, and the int type code
            /// is not mapped to an enum here.
            /// </summary>
            public double Value {
                get {
                    try {
                        return ((double)(this[this.tableConstraint.ValueColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Value' in table 'Constraint' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConstraint.ValueColumn] = value;
                }
            }
            
            public int RelativeConstraintBaseLineType {
                get {
                    try {
                        return ((int)(this[this.tableConstraint.RelativeConstraintBaseLineTypeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'RelativeConstraintBaseLineType' in table 'Constraint' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConstraint.RelativeConstraintBaseLineTypeColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns the owning ingredient, or null when Ingredient_OID is DBNull or matches no
            /// ingredient row.
            /// </summary>
            public IngredientRow IngredientRow {
                get {
                    return ((IngredientRow)(this.GetParentRow(this.Table.ParentRelations["FK_Ingredient_Constraint"])));
                }
                // Assigning copies the ingredient's key into Ingredient_OID, and assigning null
                // clears it.
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Ingredient_Constraint"]);
                }
            }
            
            /// <summary>
            /// One null helper pair for each of the six columns.
            /// </summary>
            public bool IsConstraint_OIDNull() {
                return this.IsNull(this.tableConstraint.Constraint_OIDColumn);
            }
            
            public void SetConstraint_OIDNull() {
                this[this.tableConstraint.Constraint_OIDColumn] = System.Convert.DBNull;
            }
            
            public bool IsIngredient_OIDNull() {
                return this.IsNull(this.tableConstraint.Ingredient_OIDColumn);
            }
            
            public void SetIngredient_OIDNull() {
                this[this.tableConstraint.Ingredient_OIDColumn] = System.Convert.DBNull;
            }
            
            public bool IsLowerBoundNull() {
                return this.IsNull(this.tableConstraint.LowerBoundColumn);
            }
            
            public void SetLowerBoundNull() {
                this[this.tableConstraint.LowerBoundColumn] = System.Convert.DBNull;
            }
            
            public bool IsUpperBoundNull() {
                return this.IsNull(this.tableConstraint.UpperBoundColumn);
            }
            
            public void SetUpperBoundNull() {
                this[this.tableConstraint.UpperBoundColumn] = System.Convert.DBNull;
            }
            
            public bool IsValueNull() {
                return this.IsNull(this.tableConstraint.ValueColumn);
            }
            
            public void SetValueNull() {
                this[this.tableConstraint.ValueColumn] = System.Convert.DBNull;
            }
            
            public bool IsRelativeConstraintBaseLineTypeNull() {
                return this.IsNull(this.tableConstraint.RelativeConstraintBaseLineTypeColumn);
            }
            
            public void SetRelativeConstraintBaseLineTypeNull() {
                this[this.tableConstraint.RelativeConstraintBaseLineTypeColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Event data for one Constraint row and its action.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class ConstraintRowChangeEvent : System.EventArgs {
            
            private ConstraintRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public ConstraintRowChangeEvent(ConstraintRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public ConstraintRow Row {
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
        public partial class LeftoversDataTable : System.Data.TypedTableBase<LeftoversRow> {
            
            /// <summary>
            /// Leftovers table: one leftover per InkLeftoverOid, with a Location string and an
            /// Amount, and the parent of LeftoverIngredient rows.
            /// </summary>
            private System.Data.DataColumn columnInkLeftoverOid;
            
            private System.Data.DataColumn columnLocation;
            
            private System.Data.DataColumn columnAmount;
            
            /// <summary>
            /// Creates a new table with its three columns and a primary key on InkLeftoverOid.
            /// </summary>
            public LeftoversDataTable() {
                this.TableName = "Leftovers";
                this.InitClass();
            }
            
            /// <summary>
            /// Deserialization path, which binds the column fields.
            /// </summary>
            protected LeftoversDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Settings-only copy for ReadXmlSerializable.
            /// </summary>
            internal LeftoversDataTable(System.Data.DataTable table) {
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
            /// Counts all rows, including pending deletions.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public System.Data.DataColumn InkLeftoverOidColumn {
                get {
                    return this.columnInkLeftoverOid;
                }
            }
            
            public System.Data.DataColumn LocationColumn {
                get {
                    return this.columnLocation;
                }
            }
            
            public System.Data.DataColumn AmountColumn {
                get {
                    return this.columnAmount;
                }
            }
            
            public LeftoversRow this[int index] {
                get {
                    return ((LeftoversRow)(this.Rows[index]));
                }
            }
            
            public event LeftoversRowChangeEventHandler LeftoversRowChanged;
            
            public event LeftoversRowChangeEventHandler LeftoversRowChanging;
            
            public event LeftoversRowChangeEventHandler LeftoversRowDeleted;
            
            public event LeftoversRowChangeEventHandler LeftoversRowDeleting;
            
            public void AddLeftoversRow(LeftoversRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Example: AddLeftoversRow(g, loc, 2.5) stores g, loc and 2.5 at positions 0 to 2, and
            /// reusing g throws ConstraintException.
            /// </summary>
            public LeftoversRow AddLeftoversRow(System.Guid InkLeftoverOid, string Location, double Amount) {
                LeftoversRow rowLeftoversRow = ((LeftoversRow)(this.NewRow()));
                rowLeftoversRow.ItemArray = new object[] {
                        InkLeftoverOid,
                        Location,
                        Amount};
                this.Rows.Add(rowLeftoversRow);
                return rowLeftoversRow;
            }
            
            /// <summary>
            /// Looks up the primary key and returns null when no leftover has that OID.
            /// </summary>
            public LeftoversRow FindByInkLeftoverOid(System.Guid InkLeftoverOid) {
                return ((LeftoversRow)(this.Rows.Find(new object[] {
                            InkLeftoverOid})));
            }
            
            public override System.Data.DataTable Clone() {
                LeftoversDataTable cln = ((LeftoversDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override System.Data.DataTable CreateInstance() {
                return new LeftoversDataTable();
            }
            
            internal void InitVars() {
                this.columnInkLeftoverOid = this.Columns["InkLeftoverOid"];
                this.columnLocation = this.Columns["Location"];
                this.columnAmount = this.Columns["Amount"];
            }
            
            /// <summary>
            /// InkLeftoverOid is column 0, the value AddLeftoverIngredientRow takes from a
            /// Leftovers parent through [0].
            /// </summary>
            private void InitClass() {
                this.columnInkLeftoverOid = new System.Data.DataColumn("InkLeftoverOid", typeof(System.Guid), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnInkLeftoverOid);
                this.columnLocation = new System.Data.DataColumn("Location", typeof(string), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnLocation);
                this.columnAmount = new System.Data.DataColumn("Amount", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnAmount);
                // The primary key, together with the non-null and unique flags, is set on
                // InkLeftoverOid.
                this.Constraints.Add(new System.Data.UniqueConstraint("LeftoversKey", new System.Data.DataColumn[] {
                                this.columnInkLeftoverOid}, true));
                this.columnInkLeftoverOid.AllowDBNull = false;
                this.columnInkLeftoverOid.Unique = true;
            }
            
            public LeftoversRow NewLeftoversRow() {
                return ((LeftoversRow)(this.NewRow()));
            }
            
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new LeftoversRow(builder);
            }
            
            protected override System.Type GetRowType() {
                return typeof(LeftoversRow);
            }
            
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.LeftoversRowChanged != null)) {
                    this.LeftoversRowChanged(this, new LeftoversRowChangeEvent(((LeftoversRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.LeftoversRowChanging != null)) {
                    this.LeftoversRowChanging(this, new LeftoversRowChangeEvent(((LeftoversRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.LeftoversRowDeleted != null)) {
                    this.LeftoversRowDeleted(this, new LeftoversRowChangeEvent(((LeftoversRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.LeftoversRowDeleting != null)) {
                    this.LeftoversRowDeleting(this, new LeftoversRowChangeEvent(((LeftoversRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Removes the row at once. LeftoverIngredient rows that named it keep their
            /// LeftoversOid, because nothing cascades.
            /// </summary>
            public void RemoveLeftoversRow(LeftoversRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class LeftoversRow : System.Data.DataRow {
            /// <summary>
            /// Typed row over Leftovers.
            /// </summary>
            private LeftoversDataTable tableLeftovers;
            
            internal LeftoversRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableLeftovers = ((LeftoversDataTable)(this.Table));
            }
            
            /// <summary>
            /// An unguarded cast like Ingredient's key, because the column disallows DBNull in the
            /// table.
            /// </summary>
            public System.Guid InkLeftoverOid {
                get {
                    return ((System.Guid)(this[this.tableLeftovers.InkLeftoverOidColumn]));
                }
                set {
                    this[this.tableLeftovers.InkLeftoverOidColumn] = value;
                }
            }
            
            /// <summary>
            /// Location may be DBNull, and reading it then throws StrongTypingException.
            /// </summary>
            public string Location {
                get {
                    try {
                        return ((string)(this[this.tableLeftovers.LocationColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Location' in table 'Leftovers' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLeftovers.LocationColumn] = value;
                }
            }
            
            /// <summary>
            /// The amount of the leftover itself, separate from the per-ingredient amounts in
            /// LeftoverIngredient. The two are not reconciled here.
            /// </summary>
            public double Amount {
                get {
                    try {
                        return ((double)(this[this.tableLeftovers.AmountColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Amount' in table 'Leftovers' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLeftovers.AmountColumn] = value;
                }
            }
            
            /// <summary>
            /// Null helpers exist for the two nullable columns only.
            /// </summary>
            public bool IsLocationNull() {
                return this.IsNull(this.tableLeftovers.LocationColumn);
            }
            
            public void SetLocationNull() {
                this[this.tableLeftovers.LocationColumn] = System.Convert.DBNull;
            }
            
            public bool IsAmountNull() {
                return this.IsNull(this.tableLeftovers.AmountColumn);
            }
            
            public void SetAmountNull() {
                this[this.tableLeftovers.AmountColumn] = System.Convert.DBNull;
            }
            
            /// <summary>
            /// The ingredient breakdown of this leftover: the rows whose LeftoversOid equals
            /// InkLeftoverOid, or an empty array when there are none.
            /// </summary>
            public LeftoverIngredientRow[] GetLeftoverIngredientRows() {
                return ((LeftoverIngredientRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Leftovers_LeftoverIngredient"])));
            }
        }
        
        /// <summary>
        /// Event data for one Leftovers row and its action.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class LeftoversRowChangeEvent : System.EventArgs {
            
            private LeftoversRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public LeftoversRowChangeEvent(LeftoversRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public LeftoversRow Row {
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
        public partial class LeftoverIngredientDataTable : System.Data.TypedTableBase<LeftoverIngredientRow> {
            
            /// <summary>
            /// LeftoverIngredient table: link rows holding Ingredient_OID, LeftoversOid and Amount,
            /// each a child of both Ingredient and Leftovers. There is no key, so one pair can
            /// appear in several rows.
            /// </summary>
            private System.Data.DataColumn columnIngredient_OID;
            
            private System.Data.DataColumn columnLeftoversOid;
            
            private System.Data.DataColumn columnAmount;
            
            /// <summary>
            /// Creates a new table with three columns and no constraint.
            /// </summary>
            public LeftoverIngredientDataTable() {
                this.TableName = "LeftoverIngredient";
                this.InitClass();
            }
            
            /// <summary>
            /// Deserialization path, which binds the column fields.
            /// </summary>
            protected LeftoverIngredientDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// Settings-only copy for ReadXmlSerializable.
            /// </summary>
            internal LeftoverIngredientDataTable(System.Data.DataTable table) {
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
            /// Counts all rows, including pending deletions.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public System.Data.DataColumn Ingredient_OIDColumn {
                get {
                    return this.columnIngredient_OID;
                }
            }
            
            public System.Data.DataColumn LeftoversOidColumn {
                get {
                    return this.columnLeftoversOid;
                }
            }
            
            public System.Data.DataColumn AmountColumn {
                get {
                    return this.columnAmount;
                }
            }
            
            public LeftoverIngredientRow this[int index] {
                get {
                    return ((LeftoverIngredientRow)(this.Rows[index]));
                }
            }
            
            public event LeftoverIngredientRowChangeEventHandler LeftoverIngredientRowChanged;
            
            public event LeftoverIngredientRowChangeEventHandler LeftoverIngredientRowChanging;
            
            public event LeftoverIngredientRowChangeEventHandler LeftoverIngredientRowDeleted;
            
            public event LeftoverIngredientRowChangeEventHandler LeftoverIngredientRowDeleting;
            
            public void AddLeftoverIngredientRow(LeftoverIngredientRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Both parents come first: IngredientRow[0] is Ingredient_OID and LeftoversRow[0] is
            /// InkLeftoverOid, filling positions 0 and 1 before Amount. Example: ingredient g1,
            /// leftover g2 and amount 0.3 give the row {g1, g2, 0.3}. A null for either parent
            /// throws.
            /// </summary>
            public LeftoverIngredientRow AddLeftoverIngredientRow(IngredientRow parentIngredientRowByIngredient_LeftoverIngredient, LeftoversRow parentLeftoversRowByFK_Leftovers_LeftoverIngredient, double Amount) {
                LeftoverIngredientRow rowLeftoverIngredientRow = ((LeftoverIngredientRow)(this.NewRow()));
                rowLeftoverIngredientRow.ItemArray = new object[] {
                        parentIngredientRowByIngredient_LeftoverIngredient[0],
                        parentLeftoversRowByFK_Leftovers_LeftoverIngredient[0],
                        Amount};
                this.Rows.Add(rowLeftoverIngredientRow);
                return rowLeftoverIngredientRow;
            }
            
            public override System.Data.DataTable Clone() {
                LeftoverIngredientDataTable cln = ((LeftoverIngredientDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override System.Data.DataTable CreateInstance() {
                return new LeftoverIngredientDataTable();
            }
            
            internal void InitVars() {
                this.columnIngredient_OID = this.Columns["Ingredient_OID"];
                this.columnLeftoversOid = this.Columns["LeftoversOid"];
                this.columnAmount = this.Columns["Amount"];
            }
            
            /// <summary>
            /// Both key columns are Guid to match their parent keys, and all three columns allow
            /// DBNull.
            /// </summary>
            private void InitClass() {
                this.columnIngredient_OID = new System.Data.DataColumn("Ingredient_OID", typeof(System.Guid), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnIngredient_OID);
                this.columnLeftoversOid = new System.Data.DataColumn("LeftoversOid", typeof(System.Guid), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnLeftoversOid);
                this.columnAmount = new System.Data.DataColumn("Amount", typeof(double), null, System.Data.MappingType.Element);
                this.Columns.Add(this.columnAmount);
            }
            
            public LeftoverIngredientRow NewLeftoverIngredientRow() {
                return ((LeftoverIngredientRow)(this.NewRow()));
            }
            
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new LeftoverIngredientRow(builder);
            }
            
            protected override System.Type GetRowType() {
                return typeof(LeftoverIngredientRow);
            }
            
            /// <summary>
            /// The typed events fire after the base events.
            /// </summary>
            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.LeftoverIngredientRowChanged != null)) {
                    this.LeftoverIngredientRowChanged(this, new LeftoverIngredientRowChangeEvent(((LeftoverIngredientRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.LeftoverIngredientRowChanging != null)) {
                    this.LeftoverIngredientRowChanging(this, new LeftoverIngredientRowChangeEvent(((LeftoverIngredientRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.LeftoverIngredientRowDeleted != null)) {
                    this.LeftoverIngredientRowDeleted(this, new LeftoverIngredientRowChangeEvent(((LeftoverIngredientRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.LeftoverIngredientRowDeleting != null)) {
                    this.LeftoverIngredientRowDeleting(this, new LeftoverIngredientRowChangeEvent(((LeftoverIngredientRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Removes the row immediately.
            /// </summary>
            public void RemoveLeftoverIngredientRow(LeftoverIngredientRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        public partial class LeftoverIngredientRow : System.Data.DataRow {
            /// <summary>
            /// Typed row over LeftoverIngredient.
            /// </summary>
            private LeftoverIngredientDataTable tableLeftoverIngredient;
            
            internal LeftoverIngredientRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableLeftoverIngredient = ((LeftoverIngredientDataTable)(this.Table));
            }
            
            /// <summary>
            /// Both link columns are nullable and guarded, so reading DBNull throws
            /// StrongTypingException.
            /// </summary>
            public System.Guid Ingredient_OID {
                get {
                    try {
                        return ((System.Guid)(this[this.tableLeftoverIngredient.Ingredient_OIDColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Ingredient_OID' in table 'LeftoverIngredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLeftoverIngredient.Ingredient_OIDColumn] = value;
                }
            }
            
            public System.Guid LeftoversOid {
                get {
                    try {
                        return ((System.Guid)(this[this.tableLeftoverIngredient.LeftoversOidColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'LeftoversOid' in table 'LeftoverIngredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLeftoverIngredient.LeftoversOidColumn] = value;
                }
            }
            
            /// <summary>
            /// The amount of this ingredient within the leftover, stored as given.
            /// </summary>
            public double Amount {
                get {
                    try {
                        return ((double)(this[this.tableLeftoverIngredient.AmountColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Amount' in table 'LeftoverIngredient' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLeftoverIngredient.AmountColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns the leftover this row belongs to, or null when LeftoversOid is DBNull or
            /// names no leftover.
            /// </summary>
            public LeftoversRow LeftoversRow {
                get {
                    return ((LeftoversRow)(this.GetParentRow(this.Table.ParentRelations["FK_Leftovers_LeftoverIngredient"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Leftovers_LeftoverIngredient"]);
                }
            }
            
            /// <summary>
            /// Returns the ingredient of this link row, resolved in the same way through
            /// Ingredient_OID.
            /// </summary>
            public IngredientRow IngredientRow {
                get {
                    return ((IngredientRow)(this.GetParentRow(this.Table.ParentRelations["Ingredient_LeftoverIngredient"])));
                }
                // Assigning copies the ingredient's Ingredient_OID in, and assigning null clears
                // it to DBNull.
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Ingredient_LeftoverIngredient"]);
                }
            }
            
            /// <summary>
            /// One null helper pair per column.
            /// </summary>
            public bool IsIngredient_OIDNull() {
                return this.IsNull(this.tableLeftoverIngredient.Ingredient_OIDColumn);
            }
            
            public void SetIngredient_OIDNull() {
                this[this.tableLeftoverIngredient.Ingredient_OIDColumn] = System.Convert.DBNull;
            }
            
            public bool IsLeftoversOidNull() {
                return this.IsNull(this.tableLeftoverIngredient.LeftoversOidColumn);
            }
            
            public void SetLeftoversOidNull() {
                this[this.tableLeftoverIngredient.LeftoversOidColumn] = System.Convert.DBNull;
            }
            
            public bool IsAmountNull() {
                return this.IsNull(this.tableLeftoverIngredient.AmountColumn);
            }
            
            public void SetAmountNull() {
                this[this.tableLeftoverIngredient.AmountColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Event data for one LeftoverIngredient row and its action.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public class LeftoverIngredientRowChangeEvent : System.EventArgs {
            
            private LeftoverIngredientRow eventRow;
            
            private System.Data.DataRowAction eventAction;
            
            public LeftoverIngredientRowChangeEvent(LeftoverIngredientRow row, System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public LeftoverIngredientRow Row {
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
    }
}
