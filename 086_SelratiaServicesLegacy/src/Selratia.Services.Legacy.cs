namespace Selratia.Services.Legacy {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportContextJobInformation {
        private EPQWebService_T2cQualityReportContextJobInformationPrintedBy printedByField;
        private EPQWebService_T2cQualityReportContextJobInformationPrintedFor printedForField;
        private string jobDescriptionField;
        private string itemDescriptionField;

        [XmlElement(Order = 0)]
        public EPQWebService_T2cQualityReportContextJobInformationPrintedBy PrintedBy {
            get { return this.printedByField; }
            set { this.printedByField = value; }
        }

        [XmlElement(Order = 1)]
        public EPQWebService_T2cQualityReportContextJobInformationPrintedFor PrintedFor {
            get { return this.printedForField; }
            set { this.printedForField = value; }
        }

        [XmlElement(Order = 2)]
        public string JobDescription {
            get { return this.jobDescriptionField; }
            set { this.jobDescriptionField = value; }
        }

        [XmlElement(Order = 3)]
        public string ItemDescription {
            get { return this.itemDescriptionField; }
            set { this.itemDescriptionField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportContextJobInformationPrintedBy {
        private string companyNameField;
        private string printerField;
        private string locationField;

        [XmlAttribute]
        public string CompanyName {
            get { return this.companyNameField; }
            set { this.companyNameField = value; }
        }

        [XmlAttribute]
        public string Printer {
            get { return this.printerField; }
            set { this.printerField = value; }
        }

        [XmlAttribute]
        public string Location {
            get { return this.locationField; }
            set { this.locationField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportContextJobInformationPrintedFor {
        private string companyNameField;
        private string brandField;
        private string productField;

        [XmlAttribute]
        public string CompanyName {
            get { return this.companyNameField; }
            set { this.companyNameField = value; }
        }

        [XmlAttribute]
        public string Brand {
            get { return this.brandField; }
            set { this.brandField = value; }
        }

        [XmlAttribute]
        public string Product {
            get { return this.productField; }
            set { this.productField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportContextProductionInformation {
        private string lotField;
        private string runLengthField;
        private string itemsPerMeterField;
        private string totalRollsOrSheetsField;
        private string printMethodField;

        [XmlAttribute]
        public string Lot {
            get { return this.lotField; }
            set { this.lotField = value; }
        }

        [XmlAttribute]
        public string RunLength {
            get { return this.runLengthField; }
            set { this.runLengthField = value; }
        }

        [XmlAttribute]
        public string ItemsPerMeter {
            get { return this.itemsPerMeterField; }
            set { this.itemsPerMeterField = value; }
        }

        [XmlAttribute]
        public string TotalRollsOrSheets {
            get { return this.totalRollsOrSheetsField; }
            set { this.totalRollsOrSheetsField = value; }
        }

        [XmlAttribute]
        public string PrintMethod {
            get { return this.printMethodField; }
            set { this.printMethodField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportContextMeasurementInformation {
        private EPQWebService_T2cQualityReportContextMeasurementInformationMeasurementDevice measurementDeviceField;
        private DateTime printedOnField;
        private bool printedOnFieldSpecified;
        private DateTime measuredOnField;
        private bool measuredOnFieldSpecified;
        private DateTime receivedOnField;
        private bool receivedOnFieldSpecified;
        private int sheetField;
        private bool sheetFieldSpecified;
        private string panelField;
        private string rollField;

        [XmlElement(Order = 0)]
        public EPQWebService_T2cQualityReportContextMeasurementInformationMeasurementDevice MeasurementDevice {
            get { return this.measurementDeviceField; }
            set { this.measurementDeviceField = value; }
        }

        [XmlAttribute]
        public DateTime PrintedOn {
            get { return this.printedOnField; }
            set { this.printedOnField = value; }
        }

        [XmlIgnore]
        public bool PrintedOnSpecified {
            get { return this.printedOnFieldSpecified; }
            set { this.printedOnFieldSpecified = value; }
        }

        [XmlAttribute]
        public DateTime MeasuredOn {
            get { return this.measuredOnField; }
            set { this.measuredOnField = value; }
        }

        [XmlIgnore]
        public bool MeasuredOnSpecified {
            get { return this.measuredOnFieldSpecified; }
            set { this.measuredOnFieldSpecified = value; }
        }

        [XmlAttribute]
        public DateTime ReceivedOn {
            get { return this.receivedOnField; }
            set { this.receivedOnField = value; }
        }

        [XmlIgnore]
        public bool ReceivedOnSpecified {
            get { return this.receivedOnFieldSpecified; }
            set { this.receivedOnFieldSpecified = value; }
        }

        [XmlAttribute]
        public int Sheet {
            get { return this.sheetField; }
            set { this.sheetField = value; }
        }

        [XmlIgnore]
        public bool SheetSpecified {
            get { return this.sheetFieldSpecified; }
            set { this.sheetFieldSpecified = value; }
        }

        [XmlAttribute]
        public string Panel {
            get { return this.panelField; }
            set { this.panelField = value; }
        }

        [XmlAttribute]
        public string Roll {
            get { return this.rollField; }
            set { this.rollField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportContextMeasurementInformationMeasurementDevice {
        private string modelField;

        [XmlAttribute]
        public string Model {
            get { return this.modelField; }
            set { this.modelField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportContextEntry {
        private string keyField;
        private string typeField;
        private string valueField;

        [XmlAttribute]
        public string Key {
            get { return this.keyField; }
            set { this.keyField = value; }
        }

        [XmlAttribute]
        public string Type {
            get { return this.typeField; }
            set { this.typeField = value; }
        }

        [XmlAttribute]
        public string Value {
            get { return this.valueField; }
            set { this.valueField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportContextScoringSet {
        private int idField;
        private bool idFieldSpecified;
        private string nameField;

        [XmlAttribute]
        public int Id {
            get { return this.idField; }
            set { this.idField = value; }
        }

        [XmlIgnore]
        public bool IdSpecified {
            get { return this.idFieldSpecified; }
            set { this.idFieldSpecified = value; }
        }

        [XmlAttribute]
        public string Name {
            get { return this.nameField; }
            set { this.nameField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportContextTransaction {
        private EPQWebService_T2cQualityReportContextTransactionTransactionInfo transactionInfoField;

        [XmlElement(Order = 0)]
        public EPQWebService_T2cQualityReportContextTransactionTransactionInfo TransactionInfo {
            get { return this.transactionInfoField; }
            set { this.transactionInfoField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportContextTransactionTransactionInfo {
        private string typeField;
        private string identifierField;
        private string sourceField;
        private string uniqueSessionNumberField;
        private int measurementIdField;
        private bool measurementIdFieldSpecified;
        private DateTime createdOnUTCField;
        private bool createdOnUTCFieldSpecified;

        [XmlAttribute]
        public string Type {
            get { return this.typeField; }
            set { this.typeField = value; }
        }

        [XmlAttribute]
        public string Identifier {
            get { return this.identifierField; }
            set { this.identifierField = value; }
        }

        [XmlAttribute]
        public string Source {
            get { return this.sourceField; }
            set { this.sourceField = value; }
        }

        [XmlAttribute]
        public string UniqueSessionNumber {
            get { return this.uniqueSessionNumberField; }
            set { this.uniqueSessionNumberField = value; }
        }

        [XmlAttribute]
        public int MeasurementId {
            get { return this.measurementIdField; }
            set { this.measurementIdField = value; }
        }

        [XmlIgnore]
        public bool MeasurementIdSpecified {
            get { return this.measurementIdFieldSpecified; }
            set { this.measurementIdFieldSpecified = value; }
        }

        [XmlAttribute]
        public DateTime CreatedOnUTC {
            get { return this.createdOnUTCField; }
            set { this.createdOnUTCField = value; }
        }

        [XmlIgnore]
        public bool CreatedOnUTCSpecified {
            get { return this.createdOnUTCFieldSpecified; }
            set { this.createdOnUTCFieldSpecified = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportConditions {
        private EPQWebService_T2cQualityReportConditionsMeasurementConditions measurementConditionsField;
        private EPQWebService_T2cQualityReportConditionsTolerances tolerancesField;
        private EPQWebService_T2cQualityReportConditionsReference[] referencesField;
        private EPQWebService_T2cQualityReportConditionsSubstrates substratesField;
        private EPQWebService_T2cQualityReportConditionsColorbar colorbarField;

        [XmlElement(Order = 0)]
        public EPQWebService_T2cQualityReportConditionsMeasurementConditions MeasurementConditions {
            get { return this.measurementConditionsField; }
            set { this.measurementConditionsField = value; }
        }

        [XmlElement(Order = 1)]
        public EPQWebService_T2cQualityReportConditionsTolerances Tolerances {
            get { return this.tolerancesField; }
            set { this.tolerancesField = value; }
        }

        [XmlArray(Order = 2)]
        [XmlArrayItem("Reference", IsNullable = false)]
        public EPQWebService_T2cQualityReportConditionsReference[] References {
            get { return this.referencesField; }
            set { this.referencesField = value; }
        }

        [XmlElement(Order = 3)]
        public EPQWebService_T2cQualityReportConditionsSubstrates Substrates {
            get { return this.substratesField; }
            set { this.substratesField = value; }
        }

        [XmlElement(Order = 4)]
        public EPQWebService_T2cQualityReportConditionsColorbar Colorbar {
            get { return this.colorbarField; }
            set { this.colorbarField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportConditionsMeasurementConditions {
        private EPQWebService_T2cQualityReportConditionsMeasurementConditionsMeasurementCondition measurementConditionField;

        [XmlElement(Order = 0)]
        public EPQWebService_T2cQualityReportConditionsMeasurementConditionsMeasurementCondition MeasurementCondition {
            get { return this.measurementConditionField; }
            set { this.measurementConditionField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportConditionsMeasurementConditionsMeasurementCondition {
        private string idField;
        private string illuminantField;
        private string observerField;
        private string densityTypeField;
        private bool spectralPolFilterField;
        private bool spectralPolFilterFieldSpecified;
        private bool densityPolFilterField;
        private bool densityPolFilterFieldSpecified;
        private bool uVFilterField;
        private bool uVFilterFieldSpecified;
        private string backingField;
        private string measurementIlluminationConditionField;

        [XmlAttribute]
        public string Id {
            get { return this.idField; }
            set { this.idField = value; }
        }

        [XmlAttribute]
        public string Illuminant {
            get { return this.illuminantField; }
            set { this.illuminantField = value; }
        }

        [XmlAttribute]
        public string Observer {
            get { return this.observerField; }
            set { this.observerField = value; }
        }

        [XmlAttribute]
        public string DensityType {
            get { return this.densityTypeField; }
            set { this.densityTypeField = value; }
        }

        [XmlAttribute]
        public bool SpectralPolFilter {
            get { return this.spectralPolFilterField; }
            set { this.spectralPolFilterField = value; }
        }

        [XmlIgnore]
        public bool SpectralPolFilterSpecified {
            get { return this.spectralPolFilterFieldSpecified; }
            set { this.spectralPolFilterFieldSpecified = value; }
        }

        [XmlAttribute]
        public bool DensityPolFilter {
            get { return this.densityPolFilterField; }
            set { this.densityPolFilterField = value; }
        }

        [XmlIgnore]
        public bool DensityPolFilterSpecified {
            get { return this.densityPolFilterFieldSpecified; }
            set { this.densityPolFilterFieldSpecified = value; }
        }

        [XmlAttribute]
        public bool UVFilter {
            get { return this.uVFilterField; }
            set { this.uVFilterField = value; }
        }

        [XmlIgnore]
        public bool UVFilterSpecified {
            get { return this.uVFilterFieldSpecified; }
            set { this.uVFilterFieldSpecified = value; }
        }

        [XmlAttribute]
        public string Backing {
            get { return this.backingField; }
            set { this.backingField = value; }
        }

        [XmlAttribute]
        public string MeasurementIlluminationCondition {
            get { return this.measurementIlluminationConditionField; }
            set { this.measurementIlluminationConditionField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportConditionsTolerances {
        private EPQWebService_T2cQualityReportConditionsTolerancesTolerance toleranceField;

        [XmlElement(Order = 0)]
        public EPQWebService_T2cQualityReportConditionsTolerancesTolerance Tolerance {
            get { return this.toleranceField; }
            set { this.toleranceField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportConditionsTolerancesTolerance {
        private string idField;

        [XmlAttribute]
        public string Id {
            get { return this.idField; }
            set { this.idField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportConditionsReference {
        private string idField;
        private string nameField;
        private string measurementConditionIdField;
        private string toleranceIdField;
        private int tintField;
        private bool tintFieldSpecified;
        private string typeField;
        private decimal lField;
        private bool lFieldSpecified;
        private decimal aField;
        private bool aFieldSpecified;
        private decimal bField;
        private bool bFieldSpecified;
        private decimal densityField;
        private bool densityFieldSpecified;
        private string channelField;
        private string filterField;
        private string bandField;
        private string calOriginField;
        private string spectrumStartField;
        private string spectrumEndField;
        private string spectrumField;
        private decimal dotValueField;
        private bool dotValueFieldSpecified;

        [XmlAttribute]
        public string Id {
            get { return this.idField; }
            set { this.idField = value; }
        }

        [XmlAttribute]
        public string Name {
            get { return this.nameField; }
            set { this.nameField = value; }
        }

        [XmlAttribute]
        public string MeasurementConditionId {
            get { return this.measurementConditionIdField; }
            set { this.measurementConditionIdField = value; }
        }

        [XmlAttribute]
        public string ToleranceId {
            get { return this.toleranceIdField; }
            set { this.toleranceIdField = value; }
        }

        [XmlAttribute]
        public int Tint {
            get { return this.tintField; }
            set { this.tintField = value; }
        }

        [XmlIgnore]
        public bool TintSpecified {
            get { return this.tintFieldSpecified; }
            set { this.tintFieldSpecified = value; }
        }

        [XmlAttribute]
        public string Type {
            get { return this.typeField; }
            set { this.typeField = value; }
        }

        [XmlAttribute]
        public decimal L {
            get { return this.lField; }
            set { this.lField = value; }
        }

        [XmlIgnore]
        public bool LSpecified {
            get { return this.lFieldSpecified; }
            set { this.lFieldSpecified = value; }
        }

        [XmlAttribute]
        public decimal a {
            get { return this.aField; }
            set { this.aField = value; }
        }

        [XmlIgnore]
        public bool aSpecified {
            get { return this.aFieldSpecified; }
            set { this.aFieldSpecified = value; }
        }

        [XmlAttribute]
        public decimal b {
            get { return this.bField; }
            set { this.bField = value; }
        }

        [XmlIgnore]
        public bool bSpecified {
            get { return this.bFieldSpecified; }
            set { this.bFieldSpecified = value; }
        }

        [XmlAttribute]
        public decimal Density {
            get { return this.densityField; }
            set { this.densityField = value; }
        }

        [XmlIgnore]
        public bool DensitySpecified {
            get { return this.densityFieldSpecified; }
            set { this.densityFieldSpecified = value; }
        }

        [XmlAttribute]
        public string Channel {
            get { return this.channelField; }
            set { this.channelField = value; }
        }

        [XmlAttribute]
        public string Filter {
            get { return this.filterField; }
            set { this.filterField = value; }
        }

        [XmlAttribute]
        public string Band {
            get { return this.bandField; }
            set { this.bandField = value; }
        }

        [XmlAttribute]
        public string CalOrigin {
            get { return this.calOriginField; }
            set { this.calOriginField = value; }
        }

        [XmlAttribute]
        public string SpectrumStart {
            get { return this.spectrumStartField; }
            set { this.spectrumStartField = value; }
        }

        [XmlAttribute]
        public string SpectrumEnd {
            get { return this.spectrumEndField; }
            set { this.spectrumEndField = value; }
        }

        [XmlAttribute]
        public string Spectrum {
            get { return this.spectrumField; }
            set { this.spectrumField = value; }
        }

        [XmlAttribute]
        public decimal DotValue {
            get { return this.dotValueField; }
            set { this.dotValueField = value; }
        }

        [XmlIgnore]
        public bool DotValueSpecified {
            get { return this.dotValueFieldSpecified; }
            set { this.dotValueFieldSpecified = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportConditionsSubstrates {
        private EPQWebService_T2cQualityReportConditionsSubstratesSubstrate substrateField;

        [XmlElement(Order = 0)]
        public EPQWebService_T2cQualityReportConditionsSubstratesSubstrate Substrate {
            get { return this.substrateField; }
            set { this.substrateField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportConditionsSubstratesSubstrate {
        private string idField;
        private string nameField;
        private string referenceIdField;
        private string sideField;
        private decimal opacityField;
        private bool opacityFieldSpecified;

        [XmlAttribute]
        public string Id {
            get { return this.idField; }
            set { this.idField = value; }
        }

        [XmlAttribute]
        public string Name {
            get { return this.nameField; }
            set { this.nameField = value; }
        }

        [XmlAttribute]
        public string ReferenceId {
            get { return this.referenceIdField; }
            set { this.referenceIdField = value; }
        }

        [XmlAttribute]
        public string Side {
            get { return this.sideField; }
            set { this.sideField = value; }
        }

        [XmlAttribute]
        public decimal Opacity {
            get { return this.opacityField; }
            set { this.opacityField = value; }
        }

        [XmlIgnore]
        public bool OpacitySpecified {
            get { return this.opacityFieldSpecified; }
            set { this.opacityFieldSpecified = value; }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "4.0.30319.33440")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public class EPQWebService_T2cQualityReportConditionsColorbar {
        private EPQWebService_T2cQualityReportConditionsColorbarPatch patchField;
        private string nameField;

        [XmlElement(Order = 0)]
        public EPQWebService_T2cQualityReportConditionsColorbarPatch Patch {
            get { return this.patchField; }
            set { this.patchField = value; }
        }

        [XmlAttribute]
        public string Name {
            get { return this.nameField; }
            set { this.nameField = value; }
        }
    }
}
