/*
 * Numbers every measurement across one target's batches in a single run, ordering batches by
 * creation date then Id and measurements by sequence number, and builds display labels from those
 * numbers.
 */
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Services;

public sealed record BatchMeasurementSequence(Batch Batch, BatchMeasurement Measurement, int Ordinal);

public static class BatchRowSequencer
{
    public static string BuildLabel(TargetColor target, int ordinal)
        => $"{target.ColorName} - Measurement {ordinal}";

    public static IReadOnlyList<BatchMeasurementSequence> Sequence(
        TargetColor target,
        IEnumerable<Batch> batches)
    {
        // Numbering runs on across batches rather than restarting, so two batches of two
        // measurements each yield 1 to 4.
        return
        [
            .. batches
                .Where(s => s.TargetId == target.Id)
                .OrderBy(s => s.CreationDate)
                .ThenBy(s => s.Id)
                .SelectMany(s => s.Measurements.OrderBy(m => m.SequenceNumber)
                    .Select(m => (Batch: s, Measurement: m)))
                .Select((pair, index) => new BatchMeasurementSequence(pair.Batch, pair.Measurement, index + 1))
        ];
    }
}
