namespace Selratia.Domain.BlobMigration;

/// <summary>
/// Leaves every blob unchanged whatever target version is asked for.
/// </summary>
public class DummyBlobMigrator : Selratia.Domain.Interfaces.Services.BlobMigrator.IBlobMigrator
{
    /// <summary>
    /// Returns a string that is the given blob but migrated
    /// to the given version. Should migrate step by step until the
    /// given version is reached.
    /// </summary>
    public string Migrate(string blob, int toVersion)
    {
        return blob;
    }
}
