/*
 * Holds a template's stored values, which change only through the template's own methods. New
 * templates come from the public settings constructor. It passes a sequential Guid, display id 0
 * and the current UTC dates to the private constructor, then validates name and user. The other
 * public constructor rebuilds a stored template without validation, leaving the settings null and
 * both lists empty. Name and user updates re-run their checks, and the other update methods assign
 * values as given. ResetIdentity lets an existing template serve as the basis for a new instance.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Framework.SequentialGuids;
using Selvera.Evaluation.Common;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.Interfaces;
using System.ComponentModel.DataAnnotations;

namespace Selvera.Evaluation.Domain.Models.TemplateAggregate;

public partial class Template : AggregateRoot<Guid>, IDomainEntityWithCustomProperties
{
	/// <summary>
	/// Limit used by ValidateName: a 255-character name passes, and a 256-character name throws
	/// ValidationException.
	/// </summary>
	public static readonly int MaxNameLength = 255;
	public static readonly int MaxUserLength = 255;
	public static readonly int MaxDescriptionLength = 1000;
	/// <summary>
	/// Stays 0 for templates built by the settings constructor and after ResetIdentity; only the
	/// rehydration constructor sets another value.
	/// </summary>
	public int TemplateDisplayId { get; private set; }
	/// <summary>
	/// No constructor sets this, so it is Guid.Empty until UpdateUserGroup is called.
	/// </summary>
	public Guid UserGroupOid { get; private set; }
	public bool IsDefaultTemplate { get; private set; }
	public string Name { get; private set; }
	public string Description { get; private set; }
	public JobStatusEnum TemplateStatus { get; private set; }
	public JobTypeEnum JobType { get; private set; }
	public string User { get; private set; }
	public TemplateMeasurementControl MeasurementControl { get; private set; }
	public TemplateMeasurementSettings MeasurementSettings { get; private set; }
	public TemplatePassFailSettings PassFailSettings { get; private set; }
	public TemplateSavingSettings SavingSettings { get; private set; }
	public List<TemplatePreviewWidgetDefinition> PreviewWidgetDefinitions { get; private set; }
	public List<TemplateIlluminantLimit> IlluminantLimits { get; private set; }
	public Dictionary<string, string> CustomProperties { get; set; }
	/// <summary>
	/// Fixed value, the same for every template, giving the owner type of its custom properties.
	/// </summary>
	public CustomPropertyEntityTypeEnum EntityType => CustomPropertyEntityTypeEnum.EvaluationJob;

	/// <summary>
	/// Sets every stored value as given; the other constructors chain here.
	/// </summary>
	private Template(Guid id, int templateDisplayId, string name, string description, JobStatusEnum templateStatus,
		JobTypeEnum jobType, string user, bool isDefaultTemplate, DateTime creationDate, DateTime modificationDate,
		TemplateMeasurementControl measurementControl, TemplateMeasurementSettings measurementSettings,
		TemplatePassFailSettings passFailSettings, TemplateSavingSettings savingSettings,
		List<TemplatePreviewWidgetDefinition> previewWidgetDefinitions, List<TemplateIlluminantLimit> illuminantLimits,
		Dictionary<string, string> customProperties)
		: base(id, creationDate, modificationDate)
	{
		TemplateDisplayId = templateDisplayId;
		Name = name;
		Description = description;
		TemplateStatus = templateStatus;
		JobType = jobType;
		User = user;
		IsDefaultTemplate = isDefaultTemplate;
		MeasurementControl = measurementControl;
		MeasurementSettings = measurementSettings;
		PassFailSettings = passFailSettings;
		SavingSettings = savingSettings;
		PreviewWidgetDefinitions = previewWidgetDefinitions;
		IlluminantLimits = illuminantLimits;
		CustomProperties = customProperties;
	}

	/// <summary>
	/// Creates a new template; when the name or user is invalid, the constructor throws
	/// ValidationException and no object is produced.
	/// </summary>
	public Template(
		string name,
		string description,
		JobStatusEnum templateStatus,
		JobTypeEnum jobType,
		string user,
		bool isDefaultTemplate,
		TemplateMeasurementControl measurementControl,
		TemplateMeasurementSettings measurementSettings,
		TemplatePassFailSettings passFailSettings,
		TemplateSavingSettings savingSettings,
		List<TemplatePreviewWidgetDefinition> previewWidgetDefinitions,
		List<TemplateIlluminantLimit> illuminantLimits,
		Dictionary<string, string> customProperties)
		: this(SequentialGuidCreator.NewGuid(), 0, name, description, templateStatus, jobType, user,
			  isDefaultTemplate, DateTime.UtcNow, DateTime.UtcNow, measurementControl, measurementSettings,
			  passFailSettings, savingSettings, previewWidgetDefinitions, illuminantLimits, customProperties)
	{
		// Runs after the chained constructor has stored every value, so the checks read the Name
		// and User properties.
		Validate();
	}

	/// <summary>
	/// Rebuilds a template from stored values without validation; the settings objects stay null
	/// and both lists start empty until the Update methods supply them.
	/// </summary>
	public Template(Guid id, string name, string description, JobStatusEnum templateStatus, JobTypeEnum jobType, string user, bool isDefaultTemplate,
		DateTime creationDate, DateTime modificationDate, int templateDisplayId, Dictionary<string, string> customProperties
		) :
		this(id, templateDisplayId, name, description, templateStatus, jobType, user, isDefaultTemplate,
			creationDate, modificationDate, null, null, null, null, [], [], customProperties)
	{ }

	void Validate()
	{
		ValidateName();
		ValidateUser();
	}
	void ValidateName()
	{
		// Rejects only null or lengths above MaxNameLength, so a zero-length name passes.
		if (Name is null || Name.Length > MaxNameLength)
		{
			throw new ValidationException("Invalid template name.");
		}
	}
	void ValidateUser()
	{
		if (User is null || User.Length > MaxUserLength)
		{
			throw new ValidationException("Invalid template user.");
		}
	}
	/// <summary>
	/// Assigns before checking, so when ValidationException is thrown the rejected name is already
	/// stored in Name.
	/// </summary>
	public void UpdateName(string newName)
	{
		Name = newName;
		ValidateName();
	}
	public void UpdateUser(string newUser)
	{
		User = newUser;
		ValidateUser();
	}
	/// <summary>
	/// This and the following update methods store any value, including null, without checks.
	/// </summary>
	public void UpdateDescription(string newDescription)
		=> Description = newDescription;
	public void UpdateJobType(JobTypeEnum newJobType)
		=> JobType = newJobType;
	public void UpdateStatus(JobStatusEnum newStatus)
		=> TemplateStatus = newStatus;
	public void UpdateMeasurementSettings(TemplateMeasurementSettings newMeasurementSettings)
		=> MeasurementSettings = newMeasurementSettings;
	public void UpdateMeasurementControl(TemplateMeasurementControl newMeasurementControl)
		=> MeasurementControl = newMeasurementControl;
	public void UpdateTemplatePassFailSettings(TemplatePassFailSettings newPassFailSettings)
		=> PassFailSettings = newPassFailSettings;
	public void UpdateTemplateSavingSettings(TemplateSavingSettings newSavingSettings)
		=> SavingSettings = newSavingSettings;
	public void UpdatePreviewWidgetDefinitions(List<TemplatePreviewWidgetDefinition> newPreviewWidgetDefinitions)
		=> PreviewWidgetDefinitions = newPreviewWidgetDefinitions;
	public void UpdateIlluminantLimits(List<TemplateIlluminantLimit> newIlluminantLimits)
		=> IlluminantLimits = newIlluminantLimits;
	public void UpdateCustomProperties(Dictionary<string, string> newCustomProperties)
		=> CustomProperties = newCustomProperties;
	/// <summary>
	/// Only clears the flag; after construction, no method here sets IsDefaultTemplate back to
	/// true.
	/// </summary>
	public void ClearDefaultTemplateFlag() => IsDefaultTemplate = false;
	public void UpdateUserGroup(Guid userGroupOid) => UserGroupOid = userGroupOid;
	public Guid GetOid() => Id;
	/// <summary>
	/// Copies each limit's observer in list order and keeps duplicates: limits with observers A, A,
	/// B give [A, A, B]. It throws if IlluminantLimits is null, which the settings constructor
	/// accepts.
	/// </summary>
	public IReadOnlyList<IlluminantObserverEnum> GetIllumninantObservers()
	{
		var illumninantsObservers = new List<IlluminantObserverEnum>();
		illumninantsObservers.AddRange([.. IlluminantLimits.Select(il => il.IlluminantObserver)]);
		return illumninantsObservers.AsReadOnly();
	}

	/// <summary>
	/// The base call sets Id to Guid.Empty and both dates to the given date; clearing the display
	/// id as well makes a copy start at 0, like a new template.
	/// </summary>
	public override void ResetIdentity(DateTime date)
	{
		base.ResetIdentity(date);
		TemplateDisplayId = default;
	}
}
