/*
 * Import options as a positional record.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Tuples;

public record QtxImportSettingsTuple(
    bool ImportCustomProperties,
    bool DryRun,
    bool ImportStandards,
    bool ImportSamples,
    bool ForceOverBlackSpectrumSimulation)
{
    /// <summary>
    /// These three explicit properties take their values from the positional parameters and give
    /// them the same get/init shape as the other two.
    /// </summary>
    public bool ImportStandards { get; init; } = ImportStandards;
    public bool ImportSamples { get; init; } = ImportSamples;
    public bool ForceOverBlackSpectrumSimulation { get; init; } = ForceOverBlackSpectrumSimulation;

}
