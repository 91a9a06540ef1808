/*
 * Mutable carrier for everything shown about one assessment job: visibility and enable flags,
 * amounts, warnings, colour preview strings, recipe and attribute lists, instrument details and
 * colour coordinates. It has no logic; its values are set by whoever builds it. Strings start
 * empty and collections start empty, so most members are never null unless assigned null. The
 * exceptions are Identifier and the members declared nullable, where null means the value is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public class AssessmentJobDetailDTO
{
	/// <summary>
	/// Starts as null with the warning suppressed, so whoever builds the object must assign it or
	/// readers will get null.
	/// </summary>
	public AssessmentIdentifierDTO Identifier { get; set; } = null!;
	public bool AllowMeasurement { get; set; }
	public bool EnableMeasurement { get; set; }
	public bool AllowMeasurementSelection { get; set; }
	public bool ShowSpectrumCondition { get; set; }
	public bool ShowTargetAmount { get; set; }
	public double TargetAmount { get; set; }
	public bool ShowMaxCapacity { get; set; }
	public double MaximumCanCapacity { get; set; }
	public bool ShowWarningMessage { get; set; }
	public bool ShowSeWarning { get; set; }
    public bool HasCorrection { get; set; }
	public bool ShowSendCorrection { get; set; }
	public bool ShowAcceptExisting { get; set; }
	public bool HasSpectrum { get; set; }
	public bool ShowSend { get; set; }
	public string WarningMessage { get; set; } = string.Empty;
	public string SeWarning { get; set; } = string.Empty;
    public bool ShowOpen { get; set; }
    public string OpeningLink { get; set; } = string.Empty;
	public bool ShowIngredients { get; set; }
	public bool HidePhysicalSample { get; set; }

	public string SubstrateWhiteColorPreview { get; set; } = string.Empty;
	public string SubstrateBlackColorPreview { get; set; } = string.Empty;
	public string TargetOverWhiteColorPreview { get; set; } = string.Empty;
	public string TargetOverBlackColorPreview { get; set; } = string.Empty;
	public string PredictedOverWhiteColorPreview { get; set; } = string.Empty;
    public string PredictedOverBlackColorPreview { get; set; } = string.Empty;
    public string PhysicalOverWhiteColorPreview { get; set; } = string.Empty;
    public string PhysicalOverBlackColorPreview { get; set; } = string.Empty;
    public bool ShowEditRecipeButton { get; set; }
    public bool ShowRefreshRecipeButton { get; set; }
    public bool ShowAttributes { get; set; }
	public bool RequiresTargetMeasurement { get; set; }
    /// <summary>
    /// Nullable, so null is a third state kept apart from false.
    /// </summary>
    public bool? CorrectionPassed { get; set; }

    /// <summary>
    /// Enumerable.Empty returns a shared read-only empty sequence, so assign a new sequence here
    /// instead of trying to add to it.
    /// </summary>
    public IEnumerable<AssessmentTypeChoiceDTO> AssessmentTypeChoices { get; set; } = Enumerable.Empty<AssessmentTypeChoiceDTO>();
    public bool ShowRecipeIngredients { get; set; }
	public int FormulationDecimals { get; set; }
	/// <summary>
	/// Each instance gets its own new list from the collection expression, so adding items to one
	/// object never affects another.
	/// </summary>
	public List<RecipeIngredientJobDto> RecipeIngredients { get; set; } = [];
	public List<ProductionAssessmentColumnAttributeFactsConditionDto> AttributeFactsConditionColumns { get; set; } = [];
	public List<ProductionAssessmentAttributeRowDTO> AttributeRows { get; set; } = [];
	public bool ShowEdit { get; set; }
	public bool ShowRefresh { get; set; }
	public string TargetId { get; set; } = string.Empty;
	public string SpectrumCondition { get; set; } = string.Empty;
	public InstrumentDetailsDTO? InstrumentDetails { get; set; }
	public string SelratiaUserId { get; set; } = string.Empty;
	/// <summary>
	/// Stays Guid.Empty unless it is set.
	/// </summary>
	public Guid EntityOid { get; set; }
	public bool NeedConfirmationToSend { get; set; }
    public bool CannotSendBecauseCanIsOverFilled { get; set; }
    public bool AskForConfirmationForSendCorrection { get; set; }
    public bool AskForConfirmationForAcceptExisting { get; set; }

    public IEnumerable<SampleAssessmentDetailPropertyDTO> Properties { get; set; } = Enumerable.Empty<SampleAssessmentDetailPropertyDTO>();

	public bool NeedsOverBlackMeasurement { get; set; }

    /// <summary>
    /// Null means no bound is given; zero is a real bound.
    /// </summary>
    public int? MinAverage { get; set; }
    public int? MaxAverage { get; set; }
    public AssessmentColorCoordLabChDTO? ColorCoordLabCh { get; set; }
    public bool EnableSend { get; set; }
    public bool EnableOpen { get; set; }
}
