/*
 * Declares an asynchronous import that reads a file stream against supplied price lists and
 * colorant sets and returns an ImportResult of CanPrice entries, with cancellation support.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Tuples.PriceCalculation;

namespace Selratia.Domain.Interfaces.Services;

public interface ICanPriceImportService
{
    Task<ImportResult<CanPrice>> ImportAsync(Stream fileStream,
                                             IList<PriceList> priceLists,
                                             IList<ColorantSet> colorantSets,
                                             CancellationToken cancellationToken);
}
