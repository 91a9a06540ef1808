/*
 * Stores the Evmeria Control settings as a serialised EvmeriaControlFileSetting in a fixed file
 * under the configuration path, read and written as UTF-8. GetFromConfig rereads the file on every
 * call and turns the text fields for the day count and the penalty weightings back into nullable
 * numbers. SetInConfig builds a complete setting from its arguments and overwrites the file. A
 * missing or unreadable file is replaced with a file of empty defaults. WriteToCache copies the
 * path and numeric values into the shared IEvmeriaControlSettingsCache.
 */
using System;
using System.Globalization;
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework;
using Selratia.Framework.Interfaces;

namespace Selratia.DORRORO.Colibri.Services.Config
{
    public class EvmeriaControlConfig : IEvmeriaControlConfig
    {
        private readonly ISerializationService serializationService;
        private readonly IColibriPaths colibriPaths;
        private readonly IEvmeriaControlSettingsCache evmeriaControlSettingsCache;

        private readonly IColibriLoggerSingleton logger;

        public EvmeriaControlConfig(ISerializationService serializationService, IColibriPaths colibriPaths, IColibriLoggerSingleton logger, IEvmeriaControlSettingsCache evmeriaControlSettingsCache)
        {
            this.serializationService = serializationService;
            this.colibriPaths = colibriPaths;
            this.logger = logger;
            this.evmeriaControlSettingsCache = evmeriaControlSettingsCache;
        }

        /// <summary>
        /// Reads the file once through GetEvmeriaControlFileSetting and maps its fields to the out
        /// values. The four numeric settings are stored as strings and are parsed with
        /// TryParseInvariant.
        /// </summary>
        public void GetFromConfig(out int? port, out string connectionString, out string colibriUserId, out string colibriEncryptedPassword, out string recipeSaveDestinationPathOverride, out string recipeSavePathSchemaOverride, out int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted, out double? deltaEPenaltyWeightingOverride, out double? batchAdditionPenaltyWeightingOverride, out double? metamerismPenaltyWeightingOverride)
        {
            var setting = GetEvmeriaControlFileSetting();

            port = setting.Port;
            connectionString = setting.ConnectionString;
            colibriUserId = setting.ColibriUsername;
            colibriEncryptedPassword = setting.ColibriPasswordEncrypted ;
            recipeSaveDestinationPathOverride = setting.RecipeSaveDestinationPathOverride;
            recipeSavePathSchemaOverride = setting.RecipeSavePathSchemaOverride;
            setting.NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted.TryParseInvariant(out numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted);
            setting.DeltaEPenaltyWeightingOverride.TryParseInvariant(out deltaEPenaltyWeightingOverride);
            setting.BatchAdditionPenaltyWeightingOverride.TryParseInvariant(out batchAdditionPenaltyWeightingOverride);
            setting.MetamerismPenaltyWeightingOverride.TryParseInvariant(out metamerismPenaltyWeightingOverride);
        }

        /// <summary>
        /// Replaces the whole file with values taken from the arguments. A caller that wants to
        /// change one value must pass the current values for all the rest.
        /// </summary>
        public void SetInConfig(int? port, string connectionString, string colibriUserId, string colibriEncryptedPassword, string recipeSaveDestinationPathOverride, string recipeSavePathSchemaOverride, int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted, double? deltaEPenaltyWeightingOverride, double? batchAdditionPenaltyWeightingOverride, double? metamerismPenaltyWeightingOverride)
        {
            // Numbers are written with invariant culture, so 2.5 becomes "2.5" and not "2,5" under
            // a comma-decimal locale. A null number is written as an empty string.
            var setting = new EvmeriaControlFileSetting()
            {
                Port = port,
                ConnectionString = connectionString,
                ColibriUsername = colibriUserId,
                ColibriPasswordEncrypted = colibriEncryptedPassword,
                RecipeSaveDestinationPathOverride = recipeSaveDestinationPathOverride,
                RecipeSavePathSchemaOverride = recipeSavePathSchemaOverride,
                NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted = numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted?.ToString(CultureInfo.InvariantCulture)?? "",
                DeltaEPenaltyWeightingOverride = deltaEPenaltyWeightingOverride?.ToString(CultureInfo.InvariantCulture) ?? "",
                BatchAdditionPenaltyWeightingOverride = batchAdditionPenaltyWeightingOverride?.ToString(CultureInfo.InvariantCulture) ?? "",
                MetamerismPenaltyWeightingOverride = metamerismPenaltyWeightingOverride?.ToString(CultureInfo.InvariantCulture) ?? "" ,
            };

            var serealizeSetting = serializationService.Serialize(setting, SerializationContext.FileExport);

            var path = GetSettingsFilePath();
            logger.InfoFormat($"Write DORRORO settings file, path: '{path}'");

            // WriteAllText creates or overwrites the file in UTF-8, the same encoding used when
            // reading it.
            System.IO.File.WriteAllText(path, serealizeSetting, GetEncoding());
        }

        /// <summary>
        /// Copies only the path overrides, the day count and the penalty weightings. The port,
        /// connection string, user and password in the cache are not touched here.
        /// </summary>
        public void WriteToCache()
        {
            GetFromConfig(out var _, out _, out _, out _, out var recipeDestinationPathOverride, out var recipeSavePathSchemaOverride, out var numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted, out var deltaEPenaltyWeighting, out var batchAdditionPenaltyWeighting, out var metamerismPenaltyWeighting);

            evmeriaControlSettingsCache.RecipeDestinationPathOverride = recipeDestinationPathOverride;
            evmeriaControlSettingsCache.RecipeSavePathSchemaOverride = recipeSavePathSchemaOverride;
            evmeriaControlSettingsCache.NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted = numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted;
            evmeriaControlSettingsCache.DeltaEPenaltyWeighting = deltaEPenaltyWeighting;
            evmeriaControlSettingsCache.BatchAdditionPenaltyWeighting = batchAdditionPenaltyWeighting;
            evmeriaControlSettingsCache.MetamerismPenaltyWeighting = metamerismPenaltyWeighting;
        }

        /// <summary>
        /// If the file is missing, it first writes defaults through SetInConfig so that the read
        /// which follows finds a file. If reading or deserialising fails, the error is logged, the
        /// file is overwritten with defaults and an empty setting is returned.
        /// </summary>
        private EvmeriaControlFileSetting GetEvmeriaControlFileSetting()
        {
            try
            {
                var path = GetSettingsFilePath() ?? "";
                logger.InfoFormat($"Try to load DORRORO settings file, path: '{path}'");

                if (!System.IO.File.Exists(path))
                {
                    SetInConfig(null, "", "", "", "", "", null, null, null, null);
                }

                var data = System.IO.File.ReadAllText(path, GetEncoding());
                var setting = serializationService.Deserialize<EvmeriaControlFileSetting>(data, SerializationContext.FileExport);
                return setting;
            }
            catch (Exception e)
            {
                logger.Error("Could not load setting.", e);
                SetInConfig(null, "", "", "", "", "", null, null, null, null);
                return new EvmeriaControlFileSetting();
            }
        }

        private static System.Text.Encoding GetEncoding()
        {
            return System.Text.Encoding.UTF8;
        }

        private string GetSettingsFilePath()
        {
            // Joins the fixed file name to ConfigurationPath with a backslash.
            var path = $"{this.colibriPaths.ConfigurationPath}\\B01Settings.json";
            return path;
        }
    }
}
