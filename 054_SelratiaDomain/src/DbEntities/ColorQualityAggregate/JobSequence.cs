using System;
using System.ComponentModel.DataAnnotations;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

/// <summary>
/// Matching slot of a sample within a ColorQuality: its order, status and a short memo.
/// </summary>
public class JobSequence 
    : AbstractJobSequence
        , ICloneableDetailEntity
        , IDeletable
{
    private ColorQuality colorQuality;
    private int sequence;
    private Guid? colorQualityOid;
    private JobStatusTypeEnum? state;
    private string memo;

    /// <summary>
    /// Reverse navigation reference to the respective <see cref="ColorQuality"/>
    /// </summary>
    [InterAggregateProperty(PropertyAlias = "CoQu")]
    [DoNotSerializeToUi]
    public override ColorQuality ColorQuality
    {
        get => colorQuality;
        // Assigned directly without SetValue, so changing this reference is never tracked as a
        // change.
        set => colorQuality = value;
    }

    /// <summary>
    /// The sequence for matching this sample
    /// </summary>
    [ModelProperty(PropertyAlias = "Se")]
    public int Sequence
    {
        get => sequence;
        set => SetValuePersistent(ref sequence, value);
    }

    /// <summary>
    /// The <see cref="ColorQuality"/> <see cref="Guid"/>
    /// </summary>
    [ModelProperty(PropertyAlias = "CQOid")]
    public Guid? ColorQualityOid
    {
        get => colorQualityOid;
        set => SetValuePersistent(ref colorQualityOid, value);
    }

    /// <summary>
    /// Defines the state of the sample for matching.
    /// </summary>
    [ModelProperty(PropertyAlias = "St")]
    public JobStatusTypeEnum? State
    {
        get => state;
        set => SetValuePersistent(ref state, value);
    }

    /// <summary>
    /// Memo
    /// </summary>
    [ModelProperty(PropertyAlias = "Me")]
    [MaxLength(100)]
    public string Memo
    {
        get => memo;
        set => SetValuePersistent(ref memo, value);
    }

    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // Each call assigns a fresh sequential Guid, so a clone never shares an identity with its
        // source.
        CreateNewGuidsInternal(SequentialGuidCreator.NewGuid(), setTrackingStateAdded);
    }
}
