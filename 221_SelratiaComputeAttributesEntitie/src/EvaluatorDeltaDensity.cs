/*
 * Computes density differences between sample and target for the ISO T and ISO E filter standards.
 * EvaluatorDeltaDensityBase carries the shared steps: it selects one densitometry filter from the
 * target and the settings, computes the sample and target densities against the same whitebase
 * with that filter, and reports sample minus target. Each concrete subclass supplies only its
 * filter standard and attribute type, and SelectFilter and CalculateDensity come from
 * EvaluatorDensityBase.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using System;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// The ISO T variant passes the T filter standard and tags results as DeltaDensityIsoT.
/// </summary>
public class EvaluatorDeltaDensityIsoT : EvaluatorDeltaDensityBase
{
    public EvaluatorDeltaDensityIsoT(IDensitometryCalculator densitometryCalculator) : base(densitometryCalculator) { }
    protected override DensitometryFilterStandardEnum FilterStandard => DensitometryFilterStandardEnum.T;
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaDensityIsoT;
}

/// <summary>
/// The ISO E variant differs from the T variant only in the filter standard and the attribute type.
/// </summary>
public class EvaluatorDeltaDensityIsoE : EvaluatorDeltaDensityBase
{
    public EvaluatorDeltaDensityIsoE(IDensitometryCalculator densitometryCalculator) : base(densitometryCalculator) { }
    protected override DensitometryFilterStandardEnum FilterStandard => DensitometryFilterStandardEnum.E;
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaDensityIsoE;
}

public abstract class EvaluatorDeltaDensityBase : EvaluatorDensityBase, IEvaluator
{
    /// <summary>
    /// Each concrete subclass supplies the tag attached to the reported difference.
    /// </summary>
    protected abstract AttributeTypeCore AttributeTypeCore { get; }

    protected EvaluatorDeltaDensityBase(IDensitometryCalculator densitometryCalculator) : base(densitometryCalculator) { }

    public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto? targetMeasurement, MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
    {
        ArgumentNullException.ThrowIfNull(targetMeasurement, nameof(targetMeasurement));

        // The filter is chosen once, from the target, and reused for both densities, so sample and
        // target are measured through the same filter.
        var densitometryFilter = SelectFilter(targetMeasurement, evaluationSettings);

        // Both densities use the same whitebase measurement, so the subtraction compares like with
        // like.
        var sampleDensity = CalculateDensity(sampleMeasurement, whitebaseMeasurement, densitometryFilter, evaluationSettings);
        var targetDensity = CalculateDensity(targetMeasurement, whitebaseMeasurement, densitometryFilter, evaluationSettings);

        // A sample density of 1.45 and a target density of 1.50 give -0.05, and a negative value
        // means the sample is lower.
        var difference = sampleDensity - targetDensity;

        return CreateDouble(difference, AttributeTypeCore, limitTolerance);
    }
}
