using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

/// <summary>
/// Denna klass används för att migrera blobbar "på vägen ut" från Coredesk.
/// </summary>
/// <remarks>När man skrivs om gamla typer till nya bör man skapa ett blob-migrationsverktyg som stegvis uppgraderar gamla typer till nya. 
/// Dessa verktyg används sedan endast <b>ut</b> från Coredesk för att uppgradera från äldre versioner.
/// Denna migrering är (egentligen) bara tänkt att köras vid uppgradering av licensen.</remarks>
public class TargetStripComparisonChartSettingsModelBlobMigrator : BlobJTokenMigrator
{
	public TargetStripComparisonChartSettingsModelBlobMigrator()
	{
		// Steps 1 to 3 all apply the same rewrite, so a blob saved at any of those earlier
		// versions ends up carrying the current type name.
		AddMigrationStep(new MigrationStep(1, UpdateTypePath));
		AddMigrationStep(new MigrationStep(2, UpdateTypePath));
		AddMigrationStep(new MigrationStep(3, UpdateTypePath));
	}

	public void UpdateTypePath(JObject obj)
	{
		// Overwrites any existing "$type" and leaves all other properties untouched, so the
		// payload must already match the current type's shape.
		obj["$type"] = new JValue("Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.TargetStripComparisonChartSettingsModel, Selratia.Domain");
	}
}
