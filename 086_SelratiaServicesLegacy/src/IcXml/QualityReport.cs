/*
 * Maps a quality report XML document onto a tree of mutable classes for System.Xml.Serialization:
 * QualityReport holds Context, Conditions, Measured and Evaluation parts, and each part nests
 * further classes down to single values. Constructors create the nested objects and empty lists up
 * front, so a new report can be filled in by walking its properties without null checks. Each
 * optional value-type member is paired with an XmlIgnore'd ...Specified flag, which XmlSerializer
 * reads to decide whether to write the value and sets when it reads one. List attributes decide
 * whether items sit inside a wrapper element or repeat directly under their parent.
 */
using System.Xml.Serialization;

namespace Selratia.Services.Legacy.IcXml;

/// <summary>
/// Root object of the tree. Comments, schemaLocation and Type are plain strings that stay null
/// until assigned, and XmlSerializer leaves null strings out of the output, so they appear only
/// once a caller sets them.
/// </summary>
public class QualityReport
{
    private string commentsField;
    private QualityReportContext contextField;
    private QualityReportConditions conditionsField;
    private QualityReportMeasured measuredField;
    private QualityReportEvaluation evaluationField;
    private string schemaLocationField;

    /// <summary>
    /// Written only when VersionSpecified is true. For example, setting Version = 1.2 while the
    /// flag stays false produces no Version in the output. Reading a document that carries Version
    /// sets the flag to true.
    /// </summary>
    private decimal versionField;

    private bool versionFieldSpecified;

    private string typeField;

    /// <summary>
    /// Creates the Evaluation, Measured, Conditions and Context parts, so
    /// report.Context.JobInformation.PrintedBy is usable right away, because the Context,
    /// Conditions and Measured constructors build their own children in turn. Comments,
    /// schemaLocation and Type are not set here.
    /// </summary>
    public QualityReport()
    {
        this.evaluationField = new QualityReportEvaluation();
        this.measuredField = new QualityReportMeasured();
        this.conditionsField = new QualityReportConditions();
        this.contextField = new QualityReportContext();
    }
    public string Comments
    {
        get => this.commentsField;
        set => this.commentsField = value;
    }
    public QualityReportContext Context
    {
        get => this.contextField;
        set => this.contextField = value;
    }
    public QualityReportConditions Conditions
    {
        get => this.conditionsField;
        set => this.conditionsField = value;
    }
    public QualityReportMeasured Measured
    {
        get => this.measuredField;
        set => this.measuredField = value;
    }
    public QualityReportEvaluation Evaluation
    {
        get => this.evaluationField;
        set => this.evaluationField = value;
    }
    public string schemaLocation
    {
        get => this.schemaLocationField;
        set => this.schemaLocationField = value;
    }
    public decimal Version
    {
        get => this.versionField;
        set => this.versionField = value;
    }
    /// <summary>
    /// XmlSerializer does not write this flag as XML. It only uses the flag to decide whether
    /// Version is present.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool VersionSpecified
    {
        get => this.versionFieldSpecified;
        set => this.versionFieldSpecified = value;
    }
    public string Type
    {
        get => this.typeField;
        set => this.typeField = value;
    }
}

/// <summary>
/// Groups job, production and measurement information with a list of free-form Custom entries. Its
/// constructor creates all three information objects and the empty list.
/// </summary>
public class QualityReportContext
{
    private QualityReportContextJobInformation jobInformationField;
    private QualityReportContextProductionInformation productionInformationField;
    private QualityReportContextMeasurementInformation measurementInformationField;
    private List<QualityReportContextEntry> customField;
    private string iCXMLTypeField;

    public QualityReportContext()
    {
        this.customField = new System.Collections.Generic.List<QualityReportContextEntry>();
        this.measurementInformationField = new QualityReportContextMeasurementInformation();
        this.productionInformationField = new QualityReportContextProductionInformation();
        this.jobInformationField = new QualityReportContextJobInformation();
        // XmlSerializer runs the parameterless constructor before it fills in members. So a
        // document without ICXMLType still yields "Global", while a document that carries
        // ICXMLType overwrites it.
        this.iCXMLTypeField = "Global";
    }
    public QualityReportContextJobInformation JobInformation
    {
        get => this.jobInformationField;
        set => this.jobInformationField = value;
    }
    public QualityReportContextProductionInformation ProductionInformation
    {
        get => this.productionInformationField;
        set => this.productionInformationField = value;
    }
    public QualityReportContextMeasurementInformation MeasurementInformation
    {
        get => this.measurementInformationField;
        set => this.measurementInformationField = value;
    }
    /// <summary>
    /// Written as a Custom wrapper element that holds one Entry element per list item. With
    /// IsNullable = false, a null item is not written as a nil Entry. An empty list still leaves
    /// the wrapper with no children.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("Entry", IsNullable = false)]
    public List<QualityReportContextEntry> Custom
    {
        get => this.customField;
        set => this.customField = value;
    }
    public string ICXMLType
    {
        get => this.iCXMLTypeField;
        set => this.iCXMLTypeField = value;
    }
}

/// <summary>
/// Records which party printed the job and for whom, plus two free-text descriptions. The
/// constructor creates both party objects, so their strings can be set directly.
/// </summary>
public class QualityReportContextJobInformation
{
    private QualityReportContextJobInformationPrintedBy printedByField;
    private QualityReportContextJobInformationPrintedFor printedForField;
    private string jobDescriptionField;

    private string itemDescriptionField;

    public QualityReportContextJobInformation()
    {
        this.printedForField = new QualityReportContextJobInformationPrintedFor();
        this.printedByField = new QualityReportContextJobInformationPrintedBy();
    }
    public QualityReportContextJobInformationPrintedBy PrintedBy
    {
        get => this.printedByField;
        set => this.printedByField = value;
    }
    public QualityReportContextJobInformationPrintedFor PrintedFor
    {
        get => this.printedForField;
        set => this.printedForField = value;
    }
    public string JobDescription
    {
        get => this.jobDescriptionField;
        set => this.jobDescriptionField = value;
    }
    public string ItemDescription
    {
        get => this.itemDescriptionField;
        set => this.itemDescriptionField = value;
    }
}

/// <summary>
/// Three independent optional strings. Any string left null is omitted when the object is
/// serialized.
/// </summary>
public class QualityReportContextJobInformationPrintedBy
{
    private string companyNameField;
    private string printerField;

    private string locationField;
    public string CompanyName
    {
        get => this.companyNameField;
        set => this.companyNameField = value;
    }
    public string Printer
    {
        get => this.printerField;
        set => this.printerField = value;
    }
    public string Location
    {
        get => this.locationField;
        set => this.locationField = value;
    }
}

public class QualityReportContextJobInformationPrintedFor
{
    private string companyNameField;

    private string brandField;
    public string CompanyName
    {
        get => this.companyNameField;
        set => this.companyNameField = value;
    }
    public string Brand
    {
        get => this.brandField;
        set => this.brandField = value;
    }
}

/// <summary>
/// Every member is a string, including counts such as RunLength, ItemsPerMeter and
/// TotalRollsOrSheets. Values pass through as text without numeric parsing or range checks, so
/// callers must convert them if they need numbers.
/// </summary>
public class QualityReportContextProductionInformation
{
    private string lotField;
    private string runLengthField;
    private string itemsPerMeterField;
    private string totalRollsOrSheetsField;

    private string printMethodField;
    public string Lot
    {
        get => this.lotField;
        set => this.lotField = value;
    }
    public string RunLength
    {
        get => this.runLengthField;
        set => this.runLengthField = value;
    }
    public string ItemsPerMeter
    {
        get => this.itemsPerMeterField;
        set => this.itemsPerMeterField = value;
    }
    public string TotalRollsOrSheets
    {
        get => this.totalRollsOrSheetsField;
        set => this.totalRollsOrSheetsField = value;
    }
    public string PrintMethod
    {
        get => this.printMethodField;
        set => this.printMethodField = value;
    }
}

public class QualityReportContextMeasurementInformation
{
    private List<QualityReportContextMeasurementInformationMeasurementDevice> measurementDeviceField;

    /// <summary>
    /// Has no Specified flag, so it is always serialized. An unset value is written as
    /// DateTime.MinValue, unlike MeasuredOn and ReceivedOn, which are omitted until their flags are
    /// set.
    /// </summary>
    private System.DateTime printedOnField;

    private System.DateTime measuredOnField;
    private bool measuredOnFieldSpecified;
    private System.DateTime receivedOnField;

    private bool receivedOnFieldSpecified;

    /// <summary>
    /// Sheet and Panel are written only when their flags are true, which keeps 0 apart from absent.
    /// With SheetSpecified true, Sheet = 0 writes 0. With the flag false, Sheet is not written at
    /// all.
    /// </summary>
    private int sheetField;

    private bool sheetFieldSpecified;
    private int panelField;

    private bool panelFieldSpecified;
    private string rollField;

    /// <summary>
    /// Only the device list is created here. The dates and numbers start at their type defaults,
    /// and Roll stays null.
    /// </summary>
    public QualityReportContextMeasurementInformation() => this.measurementDeviceField = new System.Collections.Generic.List<QualityReportContextMeasurementInformationMeasurementDevice>();
    
    /// <summary>
    /// XmlElement on a list drops the wrapper element. Each device becomes a repeated
    /// MeasurementDevice element directly under this element, and an empty list writes nothing.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("MeasurementDevice")]
    public List<QualityReportContextMeasurementInformationMeasurementDevice> MeasurementDevice
    {
        get => this.measurementDeviceField;
        set => this.measurementDeviceField = value;
    }

    public System.DateTime PrintedOn
    {
        get => this.printedOnField;
        set => this.printedOnField = value;
    }
    public System.DateTime MeasuredOn
    {
        get => this.measuredOnField;
        set => this.measuredOnField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MeasuredOnSpecified
    {
        get => this.measuredOnFieldSpecified;
        set => this.measuredOnFieldSpecified = value;
    }
    public System.DateTime ReceivedOn
    {
        get => this.receivedOnField;
        set => this.receivedOnField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ReceivedOnSpecified
    {
        get => this.receivedOnFieldSpecified;
        set => this.receivedOnFieldSpecified = value;
    }
    public int Sheet
    {
        get => this.sheetField;
        set => this.sheetField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SheetSpecified
    {
        get => this.sheetFieldSpecified;
        set => this.sheetFieldSpecified = value;
    }
    public int Panel
    {
        get => this.panelField;
        set => this.panelField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PanelSpecified
    {
        get => this.panelFieldSpecified;
        set => this.panelFieldSpecified = value;
    }
    public string Roll
    {
        get => this.rollField;
        set => this.rollField = value;
    }
}

public class QualityReportContextMeasurementInformationMeasurementDevice
{
    private string modelField;
    public string Model
    {
        get => this.modelField;
        set => this.modelField = value;
    }
}

/// <summary>
/// One Key/Type/Value item of the Custom list. Value is an int that is written only when
/// ValueSpecified is true, so an entry with just Key and Type serializes without a Value.
/// </summary>
public class QualityReportContextEntry
{
    private string keyField;
    private string typeField;
    private int valueField;
    private bool valueFieldSpecified;
    public string Key
    {
        get => this.keyField;
        set => this.keyField = value;
    }
    public string Type
    {
        get => this.typeField;
        set => this.typeField = value;
    }
    public int Value
    {
        get => this.valueField;
        set => this.valueField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ValueSpecified
    {
        get => this.valueFieldSpecified;
        set => this.valueFieldSpecified = value;
    }
}

/// <summary>
/// Holds the measurement setup: four lists and one colorbar, all created by the constructor. Items
/// carry string Id members and string ...Id members, not object references, and nothing in these
/// classes checks that an ...Id string matches an existing Id.
/// </summary>
public class QualityReportConditions
{
    private List<QualityReportConditionsMeasurementCondition> measurementConditionsField;
    private List<QualityReportConditionsTolerance> tolerancesField;
    private List<QualityReportConditionsReference> referencesField;
    private List<QualityReportConditionsSubstrate> substratesField;
    private QualityReportConditionsColorbar colorbarField;

    public QualityReportConditions()
    {
        this.colorbarField = new QualityReportConditionsColorbar();
        this.substratesField = new System.Collections.Generic.List<QualityReportConditionsSubstrate>();
        this.referencesField = new System.Collections.Generic.List<QualityReportConditionsReference>();
        this.tolerancesField = new System.Collections.Generic.List<QualityReportConditionsTolerance>();
        this.measurementConditionsField = new System.Collections.Generic.List<QualityReportConditionsMeasurementCondition>();
    }
    /// <summary>
    /// Each of the four lists is written as a wrapper element with one child element per item:
    /// MeasurementCondition, Tolerance, Reference or Substrate. Null items are left out.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("MeasurementCondition", IsNullable = false)]
    public List<QualityReportConditionsMeasurementCondition> MeasurementConditions
    {
        get => this.measurementConditionsField;
        set => this.measurementConditionsField = value;
    }
    [System.Xml.Serialization.XmlArrayItemAttribute("Tolerance", IsNullable = false)]
    public List<QualityReportConditionsTolerance> Tolerances
    {
        get => this.tolerancesField;
        set => this.tolerancesField = value;
    }
    [System.Xml.Serialization.XmlArrayItemAttribute("Reference", IsNullable = false)]
    public List<QualityReportConditionsReference> References
    {
        get => this.referencesField;
        set => this.referencesField = value;
    }
    [System.Xml.Serialization.XmlArrayItemAttribute("Substrate", IsNullable = false)]
    public List<QualityReportConditionsSubstrate> Substrates
    {
        get => this.substratesField;
        set => this.substratesField = value;
    }
    public QualityReportConditionsColorbar Colorbar
    {
        get => this.colorbarField;
        set => this.colorbarField = value;
    }
}

/// <summary>
/// Each of the three bool filters has its own Specified flag, so false-and-present differs from
/// absent. For example, UVFilter = false with UVFilterSpecified = true writes false, but if the
/// flag stays false the filter is omitted.
/// </summary>
public class QualityReportConditionsMeasurementCondition
{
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
    public string Id
    {
        get => this.idField;
        set => this.idField = value;
    }
    public string Illuminant
    {
        get => this.illuminantField;
        set => this.illuminantField = value;
    }
    public string Observer
    {
        get => this.observerField;
        set => this.observerField = value;
    }
    public string DensityType
    {
        get => this.densityTypeField;
        set => this.densityTypeField = value;
    }
    public bool SpectralPolFilter
    {
        get => this.spectralPolFilterField;
        set => this.spectralPolFilterField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SpectralPolFilterSpecified
    {
        get => this.spectralPolFilterFieldSpecified;
        set => this.spectralPolFilterFieldSpecified = value;
    }
    public bool DensityPolFilter
    {
        get => this.densityPolFilterField;
        set => this.densityPolFilterField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DensityPolFilterSpecified
    {
        get => this.densityPolFilterFieldSpecified;
        set => this.densityPolFilterFieldSpecified = value;
    }
    public bool UVFilter
    {
        get => this.uVFilterField;
        set => this.uVFilterField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool UVFilterSpecified
    {
        get => this.uVFilterFieldSpecified;
        set => this.uVFilterFieldSpecified = value;
    }
    public string Backing
    {
        get => this.backingField;
        set => this.backingField = value;
    }
}

/// <summary>
/// Wraps exactly one tolerance in Item, next to a string Id.
/// </summary>
public class QualityReportConditionsTolerance
{
    private object itemField;
    private string idField;
    /// <summary>
    /// The runtime type of Item picks the element name. A QualityReportConditionsToleranceDeltaE is
    /// written as DeltaE and a QualityReportConditionsToleranceDotgain as Dotgain. On reading, the
    /// element name picks which class is created, so code that uses Item must check its type.
    /// XmlSerializer rejects an object of any other type.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("DeltaE", typeof(QualityReportConditionsToleranceDeltaE))]
    [System.Xml.Serialization.XmlElementAttribute("Dotgain", typeof(QualityReportConditionsToleranceDotgain))]
    public object Item
    {
        get => this.itemField;
        set => this.itemField = value;
    }
    public string Id
    {
        get => this.idField;
        set => this.idField = value;
    }
}

/// <summary>
/// Has the same shape as the Dotgain class. Each needs its own type so that the Item choice can map
/// each element name to a class. Tolerance is written only when ToleranceSpecified is true.
/// </summary>
public class QualityReportConditionsToleranceDeltaE
{
    private string typeField;
    private decimal toleranceField;
    private bool toleranceFieldSpecified;
    public string Type
    {
        get => this.typeField;
        set => this.typeField = value;
    }
    public decimal Tolerance
    {
        get => this.toleranceField;
        set => this.toleranceField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ToleranceSpecified
    {
        get => this.toleranceFieldSpecified;
        set => this.toleranceFieldSpecified = value;
    }
}

public class QualityReportConditionsToleranceDotgain
{
    private string typeField;
    private decimal toleranceField;
    private bool toleranceFieldSpecified;
    public string Type
    {
        get => this.typeField;
        set => this.typeField = value;
    }
    public decimal Tolerance
    {
        get => this.toleranceField;
        set => this.toleranceField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ToleranceSpecified
    {
        get => this.toleranceFieldSpecified;
        set => this.toleranceFieldSpecified = value;
    }
}

/// <summary>
/// A flat record of values of different kinds. Every decimal member, and Channel, has its own
/// Specified flag, so only the values actually set reach the output. Tint has no flag and is always
/// written, as 0 when unset.
/// </summary>
public class QualityReportConditionsReference
{
    private string idField;
    private string nameField;
    private string measurementConditionIdField;
    private string toleranceIdField;
    private int tintField;
    private string typeField;
    /// <summary>
    /// L, a and b are flagged independently. Setting only L and LSpecified writes L alone, and a
    /// and b keep their 0 defaults without being written.
    /// </summary>
    private decimal lField;
    private bool lFieldSpecified;
    private decimal aField;

    private bool aFieldSpecified;
    private decimal bField;

    private bool bFieldSpecified;
    private decimal densityField;

    private bool densityFieldSpecified;
    private int channelField;

    private bool channelFieldSpecified;
    private string filterField;
    private string bandField;

    private decimal dotValueField;

    private bool dotValueFieldSpecified;
    /// <summary>
    /// SpectrumStart and SpectrumEnd are decimals with flags, while Spectrum is a single string.
    /// This class neither parses Spectrum nor checks it against the start and end values.
    /// </summary>
    private decimal spectrumStartField;

    private bool spectrumStartFieldSpecified;
    private decimal spectrumEndField;

    private bool spectrumEndFieldSpecified;
    private string spectrumField;

    private string calOriginField;
    public string Id
    {
        get => this.idField;
        set => this.idField = value;
    }
    public string Name
    {
        get => this.nameField;
        set => this.nameField = value;
    }
    public string MeasurementConditionId
    {
        get => this.measurementConditionIdField;
        set => this.measurementConditionIdField = value;
    }
    public string ToleranceId
    {
        get => this.toleranceIdField;
        set => this.toleranceIdField = value;
    }
    public int Tint
    {
        get => this.tintField;
        set => this.tintField = value;
    }
    public string Type
    {
        get => this.typeField;
        set => this.typeField = value;
    }
    public decimal L
    {
        get => this.lField;
        set => this.lField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LSpecified
    {
        get => this.lFieldSpecified;
        set => this.lFieldSpecified = value;
    }
    public decimal a
    {
        get => this.aField;
        set => this.aField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool aSpecified
    {
        get => this.aFieldSpecified;
        set => this.aFieldSpecified = value;
    }
    public decimal b
    {
        get => this.bField;
        set => this.bField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool bSpecified
    {
        get => this.bFieldSpecified;
        set => this.bFieldSpecified = value;
    }
    public decimal Density
    {
        get => this.densityField;
        set => this.densityField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DensitySpecified
    {
        get => this.densityFieldSpecified;
        set => this.densityFieldSpecified = value;
    }
    public int Channel
    {
        get => this.channelField;
        set => this.channelField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ChannelSpecified
    {
        get => this.channelFieldSpecified;
        set => this.channelFieldSpecified = value;
    }
    public string Filter
    {
        get => this.filterField;
        set => this.filterField = value;
    }
    public string Band
    {
        get => this.bandField;
        set => this.bandField = value;
    }
    public decimal DotValue
    {
        get => this.dotValueField;
        set => this.dotValueField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DotValueSpecified
    {
        get => this.dotValueFieldSpecified;
        set => this.dotValueFieldSpecified = value;
    }
    public decimal SpectrumStart
    {
        get => this.spectrumStartField;
        set => this.spectrumStartField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SpectrumStartSpecified
    {
        get => this.spectrumStartFieldSpecified;
        set => this.spectrumStartFieldSpecified = value;
    }
    public decimal SpectrumEnd
    {
        get => this.spectrumEndField;
        set => this.spectrumEndField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SpectrumEndSpecified
    {
        get => this.spectrumEndFieldSpecified;
        set => this.spectrumEndFieldSpecified = value;
    }
    public string Spectrum
    {
        get => this.spectrumField;
        set => this.spectrumField = value;
    }
    public string CalOrigin
    {
        get => this.calOriginField;
        set => this.calOriginField = value;
    }
}

/// <summary>
/// Names a substrate and its Side as strings. Opacity is written only when OpacitySpecified is
/// true, so an unset opacity is absent rather than 0.
/// </summary>
public class QualityReportConditionsSubstrate
{
    private string idField;
    private string nameField;
    private string referenceIdField;
    private string sideField;
    private decimal opacityField;
    private bool opacityFieldSpecified;
    public string Id
    {
        get => this.idField;
        set => this.idField = value;
    }
    public string Name
    {
        get => this.nameField;
        set => this.nameField = value;
    }
    public string ReferenceId
    {
        get => this.referenceIdField;
        set => this.referenceIdField = value;
    }
    public string Side
    {
        get => this.sideField;
        set => this.sideField = value;
    }
    public decimal Opacity
    {
        get => this.opacityField;
        set => this.opacityField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool OpacitySpecified
    {
        get => this.opacityFieldSpecified;
        set => this.opacityFieldSpecified = value;
    }
}

/// <summary>
/// Holds a single Patch, not a list, which the constructor creates. Name stays null until set.
/// </summary>
public class QualityReportConditionsColorbar
{
    private QualityReportConditionsColorbarPatch patchField;

    private string nameField;

    public QualityReportConditionsColorbar() => this.patchField = new QualityReportConditionsColorbarPatch();
    
    public QualityReportConditionsColorbarPatch Patch
    {
        get => this.patchField;
        set => this.patchField = value;
    }
    public string Name
    {
        get => this.nameField;
        set => this.nameField = value;
    }
}

/// <summary>
/// Index, Row, InkZone, PatchWidth and PatchHeight each carry a Specified flag. A patch can
/// therefore record its position without sizes, or the reverse. ReferenceId is a plain string that
/// is omitted when null.
/// </summary>
public class QualityReportConditionsColorbarPatch
{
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
    public int Index
    {
        get => this.indexField;
        set => this.indexField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IndexSpecified
    {
        get => this.indexFieldSpecified;
        set => this.indexFieldSpecified = value;
    }
    public int Row
    {
        get => this.rowField;
        set => this.rowField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool RowSpecified
    {
        get => this.rowFieldSpecified;
        set => this.rowFieldSpecified = value;
    }
    public int InkZone
    {
        get => this.inkZoneField;
        set => this.inkZoneField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool InkZoneSpecified
    {
        get => this.inkZoneFieldSpecified;
        set => this.inkZoneFieldSpecified = value;
    }
    public string ReferenceId
    {
        get => this.referenceIdField;
        set => this.referenceIdField = value;
    }
    public decimal PatchWidth
    {
        get => this.patchWidthField;
        set => this.patchWidthField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PatchWidthSpecified
    {
        get => this.patchWidthFieldSpecified;
        set => this.patchWidthFieldSpecified = value;
    }
    public decimal PatchHeight
    {
        get => this.patchHeightField;
        set => this.patchHeightField = value;
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PatchHeightSpecified
    {
        get => this.patchHeightFieldSpecified;
        set => this.patchHeightFieldSpecified = value;
    }
}

/// <summary>
/// Two lists, both empty at construction. Each is written as a wrapper element whose children are
/// named by the XmlArrayItem attributes. The Substrate property holds SubstrateSample items.
/// </summary>
public class QualityReportMeasured
{
    private List<QualityReportMeasuredSample> samplesField;
    private List<QualityReportMeasuredSubstrateSample> substrateField;

    public QualityReportMeasured()
    {
        this.substrateField = new System.Collections.Generic.List<QualityReportMeasuredSubstrateSample>();
        this.samplesField = new System.Collections.Generic.List<QualityReportMeasuredSample>();
    }
    [System.Xml.Serialization.XmlArrayItemAttribute("Sample", IsNullable = false)]
    public List<QualityReportMeasuredSample> Samples
    {
        get => this.samplesField;
        set => this.samplesField = value;
    }
    [System.Xml.Serialization.XmlArrayItemAttribute("SubstrateSample", IsNullable = false)]
    public List<QualityReportMeasuredSubstrateSample> Substrate
    {
        get => this.substrateField;
        set => this.substrateField = value;
    }
}
