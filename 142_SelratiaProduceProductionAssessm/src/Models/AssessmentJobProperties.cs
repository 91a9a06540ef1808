/*
 * Holds an immutable set of job settings behind IAssessmentJobProperties: correction options,
 * optional custom properties, tolerances and limit templates, a passed index, user id, sequence,
 * filter, measurement options and target id. All three constructors end in the full one, which is
 * the only place values are assigned and the only place anything is checked. The two copy
 * constructors take every value from an existing properties object and replace only one part.
 */
using System.Collections.Generic;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentJobProperties : IAssessmentJobProperties
{
    /// <summary>
    /// Copies everything except the sequence and target id, which come from the arguments. Because
    /// it chains to the full constructor, the copied UserId is validated again.
    /// </summary>
    public AssessmentJobProperties(IAssessmentJobProperties properties, int sequence, string targetId) : this(
        properties.CorrectionOptions,
        properties.CustomProperties,
        properties.Tolerances,
        properties.LimitTemplates,
        properties.PassedIndex,
        properties.UserId,
        sequence,
        properties.Filter,
        properties.OnlyOverWhiteMeasurement,
        properties.SampleThicknessInMm,
        properties.IlluminantObserver,
        targetId)
    {
    }

    /// <summary>
    /// Keeps the source's sequence and target id and swaps only the correction options.
    /// </summary>
    public AssessmentJobProperties(IAssessmentJobProperties properties,
        IAssessmentCorrectionOptions correctionOptions) : this(correctionOptions,
        properties.CustomProperties,
        properties.Tolerances,
        properties.LimitTemplates,
        properties.PassedIndex,
        properties.UserId,
        properties.Sequence,
        properties.Filter,
        properties.OnlyOverWhiteMeasurement,
        properties.SampleThicknessInMm,
        properties.IlluminantObserver,
        properties.TargetId)
    {
    }
    
    public AssessmentJobProperties(IAssessmentCorrectionOptions correctionOptions,
        IReadOnlyCollection<IAssessmentCustomProperty>? customProperties,
        IReadOnlyCollection<IAssessmentTolerance>? tolerances,
        IReadOnlyCollection<IAssessmentLimitTemplate>? limitTemplates,
        int passedIndex, string userId, int sequence, IAssessmentFactsCondition? filter,
        bool onlyOverWhiteMeasurement,
        double? sampleThicknessInMm,
        IlluminantObserverEnum illuminantObserver,
        string targetId)
    {
        // Throws before any property is set when userId is null, empty or whitespace. No other
        // argument is checked, so correctionOptions or targetId may arrive as null.
        ArgumentException.ThrowIfNullOrWhiteSpace(userId);
        CorrectionOptions = correctionOptions;
        CustomProperties = customProperties;
        Tolerances = tolerances;
        LimitTemplates = limitTemplates;
        PassedIndex = passedIndex;
        UserId = userId;
        Sequence = sequence;
        Filter = filter;
        OnlyOverWhiteMeasurement = onlyOverWhiteMeasurement;
        SampleThicknessInMm = sampleThicknessInMm;
        IlluminantObserver = illuminantObserver;
        TargetId = targetId;
    }

    public IAssessmentCorrectionOptions CorrectionOptions { get; }
    /// <summary>
    /// The three collections are nullable and stored by reference as passed. A caller that keeps a
    /// mutable collection behind the read-only interface can still change what this object exposes.
    /// </summary>
    public IReadOnlyCollection<IAssessmentCustomProperty>? CustomProperties { get; }
    public IReadOnlyCollection<IAssessmentTolerance>? Tolerances { get; }
    public IReadOnlyCollection<IAssessmentLimitTemplate>? LimitTemplates { get; }
    public int PassedIndex { get; }
    public string UserId { get; }
    public int Sequence { get; }
    public IAssessmentFactsCondition? Filter { get; }
    public bool OnlyOverWhiteMeasurement { get; }
    public double? SampleThicknessInMm { get; }
    public IlluminantObserverEnum IlluminantObserver { get; }
    public string TargetId { get; }
}
