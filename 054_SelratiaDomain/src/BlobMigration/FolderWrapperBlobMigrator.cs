/*
 * Upgrades a folder container blob whose Co array wraps typed entries. Each report template
 * payload and each color quality entry is handed to its own migrator, and the result is written
 * back into the array.
 */
using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

public class FolderWrapperBlobMigrator : BlobJTokenMigrator
{
    public FolderWrapperBlobMigrator() : base()
    {
        AddMigrationStep(new MigrationStep(0, UpdateContainedTypes));
    }

    // The Container Blob is a JArray of JObjects with a `$type` and `Da`.
    // If `$type` contains `Colibri.Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate` 
    // we call the correct migrator
    public static void UpdateContainedTypes(JObject obj)
    {
        // Blobs without a Co array are left unchanged.
        if (obj["Co"] is not JArray jarray)
        {
            return;
        }

        for (var index = 0; index < jarray.Count; index++)
        {
            var item = jarray[index];
            if (item["$type"]?.ToString() ==
                "Colibri.Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate, Colibri.Domain" && item["Da"] != null)
            {
                // Da is serialized to JSON text, migrated to version 4 and parsed back, so only
                // the payload is replaced.
                item["Da"] = JToken.Parse(new ColorQualityReportTemplateBlobMigrator().Migrate(item["Da"].ToString(), 4));
            }   
            else if (item["$type"]?.ToString() == "Colibri.Domain.DbEntities.ColorQualityAggregate.ColorQuality, Colibri.Domain" && item["Fo"] != null)
            {
                // Color quality entries are migrated whole, and the index loop puts the parsed
                // result back at the same position.
                jarray[index] = JToken.Parse(new ColorQualityBlobMigrator().Migrate(item.ToString(),  1));
            }
        }
    }
}
