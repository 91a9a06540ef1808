/*
 * Exports tinting recipes either to a dBASE table or to an Excel workbook copied from an embedded
 * template. Each public entry point waits until the incoming Result collection holds at least one
 * item. It then reads the first recipe's collection names and builds six can-size rows. After that
 * it runs two tasks side by side. TransformRecipes takes Result items and produces ItaltintoRecipe
 * items into a second bounded BlockingCollection, and the chosen writer consumes them until the
 * producer calls CompleteAdding. RecipeProductSubProductDictionary must be set beforehand and hold
 * every recipe's Oid, and MinimalDosageAmount feeds the validity check applied to each colorant
 * amount.
 */
using System.Collections.Concurrent;
using System.Data.OleDb;
using System.Globalization;
using System.Reflection;
using System.Text;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.ImportExport.Italtinto;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Services.ImportExport;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using DocumentFormat.OpenXml.Packaging;

namespace Selratia.Services.Legacy.ImportExport.Italtinto;

/// <summary>
/// Implements IItaltintoExporter; the writer keeps no per-export state in fields, but it reads
/// RecipeProductSubProductDictionary and MinimalDosageAmount during every export.
/// </summary>
public class ItaltintoRecipeWriter : IItaltintoExporter
{
    private readonly IUnitHelper                  unitHelper;
    private readonly IExportExceptionHandler      exportExceptionHandler;
    private readonly IProductCodeUpdateHandler    productCodeUpdateHandler;
    private readonly IColorantSetRepository       colorantSetRepository;
    private readonly IColibriLoggerSingleton      logger;

    /// <summary>
    /// Keyed by recipe Oid. Item1 becomes the MetaInformation of every can row, taken from the
    /// first recipe only, and Item2 becomes each recipe's ColorChart. A missing key makes the
    /// indexer throw KeyNotFoundException.
    /// </summary>
    public Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; set; }

    /// <summary>
    /// Compared against a colorant amount after conversion to volumetric units; with the
    /// constructor's default of -1, every amount that reaches that comparison passes it.
    /// </summary>
    public double MinimalDosageAmount { get; set; }

    public ItaltintoRecipeWriter(IUnitHelper                unitHelper,
                                 IExportExceptionHandler    exportExceptionHandler,
                                 IProductCodeUpdateHandler  productCodeUpdateHandler, IColorantSetRepository      colorantSetRepository, IColibriLoggerSingleton      logger)
    {
        this.unitHelper               = unitHelper;
        this.exportExceptionHandler   = exportExceptionHandler;
        this.productCodeUpdateHandler = productCodeUpdateHandler;
        this.colorantSetRepository    = colorantSetRepository;
        this.logger = logger;
        MinimalDosageAmount = -1;
    }

    /// <summary>
    /// Runs the transform and dBASE writer tasks on the same cancellation token and returns once
    /// the exception handler has awaited both.
    /// </summary>
    public async Task WriteRecipesToDBaseFileAsync(BlockingCollection<Result>           recipes,
                                                    bool                                 enableProductCodeUpdate,
                                                    ICollection<CanData>                 cans,
                                                    string                               path,
                                                    IProgress<ProgressInformation> progress,
                                                    int                            completeRecipeAmount,
                                                    CancellationToken              cancellationToken)
    {
        // Polls every 100 ms until the producer has queued the first recipe, blocking the calling
        // thread meanwhile; cancellation is checked on each round.
        while (recipes.Count == 0)
        {
            cancellationToken.ThrowIfCancellationRequested();
            Thread.Sleep(100);
        }

        var tasks = new List<Task>();
        // ElementAt enumerates a snapshot of the BlockingCollection, so the first recipe is only
        // read here and still reaches TransformRecipes.
        var collection = RecipeProductSubProductDictionary![recipes.ElementAt(0).Oid];
        // Uses the same bound as the input, so TransformRecipes blocks in TryAdd whenever the
        // writer falls behind.
        BlockingCollection<ItaltintoRecipe> italtintoRecipes = new(recipes.BoundedCapacity);
        // Cans are converted before either task starts; cans must contain at least one item
        // because the conversion reads the first one as the default can.
        var italtintoCans = ConvertColibriCansToItaltintoCans(cans, collection.Item1, progress, cancellationToken);
        tasks.Add(Task.Run(() => TransformRecipes(italtintoRecipes, recipes, cans, enableProductCodeUpdate, progress, completeRecipeAmount, cancellationToken), cancellationToken));
        tasks.Add(Task.Run(() => WriteRecipesToDBaseFile(italtintoRecipes, italtintoCans, path, progress, cancellationToken), cancellationToken));
        await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);
    }

    /// <summary>
    /// Same pipeline as the dBASE export, but the consumer fills a workbook created from the
    /// embedded template.
    /// </summary>
    public async Task WriteRecipesToExcelFileAsync(BlockingCollection<Result>           recipes,
                                                    bool                                 enableProductCodeUpdate,
                                                    ICollection<CanData>                 cans,
                                                    string                               path,
                                                    IProgress<ProgressInformation> progress,
                                                    int                            completeRecipeAmount,
                                                    CancellationToken              cancellationToken)
    {
        while (recipes.Count == 0)
        {
            cancellationToken.ThrowIfCancellationRequested();
            Thread.Sleep(100);
        }

        var tasks = new List<Task>();
        var collection = RecipeProductSubProductDictionary![recipes.ElementAt(0).Oid];
        BlockingCollection<ItaltintoRecipe> italtintoRecipes = new(recipes.BoundedCapacity);
        var italtintoCans = ConvertColibriCansToItaltintoCans(cans, collection.Item1, progress, cancellationToken);
        tasks.Add(Task.Run(() => TransformRecipes(italtintoRecipes, recipes, cans, enableProductCodeUpdate, progress, completeRecipeAmount, cancellationToken), cancellationToken));
        tasks.Add(Task.Run(() => WriteRecipesToExcelFile(italtintoRecipes, italtintoCans, path, progress, cancellationToken), cancellationToken));
        await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);
    }

    /// <summary>
    /// Consumes transformed recipes and writes them, after six can rows, into a dBASE III table
    /// whose file name is the last segment of path.
    /// </summary>
    private void WriteRecipesToDBaseFile(BlockingCollection<ItaltintoRecipe>             italtintoRecipes,
                                         IReadOnlyList<ItaltintoCanSize> italtintoCanSizes,
                                         string                          path,
                                         IProgress<ProgressInformation>  progress,
                                         CancellationToken               cancellationToken)
    {
        OleDbConnection? dbConnection = null;
        try
        {
            // Splits on both slash kinds so the directory becomes the OLE DB data source and the
            // last segment becomes the table; for example "C:/out/RECIPE.DBF" gives directory
            // "C:\out\" and table "RECIPE".
            var          splitPath     = path.Replace('/', '\\').Split('\\');
            StringBuilder pathString    = new("");
            for (var i = 0; i < splitPath.Length - 1; i++) pathString.Append(splitPath[i]).Append("\\");
            var fileName = splitPath[^1];
            // With the dBASE provider the directory acts as the database and each file in it as a
            // table.
            var connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + pathString + ";Extended Properties=dBASE III;";
            dbConnection = new OleDbConnection(connectionString);
            dbConnection.Open();
            var dbCommand = dbConnection.CreateCommand();
            // Strips .dbf or .pro in either case so the table name matches the file name without
            // its extension.
            var tableName = fileName.Replace(".dbf", "").Replace(".DBF", "").Replace(".pro", "").Replace(".PRO", "");
            // Drops an existing table first so the CREATE TABLE below does not fail. The checks
            // cover the path as given, its upper-case form, and the path with .PRO or .pro swapped
            // for .DBF.
            if (File.Exists(path) || File.Exists(path) || File.Exists(path.ToUpper()) || File.Exists(path.Replace(".PRO", ".DBF")) || File.Exists(path.Replace(".pro", ".DBF")))
            {
                dbCommand.CommandText = "DROP TABLE " + tableName;
                dbCommand.ExecuteNonQuery();
            }

            // GOC1–GOC6 hold the formatted amounts, with widths 4, 4, 4, 3, 3 and 2 that match the
            // digit sizes passed to FormatColorantAmount. CAN1–CAN6 hold colorant names cut to
            // four characters.
            dbCommand.CommandText = "CREATE TABLE [" + tableName + "] ([COD] VARCHAR(16), [CAR] VARCHAR(16), [BAS] VARCHAR(16), " +
                                    "[GOC1] VARCHAR(4), [CAN1] VARCHAR(4)," +
                                    " [GOC2] VARCHAR(4), [CAN2] VARCHAR(4), [GOC3] VARCHAR(4), [CAN3] VARCHAR(4), [GOC4] VARCHAR(3), [CAN4] VARCHAR(4), [GOC5] VARCHAR(3), [CAN5] VARCHAR(4), [GOC6] VARCHAR(2), [CAN6] VARCHAR(4), " +
                                    "[NOT] VARCHAR(16), [VAL] VARCHAR(6), [VAA] NUMERIC(7,3), [VAB] NUMERIC(7,3), [DAT] DATE);";
            dbCommand.ExecuteNonQuery();

            int current = 0;
            // Progress total counts the six can rows plus the recipes queued at this moment.
            var total = 6 + italtintoRecipes.Count;
            // ConvertColibriCansToItaltintoCans always returns six entries, so this branch runs
            // whenever the array is non-null.
            if (italtintoCanSizes != null && italtintoCanSizes.Count == 6)
            {
                for (var i = 0; i < 6; i++)
                {
                    // Only six values are parameters; CAR, the colorant columns and VAL are
                    // literals. The parameters are positional, in the order ProductName→COD,
                    // MetaInformation→NOT, DefaultCanSize→VAA, Multiplier→VAB, CreationDate→DAT,
                    // Binder→BAS.
                    dbCommand.CommandText = $"INSERT INTO [{tableName}] ([COD], [NOT], [VAA], [VAB], [DAT], " +
                                            $"[CAR], [BAS], [GOC1], [CAN1], [GOC2], [CAN2], [GOC3], [CAN3], [GOC4], [CAN4], [GOC5], [CAN5], [GOC6], [CAN6], [VAL]) " +
                                            "VALUES (?, ?, ?, ?, ?," +
                                            " '\u0010 All Cards', ?, '0', '', '0', '', '0', '', '0', '', '0', '', '0', '', 0);";
                    SetParameters(dbCommand, TrimValueToSize(italtintoCanSizes[i].ProductName, 16), TrimValueToSize(italtintoCanSizes[i].MetaInformation, 16), italtintoCanSizes[i].DefaultCanSize, italtintoCanSizes[i].Multiplier, italtintoCanSizes[i].CreationDate,
                                  TrimValueToSize(italtintoCanSizes[i].Binder, 16));
                    dbCommand.ExecuteNonQuery();
                    current++;
                    progress?.Report(new ProgressInformation("Write Can: " + italtintoCanSizes[i].ProductName, null, 0, current, total));
                    // On cancellation the connection is closed before throwing; the finally block
                    // closes it again.
                    if (!cancellationToken.IsCancellationRequested) continue;
                    dbConnection.Close();
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }

            // Ends only after the producer has called CompleteAdding and the queue has drained.
            // The 100 ms timeout lets cancellation be noticed while the queue is empty.
            while (!italtintoRecipes.IsCompleted)
            {
                if (!italtintoRecipes.TryTake(out var italtintoRecipe, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                // A recipe whose amount fails validation is still written, but its memo is
                // replaced with "NOT valid".
                var isValid = true;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount1, 4, italtintoRecipe.DosageUnit, out var colorantAmount1Formatted)) isValid = false;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount2, 4, italtintoRecipe.DosageUnit, out var colorantAmount2Formatted)) isValid = false;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount3, 4, italtintoRecipe.DosageUnit, out var colorantAmount3Formatted)) isValid = false;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount4, 3, italtintoRecipe.DosageUnit, out var colorantAmount4Formatted)) isValid = false;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount5, 3, italtintoRecipe.DosageUnit, out var colorantAmount5Formatted)) isValid = false;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount6, 2, italtintoRecipe.DosageUnit, out var colorantAmount6Formatted)) isValid = false;
                var memo = italtintoRecipe.MetaInfomration;

                if (!isValid)
                    memo = "NOT valid";
                // All twenty columns are positional parameters, so the argument order in
                // SetParameters must follow this column list exactly.
                dbCommand.CommandText = $"INSERT INTO [{tableName}] ([COD], [CAR], [BAS], [GOC1], [CAN1], [GOC2], [CAN2], [GOC3], [CAN3], [GOC4], [CAN4], [GOC5], [CAN5], [GOC6], [CAN6], [NOT], [VAL], [VAA], [VAB], [DAT])" +
                                        " VALUES (?, ?, ?, ?, ?," +
                                        " ?, ?, ?, ?, ?, ?, ?, ?, ?, ?," +
                                        " ?, ?, ?, ?, ?);";
                // Text values are cut to 16 characters and colorant names to 4. L becomes a padded
                // string for VAL, for example 52.3 becomes "052.30". A and B are passed as numbers
                // for the NUMERIC columns.
                SetParameters(dbCommand, TrimValueToSize(italtintoRecipe.TintName, 16), TrimValueToSize(italtintoRecipe.ColorChart, 16), TrimValueToSize(italtintoRecipe.Binder, 16), colorantAmount1Formatted, TrimValueToSize(italtintoRecipe.ColorantName1, 4),
                              colorantAmount2Formatted, TrimValueToSize(italtintoRecipe.ColorantName2, 4), colorantAmount3Formatted, TrimValueToSize(italtintoRecipe.ColorantName3, 4), colorantAmount4Formatted, TrimValueToSize(italtintoRecipe.ColorantName4, 4), colorantAmount5Formatted, TrimValueToSize(italtintoRecipe.ColorantName5, 4), colorantAmount6Formatted, TrimValueToSize(italtintoRecipe.ColorantName6, 4),
                              TrimValueToSize(memo, 16), italtintoRecipe.L.ToString("000.00"), italtintoRecipe.A, italtintoRecipe.B, italtintoRecipe.CreationDate);
                dbCommand.ExecuteNonQuery();
                current++;
                progress?.Report(new ProgressInformation("Write Recipe: " + italtintoRecipe.TintName, null, 0, current, total));
                if (!cancellationToken.IsCancellationRequested) continue;
                dbConnection.Close();
                cancellationToken.ThrowIfCancellationRequested();
            }
        }
        finally
        {
            // Runs on success, on cancellation and on any exception.
            dbConnection?.Close();
        }
    }

    /// <summary>
    /// Fills the "heading" sheet with can rows and the "products" sheet with recipe rows in a copy
    /// of the embedded template, then saves the workbook.
    /// </summary>
    private void WriteRecipesToExcelFile(BlockingCollection<ItaltintoRecipe>    italtintoRecipes,
                                         ItaltintoCanSize[]               italtintoCanSizes,
                                         string                          path,
                                         IProgress<ProgressInformation>  progress,
                                         CancellationToken               cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(path);

        // The template has to be copied to path first, because SpreadsheetDocument.Open edits an
        // existing file.
        CreateFromTemplateAndSave(path);

        int current = 0;
        // Progress total is fixed here from the can count and the number of recipes queued at this
        // moment.
        var total = 4 + italtintoCanSizes.Length + 20 + italtintoRecipes.Count;

        using (var spreadSheetDocument = SpreadsheetDocument.Open(path, true))
        {
            var workbookPart = ExcelService.GetWorkbookPart(spreadSheetDocument);
            var canSheetData = ExcelService.GetFirstChildSheetData(ExcelService.GetWorksheetPartNamed(workbookPart, "heading"));

            // Row 1 is left to the template; can rows start at row 2 with size, product name,
            // default can size and multiplier in columns A–D.
            uint canRow = 2;
            foreach (var size in italtintoCanSizes)
            {
                var row = ExcelService.GetOrCreateRow(canSheetData, canRow);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "A", size.Size);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "B", size.ProductName);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "C", size.DefaultCanSize);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "D", size.Multiplier);
                canRow++;

                current++;
                progress?.Report(new ProgressInformation("Write Can: " + size.ProductName, null, 0, current, total));
                if (!cancellationToken.IsCancellationRequested) continue;
                // Unlike the dBASE writer, there is no connection to close here; the using block
                // disposes the document on the throw.
                cancellationToken.ThrowIfCancellationRequested();
            }

            var sheetData = ExcelService.GetFirstChildSheetData(ExcelService.GetWorksheetPartNamed(workbookPart, "products"));
            // Recipe rows on the "products" sheet also start at row 2, after the template's first
            // row.
            uint tempoRecipeRow = 2;
            while (!italtintoRecipes.IsCompleted)
            {
                // This overload also observes the token while waiting, so a cancellation during
                // the wait throws OperationCanceledException directly.
                if (!italtintoRecipes.TryTake(out var italtintoRecipe, 100, cancellationToken))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                var isValid = true;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount1, 4, italtintoRecipe.DosageUnit, out var colorantAmount1Formatted)) isValid = false;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount2, 4, italtintoRecipe.DosageUnit, out var colorantAmount2Formatted)) isValid = false;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount3, 4, italtintoRecipe.DosageUnit, out var colorantAmount3Formatted)) isValid = false;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount4, 3, italtintoRecipe.DosageUnit, out var colorantAmount4Formatted)) isValid = false;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount5, 3, italtintoRecipe.DosageUnit, out var colorantAmount5Formatted)) isValid = false;
                if (!FormatColorantAmount(italtintoRecipe.ColorantAmount6, 2, italtintoRecipe.DosageUnit, out var colorantAmount6Formatted)) isValid = false;
                var memo = italtintoRecipe.MetaInfomration;
                if (!isValid)
                    memo = "NOT valid";

                // Columns A–T hold, in order: tint name, binder, colour chart, six name/amount
                // pairs, memo, L, A, B and price.
                var row = ExcelService.GetOrCreateRow(sheetData, tempoRecipeRow);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "A", italtintoRecipe.TintName);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "B", italtintoRecipe.Binder);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "C", italtintoRecipe.ColorChart);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "D", italtintoRecipe.ColorantName1);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "E", colorantAmount1Formatted);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "F", italtintoRecipe.ColorantName2);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "G", colorantAmount2Formatted);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "H", italtintoRecipe.ColorantName3);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "I", colorantAmount3Formatted);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "J", italtintoRecipe.ColorantName4);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "K", colorantAmount4Formatted);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "L", italtintoRecipe.ColorantName5);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "M", colorantAmount5Formatted);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "N", italtintoRecipe.ColorantName6);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "O", colorantAmount6Formatted);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "P", memo);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "Q", italtintoRecipe.L.ToString("000.00"));
                // A and B are padded as text, for example -3.5 becomes "-0003.500"; price is
                // always 0 as set by TransformRecipes.
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "R", italtintoRecipe.A.ToString("0000.000"));
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "S", italtintoRecipe.B.ToString("0000.000"));
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "T", italtintoRecipe.Price);
                tempoRecipeRow++;

                current++;
                progress?.Report(new ProgressInformation("Write Recipe: " + italtintoRecipe.TintName, null, 0, current, total));
                if (!cancellationToken.IsCancellationRequested) continue;
                cancellationToken.ThrowIfCancellationRequested();
            }

            // If saving fails, any file at path is deleted and Save is called once more; a second
            // failure propagates out of the method.
            try
            {
                spreadSheetDocument.Save();
            }
            catch (Exception)
            {
                if (File.Exists(path) || File.Exists(path.ToUpper()))
                {
                    File.Delete(path);
                }

                spreadSheetDocument.Save();
            }
        }
    }

    /// <summary>
    /// Writes the embedded template workbook to path, retrying once after deleting an existing file
    /// if the first write throws.
    /// </summary>
    private void CreateFromTemplateAndSave(string path)
    {
        // Rewinds the shared resource stream before copying, so the retry writes the whole
        // template and not the rest of a partly read stream.
        void SaveAs(string s, Stream stream)
        {
            using FileStream fileStream = File.Create(s);
            stream.Seek(0, SeekOrigin.Begin);
            stream.CopyTo(fileStream);
            fileStream.Close();
        }

        ArgumentNullException.ThrowIfNull(path);

        var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Colibri.Services.Legacy.Windows.ImportExport.Italtinto.template.xlsx");
        try
        {
            SaveAs(path, stream!);
        }
        catch (Exception e)
        {
            // The first exception is only logged; an exception from the second SaveAs propagates
            // to the caller.
            logger.Error("File could not be written. Trying it again");
            logger.Error(e);
            if (File.Exists(path) || File.Exists(path.ToUpper()))
            {
                File.Delete(path);
            }

            SaveAs(path, stream!);
            logger.Info("Now it could we written");
        }
    }

    /// <summary>
    /// Producer stage. It converts each Result into an ItaltintoRecipe with at most six colorant
    /// slots in volumetric shots, and optionally runs the product code update first.
    /// </summary>
    private void TransformRecipes(BlockingCollection<ItaltintoRecipe> italtintoRecipes,
                                          BlockingCollection<Result>          recipes,
                                          ICollection<CanData>                cans,
                                          bool                                enableProductCodeUpdate,
                                          IProgress<ProgressInformation>      progress,
                                          int                                 completeRecipeAmount,
                                          CancellationToken                   cancellationToken)
    {
        // A single map lives for the whole run and is passed to every UpdateProductCodes call.
        var productCodes = new Dictionary<Guid, ProductCodeMap>();
        var current      = 0;
        // A completeRecipeAmount of 0 or more is used as the progress total; -1 falls back to the
        // number of recipes queued right now.
        var total = completeRecipeAmount > -1 ? completeRecipeAmount : recipes.Count;

        try
        {
        while (!recipes.IsCompleted)
        {
            // Waits up to 11.5 seconds per take; on a timeout it checks cancellation and tries
            // again until the input is completed and empty.
            if (!recipes.TryTake(out var recipe, 11500))
            {
                cancellationToken.ThrowIfCancellationRequested();
                continue;
            }

            if (enableProductCodeUpdate)
            {
                // A recipe without a ColorantSetOid is looked up with Guid.Empty; when no colorant
                // set comes back, the update is skipped and the recipe is still exported.
                var colorantSet = colorantSetRepository.GetSingleRecipe(recipe.ColorantSetOid ?? Guid.Empty, cancellationToken);
                if (colorantSet is null)
                {
                    logger.Error("Could not load ColorantSet '{0}' and therefore cannot update ProductCodes.");
                }
                else
                {
                    productCodeUpdateHandler.UpdateProductCodes(productCodes, colorantSet, recipe, progress, cancellationToken);
                }
            }

            ItaltintoRecipe italtintoRecipe = new();
            var collection  = RecipeProductSubProductDictionary![recipe.Oid].Item2;
            italtintoRecipe.ColorChart = collection;
            // Missing L, a or b values become 0; PredictedSample must be set, or this line throws.
            italtintoRecipe.L          = recipe.PredictedSample!.L ?? default;
            italtintoRecipe.A          = recipe.PredictedSample.a ?? default;
            italtintoRecipe.B          = recipe.PredictedSample.b ?? default;
            italtintoRecipe.CreationDate = (DateTime)(recipe.CreationDate);
            // The first can's dosage unit defines the conversion to volumetric units for every
            // recipe; if that element is null, the factor is 1.
            var can = cans.ElementAt(0);
            var factor = can != null ? unitHelper.UnitConversionFactor((DOSAGE_UNIT)can.DosageUnit, DOSAGE_UNIT.VOLUMETRIC) : 1;

            italtintoRecipe.DosageUnit = DOSAGE_UNIT.VOLUMETRIC;
            // Tint ingredients are put first and all others after them. If the first entry is a
            // Tint, its product code becomes the Binder. That first entry is removed in either
            // case, so with no Tint present the first other ingredient gets no slot. SolidRecipes
            // must not be empty.
            var ingredients = recipe.PredictedSample!.SolidRecipes.Where(i => i.IngredientType == IngredientType.Tint).ToList();
            ingredients.AddRange(recipe.PredictedSample.SolidRecipes.Where(i => i.IngredientType != IngredientType.Tint).ToList());
            if (ingredients[0].IngredientType == IngredientType.Tint)
            {
                italtintoRecipe.Binder = ingredients[0].ProductCode;
            }

            ingredients.RemoveAt(0);

            // Slots are filled by descending FormulationConcentration, and anything after the
            // sixth is not written. Example: remaining X 0.2 and Y 0.5 put Y in slot 1 and X in
            // slot 2.
            var sortedIngredients = ingredients.OrderByDescending(i => i.FormulationConcentration).ToList();
            if (sortedIngredients.Count > 0)
            {
                italtintoRecipe.ColorantAmount1 = GetStringifiedAmountInShots(sortedIngredients[0], factor);
                italtintoRecipe.ColorantName1   = sortedIngredients[0].ProductCode;
            }

            if (sortedIngredients.Count > 1)
            {
                italtintoRecipe.ColorantAmount2 = GetStringifiedAmountInShots(sortedIngredients[1], factor);
                italtintoRecipe.ColorantName2   = sortedIngredients[1].ProductCode;
            }

            if (sortedIngredients.Count > 2)
            {
                italtintoRecipe.ColorantAmount3 = GetStringifiedAmountInShots(sortedIngredients[2], factor);
                italtintoRecipe.ColorantName3   = sortedIngredients[2].ProductCode;
            }

            if (sortedIngredients.Count > 3)
            {
                italtintoRecipe.ColorantAmount4 = GetStringifiedAmountInShots(sortedIngredients[3], factor);
                italtintoRecipe.ColorantName4   = sortedIngredients[3].ProductCode;
            }

            if (sortedIngredients.Count > 4)
            {
                italtintoRecipe.ColorantAmount5 = GetStringifiedAmountInShots(sortedIngredients[4], factor);
                italtintoRecipe.ColorantName5   = sortedIngredients[4].ProductCode;
            }

            if (sortedIngredients.Count > 5)
            {
                italtintoRecipe.ColorantAmount6 = GetStringifiedAmountInShots(sortedIngredients[5], factor);
                italtintoRecipe.ColorantName6   = sortedIngredients[5].ProductCode;
            }

            italtintoRecipe.TintName       = recipe.Name!;
            italtintoRecipe.MetaInfomration = recipe.Memo!;
            italtintoRecipe.Price          = 0;
            // Retries every 100 ms while the output queue is full, checking cancellation each
            // time.
            while (!italtintoRecipes.TryAdd(italtintoRecipe, 100))
            {
                cancellationToken.ThrowIfCancellationRequested();
            }

            current++;
            progress?.Report(new ProgressInformation("Transform Recipe: " + recipe.Name, null, 0, current, total));
            cancellationToken.ThrowIfCancellationRequested();
        }
        }
        finally
        {
        // Marks the end of the output so the writer's IsCompleted loop can end, also when an
        // exception leaves early.
        italtintoRecipes.CompleteAdding();
        }
    }
    /// <summary>
    /// Converts a concentration to shots as concentration × factor × 384; for example 0.25 × 1 ×
    /// 384 gives "96". A null concentration gives "0". Invariant culture keeps '.' as the decimal
    /// mark that FormatColorantAmount parses back.
    /// </summary>
    private static string GetStringifiedAmountInShots(SolidRecipe ingredient, double factor)
    {
        var recipeInShots = ingredient.FormulationConcentration * factor * 384;
        return recipeInShots.GetValueOrDefault().ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Always returns six entries. The first can is the default with multiplier 1, and each later
    /// can's multiplier is its minimum amount, converted to the default can's unit, divided by the
    /// default's minimum amount. Entries beyond cans.Count get only MetaInformation and Binder "N".
    /// </summary>
    private ItaltintoCanSize[] ConvertColibriCansToItaltintoCans(ICollection<CanData>   cans,
                                                                          string                collection,
                                 IProgress<ProgressInformation>? progress = null,
                                                                          CancellationToken     cancellationToken = default)
    {
        var current = 0;
        var italtintoCans = new ItaltintoCanSize[6];
        // Throws if cans is empty; every present entry takes this can's MinimumAmount as its
        // DefaultCanSize.
        var defaultCan = cans.ElementAt(0);
        for (var i = 0; i < 6; i++)
        {
            italtintoCans[i] = new ItaltintoCanSize();
            if (cans.Count >= i + 1)
            {
                italtintoCans[i].DefaultCanSize = defaultCan.MinimumAmount ?? default;
                if (i == 0)
                {
                    italtintoCans[i].DefaultCan = true;
                    italtintoCans[i].Multiplier = 1;
                }
                else
                {
                    var multiplier = unitHelper.UnitConversionFactor((DOSAGE_UNIT)cans.ElementAt(i).DosageUnit, (DOSAGE_UNIT)defaultCan.DosageUnit);
                    if (cans.ElementAt(i).MinimumAmount != null)
                    {
                        // ?? binds looser than the arithmetic, so a null in either minimum amount
                        // gives 1. Example: a 2500 can against a 1000 default in the same unit
                        // gives 2.5.
                        italtintoCans[i].Multiplier = cans.ElementAt(i).MinimumAmount * multiplier /defaultCan.MinimumAmount  ?? 1;
                    }
                    else
                    {
                        italtintoCans[i].Multiplier = 1;
                    }
                }

                italtintoCans[i].CreationDate = DateTime.Now;
                italtintoCans[i].Size = cans.ElementAt(i).MinimumAmount ?? default;
                italtintoCans[i].ProductName = cans.ElementAt(i).Name!;
            }

            italtintoCans[i].MetaInformation = collection;
            italtintoCans[i].Binder = "N";
            current++;
            // Slots without a can report an empty name with progress already at 6 of 6.
            progress?.Report(cans.Count >= i + 1 ? new ProgressInformation("Transform Can: " + cans.ElementAt(i).Name, null, 0, current, 6) : new ProgressInformation("", null, 0, 6, 6));
            cancellationToken.ThrowIfCancellationRequested();
        }

        return italtintoCans;
    }

    /// <summary>
    /// Returns "" for null or empty input and otherwise cuts to the first size characters, for
    /// example ("ABCDEFG", 4) gives "ABCD".
    /// </summary>
    private string TrimValueToSize(string value, int size)
    {
        if (!string.IsNullOrEmpty(value))
        {
            if (value.Length > size)
                return value.Remove(size);
            return value;
        }
        return "";
    }

    /// <summary>
    /// Clears earlier values because one command object is reused for every insert. The "?" names
    /// are placeholders, since OLE DB binds by position. DateTime values get OleDbType.Date so the
    /// DAT column receives a date.
    /// </summary>
    private static void SetParameters(OleDbCommand command, params object[] values)
    {
        command.Parameters.Clear();
        foreach (var value in values)
        {
            var parameter = command.Parameters.AddWithValue("?", value);
            if (value is DateTime)
                parameter.OleDbType = OleDbType.Date;
        }
    }

    /// <summary>
    /// Builds a zero-padded amount of digitSize digits and reports whether it is valid. Null or
    /// amounts below 0.5 give all zeros and count as valid. Amounts of 10^digitSize or more also
    /// give all zeros but are invalid. For example, "96" with digitSize 4 gives "0096". A
    /// non-numeric string makes double.Parse throw.
    /// </summary>
    private bool FormatColorantAmount(string? colorantAmount, int digitSize, DOSAGE_UNIT dosageUnit, out string formattedAmount)
    {
        var isValid = false;
        var orientation = "";
        // Produces the format pattern and the zero fallback, for example "0000" for digitSize 4.
        for (var i = 0; i < digitSize; i++)
        {
            orientation += "0";
        }

        if (colorantAmount != null && !string.IsNullOrEmpty(double.Parse(colorantAmount, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)) && double.Parse(colorantAmount, CultureInfo.InvariantCulture) >= 0.5)
        {
            var amount = double.Parse(colorantAmount, CultureInfo.InvariantCulture);
            // Upper bound 10^digitSize, for example 10000 for four digits; an amount at or above
            // it does not fit the column.
            var size = int.Parse("1" + orientation);
            if (amount < size)
            {
                var factor = unitHelper.UnitConversionFactor(dosageUnit, DOSAGE_UNIT.VOLUMETRIC);
                // The amount is valid only if, after conversion to volumetric units, it reaches
                // MinimalDosageAmount; it is formatted either way.
                if (amount * factor >= MinimalDosageAmount)
                    isValid = true;
                formattedAmount = amount.ToString(orientation);
            }
            else
                formattedAmount = orientation;
        }
        else
        {
            isValid = true;
            formattedAmount = orientation;
        }

        return isValid;
    }
}
