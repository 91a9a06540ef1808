namespace Selratia.Produce.ProductionAssessment.Domain.Models;

/// <summary>
/// Represents a result of a sample assessment search.
/// </summary>
public class SampleAssessmentSearchResult
{
    /// <summary>
    /// Gets or sets the settings for the sample assessment cells.
    /// </summary>
    public IEnumerable<SampleAssessmentCellSettings> Settings { get; set; } = [];

    /// <summary>
    /// Gets or sets the items of the sample assessment search result.
    /// </summary>
    /// <remarks>
    /// Each item is represented as a dictionary with string keys and <see cref="SampleAssessmentSearchItem"/> values.
    /// </remarks>
    public IEnumerable<IReadOnlyDictionary<string, SampleAssessmentSearchItem>> Items { get; set; } = [];
}
