/*
 * Provides the shared density calculation for the Status E, Status T, DIN and parameter-driven
 * density attributes, and each subclass supplies only the filter standard. The sample, target and
 * substrate spectra are read from the context. The CMYK filter region is picked from the target
 * (breakdown) patch, and the sample is then measured against the substrate in that region. DIN
 * goes to the dedicated DIN calculator, and every other standard goes to the general calculator
 * with the standard passed in. The result pairs the density with the region letter.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;
using System;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public abstract class AttrDensityBase : AttrWithParameters<DensityResult, ParameterDeltaDensity>, IJobMeasEvalAttr
    {
        private readonly IColibriLogger logger;
        private readonly IDensitometryCalculator densitometryCalculator;
        private readonly IDinDensitometryCalculator dinDensitometryCalculator;
        private AttrSpectrum attrSpectrum;
        private AttrTargetSpectrum attrTargetSpectrum;
        private AttrSubstrateSpectrum attrSubstrateSpectrum;

        /// <summary>
        /// Both calculators are always injected, and DensityFilterType decides on each calculation
        /// which one runs.
        /// </summary>
        protected AttrDensityBase(IColibriLogger logger, IDensitometryCalculator densitometryCalculator, IDinDensitometryCalculator dinDensitometryCalculator)
        {
            this.logger = logger;
            this.densitometryCalculator = densitometryCalculator;
            this.dinDensitometryCalculator = dinDensitometryCalculator;
        }

        protected override void InitDependencies()
        {
            attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
            WatchDependencyChanges(attrSpectrum);

            attrTargetSpectrum = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
            WatchDependencyChanges(attrTargetSpectrum);

            attrSubstrateSpectrum = Context.GetOrCreateAttribute<AttrSubstrateSpectrum>();
            WatchDependencyChanges(attrSubstrateSpectrum);
        }

        protected override DensityResult CalculateValue()
        {
            var breakdownPatch = attrTargetSpectrum.Value?.SpectrumDto;
            var substrateReference = attrSubstrateSpectrum.Value?.SpectrumDto;
            var sample = attrSpectrum.Value?.SpectrumDto;
            // All three spectra are required; if any one is missing, the result is a NaN density
            // with a blank region, and an error is logged under this attribute's Name.
            if (sample is null || breakdownPatch is null || substrateReference is null)
            {
                logger.ErrorFormat("AttributeDotGain: No spectral data for breakdownPatch in  {0}.", Name);
                return EmptyResult();
            }

            // The region comes from the target rather than the sample, so the sample is always
            // read through the filter of its target colour.
            var filter = densitometryCalculator.CmykRegion(breakdownPatch);
            var cmyk = GetCmyk(filter);
            // The DIN calculator takes no standard argument, while the general calculator receives
            // DensityFilterType, such as E or T.
            if(DensityFilterType == DensitometryFilterStandardEnum.DIN)
            {
                return new DensityResult(
                    dinDensitometryCalculator.Density(
                        substrateReference,
                        sample,
                        filter,
                        true
                    ), cmyk);
            }

            return new DensityResult(
                densitometryCalculator.Density(
                    substrateReference,
                    sample,
                    DensityFilterType,
                    filter,
                    true
                ), cmyk);
        }

        /// <summary>
        /// This property is read on every calculation, so a subclass may derive it from settings
        /// that change between runs.
        /// </summary>
        protected abstract DensitometryFilterStandardEnum DensityFilterType { get; }

        /// <summary>
        /// Maps the filter region to the letter stored in the result: None becomes a blank, and any
        /// other unlisted value throws, which aborts the calculation.
        /// </summary>
        private char GetCmyk(DensitometryFilterEnum region)
        {
            return region switch
            {
                DensitometryFilterEnum.None => ' ',
                DensitometryFilterEnum.C => 'C',
                DensitometryFilterEnum.M => 'M',
                DensitometryFilterEnum.Y => 'Y',
                DensitometryFilterEnum.K => 'K',
                _ => throw new ArgumentOutOfRangeException(nameof(region), region, "Unknown region")
            };
        }

        /// <summary>
        /// The empty result uses the same blank letter as a None region, so only the NaN density
        /// shows that spectra were missing.
        /// </summary>
        private static DensityResult EmptyResult()
        {
            return new DensityResult(double.NaN, ' ');
        }
    }
}
