/*
 * Mirrors base-can rows between a concurrent dictionary and the BaseCan table of an open
 * DbConnection. LoadAllAsync fills an empty dictionary from every row of the table. The public
 * InsertOrUpdateAsync overload builds base cans from the approved base binders of a brand's
 * colorant set and writes each one through the single-can overload. That overload checks the
 * cache's ExistingBaseCans to choose between inserting, deleting and reinserting, or doing
 * nothing. Both paths key their dictionary with UniqueKey, so a row read from the table and a
 * newly built can with the same brand, ingredient and label map to the same entry.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter
{
    public static class MelvatiaBaseCanReaderWriter
    {
        // Load all base cans
        public static async Task LoadAllAsync(DbConnection connection, ConcurrentDictionary<string, MelvatiaPaintBaseCan> existingBaseCans, CancellationToken cT)
        {
            // The load needs a fresh dictionary, because TryAdd would keep any leftover entry in
            // place of the row read from the table. A non-empty collection is therefore rejected
            // with an exception.
            if (existingBaseCans.Count != 0)
            {
                throw new Exception("Collection must be empty at this point. Forgot to call Reset() on MelvatiaDataCache?");
            }

            // Columns are read by position from SELECT *, so the mapping below depends on the
            // table's column order: key, brand, ingredient, label, four fill values, colorant
            // minimum, then barcode.
            var lines = await MelvatiaHelper.ExecuteCommandReaderAsync(connection, "SELECT * FROM BaseCan;", cT).ConfigureAwait(false);

            foreach (var values in lines)
            {
                // Numeric columns go through Convert with the invariant culture, so a text value
                // such as "0.95" parses the same under any thread culture. A DBNull in a converted
                // column throws, while a DBNull string column becomes an empty string.
                var baseCan = new MelvatiaPaintBaseCan
                {
                    PrimaryKeyValidator = Convert.ToInt64(values[0]),
                    SysBrandId = values[1].ToString(),
                    IngredientId = values[2].ToString(),
                    CanSizeLabel = values[3].ToString(),
                    ShortFill = Convert.ToDouble(values[4], CultureInfo.InvariantCulture),
                    FullFill = Convert.ToDouble(values[5], CultureInfo.InvariantCulture),
                    OverFill = Convert.ToDouble(values[6], CultureInfo.InvariantCulture),
                    CorrectFill = Convert.ToDouble(values[7], CultureInfo.InvariantCulture),
                    TotalColorantMin = Convert.ToDouble(values[8], CultureInfo.InvariantCulture),
                    Barcode = values[9].ToString()
                };
                // TryAdd keeps the first row for a key, so a later row with the same brand,
                // ingredient and label is dropped without error.
                existingBaseCans.TryAdd(UniqueKey(baseCan), baseCan);

                // Cancellation is checked after each row and only ends the loop, leaving the
                // dictionary partly filled rather than throwing.
                if (cT.IsCancellationRequested) break;
            }
        }

        public static async Task InsertOrUpdateAsync(
            SelratiaDataCache selratiaDataCache,
            MelvatiaDataCache melvatiaDataCache,
            DbConnection connection,
            WriteMode writeMode,
            MelvatiaPaintBrand brand,
            bool hasBelvatiaPermission,
            CancellationToken cT)
        {
            // The whole list is built before any write, so a missing colorant set throws before
            // the database is touched.
            var baseCans = TransformBaseCans(selratiaDataCache, brand, hasBelvatiaPermission, cT);
            foreach (var baseCan in baseCans)
            {
                // Each write is awaited before the next starts, so the cache entry added by one
                // insert is already there when a duplicate later in the list is checked.
                await InsertOrUpdateAsync(melvatiaDataCache, connection, writeMode, baseCan, cT).ConfigureAwait(false);
            }
        }

        private static System.Collections.Generic.IEnumerable<MelvatiaPaintBaseCan> TransformBaseCans(
            SelratiaDataCache selratiaDataCache,
            MelvatiaPaintBrand brand,
            bool hasBelvatiaPermission,
            CancellationToken cancellationToken)
        {
            var baseCans = new System.Collections.Generic.List<MelvatiaPaintBaseCan>();

            // Only this lookup receives the token; the loops below never check it.
            var colorantSet = selratiaDataCache.GetColorantSet(brand.ColorantSetOid, cancellationToken);
            if (colorantSet == null)
            {
                throw new GeneralExportException(string.Format(
                    Localization.Abstractions.LiteralsResx.CSNotFound, $"{brand.SystemName} ({brand.ColorantSetOid})"));
            }

            foreach (var colorantSetIngredient in colorantSet.ColorantSetIngredient)
            {
                var ingredient = colorantSetIngredient.Ingredient;
                // Only base ingredients produce cans, and every base is paired with every can in
                // CanList, so two bases and three cans give up to six base cans.
                if (ingredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Base)
                {
                    foreach (var slimCan in selratiaDataCache.CanList)
                    {
                        // A can is used only when its binder list has an entry for this same can
                        // and this ingredient; a null CanDataBinder list yields null and the can
                        // is skipped.
                        var canBinder = slimCan.CanData.CanDataBinder?.FirstOrDefault(cdb =>
                            cdb.CanData.Oid == slimCan.CanData.Oid && cdb.Binder.Oid == ingredient.Oid);
                        if (canBinder != null)
                        {
                            // Approved is compared with true, so both false and null skip the can.
                            if (canBinder.Binder.Approved == true)
                            {
                                var baseCan = MelvatiaPaintBaseCan.CreateWithValuesInitialized(brand.SysBrandId, ingredient.ProductCode, slimCan.CanData.Name, canBinder, hasBelvatiaPermission);
                                baseCans.Add(baseCan);
                            }
                        }
                    }
                }
            }

            return baseCans;
        }

        /// <summary>
        /// Joins the three columns that UpdateAsync deletes by, each passed through TrimValueToSize
        /// with the same widths the insert uses, so a key built from a fresh can matches one built
        /// from a row read back. The parts are joined with no separator.
        /// </summary>
        private static string UniqueKey(MelvatiaPaintBaseCan baseCan)
        {
            return MelvatiaHelper.TrimValueToSize(baseCan.SysBrandId, 10) +
                   MelvatiaHelper.TrimValueToSize(baseCan.IngredientId, 17) +
                   MelvatiaHelper.TrimValueToSize(baseCan.CanSizeLabel, 35);
        }

        private static string EscapeSql(string value)
        {
            // Doubles single quotes for SQL string literals, so O'Neil becomes O''Neil; a null
            // value stays null and interpolates as an empty literal.
            return value?.Replace("'", "''");
        }

        public static async Task InsertOrUpdateAsync(
            MelvatiaDataCache melvatiaDataCache,
            DbConnection connection,
            WriteMode writeMode, 
            MelvatiaPaintBaseCan baseCan, 
            CancellationToken cT)
        {
            // Without an ExistingBaseCans dictionary nothing counts as existing, so every can is
            // inserted.
            var exists = melvatiaDataCache.ExistingBaseCans != null 
                         && melvatiaDataCache.ExistingBaseCans.ContainsKey(UniqueKey(baseCan));
            // An existing can is rewritten only in DeleteAndInsert mode; in any other mode it is
            // left alone and no command is sent.
            if (exists && writeMode == WriteMode.DeleteAndInsert)
            {
                await UpdateAsync(connection, writeMode, baseCan, cT).ConfigureAwait(false);
            }
            else if (!exists)
            {
                await InsertAsync(connection, writeMode, baseCan, cT).ConfigureAwait(false);
                // Recording the insert makes a second can with the same key in this run take the
                // existing branch. The rewrite path does not replace the cached entry.
                melvatiaDataCache.ExistingBaseCans?.TryAdd(UniqueKey(baseCan), baseCan);
            }
        }

        private static async Task InsertAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintBaseCan baseCan, CancellationToken cT)
        {
            var cmd = new StringBuilder(200);
            // The primary key column is left out of the column list, so no key value is sent.
            cmd.Append("INSERT INTO BaseCan (SysBrandID, IngredientID, CanSizeLabel, ShortFill, FullFill, OverFill, CorrectFill, TotalColorantMin, Barcode) ");
            cmd.Append("VALUES (");
            cmd.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(baseCan.SysBrandId, 10))}',");                                                 // SysBrandID varchar(10)
            cmd.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(baseCan.IngredientId, 17))}',");                                               // IngredientID char(17)
            cmd.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(baseCan.CanSizeLabel, 35))}',");                                               // CanSizeLabel varchar(35)
            // Doubles are written unquoted with the invariant culture, so 0.95 is emitted as 0.95
            // rather than 0,95 under a culture that uses a decimal comma.
            cmd.Append($"{baseCan.ShortFill.ToString(CultureInfo.InvariantCulture)},");                     // ShortFill double default 0
            cmd.Append($"{baseCan.FullFill.ToString(CultureInfo.InvariantCulture)},");                       // FullFill decimal(1,4) not null default 0
            cmd.Append($"{baseCan.OverFill.ToString(CultureInfo.InvariantCulture)},");                    // OverFill decimal(1,4) default 0
            cmd.Append($"{baseCan.CorrectFill.ToString(CultureInfo.InvariantCulture)},");                  // CorrectFill decimal(1,4) default 0
            cmd.Append($"{baseCan.TotalColorantMin.ToString(CultureInfo.InvariantCulture)},");             // TotalColorantMin decimal(1,4) default 0
            cmd.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(baseCan.Barcode, 50))}')");                                                    // Barcode varchar(50)
            
            await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, cmd.ToString(), cT).ConfigureAwait(false);
        }

        private static async Task UpdateAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintBaseCan baseCan, CancellationToken cT)
        {
            var cmd = new StringBuilder(200);
            // The delete matches the same three trimmed columns that make up UniqueKey, and it
            // runs before the insert so the old row is gone when the new one is written.
            cmd.Append("DELETE FROM BaseCan ");
            cmd.Append($"WHERE SysBrandID='{EscapeSql(MelvatiaHelper.TrimValueToSize(baseCan.SysBrandId, 10))}' ");
            cmd.Append($"AND IngredientID='{EscapeSql(MelvatiaHelper.TrimValueToSize(baseCan.IngredientId, 17))}' ");
            cmd.Append($"AND CanSizeLabel='{EscapeSql(MelvatiaHelper.TrimValueToSize(baseCan.CanSizeLabel, 35))}'");

            await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, cmd.ToString(), cT).ConfigureAwait(false);

            await InsertAsync(connection, writeMode, baseCan, cT).ConfigureAwait(false);
        }
    }
}
