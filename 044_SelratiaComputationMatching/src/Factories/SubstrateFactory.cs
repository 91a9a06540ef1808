/*
 * Builds the matching-domain substrate from a stored substrate: its measurement under the given
 * spectrum condition supplies the over-white and over-black remissions, measurement count and
 * gloss flag, while oid, technology and factor come from the stored row.
 */
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Computation.Matching.Factories;

[method: DInject]
public class SubstrateFactory(
    SpectrumMeasurementService spectrumMeasurementService)
{
    /// <summary>
    /// A missing SubstrateFactor becomes 0 through GetValueOrDefault; the bandpass state is read
    /// from the condition and converted through the Specify form into the compute form.
    /// </summary>
    public Selratia.Computation.Matching.Domain.Substrate Create(Selratia.Domain.DbEntities.SampleAggregate.Substrate substrate,
        SpectrumCondition spectrumCondition)
    {
        var substrateMeasurement = spectrumMeasurementService.GetMeasurement(substrate, spectrumCondition);

        return new Selratia.Computation.Matching.Domain.Substrate()
        {
            Oid = substrate.Oid,
            RemissionOverWhite = substrateMeasurement.RemissionOverWhite,
            RemissionOverBlack = substrateMeasurement.RemissionOverBlack,
            NumberOfMeasurements = substrateMeasurement.NumberOfMeasurements,
            HasGloss = substrateMeasurement.HasGloss,
            Technology = substrate.Technology,
            SubstrateFactor = substrate.SubstrateFactor.GetValueOrDefault(),
            BandpassCorrected = spectrumCondition.GetBandpassCorrectedState().ConvertToSpecify().ConvertToCompute(),
        };
    }
}
