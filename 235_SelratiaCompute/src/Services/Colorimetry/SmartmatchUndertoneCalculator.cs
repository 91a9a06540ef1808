/*
 * Finds the tone level at which a set of measured tone-level spectra best reproduces a sample.
 * Every spectrum is first copied with its outer bands zeroed, and the tone levels are ordered by
 * key. Taylor.Calculate is handed a callback that linearly interpolates a spectrum for a trial
 * level, converts it to CIE coordinates and scores it against the sample with the chosen
 * colour-difference formula. The sample's coordinates are computed once, before the fit, and
 * reused by every callback call. The level read back from it[0] and the value in b[0] form the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Numerics;

namespace Selratia.Compute.Services.Colorimetry
{
    /// <summary>
    /// Smartmatch Calculator
    /// Unterfarbtonberechnung
    /// </summary>
    public class SmartmatchUndertoneCalculator : ISmartmatchUndertoneCalculator
    {
        private ICieCoordinateCalculator cieCoordinateCalculator;
        private IDeltaECmcCalculator deltaECmcCalculator;
        private IDeltaE2000Calculator deltaE2000Calculator;
        private IDeltaE94Calculator deltaE94Calculator;
        private IDeltaECalculator deltaECalculator;

        public SmartmatchUndertoneCalculator(ICieCoordinateCalculator cieCoordinateCalculator, IDeltaECmcCalculator deltaECmcCalculator, IDeltaE2000Calculator deltaE2000Calculator, IDeltaE94Calculator deltaE94Calculator, IDeltaECalculator deltaECalculator)
        {
            this.cieCoordinateCalculator = cieCoordinateCalculator;
            this.deltaECmcCalculator = deltaECmcCalculator;
            this.deltaE2000Calculator = deltaE2000Calculator;
            this.deltaE94Calculator = deltaE94Calculator;
            this.deltaECalculator = deltaECalculator;
        }

        public SmartMatchUndertoneResultsDto Calculate(SpectrumDto sampleSpectrum, IReadOnlyDictionary<double, SpectrumDto> toneLevels, double[] kParameters, DeltaTypeEnum deltaType, IlluminantObserver illuminantObserver)
        {
            // Neither the sample nor the dictionary entries are modified; converted copies are
            // built instead.
            var convertedSample = ConvertSpectrumFormat(sampleSpectrum);
            var spectrumCollectionConverted = new Dictionary<double, SpectrumDto>();
            foreach (var spectrumDto in toneLevels)
            {
                spectrumCollectionConverted.Add(spectrumDto.Key, ConvertSpectrumFormat(spectrumDto.Value));
            }

            // GetSpectrum walks this dictionary in enumeration order and treats consecutive
            // entries as an ascending bracket, which is why the keys are sorted here.
            var spectrumCollectionConvertedOrdered = spectrumCollectionConverted.OrderBy(i=>i.Key).ToDictionary(i=>i.Key, v=> v.Value);
            var sampleLab = cieCoordinateCalculator.CalculateFromSpectrum(convertedSample,illuminantObserver);
            
            var b = new double[] { 0 };
            var iRange = new double[9];
            iRange[0] = 0.005;

            for (var i = 1; i < 9; i++)
            {
                iRange[i] = 0;
            }
            // The trial tone level starts at 50.0, in the units of the dictionary keys.
            var it = new double[] { 50.0 };
            double bestOf = 0;
            var license = 0.0;
            Taylor.Calculate(
                (double[] xx, double[] ff) => FitSmartmatch(xx, ff, sampleLab, spectrumCollectionConvertedOrdered,
                    deltaType, kParameters, illuminantObserver), it, iRange, b, ref bestOf, 20, 1, 8, ref license);

            var result = it[0];
            return new SmartMatchUndertoneResultsDto(b[0], result);
        }

        /// <summary>
        /// Linearly interpolates each band between the two tone levels that bracket targetLevel. It
        /// extrapolates from the first pair below the lowest key and from the last pair above the
        /// highest. For keys 0, 50 and 100 and target 70, the pair 50 and 100 is used; with bands
        /// 0.4 and 0.2 the slope is -0.004 and the result 0.32.
        /// </summary>
        private static SpectrumDto GetSpectrum(double targetLevel, IDictionary<double, SpectrumDto> spectrumCollection )
        {
            // At least two tone levels are needed to form a pair.
            if (spectrumCollection.Count<2)
            {
                throw new ApplicationException("Smartmatch undertone calculation called with insufficient parameters");
            }

            var res = new double[43];
            
            // enumerator2 is kept one entry ahead of enumerator1, so each loop pass sees a
            // neighbouring pair of keys.
            var enumerator1 = spectrumCollection.GetEnumerator();
            var enumerator2 = spectrumCollection.GetEnumerator();
            enumerator1.MoveNext();
            double keyLow;
            enumerator2.MoveNext();
            enumerator2.MoveNext();
            double keyHigh;
            
            while (true)
            {
                keyLow = enumerator1.Current.Key;
                keyHigh = enumerator2.Current.Key;

                // c11 holds when the target lies at or below both keys, which can first happen
                // only on the first pair and selects it for extrapolation; c22 holds when the
                // target lies in the half-open interval (low, high].
                var c11 = targetLevel <= enumerator1.Current.Key && targetLevel <= enumerator2.Current.Key;
                var c22 = targetLevel > enumerator1.Current.Key && targetLevel <= enumerator2.Current.Key;
                var c1Plus2 = c11 || c22;
                if (c1Plus2)
                {
                    break;
                }

                enumerator1.MoveNext();

                // When the ahead enumerator runs out, keyLow and keyHigh still hold the last pair
                // read at the top of the loop, so a target above the highest key extrapolates from
                // the top two levels.
                if (!enumerator2.MoveNext())
                {
                    break;
                }
             
            }

            var spectrumHigh = spectrumCollection[keyHigh];
            var spectrumLow = spectrumCollection[keyLow];
            
            for (var i = 0; i < 43; i++)
            {
                var a = spectrumHigh.SpectralData[i];
                var b = spectrumLow.SpectralData[i];
                var slope = (a - b) / (keyHigh - keyLow);
                var yint = b - slope * keyLow;
                var x = targetLevel;
                res[i] = slope * x + yint;
            }
            
            enumerator1.Dispose();
            enumerator2.Dispose();

            // Extrapolation can give negative reflectance, which is clamped to 0.
            for(var i = 0; i< res.Length; i++)
            {
                res[i] = Math.Max(res[i], 0);
            }

            // Only the interpolated SpectralData is set; the measurement conditions come from the
            // highest-key entry.
            return new SpectrumDto(res, spectrumCollection.Last().Value.MeasurementConditions);
        }

        /// <summary>
        /// x[0] is the trial tone level. The interpolated spectrum's coordinates are passed first
        /// and the sample's second; kParameters needs two entries for CMC and three for E94 or
        /// E2000.
        /// </summary>
        private void FitSmartmatch(double[] x, double[] f, CieCoordinatesDto sampleCoordinates, IDictionary<double, SpectrumDto> spectrumCollection, DeltaTypeEnum deltaType, double[] kParameters, IlluminantObserver illuminantObserver)
        {
            double m = x[0];
            var spec = GetSpectrum(m, spectrumCollection);
            var cielab = cieCoordinateCalculator.CalculateFromSpectrum(spec,illuminantObserver);
            double deltaE;
            switch (deltaType)
            {
                case DeltaTypeEnum.CMC:
                    deltaE = deltaECmcCalculator.Calculate(cielab, sampleCoordinates,kParameters[0],kParameters[1]).DeltaE;
                    break;

                case DeltaTypeEnum.E94:
                    deltaE = deltaE94Calculator.Calculate(cielab, sampleCoordinates, kParameters[0], kParameters[1], kParameters[2]).DeltaE94;
                    break;

                case DeltaTypeEnum.E2000:
                    deltaE = deltaE2000Calculator.Calculate(cielab, sampleCoordinates, kParameters[0], kParameters[1],kParameters[2]).DeltaE2000;
                    break;
                default:
                    deltaE = deltaECalculator.Calculate(cielab, sampleCoordinates).DeltaE;
                    break;
            }

            
            f[0] = deltaE;
        }

        /// <summary>
        /// Copies both spectral arrays with ToArray, so the input spectrum is left unchanged, and
        /// zeroes bands 0 to 2 and 35 to 42 in each copy; both arrays need at least 43 entries.
        /// </summary>
        private static SpectrumDto ConvertSpectrumFormat(SpectrumDto sampleSpectrum)
        {
            var spd = sampleSpectrum.SpectralData.ToArray();
            var spdraw = sampleSpectrum.SpectralDataRaw.ToArray();

            for (var i = 0; i < 3; i++)
            {
                spd[i] = 0;
                spdraw[i] = 0;
            }

            for (var i = 35; i < 43; i++)
            {
                spd[i] = 0;
                spdraw[i] = 0;
            }
            
            return new SpectrumDto(spd, spdraw, sampleSpectrum.MeasurementConditions);

        }
    }
}
