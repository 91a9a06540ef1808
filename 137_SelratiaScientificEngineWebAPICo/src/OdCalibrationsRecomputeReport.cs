/*
 * Summarizes a recompute run: its cleanup counts, the slots processed versus actually recomputed,
 * and each slot failure.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record OdCalibrationsRecomputeReport
{
    public required OdCalibrationCleanupReport Cleanup { get; init; }
    public required int SlotsProcessed { get; init; }
    public required int SlotsRecomputed { get; init; }
    public required IReadOnlyList<OdRecomputeFailure> Failures { get; init; }
}
