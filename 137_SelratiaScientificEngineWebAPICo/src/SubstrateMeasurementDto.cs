/*
 * Pairs one spectrum with its measurement conditions and a UV-setting flag; all three must be set
 * when the record is created.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record SubstrateMeasurementDto
{
    public required SpectralDataDto Spectrum { get; init; }

    public required SpectrumConditionDto SpectrumCondition { get; init; }

    public required bool ConsiderUvSetting { get; init; }

    /// <summary>
    /// Nullable, so a measurement may be sent without an id.
    /// </summary>
    public Guid? Id { get; init; }

    /// <summary>
    /// Optional; stays null when no filter is given.
    /// </summary>
    public IdentifiedSpectrumConditionFilterDto? Filter { get; init; }
}
