/*
 * When a blob at version 1 or lower is migrated past version 1, the step overwrites its top-level
 * $type entry with a fixed 3D chart settings type path.
 */
using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

public class CieLab3DChartSettingsBlobMigrator : BlobJTokenMigrator
{
    public CieLab3DChartSettingsBlobMigrator()
    {
        AddMigrationStep(new MigrationStep(fromVersion: 1, UpdateTypePath));
    }

    public void UpdateTypePath(JObject obj)
    {
        obj["$type"] = new JValue("Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.CieLab3DChartSettings, Colibri.Domain");
    }
}
