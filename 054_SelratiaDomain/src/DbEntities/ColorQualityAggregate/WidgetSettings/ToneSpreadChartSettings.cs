/*
 * Holds the settings of a tone spread chart on top of ToneValueChartSettingsBase. It stores a
 * tolerance switch and a line style enum; the enum is turned into a line style object through
 * FromEnum on each read. FillArea differs from the other properties: its setter writes the field
 * directly instead of going through SetValue. InitializeDefaults does nothing.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;


[UseBlobMigrator( typeof(ToneSpreadChartSettingsBlobMigrator), ConstBlobVersion )]
public class ToneSpreadChartSettings : ToneValueChartSettingsBase, IToneSpreadChartSettings
{
	public const int ConstBlobVersion = 2;

	#region Implementation of ISpotToneValueChartSettings

	/// <summary>
	/// Overrides the base BlobVersion with this class's own constant.
	/// </summary>
	[ModelPropertyAttribute( PropertyAlias = "_BlVe" )]
	public override int BlobVersion { get; } = ConstBlobVersion;

	public override void InitializeDefaults()
	{
	}

	private bool showTolerance;

	[ModelPropertyAttribute( PropertyAlias = "ShTo" )]
	public bool ShowTolerance
	{
		get => showTolerance;
		set => SetValue( ref showTolerance, value );
	}


	/// <summary>
	/// With no initializer, this starts at the enum's zero value.
	/// </summary>
	private ToneValueChartLineStyleEnum selectedToneValueChartLineStyleEnum;

	/// <summary>
	/// Recomputed from the stored enum on every read and marked Transient.
	/// </summary>
	[Transient]
	public ToneValueChartLineStyle SelectedToneValueChartLineStyle => ToneValueChartLineStyle.FromEnum( selectedToneValueChartLineStyleEnum );

	/// <summary>
	/// Uses the same alias, SeDoGaEn, as the line style enum in SpotColorToneValueChartSettings.
	/// </summary>
	[ModelPropertyAttribute( PropertyAlias = "SeDoGaEn" )]
	public ToneValueChartLineStyleEnum SelectedToneValueChartLineStyleEnum
	{
		get => selectedToneValueChartLineStyleEnum;
		set => SetValue( ref selectedToneValueChartLineStyleEnum, value );
	}


	private bool fillArea;

	[ModelPropertyAttribute( PropertyAlias = "" )]
	public bool FillArea
	{
		get => fillArea;
		// Assigns the field directly rather than through SetValue, unlike every other setter in
		// these settings classes.
		set => fillArea = value;
	}

	#endregion
}
