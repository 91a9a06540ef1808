/*
 * Reads a sample row's spectra for one spectrum condition and combines them into a single
 * Measurement for the engine. It swaps the requested geometry for the best one the sample offers,
 * gathers the white- and black-backed spectra, checks that their counts fit together, and reduces
 * each set to one remission array with the condition's number of wavelengths.
 */
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Computation.Matching.Domain;
using Measurement = Selratia.Computation.Matching.Domain.Measurement;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Utils.Converters;

namespace Selratia.BusinessObject
{
    public class SpectrumMeasurementService
    {
        public static bool TryGetMeasurement(SampleBO sampleBo, SampleDS.SampleRow sampleRow,
            SpectrumConditionsDS.SpectrumConditionsRow specCondRow, out Measurement measurement)
        {
            int numWavelengths = BusinessLayerHelper.GetSpectrumFormat(specCondRow).ValuesCount;

            GeometryType geometryType = GeometryType.GetGeometryType(specCondRow.Geometry);
            // The geometry actually used can differ from the condition's, and it drives both
            // spectrum selection and integration.
            geometryType = sampleBo.GetBestAvailableGeometryType(geometryType);

            // Only the exact string "SPEX" counts as SPEX; a null specular value does not.
            bool isSpex = !specCondRow.IsSpecularNull() && specCondRow.Specular == "SPEX";

            IList<SampleDS.SpectrumRow> wSpectra = SampleBO.GetSpectra(sampleRow, geometryType, false, isSpex);
            IList<SampleDS.SpectrumRow> bSpectra = SampleBO.GetSpectra(sampleRow, geometryType, true, isSpex);
            // Fails with no white spectra, or with black spectra in a different number: 3 white
            // with 2 black fails, while 3 white with 0 black gives a single-backing measurement.
            if (wSpectra.Count < 1 || bSpectra.Count > 0 && bSpectra.Count != wSpectra.Count)
            {
                measurement = null;
                return false;
            }

            // Gloss, bandpass state and artificial origin are taken from the first white
            // spectrum's condition alone.
            var measurementT = new Measurement
            {
                NumberOfMeasurements = bSpectra.Count > 0 ? 2 : 1,
                HasGloss = SpectrumConverterDS.Gloss(geometryType, wSpectra[0].SpectrumConditionsRow.Specular,
                    wSpectra[0]),
                IsTransmission = geometryType.IsTransmission,
                RemissionOverWhite = GetRemissionSpectrum(wSpectra, geometryType, numWavelengths),
                RemissionOverBlack = bSpectra.Count > 0
                    ? GetRemissionSpectrum(bSpectra, geometryType, numWavelengths)
                    : new double[0],
                BandpassCorrected = wSpectra[0].SpectrumConditionsRow.GetBandpassCorrectedState().ConvertToSpecify()
                    .ConvertToCompute(),
                IsArtificial =
                    wSpectra[0].SpectrumConditionsRow.Origin == SpectrumOriginType.Artificial.OriginId
            };

            measurement = measurementT;
            return true;
        }

        private static double[] GetRemissionSpectrum(IList<SampleDS.SpectrumRow> spectra,
            GeometryType geometryType, int numWavelengths)
        {
            int numMeasurements = spectra.Count;

            // Each spectrum becomes one row of a measurements-by-wavelengths matrix.
            var values = new double[numMeasurements, (int)numWavelengths];
            for (int i = 0; i < numMeasurements; i++)
            {
                SampleDS.SpectrumRow spectrumRow = spectra[i];
                // Each spectrum is parsed from its text, converted to numWavelengths points and
                // clipped according to its measurement mode.
                double[] yValues = SpectrumHelper.SpectrumStringToArray(spectrumRow.YData);
                yValues = SpectrumHelper.ConvertSpectrumFormat(yValues, numWavelengths);
                for (int wavelengthIndex = 0; wavelengthIndex < yValues.Length; wavelengthIndex++)
                    values[i, wavelengthIndex] = SpectrumHelper.Clip(yValues[wavelengthIndex],
                        SpectrumType.FromString(spectrumRow.SpectrumConditionsRow.Mode));
            }

            // The matrix rows are combined into one spectrum according to the geometry type.
            return SpectrumHelper.IntegrateSpectra(values, geometryType);
        }
    }
}
