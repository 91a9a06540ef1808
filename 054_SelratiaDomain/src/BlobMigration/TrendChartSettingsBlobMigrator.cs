using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

/// <summary>
/// Denna klass används för att migrera blobbar "på vägen ut" från Coredesk.
/// </summary>
/// <remarks>När man skrivs om gamla typer till nya bör man skapa ett blob-migrationsverktyg som stegvis uppgraderar gamla typer till nya. 
/// Dessa verktyg används sedan endast <b>ut</b> från Coredesk för att uppgradera från äldre versioner.
/// Denna migrering är (egentligen) bara tänkt att köras vid uppgradering av licensen.</remarks>
public class TrendChartSettingsBlobMigrator : BlobJTokenMigrator
{
	public TrendChartSettingsBlobMigrator()
	{
		// One step is registered; a later format change needs a new step number added after this
		// one.
		AddMigrationStep(new MigrationStep(1, UpdateTypePath));
	}

	public void UpdateTypePath(JObject obj)
	{
		// Renaming or moving TrendChartSettings means updating this string, or migrated blobs will
		// no longer deserialize.
		obj["$type"] = new JValue("Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.TrendChartSettings, Selratia.Domain");
	}
}
