/*
 * Counts of orphaned states and stage results that a cleanup deleted.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record OdCalibrationCleanupReport
{
    public required int OrphanStatesDeleted { get; init; }
    public required int OrphanStageResultsDeleted { get; init; }
}
