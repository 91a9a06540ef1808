/*
 * Exports color recipes into a macro-enabled Excel workbook copied from an embedded template,
 * filling the Formulas, Colorants, Cans and Bases sheets. The public method runs four stages one
 * after another. In each stage a transform task turns domain data into row objects and pushes them
 * into a bounded queue, while a writer task drains that queue into one sheet starting at row 2.
 * The formula stage also fills two shared lists, the distinct solid recipes and the loaded
 * colorant sets, which the colorant and base stages read later, so the formula stage must finish
 * first. RecipeProductSubProductDictionary has to be filled before export; transform tasks log and
 * swallow their errors, while writers rethrow all but cancellation.
 */
using System.Collections.Concurrent;
using System.Reflection;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.ImportExport.Hero;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Localization;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Newtonsoft.Json;

namespace Selratia.Services.ImportExport.Hero;

/// <summary>
/// An instance keeps no data between exports except RecipeProductSubProductDictionary, which the
/// caller sets before calling WriteRecipesToExcelFileAsync.
/// </summary>
public class HeroRecipeWriter : IHeroExporter
{
    /// <summary>
    /// Used only in TransformRecipes, to load a colorant set the first time a recipe refers to it.
    /// </summary>
    private readonly IColorantSetRepository colorantSetRepository;
    private readonly IUnitHelper unitHelper;
    private readonly IColibriLogger log;
    private readonly IExportExceptionHandler exportExceptionHandler;
    /// <summary>
    /// Called once per recipe that has a colorant set, and only when product code update is
    /// enabled.
    /// </summary>
    private readonly IProductCodeUpdateHandler productCodeUpdateHandler;

    /// <summary>
    /// Maps each recipe Oid to a product and sub-product pair, which go to columns A and B of the
    /// Formulas sheet. TransformRecipes indexes it directly, so a recipe whose Oid is missing
    /// raises KeyNotFoundException. That exception is logged, the formula queue is completed, and
    /// the remaining recipes are not written.
    /// </summary>
    public Dictionary<Guid, Tuple<string,string>> RecipeProductSubProductDictionary { get; set; }
    public HeroRecipeWriter(IColorantSetRepository colorantSetRepository
        , IUnitHelper unitHelper
        , IColibriLogger log
        , IExportExceptionHandler exportExceptionHandler
        , IProductCodeUpdateHandler productCodeUpdateHandler
        )
    {
        this.colorantSetRepository = colorantSetRepository;
        this.unitHelper = unitHelper;
        this.log = log;
        this.exportExceptionHandler = exportExceptionHandler;
        this.productCodeUpdateHandler = productCodeUpdateHandler;
    }

    /// <summary>
    /// Overwrites path with the template picked by isWeight, opens it for editing and runs the
    /// stages in the order formulas, colorants, cans, bases. When completeRecipeAmount is set, it
    /// is the total used for formula progress.
    /// </summary>
    public async Task WriteRecipesToExcelFileAsync(BlockingCollection<Result> recipes, bool enableProductCodeUpdate, ICollection<CanData> cans, bool isWeight,
        string path, IProgress<Domain.ProgressInformation> progress, int completeRecipeAmount = -1, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(path);
        await CreateFromTemplateAndSaveAsync(path, isWeight, cancellationToken);
        // Opened editable; the edits made by the writer tasks are saved when the using scope
        // disposes the document at the end of this method.
        using var document = SpreadsheetDocument.Open(path, true);
        var workbookPart = ExcelService.GetWorkbookPart(document);

        // Both lists are filled by TransformRecipes in the first stage and only read afterwards;
        // the stages run one at a time, so no two tasks touch them at once.
        var colorantSets = new List<ColorantSet>();
        var solidRecipes = new List<SolidRecipe>();
        {
            var tasks = new List<Task>();
            // Same bound as the incoming recipe queue, so the transform blocks in its TryAdd loop
            // whenever the writer falls behind.
            var heroFormulas = new BlockingCollection<HeroFormula>(recipes.BoundedCapacity);
            // Both tasks get the token; if it is already cancelled, Task.Run does not start the
            // delegate and the task ends cancelled.
            tasks.Add(Task.Run(() => TransformRecipes(heroFormulas, solidRecipes, colorantSets, recipes, enableProductCodeUpdate, cans, isWeight, progress, completeRecipeAmount, cancellationToken), cancellationToken));
            tasks.Add(Task.Run(() => WriteFormulasToExcelFile(heroFormulas, workbookPart, progress, completeRecipeAmount, cancellationToken), cancellationToken));
            // The next stage starts only after both tasks here have ended, which is what makes
            // solidRecipes and colorantSets complete before the later stages read them.
            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);
        }

        {
            var tasks = new List<Task>();
            var heroColorants = new BlockingCollection<HeroColorant>(recipes.BoundedCapacity);
            // Reads the lists from stage one; if no colorant set was loaded, this stage writes no
            // rows, because TransformColorants loops over the sets first.
            tasks.Add(Task.Run(() => TransformColorants(heroColorants, solidRecipes, colorantSets, progress, cancellationToken), cancellationToken));
            tasks.Add(Task.Run(() => WriteColorantsToExcelFile(heroColorants, workbookPart, progress, cancellationToken), cancellationToken));
            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);
        }

        {
            var tasks = new List<Task>();
            var heroCans = new BlockingCollection<HeroCan>(recipes.BoundedCapacity);
            // Cans depend only on the caller's collection, not on the lists built in stage one.
            tasks.Add(Task.Run(() => TransformCans(heroCans, cans, progress, cancellationToken), cancellationToken));
            tasks.Add(Task.Run(() => WriteCansToExcelFile(heroCans, workbookPart, progress, cancellationToken), cancellationToken));
            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);
        }

        {
            var tasks = new List<Task>();
            var heroBases = new BlockingCollection<HeroBase>(recipes.BoundedCapacity);
            // Like colorants, bases produce rows only when at least one colorant set was loaded.
            tasks.Add(Task.Run(() => TransformBases(heroBases, solidRecipes, colorantSets, progress, cancellationToken), cancellationToken));
            tasks.Add(Task.Run(() => WriteBasesToExcelFile(heroBases, workbookPart, progress, cancellationToken), cancellationToken));
            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);
        }
    }

    /// <summary>
    /// Copies one of two embedded templates, picked by isWeight, to path. GetManifestResourceStream
    /// gives null when no resource carries the name, and ThrowIfNull turns that into an exception.
    /// </summary>
    private async Task CreateFromTemplateAndSaveAsync(string path, bool isWeight, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(path);
        var stream = isWeight ? Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(HeroRecipeWriter).Namespace + ".template-g.xlsm") : Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(HeroRecipeWriter).Namespace + ".template-ml.xlsm");
        ArgumentNullException.ThrowIfNull(stream);
        // On the first failure, the file at path is deleted if present and the copy is tried once
        // more; a second failure leaves this method with the exception.
        try
        {
            await WriteTemplateToFileAsync(path, stream, cancellationToken);
        }
        catch (Exception e)
        {
            log.Error("File could not be written. Trying it again");
            log.Error(e);
            if (File.Exists(path) || File.Exists(path.ToUpper()))
            {
                File.Delete(path);
            }
            // The same stream is reused. WriteTemplateToFileAsync rewinds it, so the retry copies
            // the template from its start even if the first attempt stopped midway.
            await WriteTemplateToFileAsync(path, stream, cancellationToken);
            log.Info("Now it could we written");
        }
    }

    /// <summary>
    /// Producer for the formula stage: it reads recipes until that queue is completed and drained,
    /// turns each recipe into one HeroFormula, and records every colorant set and solid recipe it
    /// meets for the later stages. The progress total is completeRecipeAmount when positive,
    /// otherwise the recipe queue's count at the start.
    /// </summary>
    private void TransformRecipes(
        BlockingCollection<HeroFormula> heroFormulas,
        List<SolidRecipe> solidRecipes,
        List<ColorantSet> colorantSets,
        BlockingCollection<Result> recipes,
        bool enableProductCodeUpdate,
        ICollection<CanData> cans,
        bool isWeight,
        IProgress<Domain.ProgressInformation> progress,
        int completeRecipeAmount,
        CancellationToken cancellationToken)
    {
        try
        {
            // One map for the whole run, handed to the product code handler for every recipe.
            var productCodeMapDictionary = new Dictionary<Guid, ProductCodeMap>();
            var numberOfRecipes = completeRecipeAmount > 0 ? completeRecipeAmount : recipes.Count;
            var processedRecipeAmount = 0;
            // One conversion factor, taken from the first can's dosage unit, is applied to every
            // quantity in every recipe. cans must therefore hold at least one entry, or ElementAt
            // throws. That exception is only logged.
            var unitConversionFactor = unitHelper.UnitConversionFactor((DOSAGE_UNIT)cans.ElementAt(0).DosageUnit, isWeight ? DOSAGE_UNIT.GRAMM : DOSAGE_UNIT.MILLI_LITER);

            // IsCompleted becomes true only after CompleteAdding was called on recipes and every
            // item was taken; until then the 100 ms timeout lets the loop check cancellation
            // again.
            while (!recipes.IsCompleted)
            {
                if (!recipes.TryTake(out var recipe, 100, cancellationToken))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                // Recipes without a colorant set add nothing to colorantSets and skip the product
                // code update.
                if (recipe.ColorantSetOid != null)
                {
                    // A set is fetched from the repository only on first use and then cached in
                    // colorantSets. The list gains an Oid only when it is not already present, so
                    // SingleOrDefault cannot meet two matches.
                    var colorantSet = colorantSets.SingleOrDefault(cs => cs.Oid == recipe.ColorantSetOid.Value);
                    if (colorantSet == null)
                    {
                        colorantSet = colorantSetRepository.GetSingleRecipe(recipe.ColorantSetOid.Value, cancellationToken);
                        colorantSets.Add(colorantSet);
                    }
                    if (enableProductCodeUpdate)
                    {
                        productCodeUpdateHandler.UpdateProductCodes(productCodeMapDictionary,colorantSet, recipe, progress, cancellationToken);
                    }
                }
                var subProductTuple = RecipeProductSubProductDictionary[recipe.Oid];
                var product = subProductTuple.Item1;
                var subproduct = subProductTuple.Item2;
                var heroFormula = new HeroFormula();
                heroFormula.Product = product;
                heroFormula.Collection = subproduct;
                heroFormula.Key1 = recipe.Name;
                heroFormula.Key2 = recipe.Memo;
                heroFormula.Key3 = "";
                // Bases come first, then all other ingredients, each group ordered by descending
                // concentration, so the largest colorant lands in Colorant1. If a recipe has two
                // bases, the later one overwrites the first and the smaller is kept: bases at 0.8
                // and 0.1 leave BaseQuantity at 0.1 times the factor.
                var formulas = recipe.PredictedSample.SolidRecipes.Where(i => i.IngredientType == IngredientType.Base).OrderByDescending(i => i.FormulationConcentration).ToList();
                formulas.AddRange(recipe.PredictedSample.SolidRecipes.Where(i => i.IngredientType != IngredientType.Base).OrderByDescending(i => i.FormulationConcentration).ToList());
                // Only ten colorant slots exist. An eleventh colorant matches no case and gets no
                // column, though it still increments the counter and still enters solidRecipes.
                var colorantCount = 1;
                foreach (var formula in formulas)
                {
                    switch (formula.IngredientType)
                    {
                        case IngredientType.Base:
                            heroFormula.Base = formula.ProductCode;
                            // A null concentration gives 0. With a factor of 1000, a concentration
                            // of 0.25 becomes 250.
                            heroFormula.BaseQuantity =  (formula.FormulationConcentration * unitConversionFactor) ?? 0;
                            break;
                        default:
                            switch (colorantCount)
                            {
                                case 1:
                                    heroFormula.Colorant1 = formula.ProductCode;
                                    heroFormula.Quantity1 =  (formula.FormulationConcentration * unitConversionFactor) ?? 0;
                                    break;
                                case 2:
                                    heroFormula.Colorant2 = formula.ProductCode;
                                    heroFormula.Quantity2 =  (formula.FormulationConcentration * unitConversionFactor) ?? 0;
                                    break;
                                case 3:
                                    heroFormula.Colorant3 = formula.ProductCode;
                                    heroFormula.Quantity3 =  (formula.FormulationConcentration * unitConversionFactor) ?? 0;
                                    break;
                                case 4:
                                    heroFormula.Colorant4 = formula.ProductCode;
                                    heroFormula.Quantity4 =  (formula.FormulationConcentration * unitConversionFactor) ?? 0;
                                    break;
                                case 5:
                                    heroFormula.Colorant5 = formula.ProductCode;
                                    heroFormula.Quantity5 =  (formula.FormulationConcentration * unitConversionFactor) ?? 0;
                                    break;
                                case 6:
                                    heroFormula.Colorant6 = formula.ProductCode;
                                    heroFormula.Quantity6 =  (formula.FormulationConcentration * unitConversionFactor) ?? 0;
                                    break;
                                case 7:
                                    heroFormula.Colorant7 = formula.ProductCode;
                                    heroFormula.Quantity7 =  (formula.FormulationConcentration * unitConversionFactor) ?? 0;
                                    break;
                                case 8:
                                    heroFormula.Colorant8 = formula.ProductCode;
                                    heroFormula.Quantity8 =  (formula.FormulationConcentration * unitConversionFactor) ?? 0;
                                    break;
                                case 9:
                                    heroFormula.Colorant9 = formula.ProductCode;
                                    heroFormula.Quantity9 =  (formula.FormulationConcentration * unitConversionFactor) ?? 0;
                                    break;
                                case 10:
                                    heroFormula.Colorant10 = formula.ProductCode;
                                    heroFormula.Quantity10 =  (formula.FormulationConcentration * unitConversionFactor) ?? 0;
                                    break;
                            }
                            colorantCount++;
                            break;
                    }
                    // Contains compares with Equals, so a formula object met again is listed once;
                    // the colorant and base stages also dedupe by ingredient Oid.
                    if (!solidRecipes.Contains(formula)) solidRecipes.Add(formula);
                }

                // The first comma- or semicolon-separated field of ColorPreview is parsed as an
                // int color. A non-numeric field throws FormatException, which is logged and ends
                // the formula stage.
                var color = SelratiaColor.FromArgb(int.Parse(recipe.ColorPreview.Split(',', ';')[0]));
                heroFormula.R = color.R;
                heroFormula.G = color.G;
                heroFormula.B = color.B;
                // The same color stored as one packed number with blue highest and red lowest; see
                // GetBgrValue.
                heroFormula.Color = GetBgrValue(recipe.ColorPreview).ToString();

                heroFormula.Note1 = "";
                heroFormula.Note2 = "";
                heroFormula.Note3 = "";

                // Retries every 100 ms while the bounded queue is full, checking cancellation
                // between attempts.
                while (!heroFormulas.TryAdd(heroFormula, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }

                processedRecipeAmount++;
                // Reported after the row is queued, so the count tracks transformed recipes, not
                // written ones.
                progress?.Report(new Domain.ProgressInformation("Transform Recipe: " + recipe.Name, ProgressInfoType.Ok, 0, processedRecipeAmount, numberOfRecipes));
                cancellationToken.ThrowIfCancellationRequested();
            }

        }
        catch (Exception e)
        {
            // Errors, cancellation included, are logged and not rethrown, so the awaiting handler
            // sees this task finish normally.
            log.Error(e);
        }
        finally
        {
            // Runs on success and on failure, so WriteFormulasToExcelFile always sees the queue
            // marked complete and its loop ends.
            heroFormulas.CompleteAdding();
        }
    }

    /// <summary>
    /// Producer for the Bases sheet: it walks every colorant set against every collected solid
    /// recipe and emits one row per distinct base ingredient Oid. The deduplication spans all sets,
    /// so every base is emitted while the first set is processed. Its description therefore comes
    /// from that first set's ingredient name or, failing that, from the recipe's own
    /// IngredientName.
    /// </summary>
    private void TransformBases(
        BlockingCollection<HeroBase> heroBases,
        List<SolidRecipe> solidRecipes,
        List<ColorantSet> colorantSets,
        IProgress<Domain.ProgressInformation> progress,
        CancellationToken cancellationToken)
    {
        try
        {
            // The progress total counts set-and-recipe pairs; for example, 2 sets and 15 solid
            // recipes give 30 steps.
            var numberOfRecipes = colorantSets.Count * solidRecipes.Count;
            var processedRecipeAmount = 0;
            var baseCodeList = new List<Guid>();
            foreach (var colorantSet in colorantSets)
            {
                // Base ingredient names of the current set, keyed by ingredient Oid. Add throws if
                // a set lists the same base twice; the catch logs that and ends the stage.
                var localizationDict = new Dictionary<Guid, string>();
                if (colorantSet != null)
                {
                    foreach (var item in colorantSet.ColorantSetIngredient)
                    {
                        if (item.Ingredient.IngredientType == IngredientType.Base)
                        {
                            localizationDict.Add(item.Ingredient.Oid, item.Ingredient.Name);
                        }
                    }
                }
                foreach (var solidRecipe in solidRecipes)
                {
                    var code = solidRecipe.ProductCode;
                    if (solidRecipe.IngredientType == IngredientType.Base && !baseCodeList.Contains(solidRecipe.IngredientOid))
                    {
                        var heroBase = new HeroBase();
                        heroBase.Code = code;
                        heroBase.Description = localizationDict.TryGetValue(solidRecipe.IngredientOid, out var localizedText) ? localizedText : solidRecipe.IngredientName;
                        // A missing density defaults to 1.
                        heroBase.SpecificWeight = solidRecipe.IngredientDensity ?? 1;

                        while (!heroBases.TryAdd(heroBase, 100))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                        baseCodeList.Add(solidRecipe.IngredientOid);
                    }

                    processedRecipeAmount++;
                    // Null sets contribute no names and report no progress, but their recipe loop
                    // still runs and can emit rows.
                    if(colorantSet != null)
                        progress?.Report(new Domain.ProgressInformation("Transform Bases for Colorant: " + colorantSet.Name, null, 0, processedRecipeAmount, numberOfRecipes));
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
        }
        catch (Exception e)
        {
            log.Error(e);
        }
        finally
        {
            heroBases.CompleteAdding();
        }
    }

    /// <summary>
    /// Producer for the Colorants sheet: it uses the same set-by-recipe walk as TransformBases and
    /// emits one row per distinct non-base ingredient Oid. The display color is searched across all
    /// loaded sets, the first match wins, and it supplies both the channel columns and the packed
    /// color value.
    /// </summary>
    private void TransformColorants(
        BlockingCollection<HeroColorant> heroColorants,
        List<SolidRecipe> solidRecipes,
        List<ColorantSet> colorantSets,
        IProgress<Domain.ProgressInformation> progress,
        CancellationToken cancellationToken)
    {
        try
        {
            var numberOfRecipes = colorantSets.Count * solidRecipes.Count;
            var processedRecipeAmount = 0;
            // Here the list holds the colorant ingredient Oids already emitted.
            var baseCodeList = new List<Guid>();
            foreach (var colorantSet in colorantSets)
            {
                foreach (var solidRecipe in solidRecipes)
                {
                    if (solidRecipe.IngredientType != IngredientType.Base && !baseCodeList.Contains(solidRecipe.IngredientOid))
                    {
                        var heroColorant = new HeroColorant();
                        // If no set has a matching ingredient, displayColor stays empty.
                        // int.Parse then throws, and the whole colorant transform stops.
                        var displayColor = "";
                        foreach (var ingredient in colorantSets.SelectMany(cs => cs.ColorantSetIngredient))
                        {
                            if (ingredient.Ingredient.Oid == solidRecipe.IngredientOid)
                            {
                                displayColor = ingredient.Ingredient.DisplayColorOverWhiteBlack;
                                break;
                            }
                        }


                        heroColorant.Code = solidRecipe.ProductCode;
                        heroColorant.Description = solidRecipe.IngredientName;
                        heroColorant.SpecificWeight = solidRecipe.IngredientDensity ?? 1;
                        // Parsed like a recipe's ColorPreview: the first comma- or
                        // semicolon-separated field is the int color.
                        var color = SelratiaColor.FromArgb(int.Parse(displayColor.Split(',', ';')[0]));
                        heroColorant.R = color.R;
                        heroColorant.G = color.G;
                        heroColorant.B = color.B;
                        heroColorant.Color = GetBgrValue(displayColor).ToString();
                        baseCodeList.Add(solidRecipe.IngredientOid);

                        while (!heroColorants.TryAdd(heroColorant, 100))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }

                    processedRecipeAmount++;
                    progress?.Report(new Domain.ProgressInformation("Transform Colorant: " + colorantSet.Name, null, 0, processedRecipeAmount, numberOfRecipes));
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
        }
        catch (Exception e)
        {
            log.Error(e);
        }
        finally
        {
            heroColorants.CompleteAdding();
        }
    }

    

    /// <summary>
    /// Producer for the Cans sheet: one row per can, in the collection's order. The prefilled
    /// amount is converted from the can's own dosage unit to milliliters, whatever isWeight says.
    /// An empty collection simply completes the queue with no rows.
    /// </summary>
    private void TransformCans(BlockingCollection<HeroCan> heroCans,
        ICollection<CanData> cans,
        IProgress<Domain.ProgressInformation> progress,
        CancellationToken cancellationToken)
    {
        try
        {
            var canCount = cans.Count;
            var processedCanCount = 0;
            
            foreach (var can in cans)
            {
                var unitConversionFactor = unitHelper.UnitConversionFactor((DOSAGE_UNIT)can.DosageUnit, DOSAGE_UNIT.MILLI_LITER);
                var heroCan = new HeroCan();
                heroCan.Code = can.ProductName;
                heroCan.Description = can.Name;
                // A null prefilled amount gives a capacity of 0; an amount of 5 with a factor of
                // 1000 gives 5000.
                heroCan.Capacity = (can.PrefilledAmount * unitConversionFactor) ?? 0;

                while (!heroCans.TryAdd(heroCan, 100))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }

                processedCanCount++;
                progress?.Report(new Domain.ProgressInformation("Transform Can: " + can.Name, null, 0, processedCanCount, canCount));
                cancellationToken.ThrowIfCancellationRequested();
            }
        }
        catch (Exception e)
        {
            log.Error(e);
        }
        finally
        {
            heroCans.CompleteAdding();
        }
    }

    /// <summary>
    /// Consumer for the formula stage: it writes each HeroFormula to one row of the Formulas sheet,
    /// from row 2 down, in the order the queue hands them out, until the queue is completed and
    /// empty.
    /// </summary>
    private void WriteFormulasToExcelFile(BlockingCollection<HeroFormula> heroFormulas,
        WorkbookPart workbookPart,
        IProgress<Domain.ProgressInformation> progress,
        int completeRecipeAmount,
        CancellationToken cancellationToken)
    {
        // Leaves a quantity cell empty when its slot is unused. Quantity 0 with no colorant code
        // writes nothing, while a named colorant gets its cell even at 0.
        void SetCellValueAndDefaultStyleIfQuantityIsPositiveOrAssociatedColorantIsDefined(WorkbookPart i, Row row
            , string columnName, double quantity, string associatedColorant)
        {
            if (quantity > 0 || !string.IsNullOrEmpty(associatedColorant))
            {
                ExcelService.SetCellValueAndDefaultStyle(i, row, columnName, quantity);
            }
        }
        try
        {
            // Each writer finds its sheet by name, so the template has to carry the sheets
            // Formulas, Colorants, Cans and Bases.
            var worksheetPart = ExcelService.GetWorksheetPartNamed(workbookPart, "Formulas");
            var sheetData = ExcelService.GetFirstChildSheetData(worksheetPart);

            var processCount = 0;
            // Progress total: completeRecipeAmount unless it is -1, otherwise the queue's count at
            // this moment, which covers only the rows queued so far. For 0 this gives a total of
            // 0, while TransformRecipes falls back to the recipe count.
            var processedFormulaAmount = completeRecipeAmount > -1 ? completeRecipeAmount : heroFormulas.Count;
            // Row 1 is not written; data starts at row 2.
            uint rowIndex = 2;
            while (!heroFormulas.IsCompleted)
            {
                // Returns false on timeout, or when the queue is completed and empty; because the
                // token is passed, a cancellation throws here.
                if (!heroFormulas.TryTake(out var heroFormula, 100, cancellationToken))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                // Column C and the columns from AC through DD are not set by this method.
                var row = ExcelService.GetOrCreateRow(sheetData, rowIndex);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "A", heroFormula.Product);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "B", heroFormula.Collection);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "D", heroFormula.Key1);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "E", heroFormula.Key2);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "F", heroFormula.Key3);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "G", heroFormula.Base);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "H", heroFormula.BaseQuantity);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "I", heroFormula.Colorant1);
                SetCellValueAndDefaultStyleIfQuantityIsPositiveOrAssociatedColorantIsDefined(workbookPart, row, "J", heroFormula.Quantity1, heroFormula.Colorant1);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "K", heroFormula.Colorant2);
                SetCellValueAndDefaultStyleIfQuantityIsPositiveOrAssociatedColorantIsDefined(workbookPart, row, "L", heroFormula.Quantity2, heroFormula.Colorant2);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "M", heroFormula.Colorant3);
                SetCellValueAndDefaultStyleIfQuantityIsPositiveOrAssociatedColorantIsDefined(workbookPart, row, "N", heroFormula.Quantity3, heroFormula.Colorant3);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "O", heroFormula.Colorant4);
                SetCellValueAndDefaultStyleIfQuantityIsPositiveOrAssociatedColorantIsDefined(workbookPart, row, "P", heroFormula.Quantity4, heroFormula.Colorant4);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "Q", heroFormula.Colorant5);
                SetCellValueAndDefaultStyleIfQuantityIsPositiveOrAssociatedColorantIsDefined(workbookPart, row, "R", heroFormula.Quantity5, heroFormula.Colorant5);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "S", heroFormula.Colorant6);
                SetCellValueAndDefaultStyleIfQuantityIsPositiveOrAssociatedColorantIsDefined(workbookPart, row, "T", heroFormula.Quantity6, heroFormula.Colorant6);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "U", heroFormula.Colorant7);
                SetCellValueAndDefaultStyleIfQuantityIsPositiveOrAssociatedColorantIsDefined(workbookPart, row, "V", heroFormula.Quantity7, heroFormula.Colorant7);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "W", heroFormula.Colorant8);
                SetCellValueAndDefaultStyleIfQuantityIsPositiveOrAssociatedColorantIsDefined(workbookPart, row, "X", heroFormula.Quantity8, heroFormula.Colorant8);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "Y", heroFormula.Colorant9);
                SetCellValueAndDefaultStyleIfQuantityIsPositiveOrAssociatedColorantIsDefined(workbookPart, row, "Z", heroFormula.Quantity9, heroFormula.Colorant9);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "AA", heroFormula.Colorant10);
                SetCellValueAndDefaultStyleIfQuantityIsPositiveOrAssociatedColorantIsDefined(workbookPart, row, "AB", heroFormula.Quantity10, heroFormula.Colorant10);

                // Red, green and blue channels go to DE to DG, followed by the packed value in DH.
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "DE", heroFormula.R);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "DF", heroFormula.G);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "DG", heroFormula.B);

                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "DH", heroFormula.Color);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "DI", heroFormula.Note1);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "DJ", heroFormula.Note2);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "DK", heroFormula.Note3);

                rowIndex++;
                processCount++;
                progress?.Report(new Domain.ProgressInformation("Write Recipe: " + heroFormula.Key1, null, 0, processCount, processedFormulaAmount));
                if(cancellationToken.IsCancellationRequested)
                    cancellationToken.ThrowIfCancellationRequested();
            }
        }
        catch (Exception e)
        {
            log.Error(e);
            // Completing the queue lets the transform task leave its TryAdd loop.
            heroFormulas.CompleteAdding();
            // Cancellation ends quietly; any other error is rethrown, so the awaited task faults.
            if (e is not OperationCanceledException) throw;
        }
    }

    /// <summary>
    /// Consumer for the Colorants sheet: code, description, specific weight, the three channels and
    /// the packed color go to columns A to G, one row per colorant from row 2.
    /// </summary>
    private void WriteColorantsToExcelFile(BlockingCollection<HeroColorant> heroColorants,
        WorkbookPart workbookPart,
        IProgress<Domain.ProgressInformation> progress,
        CancellationToken cancellationToken)
    {
        try
        {
            var worksheetPart = ExcelService.GetWorksheetPartNamed(workbookPart, "Colorants");
            var sheetData = ExcelService.GetFirstChildSheetData(worksheetPart);

            var processCount = 0;
            // Read once before the loop, so the progress total reflects only colorants already
            // queued at that point and may be smaller than the number of rows finally written.
            var processedRecipeAmount = heroColorants.Count;
            uint rowIndex = 2;
            while(!heroColorants.IsCompleted)
            {
                if (!heroColorants.TryTake(out var heroColorant, 100, cancellationToken))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                var row = ExcelService.GetOrCreateRow(sheetData, rowIndex);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "A", heroColorant.Code);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "B", heroColorant.Description);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "C", heroColorant.SpecificWeight);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "D", heroColorant.R);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "E", heroColorant.G);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "F", heroColorant.B);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "G", heroColorant.Color);

                rowIndex++;
                processCount++;
                progress?.Report(new Domain.ProgressInformation("Write Colorant: " + heroColorant.Code, null, 0, processCount, processedRecipeAmount));
                if (cancellationToken.IsCancellationRequested)
                    cancellationToken.ThrowIfCancellationRequested();
            }
        }
        catch (Exception e)
        {
            log.Error(e);
            // After this, the producer's next TryAdd throws InvalidOperationException, which its
            // own catch logs before its finally completes the queue again.
            heroColorants.CompleteAdding();
            if (e is not OperationCanceledException) throw;
        }
    }

    /// <summary>
    /// Consumer for the Bases sheet: code, description and specific weight go to columns A to C,
    /// from row 2 down.
    /// </summary>
    private void WriteBasesToExcelFile(BlockingCollection<HeroBase> heroBases,
        WorkbookPart workbookPart,
        IProgress<Domain.ProgressInformation> progress,
        CancellationToken cancellationToken)
    {
        try
        {
            var worksheetPart = ExcelService.GetWorksheetPartNamed(workbookPart, "Bases");
            var sheetData = ExcelService.GetFirstChildSheetData(worksheetPart);

            var processCount = 0;
            // Same one-time read as in the colorant writer: only bases queued before the loop
            // count toward the progress total.
            var processedRecipeAmount = heroBases.Count;
            uint rowIndex = 2;
            while (!heroBases.IsCompleted)
            {
                if (!heroBases.TryTake(out var heroBase, 100, cancellationToken))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                var row = ExcelService.GetOrCreateRow(sheetData, rowIndex);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "A", heroBase.Code);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "B", heroBase.Description);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "C", heroBase.SpecificWeight);

                rowIndex++;
                processCount++;
                progress?.Report(new Domain.ProgressInformation("Write Base: " + heroBase.Code, null, 0, processCount, processedRecipeAmount));
                if (cancellationToken.IsCancellationRequested)
                    cancellationToken.ThrowIfCancellationRequested();
            }
        }
        catch (Exception e)
        {
            log.Error(e);
            heroBases.CompleteAdding();
            if (e is not OperationCanceledException) throw;
        }
    }

    /// <summary>
    /// Consumer for the Cans sheet, with the same layout as bases: code, description and capacity
    /// in columns A to C.
    /// </summary>
    private void WriteCansToExcelFile(BlockingCollection<HeroCan> heroCans,
        WorkbookPart workbookPart,
        IProgress<Domain.ProgressInformation> progress,
        CancellationToken cancellationToken)
    {
        try
        {
            var worksheetPart = ExcelService.GetWorksheetPartNamed(workbookPart, "Cans");
            var sheetData = ExcelService.GetFirstChildSheetData(worksheetPart);

            var processCount = 0;
            // Read before the loop, so only cans already queued at that point count toward the
            // progress total.
            var processedRecipeAmount = heroCans.Count;
            uint rowIndex = 2;
            while (!heroCans.IsCompleted)
            {
                if (!heroCans.TryTake(out var heroCan, 100, cancellationToken))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    continue;
                }

                var row = ExcelService.GetOrCreateRow(sheetData, rowIndex);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "A", heroCan.Code);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "B", heroCan.Description);
                ExcelService.SetCellValueAndDefaultStyle(workbookPart, row, "C", heroCan.Capacity);

                rowIndex++;
                processCount++;
                progress?.Report(new Domain.ProgressInformation("Write Can: " + heroCan.Code, null, 0, processCount, processedRecipeAmount));
                if (cancellationToken.IsCancellationRequested)
                    cancellationToken.ThrowIfCancellationRequested();
            }
        }
        catch (Exception e)
        {
            log.Error(e);
            heroCans.CompleteAdding();
            if (e is not OperationCanceledException) throw;
        }
    }

    /// <summary>
    /// Packs a color's channels with blue in the highest of three bytes and red in the lowest. The
    /// first comma- or semicolon-separated field is parsed as an int, so a non-numeric field throws
    /// FormatException. For example, R=18, G=52 and B=86 give 86*65536 + 52*256 + 18 = 5649426.
    /// </summary>
    private static int GetBgrValue(string colorPreview)
    {
        var color = SelratiaColor.FromArgb(int.Parse(colorPreview.Split(',', ';')[0]));
        return color.B * 256 * 256 + color.G * 256 + color.R;
    }

    /// <summary>
    /// Creates or truncates the file at path and copies the whole stream into it from position 0.
    /// Rewinding first is what lets CreateFromTemplateAndSaveAsync retry with the same stream, and
    /// it needs a seekable stream.
    /// </summary>
    internal static async Task WriteTemplateToFileAsync(string path, Stream stream, CancellationToken cancellationToken)
    {
        using var fileStream = File.Create(path);
        stream.Seek(0, SeekOrigin.Begin);
        await stream.CopyToAsync(fileStream, cancellationToken);
        fileStream.Close();
    }
}
