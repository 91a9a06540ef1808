using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using System;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

/// <summary>
/// Model for Tone Value Chart settings.
/// </summary>
public abstract class ToneValueChartSettingsBase : NotifyingObject, IWidgetSettingsModel, IHasBlobVersion, IHasEvaluationConditionFilter
{
	/// <summary>
	/// Dot gain is shown unless the user switches it off.
	/// </summary>
	private bool showDotGain = true;

	private Guid selectedConditionOid = Guid.Empty;
	private EvaluationConditionFilterSettings? evaluationConditionFilter;


	/// <summary>
	/// CTOR
	/// </summary>
	protected ToneValueChartSettingsBase()
	{
	}


	/// <inheritdoc />
	public abstract int BlobVersion { get; }


	/// <summary>
	/// Indicator value for dot gain.
	/// </summary>
	[ModelProperty(PropertyAlias = "ShAsDoGa")]
	public virtual bool ShowDotGain
	{
		get { return showDotGain; }
		set { SetValue(ref showDotGain, value); }
	}

	/// <summary>
	/// Oid of the selected condition.
	/// </summary>
	[Obsolete($"Please use '{nameof(EvaluationConditionFilter)}' instead.")]
	[ModelProperty(PropertyAlias = "SeCo")]
	public Guid SelectedConditionOid
	{
		get { return selectedConditionOid; }
		set { SetValue(ref selectedConditionOid, value); }
	}

	/// <inheritdoc />
	[ModelProperty(PropertyAlias = "EvCoFi")]
	public EvaluationConditionFilterSettings EvaluationConditionFilter
	{
		// Created on first read, so this getter never returns null, even after deserialization
		// that skipped the property.
		get { return evaluationConditionFilter ??= new EvaluationConditionFilterSettings(); }
		// Assigning null is possible; the next read then replaces it with a fresh, empty filter.
		set { SetValue(ref evaluationConditionFilter, value); }
	}


	/// <summary>
	/// Initializes the settings to the default values.
	/// </summary>
	public abstract void InitializeDefaults();

	/// <inheritdoc />
	public void SetCondition(IEvaluationCondition evaluationCondition)
	{
		// A null condition throws before the filter is created or changed.
		ArgumentNullException.ThrowIfNull(evaluationCondition);

		// Goes through the property so that a missing filter is created first.
		EvaluationConditionFilter.TakeOverEvaluations(evaluationCondition);
	}
}
