/*
 * Wraps the list of scoring families, which is created up front so that XmlSerializer can add to
 * it when reading.
 */
namespace Selratia.Services.Legacy.IcXml;

/// <summary>
/// Legacy scoring container from ImageControl QualityReport.
/// </summary>
public class QualityReportEvaluationScoring
{
    private System.Collections.Generic.List<QualityReportEvaluationScoringFamily> familiesField;

    public QualityReportEvaluationScoring()
    {
        familiesField = new System.Collections.Generic.List<QualityReportEvaluationScoringFamily>();
    }

    /// <summary>
    /// Written as a Families wrapper element with one Family child per entry, unlike Samples, which
    /// repeats its items without a wrapper.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItem("Family", IsNullable = false)]
    public System.Collections.Generic.List<QualityReportEvaluationScoringFamily> Families
    {
        get => familiesField;
        set => familiesField = value;
    }
}
