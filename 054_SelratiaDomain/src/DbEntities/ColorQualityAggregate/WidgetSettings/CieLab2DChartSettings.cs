/*
 * Settings for the two-dimensional CIE Lab chart. All of its content comes from
 * AbstractCieLabChartSettings; this class only adds the stored blob version, 2, and names
 * CieLab2DChartSettingsBlobMigrator for it.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Library.Backend.Abstractions;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

[UseBlobMigrator(typeof(CieLab2DChartSettingsBlobMigrator), 2)]
public class CieLab2DChartSettings : AbstractCieLabChartSettings, ICieLab2DChartSettingsModel
{
	public const int ConstBlobVersion = 2;

	[ModelPropertyAttribute(PropertyAlias = "_BlVe")]
	public override int BlobVersion { get; } = ConstBlobVersion;
}
