/*
 * Builds a CustomNamingMap from a dictionary keyed by culture name, whose values map tags to
 * substitute texts. Create resolves each culture key through GetCultureInfo and adds each tag/text
 * pair for that culture. Unknown cultures, null inner dictionaries and rejected additions are
 * logged and skipped, so the result keeps every valid entry instead of failing as a whole.
 */
using Selratia.Framework.CustomNaming;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selratia.Domain.Localization
{
    public class CustomNamingMapService : ICustomNamingMapService
    {
        private readonly IColibriLoggerSingleton logger;

        public CustomNamingMapService(IColibriLoggerSingleton logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// A null input returns an empty map, not null.
        /// </summary>
        public CustomNamingMap Create(Dictionary<string, Dictionary<string, string>> multiDictionary)
        {
            var tbl = new CustomNamingMap();

            if (multiDictionary == null)
            {
                return tbl;
            }

            foreach (var cultureRepresentations in multiDictionary)
            {
                // If the key does not resolve, the whole inner dictionary for it is skipped.
                var cultureInfo = GetCultureInfo(cultureRepresentations.Key);
                if (cultureInfo == null)
                {
                    continue;
                }

                if (cultureRepresentations.Value == null)
                {
                    logger.ErrorFormat("cultureInfoStringTagSubstitutionDictionary is null");

                    continue;
                }

                foreach (var tagSubstitution in cultureRepresentations.Value)
                {
                    // A pair that TryAdd rejects is logged with its culture key, and the loop
                    // moves on to the next tag.
                    if (!tbl.TryAdd(tagSubstitution.Key, cultureInfo, tagSubstitution.Value))
                    {
                        logger.ErrorFormat("Cannot add {0} - {1} to CustomNamingMap (culture info={2})", tagSubstitution.Key, tagSubstitution.Value, cultureRepresentations.Key);
                    }
                }
            }

            return tbl;
        }

        /// <summary>
        /// A null or unknown name is logged and turned into null rather than an exception; other
        /// exception types are not caught.
        /// </summary>
        private CultureInfo GetCultureInfo(string cultureInfoString)
        {
            try
            {
                return CultureInfo.GetCultureInfo(cultureInfoString);
            }
            catch (ArgumentNullException)
            {
                logger.ErrorFormat("null key");
                return null;
            }
            catch (CultureNotFoundException)
            {
                logger.ErrorFormat("not a culture info {0})", cultureInfoString);
                return null;
            }
        }
    }
}
