/*
 * Produces SortWeight values as an empty instance, a copy of any IReadOnlySortWeight, or a new
 * instance from a SORT_WEIGHT_MODE and seven doubles. The seven cover delta E, contrast, three
 * metamerism indices, cost and expert system.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISortWeightFactory : IEntityFactoryBase<SortWeight>
{
    SortWeight CreateEmpty();
    SortWeight Create(IReadOnlySortWeight sortWeight);

    SortWeight Create(SORT_WEIGHT_MODE mode, double deltaE, double contrast, double metamerismIndex1,
        double metamerismIndex2, double metamerismIndex3, double cost, double expertSystem);
}
