/*
 * Holds the display options of a spectrum chart widget. Each option is a property whose setter
 * goes through NotifyingObject's SetValue and which carries a short ModelPropertyAttribute alias.
 * It also holds the evaluation condition filter and the obsolete condition id. Three nullable
 * options, DifferentColors, ShowOverWhite and ShowOverBlack, repair themselves on read: if the
 * field is null, the getter stores true and returns it. So a null assigned through the setter
 * reads back as true. InitializeDefaults does nothing, and all defaults come from the field
 * initializers.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

[UseBlobMigrator( typeof(SpectrumChartSettingsBlobMigrator), ConstBlobVersion )]
public class SpectrumChartSettings : NotifyingObject, ISpectrumChartSettingsModel
{
	public const int ConstBlobVersion = 3;

	#region Implementation of ISpectrumChartSettings

	public void InitializeDefaults()
	{
	}

	/// <summary>
	/// No initializer, so the legend starts off.
	/// </summary>
	private bool legend;
	[ModelPropertyAttribute( PropertyAlias = "Le" )]
	public bool Legend
	{
		get => legend;
		set => SetValue( ref legend, value );
	}

	/// <summary>
	/// Background is the only option with a DefaultValue attribute, and its value matches the field
	/// initializer.
	/// </summary>
	private bool background = true;
	[ModelPropertyAttribute( PropertyAlias = "Ba" )]
	[DefaultValue( true )]
	public bool Background
	{
		get => background;
		set => SetValue( ref background, value );
	}

	private bool showAll = true;
	[ModelPropertyAttribute( PropertyAlias = "ShAl" )]
	[Obsolete]
	public bool ShowAll
	{
		get => showAll;
		set => SetValue( ref showAll, value );
	}

	/// <summary>
	/// Starts false, while HighlightSelected below starts true.
	/// </summary>
	private bool showOnlySelected;
	[ModelPropertyAttribute( PropertyAlias = "ShOnSe" )]
	public bool ShowOnlySelected
	{
		get => showOnlySelected;
		set => SetValue( ref showOnlySelected, value );
	}

	private bool highlightSelected = true;
	[ModelPropertyAttribute( PropertyAlias = "HiSe" )]
	public bool HighlightSelected
	{
		get => highlightSelected;
		set => SetValue( ref highlightSelected, value );
	}

	private bool? differentColors = true;
	[ModelPropertyAttribute( PropertyAlias = "DiCo" )]
	public bool? DifferentColors
	{
		// A null field is replaced with true by direct field assignment, bypassing SetValue; for
		// example, after DifferentColors = null, the next read returns true and the field holds
		// true.
		get => differentColors ?? ( differentColors = true );
		set => SetValue( ref differentColors, value );
	}

	private bool showAbsorbance;
	[ModelPropertyAttribute( PropertyAlias = "ShAb" )]
	public bool ShowAbsorbance
	{
		get => showAbsorbance;
		set => SetValue( ref showAbsorbance, value );
	}

	private bool showDataPoints;
	[ModelPropertyAttribute( PropertyAlias = "ShDaPo" )]
	public bool ShowDataPoints
	{
		get => showDataPoints;
		set => SetValue( ref showDataPoints, value );
	}

	private bool adaptMaxExtent;
	[ModelPropertyAttribute( PropertyAlias = "AdMaEx" )]
	public bool AdaptMaxExtent
	{
		get => adaptMaxExtent;
		set => SetValue( ref adaptMaxExtent, value );
	}

	private bool showTarget;
	[ModelPropertyAttribute( PropertyAlias = "ShTa" )]
	public bool ShowTarget
	{
		get => showTarget;
		set => SetValue( ref showTarget, value );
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
		// The first read stores a new empty filter in the field directly, so SetCondition never
		// works on null.
		get => evaluationConditionFilter ?? ( evaluationConditionFilter = new EvaluationConditionFilterSettings() );
		set => SetValue( ref evaluationConditionFilter, value );
	}

	public void SetCondition(IEvaluationCondition evaluationCondition)
	{
		ArgumentNullException.ThrowIfNull( evaluationCondition );

		// Passes the condition to the existing filter's TakeOverEvaluations rather than replacing
		// the filter object.
		EvaluationConditionFilter.TakeOverEvaluations( evaluationCondition );
	}

	private bool? showOverWhite = true;
	[ModelPropertyAttribute( PropertyAlias = "ShOw" )]
	public bool? ShowOverWhite
	{
		// Same repair as DifferentColors: a null field reads back as true and is stored as true.
		get => showOverWhite ?? ( showOverWhite = true );
		set => SetValue( ref showOverWhite, value );
	}

	private bool? showOverBlack = true;
	[ModelPropertyAttribute( PropertyAlias = "ShOb" )]
	public bool? ShowOverBlack
	{
		// Same repair as DifferentColors: a null field reads back as true and is stored as true.
		get => showOverBlack ?? ( showOverBlack = true );
		set => SetValue( ref showOverBlack, value );
	}

	#endregion

	#region Implementation of IHasBlobVersion

	[ModelPropertyAttribute( PropertyAlias = "_BlVe" )]
	public int BlobVersion { get; } = ConstBlobVersion;

	#endregion
}
