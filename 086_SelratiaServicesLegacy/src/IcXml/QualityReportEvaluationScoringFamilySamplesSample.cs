/*
 * Holds one sample score: the Id and PatchName strings plus a decimal Score. ScoreSpecified
 * records whether Score was present, since an absent Score and a Score of 0 both read as 0.
 */
namespace Selratia.Services.Legacy.IcXml;

/// <summary>
/// Legacy sample-score record from ImageControl QualityReport.
/// </summary>
public class QualityReportEvaluationScoringFamilySamplesSample
{
    private string idField;
    private string patchNameField;
    private decimal scoreField;
    private bool scoreFieldSpecified;

    public string Id
    {
        get => idField;
        set => idField = value;
    }

    public string PatchName
    {
        get => patchNameField;
        set => patchNameField = value;
    }

    public decimal Score
    {
        get => scoreField;
        set => scoreField = value;
    }

    /// <summary>
    /// This flag is kept out of the XML itself, and XmlSerializer only uses it to decide whether to
    /// write Score.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool ScoreSpecified
    {
        get => scoreFieldSpecified;
        set => scoreFieldSpecified = value;
    }
}
