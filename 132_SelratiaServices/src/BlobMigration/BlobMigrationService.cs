/*
 * Upgrades a serialized settings blob to the current format chosen by a UseBlobMigrator attribute
 * on the settings type. Migrate reads the attribute and fetches the named migrator through a
 * process-wide cache, which creates instances with the object factory on first use. It then passes
 * the blob and the attribute's version to that migrator. Blobs with no attribute or no usable
 * migrator come back unchanged, while empty input or any failure yields an empty string.
 */
using System;
using System.Collections.Concurrent;
using Selratia.Domain.Attributes;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.BlobMigrator;
using BlobMigrator_IBlobMigrator = Selratia.Domain.Interfaces.Services.BlobMigrator.IBlobMigrator;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Services.BlobMigration;

public class BlobMigrationService : IBlobMigrationService
{
    private readonly IColibriLoggerSingleton log;
    private readonly IObjectFactory objectFactory;
    /// <summary>
    /// Static, so all service instances share one migrator per type; a null entry is stored too, so
    /// a type that is not a migrator is logged once and then skipped on later calls.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, BlobMigrator_IBlobMigrator> BlobMigratorCache = new();

    public BlobMigrationService(IColibriLoggerSingleton log, IObjectFactory objectFactory)
    {
        this.log = log;
        this.objectFactory = objectFactory;
    }

    public string Migrate(string blob, Type settingsType)
    {
        if (string.IsNullOrEmpty(blob))
        {
            return string.Empty;
        }

        try
        {
            var attr = (UseBlobMigrator)Attribute.GetCustomAttribute(settingsType, typeof(UseBlobMigrator));
            if (attr == null)
            {
                return blob;
            }

            var migrationService = GetBlobMigratorFromCache(attr.BlobMigratorType);
            if (migrationService == null)
            {
                return blob;
            }

            return migrationService.Migrate(blob, attr.Version);
        }
        catch (Exception e)
        {
            log.Warn("Error while migration json blob.", e);
            // A failure discards the blob: the caller receives an empty string, just as for null
            // or empty input, and a null settingsType ends up here as well.
            return string.Empty;
        }
    }

    private BlobMigrator_IBlobMigrator GetBlobMigratorFromCache(Type type)
    {
        if (!BlobMigratorCache.TryGetValue(type, out var migrationService))
        {
            migrationService = objectFactory.Create(type) as BlobMigrator_IBlobMigrator;
            
            if (migrationService == null)
            {
                log.DebugFormat("Registered '{0}' on attribute '{1}' is not of type '{2}'.", "BlobMigratorType",
                    nameof(UseBlobMigrator), "IBlobMigrator");
            }

            // If another thread added the type first, TryAdd fails and this call still returns its
            // own freshly created instance.
            BlobMigratorCache.TryAdd(type, migrationService);
        }

        return migrationService;
    }
}
