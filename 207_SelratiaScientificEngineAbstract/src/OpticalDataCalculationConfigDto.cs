/*
 * Groups the settings for an optical-data calculation: three integer indices named for binder,
 * white and black, and the prediction model. The record only stores them and checks neither their
 * range nor whether they are distinct.
 */
namespace Selratia.ScientificEngine.Abstractions {
    public record OpticalDataCalculationConfigDto {
        public OpticalDataCalculationConfigDto(
            int binder_index,
            int white_index,
            int black_index,
            PredictionModel model
        ) {
            this.binder_index = binder_index;
            this.white_index = white_index;
            this.black_index = black_index;
            this.model = model;
        }

        public int binder_index { get; init; }
        public int white_index { get; init; }
        public int black_index { get; init; }
        public PredictionModel model { get; init; }

        /// <summary>
        /// Yields the values in constructor order, so positional patterns and tuple assignments
        /// receive binder, white, black and then model.
        /// </summary>
        public void Deconstruct(
            out int binder_index,
            out int white_index,
            out int black_index,
            out PredictionModel model
        ) {
            binder_index = this.binder_index;
            white_index = this.white_index;
            black_index = this.black_index;
            model = this.model;
        }
    }
}
