/*
 * Restores each JobSettings entity's LayoutSettings from its compressed Layout string. The text is
 * decompressed, passed through the blob migration service for JobLayoutSettings, and then
 * deserialized in the BlobDeblob context. A null or empty list does nothing. Failures for an
 * entity are swallowed and leave its LayoutSettings unchanged.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Newtonsoft.Json;

namespace Selratia.Persistence.Common.Handlers.JobSettingsHandler;

public class LoadJobLayoutSettingsHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobSettings
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;
    private readonly IBlobMigrationService blobMigrationService;

    public LoadJobLayoutSettingsHandler(IStreamCompressor streamCompressor,
        ISerializationService serializationService,
        IBlobMigrationService blobMigrationService)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
        this.blobMigrationService = blobMigrationService;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        if (entities is null || entities.Count <= 0)
        {
            return;
        }

        foreach (var e in entities)
        {
            if (string.IsNullOrEmpty(e.Layout))
            {
                continue;
            }

            try
            {
                // Unlike the other loaders, this one decompresses to a string rather than a
                // stream, because the migration step works on the text.
                var layoutJson = streamCompressor.DeCompress(e.Layout);
                
                // Apply migration if needed
                layoutJson = blobMigrationService.Migrate(layoutJson, typeof(JobLayoutSettings));
                
                // The migrated text is what gets deserialized, so migration must run after
                // decompression and before this call.
                var settings = serializationService.Deserialize<JobLayoutSettings>(layoutJson, SerializationContext.BlobDeblob);
                e.LayoutSettings = settings;
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
