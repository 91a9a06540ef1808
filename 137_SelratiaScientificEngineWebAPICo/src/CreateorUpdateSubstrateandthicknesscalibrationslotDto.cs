/*
 * Input record naming a slot and the ids it links to.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record CreateOrUpdateSubstrateAndThicknessCalibrationSlotDto
{
    public required string Name { get; init; }
    public required Guid OpticalDataCalibrationSlotId { get; init; }
    public Guid? SubstrateId { get; init; }
    public Guid? ThicknessId { get; init; }
    /// <summary>
    /// A set, so repeated sample ids are kept once.
    /// </summary>
    public required HashSet<Guid> CalibrationSampleIds { get; init; }
}
