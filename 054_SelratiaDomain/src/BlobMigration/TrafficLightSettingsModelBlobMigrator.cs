/*
 * Adds one migration step, numbered 1, that overwrites the JSON object's "$type" with the
 * assembly-qualified name of TrafficLightSettingsModel.
 */
using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

public class TrafficLightSettingsModelBlobMigrator : BlobJTokenMigrator
{
	public TrafficLightSettingsModelBlobMigrator()
	{
		AddMigrationStep(new MigrationStep(1, UpdateTypePath));
	}

	public void UpdateTypePath(JObject obj)
	{
		obj["$type"] = new JValue("Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.TrafficLightSettingsModel, Selratia.Domain");
	}
}
