namespace Selratia.ImportExportTools.Abstractions.Dtos.Qtx;

/// <summary>
/// Represents a standard color.
/// </summary>
public record QtxStandardColorDto : QtxColorDto
{
    /// <summary>
    /// Gets or sets the collection of batches associated with this standard color.
    /// </summary>
    public List<QtxBatchColorDto> Batches { get; set; } = [];
}
