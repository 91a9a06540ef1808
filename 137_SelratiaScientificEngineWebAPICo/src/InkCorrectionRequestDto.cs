/*
 * Immutable request for correcting an ink from a physical sample. Alongside the target colour and
 * substrate it requires the sample and a correction mode, and it carries no combinatorics
 * configuration or target amount.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record InkCorrectionRequestDto
{
    public required Guid JobOid { get; init; }
    public required Guid ColorantSetOid { get; init; }
    public required TargetColorDto TargetColor { get; init; }
    public required SubstrateReferenceDto Substrate { get; init; }
    public ViscosityDto? TargetViscosity { get; init; }
    public required PhysicalSampleDto PhysicalSample { get; init; }
    public IThickness? Thickness { get; init; }
    public required RelativeIngredientConstraintDto[] RelativeIngredientConstraints { get; init; }
    /// <summary>
    /// These two collections start empty unless set, so leaving them out does not make them null.
    /// </summary>
    public AbsoluteIngredientConstraintDto[] AbsoluteIngredientConstraints { get; init; } = [];
    public List<LeftoverDto> Leftovers { get; init; } = [];
    public required CorrectionModeDto CorrectionMode { get; init; }
}
