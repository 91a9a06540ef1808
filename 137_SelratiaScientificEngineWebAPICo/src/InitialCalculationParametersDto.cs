/*
 * Groups the inputs for an initial calculation, with required members enforced at initialization
 * and the flow and resolved filter left optional.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record InitialCalculationParametersDto
{
    public CalibrationFlowDto? Flow { get; init; }
    public required SpectrumConditionFilterDto SpectrumConditionFilter { get; init; }
    public IdentifiedSpectrumConditionFilterDto? ResolvedSpectrumConditionFilter { get; init; }
    /// <summary>
    /// HashSet collapses duplicate ingredient and substrate region ids into one entry.
    /// </summary>
    public required HashSet<Guid> IngredientIds { get; init; }
    public required HashSet<Guid> SubstrateRegionIds { get; init; }
    public required ThicknessSelectionDto Thicknesses { get; init; }
    /// <summary>
    /// IncludeTags may stay null, whereas ExcludeTags must always be supplied, even if empty.
    /// </summary>
    public HashSet<TagDto>? IncludeTags { get; init; }
    public required HashSet<TagDto> ExcludeTags { get; init; }
}
