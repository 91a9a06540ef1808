/*
 * Carries one measured substrate: how it was measured, gloss and metallic-mirror flags, a soak
 * percentage and two spectra, rw and rb. It exposes its measurement type and format through the
 * substrate interface. The format is taken from rw alone, so the length of rb is never consulted.
 */
namespace Selratia.ScientificEngine.Abstractions {
    public record MeasuredSubstrateDto : IMeasuredOrCalibratedSubstrate {

        public MeasuredSubstrateDto(
            MeasurementType measurement_type,
            bool has_gloss,
            bool is_metallic_mirror,
            double soak_percentage,
            double[] rw,
            double[] rb
        ) {
            this.measurement_type = measurement_type;
            this.has_gloss = has_gloss;
            this.is_metallic_mirror = is_metallic_mirror;
            this.soak_percentage = soak_percentage;
            this.rw = rw;
            this.rb = rb;
        }

        public MeasurementType measurement_type { get; init; }
        public bool has_gloss { get; init; }
        public bool is_metallic_mirror { get; init; }
        public double soak_percentage { get; init; }
        public double[] rw { get; init; }
        public double[] rb { get; init; }
        /// <summary>
        /// Computed on each read rather than stored, so it follows rw when a with-expression
        /// replaces the array; a null rw throws here.
        /// </summary>
        public int format { get { return rw.Length; } }

        public int GetFormat() {
            return format;
        }

        public MeasurementType GetMeasurementType() {
            return measurement_type;
        }

        /// <summary>
        /// Builds an empty placeholder of the given format: transmission type, both flags off, zero
        /// soak and two zero-filled arrays of spectrum_format elements. For example, Create(36)
        /// gives format 36, and a negative size throws.
        /// </summary>
        public static MeasuredSubstrateDto Create(int spectrum_format) {
            return new MeasuredSubstrateDto(
                MeasurementType.TRANSMISSION,
                false,
                false,
                0.0,
                new double[spectrum_format],
                new double[spectrum_format]);
        }

        public void Deconstruct(
            out MeasurementType measurement_type,
            out bool has_gloss,
            out bool is_metallic_mirror,
            out double soak_percentage,
            out double[] rw,
            out double[] rb
        ) {
            measurement_type = this.measurement_type;
            has_gloss = this.has_gloss;
            is_metallic_mirror = this.is_metallic_mirror;
            soak_percentage = this.soak_percentage;
            rw = this.rw;
            rb = this.rb;
        }
    }
}
