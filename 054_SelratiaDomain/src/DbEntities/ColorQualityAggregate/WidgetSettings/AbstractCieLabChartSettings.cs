/*
 * Abstract base for the settings of a CIE Lab chart widget, leaving the blob version to each
 * derived class. It stores the delta type as an enum and exposes a transient ChartDeltaType
 * derived from it on each read. The condition for the chart now lives in an evaluation condition
 * filter, which is created on first access, and SetCondition passes a condition into that filter;
 * the older SelectedConditionOid stays persisted alongside it.
 */
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

public abstract class AbstractCieLabChartSettings : NotifyingObject, IWidgetSettingsModel, IHasBlobVersion, IHasEvaluationConditionFilter
{
	#region field(s)

	private CieLabChartDeltaTypeEnum               deltaType;
	private bool showTarget;
	private Guid selectedConditionOid = Guid.Empty;
	private EvaluationConditionFilterSettings        evaluationConditionFilter;

	#endregion field(s)

	public abstract int BlobVersion { get; }

	#region property(ies)
	/// <summary>
	/// Not persisted; rebuilt from DeltaType on every read, so only DeltaType needs saving.
	/// </summary>
	[Transient]
	public CieLabChartDeltaType ChartDeltaType
	{
		get
		{
			return CieLabChartDeltaType.FromEnumOrDefault(DeltaType);
		}
	}

	[ModelProperty(PropertyAlias = "DeTy")]
	public CieLabChartDeltaTypeEnum DeltaType
	{
		get
		{
			return deltaType;
		}
		set
		{
			SetValue(ref deltaType, value);
		}
	}

	[ModelProperty(PropertyAlias = "ShTa")]
	public bool ShowTarget
	{
		get
		{
			return showTarget;
		}
		set
		{
			SetValue(ref showTarget, value);
		}
	}

	/// <summary>
	///     The condition is now managed on the filter.
	///     Use <see cref="EvaluationConditionFilter" /> for settings and <see cref="SetCondition" /> for access.
	/// </summary>
	[Obsolete($"Please use '{nameof(EvaluationConditionFilter)}' instead.")]
	[ModelProperty(PropertyAlias = "SeCo")]
	public Guid SelectedConditionOid
	{
		get
		{
			return selectedConditionOid;
		}
		set
		{
			SetValue(ref selectedConditionOid, value);
		}
	}

	[ModelProperty(PropertyAlias = "EvCoFi")]
	public EvaluationConditionFilterSettings EvaluationConditionFilter
	{
		get
		{
			// Created on first read and kept, so SetCondition can always call into it.
			return evaluationConditionFilter ??= new EvaluationConditionFilterSettings();
		}
		set
		{
			SetValue(ref evaluationConditionFilter, value);
		}
	}

	public void SetCondition(IEvaluationCondition evaluationCondition)
	{
		// A null condition throws before the filter is touched, leaving the current filter
		// settings as they were.
		ArgumentNullException.ThrowIfNull(evaluationCondition);

		EvaluationConditionFilter.TakeOverEvaluations(evaluationCondition);
	}

	public void InitializeDefaults()
	{
	}
	#endregion property(ies)
}
