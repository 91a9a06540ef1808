/*
 * Imports ingredient prices from a file stream against the given price lists and reports them in
 * an ImportResult.
 */
using Selratia.Domain.Tuples.PriceCalculation;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Domain.Interfaces.Services;

public interface IIngredientPriceImportService
{
    Task<ImportResult<IngredientPrice>> ImportAsync(Stream fileStream, IList<PriceList> priceLists);
}
