/*
 * Reads the BaseOther table into a keyed dictionary and writes base other rows for a brand back to
 * it. LoadAllAsync fills the data cache's dictionary once per run. The brand-level
 * InsertOrUpdateAsync turns each approved BaseOther ingredient of the brand's colorant set into a
 * row with default values and passes each one to the per-row InsertOrUpdateAsync. That method
 * looks the row up in the same dictionary by a brand-and-ingredient key, inserts it and records it
 * when new, and replaces it only in DeleteAndInsert mode. All SQL is built as text, with quoted,
 * escaped strings and invariant-culture numbers.
 */
using System.Collections.Concurrent;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Localization.Abstractions;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter;

/// <summary>
/// Holds no state of its own: every call works on the connection, the data caches and the
/// dictionary it is given, so callers decide which dictionary later InsertOrUpdateAsync calls will
/// see.
/// </summary>
public static class MelvatiaBaseOtherReaderWriter
{
    /// <summary>
    ///     Loads the Base Other data from the database.
    /// </summary>
    public static async Task LoadAllAsync(DbConnection connection,
        ConcurrentDictionary<string, MelvatiaPaintBaseOther> existingBaseOthers, CancellationToken cT)
    {
        // A dictionary that still holds entries would mix stale keys with the ones read now, so
        // any non-empty input is rejected before the database is queried.
        if (existingBaseOthers.Count != 0)
        {
            throw new Exception("Collection must be empty at this point. Forgot to call Reset() on MelvatiaDataCache?");
        }

        // The whole result set is read into a list before any row is converted, so a conversion
        // error on a later row is raised only after the query has finished.
        var baseOthers =
            (await MelvatiaHelper.ExecuteCommandReaderAsync(connection, "SELECT * FROM BaseOther;", cT, 100).ConfigureAwait(false))
            .ToList();

        // Each row is expected to hold the table's columns in order, with index 0 first and index
        // 64 last; the indices below depend on that order.
        foreach (var baseCanRow in baseOthers)
        {
            // Cancellation stops the loop without throwing, so the method returns normally with
            // only the rows read so far in the dictionary.
            if (cT.IsCancellationRequested)
            {
                break;
            }

            // Numbers are parsed with the invariant culture, so values stored as text with a dot
            // decimal point, for example "0.5", read the same on any machine locale. A DBNull
            // makes Convert throw, so every numeric column must hold a
            // value. Column 0 is kept here, but InsertAsync never writes it.
            var baseType = new MelvatiaPaintBaseOther
            {
                PrimaryKeyValidator = Convert.ToInt64(baseCanRow[0]),
                SysBrandId = baseCanRow[1].ToString(),
                IngredientId = baseCanRow[2].ToString(),
                TopoffParam = Convert.ToInt32(baseCanRow[3].ToString()),
                AutoSelectable = Convert.ToInt32(baseCanRow[4].ToString()),
                GlossVal = Convert.ToDouble(baseCanRow[5], CultureInfo.InvariantCulture),
                TopoffId = baseCanRow[6].ToString(),
                TopoffStren = Convert.ToDouble(baseCanRow[7], CultureInfo.InvariantCulture),
                PercentPaste = Convert.ToDouble(baseCanRow[8], CultureInfo.InvariantCulture),
                InputFilmThickness = Convert.ToDouble(baseCanRow[9], CultureInfo.InvariantCulture),
                OutputFilmThickness = Convert.ToDouble(baseCanRow[10], CultureInfo.InvariantCulture),
                AbsoluteS400 = Convert.ToDouble(baseCanRow[11], CultureInfo.InvariantCulture),
                AbsoluteS420 = Convert.ToDouble(baseCanRow[12], CultureInfo.InvariantCulture),
                AbsoluteS440 = Convert.ToDouble(baseCanRow[13], CultureInfo.InvariantCulture),
                AbsoluteS460 = Convert.ToDouble(baseCanRow[14], CultureInfo.InvariantCulture),
                AbsoluteS480 = Convert.ToDouble(baseCanRow[15], CultureInfo.InvariantCulture),
                AbsoluteS500 = Convert.ToDouble(baseCanRow[16], CultureInfo.InvariantCulture),
                AbsoluteS520 = Convert.ToDouble(baseCanRow[17], CultureInfo.InvariantCulture),
                AbsoluteS540 = Convert.ToDouble(baseCanRow[18], CultureInfo.InvariantCulture),
                AbsoluteS560 = Convert.ToDouble(baseCanRow[19], CultureInfo.InvariantCulture),
                AbsoluteS580 = Convert.ToDouble(baseCanRow[20], CultureInfo.InvariantCulture),
                AbsoluteS600 = Convert.ToDouble(baseCanRow[21], CultureInfo.InvariantCulture),
                AbsoluteS620 = Convert.ToDouble(baseCanRow[22], CultureInfo.InvariantCulture),
                AbsoluteS640 = Convert.ToDouble(baseCanRow[23], CultureInfo.InvariantCulture),
                AbsoluteS660 = Convert.ToDouble(baseCanRow[24], CultureInfo.InvariantCulture),
                AbsoluteS680 = Convert.ToDouble(baseCanRow[25], CultureInfo.InvariantCulture),
                AbsoluteS700 = Convert.ToDouble(baseCanRow[26], CultureInfo.InvariantCulture),
                RefWhiteBkgr400 = Convert.ToDouble(baseCanRow[27], CultureInfo.InvariantCulture),
                RefWhiteBkgr420 = Convert.ToDouble(baseCanRow[28], CultureInfo.InvariantCulture),
                RefWhiteBkgr440 = Convert.ToDouble(baseCanRow[29], CultureInfo.InvariantCulture),
                RefWhiteBkgr460 = Convert.ToDouble(baseCanRow[30], CultureInfo.InvariantCulture),
                RefWhiteBkgr480 = Convert.ToDouble(baseCanRow[31], CultureInfo.InvariantCulture),
                RefWhiteBkgr500 = Convert.ToDouble(baseCanRow[32], CultureInfo.InvariantCulture),
                RefWhiteBkgr520 = Convert.ToDouble(baseCanRow[33], CultureInfo.InvariantCulture),
                RefWhiteBkgr540 = Convert.ToDouble(baseCanRow[34], CultureInfo.InvariantCulture),
                RefWhiteBkgr560 = Convert.ToDouble(baseCanRow[35], CultureInfo.InvariantCulture),
                RefWhiteBkgr580 = Convert.ToDouble(baseCanRow[36], CultureInfo.InvariantCulture),
                RefWhiteBkgr600 = Convert.ToDouble(baseCanRow[37], CultureInfo.InvariantCulture),
                RefWhiteBkgr620 = Convert.ToDouble(baseCanRow[38], CultureInfo.InvariantCulture),
                RefWhiteBkgr640 = Convert.ToDouble(baseCanRow[39], CultureInfo.InvariantCulture),
                RefWhiteBkgr660 = Convert.ToDouble(baseCanRow[40], CultureInfo.InvariantCulture),
                RefWhiteBkgr680 = Convert.ToDouble(baseCanRow[41], CultureInfo.InvariantCulture),
                RefWhiteBkgr700 = Convert.ToDouble(baseCanRow[42], CultureInfo.InvariantCulture),
                RefBlackBkgr400 = Convert.ToDouble(baseCanRow[43], CultureInfo.InvariantCulture),
                RefBlackBkgr420 = Convert.ToDouble(baseCanRow[44], CultureInfo.InvariantCulture),
                RefBlackBkgr440 = Convert.ToDouble(baseCanRow[45], CultureInfo.InvariantCulture),
                RefBlackBkgr460 = Convert.ToDouble(baseCanRow[46], CultureInfo.InvariantCulture),
                RefBlackBkgr480 = Convert.ToDouble(baseCanRow[47], CultureInfo.InvariantCulture),
                RefBlackBkgr500 = Convert.ToDouble(baseCanRow[48], CultureInfo.InvariantCulture),
                RefBlackBkgr520 = Convert.ToDouble(baseCanRow[49], CultureInfo.InvariantCulture),
                RefBlackBkgr540 = Convert.ToDouble(baseCanRow[50], CultureInfo.InvariantCulture),
                RefBlackBkgr560 = Convert.ToDouble(baseCanRow[51], CultureInfo.InvariantCulture),
                RefBlackBkgr580 = Convert.ToDouble(baseCanRow[52], CultureInfo.InvariantCulture),
                RefBlackBkgr600 = Convert.ToDouble(baseCanRow[53], CultureInfo.InvariantCulture),
                RefBlackBkgr620 = Convert.ToDouble(baseCanRow[54], CultureInfo.InvariantCulture),
                RefBlackBkgr640 = Convert.ToDouble(baseCanRow[55], CultureInfo.InvariantCulture),
                RefBlackBkgr660 = Convert.ToDouble(baseCanRow[56], CultureInfo.InvariantCulture),
                RefBlackBkgr680 = Convert.ToDouble(baseCanRow[57], CultureInfo.InvariantCulture),
                RefBlackBkgr700 = Convert.ToDouble(baseCanRow[58], CultureInfo.InvariantCulture),
                BaseOpacityTolerance = Convert.ToDouble(baseCanRow[59], CultureInfo.InvariantCulture),
                MaterialType = Convert.ToInt32(baseCanRow[60].ToString()),
                Barcode = baseCanRow[61].ToString(),
                BaseOpacityFillType = Convert.ToInt32(baseCanRow[62].ToString()),
                MaxColorantPercent = Convert.ToDouble(baseCanRow[63], CultureInfo.InvariantCulture),
                MinColorantPercent = Convert.ToDouble(baseCanRow[64], CultureInfo.InvariantCulture)
            };

            // The key is built by UniqueKey, the same way the write path builds it, so a row
            // loaded here is found again when the same brand and ingredient are exported.
            var uniqueKey = UniqueKey(baseType);
            // TryAdd keeps the first row seen for a key and silently drops any later row that maps
            // to the same key.
            existingBaseOthers.TryAdd(uniqueKey, baseType);
        }
        return;
    }

    /// <summary>
    /// Builds the lookup key from the brand id passed through TrimValueToSize with size 10,
    /// followed by the ingredient id with size 17. These are the same sizes that InsertAsync and
    /// UpdateAsync use for those columns.
    /// </summary>
    private static string UniqueKey(MelvatiaPaintBaseOther baseOther)
    {
        // The two parts are joined with no separator between them.
        return MelvatiaHelper.TrimValueToSize(baseOther.SysBrandId, 10) +
               MelvatiaHelper.TrimValueToSize(baseOther.IngredientId, 17);
    }

    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL literal; for example,
    /// 12'A becomes 12''A. A null value becomes an empty string, so it is written as ''.
    /// </summary>
    private static string EscapeSql(string? value)
    {
        return value?.Replace("'", "''") ?? string.Empty;
    }

    /// <summary>
    ///     Insert or Update the base others for the specified brand
    /// </summary>
    public static async Task InsertOrUpdateAsync(SelratiaDataCache colibriDataCache, MelvatiaDataCache melvatiaDataCache,
        DbConnection connection, WriteMode writeMode,
        MelvatiaPaintBrand brand, CancellationToken cT)
    {
        // TransformBaseOthers builds its whole list before this loop starts, so a missing colorant
        // set throws before any row of the brand is written.
        var transformedBaseOthers = TransformBaseOthers(colibriDataCache, brand, cT);
        foreach (var transformedBaseCan in transformedBaseOthers)
        {
            await InsertOrUpdateAsync(melvatiaDataCache, connection, writeMode, transformedBaseCan, cT).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Creates one default-valued base other for each ingredient that qualifies; no database access
    /// happens here.
    /// </summary>
    private static IEnumerable<MelvatiaPaintBaseOther> TransformBaseOthers(SelratiaDataCache colibriDataCache, MelvatiaPaintBrand brand, CancellationToken cancellationToken)
    {
        IList<MelvatiaPaintBaseOther> melvatiaPaintBaseOthers = new List<MelvatiaPaintBaseOther>();

        // The cancellation token is used only for this lookup; the loop below does not check it.
        var colorantSet =
            colibriDataCache.GetColorantSet(brand.ColorantSetOid, cancellationToken);

        // A brand whose colorant set cannot be found stops the export for that brand with a
        // localized message that names the brand's system name.
        if (colorantSet == null)
        {
            throw new GeneralExportException(string.Format(LiteralsResx.CSNotFound,
                brand.SystemName));
        }

        // Rows are produced in the order of the colorant set's ingredient collection, which is
        // also the order in which they are written.
        foreach (var colorantSetIngredient in colorantSet.ColorantSetIngredient)
        {
            var ingredient = colorantSetIngredient.Ingredient;
            // Only ingredients of type BaseOther that are approved qualify; a null Approved flag
            // counts as not approved.
            if (ingredient.IngredientType == IngredientType.BaseOther && ingredient.Approved.GetValueOrDefault())
            {
                // A null product code becomes an empty ingredient id, so every such ingredient of
                // the brand maps to the same key.
                var melvatiaPaintBaseOther = MelvatiaPaintBaseOther.CreateSelveraBaseOtherWithDefaultValues(brand.SysBrandId, ingredient.ProductCode ?? "");
                melvatiaPaintBaseOthers.Add(melvatiaPaintBaseOther);
            }
        }

        // The list is returned fully built rather than produced lazily.
        return melvatiaPaintBaseOthers;
    }

    /// <summary>
    ///     Insert or Update the specified base other
    /// </summary>
    public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode,
        MelvatiaPaintBaseOther baseOther, CancellationToken cT)
    {
        // When the cache has no ExistingBaseOther dictionary, every row counts as new and is
        // inserted, and nothing is recorded for later calls.
        var alreadyExists = melvatiaDataCache.ExistingBaseOther != null && melvatiaDataCache.ExistingBaseOther.ContainsKey(
            UniqueKey(baseOther));

        // There are three outcomes: an existing row in DeleteAndInsert mode is replaced, an
        // existing row in any other mode is left untouched, and a row that does not exist yet is
        // inserted.
        if (alreadyExists && writeMode == WriteMode.DeleteAndInsert)
        {
            await UpdateAsync(connection, writeMode, baseOther, cT).ConfigureAwait(false);
        }
        else if (!alreadyExists)
        {
            // The row is recorded in the dictionary only after the insert call has returned
            // without throwing.
            await InsertAsync(connection, writeMode, baseOther, cT).ConfigureAwait(false);
            // Recording the key means that a second row with the same key in the same run counts
            // as existing. It is skipped, or deleted and inserted again in DeleteAndInsert mode.
            // After a replace, the dictionary keeps the row that was already stored.
            melvatiaDataCache.ExistingBaseOther?.TryAdd(UniqueKey(baseOther), baseOther);
        }
    }

    private static async Task InsertAsync(DbConnection connection, WriteMode writeMode,
        MelvatiaPaintBaseOther baseOther, CancellationToken cT)
    {
        // The value 1800 is only a starting capacity; the builder grows if the statement is
        // longer.
        StringBuilder stringBuilder = new StringBuilder(1800);
        // The column list names 64 columns and leaves out column 0 of the table. The VALUES list
        // below must follow this list entry for entry, so a new column has to be added at the same
        // position in both.
        stringBuilder.Append("INSERT INTO BaseOther (SysBrandID, IngredientID, TopoffParam, AutoSelectable, GlossVal, TopoffID, TopoffStren, PercentPaste, InputFilmThickness, OutputFilmThickness, ");
        stringBuilder.Append("AbsoluteS400, AbsoluteS420, AbsoluteS440, AbsoluteS460, AbsoluteS480, AbsoluteS500, AbsoluteS520, AbsoluteS540, AbsoluteS560, ");
        stringBuilder.Append("AbsoluteS580, AbsoluteS600, AbsoluteS620, AbsoluteS640, AbsoluteS660, AbsoluteS680, AbsoluteS700, ");
        stringBuilder.Append("RefWhiteBkgr400, RefWhiteBkgr420, RefWhiteBkgr440, RefWhiteBkgr460, RefWhiteBkgr480, RefWhiteBkgr500, RefWhiteBkgr520, RefWhiteBkgr540, ");
        stringBuilder.Append("RefWhiteBkgr560, RefWhiteBkgr580, RefWhiteBkgr600, RefWhiteBkgr620, RefWhiteBkgr640, RefWhiteBkgr660, RefWhiteBkgr680, RefWhiteBkgr700, ");
        stringBuilder.Append("RefBlackBkgr400, RefBlackBkgr420, RefBlackBkgr440, RefBlackBkgr460, RefBlackBkgr480, RefBlackBkgr500, RefBlackBkgr520, RefBlackBkgr540, ");
        stringBuilder.Append("RefBlackBkgr560, RefBlackBkgr580, RefBlackBkgr600, RefBlackBkgr620, RefBlackBkgr640, RefBlackBkgr660, RefBlackBkgr680, RefBlackBkgr700, ");
        stringBuilder.Append("BaseOpacityTolerance, MaterialType, Barcode, BaseOpacityFillType, MaxColorantPercent, MinColorantPercent) ");
        stringBuilder.Append("VALUES (");
        // String columns are trimmed to their size and then escaped before they are wrapped in
        // quotes. Escaping after trimming keeps every doubled quote together.
        stringBuilder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(baseOther.SysBrandId, 10))}',");
        stringBuilder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(baseOther.IngredientId, 17))}',");
        // Integer fields are written unquoted, in their default text form.
        stringBuilder.Append($"{baseOther.TopoffParam},");
        stringBuilder.Append($"{baseOther.AutoSelectable},");
        // Doubles are formatted with the invariant culture so that 0.5 is written as 0.5; a comma
        // decimal separator such as 0,5 would split it into two values and shift every later
        // column.
        stringBuilder.Append($"{baseOther.GlossVal.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(baseOther.TopoffId, 17))}',");
        stringBuilder.Append($"{baseOther.TopoffStren.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.PercentPaste.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.InputFilmThickness.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.OutputFilmThickness.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS400.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS420.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS440.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS460.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS480.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS500.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS520.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS540.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS560.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS580.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS600.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS620.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS640.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS660.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS680.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.AbsoluteS700.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr400.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr420.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr440.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr460.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr480.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr500.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr520.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr540.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr560.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr580.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr600.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr620.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr640.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr660.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr680.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefWhiteBkgr700.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr400.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr420.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr440.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr460.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr480.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr500.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr520.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr540.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr560.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr580.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr600.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr620.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr640.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr660.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr680.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.RefBlackBkgr700.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.BaseOpacityTolerance.ToString(CultureInfo.InvariantCulture)},");
        stringBuilder.Append($"{baseOther.MaterialType},");
        // The barcode uses size 50, wider than the id columns, which use 10 and 17.
        stringBuilder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(baseOther.Barcode, 50))}',");
        stringBuilder.Append($"{baseOther.BaseOpacityFillType},");
        stringBuilder.Append($"{baseOther.MaxColorantPercent.ToString(CultureInfo.InvariantCulture)},");
        // The last value closes the VALUES parenthesis instead of adding a trailing comma.
        stringBuilder.Append($"{baseOther.MinColorantPercent.ToString(CultureInfo.InvariantCulture)})");

        // Runs the statement through the helper with the caller's write mode; no result is read
        // back.
        await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, stringBuilder.ToString(), cT, 100).ConfigureAwait(false);
        return;
    }

    /// <summary>
    /// Replaces a row by deleting every row that matches the brand and ingredient, then inserting
    /// the new values. Because the delete matches on both columns, any duplicate rows with that key
    /// are removed too.
    /// </summary>
    private static async Task UpdateAsync(DbConnection connection, WriteMode writeMode,
        MelvatiaPaintBaseOther baseOther, CancellationToken cT)
    {
        StringBuilder stringBuilder = new StringBuilder(200);
        stringBuilder.Append("DELETE FROM BaseOther ");
        // The WHERE values are trimmed and escaped exactly as InsertAsync writes them, so the
        // delete matches rows that this code inserted.
        stringBuilder.Append($"WHERE SysBrandID='{EscapeSql(MelvatiaHelper.TrimValueToSize(baseOther.SysBrandId, 10))}' ");
        stringBuilder.Append($"AND IngredientID='{EscapeSql(MelvatiaHelper.TrimValueToSize(baseOther.IngredientId, 17))}'");
        // The delete has to run before the insert; in the reverse order the delete would also
        // remove the newly inserted row.
        await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, stringBuilder.ToString(), cT, 100).ConfigureAwait(false);
        // The two statements are sent as separate calls, with no transaction handling in this
        // method.
        await InsertAsync(connection, writeMode, baseOther, cT).ConfigureAwait(false);
        return;
    }
}
