/*
 * Exports recipe data and colorant data into two Access database files, one table at a time, as a
 * series of producer/consumer stages. In each stage a transform task fills a BlockingCollection
 * and a writer task drains it into the file. A fresh export first deletes the file and copies an
 * empty schema, then inserts rows; an append export reads the table's existing rows back and
 * passes them to an insert-or-update writer. Stages are awaited one after another, so lists handed
 * from one stage to the next (colorant sets, brands, folder names, recipe names, product names)
 * are complete before a later stage uses them. The CurrentWriteItem, CurrentTransformItem and
 * PreText strings are cleared at the start, between stages and at the end.
 */
using System.Collections.Concurrent;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.ImportExport;
using Selratia.Domain.ImportExport.Selvera;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.WinForms.Services;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Services.Legacy.Windows.ImportExport.Selvera;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Services.Legacy.ImportExport.Selvera
    {
    public partial class SelveraRecipeWriter : ISelveraPaintExporter
        {
        private readonly ISpectrumHelper spectrumHelper;

        private readonly IStatusRepository statusRepository;
        private readonly IColorantSetRepository colorantSetRepository;
        private readonly IFolderRepository folderRepository;
        private readonly ICanDataRepository canDataRepository;
        private readonly IImportExportHelper importExportHelper;

        private readonly IColibriLoggerSingleton log;
        private readonly IExportExceptionHandler exportExceptionHandler;
        private readonly IUnitHelper unitHelper;
        private readonly IProductCodeUpdateHandler productCodeUpdateHandler;
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
        private readonly SelveraIngredientExtraFactory selveraIngredientExtraFactory;
        /// <summary>
        /// Read once in the constructor from the current claims principal. When true, the recipe
        /// export adds one progress unit and a dummy-product step, and the colorant export counts
        /// one extra table and runs its own dummy-product step.
        /// </summary>
        private readonly bool hasBelvatiaPermission;

        public Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; set; }
        public Dictionary<Guid, string> RecipeOidSystemNameDict { get; set; }
        public bool AppendToExistingRecipeDbFile { get; set; }
        public bool AppendToExistingColorantDbFile { get; set; }
        /// <summary>
        /// When true, TransformProducts gets the slimRecipes collection directly and no temp-file
        /// reader is started. When false, TransformProducts gets null there, and slimRecipes is
        /// filled later by the temp-file reader from tempFilePath.
        /// </summary>
        public bool DisableTempFile { get; set; }
        public Dictionary<Guid, Guid> RecipeFolderOidCanFolderOidDict { get; set; }
        /// <summary>
        /// These three counts must be set before WriteRecipesToAccessFileAsync runs, because they
        /// are summed into the progress maximum and used as progress offsets between stages.
        /// </summary>
        public int CompleteRecipeAmount { get; set; }
        public int CompleteCollectionAmount { get; set; }
        public int CompleteProductAmount { get; set; }
        public CancellationTokenSource CancellationTokenSource { get; set; }
        public string PaletteFile { get; set; }

        /// <summary>
        /// The format string only appends the file name, with its leading backslash, to
        /// UserConfigurationPath. The path is fixed when the instance is created and is read by the
        /// temp-file reader during the recipe export.
        /// </summary>
        private readonly string tempFilePath = string.Format(ColibriPaths.Instance.UserConfigurationPath + @"{0}", @"\selveraExportTempFile.tmp");

        public string CurrentTransformItem { get; private set; }
        public string CurrentWriteItem { get; private set; }
        public string PreText { get; private set; }
        /// <summary>
        /// Table count used as both current and maximum in the final colorant progress report. It
        /// is reset at the start of every colorant export.
        /// </summary>
        private int mdbfdtTableCnt = 9;

        /// <summary>
        /// Stores the dependencies, clears the append flags and status strings, and checks the
        /// export permission once. A later change to the principal's claims does not affect an
        /// existing instance.
        /// </summary>
        public SelveraRecipeWriter(
            ISpectrumHelper spectrumHelper,
            IStatusRepository statusRepository,
            IColorantSetRepository colorantSetRepository,
            ICanDataRepository canDataRepository,
            IFolderRepository folderRepository,

            IImportExportHelper importExportHelper,

            IColibriLoggerSingleton log,
            IExportExceptionHandler exportExceptionHandler,
            IUnitHelper unitHelper,
            IProductCodeUpdateHandler productCodeUpdateHandler,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
            SelveraIngredientExtraFactory selveraIngredientExtraFactory
            )
            {
            this.spectrumHelper = spectrumHelper;
            this.statusRepository = statusRepository;
            this.colorantSetRepository = colorantSetRepository;
            this.canDataRepository = canDataRepository;
            this.folderRepository = folderRepository;

            this.importExportHelper = importExportHelper;

            this.log = log;
            this.exportExceptionHandler = exportExceptionHandler;
            this.unitHelper = unitHelper;
            this.productCodeUpdateHandler = productCodeUpdateHandler;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
            this.selveraIngredientExtraFactory = selveraIngredientExtraFactory;
            AppendToExistingRecipeDbFile = false;
            AppendToExistingColorantDbFile = false;
            CurrentTransformItem = "";
            CurrentWriteItem = "";
            PreText = "";
            // The claims principal must already be available when this writer is constructed,
            // because the permission is evaluated here and not per export.
            hasBelvatiaPermission = this.colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.BelvatiaSelveraExportPermission);
            }

        /// <summary>
        /// Writes the recipe database in five stages: products, master (recipe) rows, folder names,
        /// recipe names and manufacturer product names, plus a dummy-product step when permitted.
        /// The product stage must come first, because its rows are read back from the file and
        /// handed to the recipe transform.
        /// </summary>
        public async Task WriteRecipesToAccessFileAsync(BlockingCollection<Result> recipes, ICollection<CanData> cans, string path, bool enableProductCodeUpdate, IProgress<ProgressInformation> writeProgress, CancellationToken cancellationToken, CancellationTokenSource cancellationTokenSource)
            {
            ICollection<SelveraProductTable> existingProductTables;
            PreText = "";
            CurrentWriteItem = "";
            CurrentTransformItem = "";
            // Products and recipes are each counted twice because each drives two stages: products
            // for the product table and the product-name table, recipes for the master table and
            // the recipe-name table. For example, 5 collections, 100 recipes and 20 products give
            // 5+100+20+100+20 = 245, or 246 with the permission.
            var maximum = CompleteCollectionAmount + CompleteRecipeAmount + CompleteProductAmount + CompleteRecipeAmount + CompleteProductAmount;
            if (hasBelvatiaPermission)
                {
                maximum += 1;
                }

            // current is passed to each writer by value, so the offsets reassigned below only
            // affect stages started after the reassignment.
            var current = 0;
            var selveRaRecipeReader = new SelveRaRecipeReader();

            // In a fresh export any existing file is deleted and replaced by a copy of the empty
            // schema before any writer opens it. In append mode the file is left as it is.
            if (!AppendToExistingRecipeDbFile)
                {
                if (File.Exists(path) || File.Exists(path.ToUpper()))
                    {
                    File.Delete(path);
                    }

                CopyRecipesSchema(path);
                }

            // start producers
            var taskList = new List<Task>();

            var colorantSets = new List<ColorantSet>();
            var selveraProductTable = new BlockingCollection<SelveraProductTable>(recipes.BoundedCapacity);
            // Without the temp file, TransformProducts fills slimRecipes while nothing reads it,
            // because TransformRecipes starts only after this stage is awaited. A bounded
            // collection would block the product transform once it is full, so the collection is
            // unbounded in that case. With the temp file it is filled later, while
            // TransformRecipes drains it, so it can be bounded like the others.
            var slimRecipes = DisableTempFile ? new BlockingCollection<SlimRecipe>() : new BlockingCollection<SlimRecipe>(recipes.BoundedCapacity);

            writeProgress?.Report(new ProgressInformation(LiteralsResx.LoadingColorantsets, null, 0, 0, maximum));

            // Only the no-temp-file branch passes slimRecipes, and the other branch passes null.
            // Both runs get the shared colorantSets list, which is later handed to the recipe
            // transform and the colorant stages.
            taskList.Add(DisableTempFile ? Task.Run(() => TransformProducts(selveraProductTable, colorantSets, recipes, enableProductCodeUpdate, slimRecipes, null, cancellationToken), cancellationToken) :
                Task.Factory.StartNew(() => TransformProducts(selveraProductTable, colorantSets, recipes, enableProductCodeUpdate, null, null, cancellationToken), cancellationToken));

            // start consumers
            if (!AppendToExistingRecipeDbFile)
            {

                // Fresh export: plain inserts, with progress starting at offset 0.
                taskList.Add(Task.Run(() => InsertProductDataIntoAccessFile(selveraProductTable, path, maximum, current, writeProgress, cancellationToken), cancellationToken));
            }
            else
            {
                // Append export: existing product rows are read before the writer starts, so it
                // can choose between inserting and updating each incoming row.
                existingProductTables = selveRaRecipeReader.SelectProductDataFromAccessFile(path, null, cancellationToken);
                // The lambda captures this separate local, so the later reassignment of
                // existingProductTables does not change what the writer sees.
                var tempProductTables = existingProductTables;
                taskList.Add(Task.Run(() => InsertOrUpdateProductDataIntoAccessFile(selveraProductTable, tempProductTables, path, maximum, current, writeProgress, cancellationToken), cancellationToken));
            }

            // Waits for the product transform and its writer together, through the export
            // exception handler, before any recipe work starts.
            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);

            CurrentWriteItem = "Finished writing Product Table";
            CurrentTransformItem = "";
            // Progress offset for the master-table stage: all product units are done.
            current = CompleteProductAmount;
            taskList.Clear();
            // Products are read back from the file after writing, in both modes, so the recipe
            // transform sees the products just written as well as any that were already there.
            existingProductTables = selveRaRecipeReader.SelectProductDataFromAccessFile(path, null, cancellationToken);

            // start producers
            if (!DisableTempFile)
                {
                // The temp-file reader is the producer for slimRecipes here and runs alongside
                // TransformRecipes, which consumes it.
                taskList.Add(Task.Run(() => importExportHelper.ReadRecipesFromTempFile(slimRecipes, tempFilePath, cancellationToken, cancellationTokenSource), cancellationToken));
                }

            var selveraMasterTable = new BlockingCollection<SelveraMasterTable>(recipes.BoundedCapacity);

            // These three lists are passed to TransformRecipes and are then written by the three
            // later name stages. Those stages run only after the transform task is awaited.
            var recipeFolderNames = new List<string>();
            var recipeNames = new List<string>();
            var mfgProductList = new List<string>();
            
            // The recipe transform combines the slim recipes with the cans, the product rows read
            // back from the file and the shared colorant sets.
            taskList.Add(Task.Run(() => TransformRecipes(selveraMasterTable, mfgProductList, recipeFolderNames,  recipeNames, slimRecipes, enableProductCodeUpdate, cans, existingProductTables, colorantSets, null, cancellationToken), cancellationToken));

            // start consumers
            if (!AppendToExistingRecipeDbFile)
            {
                taskList.Add(Task.Run(() => InsertRecipeDataIntoAccessFile(selveraMasterTable, path, maximum, current, writeProgress, cancellationToken), cancellationToken));
            }
            else
            {
                // Append export: existing master rows are loaded first, so recipes already in the
                // file can be updated and not duplicated.
                var existingRecipes = selveRaRecipeReader.SelectRecipeDataFromAccessFile(path, null, cancellationToken);
                taskList.Add(Task.Run(() => InsertOrUpdateRecipeDataIntoAccessFile(selveraMasterTable, existingRecipes, path, maximum, current, writeProgress, cancellationToken), cancellationToken));
            }

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);

            // Master-table stage is complete; the offset below moves past product and recipe
            // units.
            CurrentWriteItem = "Finished writing Master Table";
            CurrentTransformItem = "";
            current = CompleteProductAmount + CompleteRecipeAmount;
            taskList.Clear();

            // The folder, recipe-name and product-name stages have no separate producer because
            // their lists are already complete. Each of these stages runs as a single awaited
            // task.
            if (!AppendToExistingRecipeDbFile) {
                await Task.Run(() => InsertRecipeFolderNamesIntoAccessFile(recipeFolderNames, path, maximum, current, writeProgress, cancellationToken), cancellationToken);
            } else {
                // Append export: existing folder names are loaded, and the overload that receives
                // them handles the names already present.
                var existingFbColorNames = selveRaRecipeReader.SelectFbColorNamesFromAccessFile(path, null, cancellationToken);
                await Task.Run(() => InsertRecipeFolderNamesIntoAccessFile(recipeFolderNames, existingFbColorNames, path, maximum, current, writeProgress, cancellationToken), cancellationToken);
            }

            // Offset after the folder-name stage: products, recipes and collections are done.
            current = CompleteProductAmount + CompleteRecipeAmount + CompleteCollectionAmount;
            if (!AppendToExistingRecipeDbFile) {
                await Task.Run(() => InsertRecipeNamesIntoAccessFile(recipeNames, path, maximum, current, writeProgress, cancellationToken), cancellationToken);
            } else {
                var existingFbColorNumbers = selveRaRecipeReader.SelectFbColorNumbersFromAccessFile(path, null, cancellationToken);
                await Task.Run(() => InsertRecipeNamesIntoAccessFile(recipeNames, existingFbColorNumbers, path, maximum, current, writeProgress, cancellationToken), cancellationToken);
            }
            CurrentWriteItem = "Finished writing RecipeNames";
            CurrentTransformItem = "";
            // Offset for the last name stage. Adding the remaining product units brings it up to
            // maximum minus the permission unit.
            current = CompleteProductAmount + CompleteRecipeAmount + CompleteCollectionAmount + CompleteRecipeAmount;

            if (!AppendToExistingRecipeDbFile) {
                await Task.Run(() => InsertMfgProductNamesIntoAccessFile(mfgProductList, path, maximum, current, writeProgress, cancellationToken), cancellationToken);
            } else {
                var existingFbMfgProductNames = selveRaRecipeReader.SelectFbMfgProductNamesFromAccessFile(path, null, cancellationToken);
                await Task.Run(() => InsertMfgProductNamesIntoAccessFile(mfgProductList, existingFbMfgProductNames, path, maximum, current, writeProgress, cancellationToken, false), cancellationToken);
            }
            CurrentWriteItem = "Finished writing MfgProductNames Table";
            CurrentTransformItem = "";

            // The permission-gated step uses the extra progress unit added to maximum above.
            if (hasBelvatiaPermission)
            {
                await InsertOrUpdateDummyProductsIntoMdbunvAsync(selveRaRecipeReader, path, maximum, writeProgress, cancellationToken).ConfigureAwait(false);
                CurrentWriteItem = "Finished writing Belvatia Dummy";
                CurrentTransformItem = "";
            }

            // The final report sets current to maximum, so the progress display completes even if
            // a stage reported less.
            writeProgress?.Report(new ProgressInformation(LiteralsResx.MdbunvFinished, null, 0, maximum, maximum));
            PreText = "";
            CurrentWriteItem = "";
            CurrentTransformItem = "";
            }

        /// <summary>
        /// Writes the colorant database in eight producer/consumer stages: brands, base cans, base
        /// others, illuminants, ingredient data, ingredient extras, K and S data, and strengths. A
        /// dummy-product step follows when permitted. Every stage is awaited before the next one
        /// starts.
        /// </summary>
        public async Task WriteColorantsToAccessFileAsync(BlockingCollection<Result> recipes, ICollection<CanData> cans, string path, IProgress<ProgressInformation> writeProgress, CancellationToken cancellationToken, CancellationTokenSource cancellationTokenSource)
            {
            PreText = "";
            CurrentWriteItem = "";
            CurrentTransformItem = "";
            var selveRaRecipeReader = new SelveRaRecipeReader();

            // Same fresh-or-append handling as the recipe export, but controlled by its own flag,
            // so the two files can use different modes.
            if (!AppendToExistingColorantDbFile)
                {
                if (File.Exists(path) || File.Exists(path.ToUpper()))
                    {
                    File.Delete(path);
                    }

                CopyColorantsSchema(path);
                }

            // Set per call: 9, or 10 with the permission. Only the final progress report uses it.
            mdbfdtTableCnt = 9;

            if (hasBelvatiaPermission)
            {
                mdbfdtTableCnt = 10;
            }

            var taskList = new List<Task>();
            var selveraBrands = new BlockingCollection<SelveraBrand>(recipes.BoundedCapacity);
            // brandList and colorantSets are passed to the brand transform and then to every later
            // transform that takes them, so the brand stage must stay first.
            var brandList = new List<SelveraBrand>();
            var colorantSets = new List<ColorantSet>();

            // start producers
            taskList.Add(Task.Run(() => TransformBrands(selveraBrands, colorantSets, brandList, recipes, null, cancellationToken, 1), cancellationToken));

            // start consumers
            if (!AppendToExistingColorantDbFile)
                {
                taskList.Add(Task.Run(() => InsertBrandDataIntoAccessFile(selveraBrands, path, writeProgress, cancellationToken), cancellationToken));
                }
            else
                {
                var existingBrands = selveRaRecipeReader.SelectBrandDataFromAccessFile(path, null, cancellationToken);
                // Append export: existing brand rows are read before the writer starts, so it can
                // insert or update.
                taskList.Add(Task.Run(() => InsertOrUpdateBrandDataIntoAccessFile(selveraBrands, existingBrands, path, writeProgress, cancellationToken, false), cancellationToken));
                }

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();
            CurrentWriteItem = "Finished writing Brand Table";
            CurrentTransformItem = "";

            // start producers
            var selveraBaseCans = new BlockingCollection<SelveraBaseCan>(recipes.BoundedCapacity);
            // Base cans take the brand list, the colorant sets and the can data supplied by the
            // caller, which is why this stage runs only after the brand stage is awaited.
            taskList.Add(Task.Run(() => TransformBaseCans(selveraBaseCans, brandList, colorantSets, cans, null, cancellationToken), cancellationToken));

            // start consumers
            if (!AppendToExistingColorantDbFile)
                {
                taskList.Add(Task.Run(() => InsertBaseCanDataIntoAccessFile(selveraBaseCans, path, writeProgress, cancellationToken), cancellationToken));
                }
            else
                {
                var existingBaseCans = selveRaRecipeReader.SelectBaseCanDataFromAccessFile(path, null, cancellationToken);
                taskList.Add(Task.Run(() => InsertOrUpdateBaseCanDataIntoAccessFile(selveraBaseCans, existingBaseCans, path, writeProgress, cancellationToken, false), cancellationToken));
                }

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();
            CurrentWriteItem = "Finished writing BaseCans Table";
            CurrentTransformItem = "";

            // start producers
            var selveraBaseOthers = new BlockingCollection<SelveraBaseOther>(recipes.BoundedCapacity);
            // Base others use the same brand list and colorant sets as the base-can stage, without
            // the can data.
            taskList.Add(Task.Run(() => TransformBaseOthers(selveraBaseOthers, brandList, colorantSets, null, cancellationToken), cancellationToken));

            // start consumers
            if (!AppendToExistingColorantDbFile)
                {
                taskList.Add(Task.Run(() => InsertBaseOtherDataIntoAccessFile(selveraBaseOthers, path, writeProgress, cancellationToken), cancellationToken));
                }
            else
                {
                var existingBaseOthers = selveRaRecipeReader.SelectBaseOtherDataFromAccessFile(path, null, cancellationToken);
                taskList.Add(Task.Run(() => InsertOrUpdateBaseOtherDataIntoAccessFile(selveraBaseOthers, existingBaseOthers, path, writeProgress, cancellationToken, false), cancellationToken));
                }

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();
            CurrentWriteItem = "Finished writing BaseOther Table";
            CurrentTransformItem = "";

            // start producers
            var selveraIllumTables = new BlockingCollection<SelveraIllumTable>(recipes.BoundedCapacity);
            // The illuminant transform takes no brand list or colorant sets, only the collection
            // and the token.
            taskList.Add(Task.Run(() => TransformIlluminants(selveraIllumTables, cancellationToken), cancellationToken));

            // start consumers
            if (!AppendToExistingColorantDbFile)
                {
                taskList.Add(Task.Run(() => InsertIllumTableDataIntoAccessFile(selveraIllumTables, path, writeProgress, cancellationToken), cancellationToken));
                }
            else
                {
                var existingIllumTables = selveRaRecipeReader.SelectIllumTableDataFromAccessFile(path, null, cancellationToken);
                taskList.Add(Task.Run(() => InsertOrUpdateIllumTableDataIntoAccessFile(selveraIllumTables, existingIllumTables, path, writeProgress, cancellationToken), cancellationToken));
                }

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();
            CurrentWriteItem = "Finished writing Illuminant Table";
            CurrentTransformItem = "";

            // start producers
            var selveraIngredientData = new BlockingCollection<SelveraIngredientData>(recipes.BoundedCapacity);
            // From here on, each ingredient transform takes the same brand list and colorant sets.
            taskList.Add(Task.Run(() => TransformIngredientData(selveraIngredientData, brandList, colorantSets, null, cancellationToken), cancellationToken));

            // start consumers
            if (!AppendToExistingColorantDbFile)
                {
                taskList.Add(Task.Run(() => InsertIngredientDataIntoAccessFile(selveraIngredientData, path, writeProgress, cancellationToken), cancellationToken));
                }
            else
                {
                // Append export: existing ingredient rows are loaded so the writer can match
                // incoming rows against them.
                var existingIngredientDatas = selveRaRecipeReader.SelectIngredientDataFromAccessFile(path, null, cancellationToken);
                taskList.Add(Task.Run(() => InsertOrUpdateIngredientDataIntoAccessFile(selveraIngredientData, existingIngredientDatas, path, writeProgress, cancellationToken, false), cancellationToken));
                }

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();
            CurrentWriteItem = "Finished writing IngredientData Table";
            CurrentTransformItem = "";

            // start producers
            var selveraIngredientExtra = new BlockingCollection<SelveraIngredientExtra>(recipes.BoundedCapacity);
            taskList.Add(Task.Run(() => TransformIngredientExtras(selveraIngredientExtra, brandList, colorantSets, null, cancellationToken), cancellationToken));

            // start consumers
            if (!AppendToExistingColorantDbFile)
                {
                taskList.Add(Task.Run(() => InsertIngredientExtraDataIntoAccessFile(selveraIngredientExtra, path, writeProgress, cancellationToken), cancellationToken));
                }
            else
                {
                var existingIngredientExtras = selveRaRecipeReader.SelectIngredientExtraDataFromAccessFile(path, null, cancellationToken);
                taskList.Add(Task.Run(() => InsertOrUpdateIngredientExtraDataIntoAccessFile(selveraIngredientExtra, existingIngredientExtras, path, writeProgress, cancellationToken, false), cancellationToken));
                }

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();
            CurrentWriteItem = "Finished writing IngredientExtra Table";
            CurrentTransformItem = "";

            // start producers
            var selveraIngredientKandS = new BlockingCollection<SelveraIngredientKandS>(recipes.BoundedCapacity);
            // K and S rows follow the same pattern, and their append writer receives no trailing
            // boolean, unlike most of the other append writers.
            taskList.Add(Task.Run(() => TransformIngredientKandS(selveraIngredientKandS, brandList, colorantSets, null, cancellationToken), cancellationToken));

            // start consumers
            if (!AppendToExistingColorantDbFile)
                {
                taskList.Add(Task.Run(() => InsertIngredientKandSDataIntoAccessFile(selveraIngredientKandS, path, writeProgress, cancellationToken), cancellationToken));
                }
            else
                {
                var existingIngredientKandSs = selveRaRecipeReader.SelectIngredientKandSDataFromAccessFile(path, null, cancellationToken);
                taskList.Add(Task.Run(() => InsertOrUpdateIngredientKandSDataIntoAccessFile(selveraIngredientKandS, existingIngredientKandSs, path, writeProgress, cancellationToken), cancellationToken));
                }

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();
            CurrentWriteItem = "Finished writing IngredientKandS Table";
            CurrentTransformItem = "";

            // The strength stage is the last table stage. It has the same producer/consumer shape
            // as the stages above.
            var selveraStrength = new BlockingCollection<SelveraStrength>(recipes.BoundedCapacity);
            taskList.Add(Task.Run(() => TransformStrengths(selveraStrength, brandList, colorantSets, null, cancellationToken), cancellationToken));
            if (!AppendToExistingColorantDbFile)
                {
                taskList.Add(Task.Run(() => InsertStrengthDataIntoAccessFile(selveraStrength, path, writeProgress, cancellationToken), cancellationToken));
                }
            else
                {
                var existingStrengths = selveRaRecipeReader.SelectStrengthDataFromAccessFile(path, null, cancellationToken);
                taskList.Add(Task.Run(() => InsertOrUpdateStrengthDataIntoAccessFile(selveraStrength, existingStrengths, path, writeProgress, cancellationToken), cancellationToken));
                }

            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(taskList);
            taskList.Clear();
            CurrentWriteItem = "Finished writing Strengths Table";
            CurrentTransformItem = "";

            // Runs only with the permission, after every table stage, and matches the tenth table
            // counted in mdbfdtTableCnt.
            if (hasBelvatiaPermission)
            {
                await InsertOrUpdateDummyProductsWithCansIntoMdbfdtAsync(selveRaRecipeReader, path, writeProgress, cancellationToken).ConfigureAwait(false);
                CurrentWriteItem = "Finished writing Belvatia Dummy";
                CurrentTransformItem = "";
            }

            // Reports completion with current equal to maximum, then clears the status strings for
            // the next export.
            writeProgress?.Report(new ProgressInformation(LiteralsResx.MdbfdtFinished, null, 0, mdbfdtTableCnt, mdbfdtTableCnt));
            PreText = "";
            CurrentWriteItem = "";
            CurrentTransformItem = "";
            }
        }
    }
