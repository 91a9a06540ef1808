/*
 * Holds the display options of a target strip comparison chart widget. Each option is a property
 * whose setter goes through NotifyingObject's SetValue and which carries a short
 * ModelPropertyAttribute alias. It also holds the evaluation condition filter and the obsolete
 * condition id. ShowMeasurement and SortByGroup start as true, and the other three switches start
 * as false. The filter is created on first read, so SetCondition can always pass the condition
 * into it.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

[UseBlobMigrator( typeof(TargetStripComparisonChartSettingsModelBlobMigrator), ConstBlobVersion )]
public class TargetStripComparisonChartSettingsModel : NotifyingObject, ITargetStripComparisonChartSettingsModel
{
	public const int ConstBlobVersion = 4;

	#region Implementation of IWidgetSettings

	/// <summary>
	/// Starts true, as does SortByGroup below.
	/// </summary>
	private bool showMeasurement = true;
	[ModelPropertyAttribute( PropertyAlias = "ShMe" )]
	public bool ShowMeasurement
	{
		get => showMeasurement;
		set => SetValue( ref showMeasurement, value );
	}

	private bool sortByGroup = true;
	[ModelPropertyAttribute( PropertyAlias = "SoByGr" )]
	public bool SortByGroup
	{
		get => sortByGroup;
		set => SetValue( ref sortByGroup, value );
	}

	/// <summary>
	/// This and the two switches after it have no initializer, so they start false.
	/// </summary>
	private bool showAllSequences;
	[ModelPropertyAttribute( PropertyAlias = "ShAlSe" )]
	public bool ShowAllSequences
	{
		get => showAllSequences;
		set => SetValue( ref showAllSequences, value );
	}

	private bool showMeasurementPatches;
	[ModelPropertyAttribute( PropertyAlias = "ShMePa" )]
	public bool ShowMeasurementPatches
	{
		get => showMeasurementPatches;
		set => SetValue( ref showMeasurementPatches, value );
	}

	private bool orderSequenceReversed;
	[ModelPropertyAttribute( PropertyAlias = "OrSeRe" )]
	public bool OrderSequenceReversed
	{
		get => orderSequenceReversed;
		set => SetValue( ref orderSequenceReversed, value );
	}

	private Guid selectedConditionOid = Guid.Empty;

	/// <summary>
	/// Obsolete - please use 'EvaluationConditionFilter' instead.
	/// </summary>
	[Obsolete( "Please use 'EvaluationConditionFilter' instead." )]
	[ModelPropertyAttribute( PropertyAlias = "SeCo" )]
	public Guid SelectedConditionOid
	{
		get => selectedConditionOid;
		set => SetValue( ref selectedConditionOid, value );
	}

	/// <summary>
	/// Stays null until the getter below creates it.
	/// </summary>
	private EvaluationConditionFilterSettings evaluationConditionFilter;

	[ModelPropertyAttribute( PropertyAlias = "EvCoFi" )]
	public EvaluationConditionFilterSettings EvaluationConditionFilter
	{
		// The first read stores a new empty filter in the field directly, so later reads and
		// SetCondition share that one instance.
		get => evaluationConditionFilter ?? ( evaluationConditionFilter = new EvaluationConditionFilterSettings() );
		set => SetValue( ref evaluationConditionFilter, value );
	}

	public void SetCondition(IEvaluationCondition evaluationCondition)
	{
		ArgumentNullException.ThrowIfNull( evaluationCondition );

		// Passes the condition to the existing filter's TakeOverEvaluations instead of assigning a
		// new filter.
		EvaluationConditionFilter.TakeOverEvaluations( evaluationCondition );
	}

	/// <summary>
	/// Empty, so a new instance keeps the field initializer values.
	/// </summary>
	public void InitializeDefaults()
	{
	}

	#endregion

	#region Implementation of IHasBlobVersion

	[ModelPropertyAttribute( PropertyAlias = "_BlVe" )]
	public int BlobVersion { get; } = ConstBlobVersion;

	#endregion
}
