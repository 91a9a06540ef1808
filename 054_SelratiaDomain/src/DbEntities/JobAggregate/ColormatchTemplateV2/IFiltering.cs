/*
 * Mutable, nullable filter bounds for the contrast range, delta E and two metamerism limits.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

public interface IFiltering
{
    double? ContrastLower { get; set; }
    double? ContrastUpper { get; set; }
    double? DeltaELimit { get; set; }
    double? Metamerism1Limit { get; set; }
    double? Metamerism2Limit { get; set; }
}
