/*
 * Holds one opacity evaluation for XmlSerializer: the Type and IsApplicable strings and three
 * decimals, Average, High and Low, each paired with a Specified flag marked XmlIgnore. Decimals
 * default to 0, so the flag is what tells an absent value from a real zero.
 */
namespace Selratia.Services.Legacy.IcXml;

/// <summary>
/// Legacy opacity evaluation record from ImageControl QualityReport.
/// </summary>
public class QualityReportEvaluationOpacity
{
    private string typeField;
    private decimal averageField;
    private bool averageFieldSpecified;
    private decimal highField;
    private bool highFieldSpecified;
    private decimal lowField;
    private bool lowFieldSpecified;
    private string isApplicableField;

    public string Type
    {
        get => typeField;
        set => typeField = value;
    }

    public decimal Average
    {
        get => averageField;
        set => averageField = value;
    }

    /// <summary>
    /// By XmlSerializer convention this flag is set when Average is read from XML. When it is
    /// false, Average is left out of the written XML even if it holds a value, and the same applies
    /// to HighSpecified and LowSpecified.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool AverageSpecified
    {
        get => averageFieldSpecified;
        set => averageFieldSpecified = value;
    }

    public decimal High
    {
        get => highField;
        set => highField = value;
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool HighSpecified
    {
        get => highFieldSpecified;
        set => highFieldSpecified = value;
    }

    public decimal Low
    {
        get => lowField;
        set => lowField = value;
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool LowSpecified
    {
        get => lowFieldSpecified;
        set => lowFieldSpecified = value;
    }

    public string IsApplicable
    {
        get => isApplicableField;
        set => isApplicableField = value;
    }
}
