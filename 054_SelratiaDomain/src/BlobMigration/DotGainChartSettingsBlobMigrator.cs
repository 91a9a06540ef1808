/*
 * Upgrades a stored dot gain chart settings blob with one numbered step that points its $type at
 * the Colibri.Domain settings class.
 */
using Selratia.Domain.Interfaces.Services.BlobMigrator;
using Newtonsoft.Json.Linq;


namespace Selratia.Domain.BlobMigration;

public class DotGainChartSettingsBlobMigrator : BlobJTokenMigrator
{
    public DotGainChartSettingsBlobMigrator() : base()
    {
        AddMigrationStep(new MigrationStep(1, UpdateTypePath));
    }

    public void UpdateTypePath(JObject obj)
    {
        // The $type is overwritten whatever it held before.
        obj["$type"] = new JValue("Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.DotGainChartSettings, Colibri.Domain");
    }
}
