/*
 * Holds the view settings of the three-dimensional CIE Lab chart on top of
 * AbstractCieLabChartSettings: camera mode, grid and axis-cross toggles, and the camera's radius
 * and two angles. Each value lives in a backing field with its starting value, and each setter
 * writes through the inherited SetValue.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Library.Backend.Abstractions;
using System.ComponentModel;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

[UseBlobMigrator(typeof(CieLab3DChartSettingsBlobMigrator), 2)]
public class CieLab3DChartSettings : AbstractCieLabChartSettings, ICieLab3DChartSettingsModel
{
	public const int ConstBlobVersion = 2;

	public const string Perspective = "perspective";

	public const string Orthographic = "orthographic";

	/// <summary>
	/// Camera is a free string and its setter accepts any text; Perspective and Orthographic are
	/// the only modes defined here, and Perspective is the starting one.
	/// </summary>
	private string camera = Perspective;
	private bool showGrid = true;
	private bool showAxisCross = true;
	/// <summary>
	/// These starting values match the DefaultValue attributes on their properties (250, 27, 27,
	/// true). Keep any change here in step with the attribute.
	/// </summary>
	private double cameraRadius = 250d;
	private double phi = 27d;
	private double theta = 27d;

	[ModelPropertyAttribute(PropertyAlias = "Ca")]
	public string Camera
	{
		get => camera;
		set => SetValue(ref camera, value);
	}

	[ModelPropertyAttribute(PropertyAlias = "ShGr")]
	[DefaultValue(true)]
	public bool ShowGrid
	{
		get => showGrid;
		set => SetValue(ref showGrid, value);
	}

	[ModelPropertyAttribute(PropertyAlias = "ShAxCr")]
	[DefaultValue(true)]
	public bool ShowAxisCross
	{
		get => showAxisCross;
		set => SetValue(ref showAxisCross, value);
	}

	[ModelPropertyAttribute(PropertyAlias = "CaRa")]
	[DefaultValue(250)]
	public double CameraRadius
	{
		get => cameraRadius;
		set => SetValue(ref cameraRadius, value);
	}

	[ModelPropertyAttribute(PropertyAlias = "Ph")]
	[DefaultValue(27)]
	public double Phi
	{
		get => phi;
		set => SetValue(ref phi, value);
	}

	[ModelPropertyAttribute(PropertyAlias = "Th")]
	[DefaultValue(27)]
	public double Theta
	{
		get => theta;
		set => SetValue(ref theta, value);
	}

	[ModelPropertyAttribute(PropertyAlias = "_BlVe")]
	public override int BlobVersion { get; } = ConstBlobVersion;
}
