/*
 * Rebuilds a typed item list from a pipe-delimited clipboard string. ItemListFromString checks the
 * field count and passes the seventh field to DecompressData. DecompressData decompresses it,
 * parses it as a JSON array, runs each element through the blob migration service for the target
 * type, and deserializes the rebuilt array with the clipboard export context. A wrong field count
 * yields null. Any failure inside decompression, parsing, migration or deserialization is logged
 * as a warning and yields an empty list, so callers can tell a malformed envelope from an
 * unreadable payload.
 */
namespace Selratia.Services.ApplicationUtils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Selratia.Domain;
    using Selratia.Domain.Abstractions;
    using Selratia.Domain.Abstractions.Constants;
    using Selratia.Domain.Abstractions.Interfaces;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework;

    using Newtonsoft.Json.Linq;

    public class EntityStringifierService : IEntityStringifierService
    {
        #region Constructors and Destructors

        public EntityStringifierService(IColibriLoggerSingleton log, IStreamCompressor streamCompressor, ISerializationService serializationService, IBlobMigrationService blobMigrationService)
        {
            this.log = log;
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
            this.blobMigrationService = blobMigrationService;
        }

        #endregion

        #region Public Methods and Operators

/// <summary>
///     We use here JArray and therefore the items need to implement IJsonAware
/// </summary>
        public IList<T> ItemListFromString<T>(string stringifiedElement)
        {
            // Split runs outside any try, so a null argument throws here. For
            // "a|b|c|d|e|f|payload" there are seven parts and splits[6] is "payload"; six or eight
            // parts return null.
            var splits = stringifiedElement.Split('|');
            if (splits.Length != 7)
            {
                return null;
            }

            return this.DecompressData<T>(splits[6]);
        }

        #endregion

        #region Methods

/// <summary>
///     We use here JArray and therefore the items need to implement IJsonAware
/// </summary>
        private IList<T> DecompressData<T>(string compressedData)
        {
            try
            {
                var uncompressd = this.streamCompressor.DeCompress(compressedData);

                // Each element is migrated as its own JSON text for typeof(T) and parsed back.
                // ToArray forces every migration to run here, inside the try, so its failures
                // reach the catch below.
                var content = JArray.Parse(uncompressd)
                    .Select(
                        j => this.blobMigrationService.Migrate(j.ToString(), typeof(T)))
                    .Select(JToken.Parse).ToArray();

                var anArray = new JArray(content);
                var data = this.serializationService.Deserialize<IList<T>>(anArray.ToString(), SerializationContext.ClipboardExport);

                return data;
            }
            catch (Exception e)
            {
                this.log.Warn("Could not deserialize data.", e);
                return new List<T>();
            }
        }

        #endregion

#region Fields

        private readonly ISerializationService serializationService;

        private readonly IStreamCompressor streamCompressor;

        private readonly IColibriLoggerSingleton log;

        private readonly IBlobMigrationService blobMigrationService;

#endregion
    }
}
