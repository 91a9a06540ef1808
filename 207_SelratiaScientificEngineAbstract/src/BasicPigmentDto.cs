/*
 * Pairs a pigment's configuration with its optical data in one immutable record.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record BasicPigmentDto(PigmentConfigDto config, PigmentOpticalDataDto optical_data)
{
}
