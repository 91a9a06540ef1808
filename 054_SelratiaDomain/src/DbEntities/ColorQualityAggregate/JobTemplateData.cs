/*
 * Holds the settings of one job template: save paths, template name and folder, flags for the
 * measurement dialogs, averaging limits, delta type, measurement name format, limit preference and
 * recipe wizard settings. Each value sits in a private field whose initializer gives its starting
 * value, and the property writes it back through SetValue or SetValuePersistent. Several getters
 * swap null for a default and store it, so a value loaded as null reads as that default from then
 * on. The Get methods derive resolved values from the stored ones, falling back to a fixed default
 * when nothing usable is set.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using System.ComponentModel;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobTemplateData : ModelBase
{
	#region field(s)

	/// <summary>
	/// The two path fields may hold null, but their property getters replace null with the empty
	/// string, so GetCompleteSavePath never sees null.
	/// </summary>
	private string?                       savePathSchema;
	private string?                       destinationFolderPath;
	private string?                         templateName;
	private Guid?                           templateFolderOid;
	private bool           showPassedIndexOfLastSequenceInsteadOfWholeJob;
	private JobVisibilitySettings? jobVisibilitySettings;
	/// <summary>
	/// These initializers are the real starting values; the DefaultValue attributes further down
	/// only describe them and must be kept equal by hand, for example true here and true on
	/// SkipMeasurementPropertyWindow.
	/// </summary>
	private bool                   skipMeasurementPropertyWindow = true;
    private double          maxDeltaE = 10;
    private bool                   automaticallyCloseDialogWhenAllMeasurementsAreAssigned = true;
    private bool                   alwaysAutoAssignSingleTarget = true;
    private bool forceSubstrateMeasurement;
	private bool                singleTargetJob;
	private bool                thicknessMandatory;
	private bool                measurementNameMandatory;
	private bool                jobNameMandatory = true;
	/// <summary>
	/// These fields start as null; the getters of the first three turn null into a default on first
	/// read, while the maximum stays null until someone sets it.
	/// </summary>
	private bool?           measurementAveragingEnabled;
	private bool?           allOverWhiteMeasurementsFirst;
	private int?            minimumNumberOfMeasurementsToAverage;
	private int?            maximumNumberOfMeasurementsToAverage;
	private bool       overBlackMeasurementMandatory;
	/// <summary>
	/// Starts at CIELab, but the setter accepts null, so GetRecipeCorrectionDeltaAttributeType
	/// carries its own CIELab fallback.
	/// </summary>
	private DELTA_TYPE? recipeCorrectionDeltaType = DELTA_TYPE.CIELab;

	private SeSampleKind?          defaultKubelkaMunkBoundaryCondition;

	private string? measurementNameFormat;
	private ColorQualityLimitPreferenceEnum? limitPreference;
	private bool? useSimpleLimitPreference;
	private ColorQualityWizardRecipeSettings? colorQualityWizardRecipeSettings;

	#endregion field(s)

	#region properties

	/// <summary>
	///     a save path schema with wildcards - could look like 0.MeasurementNumber, BatchNumber, JobName,
	///     Measurement.Layer1.MaterialInfo.Batch
	/// </summary>
	[ModelProperty(PropertyAlias = "SaPaSc")]
	public string SavePathSchema { get { return savePathSchema ?? (savePathSchema = ""); } set { SetValue(ref savePathSchema, value); } }

	/// <summary>
	///     save path on disk of measurements
	/// </summary>
	[ModelProperty(PropertyAlias = "DeFoPa")]
	public string DestinationFolderPath { get { return destinationFolderPath ?? (destinationFolderPath = ""); } set { SetValuePersistent(ref destinationFolderPath, value); } }

	/// <summary>
	///     returns a descriptive string of the full save paths
	/// </summary>
	public string GetCompleteSavePath()
	{
		// Joins the folder and the schema with a single slash and adds no check for a slash
		// already present: "Out" and "JobName" give "Out/JobName", "Out/" gives "Out//JobName",
		// and two empty values give "/".
		return DestinationFolderPath + '/' + SavePathSchema;
	}

	/// <summary>
	///     name of this job template
	/// </summary>
	[ModelProperty(PropertyAlias = "TeNa")]
	public string? TemplateName
	{
		get
		{
			return templateName;
		}
		set
		{
			SetValue(ref templateName, value);
		}
	}

	/// <summary>
	///     the job template folder that this job template resides in
	/// </summary>
	[ModelProperty(PropertyAlias = "TeFoOi")]
	public Guid? TemplateFolderOid
	{
		get
		{
			return templateFolderOid;
		}
		set
		{
			SetValue(ref templateFolderOid, value);
		}
	}

	/// <summary>
	///     after passing the last (determinant) spectrum, the next measurement window
	///     will show the (running) index of that sequence instead of the whole job
	/// </summary>
	[ModelProperty(PropertyAlias = "ShPaInLa")]
	public bool ShowPassedIndexOfLastSequenceInsteadOfWholeJob
	{
		get
		{
			return showPassedIndexOfLastSequenceInsteadOfWholeJob;
		}
		set
		{
			SetValue(ref showPassedIndexOfLastSequenceInsteadOfWholeJob, value);
		}
	}

	/// <summary>
	/// The visibility settings for Visible Widgets.
	/// </summary>
	[ModelProperty(PropertyAlias = "JoViSe")]
	public JobVisibilitySettings JobVisibilitySettings { get { return jobVisibilitySettings ?? (JobVisibilitySettings = new JobVisibilitySettings()); } set { SetValue(ref jobVisibilitySettings, value); } }

	/// <summary>
	/// DefaultValue from System.ComponentModel only informs tools such as serializers and
	/// designers; it sets nothing, so changing the default means changing both this attribute and
	/// the field initializer.
	/// </summary>
	[DefaultValue(true)]
	[ModelProperty(PropertyAlias = "SkMeWi")]
	public bool SkipMeasurementPropertyWindow
	{
		get
		{
			return skipMeasurementPropertyWindow;
		}
		set
		{
            SetValue(ref skipMeasurementPropertyWindow, value);
		}
	}
	/// <summary>
	/// No range check is made here: any double, including zero or a negative value, is stored as
	/// given.
	/// </summary>
	[DefaultValue(10d)]
	[ModelProperty(PropertyAlias = "MaDeE")]
    public double MaxDeltaE
	{
		get
		{
            return maxDeltaE;
		}
		set
		{
            SetValue(ref maxDeltaE, value);
		}
	}
	[DefaultValue(true)]
	[ModelProperty(PropertyAlias = "AuClDi")]
    public bool AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned
	{
		get
		{
            return automaticallyCloseDialogWhenAllMeasurementsAreAssigned;
		}
		set
		{
            SetValue(ref automaticallyCloseDialogWhenAllMeasurementsAreAssigned, value);
		}
	}
	[DefaultValue(true)]
	[ModelProperty(PropertyAlias = "AlAuTa")]
    public bool AlwaysAutoAssignSingleTarget
	{
		get
		{
            return alwaysAutoAssignSingleTarget;
		}
		set
		{
            SetValue(ref alwaysAutoAssignSingleTarget, value);
		}
	}
	[DefaultValue(false)]
	[ModelProperty(PropertyAlias = "FoSuMe")]
    public bool ForceSubstrateMeasurement
	{
		get
		{
            return forceSubstrateMeasurement;
		}
		set
		{
            SetValue(ref forceSubstrateMeasurement, value);
		}
	}

	[DefaultValue(false)]
	[ModelProperty(PropertyAlias = "SiTaJo")]
    public bool SingleTargetJob
	{
		get
		{
            return singleTargetJob;
		}
		set
		{
            SetValue(ref singleTargetJob, value);
		}
	}
	[DefaultValue(false)]
	[ModelProperty(PropertyAlias = "ThMa")]
    public bool ThicknessMandatory
	{
		get
		{
            return thicknessMandatory;
		}
		set
		{
            SetValue(ref thicknessMandatory, value);
		}
	}
	[DefaultValue(false)]
	[ModelProperty(PropertyAlias = "MeNaMa")]
    public bool MeasurementNameMandatory
	{
		get
		{
            return measurementNameMandatory;
		}
		set
		{
            SetValue(ref measurementNameMandatory, value);
		}
	}

	/// <summary>
	/// Unlike the other mandatory flags, which start false, the job name is required by default.
	/// </summary>
	[DefaultValue(true)]
	[ModelProperty(PropertyAlias = "JnMa")]
	public bool JobNameMandatory
	{
		get
		{
			return jobNameMandatory;
		}
		set
		{
			SetValue(ref jobNameMandatory, value);
		}
	}

	[DefaultValue(false)]
	[ModelProperty(PropertyAlias = "MeAv")]
	public bool? MeasurementAveragingEnabled
	{
		get
		{
			// Reading turns a null field into false and stores it in the field directly, without
			// going through SetValue, so the nullable property never returns null.
			return measurementAveragingEnabled ?? (measurementAveragingEnabled = false);
		}
		set
		{
			SetValue(ref measurementAveragingEnabled, value);
		}
	}

	[DefaultValue(true)]
	[ModelProperty(PropertyAlias = "AoWf")]
	public bool? AllOverWhiteMeasurementsFirst
	{
		get
		{
			// Same pattern as above, with true as the value filled in on the first read of a null
			// field.
			return allOverWhiteMeasurementsFirst ?? (allOverWhiteMeasurementsFirst = true);
		}
		set
		{
			SetValue(ref allOverWhiteMeasurementsFirst, value);
		}
	}

	[DefaultValue(3)]
	[ModelProperty(PropertyAlias = "MiMeAv")]
	public int? MinimumNumberOfMeasurementsToAverage
	{
		get
		{
			// The ??= operator stores 3 in the field when it is null and returns it, so the
			// minimum reads as 3 until set otherwise.
			return minimumNumberOfMeasurementsToAverage ??= 3;
		}
		set
		{
			SetValue(ref minimumNumberOfMeasurementsToAverage, value);
		}
	}

	[DefaultValue(10)]
	[ModelProperty(PropertyAlias = "MaMeAv")]
	public int? MaximumNumberOfMeasurementsToAverage
	{
		get
		{
			// Returns the field unchanged, so this is null until set, even though the attribute
			// names 10 as default; callers must handle null.
			return maximumNumberOfMeasurementsToAverage;
		}
		set
		{
			SetValue(ref maximumNumberOfMeasurementsToAverage, value);
		}
	}

	[DefaultValue(false)]
	[ModelProperty(PropertyAlias = "OvBlMeMa")]
	public bool OverBlackMeasurementMandatory
	{
		get
		{
			return overBlackMeasurementMandatory;
		}
		set
		{
			SetValue(ref overBlackMeasurementMandatory, value);
		}
	}

	public DeltaAttributeType GetRecipeCorrectionDeltaAttributeType()
	{
		// A null RecipeCorrectionDeltaType is mapped as CIELab, so a template that sets null
		// behaves the same as an untouched one.
		return DeltaAttributeType.FromEnum(RecipeCorrectionDeltaType ?? DELTA_TYPE.CIELab);
	}

	[DefaultValue(DELTA_TYPE.CIELab)]
	[ModelProperty(PropertyAlias = "ReCoDeTy")]
	public DELTA_TYPE? RecipeCorrectionDeltaType
	{
		get
		{
			return recipeCorrectionDeltaType;
		}
		set
		{
			SetValue(ref recipeCorrectionDeltaType, value);
		}
	}

	/// <summary>
	/// Returns the stored value unchanged; null means the template names no default boundary
	/// condition.
	/// </summary>
	public SeSampleKind? GetDefaultKubelkaMunkBoundaryConditionOrNull()
	{
		return DefaultKubelkaMunkBoundaryCondition;
	}

	public SeSampleKind? DefaultKubelkaMunkBoundaryCondition
	{
		get
		{
			return defaultKubelkaMunkBoundaryCondition;
		}
		set
		{
			SetValue(ref defaultKubelkaMunkBoundaryCondition, value);
		}
	}

	public string GetMeasurementNameFormatOrDefault()
	{
		// Null, empty or whitespace-only formats, such as "  ", fall through to the system-defined
		// format, so this method always yields a format string.
		if(!string.IsNullOrWhiteSpace(MeasurementNameFormat))
		{
			return MeasurementNameFormat;
		}

		return MeasurementNameFormatting.GetDefaultSystemDefinedMeasurementNameFormat();
	}

	[ModelProperty(PropertyAlias = "MeNaFo")]
	public string? MeasurementNameFormat
	{
		get
		{
			return measurementNameFormat;
		}
		set
		{
			SetValue(ref measurementNameFormat, value);
		}
	}

	public Domain.Constants.ColorQualityLimitPreference GetLimitPreference()
	{
		// The conversion receives the nullable enum as is, so the handling of an unset preference
		// is left to GetFromEnumOrDefault; TemplateDataAdjuster reads the preference through this
		// method.
		return Domain.Constants.ColorQualityLimitPreference.GetFromEnumOrDefault(LimitPreference);
	}

	[ModelProperty(PropertyAlias = "LiPr")]
	public ColorQualityLimitPreferenceEnum? LimitPreference
	{
		get
		{
			return limitPreference;
		}
		set
		{
			// Assigned to the field directly, unlike most setters here, so SetValue is not called
			// for this property or for UseSimpleLimitPreference.
			limitPreference = value;
		}
	}

	[ModelProperty(PropertyAlias = "UsSi")]
	public bool? UseSimpleLimitPreference
	{
		get
		{
			return useSimpleLimitPreference;
		}
		set
		{
			useSimpleLimitPreference = value;
		}
	}

	/// <summary>
	/// The getter creates the wizard settings on first read and stores them in the field directly,
	/// so reading never returns null.
	/// </summary>
	[ModelProperty(PropertyAlias = "CQWiReSe")]
	public ColorQualityWizardRecipeSettings ColorQualityWizardRecipeSettings { get { return colorQualityWizardRecipeSettings ?? (colorQualityWizardRecipeSettings = new ColorQualityWizardRecipeSettings()); } set { SetValue(ref colorQualityWizardRecipeSettings, value); } }
	#endregion properties
}
