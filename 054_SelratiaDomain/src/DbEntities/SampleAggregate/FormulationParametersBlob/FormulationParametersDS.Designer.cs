using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob
{
    public partial class FormulationParametersDS : DataSet
    {
        private FormulationParameterDataTable tableFormulationParameter;

        private UnitsDataTable tableUnits;

        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public FormulationParametersDS()
        {
            BeginInit();
            InitClass();
            CollectionChangeEventHandler schemaChangedHandler = SchemaChanged;
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            EndInit();
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
        protected FormulationParametersDS(SerializationInfo info, StreamingContext context) : base(info, context, false)
        {
            if (IsBinarySerialized(info, context))
            {
                InitVars(false);
                CollectionChangeEventHandler binaryHandler = SchemaChanged;
                Tables.CollectionChanged += binaryHandler;
                Relations.CollectionChanged += binaryHandler;
                return;
            }
            string schemaText = (string)info.GetValue("XmlSchema", typeof(string));
            if (DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)
            {
                DataSet schemaSource = new DataSet();
                schemaSource.ReadXmlSchema(new XmlTextReader(new StringReader(schemaText)));
                if (schemaSource.Tables["FormulationParameter"] != null)
                {
                    base.Tables.Add(new FormulationParameterDataTable(schemaSource.Tables["FormulationParameter"]));
                }
                if (schemaSource.Tables["Units"] != null)
                {
                    base.Tables.Add(new UnitsDataTable(schemaSource.Tables["Units"]));
                }
                DataSetName = schemaSource.DataSetName;
                Prefix = schemaSource.Prefix;
                Namespace = schemaSource.Namespace;
                Locale = schemaSource.Locale;
                CaseSensitive = schemaSource.CaseSensitive;
                EnforceConstraints = schemaSource.EnforceConstraints;
                Merge(schemaSource, false, MissingSchemaAction.Add);
                InitVars();
            }
            else
            {
                ReadXmlSchema(new XmlTextReader(new StringReader(schemaText)));
            }
            GetSerializationData(info, context);
            CollectionChangeEventHandler schemaChangedHandler = SchemaChanged;
            base.Tables.CollectionChanged += schemaChangedHandler;
            Relations.CollectionChanged += schemaChangedHandler;
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FormulationParameterDataTable FormulationParameter
        {
            get { return tableFormulationParameter; }
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UnitsDataTable Units
        {
            get { return tableUnits; }
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode
        {
            get { return _schemaSerializationMode; }
            set { _schemaSerializationMode = value; }
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DataTableCollection Tables
        {
            get { return base.Tables; }
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DataRelationCollection Relations
        {
            get { return base.Relations; }
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override void InitializeDerivedDataSet()
        {
            BeginInit();
            InitClass();
            EndInit();
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public override DataSet Clone()
        {
            FormulationParametersDS clone = (FormulationParametersDS)base.Clone();
            clone.InitVars();
            clone.SchemaSerializationMode = SchemaSerializationMode;
            return clone;
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override bool ShouldSerializeTables()
        {
            return false;
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override bool ShouldSerializeRelations()
        {
            return false;
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override void ReadXmlSerializable(XmlReader reader)
        {
            if (DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)
            {
                Reset();
                DataSet source = new DataSet();
                source.ReadXml(reader);
                if (source.Tables["FormulationParameter"] != null)
                {
                    base.Tables.Add(new FormulationParameterDataTable(source.Tables["FormulationParameter"]));
                }
                if (source.Tables["Units"] != null)
                {
                    base.Tables.Add(new UnitsDataTable(source.Tables["Units"]));
                }
                DataSetName = source.DataSetName;
                Prefix = source.Prefix;
                Namespace = source.Namespace;
                Locale = source.Locale;
                CaseSensitive = source.CaseSensitive;
                EnforceConstraints = source.EnforceConstraints;
                Merge(source, false, MissingSchemaAction.Add);
                InitVars();
            }
            else
            {
                ReadXml(reader);
                InitVars();
            }
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override XmlSchema GetSchemaSerializable()
        {
            MemoryStream stream = new MemoryStream();
            WriteXmlSchema(new XmlTextWriter(stream, null));
            stream.Position = 0;
            return XmlSchema.Read(new XmlTextReader(stream), null);
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal void InitVars()
        {
            InitVars(true);
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal void InitVars(bool initTable)
        {
            tableFormulationParameter = (FormulationParameterDataTable)base.Tables["FormulationParameter"];
            if (initTable && tableFormulationParameter != null)
            {
                tableFormulationParameter.InitVars();
            }
            tableUnits = (UnitsDataTable)base.Tables["Units"];
            if (initTable && tableUnits != null)
            {
                tableUnits.InitVars();
            }
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitClass()
        {
            DataSetName = "FormulationParametersDS";
            Prefix = "";
            Namespace = "http://tempuri.org/FormulationParametersDS.xsd";
            Locale = new CultureInfo("en-US");
            EnforceConstraints = true;
            SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            tableFormulationParameter = new FormulationParameterDataTable();
            base.Tables.Add(tableFormulationParameter);
            tableUnits = new UnitsDataTable();
            base.Tables.Add(tableUnits);
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeFormulationParameter()
        {
            return false;
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeUnits()
        {
            return false;
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void SchemaChanged(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Remove)
            {
                InitVars();
            }
        }

        [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public static XmlSchemaComplexType GetTypedDataSetSchema(XmlSchemaSet xs)
        {
            FormulationParametersDS ds = new FormulationParametersDS();
            XmlSchemaComplexType type = new XmlSchemaComplexType();
            XmlSchemaSequence sequence = new XmlSchemaSequence();
            XmlSchemaAny any = new XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            XmlSchema dsSchema = ds.GetSchemaSerializable();
            if (xs.Contains(dsSchema.TargetNamespace))
            {
                MemoryStream ownSchemaStream = new MemoryStream();
                MemoryStream otherSchemaStream = new MemoryStream();
                try
                {
                    dsSchema.Write(ownSchemaStream);
                    IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator();
                    while (schemas.MoveNext())
                    {
                        XmlSchema schema = (XmlSchema)schemas.Current;
                        otherSchemaStream.SetLength(0);
                        schema.Write(otherSchemaStream);
                        if (ownSchemaStream.Length == otherSchemaStream.Length)
                        {
                            ownSchemaStream.Position = 0;
                            otherSchemaStream.Position = 0;
                            while (ownSchemaStream.Position != ownSchemaStream.Length
                                   && ownSchemaStream.ReadByte() == otherSchemaStream.ReadByte())
                            {
                            }
                            if (ownSchemaStream.Position == ownSchemaStream.Length)
                            {
                                return type;
                            }
                        }
                    }
                }
                finally
                {
                    ownSchemaStream.Close();
                    otherSchemaStream.Close();
                }
            }
            xs.Add(dsSchema);
            return type;
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void FormulationParameterRowChangeEventHandler(object sender, FormulationParameterRowChangeEvent e);

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void UnitsRowChangeEventHandler(object sender, UnitsRowChangeEvent e);

        [Serializable]
        [System.Xml.Serialization.XmlSchemaProvider("GetTypedTableSchema")]
        public partial class FormulationParameterDataTable : TypedTableBase<FormulationParameterRow>
        {
            private DataColumn columnFormulationType;
            private DataColumn columnWeight;
            private DataColumn columnVolume;
            private DataColumn columnMasterBatch_Dosage;
            private DataColumn columnMasterBatch_Production;
            private DataColumn columnPigmentLoadLimit;
            private DataColumn columnMasterBatch_Carrier;
            private DataColumn columnIsPHR;
            private DataColumn columnIsBinderAndWhiteCombined;
            private DataColumn columnExistingBatchAmount;
            private DataColumn columnBatchCalculationMode;
            private DataColumn columnViscosity;
            private DataColumn columnViscosityUnit;
            private DataColumn columnIsViscosityOn;
            private DataColumn columnInkDisplayType;
            private DataColumn columnInk_TechnicalBinderName;
            private DataColumn columnInk_TechnicalBinderConc;
            private DataColumn columnShotRounding;
            private DataColumn columnShotVolume;
            private DataColumn columnShotFraction;
            private DataColumn columnUseTintStrength;
            private DataColumn columnSubstrateFactor;
            private DataColumn columnBatchAdditionLimit;
            private DataColumn columnShowPercentage;
            private DataColumn columnMaxAddPigmentsInCorrection;
            private DataColumn columnBatchAdditionDeltaE;
            private DataColumn columnBatchAdditionType;
            private DataColumn columnBatchCorrAllowLeftovers;
            private DataColumn columnFixFormulationConcentration;
            private DataColumn columnThicknessDefinitionOid;
            private DataColumn columnThicknessDefinitionId;
            private DataColumn columnThicknessDefinitionName;
            private DataColumn columnThicknessDefinitionInfo;
            private DataColumn columnThicknessDefinitionAbsoluteThickness;
            private DataColumn columnThicknessDefinitionUnitEnum;
            private DataColumn columnThicknessDefinitionPrintProcessEnum;
            private DataColumn columnThicknessDefinitionModeEnum;
            private DataColumn columnThicknessDefinitionColorantSetOid;
            private DataColumn columnUseThicknessDefinition;
            private DataColumn columnMinMaxFixModeEnum;
            private DataColumn columnCanSize;
            private DataColumn columnExternalOriginalData;
            private DataColumn columnThicknessDefinitionRelativeThickness;
            private DataColumn columnWeightModeEnum;
            private DataColumn columnKeepPigmentLoadDuringCorrection;

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public FormulationParameterDataTable()
            {
                TableName = "FormulationParameter";
                BeginInit();
                InitClass();
                EndInit();
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal FormulationParameterDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    CaseSensitive = table.CaseSensitive;
                }
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    Namespace = table.Namespace;
                }
                Prefix = table.Prefix;
                MinimumCapacity = table.MinimumCapacity;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
            protected FormulationParameterDataTable(SerializationInfo info, StreamingContext context) : base(info, context)
            {
                InitVars();
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn FormulationTypeColumn { get { return columnFormulationType; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn WeightColumn { get { return columnWeight; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn VolumeColumn { get { return columnVolume; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn MasterBatch_DosageColumn { get { return columnMasterBatch_Dosage; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn MasterBatch_ProductionColumn { get { return columnMasterBatch_Production; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn PigmentLoadLimitColumn { get { return columnPigmentLoadLimit; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn MasterBatch_CarrierColumn { get { return columnMasterBatch_Carrier; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn IsPHRColumn { get { return columnIsPHR; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn IsBinderAndWhiteCombinedColumn { get { return columnIsBinderAndWhiteCombined; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ExistingBatchAmountColumn { get { return columnExistingBatchAmount; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn BatchCalculationModeColumn { get { return columnBatchCalculationMode; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ViscosityColumn { get { return columnViscosity; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ViscosityUnitColumn { get { return columnViscosityUnit; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn IsViscosityOnColumn { get { return columnIsViscosityOn; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn InkDisplayTypeColumn { get { return columnInkDisplayType; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Ink_TechnicalBinderNameColumn { get { return columnInk_TechnicalBinderName; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Ink_TechnicalBinderConcColumn { get { return columnInk_TechnicalBinderConc; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ShotRoundingColumn { get { return columnShotRounding; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ShotVolumeColumn { get { return columnShotVolume; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ShotFractionColumn { get { return columnShotFraction; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn UseTintStrengthColumn { get { return columnUseTintStrength; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn SubstrateFactorColumn { get { return columnSubstrateFactor; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn BatchAdditionLimitColumn { get { return columnBatchAdditionLimit; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ShowPercentageColumn { get { return columnShowPercentage; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn MaxAddPigmentsInCorrectionColumn { get { return columnMaxAddPigmentsInCorrection; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn BatchAdditionDeltaEColumn { get { return columnBatchAdditionDeltaE; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn BatchAdditionTypeColumn { get { return columnBatchAdditionType; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn BatchCorrAllowLeftoversColumn { get { return columnBatchCorrAllowLeftovers; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn FixFormulationConcentrationColumn { get { return columnFixFormulationConcentration; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ThicknessDefinitionOidColumn { get { return columnThicknessDefinitionOid; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ThicknessDefinitionIdColumn { get { return columnThicknessDefinitionId; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ThicknessDefinitionNameColumn { get { return columnThicknessDefinitionName; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ThicknessDefinitionInfoColumn { get { return columnThicknessDefinitionInfo; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ThicknessDefinitionAbsoluteThicknessColumn { get { return columnThicknessDefinitionAbsoluteThickness; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ThicknessDefinitionUnitEnumColumn { get { return columnThicknessDefinitionUnitEnum; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ThicknessDefinitionPrintProcessEnumColumn { get { return columnThicknessDefinitionPrintProcessEnum; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ThicknessDefinitionModeEnumColumn { get { return columnThicknessDefinitionModeEnum; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ThicknessDefinitionColorantSetOidColumn { get { return columnThicknessDefinitionColorantSetOid; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn UseThicknessDefinitionColumn { get { return columnUseThicknessDefinition; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn MinMaxFixModeEnumColumn { get { return columnMinMaxFixModeEnum; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn CanSizeColumn { get { return columnCanSize; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ExternalOriginalDataColumn { get { return columnExternalOriginalData; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn ThicknessDefinitionRelativeThicknessColumn { get { return columnThicknessDefinitionRelativeThickness; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn WeightModeEnumColumn { get { return columnWeightModeEnum; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn KeepPigmentLoadDuringCorrectionColumn { get { return columnKeepPigmentLoadDuringCorrection; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            [Browsable(false)]
            public int Count
            {
                get { return Rows.Count; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public FormulationParameterRow this[int index]
            {
                get { return (FormulationParameterRow)Rows[index]; }
            }

            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event FormulationParameterRowChangeEventHandler FormulationParameterRowChanging;

            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event FormulationParameterRowChangeEventHandler FormulationParameterRowChanged;

            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event FormulationParameterRowChangeEventHandler FormulationParameterRowDeleting;

            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event FormulationParameterRowChangeEventHandler FormulationParameterRowDeleted;

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void AddFormulationParameterRow(FormulationParameterRow row)
            {
                Rows.Add(row);
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public FormulationParameterRow AddFormulationParameterRow(int FormulationType, double Weight, double Volume, double MasterBatch_Dosage, double MasterBatch_Production, double PigmentLoadLimit, string MasterBatch_Carrier, bool IsPHR, bool IsBinderAndWhiteCombined, double ExistingBatchAmount, int BatchCalculationMode, double Viscosity, int ViscosityUnit, bool IsViscosityOn, int InkDisplayType, string Ink_TechnicalBinderName, double Ink_TechnicalBinderConc, double ShotRounding, double ShotVolume, double ShotFraction, bool UseTintStrength, double SubstrateFactor, double BatchAdditionLimit, bool ShowPercentage, int MaxAddPigmentsInCorrection, double BatchAdditionDeltaE, int BatchAdditionType, bool BatchCorrAllowLeftovers, bool FixFormulationConcentration, Guid ThicknessDefinitionOid, string ThicknessDefinitionId, string ThicknessDefinitionName, string ThicknessDefinitionInfo, double ThicknessDefinitionAbsoluteThickness, int ThicknessDefinitionUnitEnum, int ThicknessDefinitionPrintProcessEnum, int ThicknessDefinitionModeEnum, Guid ThicknessDefinitionColorantSetOid, bool UseThicknessDefinition, int MinMaxFixModeEnum, double CanSize, string ExternalOriginalData, double ThicknessDefinitionRelativeThickness, int WeightModeEnum, bool KeepPigmentLoadDuringCorrection)
            {
                FormulationParameterRow rowFormulationParameter = (FormulationParameterRow)NewRow();
                object[] columnValuesArray = new object[]
                {
                    FormulationType, Weight, Volume, MasterBatch_Dosage, MasterBatch_Production, PigmentLoadLimit,
                    MasterBatch_Carrier, IsPHR, IsBinderAndWhiteCombined, ExistingBatchAmount, BatchCalculationMode,
                    Viscosity, ViscosityUnit, IsViscosityOn, InkDisplayType, Ink_TechnicalBinderName, Ink_TechnicalBinderConc,
                    ShotRounding, ShotVolume, ShotFraction, UseTintStrength, SubstrateFactor, BatchAdditionLimit, ShowPercentage,
                    MaxAddPigmentsInCorrection, BatchAdditionDeltaE, BatchAdditionType, BatchCorrAllowLeftovers,
                    FixFormulationConcentration, ThicknessDefinitionOid, ThicknessDefinitionId, ThicknessDefinitionName,
                    ThicknessDefinitionInfo, ThicknessDefinitionAbsoluteThickness, ThicknessDefinitionUnitEnum,
                    ThicknessDefinitionPrintProcessEnum, ThicknessDefinitionModeEnum, ThicknessDefinitionColorantSetOid,
                    UseThicknessDefinition, MinMaxFixModeEnum, CanSize, ExternalOriginalData,
                    ThicknessDefinitionRelativeThickness, WeightModeEnum, KeepPigmentLoadDuringCorrection
                };
                rowFormulationParameter.ItemArray = columnValuesArray;
                Rows.Add(rowFormulationParameter);
                return rowFormulationParameter;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public override DataTable Clone()
            {
                FormulationParameterDataTable clone = (FormulationParameterDataTable)base.Clone();
                clone.InitVars();
                return clone;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override DataTable CreateInstance()
            {
                return new FormulationParameterDataTable();
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal void InitVars()
            {
                columnFormulationType = Columns["FormulationType"];
                columnWeight = Columns["Weight"];
                columnVolume = Columns["Volume"];
                columnMasterBatch_Dosage = Columns["MasterBatch_Dosage"];
                columnMasterBatch_Production = Columns["MasterBatch_Production"];
                columnPigmentLoadLimit = Columns["PigmentLoadLimit"];
                columnMasterBatch_Carrier = Columns["MasterBatch_Carrier"];
                columnIsPHR = Columns["IsPHR"];
                columnIsBinderAndWhiteCombined = Columns["IsBinderAndWhiteCombined"];
                columnExistingBatchAmount = Columns["ExistingBatchAmount"];
                columnBatchCalculationMode = Columns["BatchCalculationMode"];
                columnViscosity = Columns["Viscosity"];
                columnViscosityUnit = Columns["ViscosityUnit"];
                columnIsViscosityOn = Columns["IsViscosityOn"];
                columnInkDisplayType = Columns["InkDisplayType"];
                columnInk_TechnicalBinderName = Columns["Ink_TechnicalBinderName"];
                columnInk_TechnicalBinderConc = Columns["Ink_TechnicalBinderConc"];
                columnShotRounding = Columns["ShotRounding"];
                columnShotVolume = Columns["ShotVolume"];
                columnShotFraction = Columns["ShotFraction"];
                columnUseTintStrength = Columns["UseTintStrength"];
                columnSubstrateFactor = Columns["SubstrateFactor"];
                columnBatchAdditionLimit = Columns["BatchAdditionLimit"];
                columnShowPercentage = Columns["ShowPercentage"];
                columnMaxAddPigmentsInCorrection = Columns["MaxAddPigmentsInCorrection"];
                columnBatchAdditionDeltaE = Columns["BatchAdditionDeltaE"];
                columnBatchAdditionType = Columns["BatchAdditionType"];
                columnBatchCorrAllowLeftovers = Columns["BatchCorrAllowLeftovers"];
                columnFixFormulationConcentration = Columns["FixFormulationConcentration"];
                columnThicknessDefinitionOid = Columns["ThicknessDefinitionOid"];
                columnThicknessDefinitionId = Columns["ThicknessDefinitionId"];
                columnThicknessDefinitionName = Columns["ThicknessDefinitionName"];
                columnThicknessDefinitionInfo = Columns["ThicknessDefinitionInfo"];
                columnThicknessDefinitionAbsoluteThickness = Columns["ThicknessDefinitionAbsoluteThickness"];
                columnThicknessDefinitionUnitEnum = Columns["ThicknessDefinitionUnitEnum"];
                columnThicknessDefinitionPrintProcessEnum = Columns["ThicknessDefinitionPrintProcessEnum"];
                columnThicknessDefinitionModeEnum = Columns["ThicknessDefinitionModeEnum"];
                columnThicknessDefinitionColorantSetOid = Columns["ThicknessDefinitionColorantSetOid"];
                columnUseThicknessDefinition = Columns["UseThicknessDefinition"];
                columnMinMaxFixModeEnum = Columns["MinMaxFixModeEnum"];
                columnCanSize = Columns["CanSize"];
                columnExternalOriginalData = Columns["ExternalOriginalData"];
                columnThicknessDefinitionRelativeThickness = Columns["ThicknessDefinitionRelativeThickness"];
                columnWeightModeEnum = Columns["WeightModeEnum"];
                columnKeepPigmentLoadDuringCorrection = Columns["KeepPigmentLoadDuringCorrection"];
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass()
            {
                columnFormulationType = new DataColumn("FormulationType", typeof(int), null, MappingType.Element);
                Columns.Add(columnFormulationType);
                columnWeight = new DataColumn("Weight", typeof(double), null, MappingType.Element);
                Columns.Add(columnWeight);
                columnVolume = new DataColumn("Volume", typeof(double), null, MappingType.Element);
                Columns.Add(columnVolume);
                columnMasterBatch_Dosage = new DataColumn("MasterBatch_Dosage", typeof(double), null, MappingType.Element);
                Columns.Add(columnMasterBatch_Dosage);
                columnMasterBatch_Production = new DataColumn("MasterBatch_Production", typeof(double), null, MappingType.Element);
                Columns.Add(columnMasterBatch_Production);
                columnPigmentLoadLimit = new DataColumn("PigmentLoadLimit", typeof(double), null, MappingType.Element);
                Columns.Add(columnPigmentLoadLimit);
                columnMasterBatch_Carrier = new DataColumn("MasterBatch_Carrier", typeof(string), null, MappingType.Element);
                Columns.Add(columnMasterBatch_Carrier);
                columnIsPHR = new DataColumn("IsPHR", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsPHR);
                columnIsBinderAndWhiteCombined = new DataColumn("IsBinderAndWhiteCombined", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsBinderAndWhiteCombined);
                columnExistingBatchAmount = new DataColumn("ExistingBatchAmount", typeof(double), null, MappingType.Element);
                Columns.Add(columnExistingBatchAmount);
                columnBatchCalculationMode = new DataColumn("BatchCalculationMode", typeof(int), null, MappingType.Element);
                Columns.Add(columnBatchCalculationMode);
                columnViscosity = new DataColumn("Viscosity", typeof(double), null, MappingType.Element);
                Columns.Add(columnViscosity);
                columnViscosityUnit = new DataColumn("ViscosityUnit", typeof(int), null, MappingType.Element);
                Columns.Add(columnViscosityUnit);
                columnIsViscosityOn = new DataColumn("IsViscosityOn", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsViscosityOn);
                columnInkDisplayType = new DataColumn("InkDisplayType", typeof(int), null, MappingType.Element);
                Columns.Add(columnInkDisplayType);
                columnInk_TechnicalBinderName = new DataColumn("Ink_TechnicalBinderName", typeof(string), null, MappingType.Element);
                Columns.Add(columnInk_TechnicalBinderName);
                columnInk_TechnicalBinderConc = new DataColumn("Ink_TechnicalBinderConc", typeof(double), null, MappingType.Element);
                Columns.Add(columnInk_TechnicalBinderConc);
                columnShotRounding = new DataColumn("ShotRounding", typeof(double), null, MappingType.Element);
                Columns.Add(columnShotRounding);
                columnShotVolume = new DataColumn("ShotVolume", typeof(double), null, MappingType.Element);
                Columns.Add(columnShotVolume);
                columnShotFraction = new DataColumn("ShotFraction", typeof(double), null, MappingType.Element);
                Columns.Add(columnShotFraction);
                columnUseTintStrength = new DataColumn("UseTintStrength", typeof(bool), null, MappingType.Element);
                Columns.Add(columnUseTintStrength);
                columnSubstrateFactor = new DataColumn("SubstrateFactor", typeof(double), null, MappingType.Element);
                Columns.Add(columnSubstrateFactor);
                columnBatchAdditionLimit = new DataColumn("BatchAdditionLimit", typeof(double), null, MappingType.Element);
                Columns.Add(columnBatchAdditionLimit);
                columnShowPercentage = new DataColumn("ShowPercentage", typeof(bool), null, MappingType.Element);
                Columns.Add(columnShowPercentage);
                columnMaxAddPigmentsInCorrection = new DataColumn("MaxAddPigmentsInCorrection", typeof(int), null, MappingType.Element);
                Columns.Add(columnMaxAddPigmentsInCorrection);
                columnBatchAdditionDeltaE = new DataColumn("BatchAdditionDeltaE", typeof(double), null, MappingType.Element);
                Columns.Add(columnBatchAdditionDeltaE);
                columnBatchAdditionType = new DataColumn("BatchAdditionType", typeof(int), null, MappingType.Element);
                Columns.Add(columnBatchAdditionType);
                columnBatchCorrAllowLeftovers = new DataColumn("BatchCorrAllowLeftovers", typeof(bool), null, MappingType.Element);
                Columns.Add(columnBatchCorrAllowLeftovers);
                columnFixFormulationConcentration = new DataColumn("FixFormulationConcentration", typeof(bool), null, MappingType.Element);
                Columns.Add(columnFixFormulationConcentration);
                columnThicknessDefinitionOid = new DataColumn("ThicknessDefinitionOid", typeof(Guid), null, MappingType.Element);
                Columns.Add(columnThicknessDefinitionOid);
                columnThicknessDefinitionId = new DataColumn("ThicknessDefinitionId", typeof(string), null, MappingType.Element);
                Columns.Add(columnThicknessDefinitionId);
                columnThicknessDefinitionName = new DataColumn("ThicknessDefinitionName", typeof(string), null, MappingType.Element);
                Columns.Add(columnThicknessDefinitionName);
                columnThicknessDefinitionInfo = new DataColumn("ThicknessDefinitionInfo", typeof(string), null, MappingType.Element);
                Columns.Add(columnThicknessDefinitionInfo);
                columnThicknessDefinitionAbsoluteThickness = new DataColumn("ThicknessDefinitionAbsoluteThickness", typeof(double), null, MappingType.Element);
                Columns.Add(columnThicknessDefinitionAbsoluteThickness);
                columnThicknessDefinitionUnitEnum = new DataColumn("ThicknessDefinitionUnitEnum", typeof(int), null, MappingType.Element);
                Columns.Add(columnThicknessDefinitionUnitEnum);
                columnThicknessDefinitionPrintProcessEnum = new DataColumn("ThicknessDefinitionPrintProcessEnum", typeof(int), null, MappingType.Element);
                Columns.Add(columnThicknessDefinitionPrintProcessEnum);
                columnThicknessDefinitionModeEnum = new DataColumn("ThicknessDefinitionModeEnum", typeof(int), null, MappingType.Element);
                Columns.Add(columnThicknessDefinitionModeEnum);
                columnThicknessDefinitionColorantSetOid = new DataColumn("ThicknessDefinitionColorantSetOid", typeof(Guid), null, MappingType.Element);
                Columns.Add(columnThicknessDefinitionColorantSetOid);
                columnUseThicknessDefinition = new DataColumn("UseThicknessDefinition", typeof(bool), null, MappingType.Element);
                Columns.Add(columnUseThicknessDefinition);
                columnMinMaxFixModeEnum = new DataColumn("MinMaxFixModeEnum", typeof(int), null, MappingType.Element);
                Columns.Add(columnMinMaxFixModeEnum);
                columnCanSize = new DataColumn("CanSize", typeof(double), null, MappingType.Element);
                Columns.Add(columnCanSize);
                columnExternalOriginalData = new DataColumn("ExternalOriginalData", typeof(string), null, MappingType.Element);
                Columns.Add(columnExternalOriginalData);
                columnThicknessDefinitionRelativeThickness = new DataColumn("ThicknessDefinitionRelativeThickness", typeof(double), null, MappingType.Element);
                Columns.Add(columnThicknessDefinitionRelativeThickness);
                columnWeightModeEnum = new DataColumn("WeightModeEnum", typeof(int), null, MappingType.Element);
                Columns.Add(columnWeightModeEnum);
                columnKeepPigmentLoadDuringCorrection = new DataColumn("KeepPigmentLoadDuringCorrection", typeof(bool), null, MappingType.Element);
                Columns.Add(columnKeepPigmentLoadDuringCorrection);
                columnIsPHR.AllowDBNull = false;
                columnIsPHR.DefaultValue = false;
                columnIsBinderAndWhiteCombined.AllowDBNull = false;
                columnIsBinderAndWhiteCombined.DefaultValue = false;
                columnShotRounding.AllowDBNull = false;
                columnShotRounding.DefaultValue = 1d;
                columnShotVolume.AllowDBNull = false;
                columnShotVolume.DefaultValue = 29.57;
                columnShotFraction.AllowDBNull = false;
                columnShotFraction.DefaultValue = 384d;
                columnUseTintStrength.AllowDBNull = false;
                columnUseTintStrength.DefaultValue = false;
                columnBatchAdditionLimit.DefaultValue = 10d;
                columnShowPercentage.AllowDBNull = false;
                columnShowPercentage.DefaultValue = false;
                columnMaxAddPigmentsInCorrection.DefaultValue = 0;
                columnBatchAdditionDeltaE.DefaultValue = 1d;
                columnBatchAdditionType.DefaultValue = 0;
                columnBatchCorrAllowLeftovers.DefaultValue = true;
                columnFixFormulationConcentration.DefaultValue = false;
                columnThicknessDefinitionId.DefaultValue = "\"\"";
                columnThicknessDefinitionName.DefaultValue = "\"\"";
                columnThicknessDefinitionInfo.DefaultValue = "\"\"";
                columnThicknessDefinitionAbsoluteThickness.DefaultValue = 0d;
                columnThicknessDefinitionUnitEnum.DefaultValue = 0;
                columnThicknessDefinitionPrintProcessEnum.DefaultValue = 0;
                columnThicknessDefinitionModeEnum.DefaultValue = 0;
                columnUseThicknessDefinition.DefaultValue = false;
                columnMinMaxFixModeEnum.AllowDBNull = false;
                columnMinMaxFixModeEnum.DefaultValue = 0;
                columnCanSize.DefaultValue = 100d;
                columnThicknessDefinitionRelativeThickness.DefaultValue = 1d;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public FormulationParameterRow NewFormulationParameterRow()
            {
                return (FormulationParameterRow)NewRow();
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new FormulationParameterRow(builder);
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override Type GetRowType()
            {
                return typeof(FormulationParameterRow);
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                FormulationParameterRowChanged?.Invoke(this, new FormulationParameterRowChangeEvent((FormulationParameterRow)e.Row, e.Action));
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                FormulationParameterRowChanging?.Invoke(this, new FormulationParameterRowChangeEvent((FormulationParameterRow)e.Row, e.Action));
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                FormulationParameterRowDeleted?.Invoke(this, new FormulationParameterRowChangeEvent((FormulationParameterRow)e.Row, e.Action));
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                FormulationParameterRowDeleting?.Invoke(this, new FormulationParameterRowChangeEvent((FormulationParameterRow)e.Row, e.Action));
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void RemoveFormulationParameterRow(FormulationParameterRow row)
            {
                Rows.Remove(row);
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs)
            {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                FormulationParametersDS ds = new FormulationParametersDS();
                XmlSchemaAny schemaAny = new XmlSchemaAny();
                schemaAny.Namespace = "http://www.w3.org/2001/XMLSchema";
                schemaAny.MinOccurs = 0;
                schemaAny.MaxOccurs = decimal.MaxValue;
                schemaAny.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(schemaAny);
                XmlSchemaAny diffgramAny = new XmlSchemaAny();
                diffgramAny.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                diffgramAny.MinOccurs = 1;
                diffgramAny.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(diffgramAny);
                XmlSchemaAttribute namespaceAttribute = new XmlSchemaAttribute();
                namespaceAttribute.Name = "namespace";
                namespaceAttribute.FixedValue = ds.Namespace;
                type.Attributes.Add(namespaceAttribute);
                XmlSchemaAttribute tableTypeAttribute = new XmlSchemaAttribute();
                tableTypeAttribute.Name = "tableTypeName";
                tableTypeAttribute.FixedValue = "FormulationParameterDataTable";
                type.Attributes.Add(tableTypeAttribute);
                type.Particle = sequence;
                XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace))
                {
                    MemoryStream ownSchemaStream = new MemoryStream();
                    MemoryStream otherSchemaStream = new MemoryStream();
                    try
                    {
                        dsSchema.Write(ownSchemaStream);
                        IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator();
                        while (schemas.MoveNext())
                        {
                            XmlSchema schema = (XmlSchema)schemas.Current;
                            otherSchemaStream.SetLength(0);
                            schema.Write(otherSchemaStream);
                            if (ownSchemaStream.Length == otherSchemaStream.Length)
                            {
                                ownSchemaStream.Position = 0;
                                otherSchemaStream.Position = 0;
                                while (ownSchemaStream.Position != ownSchemaStream.Length
                                       && ownSchemaStream.ReadByte() == otherSchemaStream.ReadByte())
                                {
                                }
                                if (ownSchemaStream.Position == ownSchemaStream.Length)
                                {
                                    return type;
                                }
                            }
                        }
                    }
                    finally
                    {
                        ownSchemaStream.Close();
                        otherSchemaStream.Close();
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }

        [Serializable]
        [System.Xml.Serialization.XmlSchemaProvider("GetTypedTableSchema")]
        public partial class UnitsDataTable : TypedTableBase<UnitsRow>
        {
            private DataColumn columnIngredientType;
            private DataColumn columnUseDefault;
            private DataColumn columnUnitType;
            private DataColumn columnUnitFactor;
            private DataColumn columnPrefix1;
            private DataColumn columnFraction1;
            private DataColumn columnSuffix1;
            private DataColumn columnShow1IfZero;
            private DataColumn columnPrefix2;
            private DataColumn columnFraction2;
            private DataColumn columnSuffix2;
            private DataColumn columnShow2IfZero;
            private DataColumn columnPrefix3;
            private DataColumn columnFraction3;
            private DataColumn columnSuffix3;
            private DataColumn columnShow3IfZero;
            private DataColumn columnDecimalsOfLastUnit;
            private DataColumn columnRoundOff;
            private DataColumn columnRoundingType;

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public UnitsDataTable()
            {
                TableName = "Units";
                BeginInit();
                InitClass();
                EndInit();
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal UnitsDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    CaseSensitive = table.CaseSensitive;
                }
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    Namespace = table.Namespace;
                }
                Prefix = table.Prefix;
                MinimumCapacity = table.MinimumCapacity;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
            protected UnitsDataTable(SerializationInfo info, StreamingContext context) : base(info, context)
            {
                InitVars();
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn IngredientTypeColumn { get { return columnIngredientType; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn UseDefaultColumn { get { return columnUseDefault; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn UnitTypeColumn { get { return columnUnitType; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn UnitFactorColumn { get { return columnUnitFactor; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Prefix1Column { get { return columnPrefix1; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Fraction1Column { get { return columnFraction1; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Suffix1Column { get { return columnSuffix1; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Show1IfZeroColumn { get { return columnShow1IfZero; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Prefix2Column { get { return columnPrefix2; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Fraction2Column { get { return columnFraction2; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Suffix2Column { get { return columnSuffix2; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Show2IfZeroColumn { get { return columnShow2IfZero; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Prefix3Column { get { return columnPrefix3; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Fraction3Column { get { return columnFraction3; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Suffix3Column { get { return columnSuffix3; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn Show3IfZeroColumn { get { return columnShow3IfZero; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn DecimalsOfLastUnitColumn { get { return columnDecimalsOfLastUnit; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn RoundOffColumn { get { return columnRoundOff; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataColumn RoundingTypeColumn { get { return columnRoundingType; } }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            [Browsable(false)]
            public int Count
            {
                get { return Rows.Count; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public UnitsRow this[int index]
            {
                get { return (UnitsRow)Rows[index]; }
            }

            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event UnitsRowChangeEventHandler UnitsRowChanging;

            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event UnitsRowChangeEventHandler UnitsRowChanged;

            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event UnitsRowChangeEventHandler UnitsRowDeleting;

            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event UnitsRowChangeEventHandler UnitsRowDeleted;

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void AddUnitsRow(UnitsRow row)
            {
                Rows.Add(row);
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public UnitsRow AddUnitsRow(int IngredientType, bool UseDefault, int UnitType, double UnitFactor, string Prefix1, double Fraction1, string Suffix1, bool Show1IfZero, string Prefix2, double Fraction2, string Suffix2, bool Show2IfZero, string Prefix3, double Fraction3, string Suffix3, bool Show3IfZero, int DecimalsOfLastUnit, double RoundOff, int RoundingType)
            {
                UnitsRow rowUnits = (UnitsRow)NewRow();
                object[] columnValuesArray = new object[]
                {
                    IngredientType, UseDefault, UnitType, UnitFactor,
                    Prefix1, Fraction1, Suffix1, Show1IfZero,
                    Prefix2, Fraction2, Suffix2, Show2IfZero,
                    Prefix3, Fraction3, Suffix3, Show3IfZero,
                    DecimalsOfLastUnit, RoundOff, RoundingType
                };
                rowUnits.ItemArray = columnValuesArray;
                Rows.Add(rowUnits);
                return rowUnits;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public UnitsRow FindByIngredientType(int IngredientType)
            {
                return (UnitsRow)Rows.Find(new object[] { IngredientType });
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public override DataTable Clone()
            {
                UnitsDataTable clone = (UnitsDataTable)base.Clone();
                clone.InitVars();
                return clone;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override DataTable CreateInstance()
            {
                return new UnitsDataTable();
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal void InitVars()
            {
                columnIngredientType = Columns["IngredientType"];
                columnUseDefault = Columns["UseDefault"];
                columnUnitType = Columns["UnitType"];
                columnUnitFactor = Columns["UnitFactor"];
                columnPrefix1 = Columns["Prefix1"];
                columnFraction1 = Columns["Fraction1"];
                columnSuffix1 = Columns["Suffix1"];
                columnShow1IfZero = Columns["Show1IfZero"];
                columnPrefix2 = Columns["Prefix2"];
                columnFraction2 = Columns["Fraction2"];
                columnSuffix2 = Columns["Suffix2"];
                columnShow2IfZero = Columns["Show2IfZero"];
                columnPrefix3 = Columns["Prefix3"];
                columnFraction3 = Columns["Fraction3"];
                columnSuffix3 = Columns["Suffix3"];
                columnShow3IfZero = Columns["Show3IfZero"];
                columnDecimalsOfLastUnit = Columns["DecimalsOfLastUnit"];
                columnRoundOff = Columns["RoundOff"];
                columnRoundingType = Columns["RoundingType"];
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass()
            {
                columnIngredientType = new DataColumn("IngredientType", typeof(int), null, MappingType.Element);
                Columns.Add(columnIngredientType);
                columnUseDefault = new DataColumn("UseDefault", typeof(bool), null, MappingType.Element);
                Columns.Add(columnUseDefault);
                columnUnitType = new DataColumn("UnitType", typeof(int), null, MappingType.Element);
                Columns.Add(columnUnitType);
                columnUnitFactor = new DataColumn("UnitFactor", typeof(double), null, MappingType.Element);
                Columns.Add(columnUnitFactor);
                columnPrefix1 = new DataColumn("Prefix1", typeof(string), null, MappingType.Element);
                Columns.Add(columnPrefix1);
                columnFraction1 = new DataColumn("Fraction1", typeof(double), null, MappingType.Element);
                Columns.Add(columnFraction1);
                columnSuffix1 = new DataColumn("Suffix1", typeof(string), null, MappingType.Element);
                Columns.Add(columnSuffix1);
                columnShow1IfZero = new DataColumn("Show1IfZero", typeof(bool), null, MappingType.Element);
                Columns.Add(columnShow1IfZero);
                columnPrefix2 = new DataColumn("Prefix2", typeof(string), null, MappingType.Element);
                Columns.Add(columnPrefix2);
                columnFraction2 = new DataColumn("Fraction2", typeof(double), null, MappingType.Element);
                Columns.Add(columnFraction2);
                columnSuffix2 = new DataColumn("Suffix2", typeof(string), null, MappingType.Element);
                Columns.Add(columnSuffix2);
                columnShow2IfZero = new DataColumn("Show2IfZero", typeof(bool), null, MappingType.Element);
                Columns.Add(columnShow2IfZero);
                columnPrefix3 = new DataColumn("Prefix3", typeof(string), null, MappingType.Element);
                Columns.Add(columnPrefix3);
                columnFraction3 = new DataColumn("Fraction3", typeof(double), null, MappingType.Element);
                Columns.Add(columnFraction3);
                columnSuffix3 = new DataColumn("Suffix3", typeof(string), null, MappingType.Element);
                Columns.Add(columnSuffix3);
                columnShow3IfZero = new DataColumn("Show3IfZero", typeof(bool), null, MappingType.Element);
                Columns.Add(columnShow3IfZero);
                columnDecimalsOfLastUnit = new DataColumn("DecimalsOfLastUnit", typeof(int), null, MappingType.Element);
                Columns.Add(columnDecimalsOfLastUnit);
                columnRoundOff = new DataColumn("RoundOff", typeof(double), null, MappingType.Element);
                Columns.Add(columnRoundOff);
                columnRoundingType = new DataColumn("RoundingType", typeof(int), null, MappingType.Element);
                Columns.Add(columnRoundingType);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnIngredientType }, true));
                columnIngredientType.AllowDBNull = false;
                columnIngredientType.Unique = true;
                columnUseDefault.DefaultValue = true;
                columnUnitType.DefaultValue = 2;
                columnUnitFactor.DefaultValue = 1d;
                columnDecimalsOfLastUnit.DefaultValue = 0;
                columnRoundOff.DefaultValue = 0d;
                columnRoundingType.DefaultValue = 0;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public UnitsRow NewUnitsRow()
            {
                return (UnitsRow)NewRow();
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new UnitsRow(builder);
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override Type GetRowType()
            {
                return typeof(UnitsRow);
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                UnitsRowChanged?.Invoke(this, new UnitsRowChangeEvent((UnitsRow)e.Row, e.Action));
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                UnitsRowChanging?.Invoke(this, new UnitsRowChangeEvent((UnitsRow)e.Row, e.Action));
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                UnitsRowDeleted?.Invoke(this, new UnitsRowChangeEvent((UnitsRow)e.Row, e.Action));
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                UnitsRowDeleting?.Invoke(this, new UnitsRowChangeEvent((UnitsRow)e.Row, e.Action));
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void RemoveUnitsRow(UnitsRow row)
            {
                Rows.Remove(row);
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs)
            {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                FormulationParametersDS ds = new FormulationParametersDS();
                XmlSchemaAny schemaAny = new XmlSchemaAny();
                schemaAny.Namespace = "http://www.w3.org/2001/XMLSchema";
                schemaAny.MinOccurs = 0;
                schemaAny.MaxOccurs = decimal.MaxValue;
                schemaAny.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(schemaAny);
                XmlSchemaAny diffgramAny = new XmlSchemaAny();
                diffgramAny.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                diffgramAny.MinOccurs = 1;
                diffgramAny.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(diffgramAny);
                XmlSchemaAttribute namespaceAttribute = new XmlSchemaAttribute();
                namespaceAttribute.Name = "namespace";
                namespaceAttribute.FixedValue = ds.Namespace;
                type.Attributes.Add(namespaceAttribute);
                XmlSchemaAttribute tableTypeAttribute = new XmlSchemaAttribute();
                tableTypeAttribute.Name = "tableTypeName";
                tableTypeAttribute.FixedValue = "UnitsDataTable";
                type.Attributes.Add(tableTypeAttribute);
                type.Particle = sequence;
                XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace))
                {
                    MemoryStream ownSchemaStream = new MemoryStream();
                    MemoryStream otherSchemaStream = new MemoryStream();
                    try
                    {
                        dsSchema.Write(ownSchemaStream);
                        IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator();
                        while (schemas.MoveNext())
                        {
                            XmlSchema schema = (XmlSchema)schemas.Current;
                            otherSchemaStream.SetLength(0);
                            schema.Write(otherSchemaStream);
                            if (ownSchemaStream.Length == otherSchemaStream.Length)
                            {
                                ownSchemaStream.Position = 0;
                                otherSchemaStream.Position = 0;
                                while (ownSchemaStream.Position != ownSchemaStream.Length
                                       && ownSchemaStream.ReadByte() == otherSchemaStream.ReadByte())
                                {
                                }
                                if (ownSchemaStream.Position == ownSchemaStream.Length)
                                {
                                    return type;
                                }
                            }
                        }
                    }
                    finally
                    {
                        ownSchemaStream.Close();
                        otherSchemaStream.Close();
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }

        public partial class FormulationParameterRow : DataRow
        {
            private FormulationParameterDataTable tableFormulationParameter;

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal FormulationParameterRow(DataRowBuilder rb) : base(rb)
            {
                tableFormulationParameter = (FormulationParameterDataTable)Table;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int FormulationType
            {
                get
                {
                    try { return (int)this[tableFormulationParameter.FormulationTypeColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'FormulationType' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.FormulationTypeColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double Weight
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.WeightColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Weight' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.WeightColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double Volume
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.VolumeColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Volume' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.VolumeColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double MasterBatch_Dosage
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.MasterBatch_DosageColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'MasterBatch_Dosage' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.MasterBatch_DosageColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double MasterBatch_Production
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.MasterBatch_ProductionColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'MasterBatch_Production' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.MasterBatch_ProductionColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double PigmentLoadLimit
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.PigmentLoadLimitColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'PigmentLoadLimit' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.PigmentLoadLimitColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string MasterBatch_Carrier
            {
                get
                {
                    try { return (string)this[tableFormulationParameter.MasterBatch_CarrierColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'MasterBatch_Carrier' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.MasterBatch_CarrierColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsPHR
            {
                get { return (bool)this[tableFormulationParameter.IsPHRColumn]; }
                set { this[tableFormulationParameter.IsPHRColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsBinderAndWhiteCombined
            {
                get { return (bool)this[tableFormulationParameter.IsBinderAndWhiteCombinedColumn]; }
                set { this[tableFormulationParameter.IsBinderAndWhiteCombinedColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double ExistingBatchAmount
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.ExistingBatchAmountColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ExistingBatchAmount' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ExistingBatchAmountColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int BatchCalculationMode
            {
                get
                {
                    try { return (int)this[tableFormulationParameter.BatchCalculationModeColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'BatchCalculationMode' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.BatchCalculationModeColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double Viscosity
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.ViscosityColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Viscosity' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ViscosityColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int ViscosityUnit
            {
                get
                {
                    try { return (int)this[tableFormulationParameter.ViscosityUnitColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ViscosityUnit' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ViscosityUnitColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsViscosityOn
            {
                get
                {
                    try { return (bool)this[tableFormulationParameter.IsViscosityOnColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'IsViscosityOn' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.IsViscosityOnColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int InkDisplayType
            {
                get
                {
                    try { return (int)this[tableFormulationParameter.InkDisplayTypeColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'InkDisplayType' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.InkDisplayTypeColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Ink_TechnicalBinderName
            {
                get
                {
                    try { return (string)this[tableFormulationParameter.Ink_TechnicalBinderNameColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Ink_TechnicalBinderName' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.Ink_TechnicalBinderNameColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double Ink_TechnicalBinderConc
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.Ink_TechnicalBinderConcColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Ink_TechnicalBinderConc' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.Ink_TechnicalBinderConcColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double ShotRounding
            {
                get { return (double)this[tableFormulationParameter.ShotRoundingColumn]; }
                set { this[tableFormulationParameter.ShotRoundingColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double ShotVolume
            {
                get { return (double)this[tableFormulationParameter.ShotVolumeColumn]; }
                set { this[tableFormulationParameter.ShotVolumeColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double ShotFraction
            {
                get { return (double)this[tableFormulationParameter.ShotFractionColumn]; }
                set { this[tableFormulationParameter.ShotFractionColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool UseTintStrength
            {
                get { return (bool)this[tableFormulationParameter.UseTintStrengthColumn]; }
                set { this[tableFormulationParameter.UseTintStrengthColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double SubstrateFactor
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.SubstrateFactorColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'SubstrateFactor' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.SubstrateFactorColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double BatchAdditionLimit
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.BatchAdditionLimitColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'BatchAdditionLimit' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.BatchAdditionLimitColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool ShowPercentage
            {
                get { return (bool)this[tableFormulationParameter.ShowPercentageColumn]; }
                set { this[tableFormulationParameter.ShowPercentageColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int MaxAddPigmentsInCorrection
            {
                get
                {
                    try { return (int)this[tableFormulationParameter.MaxAddPigmentsInCorrectionColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'MaxAddPigmentsInCorrection' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.MaxAddPigmentsInCorrectionColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double BatchAdditionDeltaE
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.BatchAdditionDeltaEColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'BatchAdditionDeltaE' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.BatchAdditionDeltaEColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int BatchAdditionType
            {
                get
                {
                    try { return (int)this[tableFormulationParameter.BatchAdditionTypeColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'BatchAdditionType' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.BatchAdditionTypeColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool BatchCorrAllowLeftovers
            {
                get
                {
                    try { return (bool)this[tableFormulationParameter.BatchCorrAllowLeftoversColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'BatchCorrAllowLeftovers' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.BatchCorrAllowLeftoversColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool FixFormulationConcentration
            {
                get
                {
                    try { return (bool)this[tableFormulationParameter.FixFormulationConcentrationColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'FixFormulationConcentration' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.FixFormulationConcentrationColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public Guid ThicknessDefinitionOid
            {
                get
                {
                    try { return (Guid)this[tableFormulationParameter.ThicknessDefinitionOidColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ThicknessDefinitionOid' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ThicknessDefinitionOidColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string ThicknessDefinitionId
            {
                get
                {
                    try { return (string)this[tableFormulationParameter.ThicknessDefinitionIdColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ThicknessDefinitionId' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ThicknessDefinitionIdColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string ThicknessDefinitionName
            {
                get
                {
                    try { return (string)this[tableFormulationParameter.ThicknessDefinitionNameColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ThicknessDefinitionName' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ThicknessDefinitionNameColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string ThicknessDefinitionInfo
            {
                get
                {
                    try { return (string)this[tableFormulationParameter.ThicknessDefinitionInfoColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ThicknessDefinitionInfo' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ThicknessDefinitionInfoColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double ThicknessDefinitionAbsoluteThickness
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.ThicknessDefinitionAbsoluteThicknessColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ThicknessDefinitionAbsoluteThickness' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ThicknessDefinitionAbsoluteThicknessColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int ThicknessDefinitionUnitEnum
            {
                get
                {
                    try { return (int)this[tableFormulationParameter.ThicknessDefinitionUnitEnumColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ThicknessDefinitionUnitEnum' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ThicknessDefinitionUnitEnumColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int ThicknessDefinitionPrintProcessEnum
            {
                get
                {
                    try { return (int)this[tableFormulationParameter.ThicknessDefinitionPrintProcessEnumColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ThicknessDefinitionPrintProcessEnum' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ThicknessDefinitionPrintProcessEnumColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int ThicknessDefinitionModeEnum
            {
                get
                {
                    try { return (int)this[tableFormulationParameter.ThicknessDefinitionModeEnumColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ThicknessDefinitionModeEnum' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ThicknessDefinitionModeEnumColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public Guid ThicknessDefinitionColorantSetOid
            {
                get
                {
                    try { return (Guid)this[tableFormulationParameter.ThicknessDefinitionColorantSetOidColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ThicknessDefinitionColorantSetOid' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ThicknessDefinitionColorantSetOidColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool UseThicknessDefinition
            {
                get
                {
                    try { return (bool)this[tableFormulationParameter.UseThicknessDefinitionColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'UseThicknessDefinition' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.UseThicknessDefinitionColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int MinMaxFixModeEnum
            {
                get { return (int)this[tableFormulationParameter.MinMaxFixModeEnumColumn]; }
                set { this[tableFormulationParameter.MinMaxFixModeEnumColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double CanSize
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.CanSizeColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'CanSize' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.CanSizeColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string ExternalOriginalData
            {
                get
                {
                    try { return (string)this[tableFormulationParameter.ExternalOriginalDataColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ExternalOriginalData' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ExternalOriginalDataColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double ThicknessDefinitionRelativeThickness
            {
                get
                {
                    try { return (double)this[tableFormulationParameter.ThicknessDefinitionRelativeThicknessColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'ThicknessDefinitionRelativeThickness' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.ThicknessDefinitionRelativeThicknessColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int WeightModeEnum
            {
                get
                {
                    try { return (int)this[tableFormulationParameter.WeightModeEnumColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'WeightModeEnum' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.WeightModeEnumColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool KeepPigmentLoadDuringCorrection
            {
                get
                {
                    try { return (bool)this[tableFormulationParameter.KeepPigmentLoadDuringCorrectionColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'KeepPigmentLoadDuringCorrection' in table 'FormulationParameter' is DBNull.", e); }
                }
                set { this[tableFormulationParameter.KeepPigmentLoadDuringCorrectionColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsFormulationTypeNull() { return IsNull(tableFormulationParameter.FormulationTypeColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetFormulationTypeNull() { this[tableFormulationParameter.FormulationTypeColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsWeightNull() { return IsNull(tableFormulationParameter.WeightColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetWeightNull() { this[tableFormulationParameter.WeightColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsVolumeNull() { return IsNull(tableFormulationParameter.VolumeColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetVolumeNull() { this[tableFormulationParameter.VolumeColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsMasterBatch_DosageNull() { return IsNull(tableFormulationParameter.MasterBatch_DosageColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetMasterBatch_DosageNull() { this[tableFormulationParameter.MasterBatch_DosageColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsMasterBatch_ProductionNull() { return IsNull(tableFormulationParameter.MasterBatch_ProductionColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetMasterBatch_ProductionNull() { this[tableFormulationParameter.MasterBatch_ProductionColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsPigmentLoadLimitNull() { return IsNull(tableFormulationParameter.PigmentLoadLimitColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetPigmentLoadLimitNull() { this[tableFormulationParameter.PigmentLoadLimitColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsMasterBatch_CarrierNull() { return IsNull(tableFormulationParameter.MasterBatch_CarrierColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetMasterBatch_CarrierNull() { this[tableFormulationParameter.MasterBatch_CarrierColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsExistingBatchAmountNull() { return IsNull(tableFormulationParameter.ExistingBatchAmountColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetExistingBatchAmountNull() { this[tableFormulationParameter.ExistingBatchAmountColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsBatchCalculationModeNull() { return IsNull(tableFormulationParameter.BatchCalculationModeColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetBatchCalculationModeNull() { this[tableFormulationParameter.BatchCalculationModeColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsViscosityNull() { return IsNull(tableFormulationParameter.ViscosityColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetViscosityNull() { this[tableFormulationParameter.ViscosityColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsViscosityUnitNull() { return IsNull(tableFormulationParameter.ViscosityUnitColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetViscosityUnitNull() { this[tableFormulationParameter.ViscosityUnitColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsIsViscosityOnNull() { return IsNull(tableFormulationParameter.IsViscosityOnColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetIsViscosityOnNull() { this[tableFormulationParameter.IsViscosityOnColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsInkDisplayTypeNull() { return IsNull(tableFormulationParameter.InkDisplayTypeColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetInkDisplayTypeNull() { this[tableFormulationParameter.InkDisplayTypeColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsInk_TechnicalBinderNameNull() { return IsNull(tableFormulationParameter.Ink_TechnicalBinderNameColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetInk_TechnicalBinderNameNull() { this[tableFormulationParameter.Ink_TechnicalBinderNameColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsInk_TechnicalBinderConcNull() { return IsNull(tableFormulationParameter.Ink_TechnicalBinderConcColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetInk_TechnicalBinderConcNull() { this[tableFormulationParameter.Ink_TechnicalBinderConcColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsSubstrateFactorNull() { return IsNull(tableFormulationParameter.SubstrateFactorColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetSubstrateFactorNull() { this[tableFormulationParameter.SubstrateFactorColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsBatchAdditionLimitNull() { return IsNull(tableFormulationParameter.BatchAdditionLimitColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetBatchAdditionLimitNull() { this[tableFormulationParameter.BatchAdditionLimitColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsMaxAddPigmentsInCorrectionNull() { return IsNull(tableFormulationParameter.MaxAddPigmentsInCorrectionColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetMaxAddPigmentsInCorrectionNull() { this[tableFormulationParameter.MaxAddPigmentsInCorrectionColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsBatchAdditionDeltaENull() { return IsNull(tableFormulationParameter.BatchAdditionDeltaEColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetBatchAdditionDeltaENull() { this[tableFormulationParameter.BatchAdditionDeltaEColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsBatchAdditionTypeNull() { return IsNull(tableFormulationParameter.BatchAdditionTypeColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetBatchAdditionTypeNull() { this[tableFormulationParameter.BatchAdditionTypeColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsBatchCorrAllowLeftoversNull() { return IsNull(tableFormulationParameter.BatchCorrAllowLeftoversColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetBatchCorrAllowLeftoversNull() { this[tableFormulationParameter.BatchCorrAllowLeftoversColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsFixFormulationConcentrationNull() { return IsNull(tableFormulationParameter.FixFormulationConcentrationColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetFixFormulationConcentrationNull() { this[tableFormulationParameter.FixFormulationConcentrationColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsThicknessDefinitionOidNull() { return IsNull(tableFormulationParameter.ThicknessDefinitionOidColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetThicknessDefinitionOidNull() { this[tableFormulationParameter.ThicknessDefinitionOidColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsThicknessDefinitionIdNull() { return IsNull(tableFormulationParameter.ThicknessDefinitionIdColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetThicknessDefinitionIdNull() { this[tableFormulationParameter.ThicknessDefinitionIdColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsThicknessDefinitionNameNull() { return IsNull(tableFormulationParameter.ThicknessDefinitionNameColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetThicknessDefinitionNameNull() { this[tableFormulationParameter.ThicknessDefinitionNameColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsThicknessDefinitionInfoNull() { return IsNull(tableFormulationParameter.ThicknessDefinitionInfoColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetThicknessDefinitionInfoNull() { this[tableFormulationParameter.ThicknessDefinitionInfoColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsThicknessDefinitionAbsoluteThicknessNull() { return IsNull(tableFormulationParameter.ThicknessDefinitionAbsoluteThicknessColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetThicknessDefinitionAbsoluteThicknessNull() { this[tableFormulationParameter.ThicknessDefinitionAbsoluteThicknessColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsThicknessDefinitionUnitEnumNull() { return IsNull(tableFormulationParameter.ThicknessDefinitionUnitEnumColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetThicknessDefinitionUnitEnumNull() { this[tableFormulationParameter.ThicknessDefinitionUnitEnumColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsThicknessDefinitionPrintProcessEnumNull() { return IsNull(tableFormulationParameter.ThicknessDefinitionPrintProcessEnumColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetThicknessDefinitionPrintProcessEnumNull() { this[tableFormulationParameter.ThicknessDefinitionPrintProcessEnumColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsThicknessDefinitionModeEnumNull() { return IsNull(tableFormulationParameter.ThicknessDefinitionModeEnumColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetThicknessDefinitionModeEnumNull() { this[tableFormulationParameter.ThicknessDefinitionModeEnumColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsThicknessDefinitionColorantSetOidNull() { return IsNull(tableFormulationParameter.ThicknessDefinitionColorantSetOidColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetThicknessDefinitionColorantSetOidNull() { this[tableFormulationParameter.ThicknessDefinitionColorantSetOidColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsUseThicknessDefinitionNull() { return IsNull(tableFormulationParameter.UseThicknessDefinitionColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetUseThicknessDefinitionNull() { this[tableFormulationParameter.UseThicknessDefinitionColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsCanSizeNull() { return IsNull(tableFormulationParameter.CanSizeColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetCanSizeNull() { this[tableFormulationParameter.CanSizeColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsExternalOriginalDataNull() { return IsNull(tableFormulationParameter.ExternalOriginalDataColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetExternalOriginalDataNull() { this[tableFormulationParameter.ExternalOriginalDataColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsThicknessDefinitionRelativeThicknessNull() { return IsNull(tableFormulationParameter.ThicknessDefinitionRelativeThicknessColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetThicknessDefinitionRelativeThicknessNull() { this[tableFormulationParameter.ThicknessDefinitionRelativeThicknessColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsWeightModeEnumNull() { return IsNull(tableFormulationParameter.WeightModeEnumColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetWeightModeEnumNull() { this[tableFormulationParameter.WeightModeEnumColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsKeepPigmentLoadDuringCorrectionNull() { return IsNull(tableFormulationParameter.KeepPigmentLoadDuringCorrectionColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetKeepPigmentLoadDuringCorrectionNull() { this[tableFormulationParameter.KeepPigmentLoadDuringCorrectionColumn] = Convert.DBNull; }
        }

        public partial class UnitsRow : DataRow
        {
            private UnitsDataTable tableUnits;

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal UnitsRow(DataRowBuilder rb) : base(rb)
            {
                tableUnits = (UnitsDataTable)Table;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int IngredientType
            {
                get { return (int)this[tableUnits.IngredientTypeColumn]; }
                set { this[tableUnits.IngredientTypeColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool UseDefault
            {
                get
                {
                    try { return (bool)this[tableUnits.UseDefaultColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'UseDefault' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.UseDefaultColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int UnitType
            {
                get
                {
                    try { return (int)this[tableUnits.UnitTypeColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'UnitType' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.UnitTypeColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double UnitFactor
            {
                get
                {
                    try { return (double)this[tableUnits.UnitFactorColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'UnitFactor' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.UnitFactorColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Prefix1
            {
                get
                {
                    try { return (string)this[tableUnits.Prefix1Column]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Prefix1' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Prefix1Column] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double Fraction1
            {
                get
                {
                    try { return (double)this[tableUnits.Fraction1Column]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Fraction1' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Fraction1Column] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Suffix1
            {
                get
                {
                    try { return (string)this[tableUnits.Suffix1Column]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Suffix1' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Suffix1Column] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool Show1IfZero
            {
                get
                {
                    try { return (bool)this[tableUnits.Show1IfZeroColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Show1IfZero' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Show1IfZeroColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Prefix2
            {
                get
                {
                    try { return (string)this[tableUnits.Prefix2Column]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Prefix2' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Prefix2Column] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double Fraction2
            {
                get
                {
                    try { return (double)this[tableUnits.Fraction2Column]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Fraction2' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Fraction2Column] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Suffix2
            {
                get
                {
                    try { return (string)this[tableUnits.Suffix2Column]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Suffix2' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Suffix2Column] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool Show2IfZero
            {
                get
                {
                    try { return (bool)this[tableUnits.Show2IfZeroColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Show2IfZero' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Show2IfZeroColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Prefix3
            {
                get
                {
                    try { return (string)this[tableUnits.Prefix3Column]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Prefix3' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Prefix3Column] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double Fraction3
            {
                get
                {
                    try { return (double)this[tableUnits.Fraction3Column]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Fraction3' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Fraction3Column] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Suffix3
            {
                get
                {
                    try { return (string)this[tableUnits.Suffix3Column]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Suffix3' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Suffix3Column] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool Show3IfZero
            {
                get
                {
                    try { return (bool)this[tableUnits.Show3IfZeroColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'Show3IfZero' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.Show3IfZeroColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int DecimalsOfLastUnit
            {
                get
                {
                    try { return (int)this[tableUnits.DecimalsOfLastUnitColumn]; }
                    catch (InvalidCastException e) { throw new StrongTypingException("The value for column 'DecimalsOfLastUnit' in table 'Units' is DBNull.", e); }
                }
                set { this[tableUnits.DecimalsOfLastUnitColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double RoundOff
            {
                get
                {
                    if (IsRoundOffNull())
                    {
                        return 0d;
                    }
                    return (double)this[tableUnits.RoundOffColumn];
                }
                set { this[tableUnits.RoundOffColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int RoundingType
            {
                get
                {
                    if (IsRoundingTypeNull())
                    {
                        return 0;
                    }
                    return (int)this[tableUnits.RoundingTypeColumn];
                }
                set { this[tableUnits.RoundingTypeColumn] = value; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsUseDefaultNull() { return IsNull(tableUnits.UseDefaultColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetUseDefaultNull() { this[tableUnits.UseDefaultColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsUnitTypeNull() { return IsNull(tableUnits.UnitTypeColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetUnitTypeNull() { this[tableUnits.UnitTypeColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsUnitFactorNull() { return IsNull(tableUnits.UnitFactorColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetUnitFactorNull() { this[tableUnits.UnitFactorColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsPrefix1Null() { return IsNull(tableUnits.Prefix1Column); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetPrefix1Null() { this[tableUnits.Prefix1Column] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsFraction1Null() { return IsNull(tableUnits.Fraction1Column); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetFraction1Null() { this[tableUnits.Fraction1Column] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsSuffix1Null() { return IsNull(tableUnits.Suffix1Column); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetSuffix1Null() { this[tableUnits.Suffix1Column] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsShow1IfZeroNull() { return IsNull(tableUnits.Show1IfZeroColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetShow1IfZeroNull() { this[tableUnits.Show1IfZeroColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsPrefix2Null() { return IsNull(tableUnits.Prefix2Column); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetPrefix2Null() { this[tableUnits.Prefix2Column] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsFraction2Null() { return IsNull(tableUnits.Fraction2Column); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetFraction2Null() { this[tableUnits.Fraction2Column] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsSuffix2Null() { return IsNull(tableUnits.Suffix2Column); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetSuffix2Null() { this[tableUnits.Suffix2Column] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsShow2IfZeroNull() { return IsNull(tableUnits.Show2IfZeroColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetShow2IfZeroNull() { this[tableUnits.Show2IfZeroColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsPrefix3Null() { return IsNull(tableUnits.Prefix3Column); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetPrefix3Null() { this[tableUnits.Prefix3Column] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsFraction3Null() { return IsNull(tableUnits.Fraction3Column); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetFraction3Null() { this[tableUnits.Fraction3Column] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsSuffix3Null() { return IsNull(tableUnits.Suffix3Column); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetSuffix3Null() { this[tableUnits.Suffix3Column] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsShow3IfZeroNull() { return IsNull(tableUnits.Show3IfZeroColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetShow3IfZeroNull() { this[tableUnits.Show3IfZeroColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsDecimalsOfLastUnitNull() { return IsNull(tableUnits.DecimalsOfLastUnitColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetDecimalsOfLastUnitNull() { this[tableUnits.DecimalsOfLastUnitColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsRoundOffNull() { return IsNull(tableUnits.RoundOffColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetRoundOffNull() { this[tableUnits.RoundOffColumn] = Convert.DBNull; }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsRoundingTypeNull() { return IsNull(tableUnits.RoundingTypeColumn); }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetRoundingTypeNull() { this[tableUnits.RoundingTypeColumn] = Convert.DBNull; }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public class FormulationParameterRowChangeEvent : EventArgs
        {
            private FormulationParameterRow eventRow;

            private DataRowAction eventAction;

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public FormulationParameterRowChangeEvent(FormulationParameterRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public FormulationParameterRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public class UnitsRowChangeEvent : EventArgs
        {
            private UnitsRow eventRow;

            private DataRowAction eventAction;

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public UnitsRowChangeEvent(UnitsRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public UnitsRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode, GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }
    }
}
