/*
 * Holds one substrate calibration: its remission spectrum, the ids of the calibrated inks it
 * refers to and their thicknesses. The constructor stores each array reference as given, without
 * copying it or checking its length.
 */
namespace Selratia.ScientificEngine.Abstractions {
    public record InkSubstrateCalibrationDto {
        public InkSubstrateCalibrationDto(
            double[] remissions,
            string[] inks_guid,
            double[] ink_thicknesses
        ) {
            this.remissions = remissions;
            this.inks_guid = inks_guid;
            this.ink_thicknesses = ink_thicknesses;
        }

        public string[] inks_guid { get; init; } // points to a set of calibrated inks
        public double[] remissions { get; init; } // remission o over white
        public double[] ink_thicknesses { get; init; }

    }
}
