/*
 * Computes a weighted set of delta figures between a job measurement and its target measurement,
 * shared by a car-parts and a paint-batches subclass that differ only in the weights chosen. Each
 * spectrum of both measurements passes through the spectrum calculator and is then converted to
 * LabCh under the current illuminant/observer, giving one LabCh per spectrum for sample and for
 * target. The two lists and three weights go to the delta calculator, and its result becomes the
 * attribute value. Missing inputs, or evaluation in the linked job-measurement context itself,
 * give an all-NaN default instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation.Info;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Attributes.AttributeImplementation._Spectrum;


namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Automotive
{
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public abstract class AttrDeltaAudi2000Result : AttributeCore<IDeltaAudi2000>, IJobMeasEvalAttr
    {
        private readonly IDeltaAudi2000Calculator deltaAudi2000Calculator;
        private readonly ICieCoordinateCalculator cieCoordinateCalculator;
        private readonly ColibriSpectrumDtoCalculator colibriSpectrumDtoCalculator;

        protected AttrDeltaAudi2000Result(IDeltaAudi2000Calculator deltaAudi2000Calculator, ICieCoordinateCalculator cieCoordinateCalculator, ColibriSpectrumDtoCalculator colibriSpectrumDtoCalculator)
        {
            this.deltaAudi2000Calculator = deltaAudi2000Calculator;
            this.cieCoordinateCalculator = cieCoordinateCalculator;
            this.colibriSpectrumDtoCalculator = colibriSpectrumDtoCalculator;
        }


        #region Dependencies

        /// <summary>
        /// All six context attributes are read in CalculateValue, and each one is also watched in
        /// InitDependencies.
        /// </summary>
        private AttrJobMeas attrJobMeas;
        private AttrTargetJobMeas attrTargetJobMeas;
        private AttrIlluminantObserver attrIlluminantObserver;
        private AttrTargetSpectrum attrTargetSpectrum;
        private AttrSeSampleKind attrSeSampleKind;
        private AttrSpecularType attrSpecularType;

        protected override void InitDependencies()
        {
            attrJobMeas = Context.GetOrCreateAttribute<AttrJobMeas>();
            attrTargetJobMeas = Context.GetOrCreateAttribute<AttrTargetJobMeas>();
            attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
            attrTargetSpectrum = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
            attrSeSampleKind = Context.GetOrCreateAttribute<AttrSeSampleKind>();
            attrSpecularType = Context.GetOrCreateAttribute<AttrSpecularType>();

            WatchDependencyChanges(attrJobMeas);
            WatchDependencyChanges(attrTargetJobMeas);
            WatchDependencyChanges(attrIlluminantObserver);
            WatchDependencyChanges(attrTargetSpectrum);
            WatchDependencyChanges(attrSeSampleKind);
            WatchDependencyChanges(attrSpecularType);
        }
        #endregion

        /// <summary>
        /// Shared calculation for both subclasses, where carParts only selects the weights in
        /// GetParams. Missing data returns the default without throwing, but a spectrum that cannot
        /// be converted throws from LabChValuesFromJobMeasurment.
        /// </summary>
        protected IDeltaAudi2000 CalculateValue(bool carParts)
        {
            // When this attribute sits in the linked job-measurement evaluation context itself, no
            // measurement pair is evaluated and the all-NaN default is returned.
            if (Context ==
                    Context.GetLinkedContext<JobMeasEvalAttributeContext>()) return CalculateDefaultValue();

            JobMeasurement? measurement = attrJobMeas?.Value;
            JobMeasurement? targetMeasurement = attrTargetJobMeas?.Value;
            IlluminantObserver? illuminantObserver = attrIlluminantObserver?.Value;
            // Measurement, target and illuminant/observer are all required. A null in any of them,
            // like a null data payload just below, ends in the default value.
            if (measurement == null || targetMeasurement == null || illuminantObserver == null) return CalculateDefaultValue();
            AbstractJobMeasurementData? measurementData = measurement.GetDataAs<AbstractJobMeasurementData>();
            if (measurementData == null) return CalculateDefaultValue();
            AbstractJobMeasurementData? targetMeasurementData = targetMeasurement.GetDataAs<AbstractJobMeasurementData>();
            if (targetMeasurementData == null) return CalculateDefaultValue();

            // The context must supply evaluation, facts, thickness/concentration and target
            // information. These are fetched through GetTypedContextWithCheck and passed on to
            // each spectrum conversion.
            IEvaluationCondition evaluationCondition = this.GetTypedContextWithCheck<IHasEvaluationCondition>().EvaluationCondition;
            IFactsCondition factsCondition = this.GetTypedContextWithCheck<IHasFactsCondition>().FactsCondition;
            var hasThicknessAndConcentration = this.GetTypedContextWithCheck<IHasThicknessAndConcentration>();
            var hasTargetContext = this.GetTypedContextWithCheck<IHasTargetContext>();

            ColibriSpectrumDto? targetSpectrum = attrTargetSpectrum?.Value;
            SeSampleKind? seSampleKind = attrSeSampleKind?.Value;
            // A missing specular type falls back to SpecularType.Wildcard rather than aborting.
            SpecularType specularType = attrSpecularType?.Value ?? SpecularType.Wildcard;
            IList<LabChDto> labChValuesSample = LabChValuesFromJobMeasurment(measurementData, illuminantObserver, evaluationCondition, specularType,
                    factsCondition, hasThicknessAndConcentration, hasTargetContext, targetSpectrum, seSampleKind);
            // The target list is built with a null target context and a null target spectrum, so
            // only the sample conversion is referred to the target; both sides share all other
            // inputs.
            IList<LabChDto> labChValuesTarget = LabChValuesFromJobMeasurment(targetMeasurementData, illuminantObserver, evaluationCondition, specularType,
                    factsCondition, hasThicknessAndConcentration, null, null, seSampleKind);

            // Example: for car parts the weights are kL 2.0, kC 1.8 and kH 1.2; for paint batches
            // all three are 1.0.
            GetParams(carParts, out double kL, out double kC, out double kH);

            return deltaAudi2000Calculator.CalculateDeltaAudi2000(labChValuesSample, labChValuesTarget, kL, kC, kH);
        }

        private void GetParams(bool carParts, out double kL, out double kC, out double kH)
        {
            if (carParts)
            {
                kL = 2.0;
                kC = 1.8;
                kH = 1.2;
            }
            else
            {
                kL = 1.0;
                kC = 1.0;
                kH = 1.0;
            }
        }

        /// <summary>
        /// Builds one LabCh per spectrum, in the order GetReadOnlySpectra yields them. A
        /// measurement with no spectra gives an empty list.
        /// </summary>
        private IList<LabChDto> LabChValuesFromJobMeasurment(AbstractJobMeasurementData measurement,
            IlluminantObserver illuminantObserver, IEvaluationCondition evaluationCondition, SpecularType specularType,
            IFactsCondition factsCondition, IHasThicknessAndConcentration hasThicknessAndConcentration,
            IHasTargetContext? hasTargetContext, ColibriSpectrumDto? targetSpectrum,
            SeSampleKind? seSampleKind)
        {
            List<LabChDto> result = new List<LabChDto>();
            foreach (var measSpectrum in measurement.GetReadOnlySpectra())
            {
                ColibriSpectrumDto? colibriDto = colibriSpectrumDtoCalculator.CalculateValue(
                    evaluationCondition, specularType,
                    factsCondition, measSpectrum, hasThicknessAndConcentration, hasTargetContext,
                    targetSpectrum, seSampleKind);
                if (colibriDto == null)
                {
                    // A spectrum that cannot be converted aborts the whole list with an exception,
                    // so no partial list reaches the delta calculator.
                    throw new Exception("Cannot calculate");
                }
                else
                {
                    LabChDto labChDto =
                        cieCoordinateCalculator.LabChFromSpectrum(colibriDto.SpectrumDto, illuminantObserver);

                    result.Add(labChDto);
                }
            }
            return result;
        }

        /// <summary>
        /// The default result holds two NaN figures and six NaN per-angle deltas. The angle
        /// attributes therefore read NaN for any index from 0 to 5, and through their bounds check
        /// beyond that.
        /// </summary>
        internal static DeltaAudi2000Dto CalculateDefaultValue() => new(double.NaN, double.NaN, new[] { double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN });
    }

}
