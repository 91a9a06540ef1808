/*
 * Holds the sample scores of a family in a list that is created up front.
 */
namespace Selratia.Services.Legacy.IcXml;

/// <summary>
/// Legacy samples container from ImageControl QualityReport.
/// </summary>
public class QualityReportEvaluationScoringFamilySamples
{
    private System.Collections.Generic.List<QualityReportEvaluationScoringFamilySamplesSample> sampleField;

    public QualityReportEvaluationScoringFamilySamples()
    {
        sampleField = new System.Collections.Generic.List<QualityReportEvaluationScoringFamilySamplesSample>();
    }

    /// <summary>
    /// Putting XmlElement on a list writes each entry as a repeated Sample element directly inside
    /// this object, with no wrapper element around them.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Sample")]
    public System.Collections.Generic.List<QualityReportEvaluationScoringFamilySamplesSample> Sample
    {
        get => sampleField;
        set => sampleField = value;
    }
}
