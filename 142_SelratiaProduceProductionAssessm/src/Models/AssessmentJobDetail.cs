/*
 * Holds a flat, mutable record of one assessment job: visibility and permission booleans, display
 * strings, amounts, colour preview strings, and collections of properties, ingredients, choices
 * and attribute rows. IsStandardMeasurement is the only member that computes anything, so every
 * other value is whatever a caller last assigned. Strings start empty and collections start as
 * empty instances, so a new object can be read without null checks on them. Identifier,
 * InstrumentDetails, AssessmentColorCoordLabCh and the nullable numbers start as null.
 */
using System.Collections.Generic;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using System;
using System.Linq;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentJobDetail
{
    public AssessmentIdentifier? Identifier { get; set; }
    public bool AllowMeasurement { get; set; }
    public bool EnableMeasurement { get; set; }
    public bool AllowMeasurementSelection { get; set; }
    public bool ShowSpectrumCondition { get; set; }
    public string SpectrumCondition { get; set; } = string.Empty;
    /// <summary>
    /// Each Show flag sits beside the value it goes with, but nothing links them, so a flag can be
    /// true while its value is still 0 or empty.
    /// </summary>
    public bool ShowTargetAmount { get; set; }
    public double TargetAmount { get; set; }
    public bool ShowMaxCapacity { get; set; }
    public double MaximumCanCapacity { get; set; }
    public bool ShowWarningMessage { get; set; } 
    public string WarningMessage { get; set; } = string.Empty;
    public bool ShowSeWarning { get; set; } 
    public string SeWarning { get; set; } = string.Empty;
    public bool HasCorrection { get; set; }
    public bool ShowSendCorrection { get; set; } 
    public bool ShowAcceptExisting { get; set; } 
    public bool HasSpectrum { get; set; }
    public bool ShowSend { get; set; } 
    public bool ShowOpen { get; set; }
    public bool ShowIngredients { get; set; }
    public string OpeningLink { get; set; } = string.Empty;
    public bool HidePhysicalSample { get; set; }
    public bool ShowEditRecipeButton { get; set; }
    public bool ShowRefreshRecipeButton { get; set; } 
    public bool ShowAttributes { get; set; }
    public bool RequiresTargetMeasurement { get; set; }
    /// <summary>
    /// Nullable, so an unset result stays null and is not read as a failed correction.
    /// </summary>
    public bool? CorrectionPassed { get; set; }
    public double? CurrentTotalAddition { get; set; }
    public bool ShowRecipeIngredients { get; set; }
    public string SubstrateWhiteColorPreview { get; set; } = string.Empty;
    public string SubstrateBlackColorPreview { get; set; } = string.Empty;
    public string TargetOverWhiteColorPreview { get; set; } = string.Empty;
    public string TargetOverBlackColorPreview { get; set; } = string.Empty;
    public string PredictedOverWhiteColorPreview { get; set; } = string.Empty;
    public string PredictedOverBlackColorPreview { get; set; } = string.Empty;
    public string PhysicalOverWhiteColorPreview { get; set; } = string.Empty;
    public string PhysicalOverBlackColorPreview { get; set; } = string.Empty;
    /// <summary>
    /// Stays 0 unless it is assigned.
    /// </summary>
    public int FormulationDecimals { get; set; }
    public bool ShowCorrection { get; set; }
    /// <summary>
    /// Properties and AssessmentTypeChoices are typed as IEnumerable, so a lazy query assigned here
    /// is evaluated again on every enumeration.
    /// </summary>
    public IEnumerable<SampleAssessmentDetailProperty> Properties { get; set; } = Enumerable.Empty<SampleAssessmentDetailProperty>();
    /// <summary>
    /// RecipeIngredients and the attribute lists are List instances that can be changed in place by
    /// anyone holding the object.
    /// </summary>
    public List<RecipeIngredientJob> RecipeIngredients { get; set; } = new();
    public IEnumerable<AssessmentTypeChoice> AssessmentTypeChoices { get; set; } = Enumerable.Empty<AssessmentTypeChoice>();
    public InstrumentDetails? InstrumentDetails { get; set; }
    public Guid EntityOid { get; set; }
    public bool NeedConfirmationToSend { get; set; }
    public bool CannotSendBecauseCanIsOverFilled {get; set;}
    public bool AskForConfirmationForSendCorrection { get; set; }
    public bool AskForConfirmationForAcceptExisting { get; set; }
    /// <summary>
    /// Computed on each read. It is true only when Identifier is set and its AssessmentType is
    /// StandardCreation, because a null Identifier makes the lifted comparison false.
    /// </summary>
    public bool IsStandardMeasurement => Identifier?.AssessmentType == AssessmentTypeEnum.StandardCreation;
    public bool NeedsOverBlackMeasurement { get; set; }
    /// <summary>
    /// Null means no bound was given; 0 is a real bound.
    /// </summary>
    public int? MinAverage { get; set; }
    public int? MaxAverage { get; set; }
    public List<ProductionAssessmentColumnAttributeFactsCondition> AttributeConditions { get; set; } = new();
    public List<ProductionAssessmentAttributeRow> AttributeRows { get; set; } = new();
    public AssessmentColorCoordLabCh? AssessmentColorCoordLabCh { get; set; }
    public bool HasValidCustomProperties { get; set; }
    public string TargetId { get; set; } = string.Empty;
    public string SelratiaUserId { get; set; } = string.Empty;
    public List<AssessmentColorCoordLabCh> TargetColorCoordLabChPerCondition { get; set; } = new();
}
