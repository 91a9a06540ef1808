/*
 * Represents a job's target color: name, notes, external id, custom property values, one target
 * measurement and a list of per-illuminant tolerance limits. The full constructor starts with an
 * empty measurement and an empty tolerance list. The shorter constructor chains to it with a new
 * sequential id and UTC timestamps, then overwrites both with the supplied values.
 * UpdateCustomProperties swaps only the dictionary, while RestoreFromHistory overwrites every
 * mutable field in one call.
 */
using Selratia.Framework.SequentialGuids;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.Interfaces;

namespace Selvera.Evaluation.Domain.Models.JobAggregate;

public class TargetColor : DomainEntity<Guid>, IDomainEntityWithCustomProperties
{
    public Guid JobId { get; init; }
    public string ExternalColorId { get; private set; }
    public string ColorName { get; private set; }
    public string Notes { get; private set; }
    public TargetMeasurement Measurement { get; private set; }
    public List<ToleranceIlluminantLimit> Tolerances { get; private set; }

    public Dictionary<String, String> CustomProperties { get; set; }

    public CustomPropertyEntityTypeEnum EntityType => CustomPropertyEntityTypeEnum.EvaluationTarget;

    /// <summary>
    /// Used when the id and dates already exist; measurement and tolerances start as fresh empty
    /// objects, not null.
    /// </summary>
    public TargetColor(Guid id, Guid jobId, DateTime creationDate, DateTime modificationDate, string colorName, string notes,
        Dictionary<string, string> customProperties, string externalColorId)
        : base(id, creationDate, modificationDate)
    {
        JobId = jobId;
        ExternalColorId = externalColorId;
        ColorName = colorName;
        Notes = notes;
        CustomProperties = customProperties;
        Measurement = new TargetMeasurement();
        Tolerances = new List<ToleranceIlluminantLimit>();
    }

    /// <summary>
    /// A target with a fresh sequential id under the given job, holding the given measurement and
    /// tolerances; creationDate defaults to now.
    /// </summary>
    public TargetColor(Guid jobId, string colorName, string notes, TargetMeasurement measurement,
        List<ToleranceIlluminantLimit> tolerances, Dictionary<string, string> customProperties, string externalColorId,
        DateTime? creationDate = null)
        : this(SequentialGuidCreator.NewGuid(), jobId, creationDate ?? DateTime.UtcNow, DateTime.UtcNow, colorName, notes,
            customProperties, externalColorId)
    {
        // Runs after the chained constructor has finished, replacing its empty defaults with the
        // caller's measurement and tolerances.
        Measurement = measurement;
        Tolerances = tolerances;
    }

    public Guid GetOid() => Id;

    /// <summary>
    /// Replaces the dictionary of custom property values on this target during an update operation.
    /// </summary>
    public void UpdateCustomProperties(Dictionary<string, string> values)
    {
        // The caller's dictionary is stored by reference, so later edits the caller makes to it
        // also show up on this target.
        CustomProperties = values;
    }

    /// <summary>
    /// Replaces name, notes, custom properties, measurement, tolerances and external id together;
    /// Id, JobId and the base-class dates are left untouched.
    /// </summary>
    public void RestoreFromHistory(string colorName, string notes, Dictionary<string, string> customProperties, TargetMeasurement measurement, List<ToleranceIlluminantLimit> tolerances, string externalColorId)
    {
        ColorName = colorName;
        Notes = notes;
        CustomProperties = customProperties;
        Measurement = measurement;
        Tolerances = tolerances;
        ExternalColorId = externalColorId;
    }
}
