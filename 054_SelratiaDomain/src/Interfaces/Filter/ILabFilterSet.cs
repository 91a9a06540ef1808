/*
 * Holds optional L, a and b coordinates plus a DeltaE tolerance for Lab-based filtering.
 */
namespace Selratia.Domain.Interfaces.Filter;

public interface ILabFilterSet
{
    double? L { get; set; }
    double? a { get; set; }
    double? b { get; set; }
    double? DeltaE { get; set; }
}
