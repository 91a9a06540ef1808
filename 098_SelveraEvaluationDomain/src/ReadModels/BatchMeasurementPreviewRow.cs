using Selvera.Evaluation.Domain.Models.BatchAggregate;

namespace Selvera.Evaluation.Domain.ReadModels;

/// <summary>
/// Read-model projection of a single measurement step executed within a
/// <see cref="Models.BatchAggregate.Batch"/>, together with its batch id and creation date.
/// </summary>
public sealed record BatchMeasurementPreviewRow(
    Guid BatchId,
    DateTime BatchCreationDate,
    BatchMeasurement Measurement);
