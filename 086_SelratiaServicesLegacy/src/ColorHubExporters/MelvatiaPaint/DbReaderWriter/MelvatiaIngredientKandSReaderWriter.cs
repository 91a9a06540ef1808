/*
 * Reads every row of the IngredientKandS table into a concurrent dictionary keyed by the
 * ingredient id, and writes K and S rows for a brand's colorant set back to that table. On export,
 * the public InsertOrUpdateAsync builds one entry for each approved colorant-set ingredient that
 * has a product code. It then handles each entry in turn, checking the key against the cache's
 * ExistingIngredientKandS dictionary. That check only reflects the table if this dictionary was
 * filled by LoadAllAsync with the same key before writing starts. All SQL is built as literal
 * text, with single quotes doubled and numbers in invariant culture.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Localization.Abstractions;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter
{
    /// <summary>
    /// Static helper with no state of its own; the only shared state is the dictionary the caller
    /// passes in or the MelvatiaDataCache.
    /// </summary>
    public static class MelvatiaIngredientKandSReaderWriter
    {
        /// <summary>
        /// Fills the given dictionary with one entry for each distinct key found in the table,
        /// mapping columns by position rather than by name.
        /// </summary>
        public static async Task LoadAllAsync(DbConnection connection, ConcurrentDictionary<string, MelvatiaPaintIngredientKandS> existingIngredientKandSes, CancellationToken cT)
        {
            // The dictionary must be empty on entry; a non-empty one throws before any query runs.
            if (existingIngredientKandSes.Count != 0)
            {
                throw new Exception("Collection must be empty at this point. Forgot to call Reset() on MelvatiaDataCache?");
            }

            // SELECT * means row[0] to row[41] depend on the table's physical column order, which
            // must match the indexes used below.
            var reader = await MelvatiaHelper.ExecuteCommandReaderAsync(connection, "SELECT * FROM IngredientKandS;", cT).ConfigureAwait(false);
            foreach (var row in reader)
            {
                // Cancellation stops the loop without throwing, so the dictionary may hold only
                // the rows read so far.
                if (cT.IsCancellationRequested)
                {
                    break;
                }

                // Column 40 is the import date, read as text so that it can be parsed with more
                // than one culture.
                var dateTimeStr = row[40].ToString();
                DateTime dateTime;
                if (DateTime.TryParse(dateTimeStr, CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime) == false)
                {
                    // Maybe he date-time string is not culture invariant.
                    // The writer library knows at least the culture it is running on.
                    var success = false;
                    // Fallback tries cultures in the order GetCultures returns them, and the first
                    // that parses wins. An ambiguous text such as "03/04" with a year can become
                    // March or April depending on which culture accepts it first.
                    var cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
                    foreach (var c in cultures)
                    {
                        if (DateTime.TryParse(dateTimeStr, c, DateTimeStyles.None, out dateTime) == true)
                        {
                            success = true;
                            break;
                        }
                    }
                    if (success == false)
                    {
                        // Only a string that no culture can parse aborts the whole load.
                        throw new Exception($"Cannot parse date-time: '{dateTimeStr}'");
                    }
                }

                // KsLevel and Concentration go through ToString and Convert with the current
                // culture, while the K and S columns use invariant culture, so a comma-decimal
                // culture can read those two differently.
                var ingredientKandS = new MelvatiaPaintIngredientKandS
                {
                    PrimaryKeyValidator = Convert.ToInt64(row[0]),
                    SysBrandId = row[1].ToString(),
                    IngredientId = row[2].ToString(),
                    BaseId = row[3].ToString(),
                    Type = row[4].ToString(),
                    KsLevel = Convert.ToInt32(row[5].ToString()),
                    Concentration = Convert.ToDouble(row[6].ToString()),
                    K400 = Convert.ToDouble(row[7], CultureInfo.InvariantCulture),
                    K420 = Convert.ToDouble(row[8], CultureInfo.InvariantCulture),
                    K440 = Convert.ToDouble(row[9], CultureInfo.InvariantCulture),
                    K460 = Convert.ToDouble(row[10], CultureInfo.InvariantCulture),
                    K480 = Convert.ToDouble(row[11], CultureInfo.InvariantCulture),
                    K500 = Convert.ToDouble(row[12], CultureInfo.InvariantCulture),
                    K520 = Convert.ToDouble(row[13], CultureInfo.InvariantCulture),
                    K540 = Convert.ToDouble(row[14], CultureInfo.InvariantCulture),
                    K560 = Convert.ToDouble(row[15], CultureInfo.InvariantCulture),
                    K580 = Convert.ToDouble(row[16], CultureInfo.InvariantCulture),
                    K600 = Convert.ToDouble(row[17], CultureInfo.InvariantCulture),
                    K620 = Convert.ToDouble(row[18], CultureInfo.InvariantCulture),
                    K640 = Convert.ToDouble(row[19], CultureInfo.InvariantCulture),
                    K660 = Convert.ToDouble(row[20], CultureInfo.InvariantCulture),
                    K680 = Convert.ToDouble(row[21], CultureInfo.InvariantCulture),
                    K700 = Convert.ToDouble(row[22], CultureInfo.InvariantCulture),
                    S400 = Convert.ToDouble(row[23], CultureInfo.InvariantCulture),
                    S420 = Convert.ToDouble(row[24], CultureInfo.InvariantCulture),
                    S440 = Convert.ToDouble(row[25], CultureInfo.InvariantCulture),
                    S460 = Convert.ToDouble(row[26], CultureInfo.InvariantCulture),
                    S480 = Convert.ToDouble(row[27], CultureInfo.InvariantCulture),
                    S500 = Convert.ToDouble(row[28], CultureInfo.InvariantCulture),
                    S520 = Convert.ToDouble(row[29], CultureInfo.InvariantCulture),
                    S540 = Convert.ToDouble(row[30], CultureInfo.InvariantCulture),
                    S560 = Convert.ToDouble(row[31], CultureInfo.InvariantCulture),
                    S580 = Convert.ToDouble(row[32], CultureInfo.InvariantCulture),
                    S600 = Convert.ToDouble(row[33], CultureInfo.InvariantCulture),
                    S620 = Convert.ToDouble(row[34], CultureInfo.InvariantCulture),
                    S640 = Convert.ToDouble(row[35], CultureInfo.InvariantCulture),
                    S660 = Convert.ToDouble(row[36], CultureInfo.InvariantCulture),
                    S680 = Convert.ToDouble(row[37], CultureInfo.InvariantCulture),
                    S700 = Convert.ToDouble(row[38], CultureInfo.InvariantCulture),
                    ImportName = row[39].ToString(),
                    ImportDate = dateTime,
                    ImportColorantSet = row[41].ToString()
                };
                
                // TryAdd keeps the first row for a key and silently drops later rows with the same
                // trimmed ingredient id.
                existingIngredientKandSes.TryAdd(UniqueKey(ingredientKandS), ingredientKandS);
            }
        }

        /// <summary>
        /// Builds the entries for the brand first, then writes them one at a time in colorant-set
        /// order, awaiting each before the next.
        /// </summary>
        public static async Task InsertOrUpdateAsync(SelratiaDataCache colibriDataCache, MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, MelvatiaPaintBrand brand, CancellationToken cT)
        {
            var ingredientKandSe = TransformIngredientKandS(colibriDataCache, brand, cT);
            foreach (var ingredientKandS in ingredientKandSe)
            {
                await InsertOrUpdateAsync(melvatiaDataCache, connection, writeMode, ingredientKandS, cT).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Throws GeneralExportException when the brand's colorant set is missing. Otherwise it
        /// returns a fully built list, so the caller's loop is not affected by later changes to the
        /// cache.
        /// </summary>
        private static IEnumerable<MelvatiaPaintIngredientKandS> TransformIngredientKandS(SelratiaDataCache colibriDataCache, MelvatiaPaintBrand brand, CancellationToken cancellationToken)
        {
            IList<MelvatiaPaintIngredientKandS> lIngredientKandS = new List<MelvatiaPaintIngredientKandS>();
            // Looks the set up by the brand's ColorantSetOid; the brand's SystemName only appears
            // in the error text.
            var colorantSet = colibriDataCache.GetColorantSet(brand.ColorantSetOid, cancellationToken);

            if (colorantSet == null)
            {
                throw new GeneralExportException(string.Format(LiteralsResx.CSNotFound, brand.SystemName));
            }

            foreach (var csIngredient in colorantSet.ColorantSetIngredient)
            {
                var colibriIngredient = csIngredient.Ingredient;

                // Ingredients without a product code are skipped, because the product code becomes
                // the IngredientId and therefore the key.
                if (string.IsNullOrEmpty(colibriIngredient.ProductCode))
                    continue;

                // Only ingredients whose Approved is true are exported; any other value skips
                // them.
                if (colibriIngredient.Approved == true)
                {
                    // K and S values come from CreateWithValuesInitialized; this method only
                    // supplies brand id, product code, name, ingredient type and the colorant set
                    // name.
                    MelvatiaPaintIngredientKandS ingredientKandS = MelvatiaPaintIngredientKandS.CreateWithValuesInitialized
                            (brand.SysBrandId, colibriIngredient.ProductCode, colibriIngredient.Name, colibriIngredient.IngredientType, colorantSet.Name);

                    lIngredientKandS.Add(ingredientKandS);
                }
            }

            return lIngredientKandS;
        }

        /// <summary>
        /// Key width 17 matches the IngredientID written by InsertAsync and matched by
        /// UpdateAsync's DELETE, so cache keys line up with what is stored. A null result becomes
        /// "" so it can be used as a dictionary key.
        /// </summary>
        private static string UniqueKey(MelvatiaPaintIngredientKandS ingredientKandS)
        {
            return (MelvatiaHelper.TrimValueToSize(ingredientKandS.IngredientId, 17)) ?? "";
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its SQL literal, e.g. A'B becomes A''B. A
        /// null input stays null and interpolates as an empty literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// An existing key with WriteMode.InsertOrUpdate is replaced, and a missing key is
        /// inserted. An existing key under any other mode is left untouched. If the cache has no
        /// ExistingIngredientKandS dictionary, every entry counts as new and is inserted.
        /// </summary>
        public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, MelvatiaPaintIngredientKandS ingredientKandS, CancellationToken cT)
        {
            var exists = melvatiaDataCache.ExistingIngredientKandS?.ContainsKey(UniqueKey(ingredientKandS)) == true;

            if (exists == true && writeMode == WriteMode.InsertOrUpdate)
            {
                await UpdateAsync(connection, writeMode, ingredientKandS, cT).ConfigureAwait(false);
            }
            else if (exists == false)
            {
                await InsertAsync(connection, writeMode, ingredientKandS, cT).ConfigureAwait(false);
                // Recording the key after inserting means a later entry with the same trimmed id
                // in this run takes the update path instead of inserting a second row.
                melvatiaDataCache.ExistingIngredientKandS?.TryAdd(UniqueKey(ingredientKandS), ingredientKandS);
            }
        }

        /// <summary>
        /// Text columns are cut to 10, 17, 17, 2, 50 and 50 characters, and numbers use invariant
        /// culture so the decimal separator is always a dot. The date is written between #
        /// delimiters in the "u" pattern with its trailing Z removed, leaving yyyy-MM-dd HH:mm:ss.
        /// </summary>
        private static async Task InsertAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintIngredientKandS ingredientKandS, CancellationToken cT)
        {
            var code = "INSERT INTO IngredientKandS" +
                       " (SysBrandID, IngredientID, BaseID, [Type], KSLevel, Concentration," + 
                       " K400, K420, K440, K460, K480, K500, K520, K540, K560, K580, K600, K620, K640, K660, K680, K700," +
                       " S400, S420, S440, S460, S480, S500, S520, S540, S560, S580, S600, S620, S640, S660, S680, S700," +
                       " ImportName, ImportDate, ImportColorantSet)" +
                       $" VALUES ('{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientKandS.SysBrandId, 10))}', '{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientKandS.IngredientId, 17))}', '{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientKandS.BaseId, 17))}', '{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientKandS.Type, 2))}', {ingredientKandS.KsLevel.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.Concentration.ToString(CultureInfo.InvariantCulture)}, " +
                       $"{ingredientKandS.K400.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K420.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K440.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K460.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K480.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K500.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K520.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K540.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K560.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K580.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K600.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K620.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K640.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K660.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K680.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.K700.ToString(CultureInfo.InvariantCulture)}, " +
                       $"{ingredientKandS.S400.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S420.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S440.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S460.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S480.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S500.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S520.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S540.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S560.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S580.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S600.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S620.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S640.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S660.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S680.ToString(CultureInfo.InvariantCulture)}, {ingredientKandS.S700.ToString(CultureInfo.InvariantCulture)}, " +
                       $"'{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientKandS.ImportName, 50))}', #{ingredientKandS.ImportDate.ToString("u").TrimEnd('Z')}#, '{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientKandS.ImportColorantSet, 50))}')";

            await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, code, cT);
        }

        /// <summary>
        /// Replaces a row by deleting and re-inserting it, so the row gets whatever values the
        /// entry currently holds.
        /// </summary>
        private static async Task UpdateAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintIngredientKandS ingredientKandS, CancellationToken cT)
        {
            // There is no constraint on the IngredientKandS table (compare with SystemAdmState). That's why we need to delete and insert now here.
            var builder = new StringBuilder(200);
            builder.Append($"DELETE FROM IngredientKandS ");
            // Matches on IngredientID alone, so every row with that trimmed id is removed,
            // whatever its SysBrandID or BaseID.
            builder.Append($"WHERE IngredientID='{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientKandS.IngredientId, 17))}'");
            await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, builder.ToString(), cT).ConfigureAwait(false);

            // Runs only after the delete has completed, so the call leaves one row for this id
            // written by this insert.
            await InsertAsync(connection, writeMode, ingredientKandS, cT).ConfigureAwait(false);
        }
    }
}
