/*
 * Immutable request for an ink color match. The compiler rejects any object initializer that
 * leaves out a required member, so only viscosity, thickness and the two defaulted collections may
 * be omitted.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record InkColorMatchRequestDto
{
    public required Guid JobOid { get; init; }
    public required Guid ColorantSetOid { get; init; }
    public required TargetColorDto TargetColor { get; init; }
    public required SubstrateReferenceDto Substrate { get; init; }
    public required CombinatoricsConfigDto CombinatoricsConfig { get; init; }
    public required TargetAmountDto TargetAmount { get; init; }
    public ViscosityDto? TargetViscosity { get; init; }
    /// <summary>
    /// Typed as an interface, so any implementation of it can be assigned.
    /// </summary>
    public IThickness? Thickness { get; init; }
    public required RelativeIngredientConstraintDto[] RelativeIngredientConstraints { get; init; }
    /// <summary>
    /// Absolute constraints and leftovers default to empty collections when omitted, while relative
    /// constraints have no default and must be given.
    /// </summary>
    public AbsoluteIngredientConstraintDto[] AbsoluteIngredientConstraints { get; init; } = [];
    public List<LeftoverDto> Leftovers { get; init; } = [];
}
