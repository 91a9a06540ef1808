namespace Selratia.Services.Legacy
{
#pragma warning disable CS8981
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportConditionsColorbarPatch {
        
        private int indexField;
        
        private bool indexFieldSpecified;
        
        private int rowField;
        
        private bool rowFieldSpecified;
        
        private int inkZoneField;
        
        private bool inkZoneFieldSpecified;
        
        private string referenceIdField;
        
        private decimal patchWidthField;
        
        private bool patchWidthFieldSpecified;
        
        private decimal patchHeightField;
        
        private bool patchHeightFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Index {
            get {
                return this.indexField;
            }
            set {
                this.indexField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IndexSpecified {
            get {
                return this.indexFieldSpecified;
            }
            set {
                this.indexFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Row {
            get {
                return this.rowField;
            }
            set {
                this.rowField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RowSpecified {
            get {
                return this.rowFieldSpecified;
            }
            set {
                this.rowFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int InkZone {
            get {
                return this.inkZoneField;
            }
            set {
                this.inkZoneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InkZoneSpecified {
            get {
                return this.inkZoneFieldSpecified;
            }
            set {
                this.inkZoneFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReferenceId {
            get {
                return this.referenceIdField;
            }
            set {
                this.referenceIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PatchWidth {
            get {
                return this.patchWidthField;
            }
            set {
                this.patchWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PatchWidthSpecified {
            get {
                return this.patchWidthFieldSpecified;
            }
            set {
                this.patchWidthFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PatchHeight {
            get {
                return this.patchHeightField;
            }
            set {
                this.patchHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PatchHeightSpecified {
            get {
                return this.patchHeightFieldSpecified;
            }
            set {
                this.patchHeightFieldSpecified = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportMeasured {
        
        private EPQWebService_T2cQualityReportMeasuredSample[] samplesField;
        
        private EPQWebService_T2cQualityReportMeasuredOpacity opacityField;
        
        private EPQWebService_T2cQualityReportMeasuredSubstrate substrateField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Sample", IsNullable=false)]
        public EPQWebService_T2cQualityReportMeasuredSample[] Samples {
            get {
                return this.samplesField;
            }
            set {
                this.samplesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public EPQWebService_T2cQualityReportMeasuredOpacity Opacity {
            get {
                return this.opacityField;
            }
            set {
                this.opacityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public EPQWebService_T2cQualityReportMeasuredSubstrate Substrate {
            get {
                return this.substrateField;
            }
            set {
                this.substrateField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportMeasuredSample {
        
        private string idField;
        
        private string measurementConditionIdField;
        
        private string referenceIdField;
        
        private decimal lField;
        
        private bool lFieldSpecified;
        
        private decimal aField;
        
        private bool aFieldSpecified;
        
        private decimal bField;
        
        private bool bFieldSpecified;
        
        private decimal densityField;
        
        private bool densityFieldSpecified;
        
        private int colorbarIndexField;
        
        private bool colorbarIndexFieldSpecified;
        
        private string nameField;
        
        private string tintField;
        
        private string typeField;
        
        private string solidField;
        
        private string deltaEField;
        
        private string trappingField;
        
        private string dotValueField;
        
        private string spectrumStartField;
        
        private string spectrumEndField;
        
        private string spectrumField;
        
        private string calOriginField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MeasurementConditionId {
            get {
                return this.measurementConditionIdField;
            }
            set {
                this.measurementConditionIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReferenceId {
            get {
                return this.referenceIdField;
            }
            set {
                this.referenceIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal L {
            get {
                return this.lField;
            }
            set {
                this.lField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LSpecified {
            get {
                return this.lFieldSpecified;
            }
            set {
                this.lFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal a {
            get {
                return this.aField;
            }
            set {
                this.aField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aSpecified {
            get {
                return this.aFieldSpecified;
            }
            set {
                this.aFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal b {
            get {
                return this.bField;
            }
            set {
                this.bField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bSpecified {
            get {
                return this.bFieldSpecified;
            }
            set {
                this.bFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Density {
            get {
                return this.densityField;
            }
            set {
                this.densityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DensitySpecified {
            get {
                return this.densityFieldSpecified;
            }
            set {
                this.densityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ColorbarIndex {
            get {
                return this.colorbarIndexField;
            }
            set {
                this.colorbarIndexField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ColorbarIndexSpecified {
            get {
                return this.colorbarIndexFieldSpecified;
            }
            set {
                this.colorbarIndexFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Tint {
            get {
                return this.tintField;
            }
            set {
                this.tintField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Solid {
            get {
                return this.solidField;
            }
            set {
                this.solidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeltaE {
            get {
                return this.deltaEField;
            }
            set {
                this.deltaEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Trapping {
            get {
                return this.trappingField;
            }
            set {
                this.trappingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DotValue {
            get {
                return this.dotValueField;
            }
            set {
                this.dotValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SpectrumStart {
            get {
                return this.spectrumStartField;
            }
            set {
                this.spectrumStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SpectrumEnd {
            get {
                return this.spectrumEndField;
            }
            set {
                this.spectrumEndField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Spectrum {
            get {
                return this.spectrumField;
            }
            set {
                this.spectrumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalOrigin {
            get {
                return this.calOriginField;
            }
            set {
                this.calOriginField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportMeasuredOpacity {
        
        private EPQWebService_T2cQualityReportMeasuredOpacitySample sampleField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EPQWebService_T2cQualityReportMeasuredOpacitySample Sample {
            get {
                return this.sampleField;
            }
            set {
                this.sampleField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportMeasuredOpacitySample {
        
        private string referenceIdField;
        
        private string lowField;
        
        private string highField;
        
        private string valueField;
        
        private string typeField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReferenceId {
            get {
                return this.referenceIdField;
            }
            set {
                this.referenceIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Low {
            get {
                return this.lowField;
            }
            set {
                this.lowField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string High {
            get {
                return this.highField;
            }
            set {
                this.highField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportMeasuredSubstrate {
        
        private EPQWebService_T2cQualityReportMeasuredSubstrateSubstrateSample substrateSampleField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EPQWebService_T2cQualityReportMeasuredSubstrateSubstrateSample SubstrateSample {
            get {
                return this.substrateSampleField;
            }
            set {
                this.substrateSampleField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportMeasuredSubstrateSubstrateSample {
        
        private string idField;
        
        private string sampleIdField;
        
        private string substrateIdField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SampleId {
            get {
                return this.sampleIdField;
            }
            set {
                this.sampleIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SubstrateId {
            get {
                return this.substrateIdField;
            }
            set {
                this.substrateIdField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportResults {
        
        private EPQWebService_T2cQualityReportResultsSamples samplesField;
        
        private EPQWebService_T2cQualityReportResultsSubstrate substrateField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EPQWebService_T2cQualityReportResultsSamples Samples {
            get {
                return this.samplesField;
            }
            set {
                this.samplesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public EPQWebService_T2cQualityReportResultsSubstrate Substrate {
            get {
                return this.substrateField;
            }
            set {
                this.substrateField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportResultsSamples {
        
        private EPQWebService_T2cQualityReportResultsSamplesSample sampleField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EPQWebService_T2cQualityReportResultsSamplesSample Sample {
            get {
                return this.sampleField;
            }
            set {
                this.sampleField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportResultsSamplesSample {
        
        private string referenceIdField;
        
        private string sampleIdField;
        
        private decimal deltaDensityField;
        
        private bool deltaDensityFieldSpecified;
        
        private decimal deltaEField;
        
        private bool deltaEFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReferenceId {
            get {
                return this.referenceIdField;
            }
            set {
                this.referenceIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SampleId {
            get {
                return this.sampleIdField;
            }
            set {
                this.sampleIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DeltaDensity {
            get {
                return this.deltaDensityField;
            }
            set {
                this.deltaDensityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeltaDensitySpecified {
            get {
                return this.deltaDensityFieldSpecified;
            }
            set {
                this.deltaDensityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DeltaE {
            get {
                return this.deltaEField;
            }
            set {
                this.deltaEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeltaESpecified {
            get {
                return this.deltaEFieldSpecified;
            }
            set {
                this.deltaEFieldSpecified = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportResultsSubstrate {
        
        private EPQWebService_T2cQualityReportResultsSubstrateSubstrateSample substrateSampleField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EPQWebService_T2cQualityReportResultsSubstrateSubstrateSample SubstrateSample {
            get {
                return this.substrateSampleField;
            }
            set {
                this.substrateSampleField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportResultsSubstrateSubstrateSample {
        
        private string measuredSubstrateIdField;
        
        private string sampleIdField;
        
        private string substrateIdField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MeasuredSubstrateId {
            get {
                return this.measuredSubstrateIdField;
            }
            set {
                this.measuredSubstrateIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SampleId {
            get {
                return this.sampleIdField;
            }
            set {
                this.sampleIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SubstrateId {
            get {
                return this.substrateIdField;
            }
            set {
                this.substrateIdField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportEvaluation {
        
        private EPQWebService_T2cQualityReportEvaluationScoring scoringField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EPQWebService_T2cQualityReportEvaluationScoring Scoring {
            get {
                return this.scoringField;
            }
            set {
                this.scoringField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportEvaluationScoring {
        
        private EPQWebService_T2cQualityReportEvaluationScoringFamilies familiesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EPQWebService_T2cQualityReportEvaluationScoringFamilies Families {
            get {
                return this.familiesField;
            }
            set {
                this.familiesField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportEvaluationScoringFamilies {
        
        private EPQWebService_T2cQualityReportEvaluationScoringFamiliesFamily[] familyField;
        
        private decimal scoreField;
        
        private bool scoreFieldSpecified;
        
        private string scoreTypeField;
        
        private string backgroundColorField;
        
        [System.Xml.Serialization.XmlElementAttribute("Family", Order=0)]
        public EPQWebService_T2cQualityReportEvaluationScoringFamiliesFamily[] Family {
            get {
                return this.familyField;
            }
            set {
                this.familyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Score {
            get {
                return this.scoreField;
            }
            set {
                this.scoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScoreSpecified {
            get {
                return this.scoreFieldSpecified;
            }
            set {
                this.scoreFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ScoreType {
            get {
                return this.scoreTypeField;
            }
            set {
                this.scoreTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BackgroundColor {
            get {
                return this.backgroundColorField;
            }
            set {
                this.backgroundColorField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportEvaluationScoringFamiliesFamily {
        
        private EPQWebService_T2cQualityReportEvaluationScoringFamiliesFamilySample[] samplesField;
        
        private EPQWebService_T2cQualityReportEvaluationScoringFamiliesFamilyDefect[] defectsField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string nameField;
        
        private string patchTypeField;
        
        private int tintField;
        
        private bool tintFieldSpecified;
        
        private decimal scoreField;
        
        private bool scoreFieldSpecified;
        
        private string backgroundColorField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Sample", IsNullable=false)]
        public EPQWebService_T2cQualityReportEvaluationScoringFamiliesFamilySample[] Samples {
            get {
                return this.samplesField;
            }
            set {
                this.samplesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Defect", IsNullable=false)]
        public EPQWebService_T2cQualityReportEvaluationScoringFamiliesFamilyDefect[] Defects {
            get {
                return this.defectsField;
            }
            set {
                this.defectsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PatchType {
            get {
                return this.patchTypeField;
            }
            set {
                this.patchTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Tint {
            get {
                return this.tintField;
            }
            set {
                this.tintField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TintSpecified {
            get {
                return this.tintFieldSpecified;
            }
            set {
                this.tintFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Score {
            get {
                return this.scoreField;
            }
            set {
                this.scoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScoreSpecified {
            get {
                return this.scoreFieldSpecified;
            }
            set {
                this.scoreFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BackgroundColor {
            get {
                return this.backgroundColorField;
            }
            set {
                this.backgroundColorField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportEvaluationScoringFamiliesFamilySample {
        
        private string idField;
        
        private string patchNameField;
        
        private decimal scoreField;
        
        private bool scoreFieldSpecified;
        
        private string backgroundColorField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PatchName {
            get {
                return this.patchNameField;
            }
            set {
                this.patchNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Score {
            get {
                return this.scoreField;
            }
            set {
                this.scoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScoreSpecified {
            get {
                return this.scoreFieldSpecified;
            }
            set {
                this.scoreFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BackgroundColor {
            get {
                return this.backgroundColorField;
            }
            set {
                this.backgroundColorField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cQualityReportEvaluationScoringFamiliesFamilyDefect {
        
        private string contextField;
        
        private string typeField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Context {
            get {
                return this.contextField;
            }
            set {
                this.contextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c:response")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cResponse {
        
        private EPQWebService_T2cResponseQualityReport qualityReportField;
        
        private string cidField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EPQWebService_T2cResponseQualityReport QualityReport {
            get {
                return this.qualityReportField;
            }
            set {
                this.qualityReportField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string cid {
            get {
                return this.cidField;
            }
            set {
                this.cidField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c:response")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EPQWebService_T2cResponseQualityReport {
        
        private string resultField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class EPQWebService_T2cRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:schemas-iwaysoftware-com:iwse")]
        public ibsinfo ibsinfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c", Order=0)]
        public EPQWebService_T2c EPQWebService_T2c;
        
        public EPQWebService_T2cRequest() {
        }
        
        public EPQWebService_T2cRequest(ibsinfo ibsinfo, EPQWebService_T2c EPQWebService_T2c) {
            this.ibsinfo = ibsinfo;
            this.EPQWebService_T2c = EPQWebService_T2c;
        }
    }
#pragma warning restore CS8981
}
