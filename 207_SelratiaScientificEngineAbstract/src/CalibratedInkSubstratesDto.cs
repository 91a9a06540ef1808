/*
 * Bundles a calibration used for color with an optional one used for contrast, plus a geometry,
 * and answers the substrate interface from them. The measurement type depends on whether the
 * contrast calibration is present, and the spectral format comes from the color calibration's
 * remission count.
 */
namespace Selratia.ScientificEngine.Abstractions {
    public record CalibratedInkSubstratesDto : IMeasuredOrCalibratedSubstrate {
        public CalibratedInkSubstratesDto(
            InkSubstrateCalibrationDto for_color,
            InkSubstrateCalibrationDto for_contrast,
            Geometry geometry
        ) {
            this.for_color = for_color;
            this.for_contrast = for_contrast;
            this.geometry = geometry;
        }

        public InkSubstrateCalibrationDto for_color { get; init; }
        public InkSubstrateCalibrationDto for_contrast { get; init; }
        public Geometry geometry { get; init; }

        public MeasurementType GetMeasurementType() {
            // A null contrast calibration means only over-white data exists; any non-null value,
            // even one with empty arrays, reports over white and black.
            if (for_contrast == null) {
                return MeasurementType.REMISSION_OVER_WHITE;
            } else {
                return MeasurementType.REMISSION_OVER_WHITE_AND_BLACK;
            }
        }

        public int GetFormat() {
            // Throws if for_color or its remissions is null; a color calibration with 31
            // remissions yields format 31.
            return for_color.remissions.Length;
        }

        public void Deconstruct(
            out InkSubstrateCalibrationDto for_color,
            out InkSubstrateCalibrationDto for_contrast,
            out Geometry geometry
        ) {
            for_color = this.for_color;
            for_contrast = this.for_contrast;
            geometry = this.geometry;
        }
    }
}
