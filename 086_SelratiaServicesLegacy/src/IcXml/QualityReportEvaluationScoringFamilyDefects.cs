/*
 * Wraps a single Defect record, which is created in the constructor so that Defect is non-null
 * unless it is set to null.
 */
namespace Selratia.Services.Legacy.IcXml;

/// <summary>
/// Legacy defects container from ImageControl QualityReport.
/// </summary>
public class QualityReportEvaluationScoringFamilyDefects
{
    private QualityReportEvaluationScoringFamilyDefectsDefect defectField;

    public QualityReportEvaluationScoringFamilyDefects()
    {
        defectField = new QualityReportEvaluationScoringFamilyDefectsDefect();
    }

    public QualityReportEvaluationScoringFamilyDefectsDefect Defect
    {
        get => defectField;
        set => defectField = value;
    }
}
