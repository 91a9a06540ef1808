/*
 * Estimates how far a sample's colour can be shifted toward a standard by scaling its ink density.
 * Both the standard and the sample are turned into per-band densities against a substrate, or
 * against an ideal white of 1.0. A single scale factor is handed to Taylor.Calculate with a
 * callback that rebuilds the sample spectrum for a trial factor and scores it with the chosen
 * colour-difference formula. The factor read back is then turned into a percentage change and a
 * predicted spectrum.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Numerics;
using System;

namespace Selratia.Compute.Services.Colorimetry
{
    public class SmartMatchCalculator : ISmartmatchCalculator
    {
        /// <summary>
        /// Created in the constructor rather than injected, so every instance uses its own
        /// CieCoordinateCalculator.
        /// </summary>
        private readonly CieCoordinateCalculator cieCoordinateCalculator;
        private readonly IDeltaECalculator deltaECalculator;
        private readonly IDeltaE94Calculator deltaE94Calculator;
        private readonly IDeltaECmcCalculator deltaECmcCalculator;
        private readonly IDeltaE2000Calculator deltaE2000Calculator;

        public SmartMatchCalculator(IDeltaECalculator deltaECalculator, IDeltaE94Calculator deltaE94Calculator, IDeltaECmcCalculator deltaECmcCalculator, IDeltaE2000Calculator deltaE2000Calculator)
        {
            this.deltaECalculator = deltaECalculator;
            this.deltaE94Calculator = deltaE94Calculator;
            this.deltaECmcCalculator = deltaECmcCalculator;
            this.deltaE2000Calculator = deltaE2000Calculator;
            this.cieCoordinateCalculator = new CieCoordinateCalculator();
        }

        /// <summary>
        /// All spectra are expected to hold at least 43 bands. kParameters must hold two values for
        /// CMC and three for E94 or E2000, and is not read for other difference types.
        /// </summary>
        public SmartMatchResultsDto DoCalculation(SpectrumDto substrate, SpectrumDto standardSpectrum, SpectrumDto sampleSpectrum, bool absoluteWhite, double[] kParameters, DeltaTypeEnum deltaType, IlluminantObserver illuminantObserver)
        {
            double[] substrSpectrum = new double[43];
            // With absoluteWhite the substrate argument is never read, so it may be null;
            // otherwise the substrate's own array is used as is.
            if (absoluteWhite)
            {
                for (var i = 0; i < 43; i++)
                {
                    substrSpectrum[i] = 1.0;
                }
            }
            else
            {
                substrSpectrum = substrate.SpectralData;
            }

            var logDensity = new double[43];

            for(var i= 0; i< 43; i++)
            {
                // Density relative to the substrate: a substrate band of 1.0 over a standard band
                // of 0.1 gives 1.0, and a band equal to the substrate gives 0. Zero or negative
                // reflectance gives an infinite or NaN density.
                logDensity[i] = Math.Log10(substrSpectrum[i] / standardSpectrum.SpectralData[i]);
            }
            var smpDensity = new double[43];
            for (var i = 0; i < 43; i++)
            {
                smpDensity[i] = Math.Log10(substrSpectrum[i] / sampleSpectrum.SpectralData[i]);
            }
            // b, it and iRange are one-element or nine-element buffers for Taylor.Calculate; only
            // the first slot of iRange is non-zero, and it starts at 0.8 as the density scale
            // factor.
            var b = new double[] { 0 };
            var iRange = new double[9];
            iRange[0] = 0.005;

            for (var i = 1; i < 9; i++)
            {
                iRange[i] = 0;
            }
            var it = new double[] { 0.8 };
            double bestOf = 0;
            var license = 0.0;
            // Each callback call recomputes the standard's coordinates and the sample's
            // coordinates for the trial factor xx[0], using the sample's bandpass-correction flag,
            // and writes the difference into ff[0].
            Taylor.Calculate((double[] xx, double[] ff) => FitSmartmatch(ff, deltaType, this.cieCoordinateCalculator.CalculateFromSpectrum(standardSpectrum,illuminantObserver), this.cieCoordinateCalculator.CalculateFromArray(GetSpectrum(xx[0], smpDensity, substrSpectrum),illuminantObserver, sampleSpectrum.MeasurementConditions.BandpassCorrected), kParameters), it, iRange, b, ref bestOf, 20, 1, 8, ref license);
            
            // it[0] is read back as the chosen factor after the call.
            var remission = GetSpectrum(it[0], smpDensity, substrSpectrum);
            // Factor 1.0 gives 0, a factor of 0.8 gives -20 and 1.12 gives 12.
            var improve = 100.0 * (it[0] - 1.0);
            return new SmartMatchResultsDto(b[0], improve, remission, logDensity, smpDensity);
                
        }

        /// <summary>
        /// Inverts the density transform: band = substrate / 10^(density × factor). With factor 1
        /// it returns the measured sample exactly; with substrate 0.9 and sample 0.45 (density ≈
        /// 0.301), factor 2 gives 0.9 / 4 = 0.225.
        /// </summary>
        private static double[] GetSpectrum(double factor, double[] smpDensity, double[] substrSpectrum)
        {
            var res=new double[43];

            for (var i = 0; i < 43; i++)
            {
                res[i] = smpDensity[i] * factor;
                res[i] = 1.0 / (Math.Pow(10.0, res[i]) / substrSpectrum[i]);
            }
            return res;
        }

        /// <summary>
        /// Writes the colour difference between the trial sample coordinates and the standard into
        /// f[0], with the sample passed first; any delta type other than CMC, E94 or E2000 falls
        /// back to the plain difference without k parameters.
        /// </summary>
        private void FitSmartmatch(double[] f, DeltaTypeEnum deltaType,  CieCoordinatesDto standardCieCoordinates, CieCoordinatesDto sampleCoord, double[] kParameters)
        {
            double tempDeltaE;

            switch (deltaType)
            {
                case DeltaTypeEnum.CMC:
                    tempDeltaE = this.deltaECmcCalculator.Calculate(sampleCoord, standardCieCoordinates , kParameters[0],
                        kParameters[1]).DeltaE;
                    break;

                case DeltaTypeEnum.E94:
                    tempDeltaE = this.deltaE94Calculator.Calculate( sampleCoord, standardCieCoordinates ,
                        kParameters[0], kParameters[1], kParameters[2]).DeltaE94;
                    break;

                case DeltaTypeEnum.E2000:

                    tempDeltaE = this.deltaE2000Calculator.Calculate(sampleCoord, standardCieCoordinates ,
                        kParameters[0], kParameters[1], kParameters[2]).DeltaE2000;
                    break;
                default:
                    tempDeltaE = this.deltaECalculator.Calculate(sampleCoord, standardCieCoordinates ).DeltaE;
                    break;
            }

            double result = tempDeltaE;
            f[0] = result;
        }

    }
}
