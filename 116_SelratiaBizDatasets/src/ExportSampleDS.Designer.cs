namespace Selratia.Biz.Datasets {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ExportSampleDS")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class ExportSampleDS : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SampleDataTable : global::System.Data.TypedTableBase<SampleRow> {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal void InitVars() {
                this.columnSampleID = base.Columns["SampleID"];
                this.columnSampleType = base.Columns["SampleType"];
                this.columnName = base.Columns["Name"];
                this.columnPath = base.Columns["Path"];
                this.columnMemo = base.Columns["Memo"];
                this.columnDate = base.Columns["Date"];
                this.columnContrast = base.Columns["Contrast"];
                this.columnThickness = base.Columns["Thickness"];
                this.columnViscosity = base.Columns["Viscosity"];
                this.columnTopcoat = base.Columns["Topcoat"];
                this.columnTiter = base.Columns["Titer"];
                this.columnTechnology = base.Columns["Technology"];
                this.columnContact = base.Columns["Contact"];
                this.columnL = base.Columns["L"];
                this.columna = base.Columns["a"];
                this.columnb = base.Columns["b"];
                this.columnC = base.Columns["C"];
                this.columnh = base.Columns["h"];
                this.columnIlluminant = base.Columns["Illuminant"];
                this.columnObserver = base.Columns["Observer"];
                this.columnOffset_L = base.Columns["Offset_L"];
                this.columnOffset_a = base.Columns["Offset_a"];
                this.columnOffset_b = base.Columns["Offset_b"];
                this.columnOffset_C = base.Columns["Offset_C"];
                this.columnOffset_h = base.Columns["Offset_h"];
                this.columnOffset_Gloss = base.Columns["Offset_Gloss"];
                this.columnR = base.Columns["R"];
                this.columnG = base.Columns["G"];
                this.columnB = base.Columns["B"];
                this.columnSubstrateID = base.Columns["SubstrateID"];
                this.columnSequence = base.Columns["Sequence"];
                this.columnAngle = base.Columns["Angle"];
                this.columnUser = base.Columns["User"];
                this.columnSpectroType = base.Columns["SpectroType"];
                this.columnSpectroID = base.Columns["SpectroID"];
                this.columnSpecularComponent = base.Columns["SpecularComponent"];
                this.columnGeometry = base.Columns["Geometry"];
                this.columnValuesCount = base.Columns["ValuesCount"];
                this.columnFirstValue = base.Columns["FirstValue"];
                this.columnStep = base.Columns["Step"];
                this.columnAperture = base.Columns["Aperture"];
                this.columnFilter = base.Columns["Filter"];
                this.columnSpectrum = base.Columns["Spectrum"];
                this.columnSpectrumOverBlack = base.Columns["SpectrumOverBlack"];
                this.columnAngle2 = base.Columns["Angle2"];
                this.columnSpectrum2 = base.Columns["Spectrum2"];
                this.columnSpectrumOverBlack2 = base.Columns["SpectrumOverBlack2"];
                this.columnAngle3 = base.Columns["Angle3"];
                this.columnSpectrum3 = base.Columns["Spectrum3"];
                this.columnSpectrumOverBlack3 = base.Columns["SpectrumOverBlack3"];
                this.columnAngle4 = base.Columns["Angle4"];
                this.columnSpectrum4 = base.Columns["Spectrum4"];
                this.columnSpectrumOverBlack4 = base.Columns["SpectrumOverBlack4"];
                this.columnAngle5 = base.Columns["Angle5"];
                this.columnSpectrum5 = base.Columns["Spectrum5"];
                this.columnSpectrumOverBlack5 = base.Columns["SpectrumOverBlack5"];
                this.columnAngle6 = base.Columns["Angle6"];
                this.columnSpectrum6 = base.Columns["Spectrum6"];
                this.columnSpectrumOverBlack6 = base.Columns["SpectrumOverBlack6"];
                this.columnTemplateID = base.Columns["TemplateID"];
                this.columnStatus = base.Columns["Status"];
                this.columnMasterStandardID = base.Columns["MasterStandardID"];
                this.columnMasterStandardName = base.Columns["MasterStandardName"];
                this.columnStandardL = base.Columns["StandardL"];
                this.columnStandarda = base.Columns["Standarda"];
                this.columnStandardb = base.Columns["Standardb"];
                this.columnStandardC = base.Columns["StandardC"];
                this.columnStandardh = base.Columns["Standardh"];
                this.columnDeltaE = base.Columns["DeltaE"];
                this.columnDeltaL = base.Columns["DeltaL"];
                this.columnDeltaa = base.Columns["Deltaa"];
                this.columnDeltab = base.Columns["Deltab"];
                this.columnDeltaC = base.Columns["DeltaC"];
                this.columnDeltaH = base.Columns["DeltaH"];
                this.columnDeltaContrast = base.Columns["DeltaContrast"];
                this.columnDoCalculateArtificialSpectrum = base.Columns["DoCalculateArtificialSpectrum"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass() {
                this.columnSampleID = new global::System.Data.DataColumn("SampleID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSampleID);
                this.columnSampleType = new global::System.Data.DataColumn("SampleType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSampleType);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnPath = new global::System.Data.DataColumn("Path", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPath);
                this.columnMemo = new global::System.Data.DataColumn("Memo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMemo);
                this.columnDate = new global::System.Data.DataColumn("Date", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDate);
                this.columnContrast = new global::System.Data.DataColumn("Contrast", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnContrast);
                this.columnThickness = new global::System.Data.DataColumn("Thickness", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnThickness);
                this.columnViscosity = new global::System.Data.DataColumn("Viscosity", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnViscosity);
                this.columnTopcoat = new global::System.Data.DataColumn("Topcoat", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTopcoat);
                this.columnTiter = new global::System.Data.DataColumn("Titer", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTiter);
                this.columnTechnology = new global::System.Data.DataColumn("Technology", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTechnology);
                this.columnContact = new global::System.Data.DataColumn("Contact", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnContact);
                this.columnL = new global::System.Data.DataColumn("L", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnL);
                this.columna = new global::System.Data.DataColumn("a", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columna);
                this.columnb = new global::System.Data.DataColumn("b", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnb);
                this.columnC = new global::System.Data.DataColumn("C", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC);
                this.columnh = new global::System.Data.DataColumn("h", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnh);
                this.columnIlluminant = new global::System.Data.DataColumn("Illuminant", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIlluminant);
                this.columnObserver = new global::System.Data.DataColumn("Observer", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObserver);
                this.columnOffset_L = new global::System.Data.DataColumn("Offset_L", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOffset_L);
                this.columnOffset_a = new global::System.Data.DataColumn("Offset_a", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOffset_a);
                this.columnOffset_b = new global::System.Data.DataColumn("Offset_b", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOffset_b);
                this.columnOffset_C = new global::System.Data.DataColumn("Offset_C", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOffset_C);
                this.columnOffset_h = new global::System.Data.DataColumn("Offset_h", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOffset_h);
                this.columnOffset_Gloss = new global::System.Data.DataColumn("Offset_Gloss", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOffset_Gloss);
                this.columnR = new global::System.Data.DataColumn("R", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnR);
                this.columnG = new global::System.Data.DataColumn("G", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnG);
                this.columnB = new global::System.Data.DataColumn("B", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnB);
                this.columnSubstrateID = new global::System.Data.DataColumn("SubstrateID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubstrateID);
                this.columnSequence = new global::System.Data.DataColumn("Sequence", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSequence);
                this.columnAngle = new global::System.Data.DataColumn("Angle", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAngle);
                this.columnUser = new global::System.Data.DataColumn("User", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser);
                this.columnSpectroType = new global::System.Data.DataColumn("SpectroType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectroType);
                this.columnSpectroID = new global::System.Data.DataColumn("SpectroID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectroID);
                this.columnSpecularComponent = new global::System.Data.DataColumn("SpecularComponent", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpecularComponent);
                this.columnGeometry = new global::System.Data.DataColumn("Geometry", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGeometry);
                this.columnValuesCount = new global::System.Data.DataColumn("ValuesCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValuesCount);
                this.columnFirstValue = new global::System.Data.DataColumn("FirstValue", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFirstValue);
                this.columnStep = new global::System.Data.DataColumn("Step", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStep);
                this.columnAperture = new global::System.Data.DataColumn("Aperture", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAperture);
                this.columnFilter = new global::System.Data.DataColumn("Filter", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilter);
                this.columnSpectrum = new global::System.Data.DataColumn("Spectrum", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrum);
                this.columnSpectrumOverBlack = new global::System.Data.DataColumn("SpectrumOverBlack", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrumOverBlack);
                this.columnAngle2 = new global::System.Data.DataColumn("Angle2", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAngle2);
                this.columnSpectrum2 = new global::System.Data.DataColumn("Spectrum2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrum2);
                this.columnSpectrumOverBlack2 = new global::System.Data.DataColumn("SpectrumOverBlack2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrumOverBlack2);
                this.columnAngle3 = new global::System.Data.DataColumn("Angle3", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAngle3);
                this.columnSpectrum3 = new global::System.Data.DataColumn("Spectrum3", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrum3);
                this.columnSpectrumOverBlack3 = new global::System.Data.DataColumn("SpectrumOverBlack3", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrumOverBlack3);
                this.columnAngle4 = new global::System.Data.DataColumn("Angle4", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAngle4);
                this.columnSpectrum4 = new global::System.Data.DataColumn("Spectrum4", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrum4);
                this.columnSpectrumOverBlack4 = new global::System.Data.DataColumn("SpectrumOverBlack4", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrumOverBlack4);
                this.columnAngle5 = new global::System.Data.DataColumn("Angle5", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAngle5);
                this.columnSpectrum5 = new global::System.Data.DataColumn("Spectrum5", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrum5);
                this.columnSpectrumOverBlack5 = new global::System.Data.DataColumn("SpectrumOverBlack5", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrumOverBlack5);
                this.columnAngle6 = new global::System.Data.DataColumn("Angle6", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAngle6);
                this.columnSpectrum6 = new global::System.Data.DataColumn("Spectrum6", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrum6);
                this.columnSpectrumOverBlack6 = new global::System.Data.DataColumn("SpectrumOverBlack6", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpectrumOverBlack6);
                this.columnTemplateID = new global::System.Data.DataColumn("TemplateID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTemplateID);
                this.columnStatus = new global::System.Data.DataColumn("Status", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStatus);
                this.columnMasterStandardID = new global::System.Data.DataColumn("MasterStandardID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMasterStandardID);
                this.columnMasterStandardName = new global::System.Data.DataColumn("MasterStandardName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMasterStandardName);
                this.columnStandardL = new global::System.Data.DataColumn("StandardL", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStandardL);
                this.columnStandarda = new global::System.Data.DataColumn("Standarda", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStandarda);
                this.columnStandardb = new global::System.Data.DataColumn("Standardb", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStandardb);
                this.columnStandardC = new global::System.Data.DataColumn("StandardC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStandardC);
                this.columnStandardh = new global::System.Data.DataColumn("Standardh", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStandardh);
                this.columnDeltaE = new global::System.Data.DataColumn("DeltaE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaE);
                this.columnDeltaL = new global::System.Data.DataColumn("DeltaL", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaL);
                this.columnDeltaa = new global::System.Data.DataColumn("Deltaa", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaa);
                this.columnDeltab = new global::System.Data.DataColumn("Deltab", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltab);
                this.columnDeltaC = new global::System.Data.DataColumn("DeltaC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaC);
                this.columnDeltaH = new global::System.Data.DataColumn("DeltaH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaH);
                this.columnDeltaContrast = new global::System.Data.DataColumn("DeltaContrast", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaContrast);
                this.columnDoCalculateArtificialSpectrum = new global::System.Data.DataColumn("DoCalculateArtificialSpectrum", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDoCalculateArtificialSpectrum);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSampleID}, true));
                this.columnSampleID.AllowDBNull = false;
                this.columnSampleID.Unique = true;
                this.columnValuesCount.Caption = "Values";
                this.columnFirstValue.Caption = "StartValue";
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public SampleRow NewSampleRow() {
                return ((SampleRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SampleRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(SampleRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SampleRowChanged != null)) {
                    this.SampleRowChanged(this, new SampleRowChangeEvent(((SampleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SampleRowChanging != null)) {
                    this.SampleRowChanging(this, new SampleRowChangeEvent(((SampleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SampleRowDeleted != null)) {
                    this.SampleRowDeleted(this, new SampleRowChangeEvent(((SampleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SampleRowDeleting != null)) {
                    this.SampleRowDeleting(this, new SampleRowChangeEvent(((SampleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void RemoveSampleRow(SampleRow row) {
                this.Rows.Remove(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                ExportSampleDS ds = new ExportSampleDS();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "SampleDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            global::System.Xml.Schema.XmlSchema current = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            current.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class IngredientDataTable : global::System.Data.TypedTableBase<IngredientRow> {
            
            private global::System.Data.DataColumn columnSampleID;
            
            private global::System.Data.DataColumn columnIngredientID;
            
            private global::System.Data.DataColumn columnIngredientName;
            
            private global::System.Data.DataColumn columnAmountWeight;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public IngredientDataTable() {
                this.TableName = "Ingredient";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal IngredientDataTable(global::System.Data.DataTable table) {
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
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            [global::System.Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
            protected IngredientDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn SampleIDColumn {
                get {
                    return this.columnSampleID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn IngredientIDColumn {
                get {
                    return this.columnIngredientID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn IngredientNameColumn {
                get {
                    return this.columnIngredientName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn AmountWeightColumn {
                get {
                    return this.columnAmountWeight;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public IngredientRow this[int index] {
                get {
                    return ((IngredientRow)(this.Rows[index]));
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event IngredientRowChangeEventHandler IngredientRowChanging;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event IngredientRowChangeEventHandler IngredientRowChanged;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event IngredientRowChangeEventHandler IngredientRowDeleting;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event IngredientRowChangeEventHandler IngredientRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void AddIngredientRow(IngredientRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public IngredientRow AddIngredientRow(SampleRow parentSampleRowBySample_Ingredient, string IngredientID, string IngredientName, double AmountWeight) {
                IngredientRow rowIngredientRow = ((IngredientRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        IngredientID,
                        IngredientName,
                        AmountWeight};
                if ((parentSampleRowBySample_Ingredient != null)) {
                    columnValuesArray[0] = parentSampleRowBySample_Ingredient[0];
                }
                rowIngredientRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowIngredientRow);
                return rowIngredientRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                IngredientDataTable cln = ((IngredientDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new IngredientDataTable();
            }
        }
    }
}
