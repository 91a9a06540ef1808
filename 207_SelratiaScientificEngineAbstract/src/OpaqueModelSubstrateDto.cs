/*
 * Describes an opaque substrate by its geometry and a stored spectral format only, with no
 * spectra. Its measurement type is fixed at remission over white, whatever the other values are.
 */
namespace Selratia.ScientificEngine.Abstractions {
    public record OpaqueModelSubstrateDto : IMeasuredOrCalibratedSubstrate {
        public OpaqueModelSubstrateDto(
            Geometry geometry,
            int format
        ) {
            this.geometry = geometry;
            this.format = format;
        }

        public Geometry geometry { get; init; }
        public int format { get; init; }

        public MeasurementType GetMeasurementType() {
            return MeasurementType.REMISSION_OVER_WHITE;
        }

        public int GetFormat() {
            // Returns the stored value unchecked, so a zero or negative format passes through
            // unchanged.
            return format;
        }

        public void Deconstruct(
            out Geometry geometry,
            out int format
        ) {
            geometry = this.geometry;
            format = this.format;
        }
    }
}
