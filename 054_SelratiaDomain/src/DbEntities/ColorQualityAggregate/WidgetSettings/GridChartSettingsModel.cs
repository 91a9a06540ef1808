/*
 * Holds the saved settings of a grid chart widget: which attribute columns are chosen and which
 * evaluation conditions filter the shown data. No constructor fills in defaults. Callers must run
 * InitializeDefaults, which builds a new column selection from DefaultSelection and then hands an
 * empty filter to SetCondition. SetCondition and InitializeDefaults both reach the filter through
 * the EvaluationConditionFilter getter, which creates the filter on first read. The
 * UseBlobMigrator attribute and the BlobVersion property both take their version from
 * ConstBlobVersion.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

[UseBlobMigrator( typeof(GridChartSettingsBlobMigrator), ConstBlobVersion )]
public class GridChartSettingsModel : ModelBase, IGridWidgetSettingsModel
{
	/// <summary>
	/// The single source for the blob version; both the migrator attribute and the BlobVersion
	/// initializer read it, so changing it moves both together.
	/// </summary>
	public const int ConstBlobVersion = 13;


	[ModelPropertyAttribute( PropertyAlias = "_BlVe" )] public int BlobVersion { get; } = ConstBlobVersion;
	/// <summary>
	/// Unlike EvaluationConditionFilter, this has no backing field and no lazy creation, so it
	/// stays null until InitializeDefaults or a caller assigns it.
	/// </summary>
	public AttributeSelectionSettings AttributeSelectionSettings { get; set; }

	/// <summary>
	/// Obsolete - please use 'EvaluationConditionFilter' instead.
	/// </summary>
	[Obsolete( "Please use 'EvaluationConditionFilter' instead." )]
	public Guid SelectedConditionOid { get; set; }

	private EvaluationConditionFilterSettings evaluationConditionFilter;

	[ModelPropertyAttribute( PropertyAlias = "EvCoFi" )]
	public EvaluationConditionFilterSettings EvaluationConditionFilter
	{
		// The first read stores a new empty filter in the field directly, so later reads return
		// that same instance and SetCondition never works on null.
		get => evaluationConditionFilter ?? ( evaluationConditionFilter = new EvaluationConditionFilterSettings() );
		set => SetValue( ref evaluationConditionFilter, value );
	}

	public void SetCondition(IEvaluationCondition evaluationCondition)
	{
		ArgumentNullException.ThrowIfNull( evaluationCondition );

		// Passes the condition to the existing filter's TakeOverEvaluations instead of assigning a
		// new filter, so the EvaluationConditionFilter instance itself is kept.
		EvaluationConditionFilter.TakeOverEvaluations( evaluationCondition );
	}

	/// <summary>
	/// Builds a new list on each call, so settings objects never share one list.
	/// </summary>
	private static IList<AttributeSelectionColumnItem> DefaultSelection()
	{
		var result = new List<AttributeSelectionColumnItem>();

		// Eight columns in this fixed order are all selected; ColorPreview is the only one also
		// marked IsTargetSelected.
		result.Add( new AttributeSelectionColumnItem( AttributeType.ColorPreview ) { IsTargetSelected = true, IsSelected = true } );
		result.Add( new AttributeSelectionColumnItem( AttributeType.SampleName ) { IsSelected = true } );
		result.Add( new AttributeSelectionColumnItem( AttributeType.NameAndSequence ) { IsSelected = true } );
		result.Add( new AttributeSelectionColumnItem( AttributeType.DeltaL ) { IsSelected = true } );
		result.Add( new AttributeSelectionColumnItem( AttributeType.DeltaA ) { IsSelected = true } );
		result.Add( new AttributeSelectionColumnItem( AttributeType.DeltaB ) { IsSelected = true } );
		result.Add( new AttributeSelectionColumnItem( AttributeType.DeltaE2000DeltaE ) { IsSelected = true } );
		result.Add( new AttributeSelectionColumnItem( AttributeType.TargetPosition ) { IsSelected = true } );

		return result;
	}

	public void InitializeDefaults()
	{
		AttributeSelectionSettings = new AttributeSelectionSettings();
		// The default selection has no custom property columns, so an empty list is passed rather
		// than null.
		AttributeSelectionSettings.Initialize( DefaultSelection(), new List<AttributeSelectionCustomPropertyColumnItem>() );
		SetCondition( new EvaluationConditionFilterSettings() );
	}
}
