/*
 * Upgrades a stored spot color tone value chart settings blob with one numbered step that
 * overwrites its $type with the Colibri.Domain class name.
 */
using Selratia.Domain.Interfaces.Services.BlobMigrator;
using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

public class SpotColorToneValueChartSettingsBlobMigrator : BlobJTokenMigrator
{
    public SpotColorToneValueChartSettingsBlobMigrator() : base()
    {
        AddMigrationStep(new MigrationStep(1, UpdateTypePath));
    }

    public void UpdateTypePath(JObject obj)
    {
        obj["$type"] = new JValue("Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.SpotColorToneValueChartSettings, Colibri.Domain");
    }
}
