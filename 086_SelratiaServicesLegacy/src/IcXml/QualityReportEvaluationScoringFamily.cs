/*
 * Describes one scoring family: Id, Name, an optional Score, and a single Item that is either a
 * defects record or a samples record.
 */
namespace Selratia.Services.Legacy.IcXml;

/// <summary>
/// Legacy score-family record from ImageControl QualityReport.
/// </summary>
public class QualityReportEvaluationScoringFamily
{
    private object itemField;
    private string idField;
    private string nameField;
    private decimal scoreField;
    private bool scoreFieldSpecified;

    /// <summary>
    /// The two XmlElement attributes make Item a choice. The element name, Defects or Samples,
    /// picks the type when reading, and the runtime type picks the name when writing, so Item may
    /// only hold one of those two types or null.
    /// </summary>
    [System.Xml.Serialization.XmlElement("Defects", typeof(QualityReportEvaluationScoringFamilyDefects))]
    [System.Xml.Serialization.XmlElement("Samples", typeof(QualityReportEvaluationScoringFamilySamples))]
    public object Item
    {
        get => itemField;
        set => itemField = value;
    }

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

    public decimal Score
    {
        get => scoreField;
        set => scoreField = value;
    }

    /// <summary>
    /// When this is false, Score is left out of the written XML, because a Score of 0 could not
    /// otherwise be told apart from an absent one.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool ScoreSpecified
    {
        get => scoreFieldSpecified;
        set => scoreFieldSpecified = value;
    }
}
