/*
 * Imports price groups from a file stream against the given colorant sets, pairing each imported
 * PriceGroup with a Guid.
 */
using Selratia.Domain.Tuples.PriceCalculation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Domain.Interfaces.Services;

public interface IPriceGroupImportService
{
    Task<ImportResult<Tuple<Guid, PriceGroup>>> ImportAsync(Stream fileStream, IList<ColorantSet> colorantSets);
}
