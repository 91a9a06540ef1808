/*
 * Validates a MeasurementConditionsDto with FluentValidation rules registered in the constructor.
 * Each RuleFor is checked on its own, so one object can report several failures in a single pass.
 * First come presence checks. Then comes the rule that ties gloss correction to the geometry, and
 * last one aspecular-angle rule per geometry. The four geometry conditions test different enum
 * values, so at most one of them applies to an object. A geometry not named in them gets no angle
 * check.
 */
using Selratia.Compute.Abstractions.Enums;
using FluentValidation;
using System.Collections.Generic;

namespace Selratia.Compute.Abstractions.Common
{
    internal class MeasurementConditionsDtoValidator : AbstractValidator<MeasurementConditionsDto>
    {
        public MeasurementConditionsDtoValidator()
        {
            // NotNull can only fail on these properties if their types admit null. Each failing
            // property adds its own error.
            RuleFor(conditions => conditions.AspecularAngle).NotNull();
            RuleFor(conditions => conditions.SpectrumType).NotNull();
            RuleFor(conditions => conditions.MeasGeometryType).NotNull();
            RuleFor(conditions => conditions.MeasIlluminationType).NotNull();
            // Simulator measurements may omit the instrument model and serial number. All other
            // models must supply both.
            RuleFor(conditions => conditions.InstrumentModel).NotNull().When(conditions => conditions.InstrumentModel != SpectrometerModelEnum.Simulator);
            // Both conditions read InstrumentModel, not the serial number. If InstrumentModel is
            // null, null != Simulator is true, so both NotNull rules run and two failures result.
            // Only an explicit Simulator value skips both.
            RuleFor(conditions => conditions.InstrumentSerialNumber).NotNull().When(conditions => conditions.InstrumentModel != SpectrometerModelEnum.Simulator);

            // Gloss correction is accepted only on d/8° SCI data. SCE and the other geometries
            // already exclude the specular component.
            RuleFor(conditions => conditions.MeasGeometryType).Must(measGeometryType => measGeometryType == MeasGeometryTypeEnum.D8Sci).When(conditions => conditions.AppliedProcessing.ContainsKey(SpectrumProcessingTypeEnum.GlossCorrection))
                .WithMessage("Gloss Correction only possible with a d/8° SCI Spectrum");
            // Each geometry fixes its aspecular angle. d/8° SCI, d/8° SCE and transmittance
            // require Diffuse, and 45/0 requires A45.
            RuleFor(conditions => conditions.AspecularAngle).Must(aspecularAngle => aspecularAngle == AspecularAngleEnum.Diffuse).When(conditions => conditions.MeasGeometryType == MeasGeometryTypeEnum.D8Sci)
                .WithMessage("For a d/8° SCI Spectrum AspecularAngle has to be set to Diffuse (hint: don't set aspecular angle, it's automatically set by selecting MeasGeometryTypeEnum)");
            // Example: D8Sce with A45 fails this rule only, because the D8Sci, transmittance and
            // 45/0 conditions are false and those rules are skipped.
            RuleFor(conditions => conditions.AspecularAngle).Must(aspecularAngle => aspecularAngle == AspecularAngleEnum.Diffuse).When(conditions => conditions.MeasGeometryType == MeasGeometryTypeEnum.D8Sce)
                .WithMessage("For a d/8° SCE Spectrum AspecularAngle has to be set to Diffuse (hint: don't set aspecular angle, it's automatically set by selecting MeasGeometryTypeEnum)");
            // Transmittance follows the same Diffuse rule as both d/8° geometries.
            RuleFor(conditions => conditions.AspecularAngle).Must(aspecularAngle => aspecularAngle == AspecularAngleEnum.Diffuse).When(conditions => conditions.MeasGeometryType == MeasGeometryTypeEnum.Transmittance)
                .WithMessage("For a transmittance Spectrum AspecularAngle must be set to Diffuse (hint: don't set aspecular angle, it's automatically set by selecting MeasGeometryTypeEnum)");
            // 45/0 is the only geometry here that needs A45. Example: 45/0 with gloss correction
            // and Diffuse reports two errors, this one and the gloss-correction one. With A45 it
            // reports only the gloss error.
            RuleFor(conditions => conditions.AspecularAngle).Must(aspecularAngle => aspecularAngle == AspecularAngleEnum.A45).When(conditions => conditions.MeasGeometryType == MeasGeometryTypeEnum.FortyfiveZero)
                .WithMessage("For a45/0 spectrum AspecularAngle must be set to A45 (hint: don't set aspecular angle, it's automatically set by selecting MeasGeometryTypeEnum)");
        }
    }
}
