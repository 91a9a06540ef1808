using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

/// <summary>
/// Denna klass används för att migrera blobbar "på vägen ut" från Coredesk.
/// </summary>
/// <remarks>När man skrivs om gamla typer till nya bör man skapa ett blob-migrationsverktyg som stegvis uppgraderar gamla typer till nya. 
/// Dessa verktyg används sedan endast <b>ut</b> från Coredesk för att uppgradera från äldre versioner.
/// Denna migrering är (egentligen) bara tänkt att köras vid uppgradering av licensen.</remarks>
public class ToneSpreadChartSettingsBlobMigrator : BlobJTokenMigrator
{
	public ToneSpreadChartSettingsBlobMigrator()
	{
		// Only one step is registered, so version 1 is the only upgrade this migrator performs.
		AddMigrationStep(new MigrationStep(1, UpdateTypePath));
	}

	public void UpdateTypePath(JObject obj)
	{
		// The assembly-qualified name must match the current type exactly, or Json.NET cannot
		// resolve the type when it reads "$type".
		obj["$type"] = new JValue("Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.ToneSpreadChartSettings, Selratia.Domain");
	}
}
