/*
 * Carries one pigment's input: a required config and used flag, plus optical data that may be
 * null.
 */
namespace Selratia.ScientificEngine.Abstractions
{
    public record OpticalDataPigmentInputDto
    {
        public required PigmentConfigDto config { get; init; } = default!;
        public PigmentOpticalDataDto? optical_data { get; init; } = default!;
        public required bool used { get; init; } = default!;
    }
}
