namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// Summary of a recompute pass over the substrate+thickness calibration slots.
/// </summary>
public record SubstrateAndThicknessRecomputeReport
{
    /// <summary>
    /// Number of slots that were inspected.
    /// </summary>
    public required int SlotsProcessed { get; init; }

    /// <summary>
    /// Number of slots that were recomputed.
    /// </summary>
    public required int SlotsRecomputed { get; init; }

    /// <summary>
    /// One entry per slot whose recompute pass failed.
    /// </summary>
    public required IReadOnlyList<SubstrateAndThicknessRecomputeFailure> Failures { get; init; }
}

/// <summary>
/// Per-slot failure entry returned by <see cref="SubstrateAndThicknessRecomputeReport"/>.
/// </summary>
public record SubstrateAndThicknessRecomputeFailure
{
    /// <summary>
    /// Unique identifier of the failing slot.
    /// </summary>
    public required Guid SlotId { get; init; }

    /// <summary>
    /// Short human-readable reason.
    /// </summary>
    public required string Reason { get; init; }
}
