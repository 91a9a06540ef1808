/*
 * Fills each report template's Data object from its stored Blob string while templates are loaded.
 * DoWork walks the list and passes each non-blank Blob to CreateBlobQcJobFromBlob. That method
 * decompresses the text, runs it through a blob migration service for the target type,
 * deserializes the result, and falls back to a factory-made default object. A failure for one
 * entity is logged and leaves that entity's Data as it was, so the remaining templates still load.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Persistence.Common.Handlers.ColorQualityReportTemplateHandler
{
    public class LoadBlobColorQualityReportTemplateHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQualityReportTemplate
    {
        private readonly IObjectFactory objectFactory;
        private readonly IStreamCompressor streamCompressor;
        private readonly ISerializationService serializationService;
        private readonly IColibriLoggerSingleton colibriLoggerSingleton;

        public LoadBlobColorQualityReportTemplateHandler(IStreamCompressor streamCompressor, ISerializationService serializationService, IColibriLoggerSingleton colibriLoggerSingleton, IObjectFactory objectFactory)
        {
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
            this.colibriLoggerSingleton = colibriLoggerSingleton;
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// A null or empty list does nothing, and an entity whose Blob is null, empty or whitespace
        /// keeps its current Data.
        /// </summary>
        protected override void DoWork(IList<TEntity> reportTemplates)
        {
            if (reportTemplates != null && reportTemplates.Count > 0)
            {
                foreach (var entity in reportTemplates)
                {
                    if (!String.IsNullOrWhiteSpace(entity.Blob))
                    {
                        try
                        {
                            entity.Data = CreateBlobQcJobFromBlob(entity.Blob);
                        }
                        catch (Exception e)
                        {
                            colibriLoggerSingleton.Error(GetType(), e);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Public, so it can also be called outside the pipeline to turn a single blob string into
        /// a template data object.
        /// </summary>
        public ColorQualityReportTemplateBlob CreateBlobQcJobFromBlob(string blob)
        {
            var decompressedData = streamCompressor.DeCompress(blob);

            var migrationService = objectFactory.Create<IBlobMigrationService>();

            // The migration service is told the target type, so the decompressed text is adapted
            // to ColorQualityReportTemplateBlob before deserialization reads it.
            var migratedBlob = migrationService.Migrate(decompressedData, typeof(ColorQualityReportTemplateBlob));

            ColorQualityReportTemplateBlob data = null;

            // An empty migrated string skips deserialization; data stays null and the default
            // object below is used instead.
            if (migratedBlob != "")
            {
                data = serializationService.Deserialize<ColorQualityReportTemplateBlob>(migratedBlob, SerializationContext.BlobDeblob);
            }


            // Deserialization returning null leads here too, so both an empty migration result and
            // an empty deserialization end in the factory's default-valued blob.
            if (data == null)
            {
                data = objectFactory.Create<IColorQualityReportTemplateFactory>().CreateBlobWithDefaultValues();
            }

            return data;
        }
    }
}
