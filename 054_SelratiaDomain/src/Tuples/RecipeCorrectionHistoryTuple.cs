/*
 * One row of recipe correction history: target, predicted and sample previews, the DeltaE2000 of
 * the sample and of the prediction, and the modification date. Every value except the Oid may be
 * null.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Tuples;

public class RecipeCorrectionHistoryTuple(
    int? id,
    string? targetPreview,
    string? predictedPreview,
    string? samplePreview,
    double? deltaE2000Sample,
    double? deltaE2000Predicted,
    DateTime? modificationDate,
    Guid oid)
    : INotifyPropertyChanged, IEntity<Guid>
{
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Unlike the tuples that generate a GUID themselves, this Oid comes from the caller and can be
    /// replaced later.
    /// </summary>
    public Guid          Oid      { get; set; } = oid;
    public int?          Id       { get; } = id;
    public string?       TargetPreview { get; } = targetPreview;
    public string?       PredictedPreview { get; }   =   predictedPreview;
    public string?       SamplePreview { get; } = samplePreview;
    public double?       DeltaE2000Sample { get; } = deltaE2000Sample;
    public double?       DeltaE2000Predicted { get; } = deltaE2000Predicted;
    public DateTime?     ModificationDate { get; } = modificationDate;
}
