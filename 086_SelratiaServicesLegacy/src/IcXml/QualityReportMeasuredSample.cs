/*
 * Carries one measured sample for XmlSerializer: seven identifying strings and ten decimal
 * measurements, each decimal paired with a Specified flag marked XmlIgnore. There are no
 * XmlElement attributes, so every other property is written as an element named exactly after it.
 * Code that builds a sample must set both a value and its flag, otherwise the value is dropped
 * when the sample is written.
 */
namespace Selratia.Services.Legacy.IcXml;

/// <summary>
/// Legacy per-sample measurement record from ImageControl QualityReport.
/// </summary>
public class QualityReportMeasuredSample
{
    private string idField;
    private string nameField;
    private string measurementConditionIdField;
    private string referenceIdField;
    /// <summary>
    /// Each decimal field sits next to its Specified flag. A decimal cannot be null, so the flag is
    /// the only record of whether the value came from the XML.
    /// </summary>
    private decimal lField;
    private bool lFieldSpecified;
    private decimal aField;
    private bool aFieldSpecified;
    private decimal bField;
    private bool bFieldSpecified;
    private decimal densityField;
    private bool densityFieldSpecified;
    private decimal tintField;
    private bool tintFieldSpecified;
    private string typeField;
    private decimal deltaEField;
    private bool deltaEFieldSpecified;
    private decimal dotValueField;
    private bool dotValueFieldSpecified;
    private decimal spectrumStartField;
    private bool spectrumStartFieldSpecified;
    private decimal spectrumEndField;
    private bool spectrumEndFieldSpecified;
    private string spectrumField;
    private string calOriginField;
    private decimal trappingField;
    private bool trappingFieldSpecified;

    /// <summary>
    /// String properties need no Specified flag: a null value is left out on write, and it stays
    /// null when its element is absent on read.
    /// </summary>
    public string Id
    {
        get => idField;
        set => idField = value;
    }

    public string Name
    {
        get => nameField;
        set => nameField = value;
    }

    public string MeasurementConditionId
    {
        get => measurementConditionIdField;
        set => measurementConditionIdField = value;
    }

    public string ReferenceId
    {
        get => referenceIdField;
        set => referenceIdField = value;
    }

    public decimal L
    {
        get => lField;
        set => lField = value;
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool LSpecified
    {
        get => lFieldSpecified;
        set => lFieldSpecified = value;
    }

    /// <summary>
    /// The lowercase name is also the XML element name, and matching is case-sensitive, so renaming
    /// a or b to C# casing would stop existing documents from filling them.
    /// </summary>
    public decimal a
    {
        get => aField;
        set => aField = value;
    }

    /// <summary>
    /// The flag's name must be the property name plus Specified, lowercase a included, or
    /// XmlSerializer will not pair the two.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool aSpecified
    {
        get => aFieldSpecified;
        set => aFieldSpecified = value;
    }

    public decimal b
    {
        get => bField;
        set => bField = value;
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool bSpecified
    {
        get => bFieldSpecified;
        set => bFieldSpecified = value;
    }

    /// <summary>
    /// Decimals are read and written in invariant XML number form, so 1.25 stays 1.25 whatever the
    /// machine culture.
    /// </summary>
    public decimal Density
    {
        get => densityField;
        set => densityField = value;
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool DensitySpecified
    {
        get => densityFieldSpecified;
        set => densityFieldSpecified = value;
    }

    public decimal Tint
    {
        get => tintField;
        set => tintField = value;
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool TintSpecified
    {
        get => tintFieldSpecified;
        set => tintFieldSpecified = value;
    }

    public string Type
    {
        get => typeField;
        set => typeField = value;
    }

    public decimal DeltaE
    {
        get => deltaEField;
        set => deltaEField = value;
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool DeltaESpecified
    {
        get => deltaEFieldSpecified;
        set => deltaEFieldSpecified = value;
    }

    public decimal DotValue
    {
        get => dotValueField;
        set => dotValueField = value;
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool DotValueSpecified
    {
        get => dotValueFieldSpecified;
        set => dotValueFieldSpecified = value;
    }

    public decimal SpectrumStart
    {
        get => spectrumStartField;
        set => spectrumStartField = value;
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool SpectrumStartSpecified
    {
        get => spectrumStartFieldSpecified;
        set => spectrumStartFieldSpecified = value;
    }

    public decimal SpectrumEnd
    {
        get => spectrumEndField;
        set => spectrumEndField = value;
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool SpectrumEndSpecified
    {
        get => spectrumEndFieldSpecified;
        set => spectrumEndFieldSpecified = value;
    }

    /// <summary>
    /// Spectrum is kept as text, and nothing here parses it or checks it against SpectrumStart and
    /// SpectrumEnd.
    /// </summary>
    public string Spectrum
    {
        get => spectrumField;
        set => spectrumField = value;
    }

    public string CalOrigin
    {
        get => calOriginField;
        set => calOriginField = value;
    }

    /// <summary>
    /// Trapping follows the same pairing rule: reading a document without Trapping leaves it at 0
    /// with TrappingSpecified false.
    /// </summary>
    public decimal Trapping
    {
        get => trappingField;
        set => trappingField = value;
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool TrappingSpecified
    {
        get => trappingFieldSpecified;
        set => trappingFieldSpecified = value;
    }
}
