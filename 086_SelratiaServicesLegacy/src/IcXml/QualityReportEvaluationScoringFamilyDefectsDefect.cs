/*
 * Holds a Context string and a Type string for one defect, with no validation. A null string is
 * left out when serialized.
 */
namespace Selratia.Services.Legacy.IcXml;

/// <summary>
/// Legacy defect record from ImageControl QualityReport.
/// </summary>
public class QualityReportEvaluationScoringFamilyDefectsDefect
{
    private string contextField;
    private string typeField;

    public string Context
    {
        get => contextField;
        set => contextField = value;
    }

    public string Type
    {
        get => typeField;
        set => typeField = value;
    }
}
