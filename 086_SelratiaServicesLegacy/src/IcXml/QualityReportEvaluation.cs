/*
 * Groups an opacity record and a scoring record for XmlSerializer. The constructor pre-creates
 * both, so they are non-null unless set to null, and an element that is absent from the XML leaves
 * the empty default object in place.
 */
namespace Selratia.Services.Legacy.IcXml;

/// <summary>
/// Legacy evaluation container from ImageControl QualityReport.
/// </summary>
public class QualityReportEvaluation
{
    private QualityReportEvaluationOpacity opacityField;
    private QualityReportEvaluationScoring scoringField;

    public QualityReportEvaluation()
    {
        scoringField = new QualityReportEvaluationScoring();
        opacityField = new QualityReportEvaluationOpacity();
    }

    public QualityReportEvaluationOpacity Opacity
    {
        get => opacityField;
        set => opacityField = value;
    }

    public QualityReportEvaluationScoring Scoring
    {
        get => scoringField;
        set => scoringField = value;
    }
}
