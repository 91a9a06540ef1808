/*
 * Holds the per-request options used when computing attributes. These are two illuminant/observer
 * choices, which spectrum geometry to evaluate, a target colour depth, a Kubelka-Munk boundary
 * condition, a user wavelength, and standard and sample concentration and thickness. Every
 * property is init-only, so a settings object cannot change after construction, and the two
 * constructors differ in what they fill.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Abstractions.Dtos
{
    public class AttributeEvaluationSettingsDto
    {
        /// <summary>
        /// Sets every property except KL_CMC and KC_CMC, which stay null unless supplied through an
        /// object initializer.
        /// </summary>
        public AttributeEvaluationSettingsDto(IlluminantObserver illuminantObserver1,
                                              IlluminantObserver illuminantObserver2,
                                              SpectrumEvaluationKind evaluationKind,
                                              ColorDepthEnum targetColorDepthLevel,
                                              KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition,
                                              int userWavelength,
                                              double standardConcentration,
                                              double standardThickness,
                                              double sampleConcentration,
                                              double sampleThickness)

        {
            IlluminantObserver1 = illuminantObserver1;
            IlluminantObserver2 = illuminantObserver2;
            EvaluationKind = evaluationKind;
            TargetColorDepthLevel = targetColorDepthLevel;
            KubelkaMunkBoundaryCondition = kubelkaMunkBoundaryCondition;
            UserWavelength = userWavelength;
            StandardConcentration = standardConcentration;
            StandardThickness = standardThickness;
            SampleConcentration = sampleConcentration;
            SampleThickness = sampleThickness;
        }

        /// <summary>
        /// Leaves all other properties at their defaults (zero-valued enums, 0 and null), so only
        /// IlluminantObserver1 gets a non-default value and callers fill the rest with object
        /// initializers.
        /// </summary>
        public AttributeEvaluationSettingsDto()
        {
            IlluminantObserver1 = IlluminantObserver.D65Ten;
        }

        public IlluminantObserver IlluminantObserver1 { get; init; }

        public IlluminantObserver IlluminantObserver2 { get; init; }

        /// <summary>
        /// When MeasurementDto selects a spectrum by geometry, Default behaves like D8Sci, and only
        /// D8Sce selects spectra with D8Sce geometry.
        /// </summary>
        public SpectrumEvaluationKind EvaluationKind { get; init; }

        public ColorDepthEnum TargetColorDepthLevel { get; init; }

        public KubelkaMunkBoundaryCondition KubelkaMunkBoundaryCondition { get; init; }

        public int UserWavelength { get; init; }

        public double StandardConcentration { get; init; }

        public double StandardThickness { get; init; }

        public double SampleConcentration { get; init; }

        public double SampleThickness { get; init; }

        public double? KL_CMC { get; init; }

        public double? KC_CMC { get; init; }
    }
}
