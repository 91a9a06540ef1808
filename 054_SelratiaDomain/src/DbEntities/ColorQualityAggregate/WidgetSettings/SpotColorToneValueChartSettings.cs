/*
 * Holds the settings of a spot-colour tone value chart on top of ToneValueChartSettingsBase. The
 * line style and the tolerance type are stored as enum values under aliases. Transient properties
 * turn those enums into objects through FromEnum each time they are read. ShowDotGain is fixed to
 * false for this chart. BlobVersion overrides the base property with ConstBlobVersion.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

[UseBlobMigrator( typeof(SpotColorToneValueChartSettingsBlobMigrator), ConstBlobVersion )]
public class SpotColorToneValueChartSettings : ToneValueChartSettingsBase, ISpotColorToneValueChartSettingsModel
{
	public const int ConstBlobVersion = 2;

	#region Implementation of ISpotToneValueChartSettings

	public override void InitializeDefaults()
	{
	}

	/// <summary>
	/// With no initializer, this starts at the enum's zero value.
	/// </summary>
	private ToneValueChartLineStyleEnum selectedToneValueChartLineStyleEnum;

	/// <summary>
	/// Computed on each read from the stored enum; the Transient attribute marks it apart from the
	/// aliased enum property below.
	/// </summary>
	[Transient]
	public ToneValueChartLineStyle SelectedToneValueChartLineStyle => ToneValueChartLineStyle.FromEnum( selectedToneValueChartLineStyleEnum );

	[ModelPropertyAttribute( PropertyAlias = "SeDoGaEn" )]
	public ToneValueChartLineStyleEnum SelectedToneValueChartLineStyleEnum
	{
		get => selectedToneValueChartLineStyleEnum;
		set => SetValue( ref selectedToneValueChartLineStyleEnum, value );
	}

	private bool showTolerance;
	[ModelPropertyAttribute( PropertyAlias = "ShTSctv" )]
	public bool ShowTolerance
	{
		get => showTolerance;
		set => SetValue( ref showTolerance, value );
	}

	private ToneValueChartToleranceTypeEnum selectedToneValueChartToleranceTypeEnum;

	[Transient]
	public ToneValueChartToleranceType SelectedToneValueChartToleranceType => ToneValueChartToleranceType.FromEnum( selectedToneValueChartToleranceTypeEnum );

	[ModelPropertyAttribute( PropertyAlias = "SeToVaToEn" )]
	public ToneValueChartToleranceTypeEnum SelectedToneValueChartToleranceTypeEnum
	{
		get => selectedToneValueChartToleranceTypeEnum;
		set => SetValue( ref selectedToneValueChartToleranceTypeEnum, value );
	}

	private bool fillArea;
	[ModelPropertyAttribute( PropertyAlias = "FillTSctv" )]
	public bool FillArea
	{
		get => fillArea;
		set => SetValue( ref fillArea, value );
	}

	/// <summary>
	/// Overrides the base with a constant false and has no setter, so dot gain cannot be turned on
	/// here.
	/// </summary>
	public override bool ShowDotGain => false;

	#endregion

	#region Implementation of IHasBlobVersion

	[ModelPropertyAttribute( PropertyAlias = "_BlVe" )]
	public override int BlobVersion { get; } = ConstBlobVersion;

	#endregion
}
