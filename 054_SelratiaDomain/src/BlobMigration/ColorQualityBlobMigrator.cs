/*
 * Removes the top-level "Fo" property when migrating from blob version 0; JObject.Remove does
 * nothing if it is absent.
 */
using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

public class ColorQualityBlobMigrator : BlobJTokenMigrator
{
    public ColorQualityBlobMigrator()
    {
        AddMigrationStep(new MigrationStep(fromVersion: 0, RemoveFolderPath));
    }

    public void RemoveFolderPath(JObject obj)
    {
        obj.Remove("Fo");
    }
}
