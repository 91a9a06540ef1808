/*
 * Turns the first sample row of a substrate dataset into the engine's measured-substrate DTO. It
 * reads the measurement for the given spectrum condition through SpectrumMeasurementService,
 * copies its spectra and flags into a Substrate, and fills the technology and substrate factor
 * from the row before converting it with ToDto.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Measurement = Selratia.Computation.Matching.Domain.Measurement;
using Substrate = Selratia.Computation.Matching.Domain.Substrate;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.BusinessObject
{
    public static class SESubstrateWrapper
    {
        public static ColibriMeasuredSubstrateDto GetSubstrateDto(
            SampleBO sampleBo,
            SpectrumConditionsDS.SpectrumConditionsRow spectrumCondition)
        {
            // Only the first sample row is read; any further rows are ignored.
            SampleDS.SampleRow sampleRow = sampleBo.Sample[0];
            // Throws when the white and black spectra counts do not form a valid measurement.
            if (!SpectrumMeasurementService.TryGetMeasurement(sampleBo, sampleRow, spectrumCondition,
                    out Measurement measurement))
                throw new Exception("Sample with strange number of spectra found for sample '" +
                                    sampleRow.GetName() + "'!");
            var substrate = new Substrate
            {
                Oid = sampleRow.Sample_OID,
                RemissionOverWhite = measurement.RemissionOverWhite,
                RemissionOverBlack = measurement.RemissionOverBlack,
                NumberOfMeasurements = measurement.NumberOfMeasurements,
                HasGloss = measurement.HasGloss,
                Technology = sampleRow.IsTechnologyNull()
                    ? null
                    : (SAMPLE_TECHNOLOGY)sampleRow.Technology,
                SubstrateFactor = sampleRow.IsSubstrateFactorNull() ? 0.0 : sampleRow.SubstrateFactor,
                BandpassCorrected = measurement.BandpassCorrected
            };
            return substrate.ToDto();
        }
    }
}
