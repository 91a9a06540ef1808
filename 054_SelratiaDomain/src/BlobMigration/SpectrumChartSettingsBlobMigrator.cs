/*
 * Upgrades a stored spectrum chart settings blob. Steps 1 and 2 both run the same method, each
 * overwriting $type with the Colibri.Domain settings class name, so the second run changes
 * nothing.
 */
using Selratia.Domain.Interfaces.Services.BlobMigrator;
using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

public class SpectrumChartSettingsBlobMigrator : BlobJTokenMigrator
{
    public SpectrumChartSettingsBlobMigrator() : base()
    {
        AddMigrationStep(new MigrationStep(1, UpdateTypePath));
        AddMigrationStep(new MigrationStep(2, UpdateTypePath));
    }

    public void UpdateTypePath(JObject obj)
    {
        obj["$type"] = new JValue("Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.SpectrumChartSettings, Colibri.Domain");
    }
}
