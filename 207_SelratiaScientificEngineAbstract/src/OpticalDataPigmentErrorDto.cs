/*
 * Reports a problem with one pigment, pairing its guid and name with an error message. All three
 * are plain strings stored as given, and null values are not rejected.
 */
namespace Selratia.ScientificEngine.Abstractions {
    public record OpticalDataPigmentErrorDto {
        public OpticalDataPigmentErrorDto(
            string guid,
            string name,
            string error_message
        ) {
            this.guid = guid;
            this.name = name;
            this.error_message = error_message;
        }

        public string guid { get; init; }
        public string name { get; init; }
        public string error_message { get; init; }

        public void Deconstruct(
            out string guid,
            out string name,
            out string error_message
        ) {
            guid = this.guid;
            name = this.name;
            error_message = this.error_message;
        }
    }
}
