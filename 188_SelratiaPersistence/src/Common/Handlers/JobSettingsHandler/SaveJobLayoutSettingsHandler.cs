/*
 * Prepares and compresses each JobSettings entity's LayoutSettings into its Layout string. It
 * first walks the tabs, their layout pages and each page's gridster items, and writes every item's
 * Settings into that item's SettingsBlob using the widget settings serializer. It then serializes
 * the whole LayoutSettings into the compressor's stream. Failures for an entity are logged, and
 * the next entity is still processed.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.Interfaces;
using Newtonsoft.Json;

namespace Selratia.Persistence.Common.Handlers.JobSettingsHandler;

public class SaveJobLayoutSettingsHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobSettings
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;
    private readonly IWidgetSettingsSerializationService widgetSettingsSerializationService;

    public SaveJobLayoutSettingsHandler(IStreamCompressor streamCompressor,
        ISerializationService serializationService,
        IWidgetSettingsSerializationService widgetSettingsSerializationService,
        IColibriLoggerSingleton logger)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
        this.widgetSettingsSerializationService = widgetSettingsSerializationService;
        this.logger = logger;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        if (entities is null || entities.Count <= 0)
        {
            return;
        }

        foreach (var entity in entities)
        {
            if (entity.LayoutSettings is null)
            {
                continue;
            }

            try
            {
                // Without tab settings the whole entity is skipped, including the final
                // compression, so Layout keeps its old value.
                if (entity.LayoutSettings.JobLayoutTabSettings is null)
                {
                    logger.Debug("No job layout settings.");
                    continue;
                }

                // A null Tabs collection throws here, and the catch logs it; Layout is then not
                // updated for this entity.
                foreach (var tab in entity.LayoutSettings.JobLayoutTabSettings.Tabs)
                {
                    if (tab is null)
                    {
                        logger.Debug("No tab.");
                        continue;
                    }

                    if (tab.LayoutPages is null)
                    {
                        logger.Debug("No layout pages.");
                        continue;
                    }

                    foreach (var page in tab.LayoutPages)
                    {
                        if (page is null)
                        {
                            logger.Debug("No layout page.");
                            continue;
                        }

                        // A null JobGridsterItems collection throws and is caught the same way.
                        // SettingsBlob values written for earlier items stay changed even though
                        // Layout is not rewritten.
                        foreach (var gridsterItem in page.JobGridsterItems)
                        {
                            if (gridsterItem?.Settings is null)
                            {
                                logger.Debug("No job gridster item (settings).");
                                continue; // note: move on! this is allowed! not all widgets have settings!
                            }

                            // Item blobs are filled in before the outer serialization below, so
                            // that serialization sees the current SettingsBlob values.
                            gridsterItem.SettingsBlob = widgetSettingsSerializationService.Serialize(gridsterItem.Settings);
                        }
                    }
                }

                // This step runs only after every reachable item blob is set. If it throws, Layout
                // keeps its previous value.
                var result = streamCompressor.Compress(stream =>
                    serializationService.Serialize(entity.LayoutSettings, stream, SerializationContext.BlobDeblob)
                );
                entity.Layout = result;
            }
            catch (Exception e)
            {
                // Only the exception is logged, with no entity detail; the loop continues with the
                // next entity.
                logger.Error(e);
            }
        }
    }
}
