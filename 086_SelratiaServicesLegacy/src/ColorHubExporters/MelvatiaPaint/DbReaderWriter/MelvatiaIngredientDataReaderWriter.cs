/*
 * Copies a paint brand's ingredient records into the IngredientData table and keeps an in-memory
 * map of the rows already stored there. LoadAllAsync fills that map once from a full table read.
 * The map is keyed by the brand id and ingredient id after they pass through TrimValueToSize. The
 * brand-level InsertOrUpdateAsync turns the approved ingredients of the brand's colorant set into
 * records and hands each one to the single-record InsertOrUpdateAsync. That method checks the map
 * to choose between an insert, a delete followed by an insert, or no write, and it records each
 * new insert in the map. All SQL is built as literal text, with single quotes doubled and numbers
 * written in the invariant culture.
 */
using System.Collections.Concurrent;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Localization.Abstractions;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter;

/// <summary>
/// Holds no state of its own: the connection, the cache and the write mode come in on every call,
/// so the only state shared between calls is the dictionary inside MelvatiaDataCache.
/// </summary>
public static class MelvatiaIngredientDataReaderWriter
{
    #region Read

    /// <summary>
    /// Throws a plain Exception unless the dictionary is empty, so the cache has to be cleared
    /// before each load. Cells are read by position, so indexes 0 to 42 depend on the column order
    /// that SELECT * returns.
    /// </summary>
    public static async Task LoadAllAsync(DbConnection connection, ConcurrentDictionary<string, MelvatiaPaintIngredientData> existingIngredientData, CancellationToken cT)
    {
        if (existingIngredientData.Count != 0)
        {
            throw new Exception(
                "Collection must be empty at this point. Forgot to call Reset() on MelvatiaDataCache?");
        }

        var ic = await MelvatiaHelper.ExecuteCommandReaderAsync(connection, "SELECT * FROM IngredientData;", cT)
            .ConfigureAwait(false);

        // Cancellation ends the loop without throwing, so the dictionary holds only the rows read
        // before the token was set.
        foreach (var o in ic)
        {
            if (cT.IsCancellationRequested)
            {
                break;
            }

            // Numbers are converted with the invariant culture, so a null
            // cell fails to convert instead of turning into zero.
            var ingredientData = new MelvatiaPaintIngredientData
            {
                PrimaryKeyValidator = Convert.ToInt64(o[0]),
                SysBrandId = o[1].ToString(),
                IngredientId = o[2].ToString(),
                Type = o[3].ToString(),
                DryPasteFactor = Convert.ToDouble(o[4], CultureInfo.InvariantCulture),
                DensityFactor = Convert.ToDouble(o[5], CultureInfo.InvariantCulture),
                PerformanceFactor = Convert.ToDouble(o[6], CultureInfo.InvariantCulture),
                MinAmount = Convert.ToDouble(o[7], CultureInfo.InvariantCulture),
                MaxAmount = Convert.ToDouble(o[8], CultureInfo.InvariantCulture),
                DisplayOder = Convert.ToInt32(o[9].ToString(), CultureInfo.InvariantCulture),
                PaletteIndex = Convert.ToInt32(o[10].ToString(), CultureInfo.InvariantCulture),
                RefWhite400 = Convert.ToDouble(o[11], CultureInfo.InvariantCulture),
                RefWhite420 = Convert.ToDouble(o[12], CultureInfo.InvariantCulture),
                RefWhite440 = Convert.ToDouble(o[13], CultureInfo.InvariantCulture),
                RefWhite460 = Convert.ToDouble(o[14], CultureInfo.InvariantCulture),
                RefWhite480 = Convert.ToDouble(o[15], CultureInfo.InvariantCulture),
                RefWhite500 = Convert.ToDouble(o[16], CultureInfo.InvariantCulture),
                RefWhite520 = Convert.ToDouble(o[17], CultureInfo.InvariantCulture),
                RefWhite540 = Convert.ToDouble(o[18], CultureInfo.InvariantCulture),
                RefWhite560 = Convert.ToDouble(o[19], CultureInfo.InvariantCulture),
                RefWhite580 = Convert.ToDouble(o[20], CultureInfo.InvariantCulture),
                RefWhite600 = Convert.ToDouble(o[21], CultureInfo.InvariantCulture),
                RefWhite620 = Convert.ToDouble(o[22], CultureInfo.InvariantCulture),
                RefWhite640 = Convert.ToDouble(o[23], CultureInfo.InvariantCulture),
                RefWhite660 = Convert.ToDouble(o[24], CultureInfo.InvariantCulture),
                RefWhite680 = Convert.ToDouble(o[25], CultureInfo.InvariantCulture),
                RefWhite700 = Convert.ToDouble(o[26], CultureInfo.InvariantCulture),
                RefBlack400 = Convert.ToDouble(o[27], CultureInfo.InvariantCulture),
                RefBlack420 = Convert.ToDouble(o[28], CultureInfo.InvariantCulture),
                RefBlack440 = Convert.ToDouble(o[29], CultureInfo.InvariantCulture),
                RefBlack460 = Convert.ToDouble(o[30], CultureInfo.InvariantCulture),
                RefBlack480 = Convert.ToDouble(o[31], CultureInfo.InvariantCulture),
                RefBlack500 = Convert.ToDouble(o[32], CultureInfo.InvariantCulture),
                RefBlack520 = Convert.ToDouble(o[33], CultureInfo.InvariantCulture),
                RefBlack540 = Convert.ToDouble(o[34], CultureInfo.InvariantCulture),
                RefBlack560 = Convert.ToDouble(o[35], CultureInfo.InvariantCulture),
                RefBlack580 = Convert.ToDouble(o[36], CultureInfo.InvariantCulture),
                RefBlack600 = Convert.ToDouble(o[37], CultureInfo.InvariantCulture),
                RefBlack620 = Convert.ToDouble(o[38], CultureInfo.InvariantCulture),
                RefBlack640 = Convert.ToDouble(o[39], CultureInfo.InvariantCulture),
                RefBlack660 = Convert.ToDouble(o[40], CultureInfo.InvariantCulture),
                RefBlack680 = Convert.ToDouble(o[41], CultureInfo.InvariantCulture),
                RefBlack700 = Convert.ToDouble(o[42], CultureInfo.InvariantCulture)
            };

            // TryAdd keeps the first row for a key and silently drops any later row with the same
            // key. Column 0 goes to PrimaryKeyValidator and plays no part in the key. DisplayOder
            // and PaletteIndex above are parsed from the cell's text, so a stored 3 converts but
            // text such as "3.5" throws a FormatException.
            existingIngredientData.TryAdd(UniqueKey(ingredientData), ingredientData);
        }
    }

    #endregion

    #region Insert or Update

    /// <summary>
    /// Writes one record per approved ingredient and awaits each write before starting the next, so
    /// rows are written in colorant set order. The token is passed on, but this loop does not check
    /// it between records.
    /// </summary>
    [SuppressMessage("ReSharper", "CommentTypo")]
    public static async Task InsertOrUpdateAsync(SelratiaDataCache colibriDataCache, MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode,
        MelvatiaPaintBrand brand, CancellationToken cT)
    {
        foreach (var ingredientData in TransformIngredientData(colibriDataCache, brand, cT))
        {
            await InsertOrUpdateAsync(melvatiaDataCache, connection, writeMode, ingredientData, cT).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Builds the whole list before returning, so a missing colorant set throws
    /// GeneralExportException, formatted with the brand's SystemName, before anything is written.
    /// An ingredient is kept only when Approved equals true. Unlike the IngredientExtra export, an
    /// empty ProductCode does not exclude an ingredient here.
    /// </summary>
    private static IEnumerable<MelvatiaPaintIngredientData> TransformIngredientData(SelratiaDataCache colibriDataCache, MelvatiaPaintBrand brand, CancellationToken cancellationToken)
    {
        IList<MelvatiaPaintIngredientData> melvatiaPaintIngredientDataOutput = new List<MelvatiaPaintIngredientData>();

        var colorantSet = colibriDataCache.GetColorantSet(brand.ColorantSetOid, cancellationToken);
        if (colorantSet is null)
        {
            throw new GeneralExportException(string.Format(LiteralsResx.CSNotFound, brand.SystemName));
        }

        foreach (var ingredient in colorantSet.ColorantSetIngredient)
        {
            if (ingredient.Ingredient.Approved == true)
            {
                var i = ingredient.Ingredient;

                // The factory receives only the brand id, product code, density and ingredient
                // type; every other column is whatever CreateWithValuesInitialized sets.
                var melvatiaIngredientData = MelvatiaPaintIngredientData.CreateWithValuesInitialized(brand.SysBrandId,
                    i.ProductCode,
                    i.Density,
                    i.IngredientType);

                melvatiaPaintIngredientDataOutput.Add(melvatiaIngredientData);
            }
        }

        return melvatiaPaintIngredientDataOutput;
    }

    /// <summary>
    /// LoadAllAsync and the write path both use this key. It applies the same widths, 10 and 17,
    /// that the SQL statements use, so a record written here gets the same key as its row when the
    /// table is loaded again.
    /// </summary>
    private static string UniqueKey(MelvatiaPaintIngredientData ingredientData)
    {
        return MelvatiaHelper.TrimValueToSize(ingredientData.SysBrandId, 10)
               + MelvatiaHelper.TrimValueToSize(ingredientData.IngredientId, 17);
    }

    private static string EscapeSql(string value)
    {
        // Doubles each single quote, so it's becomes it''s inside a quoted SQL literal. Null
        // yields an empty string, so the column receives '' rather than NULL.
        return value?.Replace("'", "''") ?? string.Empty;
    }

    public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode,
        MelvatiaPaintIngredientData ingredientData, CancellationToken cT)
    {
        // A null dictionary counts as the record being absent, so every record is then inserted
        // and none is remembered.
        var recordExistsInDb = melvatiaDataCache.ExistingIngredientData != null && melvatiaDataCache.ExistingIngredientData.ContainsKey(UniqueKey(ingredientData));

        // There are three outcomes: a present record in InsertOrUpdate mode replaces the row; an
        // absent record is inserted in any mode; a present record under any other mode causes no
        // write.
        if (recordExistsInDb && writeMode == WriteMode.InsertOrUpdate)
        {
            await UpdateAsync(connection, writeMode, ingredientData, cT).ConfigureAwait(false);
        }
        else if (!recordExistsInDb)
        {
            await InsertAsync(connection, writeMode, ingredientData, cT).ConfigureAwait(false);
            // Recording the key right after the insert sends a later record with the same key in
            // the same run to the replace or skip branch instead of inserting a second row.
            melvatiaDataCache.ExistingIngredientData?.TryAdd(UniqueKey(ingredientData), ingredientData);
        }

        // if record exists in db and write mode = add, we do nothing
    }

    /// <summary>
    /// The column list and the VALUES list are matched by position and must keep the same order;
    /// PrimaryKeyValidator is not written. Text values are passed through TrimValueToSize with
    /// widths 10, 17 and 2 before escaping. Numbers use the invariant culture, so one half is
    /// written as 0.5; a comma decimal separator would turn it into 0,5, which splits into two
    /// values and shifts every later column.
    /// </summary>
    private static async Task InsertAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintIngredientData ingredientData, CancellationToken cT)
    {
        var commandText = "INSERT INTO IngredientData ("

                          + "SysBrandID, "
                          + "IngredientID, "
                          + "[Type], "
                          + "DryPasteFactor, "
                          + "DensityFactor, "
                          + "PerformanceFactor, "
                          + "MinAmount, "
                          + "MaxAmount, "
                          + "DisplayOrder, "
                          + "PaletteIndex, "
                          + "RefWhite400, "
                          + "RefWhite420, "
                          + "RefWhite440, "
                          + "RefWhite460, "
                          + "RefWhite480, "
                          + "RefWhite500, "
                          + "RefWhite520, "
                          + "RefWhite540, "
                          + "RefWhite560, "
                          + "RefWhite580, "
                          + "RefWhite600, "
                          + "RefWhite620, "
                          + "RefWhite640, "
                          + "RefWhite660, "
                          + "RefWhite680, "
                          + "RefWhite700, "
                          + "RefBlack400, "
                          + "RefBlack420, "
                          + "RefBlack440, "
                          + "RefBlack460, "
                          + "RefBlack480, "
                          + "RefBlack500, "
                          + "RefBlack520, "
                          + "RefBlack540, "
                          + "RefBlack560, "
                          + "RefBlack580, "
                          + "RefBlack600, "
                          + "RefBlack620, "
                          + "RefBlack640, "
                          + "RefBlack660, "
                          + "RefBlack680, "
                          + "RefBlack700) "

                          + "VALUES ("
                          + "'" + EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientData.SysBrandId, 10)) + "', "
                          + "'" + EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientData.IngredientId, 17)) + "', "
                          + "'" + EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientData.Type, 2)) + "', "
                          + ingredientData.DryPasteFactor.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.DensityFactor.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.PerformanceFactor.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.MinAmount.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.MaxAmount.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.DisplayOder.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.PaletteIndex.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite400.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite420.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite440.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite460.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite480.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite500.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite520.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite540.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite560.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite580.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite600.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite620.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite640.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite660.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite680.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefWhite700.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack400.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack420.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack440.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack460.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack480.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack500.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack520.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack540.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack560.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack580.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack600.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack620.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack640.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack660.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack680.ToString(CultureInfo.InvariantCulture) + ", "
                          + ingredientData.RefBlack700.ToString(CultureInfo.InvariantCulture)
                          + ")";

        await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, commandText, cT).ConfigureAwait(false);

    }

    /// <summary>
    /// Replaces a row by deleting every row with the same brand id and ingredient id at widths 10
    /// and 17, then inserting the new values. Duplicate rows for that key therefore end up as a
    /// single row. The two statements run as separate commands in that order. The cache keeps its
    /// old entry for the key, which is enough because the write path checks only whether the key is
    /// present.
    /// </summary>
    private static async Task UpdateAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintIngredientData ingredientData, CancellationToken cT)
    {
        var sb = new StringBuilder(2000);
        sb.Append("DELETE FROM IngredientData ");
        sb.Append($"WHERE SysBrandID='{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientData.SysBrandId, 10))}' ");
        sb.Append($"AND IngredientID='{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientData.IngredientId, 17))}'");

        await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, sb.ToString(), cT).ConfigureAwait(false);
        await InsertAsync(connection, writeMode, ingredientData, cT).ConfigureAwait(false);
    }

    #endregion
}
