/*
 * Holds Omega and Tau spectra together with the calculation model, measurement conditions and an
 * optional concentration correction. The constructor assigns every property first and then runs
 * OpticalDataDtoValidator, so a constructed instance has passed the checks on Omega, Tau and
 * MeasurementConditions. Failed checks raise FluentValidation's ValidationException out of the
 * constructor.
 */
using Selratia.Compute.Abstractions.Enums;
using FluentValidation;
using Newtonsoft.Json;

namespace Selratia.Compute.Abstractions.Common
{
    internal class OpticalDataDtoValidator : AbstractValidator<OpticalDataDto>
    {
        public OpticalDataDtoValidator()
        {
            // Cascade stop keeps the length check from running once NotNull has failed, so a null
            // Omega reports a validation error instead of throwing on Length. Forty-three values
            // match 10 nm steps from 360 to 780 nm: (780 - 360) / 10 + 1.
            RuleFor(opticalData => opticalData.Omega).Cascade(CascadeMode.Stop).NotNull()
                      .Must(opticalData => opticalData.Length == 43)
                      .WithMessage("Omega must have exactly 43 values (360...780nm) format according ASTM E308");
            // Together with the next rule, this limits every Omega entry to the closed range 0.0
            // to 1.0.
            RuleForEach(opticalData => opticalData.Omega).GreaterThanOrEqualTo(0.0)
                      .WithMessage("Omega value must be positive.");
            RuleForEach(opticalData => opticalData.Omega).LessThanOrEqualTo(1.0)
                      .WithMessage("Omega value must be less or equal than 1.0");


            RuleFor(opticalData => opticalData.Tau).Cascade(CascadeMode.Stop).NotNull()
                        .Must(opticalData => opticalData.Length == 43)
                        .WithMessage("Tau must have exactly 43 values (360...780nm) format according ASTM E308");
            // Tau is only bounded below, so values above 1.0 pass.
            RuleForEach(opticalData => opticalData.Tau).GreaterThanOrEqualTo(0.0)
                      .WithMessage("Tau value must be positive.");

            RuleFor(opticalData => opticalData.MeasurementConditions).NotNull();
        }
    }

    public class OpticalDataDto
    {
        /// <summary>
        /// ConcentrationCorrection defaults to null and its constant to 0.0. Neither is validated,
        /// nor is CalculationModel.
        /// </summary>
        public OpticalDataDto(double[] omega, double[] tau, CalculationModelEnum calculationModel, MeasurementConditionsDto measurementConditions, double[] concentrationCorrection = null, double concentrationCorrectionConstant = 0.0)
        {
            Omega = omega;
            Tau = tau;
            CalculationModel = calculationModel;
            MeasurementConditions = measurementConditions;
            ConcentrationCorrection = concentrationCorrection;
            ConcentrationCorrectionConstant = concentrationCorrectionConstant;

            // A new validator is built on every construction and runs only after all properties
            // are set, because it reads them from this instance.
            OpticalDataDtoValidator validator = new();
            validator.ValidateAndThrow(this);
        }

        public double[] Omega { get; }
        public double[] Tau { get; }
        public CalculationModelEnum CalculationModel { get; }
        public MeasurementConditionsDto MeasurementConditions { get; }
        public double[] ConcentrationCorrection { get; }
        public double ConcentrationCorrectionConstant { get; }
    }
}
