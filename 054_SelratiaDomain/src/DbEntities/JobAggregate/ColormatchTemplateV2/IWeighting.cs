/*
 * Mutable, nullable weighting settings in which an optional sort weight mode sits beside four
 * weights for contrast, cost, delta E and metamerism.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

public interface IWeighting
{
    SORT_WEIGHT_MODE? SortWeightMode { get; set; }
    double? ContrastWeighting { get; set; }
    double? CostWeighting { get; set; }
    double? DeltaEWeighting { get; set; }
    double? MetamerismWeighting { get; set; }
}
