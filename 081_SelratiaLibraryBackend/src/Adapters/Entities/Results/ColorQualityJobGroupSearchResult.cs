/*
 * Holds a list of colour-quality job rows keyed by one template oid and one brand item oid.
 */
using Selratia.Library.Backend.Abstractions.Dto;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class ColorQualityJobGroupSearchResult
{
    public Guid ColorQualityTemplateOid { get; set; }
    public Guid BrandItemOid { get; set; }
    /// <summary>
    /// Starts as an empty list, so it is not null unless reassigned.
    /// </summary>
    public IList<ColorQualityJobSearchResult> Jobs { get; set; } = new List<ColorQualityJobSearchResult>();
}
