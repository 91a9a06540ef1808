/*
 * Declares a color inconstancy value for a library recipe, either loaded asynchronously or
 * computed from a spectrum, its bandpass correction state and lights; both forms may return null.
 */
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Biz;

public interface ILibraryRecipeColorInconstancyCalculator
{
    Task<double?> CalculateAsync(LibraryRecipeDto recipe, CancellationToken ct);

    double? Calculate(double[] spectrum, BandpassCorrectedState bandpassCorrectedState, IReadOnlyCollection<IReadOnlyLight> lights);
}
