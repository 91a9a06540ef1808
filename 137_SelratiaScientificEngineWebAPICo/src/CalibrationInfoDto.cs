/*
 * Data records that describe one calibration slot: its Guid and name, its colorant set, the Guids
 * of its substrates, thicknesses and calibrated ingredients, the substrate-and-thickness pairs,
 * and a geometry.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// Pairs one substrate Guid with one thickness Guid; it is the element type of
/// CombinedSubstrateAndThicknesses.
/// </summary>
public record CombinedSubstrateAndThicknessDto
{
    public required Guid SubstrateOid { get; init; }
    public required Guid ThicknessOid { get; init; }
}

public record CalibrationInfoDto
{
    public required Guid SlotOid { get; init; }

    public required string SlotName { get; init; }

        public required Guid ColorantSetOid { get; init; }

        public required List<Guid> SubstrateOids { get; init; }

        public required List<Guid> OidsOfCalibratedIngredients { get; init; }

        public required List<Guid> ThicknessOids { get; init; }

        public required List<CombinedSubstrateAndThicknessDto> CombinedSubstrateAndThicknesses { get; init; }

        public required Geometry Geometry { get; init; }
    }
