/*
 * Mirrors the Brand table in an in-memory dictionary keyed by trimmed system and product names,
 * and inserts a row only for pairs not yet in it. LoadAllAsync fills the empty dictionary from the
 * table first. After that, DoesBrandExist answers from the dictionary alone. InsertOrUpdateAsync
 * turns a can into a brand, either the cached instance or a new one with a fresh SysBrandID, then
 * writes it through InsertAsync and records it. The dictionary is the only record of what was
 * written, so loading it first is what keeps rows already in the table from being inserted again.
 */
using System.Data.Common;
using System.Globalization;
using System.Text;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter;

/// <summary>
/// Reads and writes rows of the Brand table, using MelvatiaDataCache.ExistingBrands as the record of
/// what is already stored so each SystemName/BrandName pair is inserted at most once.
/// </summary>
public static class MelvatiaBrandReaderWriter
{
    /// <summary>
    /// Each row becomes a brand built by CreateDefaultInitialized from the four selected columns,
    /// with ColorantSetOid set to Guid.Empty until TransformBrand sets it from a can. All rows are
    /// returned by the helper before any is added, and a later row with the same key replaces an
    /// earlier one because the indexer overwrites.
    /// </summary>
    public static async Task LoadAllAsync(
        DbConnection connection,
        System.Collections.Concurrent.ConcurrentDictionary<string, MelvatiaPaintBrand> existingBrands,
        CancellationToken cT)
    {
        // Refuses a non-empty dictionary so entries from an earlier load or another database
        // cannot mix with this one; the message names Reset() on the cache as the way to clear it.
        if (existingBrands.Count != 0)
        {
            throw new Exception("Collection must be empty at this point. Forgot to call Reset() on MelvatiaDataCache?");
        }

        var rows = await MelvatiaHelper
            .ExecuteCommandReaderAsync(connection, "SELECT SystemName, BrandName, SysBrandID, PaletteFile FROM Brand;", cT)
            .ConfigureAwait(false);

        foreach (var row in rows)
        {
            // Columns are read by position, so the order in the SELECT above must stay SystemName,
            // BrandName, SysBrandID, PaletteFile to match the arguments here.
            var brand = MelvatiaPaintBrand.CreateDefaultInitialized(row[0].ToString()!, row[1].ToString()!, row[2].ToString()!, row[3].ToString()!, Guid.Empty);
            existingBrands[UniqueKey(brand)] = brand;
        }
    }

    /// <summary>
    /// Checks the cache only, never the database. The recipe key is built the same way as the can
    /// and brand keys, so a brand added from a can is found for a recipe with equal System and
    /// Product.
    /// </summary>
    public static bool DoesBrandExist(MelvatiaDataCache melvatiaDataCache, ColorHubRecipe recipe)
    {
        string key = UniqueKey(recipe);
        return melvatiaDataCache.ExistingBrands.ContainsKey(key);
    }

    /// <summary>
    /// Resolves the can to a brand and writes it if new. The connection's DataSource becomes
    /// PaletteFile only for a brand not yet cached; a cached brand keeps the PaletteFile it was
    /// loaded or first created with. The returned instance is the one held in the cache, so later
    /// changes to it are seen by every caller.
    /// </summary>
    public static async Task<MelvatiaPaintBrand> InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, ColorHubCan can, CancellationToken cT)
    {
        MelvatiaPaintBrand brand = TransformBrand(melvatiaDataCache, can, connection.DataSource);

        await InsertOrUpdateAsync(melvatiaDataCache, connection, writeMode, brand, cT).ConfigureAwait(false);
            
        return brand;
    }

    #region Brand Helpers

    /// <summary>
    /// Neither touches the database nor adds to the cache; adding happens in InsertOrUpdateAsync
    /// after the row is written.
    /// </summary>
    private static MelvatiaPaintBrand TransformBrand(MelvatiaDataCache melvatiaDataCache, ColorHubCan can, string paletteFileName)
    {
        string key = UniqueKey(can);
        bool exists = melvatiaDataCache.ExistingBrands.ContainsKey(key);
        // A can without a ColorantSetOid yields Guid.Empty.
        Guid colorantSetOid = can.CanData.ColorantSetOid ?? Guid.Empty;

        // An existing brand is changed in place: its ColorantSetOid is overwritten with this can's
        // value, so the last can processed for a key wins, and the change is not written to the
        // table.
        if (exists)
        {
            melvatiaDataCache.ExistingBrands[key].ColorantSetOid = colorantSetOid;
            return melvatiaDataCache.ExistingBrands[key];
        }

        // The base id is the system with spaces removed through TrimValueToSize with 4, followed
        // by the product the same way with 6, matching the size of 10 that InsertAsync uses for
        // SysBrandID.
        string sysBrandId = MelvatiaHelper.TrimValueToSize(can.System.Replace(" ", ""), 4) + MelvatiaHelper.TrimValueToSize(can.Product.Replace(" ", ""), 6);
        int i = 1;
        // Each pass scans every cached brand. While the candidate is taken, the previous candidate
        // goes through TrimValueToSize with 8 and the counter is appended, so tries use 1, 2, 3
        // and so on. Only cached brands are compared, so uniqueness holds against what was loaded
        // or inserted in this run.
        while (melvatiaDataCache.ExistingBrands.Values.SingleOrDefault(s => s.SysBrandId == sysBrandId) != null)
        {
            sysBrandId = $"{MelvatiaHelper.TrimValueToSize(sysBrandId, 8)}{i++}";
        }

        return MelvatiaPaintBrand.CreateDefaultInitialized(can.System, can.Product, sysBrandId, paletteFileName, colorantSetOid);
    }

    /// <summary>
    /// The three UniqueKey overloads must build the same text from System/SystemName and
    /// Product/BrandName, using the 50 and 100 sizes those columns get in InsertAsync, or lookups
    /// from recipes, cans and stored rows stop matching.
    /// </summary>
    private static string UniqueKey(ColorHubRecipe recipe)
    {
        return MelvatiaHelper.TrimValueToSize(recipe.System, 50) + MelvatiaHelper.TrimValueToSize(recipe.Product, 100);
    }

    private static string UniqueKey(ColorHubCan can)
    {
        return MelvatiaHelper.TrimValueToSize(can.System, 50) + MelvatiaHelper.TrimValueToSize(can.Product, 100);
    }

    private static string UniqueKey(MelvatiaPaintBrand brand)
    {
        return MelvatiaHelper.TrimValueToSize(brand.SystemName, 50) + MelvatiaHelper.TrimValueToSize(brand.BrandName, 100);
    }

    /// <summary>
    /// Doubles single quotes so it's becomes it''s inside the SQL literal; null becomes an empty
    /// string.
    /// </summary>
    private static string EscapeSql(string? value)
    {
        return (value ?? "").Replace("'", "''");
    }
    #endregion

    #region CRUD Ops

    /// <summary>
    /// Inserts only when the key is not cached. For a cached brand nothing is written, so an
    /// existing row is never updated. The cache entry is added after the insert completes, so if
    /// InsertAsync throws, the brand stays absent and a later call tries again.
    /// </summary>
    public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, MelvatiaPaintBrand brand, CancellationToken cT)
    {
        string key = UniqueKey(brand);
        if (!melvatiaDataCache.ExistingBrands.ContainsKey(key))
        {
            await InsertAsync(connection, writeMode, brand, cT).ConfigureAwait(false);

            melvatiaDataCache.ExistingBrands[UniqueKey(brand)] = brand;
        }
    }

    private static async Task InsertAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintBrand brand, CancellationToken cT)
    {
        // Builds one INSERT statement with all values inlined. The column list and the value list
        // are appended in the same order and must stay aligned one for one.
        StringBuilder sb = new StringBuilder(4000);

        sb.Clear();
        sb.Append("INSERT INTO Brand (SystemName, BrandName, SysBrandID, TopoffType, GlossValBrand, GlossGeoBrand, FrontSurfaceRefCoef, InternalRefCoef, SpecialSpecularCoef, DefaultIlluminant, PaletteFile, PaletteName, ");
        sb.Append("DisplayOrder, Region, FilmThickness, AbsoluteS400, AbsoluteS420, AbsoluteS440, AbsoluteS460, AbsoluteS480, AbsoluteS500, AbsoluteS520, AbsoluteS540, AbsoluteS560, ");
        sb.Append("AbsoluteS580, AbsoluteS600, AbsoluteS620, AbsoluteS640, AbsoluteS660, AbsoluteS680, AbsoluteS700, ");
        sb.Append("RefWhiteBkgr400, RefWhiteBkgr420, RefWhiteBkgr440, RefWhiteBkgr460, RefWhiteBkgr480, RefWhiteBkgr500, RefWhiteBkgr520, RefWhiteBkgr540, ");
        sb.Append("RefWhiteBkgr560, RefWhiteBkgr580, RefWhiteBkgr600, RefWhiteBkgr620, RefWhiteBkgr640, RefWhiteBkgr660, RefWhiteBkgr680, RefWhiteBkgr700, ");
        sb.Append("RefBlackBkgr400, RefBlackBkgr420, RefBlackBkgr440, RefBlackBkgr460, RefBlackBkgr480, RefBlackBkgr500, RefBlackBkgr520, RefBlackBkgr540, ");
        sb.Append("RefBlackBkgr560, RefBlackBkgr580, RefBlackBkgr600, RefBlackBkgr620, RefBlackBkgr640, RefBlackBkgr660, RefBlackBkgr680, RefBlackBkgr700, ");
        // Columns whose names begin with a digit, such as 3ColUseType, take the values of
        // ColUseType3, ColUseType4 and ColUseType5.
        sb.Append("BrandOpacityTolerance, FormulaDetailsKey, 3ColUseType, 4ColUseType, 5ColUseType, UseMinMaxPercent, UseMinMaxAmount, OnFailMinPercent, ");
        sb.Append("OnFailMaxPercent, OnFailMinAmount, OnFailMaxAmount, SpecialText, SpecialStartDate, SpecialCloseDate) ");
        sb.Append("VALUES (");
        // Text values go through TrimValueToSize with their column sizes and are then
        // quote-escaped.
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(brand.SystemName, 50))}',");
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(brand.BrandName, 100))}',");
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(brand.SysBrandId, 10))}',");
        sb.Append($"'{brand.TopoffType}',");
        // Numbers use the invariant culture, so a decimal is written with a period rather than a
        // comma whatever the thread culture is.
        sb.Append($"{brand.GlossValBrand.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"'{brand.GlossGeoBrand}',");
        sb.Append($"{brand.FrontSurfaceRefCoef.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.InternalRefCoef.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.SpecialSpecularCoef.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(brand.DefaultIlluminant, 60))}',");
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(brand.PaletteFile, 255))}',");
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(brand.PaletteName, 15))}',");
        sb.Append($"{brand.DisplayOrder.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(brand.Region, 1))}',");
        sb.Append($"{brand.FilmThickness.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS400.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS420.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS440.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS460.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS480.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS500.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS520.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS540.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS560.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS580.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS600.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS620.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS640.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS660.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS680.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.AbsoluteS700.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr400.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr420.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr440.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr460.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr480.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr500.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr520.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr540.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr560.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr580.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr600.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr620.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr640.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr660.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr680.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefWhiteBkgr700.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr400.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr420.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr440.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr460.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr480.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr500.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr520.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr540.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr560.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr580.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr600.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr620.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr640.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr660.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr680.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.RefBlackBkgr700.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.BrandOpacityTolerance.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.FormulaDetailsKey.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.ColUseType3.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.ColUseType4.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.ColUseType5.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.UseMinMaxPercent.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.UseMinMaxAmount.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.OnFailMinPercent.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.OnFailMaxPercent.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.OnFailMinAmount.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"{brand.OnFailMaxAmount.ToString(CultureInfo.InvariantCulture)},");
        sb.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(brand.SpecialText, 200))}',");
        // Dates use the "u" pattern yyyy-MM-dd HH:mm:ssZ with the trailing Z dropped, wrapped in #
        // signs as date literals. The value is formatted as it stands, with no time zone
        // conversion.
        sb.Append("#" + $"{brand.SpecialStartDate:u}".TrimEnd('Z') + "#,");
        sb.Append("#" + $"{brand.SpecialCloseDate:u}".TrimEnd('Z') + "#)");
            
        // writeMode is passed through unchanged with the finished statement.
        await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, sb.ToString(), cT).ConfigureAwait(false);
    }
        
    #endregion
}
