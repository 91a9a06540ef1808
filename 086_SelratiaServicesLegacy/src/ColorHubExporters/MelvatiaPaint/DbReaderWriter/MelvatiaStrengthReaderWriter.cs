/*
 * Mirrors strength rows between a colorant set and the Strength table. LoadAllAsync reads every
 * stored row into a map keyed by sys-brand, colorant and base, and it requires that map to start
 * empty. For a brand, the public InsertOrUpdateAsync fetches the brand's colorant set from
 * SelratiaDataCache and pairs every approved non-base ingredient with every approved base. Each
 * pair goes through the single-strength overload, which inserts new keys, deletes and re-inserts
 * known keys in InsertOrUpdate mode, and otherwise leaves the row alone. Newly inserted keys are
 * added to the map, so a key repeated within a run is not inserted twice.
 */
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Text;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter
{
    /// <summary>
    /// Data access class for Strength data table in MELVATIA Paint.
    /// </summary>
    public static class MelvatiaStrengthReaderWriter
    {
        /// <summary>
        /// Load all strengths.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="existingStrengths"></param>
        /// <param name="cT"></param>
        /// <returns></returns>
        public static async Task LoadAllAsync(
            DbConnection connection,
            ConcurrentDictionary<string, MelvatiaPaintStrength> existingStrengths,
            CancellationToken cT)
        {
            // The guard stops a second load from mixing with rows cached earlier; it throws
            // instead of keeping stale entries.
            if (existingStrengths.Count != 0)
            {
                throw new Exception("Collection must be empty at this point. Forgot to call Reset() on MelvatiaDataCache?");
            }

            // Setup the query.
            var query = "SELECT * FROM Strength;";

            // Execute query and populate dictionary.
            var results = await MelvatiaHelper.ExecuteCommandReaderAsync(connection, query, cT, 100).ConfigureAwait(false);

            // Columns are read by position: PrimaryKeyValidator, sys-brand, colorant, base and
            // factor at indexes 0 to 4.
            foreach (object[] row in results)
            {
                // Cancellation ends the load without an exception, leaving a partial map.
                if (cT.IsCancellationRequested)
                {
                    break;
                }

                // Factor is parsed with the invariant culture, so a stored "1.5" reads as 1.5
                // whatever the machine's locale; InsertAsync writes it back the same way.
                var strength = new MelvatiaPaintStrength
                {
                    PrimaryKeyValidator = Convert.ToInt64(row[0]),
                    SysBrandId = row[1].ToString(),
                    ColorantId = row[2].ToString(),
                    BaseId = row[3].ToString(),
                    Factor = Convert.ToDouble(row[4].ToString(), System.Globalization.CultureInfo.InvariantCulture),
                };

                // The first row wins for a duplicate key; later ones are ignored.
                _ = existingStrengths.TryAdd(UniqueKey(strength), strength);
            }
        }

        /// <summary>
        /// Get strength for the brand, and insert or update MelvatiaPaint.
        /// </summary>
        /// <param name="selratiaDataCache"></param>
        /// <param name="melvatiaDataCache"></param>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="brand"></param>
        /// <param name="cT"></param>
        /// <returns></returns>
        public static async Task InsertOrUpdateAsync(
            SelratiaDataCache selratiaDataCache,
            MelvatiaDataCache melvatiaDataCache,
            DbConnection connection,
            WriteMode writeMode,
            MelvatiaPaintBrand brand,
            CancellationToken cT)
        {
            // The whole list is built before any write starts, so a missing colorant set throws
            // before anything is written for this brand.
            foreach (MelvatiaPaintStrength strength in TransformIngredientStrength(selratiaDataCache, brand, cT))
            {
                // Strengths are written one by one, each awaited before the next.
                await InsertOrUpdateAsync(melvatiaDataCache, connection, writeMode, strength, cT).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Transform strengths for MelvatiaPaint.
        ///
        /// NOTE: Melvatia stores strength with ALL chromatic colorants (for filtering) but only 'packed' factors.
        /// These are stored in invariant format. Example: 3234567890.0
        /// </summary>
        /// <param name="selratiaDataCache"></param>
        /// <param name="brand"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private static IEnumerable<MelvatiaPaintStrength> TransformIngredientStrength(
            SelratiaDataCache selratiaDataCache,
            MelvatiaPaintBrand brand,
            CancellationToken cancellationToken)
        {
            // Setup the list of final strengths.
            IList<MelvatiaPaintStrength> strengths = [];

            // Get the colorant set.
            Domain.DbEntities.ColorantSetAggregate.ColorantSet? colorantSet = selratiaDataCache.GetColorantSet(brand.ColorantSetOid, cancellationToken)
                ?? throw new GeneralExportException(string.Format(Localization.Abstractions.LiteralsResx.CSNotFound, brand.SystemName));

            // NOTE: Only export strength if product and base combination are approved AND APPROVED (approved = colorant setter)
            // Setup the filter list.
            IList<Domain.DbEntities.ColorantSetAggregate.Ingredient> filterList = [];

            // Get all the approved base (i.e. product).
            foreach (Domain.DbEntities.ColorantSetAggregate.ColorantSet_Ingredient powerDesignIngredient in colorantSet.ColorantSetIngredient)
            {
                // The first pass collects only bases; all other ingredient types are handled in
                // the second loop.
                if (powerDesignIngredient.Ingredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Base)
                {
                    // A null Approved counts as not approved, so that base is left out and no
                    // strength is produced for it.
                    if (powerDesignIngredient.Ingredient.Approved.GetValueOrDefault())
                    {
                        filterList.Add(powerDesignIngredient.Ingredient);
                    }
                }
            }

            // Outer loop for chromatic colorant.
            foreach (Domain.DbEntities.ColorantSetAggregate.ColorantSet_Ingredient colorantIngredient in colorantSet.ColorantSetIngredient)
            {
                // Inner loop for approved base (i.e. product), used to construct invariant strength 'BmBbBcBdc Be Bf'.
                foreach (Domain.DbEntities.ColorantSetAggregate.Ingredient selectedBase in filterList)
                {
                    // The ingredient is read inside the base loop, so the same ingredient is
                    // checked once per approved base; with no approved bases the inner loop never
                    // runs and the result is empty.
                    Domain.DbEntities.ColorantSetAggregate.Ingredient chromaticIngredient = colorantIngredient.Ingredient;

                    // If chromatic, accept black, white, and colorant types only.
                    if (chromaticIngredient.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.Base)
                    {
                        // Some products have a range of approved or not approved.
                        if (chromaticIngredient.Approved.GetValueOrDefault())
                        {
                            // Example: 3 approved bases and 4 approved non-base ingredients give
                            // 12 strengths, grouped by ingredient, with the bases in filter order
                            // within each group.
                            MelvatiaPaintStrength ingredientStrength = MelvatiaPaintStrength.CreateWithValuesInitialized(
                                    sysBrandId: brand.SysBrandId,
                                    ingredientProductCode: chromaticIngredient.ProductCode,
                                    binderProductCode: selectedBase.ProductCode,
                                    ingredientStrength: chromaticIngredient.Strength);

                            strengths.Add(ingredientStrength);
                        }
                    }
                }
            }

            // An empty list is returned when nothing passes the filters, and the caller then
            // writes nothing.
            return strengths;
        }

        /// <summary>
        /// Define the unique key to being an existing strength.
        /// Needed for TryAdd/TryGetValue on the ConcurrentDictionary.
        /// </summary>
        /// <param name="strength"></param>
        /// <returns></returns>
        private static string UniqueKey(MelvatiaPaintStrength strength)
        {
            // Sizes 10, 17 and 17 match those that InsertAsync and UpdateAsync apply to the same
            // columns, so cache keys and stored rows line up. Example: SysBrandId "SB1",
            // ColorantId "RED" and BaseId "WHITE" give "SB1REDWHITE".
            return MelvatiaHelper.TrimValueToSize(strength.SysBrandId, 10)
                + MelvatiaHelper.TrimValueToSize(strength.ColorantId, 17)
                + MelvatiaHelper.TrimValueToSize(strength.BaseId, 17);
        }

        /// <summary>
        /// Persist a new row that doesn't already exist.
        /// </summary>
        /// <param name="melvatiaDataCache"></param>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="strength"></param>
        /// <param name="cT"></param>
        /// <returns></returns>
        public static async Task InsertOrUpdateAsync(
            MelvatiaDataCache melvatiaDataCache,
            DbConnection connection,
            WriteMode writeMode,
            MelvatiaPaintStrength strength,
            CancellationToken cT)
        {
            // A null map makes every strength look new: each one is inserted and none is recorded.
            var recordExistsInCache = melvatiaDataCache.ExistingStrengths != null
                && melvatiaDataCache.ExistingStrengths.ContainsKey(UniqueKey(strength));

            // If record exists AND this is a CFU, then delete row and replace row.
            if (recordExistsInCache && writeMode == WriteMode.InsertOrUpdate)
            {
                // In any mode other than InsertOrUpdate, a known key is skipped with no write.
                await UpdateAsync(connection, writeMode, strength, cT).ConfigureAwait(false);
            }
            else if (!recordExistsInCache)
            {
                // Because the key is recorded after the insert, a second strength with the same
                // key later in the run takes the update path, or is skipped, instead of being
                // inserted again.
                await InsertAsync(connection, writeMode, strength, cT).ConfigureAwait(false);

                // Insert the strength into existing strengths list.
                _ = melvatiaDataCache.ExistingStrengths?.TryAdd(UniqueKey(strength), strength);
            }
        }

        /// <summary>
        /// Insert a new strength.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="strength"></param>
        /// <param name="cT"></param>
        /// <returns></returns>
        private static async Task InsertAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintStrength strength, CancellationToken cT)
        {
            var queryBuilder = new StringBuilder(200);
            // Only the four data columns are listed; the values below must follow this order.
            _ = queryBuilder.Append("INSERT INTO Strength (SysBrandID, ColorantID, BaseID, Factor) ");
            _ = queryBuilder.Append("VALUES (");
            _ = queryBuilder.Append($"'{EscapeSqlText(MelvatiaHelper.TrimValueToSize(strength.SysBrandId, 10))}', ");
            _ = queryBuilder.Append($"'{EscapeSqlText(MelvatiaHelper.TrimValueToSize(strength.ColorantId, 17))}', ");
            _ = queryBuilder.Append($"'{EscapeSqlText(MelvatiaHelper.TrimValueToSize(strength.BaseId, 17))}', ");
            // Factor uses the invariant culture, so the decimal separator is always a dot; a comma
            // from another locale would split the number into two values in the VALUES list.
            _ = queryBuilder.Append($"{strength.Factor.ToString(System.Globalization.CultureInfo.InvariantCulture)} ");
            _ = queryBuilder.Append(")");

            await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, queryBuilder.ToString(), cT, 100).ConfigureAwait(false);
        }

        /// <summary>
        /// We can never update a strength record thanks to how TONER works.
        /// TONER is oblivious to having multiple strengths across the same ingredients.
        /// So we have to delete the duplicate record and re-insert it.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="strength"></param>
        /// <param name="cT"></param>
        /// <returns></returns>
        private static async Task UpdateAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintStrength strength, CancellationToken cT)
        {
            // Delete the existing record.
            var queryBuilder = new StringBuilder(200);
            _ = queryBuilder.Append("DELETE FROM Strength ");
            // The delete matches on the same three trimmed and escaped columns that make up
            // UniqueKey, so every stored row for this key, duplicates included, is removed before
            // the single re-insert.
            _ = queryBuilder.Append($"WHERE SysBrandID='{EscapeSqlText(MelvatiaHelper.TrimValueToSize(strength.SysBrandId, 10))}' ");
            _ = queryBuilder.Append($"AND ColorantID='{EscapeSqlText(MelvatiaHelper.TrimValueToSize(strength.ColorantId, 17))}' ");
            _ = queryBuilder.Append($"AND BaseID='{EscapeSqlText(MelvatiaHelper.TrimValueToSize(strength.BaseId, 17))}'");

            // Awaiting the delete before the insert means the old rows are gone when the new one
            // is written.
            await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, queryBuilder.ToString(), cT, 100).ConfigureAwait(false);

            // Re-insert the strength after deletion.
            await InsertAsync(connection, writeMode, strength, cT).ConfigureAwait(false);
        }

        /// <summary>
        /// Escape single quotes so the value can be used inside a SQL text literal.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string? EscapeSqlText(string? value)
        {
            // Doubles single quotes inside the literal; null passes through and renders as an
            // empty literal.
            return value?.Replace("'", "''");
        }
    }
}
