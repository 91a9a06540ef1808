using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

/// <summary>
/// Model for trend chart settings that GUI-users can set.
/// </summary>
[UseBlobMigrator(typeof(TrendChartSettingsBlobMigrator), TrendChartSettings.ConstBlobVersion)]
public class TrendChartSettings : NotifyingObject, ITrendChartSettingsModel, IWidgetSettingsModel, IHasBlobVersion, IHasEvaluationConditionFilter
{
	/// <summary>
	/// Used by both the migrator attribute and BlobVersion; raise it only when a matching migration
	/// step exists.
	/// </summary>
	public const int ConstBlobVersion = 2;

	private bool showPassedFailedColor;

	private bool fillArea = true;
	private bool showToleranceLines = true;

	/// <summary>
	/// Only the enum is persisted; the style object is derived from it through FromEnum.
	/// </summary>
	private TrendChartLineStyleEnum selectedTrendChartLineStyleEnum = TrendChartLineStyleEnum.LinesWithSymbols;

	private Guid selectedConditionOid = Guid.Empty;
	private Guid selectedLimitOid = Guid.Empty;

	private EvaluationConditionFilterSettings? evaluationConditionFilter;


	/// <inheritdoc />
	public void InitializeDefaults()
	{
	}

	/// <inheritdoc />
	[ModelProperty(PropertyAlias = "ShPaFaCo")]
	public bool ShowPassedFailedColor
	{
		get { return showPassedFailedColor; }
		set { SetValue(ref showPassedFailedColor, value); }
	}

	/// <inheritdoc />
	[ModelProperty(PropertyAlias = "FiAr")]
	public bool FillArea
	{
		get { return fillArea; }
		set { SetValue(ref fillArea, value); }
	}

	/// <inheritdoc />
	[ModelProperty(PropertyAlias = "ShTo")]
	public bool ShowToleranceLines
	{
		get { return showToleranceLines; }
		set { SetValue(ref showToleranceLines, value); }
	}

	/// <inheritdoc />
	[ModelProperty(PropertyAlias = "LiStEn")]
	public TrendChartLineStyleEnum SelectedTrendChartLineStyleEnum
	{
		get { return selectedTrendChartLineStyleEnum; }
		set
		{
			SetValue(ref selectedTrendChartLineStyleEnum, value);
			// SelectedTrendChartLineStyle is computed from the enum, so its change has to be
			// raised by hand or bindings to it go stale.
			OnPropertyChanged(nameof(SelectedTrendChartLineStyle));
		}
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
		// Created on first read, so callers never get null.
		get { return evaluationConditionFilter ??= new EvaluationConditionFilterSettings(); }
		set { SetValue(ref evaluationConditionFilter, value); }
	}

	/// <inheritdoc />
	public void SetCondition(IEvaluationCondition evaluationCondition)
	{
		// A null condition throws before the lazy filter is created.
		ArgumentNullException.ThrowIfNull(evaluationCondition);

		EvaluationConditionFilter.TakeOverEvaluations(evaluationCondition);
	}

	/// <inheritdoc />
	[ModelProperty(PropertyAlias = "SeLi")]
	public Guid SelectedLimitOid
	{
		get { return selectedLimitOid; }
		set { SetValue(ref selectedLimitOid, value); }
	}

	/// <inheritdoc />
	/// <remarks><c>ShowAllLimits</c> declares all available limits to be selected thus there is no need to be set from outside. It also brings errors when it is set to false and xml model deserialized because it is forced by all limits in combination with all conditions. In fact we have a combination of all conditions and selected limit.</remarks>
	[Transient(PropertyAlias = "AlLi")]
	public bool ShowAllLimits => false;

	/// <inheritdoc />
	[Transient(PropertyAlias = "LiSt")]
	public TrendChartLineStyle SelectedTrendChartLineStyle => TrendChartLineStyle.FromEnum(SelectedTrendChartLineStyleEnum);

	/// <summary>
	/// Permitted line style values.
	/// </summary>
	[Transient(PropertyAlias = "AlSt")]
	public ICollection<TrendChartLineStyle> AllStyles = TrendChartLineStyle.AllStyles();

	/// <summary>
	/// Getter-only and set from the constant, so a loaded instance always reports the current
	/// version.
	/// </summary>
	[ModelProperty(PropertyAlias = "_BlVe")]
	public int BlobVersion { get; } = ConstBlobVersion;
}
