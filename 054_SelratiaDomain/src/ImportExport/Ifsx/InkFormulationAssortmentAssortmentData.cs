namespace Selratia.Domain.ImportExport.Ifsx {

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentData {
        
        private string calibrationEngineVersionField;
        
        private string mathModelField;
        
        private string lastUsedIdNumberField;
        
        private string averageWeightPerUnitAreaField;
        
        private string enterWeightField;
        
        private string viscosityField;
        
        private string printProcessField;
        
        private string assortmentTypeField;
        
        private string outputModeField;
        
        private string thicknessTypeField;
        
        private InkFormulationAssortmentAssortmentDataPhysicalCondition[] physicalConditionField;
        
        private Spectrum[] surfaceReflectionField;
        
        private InkFormulationAssortmentAssortmentDataThickness[] thicknessField;
        
        private InkFormulationAssortmentAssortmentDataUnit[] unitField;
        
        private InkFormulationAssortmentAssortmentDataSolventSet[] solventSetField;
        
        private Substrate[] substrateField;
        
        private Colorant[] colorantsField;
        
        private InkFormulationAssortmentAssortmentDataSamples[] samplesField;
        
        private InkFormulationAssortmentAssortmentSelveRaGroupsGroup[] colorGroupsField;
        
        private AdditionalSettingsElement[] additionalSettingsField;
        
        private InkFormulationAssortmentAssortmentDataApplicationsPrintApplication[] applicationsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CalibrationEngineVersion {
            get {
                return this.calibrationEngineVersionField;
            }
            set {
                this.calibrationEngineVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MathModel {
            get {
                return this.mathModelField;
            }
            set {
                this.mathModelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LastUsedIdNumber {
            get {
                return this.lastUsedIdNumberField;
            }
            set {
                this.lastUsedIdNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AverageWeightPerUnitArea {
            get {
                return this.averageWeightPerUnitAreaField;
            }
            set {
                this.averageWeightPerUnitAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EnterWeight {
            get {
                return this.enterWeightField;
            }
            set {
                this.enterWeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Viscosity {
            get {
                return this.viscosityField;
            }
            set {
                this.viscosityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PrintProcess {
            get {
                return this.printProcessField;
            }
            set {
                this.printProcessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AssortmentType {
            get {
                return this.assortmentTypeField;
            }
            set {
                this.assortmentTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OutputMode {
            get {
                return this.outputModeField;
            }
            set {
                this.outputModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ThicknessType {
            get {
                return this.thicknessTypeField;
            }
            set {
                this.thicknessTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PhysicalCondition", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentDataPhysicalCondition[] PhysicalCondition {
            get {
                return this.physicalConditionField;
            }
            set {
                this.physicalConditionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Spectrum", typeof(Spectrum), IsNullable=false)]
        public Spectrum[] SurfaceReflection {
            get {
                return this.surfaceReflectionField;
            }
            set {
                this.surfaceReflectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Thickness", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentDataThickness[] Thickness {
            get {
                return this.thicknessField;
            }
            set {
                this.thicknessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Unit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentDataUnit[] Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SolventSet", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentDataSolventSet[] SolventSet {
            get {
                return this.solventSetField;
            }
            set {
                this.solventSetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Substrate")]
        public Substrate[] Substrate {
            get {
                return this.substrateField;
            }
            set {
                this.substrateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Colorant", typeof(Colorant), IsNullable=false)]
        public Colorant[] Colorants {
            get {
                return this.colorantsField;
            }
            set {
                this.colorantsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Samples", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentDataSamples[] Samples {
            get {
                return this.samplesField;
            }
            set {
                this.samplesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Group", typeof(InkFormulationAssortmentAssortmentSelveRaGroupsGroup), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public InkFormulationAssortmentAssortmentSelveRaGroupsGroup[] ColorGroups {
            get {
                return this.colorGroupsField;
            }
            set {
                this.colorGroupsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Element", typeof(AdditionalSettingsElement), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public AdditionalSettingsElement[] AdditionalSettings {
            get {
                return this.additionalSettingsField;
            }
            set {
                this.additionalSettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PrintApplication", typeof(InkFormulationAssortmentAssortmentDataApplicationsPrintApplication), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public InkFormulationAssortmentAssortmentDataApplicationsPrintApplication[] Applications {
            get {
                return this.applicationsField;
            }
            set {
                this.applicationsField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentDataPhysicalCondition {
        
        private string geometryField;
        
        private string glossField;
        
        private string physicalFilterField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Geometry {
            get {
                return this.geometryField;
            }
            set {
                this.geometryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Gloss {
            get {
                return this.glossField;
            }
            set {
                this.glossField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PhysicalFilter {
            get {
                return this.physicalFilterField;
            }
            set {
                this.physicalFilterField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentDataThickness {
        
        private string defaultField;
        
        private string targetField;
        
        private InkFormulationAssortmentAssortmentDataThicknessThicknessObject[] thicknessObjectField;
    
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Default {
            get {
                return this.defaultField;
            }
            set {
                this.defaultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Target {
            get {
                return this.targetField;
            }
            set {
                this.targetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ThicknessObject", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentDataThicknessThicknessObject[] ThicknessObject {
            get {
                return this.thicknessObjectField;
            }
            set {
                this.thicknessObjectField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentDataThicknessThicknessObject {
        
        private string thicknessField;
        
        private string unitField;
        
        private string printProcessField;
        
        private string thicknessCalibrationsField;
        
        private Header[] headerField;
        
        private AdditionalSettingsElement[] additionalSettingsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Thickness {
            get {
                return this.thicknessField;
            }
            set {
                this.thicknessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PrintProcess {
            get {
                return this.printProcessField;
            }
            set {
                this.printProcessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ThicknessCalibrations {
            get {
                return this.thicknessCalibrationsField;
            }
            set {
                this.thicknessCalibrationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Header")]
        public Header[] Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Element", typeof(AdditionalSettingsElement), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public AdditionalSettingsElement[] AdditionalSettings {
            get {
                return this.additionalSettingsField;
            }
            set {
                this.additionalSettingsField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentDataUnit {
        
        private string outputModeField;
        
        private string thicknessTypeUnitField;
        
        private string specificWeightField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OutputMode {
            get {
                return this.outputModeField;
            }
            set {
                this.outputModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ThicknessTypeUnit {
            get {
                return this.thicknessTypeUnitField;
            }
            set {
                this.thicknessTypeUnitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SpecificWeight {
            get {
                return this.specificWeightField;
            }
            set {
                this.specificWeightField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentDataSolventSetSolvent {
        private string priceField;
        
        private string specificGravityField;
        
        private string viscosityField;
        
        private Header[] headerField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Price {
            get {
                return this.priceField;
            }
            set {
                this.priceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SpecificGravity {
            get {
                return this.specificGravityField;
            }
            set {
                this.specificGravityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Viscosity {
            get {
                return this.viscosityField;
            }
            set {
                this.viscosityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Header")]
        public Header[] Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentDataSamplesDefaultSamplesDefaultSample {
        
        private string colorantAmountField;
        
        private string resinAmountField;
        
        private string whiteAmountField;
        
        private string blackAmountField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ColorantAmount {
            get {
                return this.colorantAmountField;
            }
            set {
                this.colorantAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ResinAmount {
            get {
                return this.resinAmountField;
            }
            set {
                this.resinAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WhiteAmount {
            get {
                return this.whiteAmountField;
            }
            set {
                this.whiteAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BlackAmount {
            get {
                return this.blackAmountField;
            }
            set {
                this.blackAmountField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample {
        
        private string weightPerAreaField;
        
        private string sampleWeightField;
        
        private Header[] headerField;
        
        private InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleColorantComponent[] colorantComponentField;
        
        private InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleSampleColor[] sampleColorField;
        
        private Substrate[] substrateField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WeightPerArea {
            get {
                return this.weightPerAreaField;
            }
            set {
                this.weightPerAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SampleWeight {
            get {
                return this.sampleWeightField;
            }
            set {
                this.sampleWeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Header")]
        public Header[] Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ColorantComponent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleColorantComponent[] ColorantComponent {
            get {
                return this.colorantComponentField;
            }
            set {
                this.colorantComponentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SampleColor", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleSampleColor[] SampleColor {
            get {
                return this.sampleColorField;
            }
            set {
                this.sampleColorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Substrate")]
        public Substrate[] Substrate {
            get {
                return this.substrateField;
            }
            set {
                this.substrateField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleSampleColor {
        
        private InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleSampleColorMeasurement1[] measurement1Field;
        
        private InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleSampleColorMeasurement2[] measurement2Field;
        
        [System.Xml.Serialization.XmlElementAttribute("Measurement1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleSampleColorMeasurement1[] Measurement1 {
            get {
                return this.measurement1Field;
            }
            set {
                this.measurement1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Measurement2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleSampleColorMeasurement2[] Measurement2 {
            get {
                return this.measurement2Field;
            }
            set {
                this.measurement2Field = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleSampleColorMeasurement1 {
        
        private string validField;
        
        private string disableField;
        
        private MeasurementValue[] measurementValueField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Valid {
            get {
                return this.validField;
            }
            set {
                this.validField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Disable {
            get {
                return this.disableField;
            }
            set {
                this.disableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MeasurementValue")]
        public MeasurementValue[] MeasurementValue {
            get {
                return this.measurementValueField;
            }
            set {
                this.measurementValueField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleSampleColorMeasurement2 {
        
        private string validField;
        
        private string disableField;
        
        private MeasurementValue[] measurementValueField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Valid {
            get {
                return this.validField;
            }
            set {
                this.validField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Disable {
            get {
                return this.disableField;
            }
            set {
                this.disableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MeasurementValue")]
        public MeasurementValue[] MeasurementValue {
            get {
                return this.measurementValueField;
            }
            set {
                this.measurementValueField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentSelveRaGroupsGroup {
        private string iDNumberField;
        
        private Header[] headerField;
        
        private Colorant[] colorantField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IDNumber {
            get {
                return this.iDNumberField;
            }
            set {
                this.iDNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Header")]
        public Header[] Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Colorant")]
        public Colorant[] Colorant {
            get {
                return this.colorantField;
            }
            set {
                this.colorantField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulationAssortmentAssortmentDataApplicationsPrintApplication {
        private string combinationField;
        
        private Header[] headerField;
        
        private BasicMaterial[] basicMaterialField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Combination {
            get {
                return this.combinationField;
            }
            set {
                this.combinationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Header")]
        public Header[] Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BasicMaterial")]
        public BasicMaterial[] BasicMaterial {
            get {
                return this.basicMaterialField;
            }
            set {
                this.basicMaterialField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class NewDataSet {
        
        private object[] itemsField;
        
        [System.Xml.Serialization.XmlElementAttribute("AdditionalSettings", typeof(AdditionalSettings))]
        [System.Xml.Serialization.XmlElementAttribute("BasicMaterial", typeof(BasicMaterial))]
        [System.Xml.Serialization.XmlElementAttribute("Colorant", typeof(Colorant))]
        [System.Xml.Serialization.XmlElementAttribute("ColorantElement", typeof(ColorantElement))]
        [System.Xml.Serialization.XmlElementAttribute("First", typeof(First))]
        [System.Xml.Serialization.XmlElementAttribute("Header", typeof(Header))]
        [System.Xml.Serialization.XmlElementAttribute("InkFormulation", typeof(InkFormulation))]
        [System.Xml.Serialization.XmlElementAttribute("MeasValuePaper", typeof(MeasValuePaper))]
        [System.Xml.Serialization.XmlElementAttribute("MeasurementValue", typeof(MeasurementValue))]
        [System.Xml.Serialization.XmlElementAttribute("Second", typeof(Second))]
        [System.Xml.Serialization.XmlElementAttribute("Spectrum", typeof(Spectrum))]
        [System.Xml.Serialization.XmlElementAttribute("Substrate", typeof(Substrate))]
        [System.Xml.Serialization.XmlElementAttribute("Value", typeof(Value), IsNullable=true)]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
}
