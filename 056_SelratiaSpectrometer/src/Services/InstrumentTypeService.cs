using Selratia.Framework.StringUtils;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selratia.Spectrometer.Services
{
    /// <summary>
    /// Resolves device-reported names to instrument types. Results are cached per exact name string
    /// and shared across threads.
    /// </summary>
    public class InstrumentTypeService : IInstrumentTypeService
    {
        /// <summary>
        /// Alternative (non-canonical) IDs mapped to their actual <see cref="InstrumentType"/>.
        /// </summary>
        private static readonly Dictionary<string, InstrumentType> AlternativeIds = new()
        {
            { "Spectro 700", InstrumentType.Selvera700 },
            { "Spectro 750", InstrumentType.Selvera750 },
            { "Spectro 1000", InstrumentType.Selvera1000 },
            { "Spectro 1050", InstrumentType.Selvera1050 },
            { "P200", InstrumentType.SelveraP200 },
            { "P300", InstrumentType.SelveraP300 },
        };

        private static readonly IEnumerable<InstrumentType> InstrumentCollectionInternal =
            InstrumentType.All().Where(i => i != InstrumentType.Wildcard);

        /// <summary>
        /// Keyed by the raw, un-normalized name, so "P 200" and "p200" get separate entries. Access
        /// is guarded by locking on this table itself.
        /// </summary>
        private readonly Dictionary<string, InstrumentType> aliasTable = [];

        // New list holding all supported instruments
        public List<InstrumentType> InstrumentCollection => [.. InstrumentCollectionInternal];

        /// <inheritdoc />
        public int GetMatchPoints(string name1, string name2)
        {
            name1 = Normalize(name1);
            name2 = Normalize(name2);

            return LevenshteinDistance.Distance(name1, name2);
        }

        // Keeps only alphanumeric characters, and lowercases everything.
        private static string Normalize(string text)
        {
            // Null or whitespace-only input becomes empty, so the distance then equals the other
            // name's normalized length.
            if (string.IsNullOrWhiteSpace(text))
            {
                return "";
            }

            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (char.IsLetterOrDigit(c))
                {
                    // For example, "Spectro-750 " becomes "spectro750".
                    sb.Append(char.ToLower(c));
                }
            }

            return sb.ToString();
        }

        /// <inheritdoc />
        public InstrumentType GetClosestInstrumentType(string name)
        {
            return GetClosestInstrumentType(name, int.MaxValue);
        }

        /// <inheritdoc />
        public InstrumentType GetClosestInstrumentType(string name, int maxDistance)
        {
            // Null or empty input returns UNKNOWN, whereas a name with no match within maxDistance
            // returns null.
            if (string.IsNullOrEmpty(name))
            {
                return InstrumentType.UNKNOWN;
            }

            // Step 0: short-circuit if the name is a known alternative ID.
            if (AlternativeIds.TryGetValue(name, out InstrumentType alternative))
            {
                return alternative;
            }

            InstrumentType result;
            lock (aliasTable)
            {
                // Step 1: compute and cache the best match on first call for this name
                if (!aliasTable.ContainsKey(name))
                {
                    int bestDistance = int.MaxValue;

                    // Iterate over all known instrument types and find the one with the smallest Levenshtein distance to the input name
                    foreach (var instrument in InstrumentCollectionInternal)
                    {
                        int distance = GetMatchPoints(name, instrument.InstrumentId);
                        // Strict less-than keeps the earlier instrument in enumeration order when
                        // distances tie.
                        if (distance <= maxDistance && distance < bestDistance)
                        {
                            bestDistance = distance;
                            aliasTable[name] = instrument;
                        }
                    }
                }

                // An entry is stored under the threshold of whichever call computed it first, so
                // it is rechecked against this caller's maxDistance. No entry is stored when
                // nothing was in range, so later calls search again.
                result = aliasTable.GetValueOrDefault(name);
                // Step 2: verify the cached entry still satisfies the caller's threshold
                if (result == null || GetMatchPoints(result.InstrumentId, name) > maxDistance)
                {
                    return null;
                }
            }

            return result;
        }
    }
}
