/*
 * Upgrades a stored single target settings blob with one numbered step that overwrites its $type
 * with the Colibri.Domain settings class name.
 */
using Selratia.Domain.Interfaces.Services.BlobMigrator;
using Newtonsoft.Json.Linq;


namespace Selratia.Domain.BlobMigration;

public class SingleTargetSettingsModelBlobMigrator : BlobJTokenMigrator
{
    public SingleTargetSettingsModelBlobMigrator() : base()
    {
        AddMigrationStep(new MigrationStep(1, UpdateTypePath));
    }

    public void UpdateTypePath(JObject obj)
    {
        obj["$type"] =
            new JValue("Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.SingleTargetSettingsModel, Colibri.Domain");
    }
}
