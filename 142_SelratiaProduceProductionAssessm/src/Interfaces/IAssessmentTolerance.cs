namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

using System;
using System.Collections.Generic;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Represents a tolerance set for assessing a sample against a target.
/// </summary>
public interface IAssessmentTolerance
{
    /// <summary>
    /// Gets the OID of color attribute being assessed by this tolerance set.
    /// </summary>
    Guid ToleranceAttributeOid { get; }

    /// <summary>
    /// Gets the first illuminant/observer combination used for evaluation.
    /// </summary>
    IlluminantObserverEnum IlluminantObserver1 { get; }

    /// <summary>
    /// Gets the second illuminant/observer combination used for evaluation.
    /// </summary>
    IlluminantObserverEnum IlluminantObserver2 { get; }

    /// <summary>
    /// Gets the way the spectrum should be evaluated when assessed by this tolerance set.
    /// </summary>
    SpectrumEvaluationTypeEnum SpectrumEvaluation { get; }

    /// <summary>
    /// Gets the tolerance limits for this tolerance set.
    /// </summary>
    IReadOnlyCollection<IAssessmentToleranceLimit> Limits { get; }
}
