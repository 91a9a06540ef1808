using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

/// <summary>
/// Updates the stored type path of the chart settings, so that settings saved with an older type path survive.
/// </summary>
public class CieLab2DChartSettingsBlobMigrator : BlobJTokenMigrator
{
    public CieLab2DChartSettingsBlobMigrator()
    {
        // Runs only for blobs at version 1 or lower that are migrated to version 2 or higher.
        AddMigrationStep(new MigrationStep(fromVersion: 1, UpdateTypePath));
    }

    public void UpdateTypePath(JObject obj)
    {
        // Newtonsoft reads "$type" to choose the concrete type during deserialization.
        obj["$type"] = new JValue("Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.CieLab2DChartSettings, Colibri.Domain");
    }
}
