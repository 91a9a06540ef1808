/*
 * Reads the tables of a Jet/Access database file into lists of Selvera domain objects, with one
 * public method per table. Every method runs the same steps. It opens an OleDbConnection to the
 * file, runs SELECT * on one table through SelveRaHelper.ExecuteCommandReader, and maps each row
 * by column position into a new object or string. After each row it reports progress and checks
 * for cancellation, then closes the connection and returns the list. The class keeps no state
 * between calls, so the methods can run in any order, and any failure closes the connection, drops
 * the partial list and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Threading;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.ImportExport.Selvera;

namespace Selratia.Services.Legacy.ImportExport.Selvera;

/// <summary>
/// Has no fields, so nothing is cached between calls, and reading several tables opens the file
/// once per method call.
/// </summary>
public class SelveRaRecipeReader
{
    /// <summary>
    /// Reads every row of the Master table from the Access file at path into one
    /// SelveraMasterTable per row, in the order the query returns them. Fields are taken by
    /// column position from SELECT *, so the physical column order of the Master table is the
    /// contract: 52 columns, indexes 0 to 51. If a column is inserted, removed or reordered in the
    /// file, values shift into the wrong properties. Where the type still parses, nothing fails and
    /// the data is simply wrong; otherwise Convert throws and the whole read is abandoned. A NULL
    /// in any converted column reaches Convert through its string form and fails the parse, so one
    /// bad row aborts the entire table rather than being skipped.
    /// </summary>
    public ICollection<SelveraMasterTable> SelectRecipeDataFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        // Declared outside the try so the catch block can reach it. It stays null if the
        // constructor itself throws, which is why the catch uses a null-conditional Close.
        OleDbConnection? conn = null;
        // Filled row by row and returned only on success; on any exception the list is dropped and
        // the caller receives nothing partial.
        var data = new List<SelveraMasterTable>();
        try
        {
            // The path is appended as-is after "Data Source =", so it must name the Access file
            // itself, and the Jet 4.0 OLE DB provider must be available for Open to succeed.
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            // Opened before the query and held across the whole loop, so the connection stays open
            // until every row is mapped or an exception ends the read.
            conn.Open();
            // The table name is fixed in the query text, and SELECT * yields columns in the
            // table's stored order, which is what the index-based mapping below relies on.
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM Master;");
            // Counted once before the loop so every progress report uses the same total. For an
            // empty table it is 0, the loop body never runs, no progress is reported and an empty
            // list is returned.
            var totalCount = queryData.Count;
            // Counts rows already added. It is incremented before reporting, so a table of 3 rows
            // reports 1 of 3, 2 of 3 and 3 of 3, ending exactly at totalCount.
            var i = 0;
            // Rows are mapped one at a time, and the first row that fails stops the loop with
            // later rows left unread.
            foreach (var recipeData in queryData)
            {
                // Ingredient slot n (0 to 5) takes its abbreviation from index 12 + 2n and its
                // amount from 13 + 2n, so slot 5 uses 22 and 23. Reflectance at index k (25 to 40)
                // is for 400 + 20 × (k − 25) nm, so index 32 is 540 nm and index 40 is 700 nm.
                // DateStored goes through Convert.ToDateTime under the current culture, while
                // OldDateStored at index 3 stays raw text. The flags at 45 to 48 parse only from
                // True or False text, ignoring case.
                var recipe = new SelveraMasterTable
                {
                    ColorName = recipeData[0].ToString(),
                    ColorNumber = recipeData[1].ToString(),
                    DateStored = Convert.ToDateTime(recipeData[2].ToString()),
                    OldDateStored = recipeData[3].ToString(),
                    MfgProductName = recipeData[4].ToString(),
                    ProductId = Convert.ToInt32(recipeData[5].ToString()),
                    ProductBaseCode = recipeData[6].ToString(),
                    Rcolor = Convert.ToInt32(recipeData[7].ToString()),
                    Gcolor = Convert.ToInt32(recipeData[8].ToString()),
                    Bcolor = Convert.ToInt32(recipeData[9].ToString()),
                    BaseName = recipeData[10].ToString(),
                    BaseAmt = Convert.ToDouble(recipeData[11].ToString()),
                    Ingredient0Abbr = recipeData[12].ToString(),
                    Ingredient0Amt = Convert.ToDouble(recipeData[13].ToString()),
                    Ingredient1Abbr = recipeData[14].ToString(),
                    Ingredient1Amt = Convert.ToDouble(recipeData[15].ToString()),
                    Ingredient2Abbr = recipeData[16].ToString(),
                    Ingredient2Amt = Convert.ToDouble(recipeData[17].ToString()),
                    Ingredient3Abbr = recipeData[18].ToString(),
                    Ingredient3Amt = Convert.ToDouble(recipeData[19].ToString()),
                    Ingredient4Abbr = recipeData[20].ToString(),
                    Ingredient4Amt = Convert.ToDouble(recipeData[21].ToString()),
                    Ingredient5Abbr = recipeData[22].ToString(),
                    Ingredient5Amt = Convert.ToDouble(recipeData[23].ToString()),
                    CanSize = recipeData[24].ToString(),
                    // Reflectance_<wavelength in nm>
                    Reflectance400 = Convert.ToDouble(recipeData[25].ToString()),
                    Reflectance420 = Convert.ToDouble(recipeData[26].ToString()),
                    Reflectance440 = Convert.ToDouble(recipeData[27].ToString()),
                    Reflectance460 = Convert.ToDouble(recipeData[28].ToString()),
                    Reflectance480 = Convert.ToDouble(recipeData[29].ToString()),
                    Reflectance500 = Convert.ToDouble(recipeData[30].ToString()),
                    Reflectance520 = Convert.ToDouble(recipeData[31].ToString()),
                    Reflectance540 = Convert.ToDouble(recipeData[32].ToString()),
                    Reflectance560 = Convert.ToDouble(recipeData[33].ToString()),
                    Reflectance580 = Convert.ToDouble(recipeData[34].ToString()),
                    Reflectance600 = Convert.ToDouble(recipeData[35].ToString()),
                    Reflectance620 = Convert.ToDouble(recipeData[36].ToString()),
                    Reflectance640 = Convert.ToDouble(recipeData[37].ToString()),
                    Reflectance660 = Convert.ToDouble(recipeData[38].ToString()),
                    Reflectance680 = Convert.ToDouble(recipeData[39].ToString()),
                    Reflectance700 = Convert.ToDouble(recipeData[40].ToString()),
                    GlossValue = Convert.ToDouble(recipeData[41].ToString()),
                    GlossGeometry = Convert.ToDouble(recipeData[42].ToString()),
                    Counter = Convert.ToInt32(recipeData[43].ToString()),
                    PaletteId = recipeData[44].ToString(),
                    IsPalette = Convert.ToBoolean(recipeData[45].ToString()),
                    IsCorrectable = Convert.ToBoolean(recipeData[46].ToString()),
                    IsFBook = Convert.ToBoolean(recipeData[47].ToString()),
                    IsCcard = Convert.ToBoolean(recipeData[48].ToString()),
                    Region = recipeData[49].ToString(),
                    BarCode = recipeData[50].ToString(),
                    FormulaDetailsKey = Convert.ToInt32(recipeData[51].ToString())
                };
                // Added before the cancellation check, yet a cancel still discards the whole list
                // because the exception leaves through the catch.
                data.Add(recipe);
                i++;
                // The label shows column 1, the colour number, as the row holds it. With a null
                // reporter the null-conditional call skips building the ProgressInformation
                // entirely. The running count i and totalCount are passed on each call.
                progress?.Report(new ProgressInformation($"Read Recipe: {recipeData[1]}", default(ProgressInfoType), 0, i, totalCount));
                // Checked after each row is mapped and reported, so a cancel takes effect between
                // rows, never mid-row. The resulting OperationCanceledException passes through the
                // catch, which closes the connection.
                cancellationToken.ThrowIfCancellationRequested();
            }

            // Closed here on the success path only; the catch covers every other path out of the
            // try.
            conn.Close();
        }
        catch (Exception)
        {
            // Runs for any exception, including a failed Open, a conversion error in one row, or
            // cancellation. Close on a connection that never opened does not throw.
            conn?.Close();
            // A bare throw keeps the original exception type and stack trace, so callers see the
            // conversion error or OperationCanceledException that stopped the read.
            throw;
        }

        // Rows come back in the order ExecuteCommandReader yielded them, with no sorting or
        // de-duplication.
        return data;
    }

    /// <summary>
    /// Reads the Product table into SelveraProductTable objects from four columns by position,
    /// using the same open, map, report and close flow as the recipe reader above.
    /// </summary>
    public ICollection<SelveraProductTable> SelectProductDataFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        var data = new List<SelveraProductTable>();
        try
        {
            // Uses the same provider and connection string shape as the recipe reader; since each
            // method builds its own connection, reading Master and then Product opens the file
            // twice.
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM Product;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var productData in queryData)
            {
                // Only index 0 is converted, to the Int32 ProductId, and a non-numeric id stops
                // the whole read. System, Brand and ValidSysBrands at 1 to 3 are copied as text
                // with no checks.
                var product = new SelveraProductTable
                {
                    ProductId = Convert.ToInt32(productData[0].ToString()),
                    System = productData[1].ToString(),
                    Brand = productData[2].ToString(),
                    ValidSysBrands = productData[3].ToString()
                };
                data.Add(product);
                i++;
                // The label uses column 1, the System text, rather than the ProductId; the count
                // still advances by one per row.
                progress?.Report(new ProgressInformation($"Read Product: {productData[1]}", default(ProgressInfoType), 0, i, totalCount));
                // Cancellation is also checked after the final row, so a cancel requested during
                // the last row still discards the complete list.
                cancellationToken.ThrowIfCancellationRequested();
            }

            conn.Close();
        }
        catch (Exception)
        {
            // conn can be null here only if the OleDbConnection constructor threw before
            // assignment.
            conn?.Close();
            throw;
        }

        return data;
    }

    /// <summary>
    /// Reads only column 0 of each FBColorName row as text and returns a plain list of strings; any
    /// further columns are ignored.
    /// </summary>
    public ICollection<string> SelectFbColorNamesFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        // A List, not a set, so duplicate names and row order are kept exactly as returned.
        var data = new List<string>();
        try
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM FBColorName;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var colorNameData in queryData)
            {
                // No Convert call follows ToString, so this loop has no parse step and accepts
                // column 0 in its default string form whatever its type.
                data.Add(colorNameData[0].ToString());
                i++;
                // The label echoes the value just added, so each message names the colour name
                // read in that step.
                progress?.Report(new ProgressInformation($"Read FBColorName: {colorNameData[0]}", default(ProgressInfoType), 0, i, totalCount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            conn.Close();
        }
        catch (Exception)
        {
            conn?.Close();
            throw;
        }

        return data;
    }

    /// <summary>
    /// Runs the same single-column read as the colour name list, against FBColorNumber; the numbers
    /// are returned as strings and never parsed.
    /// </summary>
    public ICollection<string> SelectFbColorNumbersFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        var data = new List<string>();
        try
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM FBColorNumber;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var colorNumberData in queryData)
            {
                // No numeric validation is made, so values that are not numbers pass through
                // unchanged into the list.
                data.Add(colorNumberData[0].ToString());
                i++;
                // The label repeats the value just added, so the last message names the final row
                // read.
                progress?.Report(new ProgressInformation($"Read FBColorNumber: {colorNumberData[0]}", default(ProgressInfoType), 0, i, totalCount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            conn.Close();
        }
        catch (Exception)
        {
            conn?.Close();
            throw;
        }

        return data;
    }

    /// <summary>
    /// Reads FbMfgProductName into strings with a single column, matching the two FB list readers
    /// before it.
    /// </summary>
    public ICollection<string> SelectFbMfgProductNamesFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        var data = new List<string>();
        try
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            // Only this query text has to name the table as it exists in the file; the casing in
            // the progress label below is display text.
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM FbMfgProductName;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var mfgProductNameData in queryData)
            {
                data.Add(mfgProductNameData[0].ToString());
                i++;
                progress?.Report(new ProgressInformation($"Read FBMfgProductName: {mfgProductNameData[0]}", default(ProgressInfoType), 0, i, totalCount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            // Closed once all names are collected; nothing after the loop uses the connection.
            conn.Close();
        }
        catch (Exception)
        {
            conn?.Close();
            throw;
        }

        return data;
    }

    /// <summary>
    /// Reads BaseCan rows by position into SelveraBaseCan, using 10 columns, indexes 0 to 9.
    /// </summary>
    public ICollection<SelveraBaseCan> SelectBaseCanDataFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        // Built and returned in query order, without grouping by SysBrandId or IngredientId.
        var data = new List<SelveraBaseCan>();
        try
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM BaseCan;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var baseCanData in queryData)
            {
                // The key at index 0 goes straight from the column object through Convert.ToInt64,
                // with no string round trip, so a DBNull key raises InvalidCastException rather
                // than a parse error. The four fill levels at 4 to 7 and TotalColorantMin at 8 are
                // parsed from text as doubles.
                var product = new SelveraBaseCan
                {
                    PrimaryKeyValidator = Convert.ToInt64(baseCanData[0]),
                    SysBrandId = baseCanData[1].ToString(),
                    IngredientId = baseCanData[2].ToString(),
                    CanSizeLabel = baseCanData[3].ToString(),
                    ShortFill = Convert.ToDouble(baseCanData[4].ToString()),
                    FullFill = Convert.ToDouble(baseCanData[5].ToString()),
                    OverFill = Convert.ToDouble(baseCanData[6].ToString()),
                    CorrectFill = Convert.ToDouble(baseCanData[7].ToString()),
                    TotalColorantMin = Convert.ToDouble(baseCanData[8].ToString()),
                    Barcode = baseCanData[9].ToString()
                };
                data.Add(product);
                i++;
                // The label shows CanSizeLabel from index 3, not the key.
                progress?.Report(new ProgressInformation($"Read BaseCan: {baseCanData[3]}", default(ProgressInfoType), 0, i, totalCount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            conn.Close();
        }
        catch (Exception)
        {
            // Also reached when the Int64 key conversion fails, since that call sits inside the
            // same try block.
            conn?.Close();
            throw;
        }

        return data;
    }

    /// <summary>
    /// Reads BaseOther rows by position into SelveraBaseOther, using 65 columns, indexes 0 to 64.
    /// The optical block occupies indexes 11 to 58 as three runs of 16 wavelengths each: absolute
    /// S, reflectance over a white background, and reflectance over a black background.
    /// </summary>
    public ICollection<SelveraBaseOther> SelectBaseOtherDataFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        var data = new List<SelveraBaseOther>();
        try
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            // SELECT * here must yield the BaseOther columns in stored order; no column name
            // lookup is made.
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM BaseOther;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var data1 in queryData)
            {
                // Within each spectral run, index k maps to 400 + 20 × ((k − 11) mod 16) nm, so
                // index 27 starts the white run at 400 nm and index 58 ends the black run at 700
                // nm. TopoffParam, AutoSelectable, MaterialType and BaseOpacityFillType are parsed
                // as Int32, so a fractional value in those columns fails the read rather than
                // being rounded.
                var product = new SelveraBaseOther
                {
                    PrimaryKeyValidator = Convert.ToInt64(data1[0]),
                    SysBrandId = data1[1].ToString(),
                    IngredientId = data1[2].ToString(),
                    TopoffParam = Convert.ToInt32(data1[3].ToString()),
                    AutoSelectable = Convert.ToInt32(data1[4].ToString()),
                    GlossVal = Convert.ToDouble(data1[5].ToString()),
                    TopoffId = data1[6].ToString(),
                    TopoffStren = Convert.ToDouble(data1[7].ToString()),
                    PercentPaste = Convert.ToDouble(data1[8].ToString()),
                    InputFilmThickness = Convert.ToDouble(data1[9].ToString()),
                    OutputFilmThickness = Convert.ToDouble(data1[10].ToString()),
                    AbsoluteS400 = Convert.ToDouble(data1[11].ToString()),
                    AbsoluteS420 = Convert.ToDouble(data1[12].ToString()),
                    AbsoluteS440 = Convert.ToDouble(data1[13].ToString()),
                    AbsoluteS460 = Convert.ToDouble(data1[14].ToString()),
                    AbsoluteS480 = Convert.ToDouble(data1[15].ToString()),
                    AbsoluteS500 = Convert.ToDouble(data1[16].ToString()),
                    AbsoluteS520 = Convert.ToDouble(data1[17].ToString()),
                    AbsoluteS540 = Convert.ToDouble(data1[18].ToString()),
                    AbsoluteS560 = Convert.ToDouble(data1[19].ToString()),
                    AbsoluteS580 = Convert.ToDouble(data1[20].ToString()),
                    AbsoluteS600 = Convert.ToDouble(data1[21].ToString()),
                    AbsoluteS620 = Convert.ToDouble(data1[22].ToString()),
                    AbsoluteS640 = Convert.ToDouble(data1[23].ToString()),
                    AbsoluteS660 = Convert.ToDouble(data1[24].ToString()),
                    AbsoluteS680 = Convert.ToDouble(data1[25].ToString()),
                    AbsoluteS700 = Convert.ToDouble(data1[26].ToString()),
                    RefWhiteBkgr400 = Convert.ToDouble(data1[27].ToString()),
                    RefWhiteBkgr420 = Convert.ToDouble(data1[28].ToString()),
                    RefWhiteBkgr440 = Convert.ToDouble(data1[29].ToString()),
                    RefWhiteBkgr460 = Convert.ToDouble(data1[30].ToString()),
                    RefWhiteBkgr480 = Convert.ToDouble(data1[31].ToString()),
                    RefWhiteBkgr500 = Convert.ToDouble(data1[32].ToString()),
                    RefWhiteBkgr520 = Convert.ToDouble(data1[33].ToString()),
                    RefWhiteBkgr540 = Convert.ToDouble(data1[34].ToString()),
                    RefWhiteBkgr560 = Convert.ToDouble(data1[35].ToString()),
                    RefWhiteBkgr580 = Convert.ToDouble(data1[36].ToString()),
                    RefWhiteBkgr600 = Convert.ToDouble(data1[37].ToString()),
                    RefWhiteBkgr620 = Convert.ToDouble(data1[38].ToString()),
                    RefWhiteBkgr640 = Convert.ToDouble(data1[39].ToString()),
                    RefWhiteBkgr660 = Convert.ToDouble(data1[40].ToString()),
                    RefWhiteBkgr680 = Convert.ToDouble(data1[41].ToString()),
                    RefWhiteBkgr700 = Convert.ToDouble(data1[42].ToString()),
                    RefBlackBkgr400 = Convert.ToDouble(data1[43].ToString()),
                    RefBlackBkgr420 = Convert.ToDouble(data1[44].ToString()),
                    RefBlackBkgr440 = Convert.ToDouble(data1[45].ToString()),
                    RefBlackBkgr460 = Convert.ToDouble(data1[46].ToString()),
                    RefBlackBkgr480 = Convert.ToDouble(data1[47].ToString()),
                    RefBlackBkgr500 = Convert.ToDouble(data1[48].ToString()),
                    RefBlackBkgr520 = Convert.ToDouble(data1[49].ToString()),
                    RefBlackBkgr540 = Convert.ToDouble(data1[50].ToString()),
                    RefBlackBkgr560 = Convert.ToDouble(data1[51].ToString()),
                    RefBlackBkgr580 = Convert.ToDouble(data1[52].ToString()),
                    RefBlackBkgr600 = Convert.ToDouble(data1[53].ToString()),
                    RefBlackBkgr620 = Convert.ToDouble(data1[54].ToString()),
                    RefBlackBkgr640 = Convert.ToDouble(data1[55].ToString()),
                    RefBlackBkgr660 = Convert.ToDouble(data1[56].ToString()),
                    RefBlackBkgr680 = Convert.ToDouble(data1[57].ToString()),
                    RefBlackBkgr700 = Convert.ToDouble(data1[58].ToString()),
                    BaseOpacityTolerance = Convert.ToDouble(data1[59].ToString()),
                    MaterialType = Convert.ToInt32(data1[60].ToString()),
                    Barcode = data1[61].ToString(),
                    BaseOpacityFillType = Convert.ToInt32(data1[62].ToString()),
                    MaxColorantPercent = Convert.ToDouble(data1[63].ToString()),
                    MinColorantPercent = Convert.ToDouble(data1[64].ToString())
                };
                data.Add(product);
                i++;
                // The label uses SysBrandId from index 1.
                progress?.Report(new ProgressInformation($"Read BaseOther: {data1[1]}", default(ProgressInfoType), 0, i, totalCount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            conn.Close();
        }
        catch (Exception)
        {
            conn?.Close();
            // The rethrow leaves the partly built BaseOther list unreachable, so callers must
            // treat any exception as no data read.
            throw;
        }

        return data;
    }

    /// <summary>
    /// Reads Brand rows by position into SelveraBrand, using 77 columns, indexes 0 to 76. The
    /// spectral runs start at 15, 31 and 47, each 16 wide, and the scalar fields resume at 63.
    /// </summary>
    public ICollection<SelveraBrand> SelectBrandDataFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        var data = new List<SelveraBrand>();
        try
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            // Brand is the widest table read here, and a mapping error at any index from 0 to 76
            // aborts the read for every brand.
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM Brand;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var data1 in queryData)
            {
                // In the spectral block, index k maps to 400 + 20 × ((k − 15) mod 16) nm, so index
                // 31 is white at 400 nm and 62 is black at 700 nm. GlossGeoBrand is parsed as
                // Int32 here, and the UseMinMax flags at 68 and 69 need True or False text. Both
                // special dates at 75 and 76 must parse through Convert.ToDateTime in every row
                // for the read to complete.
                var product = new SelveraBrand
                {
                    SystemName = data1[0].ToString(),
                    BrandName = data1[1].ToString(),
                    SysBrandId = data1[2].ToString(),
                    TopoffType = Convert.ToInt32(data1[3].ToString()),
                    GlossValBrand = Convert.ToDouble(data1[4].ToString()),
                    GlossGeoBrand = Convert.ToInt32(data1[5].ToString()),
                    FrontSurfaceRefCoef = Convert.ToDouble(data1[6].ToString()),
                    InternalRefCoef = Convert.ToDouble(data1[7].ToString()),
                    SpecialSpecularCoef = Convert.ToDouble(data1[8].ToString()),
                    DefaultIlluminant = data1[9].ToString(),
                    PaletteFile = data1[10].ToString(),
                    PaletteName = data1[11].ToString(),
                    DisplayOrder = Convert.ToInt32(data1[12].ToString()),
                    Region = data1[13].ToString(),
                    FilmThickness = Convert.ToDouble(data1[14].ToString()),
                    AbsoluteS400 = Convert.ToDouble(data1[15].ToString()),
                    AbsoluteS420 = Convert.ToDouble(data1[16].ToString()),
                    AbsoluteS440 = Convert.ToDouble(data1[17].ToString()),
                    AbsoluteS460 = Convert.ToDouble(data1[18].ToString()),
                    AbsoluteS480 = Convert.ToDouble(data1[19].ToString()),
                    AbsoluteS500 = Convert.ToDouble(data1[20].ToString()),
                    AbsoluteS520 = Convert.ToDouble(data1[21].ToString()),
                    AbsoluteS540 = Convert.ToDouble(data1[22].ToString()),
                    AbsoluteS560 = Convert.ToDouble(data1[23].ToString()),
                    AbsoluteS580 = Convert.ToDouble(data1[24].ToString()),
                    AbsoluteS600 = Convert.ToDouble(data1[25].ToString()),
                    AbsoluteS620 = Convert.ToDouble(data1[26].ToString()),
                    AbsoluteS640 = Convert.ToDouble(data1[27].ToString()),
                    AbsoluteS660 = Convert.ToDouble(data1[28].ToString()),
                    AbsoluteS680 = Convert.ToDouble(data1[29].ToString()),
                    AbsoluteS700 = Convert.ToDouble(data1[30].ToString()),
                    RefWhiteBkgr400 = Convert.ToDouble(data1[31].ToString()),
                    RefWhiteBkgr420 = Convert.ToDouble(data1[32].ToString()),
                    RefWhiteBkgr440 = Convert.ToDouble(data1[33].ToString()),
                    RefWhiteBkgr460 = Convert.ToDouble(data1[34].ToString()),
                    RefWhiteBkgr480 = Convert.ToDouble(data1[35].ToString()),
                    RefWhiteBkgr500 = Convert.ToDouble(data1[36].ToString()),
                    RefWhiteBkgr520 = Convert.ToDouble(data1[37].ToString()),
                    RefWhiteBkgr540 = Convert.ToDouble(data1[38].ToString()),
                    RefWhiteBkgr560 = Convert.ToDouble(data1[39].ToString()),
                    RefWhiteBkgr580 = Convert.ToDouble(data1[40].ToString()),
                    RefWhiteBkgr600 = Convert.ToDouble(data1[41].ToString()),
                    RefWhiteBkgr620 = Convert.ToDouble(data1[42].ToString()),
                    RefWhiteBkgr640 = Convert.ToDouble(data1[43].ToString()),
                    RefWhiteBkgr660 = Convert.ToDouble(data1[44].ToString()),
                    RefWhiteBkgr680 = Convert.ToDouble(data1[45].ToString()),
                    RefWhiteBkgr700 = Convert.ToDouble(data1[46].ToString()),
                    RefBlackBkgr400 = Convert.ToDouble(data1[47].ToString()),
                    RefBlackBkgr420 = Convert.ToDouble(data1[48].ToString()),
                    RefBlackBkgr440 = Convert.ToDouble(data1[49].ToString()),
                    RefBlackBkgr460 = Convert.ToDouble(data1[50].ToString()),
                    RefBlackBkgr480 = Convert.ToDouble(data1[51].ToString()),
                    RefBlackBkgr500 = Convert.ToDouble(data1[52].ToString()),
                    RefBlackBkgr520 = Convert.ToDouble(data1[53].ToString()),
                    RefBlackBkgr540 = Convert.ToDouble(data1[54].ToString()),
                    RefBlackBkgr560 = Convert.ToDouble(data1[55].ToString()),
                    RefBlackBkgr580 = Convert.ToDouble(data1[56].ToString()),
                    RefBlackBkgr600 = Convert.ToDouble(data1[57].ToString()),
                    RefBlackBkgr620 = Convert.ToDouble(data1[58].ToString()),
                    RefBlackBkgr640 = Convert.ToDouble(data1[59].ToString()),
                    RefBlackBkgr660 = Convert.ToDouble(data1[60].ToString()),
                    RefBlackBkgr680 = Convert.ToDouble(data1[61].ToString()),
                    RefBlackBkgr700 = Convert.ToDouble(data1[62].ToString()),
                    BrandOpacityTolerance = Convert.ToDouble(data1[63].ToString()),
                    FormulaDetailsKey = Convert.ToInt32(data1[64].ToString()),
                    ColUseType3 = Convert.ToInt32(data1[65].ToString()),
                    ColUseType4 = Convert.ToInt32(data1[66].ToString()),
                    ColUseType5 = Convert.ToInt32(data1[67].ToString()),
                    UseMinMaxPercent = Convert.ToBoolean(data1[68].ToString()),
                    UseMinMaxAmount = Convert.ToBoolean(data1[69].ToString()),
                    OnFailMinPercent = Convert.ToInt32(data1[70].ToString()),
                    OnFailMaxPercent = Convert.ToInt32(data1[71].ToString()),
                    OnFailMinAmount = Convert.ToInt32(data1[72].ToString()),
                    OnFailMaxAmount = Convert.ToInt32(data1[73].ToString()),
                    SpecialText = data1[74].ToString(),
                    SpecialStartDate = Convert.ToDateTime(data1[75].ToString()),
                    SpecialCloseDate = Convert.ToDateTime(data1[76].ToString())
                };
                data.Add(product);
                i++;
                // The label uses BrandName from index 1.
                progress?.Report(new ProgressInformation($"Read Brand: {data1[1]}", default(ProgressInfoType), 0, i, totalCount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            conn.Close();
        }
        catch (Exception)
        {
            conn?.Close();
            throw;
        }

        return data;
    }

    /// <summary>
    /// Reads IllumTable into SelveraIllumTable from three text columns with no conversions, so no
    /// row can fail on a parse.
    /// </summary>
    public ICollection<SelveraIllumTable> SelectIllumTableDataFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        var data = new List<SelveraIllumTable>();
        try
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM IllumTable;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var data1 in queryData)
            {
                // Description, IllumId and IllumIdSecondary come from indexes 0, 1 and 2 in that
                // order; if those columns were reordered in the file, the values would swap
                // without any error.
                var product = new SelveraIllumTable
                {
                    Description = data1[0].ToString(),
                    IllumId = data1[1].ToString(),
                    IllumIdSecondary = data1[2].ToString()
                };
                data.Add(product);
                i++;
                // The label shows the Description from index 0.
                progress?.Report(new ProgressInformation($"Read IllumTable: {data1[0]}", default(ProgressInfoType), 0, i, totalCount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            conn.Close();
        }
        catch (Exception)
        {
            conn?.Close();
            throw;
        }

        return data;
    }

    /// <summary>
    /// Reads IngredientData rows by position into SelveraIngredientData, using 43 columns,
    /// indexes 0 to 42. Unlike BaseOther and Brand, there is no absolute-S run here; the white and
    /// black reflectance runs start directly at 11 and 27.
    /// </summary>
    public ICollection<SelveraIngredientData> SelectIngredientDataFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        var data = new List<SelveraIngredientData>();
        try
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM IngredientData;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var data1 in queryData)
            {
                // White reflectance at index k from 11 to 26 is 400 + 20 × (k − 11) nm, and black
                // at k from 27 to 42 is 400 + 20 × (k − 27) nm, so index 34 is black at 540 nm.
                // DisplayOder and PaletteIndex parse as Int32, and the factors and amounts at 4 to
                // 8 parse as doubles.
                var product = new SelveraIngredientData
                {
                    PrimaryKeyValidator = Convert.ToInt64(data1[0]),
                    SysBrandId = data1[1].ToString(),
                    IngredientId = data1[2].ToString(),
                    Type = data1[3].ToString(),
                    DryPasteFactor = Convert.ToDouble(data1[4].ToString()),
                    DensityFactor = Convert.ToDouble(data1[5].ToString()),
                    PerformanceFactor = Convert.ToDouble(data1[6].ToString()),
                    MinAmount = Convert.ToDouble(data1[7].ToString()),
                    MaxAmount = Convert.ToDouble(data1[8].ToString()),
                    DisplayOder = Convert.ToInt32(data1[9].ToString()),
                    PaletteIndex = Convert.ToInt32(data1[10].ToString()),
                    RefWhite400 = Convert.ToDouble(data1[11].ToString()),
                    RefWhite420 = Convert.ToDouble(data1[12].ToString()),
                    RefWhite440 = Convert.ToDouble(data1[13].ToString()),
                    RefWhite460 = Convert.ToDouble(data1[14].ToString()),
                    RefWhite480 = Convert.ToDouble(data1[15].ToString()),
                    RefWhite500 = Convert.ToDouble(data1[16].ToString()),
                    RefWhite520 = Convert.ToDouble(data1[17].ToString()),
                    RefWhite540 = Convert.ToDouble(data1[18].ToString()),
                    RefWhite560 = Convert.ToDouble(data1[19].ToString()),
                    RefWhite580 = Convert.ToDouble(data1[20].ToString()),
                    RefWhite600 = Convert.ToDouble(data1[21].ToString()),
                    RefWhite620 = Convert.ToDouble(data1[22].ToString()),
                    RefWhite640 = Convert.ToDouble(data1[23].ToString()),
                    RefWhite660 = Convert.ToDouble(data1[24].ToString()),
                    RefWhite680 = Convert.ToDouble(data1[25].ToString()),
                    RefWhite700 = Convert.ToDouble(data1[26].ToString()),
                    RefBlack400 = Convert.ToDouble(data1[27].ToString()),
                    RefBlack420 = Convert.ToDouble(data1[28].ToString()),
                    RefBlack440 = Convert.ToDouble(data1[29].ToString()),
                    RefBlack460 = Convert.ToDouble(data1[30].ToString()),
                    RefBlack480 = Convert.ToDouble(data1[31].ToString()),
                    RefBlack500 = Convert.ToDouble(data1[32].ToString()),
                    RefBlack520 = Convert.ToDouble(data1[33].ToString()),
                    RefBlack540 = Convert.ToDouble(data1[34].ToString()),
                    RefBlack560 = Convert.ToDouble(data1[35].ToString()),
                    RefBlack580 = Convert.ToDouble(data1[36].ToString()),
                    RefBlack600 = Convert.ToDouble(data1[37].ToString()),
                    RefBlack620 = Convert.ToDouble(data1[38].ToString()),
                    RefBlack640 = Convert.ToDouble(data1[39].ToString()),
                    RefBlack660 = Convert.ToDouble(data1[40].ToString()),
                    RefBlack680 = Convert.ToDouble(data1[41].ToString()),
                    RefBlack700 = Convert.ToDouble(data1[42].ToString())
                };
                data.Add(product);
                i++;
                // The label uses IngredientId from index 2.
                progress?.Report(new ProgressInformation($"Read IngredientData: {data1[2]}", default(ProgressInfoType), 0, i, totalCount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            conn.Close();
        }
        catch (Exception)
        {
            conn?.Close();
            throw;
        }

        return data;
    }

    /// <summary>
    /// Reads IngredientExtra rows into SelveraIngredientExtra, using 11 columns, indexes 0 to 10.
    /// The colour channels are parsed as integers, and no 0 to 255 range is enforced here.
    /// </summary>
    public ICollection<SelveraIngredientExtra> SelectIngredientExtraDataFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        var data = new List<SelveraIngredientExtra>();
        try
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM IngredientExtra;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var data1 in queryData)
            {
                // Cost, Weight, BaseWeight and Priority are parsed as doubles, while Red, Green
                // and Blue at 5 to 7 must be whole numbers for Convert.ToInt32.
                var product = new SelveraIngredientExtra
                {
                    IngredientId = data1[0].ToString(),
                    Name = data1[1].ToString(),
                    Abbreviation = data1[2].ToString(),
                    Type = data1[3].ToString(),
                    Cost = Convert.ToDouble(data1[4].ToString()),
                    Red = Convert.ToInt32(data1[5].ToString()),
                    Green = Convert.ToInt32(data1[6].ToString()),
                    Blue = Convert.ToInt32(data1[7].ToString()),
                    Weight = Convert.ToDouble(data1[8].ToString()),
                    BaseWeight = Convert.ToDouble(data1[9].ToString()),
                    Priority = Convert.ToDouble(data1[10].ToString())
                };
                data.Add(product);
                i++;
                // The label uses IngredientId from index 0.
                progress?.Report(new ProgressInformation($"Read IngredientExtra: {data1[0]}", default(ProgressInfoType), 0, i, totalCount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            conn.Close();
        }
        catch (Exception)
        {
            conn?.Close();
            throw;
        }

        return data;
    }

    /// <summary>
    /// Reads IngredientKandS rows by position into SelveraIngredientKandS, using 42 columns,
    /// indexes 0 to 41. K runs over indexes 7 to 22 and S over 23 to 38, 16 wavelengths each from
    /// 400 to 700 nm. The three import fields follow at 39 to 41.
    /// </summary>
    public ICollection<SelveraIngredientKandS> SelectIngredientKandSDataFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        var data = new List<SelveraIngredientKandS>();
        try
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM IngredientKandS;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var data1 in queryData)
            {
                // For example, S at index 30 maps to 400 + 20 × (30 − 23) = 540 nm, and K at index
                // 14 maps to 400 + 20 × (14 − 7) = 540 nm. KsLevel parses as Int32 and
                // Concentration as double. ImportDate at 40 goes through Convert.ToDateTime, so
                // each row needs a parseable import date.
                var product = new SelveraIngredientKandS
                {
                    PrimaryKeyValidator = Convert.ToInt64(data1[0]),
                    SysBrandId = data1[1].ToString(),
                    IngredientId = data1[2].ToString(),
                    BaseId = data1[3].ToString(),
                    Type = data1[4].ToString(),
                    KsLevel = Convert.ToInt32(data1[5].ToString()),
                    Concentration = Convert.ToDouble(data1[6].ToString()),
                    K400 = Convert.ToDouble(data1[7].ToString()),
                    K420 = Convert.ToDouble(data1[8].ToString()),
                    K440 = Convert.ToDouble(data1[9].ToString()),
                    K460 = Convert.ToDouble(data1[10].ToString()),
                    K480 = Convert.ToDouble(data1[11].ToString()),
                    K500 = Convert.ToDouble(data1[12].ToString()),
                    K520 = Convert.ToDouble(data1[13].ToString()),
                    K540 = Convert.ToDouble(data1[14].ToString()),
                    K560 = Convert.ToDouble(data1[15].ToString()),
                    K580 = Convert.ToDouble(data1[16].ToString()),
                    K600 = Convert.ToDouble(data1[17].ToString()),
                    K620 = Convert.ToDouble(data1[18].ToString()),
                    K640 = Convert.ToDouble(data1[19].ToString()),
                    K660 = Convert.ToDouble(data1[20].ToString()),
                    K680 = Convert.ToDouble(data1[21].ToString()),
                    K700 = Convert.ToDouble(data1[22].ToString()),
                    S400 = Convert.ToDouble(data1[23].ToString()),
                    S420 = Convert.ToDouble(data1[24].ToString()),
                    S440 = Convert.ToDouble(data1[25].ToString()),
                    S460 = Convert.ToDouble(data1[26].ToString()),
                    S480 = Convert.ToDouble(data1[27].ToString()),
                    S500 = Convert.ToDouble(data1[28].ToString()),
                    S520 = Convert.ToDouble(data1[29].ToString()),
                    S540 = Convert.ToDouble(data1[30].ToString()),
                    S560 = Convert.ToDouble(data1[31].ToString()),
                    S580 = Convert.ToDouble(data1[32].ToString()),
                    S600 = Convert.ToDouble(data1[33].ToString()),
                    S620 = Convert.ToDouble(data1[34].ToString()),
                    S640 = Convert.ToDouble(data1[35].ToString()),
                    S660 = Convert.ToDouble(data1[36].ToString()),
                    S680 = Convert.ToDouble(data1[37].ToString()),
                    S700 = Convert.ToDouble(data1[38].ToString()),
                    ImportName = data1[39].ToString(),
                    ImportDate = Convert.ToDateTime(data1[40].ToString()),
                    ImportColorantSet = data1[41].ToString()
                };
                data.Add(product);
                i++;
                // The label uses IngredientId from index 2.
                progress?.Report(new ProgressInformation($"Read IngredientKandS: {data1[2]}", default(ProgressInfoType), 0, i, totalCount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            conn.Close();
        }
        catch (Exception)
        {
            // Closes the connection after any failure in the 42-column mapping, including a bad
            // ImportDate, before passing the exception on.
            conn?.Close();
            throw;
        }

        return data;
    }

    /// <summary>
    /// Reads Strength rows into SelveraStrength, using 5 columns: key, SysBrandId, ColorantId,
    /// BaseId and Factor. Duplicates of the same colorant and base pair are kept as separate
    /// entries.
    /// </summary>
    public ICollection<SelveraStrength> SelectStrengthDataFromAccessFile(string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default)
    {
        OleDbConnection? conn = null;
        var data = new List<SelveraStrength>();
        try
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source =" + path);
            conn.Open();
            var queryData = SelveRaHelper.ExecuteCommandReader(conn, "SELECT * FROM Strength;");
            var totalCount = queryData.Count;
            var i = 0;
            foreach (var data1 in queryData)
            {
                // The key goes through Convert.ToInt64 on the raw column object, while Factor at
                // index 4 is parsed from text as a double.
                var product = new SelveraStrength
                {
                    PrimaryKeyValidator = Convert.ToInt64(data1[0]),
                    SysBrandId = data1[1].ToString(),
                    ColorantId = data1[2].ToString(),
                    BaseId = data1[3].ToString(),
                    Factor = Convert.ToDouble(data1[4].ToString())
                };
                data.Add(product);
                i++;
                // The label formats the key at index 0 through string interpolation; this is the
                // only reader whose label is its Int64 key column.
                progress?.Report(new ProgressInformation($"Read Strength: {data1[0]}", default(ProgressInfoType), 0, i, totalCount));
                cancellationToken.ThrowIfCancellationRequested();
            }

            // Closed only after the last Strength row; the list is then returned in query order.
            conn.Close();
        }
        catch (Exception)
        {
            conn?.Close();
            throw;
        }

        return data;
    }
}
