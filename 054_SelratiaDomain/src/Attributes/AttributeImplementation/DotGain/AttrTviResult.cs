/*
 * Computes the dot gain of a primary-colour tint patch with the densitometry calculator.
 * InitDependencies resolves and watches every input attribute from the shared context.
 * CalculateValue first screens out patches without a measurable value: substrate, non-primary, 0%,
 * 100% and undefined colour. It then gathers four spectra and the observer and calls the
 * calculator with the filter and relative mode from ParametersDotGain. Every result carries the
 * breakdown level and colour index alongside the value, with NaN where no value applies.
 */
using System;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using JetBrains.Annotations;

namespace Selratia.Domain.Attributes.AttributeImplementation.DotGain
{
    [UsedImplicitly]
    public class AttrTviResult : AttrWithParameters<TviResult, ParametersDotGain>,
        IJobMeasEvalAttr
    {
        private readonly IColibriLogger               logger;
        private readonly IDensitometryCalculator densitometryCalculator;
        private AttrSpectrum attrSpectrum;
        private AttrTargetSpectrum attrTargetSpectrum;
        private AttrSubstrateSpectrum attrSubstrateSpectrum;
        private AttrFulltoneContext attrFulltoneContext;
        private AttrTargetContext attrTargetContext;
        private AttrEvaluationCondition attrEvaluationCondition;
        private AttrFactsCondition attrFactsCondition;
        private AttrTargetBreakdownLevel attrTargetBreakdownLevel;
        private AttrTargetProcessColorIndex attrTargetProcessColorIndex;
        private AttrTargetPrintMeasurementClassificationType attrTargetPrintMeasurementClassificationType;
        private AttrIlluminantObserver attrIlluminantObserver;

        public AttrTviResult(IColibriLogger logger, IDensitometryCalculator densitometryCalculator)
        {
            this.logger = logger;
            this.densitometryCalculator = densitometryCalculator;
        }

        protected override void InitDependencies()
        {
            attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
            WatchDependencyChanges(attrSpectrum);

            attrTargetSpectrum = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
            WatchDependencyChanges(attrTargetSpectrum);

            attrSubstrateSpectrum = Context.GetOrCreateAttribute<AttrSubstrateSpectrum>();
            WatchDependencyChanges(attrSubstrateSpectrum);

            attrFulltoneContext = Context.GetOrCreateAttribute<AttrFulltoneContext>();
            WatchDependencyChanges(attrFulltoneContext);

            attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
            WatchDependencyChanges(attrTargetContext);

            attrEvaluationCondition = Context.GetOrCreateAttribute<AttrEvaluationCondition>();
            WatchDependencyChanges(attrEvaluationCondition);

            attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
            WatchDependencyChanges(attrFactsCondition);

            attrTargetBreakdownLevel = Context.GetOrCreateAttribute<AttrTargetBreakdownLevel>();
            WatchDependencyChanges(attrTargetBreakdownLevel);

            attrTargetProcessColorIndex = Context.GetOrCreateAttribute<AttrTargetProcessColorIndex>();
            WatchDependencyChanges(attrTargetProcessColorIndex);

            attrTargetPrintMeasurementClassificationType =
                Context.GetOrCreateAttribute<AttrTargetPrintMeasurementClassificationType>();
            WatchDependencyChanges(attrTargetPrintMeasurementClassificationType);

            attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
            WatchDependencyChanges(attrIlluminantObserver);
        }

        protected override TviResult CalculateValue()
        {
            // A substrate patch gets a result with level 0, an undefined colour index and a NaN
            // value.
            if (attrTargetPrintMeasurementClassificationType?.Value ==
                PrintMeasurementClassificationType.Substrate)
            {
                return ZeroResult(0, ProcessColorIndex.Undefined);
            }
            
            // Anything other than a primary patch gives the all-NaN result, including a null
            // classification or a missing attribute, because null is not equal to Primary.
            if (attrTargetPrintMeasurementClassificationType?.Value != PrintMeasurementClassificationType.Primary)
            {
                return NaNResult();
            }
            
            
            // These checks catch unresolved attributes; once an attribute is resolved, its value
            // is read directly.
            if (attrTargetProcessColorIndex == null)
            {
                logger.Debug("no attrTargetProcessColorIndex");
                return NaNResult();
            }

            var processColorIndex = attrTargetProcessColorIndex.Value;

            if (attrTargetBreakdownLevel == null)
            {
                logger.Debug("no attrTargetBreakdownLevel");
                return NaNResult();
            }

            var breakdownLevelPercent = attrTargetBreakdownLevel.Value;

            // The 0% and 100% levels and an undefined colour keep their level and index but get a
            // NaN value; for example, level 100 with cyan gives TviResult(100, cyan, NaN).
            if ((breakdownLevelPercent.Equal(0)) || (breakdownLevelPercent.Equal(100)) ||
                (processColorIndex == ProcessColorIndex.Undefined))
            {
                return ZeroResult(breakdownLevelPercent, processColorIndex);
            }

            // The settings are read under the id of ToneValueIncreaseResult.
            var parameterDotGain = GetParameter<ParametersDotGain>(AttributeType.ToneValueIncreaseResult.AttributeOid);

            // These are the measured spectrum, the full-tone patch spectrum of this job, the
            // target's full-tone spectral data and the substrate spectrum. Each null-propagating
            // chain yields null if any link in it is missing.
            SpectrumDto measuredSpectrum = attrSpectrum?.Value?.SpectrumDto;
            SpectrumDto fulltoneSpectrum = attrFulltoneContext?.Value?.GetOrCreateAttribute<AttrSpectrum>()?.Value?.SpectrumDto;
            var targetFulltoneSpectralData = attrTargetContext?.Value?.GetOrCreateAttribute<AttrFulltoneContext>()?.Value?.SpectralData;
            SpectrumDto substrateSpectrum = attrSubstrateSpectrum?.Value?.SpectrumDto;
            var observer = attrIlluminantObserver?.Value;

            // If any of the five inputs is null, the calculation is skipped and the result is
            // all-NaN.
            if (measuredSpectrum == null || fulltoneSpectrum == null || targetFulltoneSpectralData == null || substrateSpectrum == null ||
                observer == null)
            {
                logger.Debug("Not all necessary values for TVI available.");
                return NaNResult();
            }
            
            // An unknown filter id throws an exception instead of producing NaN.
            var filter = parameterDotGain.Method;
            DensitometryFilterStatusType filterType =
                DensitometryFilterStatusType.FromIdOrDefault(filter) ?? throw new Exception("Could not get filter for '" + filter + "'.");

            // The target full-tone data is converted into a SpectrumDto that reuses the
            // substrate's measurement conditions, and only Item1 of the calculator's returned
            // tuple is kept.
            var marginalDouble = densitometryCalculator.DotGain(substrateSpectrum,
                new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(targetFulltoneSpectralData), substrateSpectrum.MeasurementConditions),
                fulltoneSpectrum, measuredSpectrum, observer, breakdownLevelPercent, filterType.Type, parameterDotGain.RelativeMode).Item1;
            return new TviResult(breakdownLevelPercent, processColorIndex, marginalDouble);
        }

        /// <summary>
        /// Keeps the given level and colour index but sets the value to NaN.
        /// </summary>
        private static TviResult ZeroResult(double breakdownLevelPercent, ProcessColorIndex processColorIndex)
        {
            return new TviResult(breakdownLevelPercent, processColorIndex, double.NaN);
        }

        /// <summary>
        /// Marks a result with no usable data: NaN level, undefined colour index and NaN value.
        /// </summary>
        private static TviResult NaNResult()
        {
            return new TviResult(double.NaN, ProcessColorIndex.Undefined, double.NaN);
        }
    }
}
