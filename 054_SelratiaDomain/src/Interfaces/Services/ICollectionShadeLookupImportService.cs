/*
 * Declares an asynchronous import that reads a stream against colorant sets and one price list and
 * yields an ImportResult of Guid and CollectionShadeLookup pairs; it takes no cancellation token.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Tuples.PriceCalculation;

namespace Selratia.Domain.Interfaces.Services;

public interface ICollectionShadeLookupImportService
{
    Task<ImportResult<Tuple<Guid, CollectionShadeLookup>>> ImportAsync(
        Stream fileStream,
        IList<ColorantSet> colorantSets,
        PriceList priceList);
}
