/*
 * Gathers the inputs of one optical-data calculation: the config, the calibration samples, the
 * pigment configs, the measured substrates and the light. The lists are stored by reference, so
 * changes a caller makes to them after construction show through this record. Record equality
 * compares these list references, not their contents.
 */
using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions {
    public record OpticalDataCalculationInputDto {
        public OpticalDataCalculationInputDto(
            OpticalDataCalculationConfigDto config,
            List<CalibrationSampleDto> calibration_samples,
            List<PigmentConfigDto> components,
            List<MeasuredSubstrateDto> substrates,
            LightDto light
        ) {
            this.config = config;
            this.calibration_samples = calibration_samples;
            this.components = components;
            this.substrates = substrates;
            this.light = light;

        }
        public OpticalDataCalculationConfigDto config { get; init; }
        public List<CalibrationSampleDto> calibration_samples { get; init; }
        public List<PigmentConfigDto> components { get; init; }
        /// <summary>
        /// Typed to the measured kind only, so calibrated-ink and opaque-model substrates cannot be
        /// passed here.
        /// </summary>
        public List<MeasuredSubstrateDto> substrates { get; init; }
        public LightDto light { get; init; }

        public void Deconstruct(
            out OpticalDataCalculationConfigDto config,
            out List<CalibrationSampleDto> calibration_samples,
            out List<PigmentConfigDto> components,
            out List<MeasuredSubstrateDto> substrates,
            out LightDto light
        ) {
            config = this.config;
            calibration_samples = this.calibration_samples;
            components = this.components;
            substrates = this.substrates;
            light = this.light;
        }
    }
}
