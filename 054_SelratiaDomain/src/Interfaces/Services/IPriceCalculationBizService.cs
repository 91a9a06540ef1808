/*
 * Builds PriceCalculationParameters from can data, a colorant set, an optional recipe folder and
 * an optional shade name, and reports its progress.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Services;

public interface IPriceCalculationBizService
{
    Task<Tuples.PriceCalculation.PriceCalculationParameters> CreatePriceCalculationParametersAsync(DOSAGE_UNIT_WITH_SHOTS canDataDosageUnitWithShots, Guid canData, Guid colorantSet, Guid? recipeFolderOid, string? shadeName, CancellationToken cancellationToken, IProgress<ProgressInformation> progress);
}
