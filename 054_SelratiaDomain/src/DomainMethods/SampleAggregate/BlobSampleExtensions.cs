/*
 * Looks up a blob sample's target TVI or ISO density for one breakdown level, using
 * semicolon-separated strings of levels and values. Each getter parses both strings with
 * GetDoubleValuesFromSemicolonSeparatedString, finds the level's index and maps that index into
 * the value list. A missing, unparseable or out-of-range case gives null rather than throwing. TVI
 * values pair one-to-one with levels, while each density list has one extra leading entry, so
 * density lookups shift by one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Factory;

using Selratia.Framework;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.DomainMethods.SampleAggregate
{
    public static class BlobSampleExtensions
    {
        public static double? GetTargetTvi(this IReadOnlyBlobSample blobSample, double breakdownLevel, IColibriLogger logger = null)
        {
            // Levels above 99.9 have no TVI target, so this returns null before parsing; the
            // density getters return their first value in that case instead.
            if (breakdownLevel > 99.9)
            {
                return null;
            }
            
            var levels = blobSample.GetBreakdownLevels().GetDoubleValuesFromSemicolonSeparatedString(logger);
            if (levels.Count == 0)
            {
                return null;
            }

            var tviValues = blobSample.GetTargetTviValues().GetDoubleValuesFromSemicolonSeparatedString(logger);
            // TVI values pair one-to-one with levels: levels "80;50" with TVI "12;16" give 16 for
            // level 50. A count mismatch returns null, including one caused by a skipped
            // unparseable entry.
            if (levels.Count != tviValues.Count)
            {
                return null;
            }

            // The match uses FloatingPointExtensions.Equal rather than ==, and -1 means the level
            // is not in the list.
            var indexFound = levels.FindIndex(i => FloatingPointExtensions.Equal(i, breakdownLevel));

            if (indexFound >= tviValues.Count || indexFound < 0)
            {
                return null;
            }

            return tviValues[indexFound];
        }

        public static double? GetTargetDensityIsoE(this IReadOnlyBlobSample blobSample, double breakdownLevel, IColibriLogger logger = null)
        {
            var levels = blobSample.GetBreakdownLevels().GetDoubleValuesFromSemicolonSeparatedString(logger);
            if (levels.Count == 0)
            {
                return null;
            }

            var isoEValues = blobSample.GetTargetDensityIsoEValues().GetDoubleValuesFromSemicolonSeparatedString(logger);
            if (isoEValues.Count == 0)
            {
                return null;
            }

            // The density list holds one more entry than the levels: index 0 serves levels above
            // 99.9, and entry i+1 belongs to level i.
            if (breakdownLevel > 99.9)
            {
                return isoEValues[0];
            }

            var indexFound = levels.FindIndex(i => FloatingPointExtensions.Equal(i, breakdownLevel));
            if (indexFound < 0)
            {
                return null;
            }

            // Example: levels "80;60;40" and values "1.5;1.2;0.9;0.6" with level 60 find index 1,
            // so value index 2 gives 0.9.
            var indexWhite = indexFound + 1;
            if (indexWhite >= isoEValues.Count)
            {
                return null;
            }

            return isoEValues[indexWhite];
        }

        public static double? GetTargetDensityIsoT(this IReadOnlyBlobSample blobSample, double breakdownLevel, IColibriLogger logger = null)
        {
            var levels = blobSample.GetBreakdownLevels().GetDoubleValuesFromSemicolonSeparatedString(logger);
            if (levels.Count == 0)
            {
                return null;
            }

            var isoEValues = blobSample.GetTargetDensityIsoTValues().GetDoubleValuesFromSemicolonSeparatedString(logger);
            if (isoEValues.Count == 0)
            {
                return null;
            }

            // Same lookup as for ISO E, with the first entry reserved for levels above 99.9.
            if (breakdownLevel > 99.9)
            {
                return isoEValues[0];
            }

            var indexFound = levels.FindIndex(i => FloatingPointExtensions.Equal(i, breakdownLevel));
            if (indexFound < 0)
            {
                return null;
            }

            var indexWhite = indexFound + 1;
            if (indexWhite >= isoEValues.Count)
            {
                return null;
            }

            return isoEValues[indexWhite];
        }

        public static List<double> GetDoubleValuesFromSemicolonSeparatedString(this string str, IColibriLogger logger = null)
        {
            // Null or empty input gives an empty list. Entries that TryParseInvariant rejects,
            // such as empty text between two semicolons, are skipped rather than failing the whole
            // string.
            if (string.IsNullOrEmpty(str))
            {
                return new List<double>();
            }

            try
            {
                var splitted = str.Split(';');
                var rsv = new List<double>();
                foreach (var s in splitted)
                {
                    if (s.TryParseInvariant(out double val))
                    {
                        rsv.Add(val);
                    }
                }
                return rsv;
            }
            catch (Exception e)
            {
                // If the caller passed no logger, one is created through the service locator, and
                // only when an exception is caught.
                var theLogger = logger ?? Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.CreateLogger<BlobSample>();
                theLogger.ErrorFormat("Could nod parse double values in string '{0}' because of '{1}'.", str, e);
                return new List<double>();
            }
        }
    }
}
