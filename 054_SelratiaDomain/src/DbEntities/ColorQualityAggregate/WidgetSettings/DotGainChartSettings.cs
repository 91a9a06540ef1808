/*
 * Stores the dot gain chart settings on top of ToneValueChartSettingsBase: whether tolerance is
 * shown, the line style, area filling and which process color is selected. Each stored value sits
 * in a private field and is written through the inherited SetValue. The line style is kept as an
 * enum and is turned into a ToneValueChartLineStyle only when read. The five Guid constants name
 * the color selections, and SelectionAll is the starting selection.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using System;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

[UseBlobMigrator(typeof(DotGainChartSettingsBlobMigrator), 2)]
public class DotGainChartSettings : ToneValueChartSettingsBase, IDotGainChartSettingsModel
{
	/// <summary>
	/// Kept equal to the 2 given to UseBlobMigrator above; BlobVersion returns it.
	/// </summary>
	public const int ConstBlobVersion = 2;

	public static readonly Guid SelectionCyan = new ("c043d19d-be10-4947-8af3-6fa9c5e1cec7");

	public static readonly Guid SelectionMagenta = new ("552fb51a-3125-4cdb-aa4d-c3b63ad7b65d");

	public static readonly Guid SelectionYellow = new ("872de620-9914-4f06-b40f-fcaf1fa1b4af");

	public static readonly Guid SelectionBlack = new ("3114af8f-20ee-448e-91e7-8eaa66f0c329");

	public static readonly Guid SelectionAll = new ("16e509f6-ae8b-484d-809c-4ebfe0180ea0");

	private bool showTolerance;

	private ToneValueChartLineStyleEnum selectedToneValueChartLineStyleEnum;

	private bool fillArea;

	/// <summary>
	/// Starts on SelectionAll. SelectedProcessColorOid accepts any Guid, not only the five
	/// constants.
	/// </summary>
	private Guid selectedProcessColorOid = SelectionAll;

	public override void InitializeDefaults()
	{
	}

	[ModelPropertyAttribute(PropertyAlias = "ShTo")]
	public bool ShowTolerance
	{
		get => showTolerance;
		set => SetValue(ref showTolerance, value);
	}

	[TransientAttribute]
	public ToneValueChartLineStyle SelectedToneValueChartLineStyle => ToneValueChartLineStyle.FromEnum(selectedToneValueChartLineStyleEnum);

	[ModelPropertyAttribute(PropertyAlias = "SeDoGaEn")]
	public ToneValueChartLineStyleEnum SelectedToneValueChartLineStyleEnum
	{
		get => selectedToneValueChartLineStyleEnum;
		set => SetValue(ref selectedToneValueChartLineStyleEnum, value);
	}

	/// <summary>
	/// Like the other setters, this one goes through SetValue.
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "")]
	public bool FillArea { get => fillArea; set => SetValue(ref fillArea, value); }

	[ModelPropertyAttribute(PropertyAlias = "SePrCo")]
	public Guid SelectedProcessColorOid
	{
		get => selectedProcessColorOid;
		set => SetValue(ref selectedProcessColorOid, value);
	}

	[ModelPropertyAttribute(PropertyAlias = "_BlVe")]
	public override int BlobVersion { get; } = ConstBlobVersion;

}
