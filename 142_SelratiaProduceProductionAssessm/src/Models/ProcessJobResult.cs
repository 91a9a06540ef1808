/*
 * Carries the outcome of a processing job back to its caller: the job itself, warning messages,
 * recipe ingredients, attribute grid columns and rows, permission flags and confirmation flags.
 * The assessment type is either set explicitly or falls back to the one in the job's identifier.
 * Strings and lists start empty instead of null, so a freshly built result can be read or appended
 * to without null checks until a setter replaces them.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System;
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

/// <summary>
/// Result attributes of a <see cref="IProcessJob"/>
/// </summary>
public class ProcessJobResult
{
    /// <summary>
    /// Explicit override for AssessmentType; null means the type is taken from the job instead.
    /// </summary>
    private AssessmentTypeEnum? _assessmentType;

    /// <summary>
    /// Both shorter constructors chain to the two-argument one, leaving the job, the override or
    /// both null.
    /// </summary>
    public ProcessJobResult() : this(null, null)
    {
    }

    public ProcessJobResult(IAssessmentJobBase assessmentJob) : this(assessmentJob, null)
    {
    }

    public string WarningMessage { get; set; } = string.Empty;
    public string SEWarningMessage { get; set; } = string.Empty;
    public string OpeningLink { get; set; } = string.Empty;
    public List<RecipeIngredientJob> RecipeIngredients { get; set; } = [];
    public List<ProductionAssessmentColumnAttributeFactsCondition> AttributeFactsConditionColumns { get; set; } = [];
    public List<ProductionAssessmentAttributeRow> AttributeRows { get; set; } = [];

    public string FilterCondition { get; set; } = string.Empty;
    public ProcessJobResult(IAssessmentJobBase assessmentJob,
                            AssessmentTypeEnum? assessmentType)
    {
        AssessmentJob = assessmentJob;
        _assessmentType = assessmentType;
    }


    /// <summary>
    /// Returns the assessment job
    /// </summary>
    public IAssessmentJobBase AssessmentJob { get; set; }
    public AssessmentTypeEnum AssessmentType
    {
        // Resolution order is the explicit override, then AssessmentJob.Identifier.AssessmentType,
        // then default(AssessmentTypeEnum). Example: with no override and a null job, the
        // null-conditional chain yields null and the getter returns the enum value 0 instead of
        // throwing.
        get => _assessmentType ?? AssessmentJob?.Identifier?.AssessmentType ?? default;
        // Setting a value stores it as the override, so later changes to the job's identifier no
        // longer change what the getter returns.
        set => _assessmentType = value;
    }

    /// <summary>
    /// Returns if a correction or a virtual measurement has been done
    /// </summary>
    public bool HasCorrection { get; set; }
    /// <summary>
    /// If non-nulll return if the applied correction has passed or not 
    /// </summary>
    public bool? CorrectionPassed { get; set; }
    public Guid EntityOid { get; set; }

    public bool IsProductionAssessmentSelectMeasurementsAllowed { get; set; }
    public bool IsProductionAssessmentEditRecipeAllowed { get; set; }
    public bool IsProductionAssessmentEditSampleAllowed { get; set; }
    public bool IsProductionAssessmentSendResultsAllowed { get; set; }
    public bool HasSpectrum { get; set; }

    public bool NeedConfirmationToSend { get; set; }
    public bool CannotSendBecauseCanIsOverFilled { get; set; }
    public bool AskForConfirmationForSendCorrection { get; set; }
    public bool AskForConfirmationForAcceptExisting { get; set; }

    public int? MinAverage { get; set; }
    public int? MaxAverage { get; set; }

    public bool HasValidCustomProperties { get; set; }

    /// <summary>
    /// Running formulation calculation with decimals, this is needed from the API
    /// </summary>
    public int? FormulationDecimals { get; set; }

    public bool? RequiresTargetMeasurement { get; set; }

    public bool EntityDetailsPrecomputed { get; set; }
}
