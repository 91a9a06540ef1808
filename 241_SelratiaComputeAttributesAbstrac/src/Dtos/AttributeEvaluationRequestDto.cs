/*
 * Describes one attribute to compute: its type, the evaluation settings, optional target and
 * whitebase measurements and an optional limit tolerance. The constructor is private, so instances
 * come only from the three static factories. The factories differ only in how many measurements
 * they fill, and any measurement a factory does not take is left null. A collection of these
 * requests goes to IAttributeCalculator.Evaluate together with the sample measurement.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Abstractions.Dtos
{
    public class AttributeEvaluationRequestDto
    {
        /// <summary>
        /// Private, so a request can only be built through the factories below, which decide which
        /// measurement slots stay null.
        /// </summary>
        private AttributeEvaluationRequestDto(AttributeTypeCore attributeTypeCore,
                                              AttributeEvaluationSettingsDto attributeEvaluationSettings,
                                              MeasurementDto? targetMeasurement,
                                              MeasurementDto? whitebaseMeasurement,
                                              LimitToleranceDto? limitTolerance)
        {
            AttributeTypeCore = attributeTypeCore;
            AttributeEvaluationSettings = attributeEvaluationSettings;
            TargetMeasurement = targetMeasurement;
            WhitebaseMeasurement = whitebaseMeasurement;
            LimitTolerance = limitTolerance;
        }

        public AttributeTypeCore AttributeTypeCore { get; }

        /// <summary>
        /// Null when built by CreateSimple and set by the two other factories, so consumers must
        /// check it before use.
        /// </summary>
        public MeasurementDto? TargetMeasurement { get; }

        /// <summary>
        /// Set only by CreateSimpleWithTargetAndWhitebase, so no request has a whitebase without
        /// also having a target.
        /// </summary>
        public MeasurementDto? WhitebaseMeasurement { get; }

        /// <summary>
        /// Nullable in every factory, so consumers must handle a request that has no tolerance at
        /// all.
        /// </summary>
        public LimitToleranceDto? LimitTolerance { get; }

        public AttributeEvaluationSettingsDto AttributeEvaluationSettings { get; }

        /// <summary>
        /// Passes null for both the target and the whitebase measurement.
        /// </summary>
        public static AttributeEvaluationRequestDto CreateSimple(AttributeTypeCore attributeTypeCore,
                                                                 AttributeEvaluationSettingsDto attributeEvaluationSettings,
                                                                 LimitToleranceDto? limitTolerance)
        {
            return new AttributeEvaluationRequestDto(attributeTypeCore, attributeEvaluationSettings, null, null, limitTolerance);
        }

        /// <summary>
        /// Fills the target and leaves the whitebase null.
        /// </summary>
        public static AttributeEvaluationRequestDto CreateSimpleWithTarget(AttributeTypeCore attributeTypeCore,
                                                                           AttributeEvaluationSettingsDto attributeEvaluationSettings,
                                                                           MeasurementDto targetMeasurement,
                                                                           LimitToleranceDto? limitTolerance)
        {
            return new AttributeEvaluationRequestDto(attributeTypeCore, attributeEvaluationSettings, targetMeasurement, null, limitTolerance);
        }

        public static AttributeEvaluationRequestDto CreateSimpleWithTargetAndWhitebase(AttributeTypeCore attributeTypeCore,
                                                                                       AttributeEvaluationSettingsDto attributeEvaluationSettings,
                                                                                       MeasurementDto targetMeasurement,
                                                                                       MeasurementDto whitebaseMeasurement,
                                                                                       LimitToleranceDto? limitTolerance)
        {
            return new AttributeEvaluationRequestDto(attributeTypeCore, attributeEvaluationSettings, targetMeasurement, whitebaseMeasurement, limitTolerance);
        }
    }
}
