/*
 * Exports the approved ingredients of a brand's colorant set into the IngredientExtra table, in
 * the same way as the IngredientData writer. LoadAllAsync fills a cache of existing rows, and the
 * brand-level InsertOrUpdateAsync transforms each ingredient and writes it. The single-record
 * overload uses that cache to choose between an insert, a delete followed by an insert, or no
 * write. Rows here are keyed by ingredient id alone, so every brand that writes the same
 * ingredient id shares one row.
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

public static class MelvatiaIngredientExtraReaderWriter
{
    #region Read

    /// <summary>
    /// Requires an empty dictionary and throws otherwise. It reads every row by column positions 0
    /// to 10 and stops without an error when cancellation is requested.
    /// </summary>
    public static async Task LoadAllAsync(DbConnection connection, ConcurrentDictionary<string, MelvatiaPaintIngredientExtra> existingIngredientExtras, CancellationToken cT)
    {
        if (existingIngredientExtras.Count != 0)
        {
            throw new Exception(
                "Collection must be empty at this point. Forgot to call Reset() on MelvatiaDataCache?");
        }

        var ic = await MelvatiaHelper.ExecuteCommandReaderAsync(connection, "SELECT * FROM IngredientExtra;", cT)
            .ConfigureAwait(false);

        foreach (var o in ic)
        {
            if (cT.IsCancellationRequested)
            {
                break;
            }

            var ingredientExtra = new MelvatiaPaintIngredientExtra
            {
                IngredientId = o[0].ToString(),
                Name = o[1].ToString(),
                Abbreviation = o[2].ToString(),
                Type = o[3].ToString(),
                Cost = Convert.ToDouble(o[4], CultureInfo.InvariantCulture),
                Red = Convert.ToInt32(o[5].ToString()),
                Green = Convert.ToInt32(o[6].ToString()),
                Blue = Convert.ToInt32(o[7].ToString()),
                Weight = Convert.ToDouble(o[8], CultureInfo.InvariantCulture),
                BaseWeight = Convert.ToDouble(o[9], CultureInfo.InvariantCulture),
                Priority = Convert.ToDouble(o[10], CultureInfo.InvariantCulture),
            };

            // The first row for a key wins and later duplicates are dropped. Red, Green and Blue
            // above are parsed from the cell's text with the current culture, unlike the other
            // numbers, which use the invariant culture.
            existingIngredientExtras.TryAdd(UniqueKey(ingredientExtra), ingredientExtra);
        }
    }

    #endregion

    #region Insert or Update

    /// <summary>
    /// Writes sequentially in colorant set order. When two brands export the same ingredient id in
    /// InsertOrUpdate mode, the later brand's values replace the earlier row, because the key
    /// carries no brand.
    /// </summary>
    [SuppressMessage("ReSharper", "CommentTypo")]
    public static async Task InsertOrUpdateAsync(SelratiaDataCache colibriDataCache, MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode,
        MelvatiaPaintBrand brand, CancellationToken cT)
    {
        foreach (var ingredientExtra in TransformIngredientExtra(colibriDataCache, brand, cT))
        {
            await InsertOrUpdateAsync(melvatiaDataCache, connection, writeMode, ingredientExtra, cT).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Builds the full list first, so a missing colorant set throws GeneralExportException before
    /// any write. An ingredient is kept only when its ProductCode is not null or empty and Approved
    /// equals true.
    /// </summary>
    private static IEnumerable<MelvatiaPaintIngredientExtra> TransformIngredientExtra(SelratiaDataCache colibriDataCache, MelvatiaPaintBrand brand, CancellationToken cancellationToken)
    {
        IList<MelvatiaPaintIngredientExtra> melvatiaPaintIngredientExtraOutput = new List<MelvatiaPaintIngredientExtra>();

        var colorantSet = colibriDataCache.GetColorantSet(brand.ColorantSetOid, cancellationToken);
        if (colorantSet is null)
        {
            throw new GeneralExportException(string.Format(LiteralsResx.CSNotFound, brand.SystemName));
        }

        foreach (var colorantSetIngredient in colorantSet.ColorantSetIngredient)
        {
            var i = colorantSetIngredient.Ingredient;

            // Ingredients without a product code are skipped
            if (!string.IsNullOrEmpty(i.ProductCode) && i.Approved == true)
            {
                // Create an export ingredient
                var melvatiaIngredientExtra = MelvatiaPaintIngredientExtra.CreateWithValuesInitialized(
                    i.ProductCode,
                    i.Name,
                    i.TradeName,
                    i.GlobalPrice,
                    i.DisplayColorOverWhiteBlack,
                    i.IngredientType);

                melvatiaPaintIngredientExtraOutput.Add(melvatiaIngredientExtra);
            }
        }

        return melvatiaPaintIngredientExtraOutput;
    }

    /// <summary>
    /// If TrimValueToSize yields null, the key becomes the empty string, so all such records share
    /// a single cache entry.
    /// </summary>
    private static string UniqueKey(MelvatiaPaintIngredientExtra ingredientExtra)
    {
        return MelvatiaHelper.TrimValueToSize(ingredientExtra.IngredientId, 17) ?? "";
    }

    private static string EscapeSql(string value)
    {
        return value?.Replace("'", "''") ?? string.Empty;
    }

    public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode,
        MelvatiaPaintIngredientExtra ingredientExtra, CancellationToken cT)
    {
        // A null dictionary makes every record count as absent, so each one is inserted and none
        // is remembered.
        var recordExistInDb = melvatiaDataCache.ExistingIngredientExtra != null && melvatiaDataCache.ExistingIngredientExtra.ContainsKey(UniqueKey(ingredientExtra));

        if (recordExistInDb && writeMode == WriteMode.InsertOrUpdate)
        {
            await UpdateAsync(connection, writeMode, ingredientExtra, cT).ConfigureAwait(false);
        }
        else if (!recordExistInDb)
        {
            await InsertAsync(connection, writeMode, ingredientExtra, cT).ConfigureAwait(false);
            // Remembering the key stops a second ingredient with the same id in the same run from
            // being inserted as another row.
            melvatiaDataCache.ExistingIngredientExtra?.TryAdd(UniqueKey(ingredientExtra), ingredientExtra);
        }

        // if record exists in db and write mode = add, we do nothing
    }

    /// <summary>
    /// Text values are passed through TrimValueToSize with widths 17, 20, 7 and 2 before quoting.
    /// The order of the values must match the column list, and doubles use the invariant culture so
    /// a decimal comma cannot split a value.
    /// </summary>
    private static async Task InsertAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintIngredientExtra ingredientExtra, CancellationToken cT)
    {
        // We will Insert a new ingredient...

        var sb = new StringBuilder(200);
        sb.Append("INSERT INTO IngredientExtra (IngredientID, Name, Abbreviation, [Type], Cost, Red, Green, Blue, Weight, BaseWeight, Priority) ");
        sb.Append("VALUES (");
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientExtra.IngredientId, 17))}',");
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientExtra.Name, 20))}',");
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientExtra.Abbreviation, 7))}',");
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientExtra.Type, 2))}',");
        sb.Append($"{ingredientExtra.Cost.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{ingredientExtra.Red},");
        sb.Append($"{ingredientExtra.Green},");
        sb.Append($"{ingredientExtra.Blue},");
        sb.Append($"{ingredientExtra.Weight.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{ingredientExtra.BaseWeight.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{ingredientExtra.Priority.ToString(CultureInfo.InvariantCulture)}");
        sb.Append(")");

        await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, sb.ToString(), cT).ConfigureAwait(false);
    }

    /// <summary>
    /// Deletes by ingredient id only and then inserts, so any row with that id is replaced,
    /// whichever brand wrote it.
    /// </summary>
    private static async Task UpdateAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintIngredientExtra ingredientExtra, CancellationToken cT)
    {
        // We will overwrite the old information with new information, based on ingredient ID, (we delete the old information)...
        var sb = new StringBuilder(200);
        sb.Append("DELETE FROM IngredientExtra ");
        sb.Append($"WHERE IngredientID='{EscapeSql(MelvatiaHelper.TrimValueToSize(ingredientExtra.IngredientId, 17))}'");

        await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, sb.ToString(), cT).ConfigureAwait(false);

        // ...we will write a new ingredient
        await InsertAsync(connection, writeMode, ingredientExtra, cT).ConfigureAwait(false);
    }

    #endregion
}
