/*
 * Read-only substrate description for calculations. It covers an optional engine Guid, a name,
 * illuminant and observer, and the spectrum layout as a first value and a step. It also gives the
 * geometry, five colour coordinates named L, A, B, C and H, the spectrum array, and the filter
 * type as both an enum and a string id.
 */
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

public interface IReadOnlyInkCalibratedSubstrateParameters
{
    Guid? GetScientificEngineSubstrateOid();
    string GetName();
    StdIlluminantEnum GetIlluminant();
    StdObserverEnum GetObserver();
    int GetSpectrumFormatFirstValue();
    int GetSpectrumFormatStep();
    SpecularGeometryTypeEnum GetSpectralGeometryType();
    double GetL();
    double GetA();
    double GetB();
    double GetC();
    double GetH();
    double[] GetSpectrum();
    FilterType GetFilterType();
    string GetFilterTypeId();
}
