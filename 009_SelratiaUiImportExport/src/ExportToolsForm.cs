/*
 * Collects recipes, chosen by folder or one by one in a selection dialog, into a grid, works out
 * each recipe's product and collection folders and its cans, then writes the recipes in the format
 * picked in comboBoxEditExportFormats. Adding rows fills a DataTable plus folderRecipesDictionary
 * and resultRowCache; SetProductsAndSubProductsAsync reads that table back and feeds every
 * configuration control. An export runs GetRecipesFromDataSourceAsync as producer into a bounded
 * BlockingCollection while ExportRecipes asks for file names and hands the queue to one exporter.
 * Each of the two token sources, for adding and for exporting, is replaced after a cancel.
 * hasBelvatiaPermission switches status filtering, can lookup and post-export marking.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Result = Selratia.Domain.DbEntities.JobAggregate.Result;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ImportExport;
using Selratia.Domain.ImportExport.Largo;
using Selratia.Domain.ImportExport.PrismaPro;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using log4net;
using C5.Windows.Utils;

#pragma warning disable CA1416


namespace Selratia.Ui.ImportExport;

public partial class ExportToolsForm : RootForm2
{
		/// <summary>
		/// One logger for every instance of the form. It receives warnings for empty selections,
		/// the cancellation exceptions at info level, and errors together with the
		/// selveraPaintExporter state written in the export finally block.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(typeof(ExportToolsForm));

    /// <summary>
    /// Drives progressBarControl during an export. It is built in the constructor on the UI thread,
    /// so Progress&lt;T&gt; posts each report to that thread's synchronization context and
    /// ProgressChanged may touch controls even when an exporter reports from a worker thread.
    /// </summary>
    private readonly IProgress<ProgressInformation> progress;
    /// <summary>
    /// One source covers the producer, the repository reads and the exporter of a single export
    /// run. A cancelled source stays cancelled for good, so OnOperationCanceledException replaces
    /// it. Code that still holds the old token keeps seeing it as cancelled.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource;

    /// <summary>
    /// Drives the recipe-selection progress bar. It is passed to SetProductsAndSubProductsAsync
    /// only from the remove-row handler. The add path reports through it directly and passes null
    /// to the helpers it calls.
    /// </summary>
    private readonly IProgress<ProgressInformation> progressAddRecipes;
    /// <summary>
    /// Cancelled by the cancel-add button and by the add-path error handling. It is replaced in
    /// OnAddRecipesOperationCanceledException, together with cancellationTokenAddRecipes, so a new
    /// add does not start out cancelled.
    /// </summary>
    private CancellationTokenSource cancellationTokenSourceAddRecipes;
    /// <summary>
    /// Held as the concrete Progress type. It is handed to every producer started for an export,
    /// including the extra producers that the multi-file branches start, and drives
    /// progressBarControlLoadRecipes.
    /// </summary>
    private readonly Progress<ProgressInformation> progressLoadRecipes;

    /// <summary>
    /// Guards the block that gives one shared can list to all configuration controls. Both
    /// SetCansByColorantSet and SetCansByFolderStructure take it, so the controls are updated as a
    /// group.
    /// </summary>
    private volatile object canListLockObject = new();

    /// <summary>
    /// A copy of cancellationTokenSourceAddRecipes.Token. It must be refreshed whenever the source
    /// is replaced, as OnAddRecipesOperationCanceledException does. If it were not, the add path
    /// would keep passing the old, already cancelled token.
    /// </summary>
    private CancellationToken cancellationTokenAddRecipes;

    /// <summary>
    /// Holds the output stream of the exporter that is running. Keeping it in a field lets the
    /// export finally block and OnOperationCanceledException close it when an exporter throws
    /// before its own Close call.
    /// </summary>
    private FileStream fileStream;
    private readonly IExportExceptionHandler exportExceptionHandler;

    /// <summary>
    /// All cans, read once in the constructor and sorted by TotalAmount in ascending order.
    /// SetCansByColorantSet filters this list and keeps that order. The form never reads it again
    /// from the repository.
    /// </summary>
    private readonly ICollection<CanData> cans;

    private readonly IStandardSelectionFormFactory recipeSelectionFormFactory;

    private readonly IResultRepository resultRepository;
    private readonly IFolderRepository folderRepository;

    private readonly IBelvitoShopExporter belvitoShopExporter;
    private readonly ISelveraPaintExporter selveraPaintExporter;
    private readonly IItaltintoExporter italtintoExporter;
    private readonly ILargoRecipeExporter largoRecipeExporter;
    private readonly ILargoCatalogExporter largoCatalogExporter;
    private readonly ILargoProductExporter largoProductExporter;
    private readonly IPrismaProRecipeWriter prismaProRecipeWriter;
    private readonly IHeroExporter heroExporter;

    /// <summary>
    /// Full Result objects keyed by Oid. LoadRecipesFromDatabaseAsync adds to it only when the
    /// producer runs in memory mode, which lets a later export, or the second output of a
    /// multi-file export, skip the database. ClearRecipes leaves it untouched.
    /// </summary>
    private readonly Dictionary<Guid, Result> recipeCache;
    /// <summary>
    /// Recipe folders keyed by Oid, so that many recipes in one folder cost a single
    /// folderRepository read in SetProductsAndSubProductsAsync.
    /// </summary>
    private readonly Dictionary<Guid, Folder> productLevel1Cache;
    /// <summary>
    /// Parent folders of the recipe folders, keyed by Oid. Their names become the product names.
    /// </summary>
    private readonly Dictionary<Guid, Folder> productLevel2Cache;
    /// <summary>
    /// ResultDS rows of recipes that were picked one by one. Grid rows hold only display strings,
    /// so GetRecipesFromDatasource rebuilds the full row from here by the Oid in column 0.
    /// </summary>
    private readonly Dictionary<Guid, ResultDS.ResultRow> resultRowCache;
    /// <summary>
    /// Maps each added folder row to the ResultDS of its recipes. Lookups by Folder_OID scan the
    /// entries, because the key is the row object and not the Guid.
    /// </summary>
    private readonly Dictionary<FolderDS.FolderRow, ResultDS> folderRecipesDictionary;

    /// <summary>
    /// Holds the producer and the consumer of the export that is running. It is cleared after a
    /// successful await and on cancel, so tasks from one run are not awaited again in the next.
    /// </summary>
    private readonly List<Task> tasklist;
    /// <summary>
    /// -1 means no recipes are loaded. GetRecipesFromDatasource sets it to the real count. The
    /// export button needs it above zero, and the exporters receive it as the total for their
    /// progress.
    /// </summary>
    private int completeRecipeAmount;
    /// <summary>
    /// Number of distinct collection names, or -1 when nothing is loaded. It is handed to the
    /// selveraPaintExporter and the catalog exporter as a total.
    /// </summary>
    private int completeCollectionAmount;
    /// <summary>
    /// Number of distinct product names, or -1 when nothing is loaded. It is handed to the
    /// selveraPaintExporter and the product exporter as a total.
    /// </summary>
    private int numberOfProducts;

    /// <summary>
    /// recipeOidSystemName maps a recipe to the name of its recipe folder's grandparent.
    /// systemFolderOidSystemName caches that name per grandparent Oid, so each grandparent is read
    /// only once.
    /// </summary>
    private readonly Dictionary<Guid, string> recipeOidSystemName = [];
    private readonly Dictionary<Guid, string> systemFolderOidSystemName = [];

    /// <summary>
    /// Maps a recipe Oid to (product name, collection name), that is the parent folder's name and
    /// the recipe's FolderName. The first entry for a recipe wins. The export branches pass it on
    /// as it is or with the user's overrides applied.
    /// </summary>
    private readonly Dictionary<Guid, Tuple<string, string>> recipeOidProductSubProductMapping;

    /// <summary>
    /// Advanced settings, changed only through the advanced settings dialog. filterSetPackageSize
    /// is the number of primary keys per database batch, recipeQueueSize is the bound of each
    /// BlockingCollection, and cacheLimitSize is the largest folder that the producer serves from
    /// recipeCache.
    /// </summary>
    private int filterSetPackageSize;
    private int recipeQueueSize;
    private int cacheLimitSize;
    private bool disableTempFiles;

    /// <summary>
    /// Read once in the constructor. It switches status filtering on add, can lookup by folder
    /// structure, the single colorant set rule, and the status update after a successful export.
    /// </summary>
    private readonly bool hasBelvatiaPermission;

    private readonly ICanDataRepository canDataRepository;
    private readonly IImportExportHelper importExportHelper;
    /// <summary>
    /// Oids that passed CheckIfRecipeIsExportableByStatusAsync. After an export that returns the
    /// success message, each one is set to exported and the list is emptied. The remove-row handler
    /// drops Oids that are no longer in the grid.
    /// </summary>
    private readonly List<Guid> exportedRecipeGuids;
    private readonly IColorantSetRepository colorantSetRepository;
    /// <summary>
    /// Distinct colorant sets of the loaded recipes, built by SetProductsAndSubProductsAsync.
    /// IsResultValid, AreSelectedCansValid and SetCansByColorantSet all look up against it.
    /// </summary>
    private readonly List<ColorantSet> colorantSets;
    /// <summary>
    /// Filled by the producer with recipes that fail IsResultValid. The export click lists their
    /// names once both tasks finish.
    /// </summary>
    private readonly List<Result> invalidRecipes;
    private bool advancedSettingsEnabled;

    /// <summary>
    /// Dependencies come in through the constructor, while the claims principal comes from
    /// ServiceLocator. The full can list is read from canDataRepository here, so opening the form
    /// already queries the store.
    /// </summary>
    public ExportToolsForm(IStandardSelectionFormFactory recipeSelectionFormFactory,
        ICanDataRepository canDataRepository,
        IResultRepository resultRepository,
        IFolderRepository folderRepository,
        IBelvitoShopExporter belvitoShopExporter,
        ISelveraPaintExporter selveraPaintExporter,
        IItaltintoExporter italtintoExporter,
        ILargoRecipeExporter largoRecipeExporter,
        ILargoCatalogExporter largoCatalogExporter,
        ILargoProductExporter largoProductExporter,
        IPrismaProRecipeWriter prismaProRecipeWriter,
        IHeroExporter heroExporter,
        IExportExceptionHandler exportExceptionHandler,
        IImportExportHelper importExportHelper,
        IColorantSetRepository colorantSetRepository)
    {
        // Must run first, because every following line reads or writes controls that the designer
        // creates.
        InitializeComponent();

        this.recipeSelectionFormFactory = recipeSelectionFormFactory;

        this.resultRepository = resultRepository;
        this.folderRepository = folderRepository;

        this.belvitoShopExporter = belvitoShopExporter;
        this.selveraPaintExporter = selveraPaintExporter;
        this.italtintoExporter = italtintoExporter;
        this.largoProductExporter = largoProductExporter;
        this.largoCatalogExporter = largoCatalogExporter;
        this.largoRecipeExporter = largoRecipeExporter;
        this.prismaProRecipeWriter = prismaProRecipeWriter;
        this.heroExporter = heroExporter;

        this.exportExceptionHandler = exportExceptionHandler;

        this.canDataRepository = canDataRepository;
        this.importExportHelper = importExportHelper;
        this.colorantSetRepository = colorantSetRepository;

        // Fills the format combo box before SelectedIndex is set further down. Index 0 is
        // therefore the first format the user is allowed to use.
        EnableAllowedExportTools();

        // Defaults: batches of 100 primary keys, a queue bound of 100 recipes, and memory mode for
        // folders of up to 20000 recipes.
        filterSetPackageSize = 100;
        recipeQueueSize = 100;
        cacheLimitSize = 20000;
        disableTempFiles = false;

        labelControlFSPSValue.Text = filterSetPackageSize.ToString();
        labelControlRQSValue.Text = recipeQueueSize.ToString();
        labelControlCLSValue.Text = cacheLimitSize.ToString();

        var imageLoader = ImageLoader.Instance;
        Icon = imageLoader.GetExportIcon();

        // advancedSettingsEnabled is still false here, so these lines hide the advanced controls.
        // The AdvancedSettingsEnabled setter shows them later.
        simpleButtonAdvancedSettings.Visible = AdvancedSettingsEnabled;
        labelControlFilterSetPackageSize.Visible = AdvancedSettingsEnabled;
        labelControlRecipeQueueSize.Visible = AdvancedSettingsEnabled;
        labelControlCacheLimitSize.Visible = AdvancedSettingsEnabled;
        labelControlFSPSValue.Visible = AdvancedSettingsEnabled;
        labelControlRQSValue.Visible = AdvancedSettingsEnabled;
        labelControlCLSValue.Visible = AdvancedSettingsEnabled;

        // Created on the UI thread so each callback runs there. That is why the progress handlers
        // may update controls without Invoke.
        progress = new Progress<ProgressInformation>(ProgressChanged);
        progressAddRecipes = new Progress<ProgressInformation>(ProgressAddRecipes);
        progressLoadRecipes = new Progress<ProgressInformation>(ProgressLoadRecipes);

        cancellationTokenSource = new CancellationTokenSource();
        cancellationTokenSourceAddRecipes = new CancellationTokenSource();
        cancellationTokenAddRecipes = cancellationTokenSourceAddRecipes.Token;

        recipeCache = [];
        resultRowCache = [];
        productLevel1Cache = [];
        productLevel2Cache = [];
        folderRecipesDictionary = [];

        tasklist = [];

        // -1 marks "nothing loaded". The export button tests completeRecipeAmount <= 0, so it
        // refuses to run until recipes are collected.
        completeRecipeAmount = -1;
        completeCollectionAmount = -1;
        numberOfProducts = -1;

        recipeOidProductSubProductMapping = [];

        // Raises SelectedIndexChanged, which shows the configuration control of the first allowed
        // format and sets the group caption.
        comboBoxEditExportFormats.SelectedIndex = 0;
        // Default minimum dosage. ExportRecipes parses this text with double.Parse on every
        // export.
        textEditMinDosageAmount.Text = 2.ToString();

        // Sorting by TotalAmount in ascending order gives every can list derived from this field
        // the same smallest-first order.
        cans = canDataRepository.GetAll(cancellationTokenSource.Token)
            .OrderBy(c => c.TotalAmount).ToList();

        hasBelvatiaPermission = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal
            .HasColibriPermission(Permission.BelvatiaSelveraExportPermission);
        // The Selvera configuration control receives the flag early. SetCansByFolderStructure sets
        // it again before assigning cans.
        selveraConfigurationControl.HasBelvatiaPermission = hasBelvatiaPermission;

        exportedRecipeGuids = [];

        colorantSets = [];

        invalidRecipes = [];

        // Checked by default. The EnableProductCodeUpdate property reads it when each exporter
        // starts, so toggling it between exports takes effect.
        checkEditEnableProductCodeUpdate.Checked = true;
    }

    /// <summary>
    /// Hidden from designer serialization, so the form designer never stores a value for it.
    /// Setting it shows or hides the advanced settings button and all six size labels at once.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool AdvancedSettingsEnabled
    {
        get => advancedSettingsEnabled;
        set
        {
            advancedSettingsEnabled = value;
            simpleButtonAdvancedSettings.Visible = advancedSettingsEnabled;
            labelControlFilterSetPackageSize.Visible = advancedSettingsEnabled;
            labelControlRecipeQueueSize.Visible = advancedSettingsEnabled;
            labelControlCacheLimitSize.Visible = advancedSettingsEnabled;
            labelControlFSPSValue.Visible = advancedSettingsEnabled;
            labelControlRQSValue.Visible = advancedSettingsEnabled;
            labelControlCLSValue.Visible = advancedSettingsEnabled;
        }
    }

    /// <summary>
    /// Read when each Start... method calls its exporter, not once per form, so each export sees
    /// the current check state.
    /// </summary>
    private bool EnableProductCodeUpdate => checkEditEnableProductCodeUpdate.Checked;

    /// <summary>
    /// Runs on the UI thread through Progress&lt;T&gt;. The lock also covers
    /// ResetLoadRecipesProgressBar, which calls this method directly rather than through the
    /// Progress object.
    /// </summary>
    private void ProgressLoadRecipes(ProgressInformation progressInformation)
    {
        lock (lockLoadRecipesObject)
        {
            UpdateLoadRecipesProgressBar(progressInformation);
        }
    }

    /// <summary>
    /// Shows Status and sets the bar to a percentage with integer division. For example, 30 of 120
    /// gives 30*100/120 = 25. A maximum of 0 with progress above zero shows 100, and any progress
    /// of 0 or less shows 0.
    /// </summary>
    private void UpdateLoadRecipesProgressBar(ProgressInformation progressInformation)
    {
        labelControlProgressStatusLoadRecipes.Text = progressInformation.Status;
        if (progressInformation.CurrentProgress > 0)
        {
            progressBarControlLoadRecipes.EditValue = progressInformation.ProgressMaximum == 0
                ? 100
                : progressInformation.CurrentProgress * 100 / progressInformation.ProgressMaximum;
        }
        else
        {
            progressBarControlLoadRecipes.EditValue = 0;
        }

        // Update forces an immediate repaint, so the label and bar change even while the UI thread
        // stays busy with long synchronous work.
        labelControlProgressStatusLoadRecipes.Update();
        progressBarControlLoadRecipes.Update();
    }

    /// <summary>
    /// The lock also covers ResetAddRecipesProgressBar, which calls this method directly.
    /// </summary>
    private void ProgressAddRecipes(ProgressInformation progressInformation)
    {
        lock (lockAddRecipesObject)
        {
            UpdateAddRecipesProgressBar(progressInformation);
        }
    }

    private void UpdateAddRecipesProgressBar(ProgressInformation progressInformation)
    {
        // Returns early on a null report, and also when the label no longer exists.
        if (labelControlProgressStatusAddRecipe == null || progressInformation == null)
        {
            return;
        }

        // Shows LogEntry, whereas the other two progress handlers show Status.
        labelControlProgressStatusAddRecipe.Text = progressInformation.LogEntry;
        if (progressInformation.CurrentProgress > 0)
        {
            // Same percentage rule as the other bars. For example, 51 of 55 gives 92, a maximum of
            // 0 gives 100, and a current value of 0 gives 0.
            progressBarControlRecipeSelection.EditValue = progressInformation.ProgressMaximum == 0
                ? 100
                : progressInformation.CurrentProgress * 100 / progressInformation.ProgressMaximum;
        }
        else
        {
            progressBarControlRecipeSelection.EditValue = 0;
        }

        labelControlProgressStatusAddRecipe.Update();
        progressBarControlRecipeSelection.Update();
    }

    /// <summary>
    /// The export bar's handler. ResetProgressBar calls it directly with all zeros to clear the
    /// bar.
    /// </summary>
    private void ProgressChanged(ProgressInformation progressInformation)
    {
        lock (lockExportObject)
        {
            UpdateProgressBar(progressInformation);
        }
    }

    /// <summary>
    /// Same percentage rule as the other bars: current * 100 / maximum, 100 when the maximum is 0,
    /// and 0 when the current value is not positive.
    /// </summary>
    private void UpdateProgressBar(ProgressInformation progressInformation)
    {
        labelControlProgressStatus.Text = progressInformation.Status;
        if (progressInformation.CurrentProgress > 0)
        {
            progressBarControl.EditValue = progressInformation.ProgressMaximum == 0
                ? 100
                : progressInformation.CurrentProgress * 100 / progressInformation.ProgressMaximum;
        }
        else
        {
            progressBarControl.EditValue = 0;
        }

        progressBarControl.Update();
        labelControlProgressStatus.Update();
    }

    /// <summary>
    /// Adds one combo item per export permission the user holds, in a fixed order. ExportRecipes
    /// checks the same permission again before it runs a format, so the list and the export
    /// branches must stay in step.
    /// </summary>
    private void EnableAllowedExportTools()
    {
        ClaimsPrincipal claimsPrincipal = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>()
            .ClaimsPrincipal;
        if (claimsPrincipal.HasColibriPermission(Permission.BelvitoShopExportAllowed))
        {
            comboBoxEditExportFormats.Properties.Items.Add(TextRes.BelvitoShop);
        }

        if (claimsPrincipal.HasColibriPermission(Permission.SelveRaExportAllowed))
        {
            comboBoxEditExportFormats.Properties.Items.Add(TextRes.Selvera);
        }

        if (claimsPrincipal.HasColibriPermission(Permission.HeroExportAllowed))
        {
            comboBoxEditExportFormats.Properties.Items.Add(TextRes.Hero);
        }

        if (claimsPrincipal.HasColibriPermission(Permission.ItaltintoExportAllowed))
        {
            comboBoxEditExportFormats.Properties.Items.Add(TextRes.Italtinto);
        }

        if (claimsPrincipal.HasColibriPermission(Permission.LargoExportAllowed))
        {
            comboBoxEditExportFormats.Properties.Items.Add(TextRes.Largo);
        }

        if (claimsPrincipal.HasColibriPermission(Permission.PrismaProExportAllowed))
        {
            comboBoxEditExportFormats.Properties.Items.Add(TextRes.PrismaPro);
        }

        if (claimsPrincipal.HasColibriPermission(Permission.AlralioExportAllowed))
        {
            comboBoxEditExportFormats.Properties.Items.Add(TextRes.Alralio);
        }
    }

    /// <summary>
    /// async void event handler. LoadAndCheckRecipesAsync handles its own exceptions, and the
    /// buttons are enabled again after the await whatever the outcome.
    /// </summary>
    private async void SimpleButtonAddRecipesClick(object sender, EventArgs e)
    {
        var recipeSelectionForm = recipeSelectionFormFactory.Create();
        recipeSelectionForm.SetFormTitle(TextRes.SelectRecipes);
        recipeSelectionForm.BrowseOnly(FolderType.Result);
        recipeSelectionForm.ReturnPredictedSample = true;
        recipeSelectionForm.ShowDialog();

        // Closing the dialog without a folder or samples leaves the form unchanged.
        if (recipeSelectionForm.FolderRow == null && recipeSelectionForm.Samples == null)
        {
            return;
        }

        // Disables adding and exporting and shows the add progress while recipes load, so the grid
        // and caches are not read halfway through filling.
        EnableOrDisableAddRecipesExportButton(false);
        EnableOrDisableButtonsOnRecipeLoad(false);

        await LoadAndCheckRecipesAsync(recipeSelectionForm);

        // Sets the add bar to 100 with a final status. It runs even after a cancel, just before
        // the bar is hidden again.
        progressAddRecipes?.Report(new ProgressInformation(TextRes.FinishedLoadingRecipes, null, 0, 100, 100));

        EnableOrDisableAddRecipesExportButton(true);
        EnableOrDisableButtonsOnRecipeLoad(true);
    }

    /// <summary>
    /// Handles both kinds of selection. A folder adds one grid row standing for all its recipes,
    /// while single recipes add one row each. Both then start SetProductsAndSubProductsAsync. With
    /// hasBelvatiaPermission, only recipes that pass the export status check are kept. An empty
    /// outcome cancels the add, clears the list and warns.
    /// </summary>
    private async Task LoadAndCheckRecipesAsync(IStandardSelectionForm recipeSelectionForm)
    {
        // Yields once before the scan starts. The code after this await continues on the captured
        // synchronization context.
        await Task.Delay(1, cancellationTokenSource.Token).ConfigureAwait(true);

        // Kept outside the branches and awaited inside the try below. Exceptions thrown by
        // SetProductsAndSubProductsAsync, including its message-coded OperationCanceledException,
        // therefore reach the catch blocks here.
        Task? task = null;

        int totalScans;
        int current;
        if (recipeSelectionForm.FolderRow != null)
        {
            progressAddRecipes?.Report(new ProgressInformation(TextRes.LoadingFolderStructureFromDb, null, 0, 0,
                100));
            var folderRow = recipeSelectionForm.FolderRow;
            // Only result folders are handled. Any other folder type falls through with task still
            // null, and nothing is added.
            if (folderRow.FolderType == (int)FolderType.Result)
            {
                var resultDs = Results.GetResultsByFoldersAndSubfolders(folderRow.Folder_OID);
                if (resultDs != null && resultDs.Result.Count > 0)
                {
                    // Progress plan: a tenth of the recipes, at least 2, for the grid and product
                    // steps. For example, 50 recipes give max(5, 2) = 5. With the permission, the
                    // 50 status checks are added for a total of 55.
                    totalScans = Math.Max((int)(resultDs.Result.Count * 0.1), 2);
                    current = 0;
                    if (hasBelvatiaPermission)
                    {
                        var recipeCount = resultDs.Result.Count;

                        totalScans += recipeCount;
                        var belvatiaCurrent = 1;

                        var tempResultBo = new ResultBO();
                        foreach (var resultRow in resultDs.Result)
                        {
                            progressAddRecipes?.Report(new ProgressInformation(
                                $"{TextRes.ScanningForExportableRecipes}: {belvatiaCurrent}/{recipeCount}",
                                null, 0, belvatiaCurrent, totalScans));

                            // Each check is awaited in turn, one recipe at a time, with the export
                            // token rather than the add token.
                            if (await importExportHelper.CheckIfRecipeIsExportableByStatusAsync(resultRow.Result_OID,
                                    cancellationTokenSource.Token))
                            {
                                tempResultBo.AddResultSequence(resultRow);

                                // Guards against duplicate Oids when the same recipe is added
                                // again through another selection.
                                if (!exportedRecipeGuids.Contains(resultRow.Result_OID))
                                {
                                    exportedRecipeGuids.Add(resultRow.Result_OID);
                                }
                            }

                            belvatiaCurrent++;
                        }

                        // From here on, only the recipes that passed the status check stand for
                        // the folder.
                        resultDs = tempResultBo;

                        if (resultDs.Result == null || resultDs.Result.Count == 0)
                        {
                            var message = TextRes.NoExportableRecipeFound;
                            Log.Warn(message);
                            CancelAddRecipes();
                            OnAddRecipesOperationCanceledException();
                            MessageBoxHelper.Instance.Warning(message);
                            return;
                        }

                        // The loop ends one past the recipe count. With 50 recipes, current
                        // becomes 51 of 55.
                        current = belvatiaCurrent;
                    }

                    // A folder already in the list is skipped, so adding it twice adds no second
                    // row and no second product scan.
                    if (!folderRecipesDictionary.ContainsKey(folderRow))
                    {
                        // Splits the remaining progress between the grid step and the product
                        // step. For example, (55 - 51) / 2 = 2, so the reports read 51 and then 53
                        // of 55. Without the permission, (5 - 0) / 2 = 2 gives 0 and then 2 of 5.
                        var belvatiaCurrent = (totalScans - current) / 2;

                        folderRecipesDictionary.Add(folderRow, resultDs);
                        var folderRowResultDsDictionary =
                            new Dictionary<FolderDS.FolderRow, ResultDS> { { folderRow, resultDs } };

                        progressAddRecipes?.Report(new ProgressInformation(TextRes.ScanningForProductsAndSubproducts1,
                            null, 0, current, totalScans));

                        // Only the new folder is passed. SetGridDataSourceAsync appends it to the
                        // existing table, so earlier rows stay.
                        await SetGridDataSourceAsync(folderRowResultDsDictionary, null, cancellationTokenAddRecipes)
                            .ConfigureAwait(true);

                        current += belvatiaCurrent;
                        progressAddRecipes?.Report(new ProgressInformation(TextRes.ScanningForProductsAndSubproducts2,
                            null, 0, current, totalScans));
                        // Started but not awaited here. The await in the try below catches its
                        // failures.
                        task = SetProductsAndSubProductsAsync(null, cancellationTokenAddRecipes);
                    }
                }
            }
        }
        else if (recipeSelectionForm.Samples != null && recipeSelectionForm.SelectedFolderIsResultType)
        {
            // One row per picked recipe. Unlike folders, the same recipe picked twice gets a
            // second grid row.
            var resultDs = new ResultDS();
            current = recipeSelectionForm.ResultOIDs.Count;
            // Plans roughly 1 percent beyond the scans. For example, 99 recipes give (99 / 99.0) *
            // 100 + 2 = 102 steps. Each scan reports its index, and the two later steps take (102
            // - 99) / 2 = 1 each.
            totalScans = (int)((current / 99d) * 100 + 2);
            var belvatiaCurrent = 0;

            foreach (var resultOid in recipeSelectionForm.ResultOIDs)
            {
                belvatiaCurrent++;
                progressAddRecipes?.Report(new ProgressInformation($"Scanning for exportable recipes: {belvatiaCurrent}/{current}", null,
                    0, belvatiaCurrent, totalScans));

                // Without the permission every picked recipe is merged. With it, only those that
                // pass the status check are merged.
                if (hasBelvatiaPermission)
                {
                    if (await importExportHelper.CheckIfRecipeIsExportableByStatusAsync(resultOid,
                            cancellationTokenSource.Token))
                    {
                        resultDs.Merge(Results.GetResult(resultOid, 1));

                        if (!exportedRecipeGuids.Contains(resultOid))
                        {
                            exportedRecipeGuids.Add(resultOid);
                        }
                    }
                }
                else
                {
                    resultDs.Merge(Results.GetResult(resultOid, 1));
                }
            }

            if (resultDs.Result.Count > 0)
            {
                var recipeCount = (totalScans - belvatiaCurrent) / 2;
                progressAddRecipes?.Report(new ProgressInformation(TextRes.ScanningForProductsAndSubproducts1,
                    null, 0, belvatiaCurrent, totalScans));

                await SetGridDataSourceAsync(resultDs, null, cancellationTokenAddRecipes).ConfigureAwait(true);

                foreach (var resultRow in resultDs.Result)
                {
                    // The indexer overwrites, so a recipe picked again keeps a single cache entry
                    // while the grid shows it twice.
                    resultRowCache[resultRow.Result_OID] = resultRow;
                }

                belvatiaCurrent += recipeCount;
                progressAddRecipes?.Report(new ProgressInformation(TextRes.ScanningForProductsAndSubproducts2, null, 0,
                    belvatiaCurrent,
                    totalScans));
                task = SetProductsAndSubProductsAsync(null, cancellationTokenAddRecipes);
            }
            else
            {
                // Reached when nothing was picked or no pick passed the status check. The add is
                // cancelled, the whole list is cleared, and the user is warned.
                var message = TextRes.NoExportableRecipeSelected;
                Log.Warn(message);
                CancelAddRecipes();
                OnAddRecipesOperationCanceledException();
                MessageBoxHelper.Instance.Warning(message);
                return;
            }
        }

        try
        {
            if (task != null)
            {
                await task;
            }
        }
        catch (OperationCanceledException e)
        {
            // SetProductsAndSubProductsAsync reports three rule breaks as
            // OperationCanceledException with a TextRes message. Those messages are shown as
            // errors, while a plain cancellation is only logged.
            Log.Info(e);
            if (e.Message.Equals(TextRes.WrongFolderStructureException))
            {
                cancellationTokenSourceAddRecipes.Cancel();
                MessageBoxHelper.Instance.Error(e.Message);
            }
            else if (e.Message.Equals(TextRes.RecipesSameColorantSetException))
            {
                cancellationTokenSourceAddRecipes.Cancel();
                MessageBoxHelper.Instance.Error(e.Message);
            }
            else if (e.Message.Equals(TextRes.NoCansFoundException))
            {
                cancellationTokenSourceAddRecipes.Cancel();
                MessageBoxHelper.Instance.Error(e.Message);
            }

            // Every cancellation, coded or plain, resets the add state and clears the whole recipe
            // list through ClearRecipes.
            OnAddRecipesOperationCanceledException();
        }
        catch (AggregateException exceptions)
        {
            // Only inner cancellations trigger the reset. Other inner exceptions in the aggregate
            // are left as they are.
            foreach (var ex in exceptions.InnerExceptions)
            {
                if (ex.GetType() == typeof(OperationCanceledException) ||
                    ex.GetType() == typeof(OperationCanceledException))
                {
                    Log.Info(exceptions);
                    OnAddRecipesOperationCanceledException();
                }
            }
        }
        catch (Exception e)
        {
            // Any other failure cancels the add, clears the list and shows the exception message.
            Log.Error(e);
            CancelAddRecipes();
            OnAddRecipesOperationCanceledException();
            MessageBoxHelper.Instance.Error(e.Message);
        }
    }

    /// <summary>
    /// Used around loading. Export and clear are blocked while the grid is still filling.
    /// </summary>
    private void EnableOrDisableButtonsOnRecipeLoad(bool enable)
    {
        simpleButtonExportRecipes.Enabled = enable;
        simpleButtonClearList.Enabled = enable;
    }

    /// <summary>
    /// Used around exporting. Adding and clearing are blocked, because the producer reads the
    /// grid's DataTable while the export runs.
    /// </summary>
    private void EnableOrDisableButtonsOnExport(bool enable)
    {
        simpleButtonAddRecipes.Enabled = enable;
        simpleButtonClearList.Enabled = enable;
    }

    /// <summary>
    /// Rebuilds the product and collection picture from every recipe now in the grid, not only the
    /// recipes just added. Each recipe's folder is the collection, the folder's parent is the
    /// product, and the grandparent's name is the system name. It then fills all configuration
    /// controls and their cans. A broken folder structure, more than one colorant set without the
    /// permission, or no cans are thrown as OperationCanceledException with a TextRes message.
    /// </summary>
    private async Task SetProductsAndSubProductsAsync(IProgress<ProgressInformation>? progressInf = null,
        CancellationToken cancellationToken = default)
    {
        // Also sets labelControlRecipeCount and completeRecipeAmount as a side effect.
        var resultDs = GetRecipesFromDatasource(progressInf, cancellationToken);

        var productList1Level = new List<string>();
        var productList2Level = new List<string>();
        var recipeFoldersProductName = new List<Folder>();
        var recipeFoldersCollections = new List<Guid>();

        var count = 0;
        var maximum = resultDs.Result.Count;
        // With the permission, the bar starts at half. For example, 40 recipes report 40 of 80 and
        // end at 80 of 80, following the status scan that came before.
        if (hasBelvatiaPermission)
        {
            count = resultDs.Result.Count;
            maximum = 2 * count;
        }

        progressInf?.Report(new ProgressInformation($"{TextRes.IdentifyProductsAndSubproductsForRecipe}:",
            null, 0, count, maximum));

        foreach (var resultRow in resultDs.Result)
        {
            // Each colorant set is read from the repository once, then found in colorantSets for
            // later recipes.
            var colorantSet =
                colorantSets.FirstOrDefault(cs => cs.Oid == resultRow.ColorantSet);

            if (colorantSet == null)
            {
                colorantSet = await colorantSetRepository
                    .GetSingleForCanAsync(resultRow.ColorantSet, cancellationTokenSource.Token).ConfigureAwait(true);
                colorantSets.Add(colorantSet);
            }

            if (!string.IsNullOrEmpty(resultRow.FolderName) && !productList1Level.Contains(resultRow.FolderName))
            {
                productList1Level.Add(resultRow.FolderName);
            }

            // Folders are read once each and cached by Oid. A recipe whose Folder_OID is null
            // leaves folder null and fails the check below.
            var folder = productLevel1Cache.TryGetValue(resultRow.Folder_OID, out var productLevel1) ? productLevel1 : null;

            if (folder == null && !resultRow.IsFolder_OIDNull())
            {
                folder = await folderRepository.GetSingleAsync(resultRow.Folder_OID,
                    cancellationTokenSource.Token).ConfigureAwait(true);
                if (folder != null)
                {
                    productLevel1Cache.Add(folder.Oid, folder);
                }
            }

            // A recipe with no folder, or a folder without a parent, has no product level. The
            // whole scan stops with the wrong-structure message.
            if (folder is not { ParentFolderOid: not null })
            {
                throw new OperationCanceledException(TextRes.WrongFolderStructureException, cancellationToken);
            }

            var parentFolderOid = folder.ParentFolderOid.Value;
            var parentFolder = productLevel2Cache.TryGetValue(parentFolderOid, out var productLevel2)
                ? productLevel2
                : null;
            if (parentFolder == null)
            {
                parentFolder = await folderRepository.GetSingleAsync(parentFolderOid,
                    cancellationTokenSource.Token).ConfigureAwait(true);
                productLevel2Cache.Add(parentFolder.Oid, parentFolder);
            }

            if (parentFolder == null || string.IsNullOrEmpty(parentFolder.Name))
            {
                throw new OperationCanceledException(TextRes.WrongFolderStructureException, cancellationToken);
            }

            // The grandparent is read only on the first recipe under it. Later recipes take the
            // name from systemFolderOidSystemName through TryAdd, so a recipe seen twice causes no
            // error.
            if (parentFolder.ParentFolderOid != null)
            {
                if (!systemFolderOidSystemName.ContainsKey(parentFolder.ParentFolderOid.Value))
                {
                    var value = await folderRepository.GetSingleAsync(parentFolder.ParentFolderOid.Value,
                        cancellationTokenSource.Token).ConfigureAwait(true);

                    if (value != null)
                    {
                        systemFolderOidSystemName.Add(value.Oid, value.Name);
                        recipeOidSystemName.Add(resultRow.Result_OID, value.Name);
                    }
                }
                else
                {
                    recipeOidSystemName.TryAdd(resultRow.Result_OID,
                        systemFolderOidSystemName[parentFolder.ParentFolderOid.Value]);
                }

            }

            // Collects distinct product folders for SetCansByFolderStructure.
            // recipeFoldersCollections is filled as well but is not read further in this method.
            if (hasBelvatiaPermission)
            {
                if (!recipeFoldersProductName.Contains(parentFolder))
                {
                    recipeFoldersProductName.Add(parentFolder);
                }

                if (!recipeFoldersCollections.Contains(folder.Oid))
                {
                    recipeFoldersCollections.Add(folder.Oid);
                }
            }

            var productName = parentFolder.Name;
            if (!productList2Level.Contains(productName))
            {
                productList2Level.Add(productName);
            }

            // The first mapping for a recipe stays, even when the scan runs again after a row is
            // removed.
            if (!recipeOidProductSubProductMapping.ContainsKey(resultRow.Result_OID))
            {
                recipeOidProductSubProductMapping.Add(resultRow.Result_OID,
                    new Tuple<string, string>(productName, resultRow.FolderName));
            }

            count++;
            progressInf?.Report(new ProgressInformation(
                $"{TextRes.IdentifyProductsAndSubproductsForRecipe}: {resultRow.Name}", null,
                0, count, maximum));
            // Checked once per recipe, so a cancel stops the scan at the next recipe and not in
            // the middle of one.
            cancellationToken.ThrowIfCancellationRequested();
        }

        // Without the permission, every loaded recipe must share exactly one colorant set. Because
        // colorantSets is emptied only by ClearRecipes, the test covers every recipe loaded since
        // the last clear.
        if (!hasBelvatiaPermission && colorantSets.Count != 1)
        {
            throw new OperationCanceledException(TextRes.RecipesSameColorantSetException, cancellationToken);
        }

        // Every control receives the same two list instances. Level-2 names are products, and
        // recipe FolderNames are collections or subproducts.
        prismaProConfigurationControl.ProductList = productList2Level;
        prismaProConfigurationControl.CollectionList = productList1Level;

        belvitoShopConfigurationControl.ProductList = productList2Level;
        belvitoShopConfigurationControl.SubProductList = productList1Level;

        largoConfigurationControl.ProductList = productList2Level;
        largoConfigurationControl.CollectionList = productList1Level;

        heroConfigurationControl.ProductList = productList2Level;
        heroConfigurationControl.CollectionList = productList1Level;

        selveraConfigurationControl.ProductList = productList2Level;
        selveraConfigurationControl.CollectionList = productList1Level;

        // The product count label is later parsed as productCount in the export click, for the
        // one-product rule in the TextRes.Italtinto branch.
        labelControlProductCount.Text = productList2Level.Count.ToString();
        numberOfProducts = productList2Level.Count;
        labelControlCollectionCount.Text = productList1Level.Count.ToString();
        completeCollectionAmount = productList1Level.Count;


        // With the permission, cans come from a can folder matching each product folder's path.
        // Otherwise they are the cans of the recipes' colorant sets.
        if (hasBelvatiaPermission)
        {
            if (!await SetCansByFolderStructure(recipeFoldersProductName))
            {
                throw new OperationCanceledException(TextRes.NoCansFoundException, cancellationToken);
            }
        }
        else
        {
            SetCansByColorantSet();
        }

        progressInf?.Report(new ProgressInformation(TextRes.SetProductsAndSubproductsDone,
            null, 0, maximum, maximum));
    }

    private void SimpleButtonClearListClick(object sender, EventArgs e)
    {
        ClearRecipes();
    }

    /// <summary>
    /// Empties the grid and every per-list state. recipeCache, resultRowCache, the folder caches
    /// and the product mapping are kept. Calling SetCansByColorantSet with colorantSets now empty
    /// gives every control an empty can list.
    /// </summary>
    private void ClearRecipes()
    {
        folderRecipesDictionary.Clear();
        gridControlRecipes.DataSource = null;
        completeRecipeAmount = -1;
        completeCollectionAmount = -1;
        numberOfProducts = -1;

        colorantSets.Clear();
        invalidRecipes.Clear();
        exportedRecipeGuids.Clear();

        // Collection expressions build new empty lists, so the controls no longer share the lists
        // from the last scan.
        prismaProConfigurationControl.ProductList = [];
        prismaProConfigurationControl.CollectionList = [];

        belvitoShopConfigurationControl.ProductList = [];
        belvitoShopConfigurationControl.SubProductList = [];

        largoConfigurationControl.ProductList = [];
        largoConfigurationControl.CollectionList = [];

        heroConfigurationControl.ProductList = [];
        heroConfigurationControl.CollectionList = [];

        selveraConfigurationControl.ProductList = [];
        selveraConfigurationControl.CollectionList = [];

        labelControlRecipeCount.Text = @"0";
        labelControlProductCount.Text = @"0";
        labelControlCollectionCount.Text = @"0";

        SetCansByColorantSet();
    }

    /// <summary>
    /// Folder rows carry the TextRes.Folder marker in the ColorPreview column. Only recipe rows get
    /// a drawn colour preview.
    /// </summary>
    private void GridViewRecipesCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        if (e.Column == colColorPreview && !e.CellValue.Equals(TextRes.Folder))
        {
            DevExpressHelperWin.DrawColorPreview(e);
        }
    }

    /// <summary>
    /// Overload for folder selections. It forwards with no recipe dataset.
    /// </summary>
    private Task SetGridDataSourceAsync(Dictionary<FolderDS.FolderRow, ResultDS>? folderRowResultDsDictionary,
        IProgress<ProgressInformation>? progressInf = null, CancellationToken cancellationToken = default)
    {
        return SetGridDataSourceAsync(folderRowResultDsDictionary, null, progressInf, cancellationToken);
    }

    /// <summary>
    /// Overload for single recipes. It forwards with no folder dictionary.
    /// </summary>
    private Task SetGridDataSourceAsync(ResultDS? recipeDs, IProgress<ProgressInformation>? progressInf = null,
        CancellationToken cancellationToken = default)
    {
        return SetGridDataSourceAsync(null, recipeDs, progressInf, cancellationToken);
    }

    /// <summary>
    /// Appends rows to the grid's DataTable, creating the table on first use. Column positions 0 to
    /// 9 must match both the designer's FieldNames and the index reads in GetRecipesFromDatasource,
    /// GetRecipesFromDataSourceAsync and the remove handler.
    /// </summary>
    private async Task SetGridDataSourceAsync(Dictionary<FolderDS.FolderRow, ResultDS>? folderRowResultDsDictionary,
        ResultDS? recipeDs, IProgress<ProgressInformation>? progressInf = null,
        CancellationToken cancellationToken = default)
    {
        // Either input may be null or empty. When both are empty, the method only reassigns the
        // current table.
        var hasFolders = folderRowResultDsDictionary is { Count: > 0 };
        var hasRecipes = recipeDs is { Result: { Count: > 0 } };

        var count = 0;
        var maximum = 0;

        if (hasFolders)
        {
            maximum += folderRowResultDsDictionary.Count;
        }

        if (hasRecipes)
        {
            maximum += recipeDs?.Result.Count ?? 0;
        }

        DataTable dataTable;
        if (gridControlRecipes.DataSource != null)
        {
            // An existing DataSource is reused, so rows from earlier selections stay and the new
            // rows are appended after them.
            dataTable = (DataTable)gridControlRecipes.DataSource;
        }
        else
        {
            dataTable = new DataTable("Recipes");
            dataTable.Columns.Add(new DataColumn("Oid"));
            dataTable.Columns.Add(new DataColumn("ColorPreview"));
            dataTable.Columns.Add(new DataColumn("Name"));
            dataTable.Columns.Add(new DataColumn("ParentFolder"));
            dataTable.Columns.Add(new DataColumn("L"));
            dataTable.Columns.Add(new DataColumn("a"));
            dataTable.Columns.Add(new DataColumn("b"));
            dataTable.Columns.Add(new DataColumn("C"));
            dataTable.Columns.Add(new DataColumn("h"));
            dataTable.Columns.Add(new DataColumn("#"));
        }

        if (hasFolders)
        {
            foreach (var keyValuePair in folderRowResultDsDictionary!)
            {
                // A top-level folder filters with Guid.Empty. The ParentFolder column shows the
                // name of the first folder the filter returns, or an empty string when none is
                // found.
                var filterSet = new FolderFilterSet(
                    keyValuePair.Key.IsTopLevelFolder() ? Guid.Empty : keyValuePair.Key.Parent_Folder_OID)
                {
                    ForNavigation = true
                };
                var parentFolder =
                    (await folderRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(true))
                    .FirstOrDefault()?.Name ?? "";

                // Folder rows leave the colour and coordinate columns empty. Their "#" column
                // holds the folder's recipe count, for example 120 for a folder with 120 recipes.
                var row = dataTable.NewRow();
                row[0] = keyValuePair.Key.Folder_OID;
                row[1] = TextRes.Folder;
                row[2] = keyValuePair.Key.Name;
                row[3] = parentFolder;
                row[4] = string.Empty;
                row[5] = string.Empty;
                row[6] = string.Empty;
                row[7] = string.Empty;
                row[8] = string.Empty;
                row[9] = keyValuePair.Value.Result.Count;

                dataTable.Rows.Add(row);

                count++;
                progressInf?.Report(new ProgressInformation($"{TextRes.AddFolderToGrid}: {row[2]}",
                    null, 0, count, maximum));
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        if (hasRecipes)
        {
            foreach (var resultRow in recipeDs!.Result)
            {
                // Any L, a, b, C or h value missing on the result row is taken from a SampleImpl
                // built from the predicted sample Oid.
                var sample = new SampleImpl(resultRow.Predicted_Sample_OID);
                var row = dataTable.NewRow();
                row[0] = resultRow.Result_OID;
                row[1] = resultRow.ColorPreview;
                row[2] = resultRow.Name;
                row[3] = resultRow.IsFolderNameNull() ? "" : resultRow.FolderName;
                // The "##0.0" format keeps one decimal. For example, 52.347 shows as "52.3" and
                // 0.04 as "0.0".
                row[4] = resultRow.IsLNull() ? sample.L.ToString("##0.0") : resultRow.L.ToString("##0.0");
                row[5] = resultRow.IsaNull() ? sample.a.ToString("##0.0") : resultRow.a.ToString("##0.0");
                row[6] = resultRow.IsbNull() ? sample.b.ToString("##0.0") : resultRow.b.ToString("##0.0");
                row[7] = resultRow.IsCNull() ? sample.C.ToString("##0.0") : resultRow.C.ToString("##0.0");
                row[8] = resultRow.IshNull() ? sample.h.ToString("##0.0") : resultRow.h.ToString("##0.0");
                // A single recipe counts as 1 in the "#" column.
                row[9] = 1;

                dataTable.Rows.Add(row);

                count++;
                progressInf?.Report(new ProgressInformation($"{TextRes.AddRecipeToGrid}: {row[2]}",
                    null, 0, count, maximum));
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        // Rebinding after all rows are added lets the grid pick up a newly created table. For a
        // reused table it assigns the same instance again.
        gridControlRecipes.DataSource = dataTable;
    }

    /// <summary>
    /// async void handler that runs a full export. It starts a producer task and a consumer task,
    /// awaits both through exportExceptionHandler, and maps each failure type to a message. The
    /// finally block always closes the stream and enables the controls again.
    /// </summary>
    private async void SimpleButtonExportRecipesClick(object sender, EventArgs e)
    {
        // The value is -1 until GetRecipesFromDatasource has run, and 0 when the grid is empty.
        // Either way the export stops with a warning.
        if (completeRecipeAmount <= 0)
        {
            MessageBoxHelper.Instance.Warning(TextRes.NoRecipesSelected);
            return;
        }

        // Clears the static last-error state, so the details shown or logged for this run come
        // only from this run.
        GeneralExportException.Reset();

        EnableOrDisableExportButton(false);
        EnableOrDisableButtonsOnExport(false);

        invalidRecipes.Clear();

        // The label holds the product count from the last scan. If parsing fails, productCount
        // stays 0.
        int.TryParse(labelControlProductCount.Text, out var productCount);

        // The bounded capacity, recipeQueueSize, limits how many full recipes sit between the
        // producer and the exporter at once.
        BlockingCollection<Result> queue = new(recipeQueueSize);
        // The producer is added first, so it starts first. It fills the queue from recipeCache or
        // the repository and then calls CompleteAdding.
        tasklist.Add(GetRecipesFromDataSourceAsync(queue, progressLoadRecipes, cancellationTokenSource.Token));
        tasklist.Add(ExportRecipes(queue, productCount, progress, cancellationTokenSource.Token));
        try
        {
            // A recipe that failed validation never reaches the exporter. It is reported only
            // after both tasks finish.
            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasklist);
            tasklist.Clear();

            if (invalidRecipes.Count > 0)
            {
                var invalidRecipeNames = string.Empty;
                foreach (var invalidRecipe in invalidRecipes)
                {
                    invalidRecipeNames += $"{invalidRecipe.Name}, ";
                }

                // Joins the names with ", ", then trims the trailing separator. For example, "A,
                // B, " becomes "A, B".
                MessageBoxHelper.Instance.Warning(TextRes.InvalidRecipesNotExported + @": {0}",
                    invalidRecipeNames.Trim().TrimEnd(','));
                invalidRecipes.Clear();
            }
        }
        catch (OperationCanceledException ex)
        {
            // A cancel from the button, or from a closed save dialog, is logged at info level and
            // resets without a message box.
            Log.Info(ex);
            OnOperationCanceledException();
        }
        catch (SelectedCansNotValidException ex)
        {
            // The three known failure types cancel the rest of the export, reset, and show their
            // own message.
            Log.Error(ex);
            CancelExport();
            OnOperationCanceledException();
            MessageBoxHelper.Instance.Error(ex.Message);
        }
        catch (ProductFolderStructureNotValidException ex)
        {
            Log.Error(ex);
            CancelExport();
            OnOperationCanceledException();
            MessageBoxHelper.Instance.Error(ex.Message);
        }
        catch (GeneralExportException ex)
        {
            Log.Error(ex.Message, ex);
            CancelExport();
            OnOperationCanceledException();
            MessageBoxHelper.Instance.Error(ex.Message);
        }
        catch (Exception ex)
        {
            // An unexpected failure shows a generic text. Only the TextRes.Selvera format with the
            // permission appends the exporter's last items and the last error.
            Log.Error(ex.Message, ex);
            CancelExport();
            OnOperationCanceledException();

            var displayedException = TextRes.ExportFailed;

            var claimsPrincipal = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>()
                .ClaimsPrincipal;
            // The extended error details with the exporter's last transform and write items are
            // shown only for a Selvera export with the status permission.
            if (hasBelvatiaPermission && comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Selvera))
            {
                if (claimsPrincipal.HasColibriPermission(Permission.SelveRaExportAllowed))
                {
                    displayedException += Environment.NewLine + Environment.NewLine + TextRes.ErrorDetails +
                                          Environment.NewLine + ex.Message + Environment.NewLine +
                                          TextRes.LastErrorMessage +
                                          GeneralExportException.LastErrorMessage + Environment.NewLine +
                                          TextRes.LastCurrentTransformItem + selveraPaintExporter.PreText +
                                          selveraPaintExporter.CurrentTransformItem +
                                          Environment.NewLine +
                                          TextRes.LastCurrentWriteItem + selveraPaintExporter.PreText +
                                          selveraPaintExporter.CurrentWriteItem;
                }
            }

            MessageBoxHelper.Instance.Error(displayedException);
        }
        finally
        {
            // For the TextRes.Selvera format with its permission, the exporter's last transform
            // item, last write item and last error are logged after every run, even a successful
            // one.
            if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Selvera))
            {
                if (ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal
                    .HasColibriPermission(Permission.SelveRaExportAllowed))
                {
                    Log.Error($"{Environment.NewLine}{TextRes.LastCurrentTransformItem}{selveraPaintExporter.PreText}{selveraPaintExporter.CurrentTransformItem}");

                    Log.Error($"{Environment.NewLine}{TextRes.LastCurrentWriteItem}{selveraPaintExporter.PreText}{selveraPaintExporter.CurrentWriteItem}");

                    Log.Error($"{Environment.NewLine}{Environment.NewLine}{TextRes.LastErrorMessage}{GeneralExportException.LastErrorMessage}{Environment.NewLine}");
                }
            }

            // Closes a stream that an exporter left open after throwing. Closing one that is
            // already closed does no harm.
            fileStream?.Close();

            EnableOrDisableExportButton(true);
            EnableOrDisableButtonsOnExport(true);
            EnableOrDisableAddRecipesExportButton(true);
            ResetProgressBar();
            ResetLoadRecipesProgressBar();
        }
    }

    /// <summary>
    /// Rebuilds a ResultDS from the grid. Folder rows expand to their recipes in
    /// folderRecipesDictionary, and recipe rows come from resultRowCache. Rows whose column 0 is
    /// not a Guid, or whose Oid is not cached, add nothing. It also sets the recipe count label and
    /// completeRecipeAmount, which the export button checks.
    /// </summary>
    private ResultDS GetRecipesFromDatasource(IProgress<ProgressInformation>? progressInf = null,
        CancellationToken cancellationToken = default)
    {
        var resultDs = new ResultDS();

        var dataTable = (DataTable)gridControlRecipes.DataSource;
        if (dataTable != null)
        {
            var recipeCount = dataTable.Rows.Count;
            var count = 0;
            foreach (DataRow dataRow in dataTable.Rows)
            {
                if (Guid.TryParse(dataRow[0].ToString(), out var oid))
                {
                    // Folder rows are told apart from recipe rows by the TextRes.Folder marker in
                    // column 1, not by any type column.
                    if (dataRow[1].ToString().Equals(TextRes.Folder))
                    {
                        foreach (var resultDsValue in folderRecipesDictionary.Where(keyValuePair =>
                                     keyValuePair.Key.Folder_OID == oid))
                        {
                            resultDs.Merge(resultDsValue.Value);
                        }
                    }
                    else
                    {
                        var row = resultRowCache.TryGetValue(oid, out var resultRow) ? resultRow : null;
                        if (row != null)
                        {
                            // ImportRow copies the cached row into the new dataset, because a row
                            // cannot belong to two tables.
                            resultDs.Result.ImportRow(row);
                        }
                    }
                }

                count++;
                progressInf?.Report(new ProgressInformation($"{TextRes.CollectRecipe}: {dataRow[2]}",
                    null, 0, count, recipeCount));
                // Progress counts grid rows, so a folder row with 500 recipes counts as a single
                // step.
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        labelControlRecipeCount.Text = resultDs.Result.Count.ToString();
        completeRecipeAmount = resultDs.Result.Count;
        return resultDs;
    }

    /// <summary>
    /// Producer of an export. It walks the grid rows in order and puts cached recipes straight onto
    /// the queue. Every other Oid goes into one ResultFilterSet, which is then read from the
    /// repository in batches. CompleteAdding at the end lets the exporter's consuming loop finish
    /// once the queue is drained.
    /// </summary>
    private async Task GetRecipesFromDataSourceAsync(BlockingCollection<Result> queue,
        IProgress<ProgressInformation>? progressInf = null, CancellationToken cancellationToken = default)
    {
        var dataTable = (DataTable)gridControlRecipes.DataSource;
        if (dataTable != null)
        {
            // Progress counts against completeRecipeAmount, the number of recipes rather than grid
            // rows.
            var recipeCount = completeRecipeAmount;
            var count = 0;
            // Only the last sequence of each result is requested. Shared blobs are skipped only
            // for users without hasBelvatiaPermission.
            var resultFilterSet = new ResultFilterSet
            {
                ExcludeSharedBlobs = !hasBelvatiaPermission,
                ExcludePhysical = true,
                ExcludeStandard = true,
                ExcludeTarget = true,
                ForNavigation = false,
                OnlyLastSequence = true
            };

            // Starts in database mode. It is set by each folder row, and the later recipe rows
            // follow the mode of the most recent folder.
            var useMemory = false;
            foreach (DataRow dataRow in dataTable.Rows)
            {
                if (Guid.TryParse(dataRow[0].ToString(), out var oid))
                {
                    if (dataRow[1].ToString().Equals(TextRes.Folder))
                    {
                        var resultDs = new ResultDS();
                        foreach (var resultDsValue in folderRecipesDictionary.Where(keyValuePair =>
                                     keyValuePair.Key.Folder_OID == oid))
                        {
                            resultDs.Merge(resultDsValue.Value);
                        }

                        var rowCount = resultDs.Result.Count;
                        // Memory mode applies when the folder has at most cacheLimitSize recipes.
                        // For example, 500 recipes against the default 20000 use the cache, while
                        // 25000 would go to the database only.
                        useMemory = cacheLimitSize >= rowCount;
                        if (useMemory)
                        {
                            foreach (ResultDS.ResultRow resultRow in resultDs.Result)
                            {
                                var result = recipeCache.TryGetValue(resultRow.Result_OID, out var resultValue) ? resultValue : null;
                                if (result != null)
                                {
                                    // TryAdd waits up to 100 ms for room in the bounded queue. The
                                    // loop checks cancellation between attempts, so a full queue
                                    // cannot hang a cancelled export.
                                    while (!queue.TryAdd(result, 100))
                                    {
                                        cancellationToken.ThrowIfCancellationRequested();
                                    }

                                    count++;
                                    progressInf?.Report(new ProgressInformation($"{TextRes.CollectRecipe}: {resultRow.Name}",
                                        null, 0, count, recipeCount));
                                }
                                else
                                {
                                    // A recipe missing from the cache is loaded with the rest. In
                                    // memory mode it is then cached by
                                    // LoadRecipesFromDatabaseAsync.
                                    resultFilterSet.AddPrimaryKeys(resultRow.Result_OID);
                                }
                            }
                        }
                        else
                        {
                            foreach (ResultDS.ResultRow resultRow in resultDs.Result)
                            {
                                resultFilterSet.AddPrimaryKeys(resultRow.Result_OID);
                            }
                        }
                    }
                    else
                    {
                        // Single-recipe rows use the cache only after a folder row has turned
                        // memory mode on.
                        if (useMemory)
                        {
                            var result = recipeCache.TryGetValue(oid, out var resultValue) ? resultValue : null;
                            if (result != null)
                            {
                                while (!queue.TryAdd(result, 100))
                                {
                                    cancellationToken.ThrowIfCancellationRequested();
                                }

                                count++;
                                progressInf?.Report(new ProgressInformation($"{TextRes.CollectRecipe}: {dataRow[2]}",
                                    null, 0, count, recipeCount));
                            }
                            else
                            {
                                resultFilterSet.AddPrimaryKeys(oid);
                            }
                        }
                        else
                        {
                            resultFilterSet.AddPrimaryKeys(oid);
                        }
                    }
                }

                cancellationToken.ThrowIfCancellationRequested();
            }

            // Cached recipes were queued during the walk, and all others follow here. The queue
            // order can therefore differ from the grid order.
            if (resultFilterSet.PrimaryKeys is { Count: > 0 })
            {
                // The cache is passed only when the last folder row chose memory mode. Otherwise
                // the loaded recipes are not cached.
                await LoadRecipesFromDatabaseAsync(queue, resultFilterSet, filterSetPackageSize, useMemory ? recipeCache : null,
                    progressInf, cancellationToken).ConfigureAwait(false);
            }
        }

        // Without this call the exporter would block forever waiting for more items.
        queue.CompleteAdding();

        progressInf?.Report(new ProgressInformation(TextRes.FinishedLoadingRecipes, null, 0, 100, 100));
    }

    /// <summary>
    /// Reads the recipes named by resultFilterSet, in batches when there are more keys than
    /// packageSize. Valid recipes go onto the queue and into the optional cache. Failing recipes
    /// are gathered once each in invalidRecipes.
    /// </summary>
    private async Task LoadRecipesFromDatabaseAsync(BlockingCollection<Result> queue, ResultFilterSet resultFilterSet,
        int packageSize, Dictionary<Guid, Result>? cache, IProgress<ProgressInformation>? progressInf = null,
        CancellationToken cancellationToken = default)
    {
        var maximum = resultFilterSet.PrimaryKeys?.Count ?? 0;
        var count = 0;

        // With packageSize or fewer keys, a single query is made in the else branch.
        if (resultFilterSet.PrimaryKeys != null && resultFilterSet.PrimaryKeys.Count > packageSize)
        {
            var dataGroup = 1;
            var partialFilterSet = new ResultFilterSet
            {
                ExcludeSharedBlobs = !hasBelvatiaPermission,
                ExcludePhysical = true,
                ExcludeStandard = true,
                ExcludeTarget = true,
                ForNavigation = false,
                OnlyLastSequence = true
            };
            for (var i = 0; i < resultFilterSet.PrimaryKeys.Count; i++)
            {
                partialFilterSet.AddPrimaryKeys(resultFilterSet.PrimaryKeys.ElementAt(i));

                // A batch is flushed at every multiple of packageSize - 1 after index 0, and at
                // the last key. With packageSize 100 and 250 keys, the flushes come at i = 99, 198
                // and 249, giving batches of 100, 99 and 51 keys.
                if (i > 0 && i % (packageSize - 1) == 0 || i == resultFilterSet.PrimaryKeys.Count - 1)
                {
                    // The query always uses the export source's token, while the queue loops use
                    // the token passed in.
                    var resultsFromDb = resultRepository
                        .GetByFilterAsync(partialFilterSet, cancellationTokenSource.Token)
                        .ConfigureAwait(false);

                    foreach (var result in await resultsFromDb)
                    {
                        if (IsResultValid(result))
                        {
                            while (!queue.TryAdd(result, 100))
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                            }

                            // TryAdd keeps the first copy when a recipe is already cached.
                            cache?.TryAdd(result.Oid, result);
                        }
                        else
                        {
                            // Invalid recipes are listed once each, even when a second output of
                            // the same export loads them again.
                            if (invalidRecipes.FirstOrDefault(ir => ir.Oid == result.Oid) == null)
                            {
                                invalidRecipes.Add(result);
                            }
                        }
                    }

                    // Clears the collected keys, so the next batch is built from fresh keys only.
                    partialFilterSet.PrimaryKeys = null;
                    dataGroup++;
                }

                count++;

                if (progressInf != null)
                {
                    // Total groups, rounded up. For example, 250 keys / 100 gives 3. The counter
                    // is capped at that value, because it is incremented after the final flush.
                    var maxDataGroup = Convert.ToInt32(Math.Ceiling(maximum / (double)packageSize));
                    if (dataGroup > maxDataGroup)
                    {
                        dataGroup = maxDataGroup;
                    }

                    progressInf.Report(new ProgressInformation(
                        $"{TextRes.LoadingRecipesFromDb} ({TextRes.DataGroup} {dataGroup} {TextRes.Of} {maxDataGroup})", null, 0, count, maximum));
                }

                cancellationToken.ThrowIfCancellationRequested();
            }
        }
        else
        {
            // The report is made before count++, so the first recipe shows 0 of the maximum.
            var resultsFromDb = resultRepository.GetByFilterAsync(resultFilterSet, cancellationTokenSource.Token)
                .ConfigureAwait(false);
            foreach (var result in await resultsFromDb)
            {
                progressInf?.Report(new ProgressInformation($"{TextRes.LoadingRecipesFromDb}: {result.Name}",
                    null, 0, count, maximum));

                if (IsResultValid(result))
                {
                    while (!queue.TryAdd(result, 100))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                    }

                    cache?.TryAdd(result.Oid, result);
                }
                else
                {
                    if (invalidRecipes.FirstOrDefault(ir => ir.Oid == result.Oid) == null)
                    {
                        invalidRecipes.Add(result);
                    }
                }

                count++;
            }
        }
    }

    /// <summary>
    /// A recipe is rejected only when its colorant set is in colorantSets and one of its solid
    /// recipe ingredients maps to an ingredient with Approved false. An unknown colorant set, or an
    /// ingredient missing from the set, leaves the recipe valid.
    /// </summary>
    private bool IsResultValid(Result result)
    {
        var isValid = true;

        var colorantSetDb =
            colorantSets.FirstOrDefault(cs => cs.Oid == result.ColorantSetOid);

        if (colorantSetDb != null)
        {
            foreach (var solidRecipe in result.PredictedSample.SolidRecipes)
            {
                var colorant = colorantSetDb.ColorantSetIngredient.FirstOrDefault(ci => ci.IngredientOid == solidRecipe.IngredientOid);
                if (colorant is { Ingredient.Approved: false })
                {
                    isValid = false;
                    break;
                }
            }
        }

        return isValid;
    }

    /// <summary>
    /// Consumer side of an export. Only the branch whose format is selected and permitted runs. It
    /// checks cans, asks for file names, applies the user's product and collection overrides, and
    /// starts the matching exporter on the queue. Outputs that need a second pass over the recipes
    /// start a fresh producer and a fresh queue, because the first queue is already used up.
    /// </summary>
    private async Task ExportRecipes(BlockingCollection<Result> recipes, int productCount,
        IProgress<ProgressInformation>? progressInf, CancellationToken cancellationToken)
    {
        // One dialog serves every output. Later steps read its FileName to derive file names for
        // the extra outputs.
        SaveFileDialog saveFileDialog = new() { RestoreDirectory = true };

        var fileName = string.Empty;
        var message = string.Empty;

        // Parsed on every export. Text that is not a number makes double.Parse throw before any
        // format branch runs.
        var minimalDosageAmount = double.Parse(textEditMinDosageAmount.Text);

        var claimsPrincipal = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal;
        if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.BelvitoShop) &&
            claimsPrincipal.HasColibriPermission(Permission.BelvitoShopExportAllowed))
        {
            // All chosen cans must have a colorant set found in colorantSets. Otherwise the export
            // stops with SelectedCansNotValidException.
            if (!AreSelectedCansValid(belvitoShopConfigurationControl.CanDictionary))
            {
                throw new SelectedCansNotValidException(TextRes.SelectedCansNotValid);
            }

            saveFileDialog.Filter = TextRes.CsvFilter;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = saveFileDialog.FileName;

                // Starts from the folder-derived mapping and switches to a merged copy only when
                // the user changed a product or subproduct name.
                Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                if (belvitoShopConfigurationControl.HasOverwrittenProducts() ||
                    belvitoShopConfigurationControl.HasOverwrittenSubProducts())
                {
                    products =
                        importExportHelper.GetOverwrittenProductsAndSubProducts(recipeOidProductSubProductMapping,
                            belvitoShopConfigurationControl.ProductDictionary,
                            belvitoShopConfigurationControl.SubProductDictionary);
                }

                message = await StartBelvitoShopRecipeExportAsync(recipes, belvitoShopConfigurationControl.GetUnit(),
                    belvitoShopConfigurationControl.GetFraction(), minimalDosageAmount, products,
                    belvitoShopConfigurationControl.CanDictionary, fileName, progressInf, cancellationToken);
            }
            else
            {
                // Closing the save dialog cancels the export token. This ends the producer with
                // OperationCanceledException, and the click handler resets without a message.
                CancelExport();
                return;
            }
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Selvera) &&
                 claimsPrincipal.HasColibriPermission(Permission.SelveRaExportAllowed))
        {
            // Neither output chosen shows a warning, but the branch still continues. Both output
            // blocks below are then skipped, and the message stays empty.
            if (!selveraConfigurationControl.CheckEditToRecipeDb() &&
                !selveraConfigurationControl.CheckEditToColorantDb())
            {
                MessageBoxHelper.Instance.Warning(TextRes.NoExportFormat);
            }

            // With the status permission, can validation is skipped for Selvera, because those
            // cans come from the folder structure rather than from colorant sets.
            if (!hasBelvatiaPermission && !AreSelectedCansValid(selveraConfigurationControl.CanDictionary))
            {
                throw new SelectedCansNotValidException(TextRes.SelectedCansNotValid);
            }

            if (selveraConfigurationControl.CheckEditToRecipeDb())
            {
                var appendToExistingRecipeFile = selveraConfigurationControl.CheckEditAppendToExistingRecipeFile();

                // Without a source file, the recipe output goes either to a new file from the save
                // dialog or, with append on, to an existing file from the open dialog. With a
                // source file, that file is used along with the append setting.
                if (string.IsNullOrEmpty(selveraConfigurationControl.ButtonEditRecipeSourceFile()))
                {
                    if (!appendToExistingRecipeFile)
                    {
                        saveFileDialog.Filter = TextRes.Mdbunv;
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            fileName = saveFileDialog.FileName;

                            Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                            if (selveraConfigurationControl.HasOverwrittenProducts() ||
                                selveraConfigurationControl.HasOverwrittenCollections())
                            {
                                products =
                                    importExportHelper.GetOverwrittenProductsAndSubProducts(
                                        recipeOidProductSubProductMapping,
                                        selveraConfigurationControl.ProductDictionary,
                                        selveraConfigurationControl.CollectionDictionary);
                            }

                            message = await StartSelveraRecipeExportAsync(recipes, products,
                                selveraConfigurationControl.CanDictionary,
                                fileName, false, disableTempFiles, progressInf,
                                cancellationToken);
                        }
                        else
                        {
                            CancelExport();
                            return;
                        }
                    }
                    else
                    {
                        var openFileDialog = new OpenFileDialog
                        {
                            Filter = TextRes.Mdbunv,
                            FilterIndex = 1,
                            RestoreDirectory = true
                        };
                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                            if (selveraConfigurationControl.HasOverwrittenProducts() ||
                                selveraConfigurationControl.HasOverwrittenCollections())
                            {
                                products =
                                    importExportHelper.GetOverwrittenProductsAndSubProducts(
                                        recipeOidProductSubProductMapping,
                                        selveraConfigurationControl.ProductDictionary,
                                        selveraConfigurationControl.CollectionDictionary);
                            }

                            message = await StartSelveraRecipeExportAsync(recipes, products,
                                selveraConfigurationControl.CanDictionary, openFileDialog.FileName,
                                true, disableTempFiles, progressInf,
                                cancellationToken);
                        }
                        else
                        {
                            CancelExport();
                            return;
                        }
                    }
                }
                else
                {
                    // The named source file is used directly, with no dialog.
                    Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                    if (selveraConfigurationControl.HasOverwrittenProducts() ||
                        selveraConfigurationControl.HasOverwrittenCollections())
                    {
                        products =
                            importExportHelper.GetOverwrittenProductsAndSubProducts(
                                recipeOidProductSubProductMapping,
                                selveraConfigurationControl.ProductDictionary,
                                selveraConfigurationControl.CollectionDictionary);
                    }

                    message = await StartSelveraRecipeExportAsync(recipes, products,
                        selveraConfigurationControl.CanDictionary,
                        selveraConfigurationControl.ButtonEditRecipeSourceFile(),
                        appendToExistingRecipeFile, disableTempFiles, progressInf,
                        cancellationToken);
                }
            }

            // Writes the colorant file after, or instead of, the recipe file.
            if (selveraConfigurationControl.CheckEditToColorantDb())
            {
                var tasks = new List<Task>();
                // The recipe export already drained the first queue, so a new producer fills a new
                // queue for the colorant pass.
                if (selveraConfigurationControl.CheckEditToRecipeDb())
                {
                    recipes = new BlockingCollection<Result>(recipeQueueSize);
                    tasks.Add(GetRecipesFromDataSourceAsync(recipes, progressLoadRecipes,
                        cancellationTokenSource.Token));
                }

                var appendToExistingColorantFile =
                    selveraConfigurationControl.CheckEditAppendToExistingColorantFile();
                if (string.IsNullOrEmpty(selveraConfigurationControl.ButtonEditColorantSourceFile()))
                {
                    if (!appendToExistingColorantFile)
                    {
                        // When no recipe file was chosen in the save dialog, FileName is empty here
                        // and is replaced by the dialog below. Otherwise the recipe file's name is
                        // reused with the .mdbfdt extension.
                        var file = saveFileDialog.FileName;
                        if (!selveraConfigurationControl.CheckEditToRecipeDb() || string.IsNullOrEmpty(file))
                        {
                            saveFileDialog.Filter = TextRes.Mdbfdt;
                            if (saveFileDialog.ShowDialog() == DialogResult.OK)
                            {
                                file = saveFileDialog.FileName;
                            }
                            else
                            {
                                CancelExport();
                                return;
                            }
                        }
                        else
                        {
                            file = ChangeExtensionOfFilePath(file, ".mdbfdt");
                        }

                        // Only product overrides trigger the merge here. Collection overrides
                        // alone keep the folder-derived mapping.
                        Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                        if (selveraConfigurationControl.HasOverwrittenProducts())
                        {
                            products =
                                importExportHelper.GetOverwrittenProductsAndSubProducts(
                                    recipeOidProductSubProductMapping,
                                    selveraConfigurationControl.ProductDictionary,
                                    selveraConfigurationControl.CollectionDictionary);
                        }

                        var startSelveraColorantExport = StartSelveraColorantExportAsync(recipes, products,
                            selveraConfigurationControl.CanDictionary,
                            selveraConfigurationControl.PaletteFile(), file, false, progressInf,
                            cancellationToken);
                        tasks.Add(startSelveraColorantExport);
                        // The new producer, when one was started, and the colorant export are
                        // awaited together, so an error in either ends the export.
                        await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);

                        message = await startSelveraColorantExport;
                    }
                    else
                    {
                        var openFileDialog = new OpenFileDialog
                        {
                            Filter = TextRes.Mdbfdt,
                            FilterIndex = 1,
                            RestoreDirectory = true
                        };
                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                            if (selveraConfigurationControl.HasOverwrittenProducts())
                            {
                                products =
                                    importExportHelper.GetOverwrittenProductsAndSubProducts(
                                        recipeOidProductSubProductMapping,
                                        selveraConfigurationControl.ProductDictionary,
                                        selveraConfigurationControl.CollectionDictionary);
                            }

                            var startSelveraColorantExport = StartSelveraColorantExportAsync(recipes, products,
                                selveraConfigurationControl.CanDictionary,
                                selveraConfigurationControl.PaletteFile(), openFileDialog.FileName,
                                true, progressInf,
                                cancellationToken);
                            tasks.Add(startSelveraColorantExport);
                            await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);

                            message = await startSelveraColorantExport;
                        }
                        else
                        {
                            CancelExport();
                            return;
                        }
                    }
                }
                else
                {
                    Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                    if (selveraConfigurationControl.HasOverwrittenProducts())
                    {
                        products =
                            importExportHelper.GetOverwrittenProductsAndSubProducts(
                                recipeOidProductSubProductMapping,
                                selveraConfigurationControl.ProductDictionary,
                                selveraConfigurationControl.CollectionDictionary);
                    }

                    var startSelveraColorantExport = StartSelveraColorantExportAsync(recipes, products,
                        selveraConfigurationControl.CanDictionary,
                        selveraConfigurationControl.PaletteFile(),
                        selveraConfigurationControl.ButtonEditColorantSourceFile(),
                        appendToExistingColorantFile, progressInf, cancellationToken);
                    tasks.Add(startSelveraColorantExport);
                    await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);

                    message = await startSelveraColorantExport;
                }
            }
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Hero) &&
                 claimsPrincipal.HasColibriPermission(Permission.HeroExportAllowed))
        {
            // Writes a single Excel file. heroConfigurationControl.IsWeight is passed to the
            // exporter as its isWeight flag.
            if (!AreSelectedCansValid(heroConfigurationControl.CanDictionary))
            {
                throw new SelectedCansNotValidException(TextRes.SelectedCansNotValid);
            }

            saveFileDialog.Filter = TextRes.XlsmFilter;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = saveFileDialog.FileName;

                Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                if (heroConfigurationControl.HasOverwrittenProducts() ||
                    heroConfigurationControl.HasOverwrittenCollections())
                {
                    products =
                        importExportHelper.GetOverwrittenProductsAndSubProducts(recipeOidProductSubProductMapping,
                            heroConfigurationControl.ProductDictionary,
                            heroConfigurationControl.CollectionDictionary);
                }

                message = await StartHeroExportAsync(recipes, heroConfigurationControl.IsWeight, products,
                    heroConfigurationControl.CanDictionary, fileName, progressInf, cancellationToken);
            }
            else
            {
                CancelExport();
                return;
            }
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Italtinto) &&
                 claimsPrincipal.HasColibriPermission(Permission.ItaltintoExportAllowed))
        {
            // Neither output chosen shows a warning and the branch continues. Both output blocks
            // are then skipped.
            if (!italtintoConfigurationControl.CheckEditProFile() &&
                !italtintoConfigurationControl.CheckEditExcelFile())
            {
                MessageBoxHelper.Instance.Warning(TextRes.NoExportFormat);
            }

            if (!AreSelectedCansValid(italtintoConfigurationControl.CanDictionary))
            {
                throw new SelectedCansNotValidException(TextRes.SelectedCansNotValid);
            }

            // The product count comes from the last scan. For example, recipes under two product
            // folders give 2, and the export stops.
            if (productCount > 1)
            {
                throw new ProductFolderStructureNotValidException(LiteralsResx.ExportFormatOnlySupportsOneProduct);
            }

            // The .pro output uses the product mapping without user overrides.
            if (italtintoConfigurationControl.CheckEditProFile())
            {
                saveFileDialog.Filter = TextRes.ProFilter;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    fileName = saveFileDialog.FileName;
                    message = await StartItaltintoRecipeProExportAsync(recipes, recipeOidProductSubProductMapping,
                        minimalDosageAmount, italtintoConfigurationControl.CanDictionary, fileName, progressInf,
                        cancellationToken);
                }
                else
                {
                    CancelExport();
                    return;
                }
            }

            if (italtintoConfigurationControl.CheckEditExcelFile())
            {
                var tasks = new List<Task>();
                string file;

                // Same reuse as for Selvera. The .pro output consumed the queue, so the Excel
                // file gets a fresh queue and a name derived from the .pro file with .xlsx.
                if (italtintoConfigurationControl.CheckEditProFile())
                {
                    recipes = new BlockingCollection<Result>(recipeQueueSize);
                    tasks.Add(GetRecipesFromDataSourceAsync(recipes, progressLoadRecipes, cancellationTokenSource.Token));
                    file = ChangeExtensionOfFilePath(fileName, ".xlsx");
                }
                else
                {
                    saveFileDialog.Filter = TextRes.XlsxFilter;
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        file = saveFileDialog.FileName;
                    }
                    else
                    {
                        CancelExport();
                        return;
                    }
                }

                // The Excel output uses the same mapping and dosage minimum as the .pro output.
                var startSelveraColorantExport = StartItaltintoRecipeExcelExportAsync(recipes,
                    recipeOidProductSubProductMapping,
                    minimalDosageAmount, italtintoConfigurationControl.CanDictionary, file, progressInf,
                    cancellationToken);
                tasks.Add(startSelveraColorantExport);
                await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);

                message = await startSelveraColorantExport;
            }
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Largo) &&
                 claimsPrincipal.HasColibriPermission(Permission.LargoExportAllowed))
        {
            // Up to three Largo files are written in order: recipes (.lrf), catalogs (.lrc) and
            // products (.lrp). Choosing none shows a warning and writes nothing.
            if (!largoConfigurationControl.CheckEditExportRecipes() &&
                !largoConfigurationControl.CheckEditExportCatalogs() &&
                !largoConfigurationControl.CheckEditExportProducts())
            {
                MessageBoxHelper.Instance.Warning(TextRes.NoExportFormat);
            }

            if (!AreSelectedCansValid(largoConfigurationControl.CanDictionary))
            {
                throw new SelectedCansNotValidException(TextRes.SelectedCansNotValid);
            }

            if (largoConfigurationControl.CheckEditExportRecipes())
            {
                saveFileDialog.Filter = TextRes.Lrf;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    fileName = saveFileDialog.FileName;

                    Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                    if (largoConfigurationControl.HasOverwrittenProducts() ||
                        largoConfigurationControl.HasOverwrittenCollections())
                    {
                        products =
                            importExportHelper.GetOverwrittenProductsAndSubProducts(
                                recipeOidProductSubProductMapping,
                                largoConfigurationControl.ProductNameDictionary,
                                largoConfigurationControl.CollectionDictionary);
                    }

                    // Both ID lists are built from the mapping after overrides, using the IDs
                    // entered in the configuration control.
                    var overwrittenProductIds =
                        importExportHelper.GetOverwrittenProductIds(products,
                            largoConfigurationControl.ProductIdDictionary);
                    var aliasIds = importExportHelper.GetLargoAliasIds(products,
                        largoConfigurationControl.ProductIdDictionary);
                    message = await StartLargoLrfRecipeExportAsync(recipes, products, overwrittenProductIds, aliasIds,
                        largoConfigurationControl.CanDictionary, fileName, progressInf, cancellationToken);
                }
                else
                {
                    CancelExport();
                    return;
                }
            }

            if (largoConfigurationControl.CheckEditExportCatalogs())
            {
                var tasks = new List<Task>();
                // Reuses the .lrf name. For example, "C:\x\out.lrf" becomes "C:\x\out.lrc".
                var file = fileName;
                if (largoConfigurationControl.CheckEditExportRecipes())
                {
                    recipes = new BlockingCollection<Result>(recipeQueueSize);
                    tasks.Add(GetRecipesFromDataSourceAsync(recipes, progressLoadRecipes, cancellationTokenSource.Token));
                    file = ChangeExtensionOfFilePath(file, ".lrc");
                }
                else
                {
                    saveFileDialog.Filter = TextRes.Lrc;
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        file = saveFileDialog.FileName;
                    }
                    else
                    {
                        CancelExport();
                        return;
                    }
                }

                Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                if (largoConfigurationControl.HasOverwrittenProducts() ||
                    largoConfigurationControl.HasOverwrittenCollections())
                {
                    products =
                        importExportHelper.GetOverwrittenProductsAndSubProducts(
                            recipeOidProductSubProductMapping,
                            largoConfigurationControl.ProductNameDictionary,
                            largoConfigurationControl.CollectionDictionary);
                }

                var startSelveraColorantExport = StartLargoLrcCatalogExportAsync(recipes, products, file, progressInf,
                    cancellationToken);
                tasks.Add(startSelveraColorantExport);
                await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);

                message = await startSelveraColorantExport;
            }

            if (largoConfigurationControl.CheckEditExportProducts())
            {
                var tasks = new List<Task>();

                // The dialog's last FileName is the .lrf or the .lrc chosen earlier, so the
                // product file takes the same base name with .lrp.
                var file = saveFileDialog.FileName;
                if (largoConfigurationControl.CheckEditExportRecipes() ||
                    largoConfigurationControl.CheckEditExportCatalogs())
                {
                    recipes = new BlockingCollection<Result>(recipeQueueSize);
                    tasks.Add(GetRecipesFromDataSourceAsync(recipes, progressLoadRecipes,
                        cancellationTokenSource.Token));
                    file = ChangeExtensionOfFilePath(file, ".lrp");
                }
                else
                {
                    saveFileDialog.Filter = TextRes.Lrp;
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        file = saveFileDialog.FileName;
                    }
                    else
                    {
                        CancelExport();
                        return;
                    }
                }

                Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                if (largoConfigurationControl.HasOverwrittenProducts() ||
                    largoConfigurationControl.HasOverwrittenCollections())
                {
                    products =
                        importExportHelper.GetOverwrittenProductsAndSubProducts(
                            recipeOidProductSubProductMapping,
                            largoConfigurationControl.ProductNameDictionary,
                            largoConfigurationControl.CollectionDictionary);
                }

                var overwrittenProductIds =
                    importExportHelper.GetOverwrittenProductIds(products, largoConfigurationControl.ProductIdDictionary);
                var aliasIds = importExportHelper.GetLargoAliasIds(products,
                    largoConfigurationControl.ProductIdDictionary);
                var startSelveraColorantExport = StartLargoLrpProductExportAsync(recipes, products,
                    overwrittenProductIds, aliasIds, file, largoConfigurationControl.CanDictionary, progressInf,
                    cancellationToken);
                tasks.Add(startSelveraColorantExport);
                await exportExceptionHandler.AwaitAllTaskOrHandleExceptionAsync(tasks);

                message = await startSelveraColorantExport;
            }
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.PrismaPro) &&
                 claimsPrincipal.HasColibriPermission(Permission.PrismaProExportAllowed))
        {
            // Writes one .sdf file through StartPrismaProExportAsync, using the unit, ratio and
            // dosage settings from its configuration control.
            if (!AreSelectedCansValid(prismaProConfigurationControl.CanDictionary))
            {
                throw new SelectedCansNotValidException(TextRes.SelectedCansNotValid);
            }

            saveFileDialog.Filter = TextRes.SdfFilter;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = saveFileDialog.FileName;

                Dictionary<Guid, Tuple<string, string>> products = recipeOidProductSubProductMapping;
                if (prismaProConfigurationControl.HasOverwrittenProducts() ||
                    prismaProConfigurationControl.HasOverwrittenCollections())
                {
                    products =
                        importExportHelper.GetOverwrittenProductsAndSubProducts(recipeOidProductSubProductMapping,
                            prismaProConfigurationControl.ProductDictionary,
                            prismaProConfigurationControl.CollectionDictionary);
                }

                message = await StartPrismaProExportAsync(recipes,
                    prismaProConfigurationControl.GetUnitSpecificationName(),
                    prismaProConfigurationControl.GetUnitSpecificationType(),
                    prismaProConfigurationControl.GetRatio(), minimalDosageAmount, products,
                    prismaProConfigurationControl.CanDictionary, fileName,
                    disableTempFiles, progressInf, cancellationToken);
            }
            else
            {
                CancelExport();
                return;
            }
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Alralio) &&
                 claimsPrincipal.HasColibriPermission(Permission.AlralioExportAllowed))
        {
            message = "Not implemented yet.";
        }

        // An empty message means no branch wrote anything, so no dialog is shown.
        if (!string.IsNullOrEmpty(message))
        {
            // Only a full success with the permission marks recipes. Each Oid in
            // exportedRecipeGuids is set to exported one after another, with the export token.
            if (hasBelvatiaPermission && message.Equals(TextRes.RecipesSuccessfullyExported))
            {
                var totalRecipeCount = exportedRecipeGuids.Count;
                var count = 0;

                foreach (var recipeGuid in exportedRecipeGuids)
                {
                    count++;

                    // Reports a fixed 100 of 100, so the bar stays full while the status text
                    // counts up, for example "3/40".
                    progress?.Report(new ProgressInformation($"{TextRes.CleanupRecipes}: {count}/{totalRecipeCount}",
                        null, 0, 100, 100));
                    await importExportHelper.SetExportStatusToExportedAsync(recipeGuid,
                        cancellationTokenSource.Token);
                }

                exportedRecipeGuids.Clear();
            }

            MessageBoxHelper.Instance.Information(message);
        }
    }

    /// <summary>
    /// Returns an empty string for an empty path, so dependent outputs get no derived name. An
    /// extension without a dot gets one, so "lrc" turns "a.lrf" into "a.lrc".
    /// </summary>
    private string ChangeExtensionOfFilePath(string filePath, string extension)
    {
        var modifiedFilePath = string.Empty;
        if (filePath.Length > 0)
        {
            if (!extension.StartsWith("."))
            {
                extension = "." + extension;
            }

            modifiedFilePath = Path.ChangeExtension(filePath, extension);
        }

        return modifiedFilePath;
    }

    /// <summary>
    /// With sortByDefault, entries marked true are inserted at the front in reverse order, and the
    /// rest are appended. For example, {A: false, B: true, C: true} becomes C, B, A. Without it,
    /// the dictionary's enumeration order is kept.
    /// </summary>
    private List<CanData> ConvertCanDictionaryToCanList(Dictionary<CanData, bool> canDictionary, bool sortByDefault)
    {
        var canList = new List<CanData>();
        if (sortByDefault)
        {
            foreach (var canDictionaryEntry in canDictionary)
            {
                if (canDictionaryEntry.Value)
                {
                    canList.Insert(0, canDictionaryEntry.Key);
                }
                else
                {
                    canList.Add(canDictionaryEntry.Key);
                }
            }
        }
        else
        {
            foreach (var canDictionaryEntry in canDictionary)
            {
                canList.Add(canDictionaryEntry.Key);
            }
        }

        return canList;
    }

    /// <summary>
    /// Passes its settings to belvitoShopExporter and writes one CSV through a stream that this
    /// method opens and closes. Unlike the other exporters, it receives the cans in dictionary
    /// order.
    /// </summary>
    private async Task<string> StartBelvitoShopRecipeExportAsync(BlockingCollection<Result> recipes,
        decimal unit, decimal fraction, double minimalDosageAmount,
        Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary,
        Dictionary<CanData, bool> canDictionary, string fileName,
        IProgress<ProgressInformation>? progressInf, CancellationToken cancellationToken)
    {
        belvitoShopExporter.Unit = unit;
        belvitoShopExporter.Fraction = fraction;
        belvitoShopExporter.MinimalDosageAmount = minimalDosageAmount;
        belvitoShopExporter.RecipeProductSubProductDictionary = recipeProductSubProductDictionary;

        // FileMode.Create overwrites an existing file. The stream is stored in the field, so the
        // caller can close it if the exporter throws.
        fileStream = new FileStream(fileName, FileMode.Create);

        await belvitoShopExporter.WriteRecipesToStreamAsync(recipes,
            ConvertCanDictionaryToCanList(canDictionary, false),
            fileStream, EnableProductCodeUpdate, progressInf, cancellationToken, cancellationTokenSource,
            completeRecipeAmount);

        fileStream.Close();
        // The success text is compared by ExportRecipes to decide whether recipes are marked
        // exported.
        return TextRes.RecipesSuccessfullyExported;
    }

    /// <summary>
    /// Configures selveraPaintExporter and writes recipes into the Access file at fileName. With
    /// appendToExistingRecipeFile, the file is expected to exist.
    /// </summary>
    private async Task<string> StartSelveraRecipeExportAsync(BlockingCollection<Result> recipes,
        Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary,
        Dictionary<CanData, bool> canDictionary, string fileName, bool appendToExistingRecipeFile,
        bool disableTempFile, IProgress<ProgressInformation>? progressInf, CancellationToken cancellationToken)
    {
        selveraPaintExporter.RecipeProductSubProductDictionary = recipeProductSubProductDictionary;
        selveraPaintExporter.AppendToExistingRecipeDbFile = appendToExistingRecipeFile;
        selveraPaintExporter.DisableTempFile = disableTempFile;
        // The recipe folder to can folder map comes from SetCansByFolderStructure. It stays null
        // when only SetCansByColorantSet has run.
        selveraPaintExporter.RecipeFolderOidCanFolderOidDict = RecipeFolderOidCanFolderOidDict;
        selveraPaintExporter.CompleteRecipeAmount = completeRecipeAmount;
        selveraPaintExporter.CompleteCollectionAmount = completeCollectionAmount;
        selveraPaintExporter.CompleteProductAmount = numberOfProducts;
        selveraPaintExporter.RecipeOidSystemNameDict = recipeOidSystemName;
        selveraPaintExporter.CancellationTokenSource = cancellationTokenSource;

        await selveraPaintExporter.WriteRecipesToAccessFileAsync(recipes,
            ConvertCanDictionaryToCanList(canDictionary, true),
            fileName, EnableProductCodeUpdate, progressInf, cancellationToken,
            cancellationTokenSource);

        return TextRes.RecipesSuccessfullyExported;
    }

    /// <summary>
    /// Same shared exporter instance as the recipe pass. Its properties are set again here, because
    /// both passes can run in one export.
    /// </summary>
    private async Task<string> StartSelveraColorantExportAsync(BlockingCollection<Result> recipes,
        Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary,
        Dictionary<CanData, bool> canDictionary, string paletteFile, string fileName,
        bool appendToExistingColorantFile, IProgress<ProgressInformation>? progressInf,
        CancellationToken cancellationToken)
    {
        selveraPaintExporter.RecipeProductSubProductDictionary = recipeProductSubProductDictionary;
        selveraPaintExporter.AppendToExistingColorantDbFile = appendToExistingColorantFile;
        selveraPaintExporter.PaletteFile = paletteFile;
        selveraPaintExporter.CompleteRecipeAmount = completeRecipeAmount;
        selveraPaintExporter.CompleteCollectionAmount = completeCollectionAmount;
        selveraPaintExporter.CompleteProductAmount = numberOfProducts;
        selveraPaintExporter.RecipeOidSystemNameDict = recipeOidSystemName;
        selveraPaintExporter.CancellationTokenSource = cancellationTokenSource;

        await selveraPaintExporter.WriteColorantsToAccessFileAsync(recipes,
            ConvertCanDictionaryToCanList(canDictionary, true),
            fileName, progressInf, cancellationToken, cancellationTokenSource);
        return TextRes.RecipesSuccessfullyExported;
    }

    /// <summary>
    /// Shortens the file name to eight characters, lets the exporter write a dBase file, then moves
    /// the .dbf it left beside the path onto the .pro name, overwriting it.
    /// </summary>
    private async Task<string> StartItaltintoRecipeProExportAsync(BlockingCollection<Result> recipes,
        Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary, double minimalDosageAmount,
        Dictionary<CanData, bool> canDictionary, string fileName, IProgress<ProgressInformation>? progressInf,
        CancellationToken cancellationToken)
    {
        italtintoExporter.MinimalDosageAmount = minimalDosageAmount;
        italtintoExporter.RecipeProductSubProductDictionary = recipeProductSubProductDictionary;

        // For example, "C:\out\recipes_export.pro" becomes "C:\out\recipes_.pro".
        var path = TrimFilenameInPath(fileName, 8);

        await italtintoExporter.WriteRecipesToDBaseFileAsync(recipes, EnableProductCodeUpdate,
            ConvertCanDictionaryToCanList(canDictionary, true), path,
            progressInf, completeRecipeAmount, cancellationToken);

        // Continuing that example, "C:\out\recipes_.dbf" is moved to "C:\out\recipes_.pro". The
        // true argument lets the move replace an older file.
        File.Move(path.Replace(".pro", ".dbf").Replace(".PRO", ".dbf"),
            Path.ChangeExtension(path, ".pro"), true);

        return TextRes.RecipesSuccessfullyExported;
    }

    private async Task<string> StartItaltintoRecipeExcelExportAsync(BlockingCollection<Result> recipes,
        Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary, double minimalDosageAmount,
        Dictionary<CanData, bool> canDictionary, string fileName, IProgress<ProgressInformation>? progressInf,
        CancellationToken cancellationToken)
    {
        italtintoExporter.MinimalDosageAmount = minimalDosageAmount;
        italtintoExporter.RecipeProductSubProductDictionary = recipeProductSubProductDictionary;

        await italtintoExporter.WriteRecipesToExcelFileAsync(recipes, EnableProductCodeUpdate,
            ConvertCanDictionaryToCanList(canDictionary, true), fileName,
            progressInf, completeRecipeAmount, cancellationToken);
        return TextRes.RecipesSuccessfullyExported;
    }

    /// <summary>
    /// Wraps the mapping and both ID maps in a LargoExportParameter and writes the .lrf through a
    /// stream that this method opens and closes.
    /// </summary>
    private async Task<string> StartLargoLrfRecipeExportAsync(BlockingCollection<Result> recipes,
        Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary,
        Dictionary<Guid, Tuple<int, string>> recipeProductIdDictionary,
        Dictionary<Guid, Tuple<int, string>> recipeAliasIdDictionary, Dictionary<CanData, bool> canDictionary,
        string fileName, IProgress<ProgressInformation>? progressInf, CancellationToken cancellationToken)
    {
        var exportParameter = new LargoExportParameter(recipeProductSubProductDictionary, recipeProductIdDictionary,
            recipeAliasIdDictionary);

        fileStream = new FileStream(fileName, FileMode.Create);

        await largoRecipeExporter.WriteRecipesToStreamAsync(recipes, EnableProductCodeUpdate,
            ConvertCanDictionaryToCanList(canDictionary, true),
            fileStream, exportParameter, completeRecipeAmount, progressInf, cancellationToken, cancellationTokenSource);
        fileStream.Close();

        return TextRes.RecipesSuccessfullyExported;
    }

    /// <summary>
    /// The catalog pass needs no cans. It receives the collection and recipe totals for progress.
    /// </summary>
    private async Task<string> StartLargoLrcCatalogExportAsync(BlockingCollection<Result> recipes,
        Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary, string fileName,
        IProgress<ProgressInformation>? progressInf, CancellationToken cancellationToken)
    {
        largoCatalogExporter.RecipeProductSubProductDictionary = recipeProductSubProductDictionary;

        fileStream = new FileStream(fileName, FileMode.Create);

        await largoCatalogExporter.WriteCatalogsToStreamAsync(recipes, fileStream, completeCollectionAmount, progressInf,
            cancellationToken, cancellationTokenSource, completeRecipeAmount);
        fileStream.Close();

        return TextRes.RecipesSuccessfullyExported;
    }

    /// <summary>
    /// The product pass receives the product total, numberOfProducts, for progress.
    /// </summary>
    private async Task<string> StartLargoLrpProductExportAsync(BlockingCollection<Result> recipes,
        Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary,
        Dictionary<Guid, Tuple<int, string>> recipeProductIdDictionary,
        Dictionary<Guid, Tuple<int, string>> recipeAliasIdDictionary,
        string fileName, Dictionary<CanData, bool> canDictionary, IProgress<ProgressInformation>? progressInf,
        CancellationToken cancellationToken)
    {
        var exportParameter = new LargoExportParameter(recipeProductSubProductDictionary, recipeProductIdDictionary,
            recipeAliasIdDictionary);

        fileStream = new FileStream(fileName, FileMode.Create);

        await largoProductExporter.WriteProductsToStreamAsync(recipes,
            ConvertCanDictionaryToCanList(canDictionary, true),
            fileStream, exportParameter, numberOfProducts, progressInf, cancellationToken, cancellationTokenSource);
        fileStream.Close();

        return TextRes.RecipesSuccessfullyExported;
    }

    /// <summary>
    /// The stream sits in a using block, so it is closed before FixNumberOfIngredients opens the
    /// same file by name afterwards.
    /// </summary>
    private async Task<string> StartPrismaProExportAsync(BlockingCollection<Result> recipes,
        UnitSpecificationName unitSpecificationName, UnitSpecificationType unitSpecificationType, decimal ratio,
        double minimalDosageAmount, Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary,
        Dictionary<CanData, bool> canDictionary, string fileName, bool disableTempFile,
        IProgress<ProgressInformation>? progressInf, CancellationToken cancellationToken)
    {
        prismaProRecipeWriter.Ratio = ratio;
        prismaProRecipeWriter.MinimalDosageAmount = minimalDosageAmount;
        prismaProRecipeWriter.UnitSpecificationName = unitSpecificationName;
        prismaProRecipeWriter.UnitSpecificationType = unitSpecificationType;
        prismaProRecipeWriter.DisableTempFile = disableTempFile;
        prismaProRecipeWriter.RecipeProductSubProductDictionary = recipeProductSubProductDictionary;

        using (fileStream = new FileStream(fileName, FileMode.Create))
        {
            await prismaProRecipeWriter.WriteRecipesToStreamAsync(recipes,
                 ConvertCanDictionaryToCanList(canDictionary, true),
                 fileStream, EnableProductCodeUpdate, progressInf,
                 cancellationToken, cancellationTokenSource, completeRecipeAmount);
        }

        prismaProRecipeWriter.FixNumberOfIngredients(fileName);

        return TextRes.RecipesSuccessfullyExported;
    }

    /// <summary>
    /// The exporter receives only the file name. It opens the file itself, so no stream is stored
    /// in the field.
    /// </summary>
    private async Task<string> StartHeroExportAsync(BlockingCollection<Result> recipes, bool isWeight,
        Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary,
        Dictionary<CanData, bool> canDictionary, string fileName, IProgress<ProgressInformation>? progressInf,
        CancellationToken cancellationToken)
    {
        heroExporter.RecipeProductSubProductDictionary = recipeProductSubProductDictionary;

        await heroExporter.WriteRecipesToExcelFileAsync(recipes, EnableProductCodeUpdate,
            ConvertCanDictionaryToCanList(canDictionary, true), isWeight, fileName,
            progressInf, completeRecipeAmount, cancellationToken);
        return TextRes.RecipesSuccessfullyExported;
    }

    /// <summary>
    /// Cancels the export source. The producer and exporter stop at their next token check, and the
    /// click handler resets.
    /// </summary>
    private void SimpleButtonCancelClick(object sender, EventArgs e)
    {
        CancelExport();
    }

    private void CancelExport()
    {
        cancellationTokenSource.Cancel();
    }

    /// <summary>
    /// Cancels only the add source. An export in progress is not affected.
    /// </summary>
    private void simpleButtonCancelAddRecipes_Click(object sender, EventArgs e)
    {
        CancelAddRecipes();
    }

    private void CancelAddRecipes()
    {
        cancellationTokenSourceAddRecipes.Cancel();
    }

    /// <summary>
    /// Shows exactly one configuration control for the selected format and sets the settings group
    /// caption. TextRes.Alralio hides all of them.
    /// </summary>
    private void ComboBoxEditExportFormatsSelectedIndexChanged(object sender, EventArgs e)
    {
        if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.BelvitoShop))
        {
            belvitoShopConfigurationControl.Visible = true;
            italtintoConfigurationControl.Visible = false;
            prismaProConfigurationControl.Visible = false;
            selveraConfigurationControl.Visible = false;
            largoConfigurationControl.Visible = false;
            heroConfigurationControl.Visible = false;
            groupControlExportSettings.Text = $"{TextRes.BelvitoShop} {TextRes.Settings}";
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Selvera))
        {
            belvitoShopConfigurationControl.Visible = false;
            italtintoConfigurationControl.Visible = false;
            prismaProConfigurationControl.Visible = false;
            selveraConfigurationControl.Visible = true;
            largoConfigurationControl.Visible = false;
            heroConfigurationControl.Visible = false;
            groupControlExportSettings.Text = $"{TextRes.Selvera} {TextRes.Settings}";
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Hero))
        {
            belvitoShopConfigurationControl.Visible = false;
            italtintoConfigurationControl.Visible = false;
            prismaProConfigurationControl.Visible = false;
            selveraConfigurationControl.Visible = false;
            largoConfigurationControl.Visible = false;
            heroConfigurationControl.Visible = true;
            groupControlExportSettings.Text = $"{TextRes.Hero} {TextRes.Settings}";
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Italtinto))
        {
            belvitoShopConfigurationControl.Visible = false;
            italtintoConfigurationControl.Visible = true;
            prismaProConfigurationControl.Visible = false;
            selveraConfigurationControl.Visible = false;
            largoConfigurationControl.Visible = false;
            heroConfigurationControl.Visible = false;
            groupControlExportSettings.Text = $"{TextRes.Italtinto} {TextRes.Settings}";
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Largo))
        {
            belvitoShopConfigurationControl.Visible = false;
            italtintoConfigurationControl.Visible = false;
            prismaProConfigurationControl.Visible = false;
            selveraConfigurationControl.Visible = false;
            largoConfigurationControl.Visible = true;
            heroConfigurationControl.Visible = false;
            groupControlExportSettings.Text = $"{TextRes.Largo} {TextRes.Settings}";
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.PrismaPro))
        {
            belvitoShopConfigurationControl.Visible = false;
            italtintoConfigurationControl.Visible = false;
            prismaProConfigurationControl.Visible = true;
            selveraConfigurationControl.Visible = false;
            largoConfigurationControl.Visible = false;
            heroConfigurationControl.Visible = false;
            groupControlExportSettings.Text = $"{TextRes.PrismaPro} {TextRes.Settings}";
        }
        else if (comboBoxEditExportFormats.SelectedItem.Equals(TextRes.Alralio))
        {
            belvitoShopConfigurationControl.Visible = false;
            italtintoConfigurationControl.Visible = false;
            prismaProConfigurationControl.Visible = false;
            selveraConfigurationControl.Visible = false;
            largoConfigurationControl.Visible = false;
            heroConfigurationControl.Visible = false;
            groupControlExportSettings.Text = $"{TextRes.Alralio} {TextRes.Settings}";
        }
    }

    /// <summary>
    /// Removes the focused grid row, and its folder entry when the row is a folder, then trims
    /// exportedRecipeGuids to the recipes still listed and runs the product scan again with
    /// progress.
    /// </summary>
    private async void RepositoryItemButtonEditRemoveButtonClick(object sender, ButtonPressedEventArgs e)
    {
        int focusedRowHandle;
        try
        {
            // A failure reading the focused row is treated as "no row", which skips the rest of
            // the method.
            focusedRowHandle = gridViewRecipes.FocusedRowHandle;
        }
        catch (Exception)
        {
            focusedRowHandle = -1;
        }

        var dataTable = (DataTable)gridControlRecipes.DataSource;
        if (focusedRowHandle >= 0 && dataTable is { Rows: not null } && dataTable.Rows.Count > focusedRowHandle)
        {
            var row = gridViewRecipes.GetDataRow(focusedRowHandle);
            // For a folder row, the dictionary entry is found by Folder_OID. The first match is
            // removed so its recipes leave the export set.
            if (row[1].ToString().Equals(TextRes.Folder) && Guid.TryParse(row[0].ToString(), out var folderOid))
            {
                FolderDS.FolderRow? folderDsRow = null;
                foreach (var keyValuePair in folderRecipesDictionary)
                {
                    if (keyValuePair.Key.Folder_OID == folderOid)
                    {
                        folderDsRow = keyValuePair.Key;
                        break;
                    }
                }

                if (folderDsRow != null && folderRecipesDictionary.ContainsKey(folderDsRow))
                {
                    folderRecipesDictionary.Remove(folderDsRow);
                }
            }

            // Deleting first lets GetRecipesFromDatasource see the grid without the row and update
            // the counts.
            gridViewRecipes.DeleteRow(focusedRowHandle);
            var remainingRecipeOids = GetRecipesFromDatasource().Result.Select(r => r.Result_OID).ToHashSet();
            exportedRecipeGuids.RemoveAll(oid => !remainingRecipeOids.Contains(oid));
            try
            {
                // The rescan can still throw the message-coded cancellations. Each catch clears
                // the whole list through OnAddRecipesOperationCanceledException.
                await SetProductsAndSubProductsAsync(progressAddRecipes, cancellationTokenAddRecipes);
            }
            catch (OperationCanceledException ex)
            {
                Log.Info(ex);
                OnAddRecipesOperationCanceledException();
            }
            catch (AggregateException exceptions)
            {
                foreach (var ex in exceptions.InnerExceptions)
                {
                    if (ex.GetType() == typeof(OperationCanceledException))
                    {
                        Log.Info(exceptions);
                        OnAddRecipesOperationCanceledException();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                CancelAddRecipes();
                OnAddRecipesOperationCanceledException();
                MessageBoxHelper.Instance.Error(ex.Message);
            }
        }
    }

    /// <summary>
    /// The export and cancel buttons always take opposite enabled states.
    /// </summary>
    private void EnableOrDisableExportButton(bool enable)
    {
        simpleButtonExportRecipes.Enabled = enable;
        simpleButtonCancel.Enabled = !enable;
    }

    /// <summary>
    /// During an add, the add button is off and the cancel, progress bar and status label are on.
    /// Afterwards it is the other way round.
    /// </summary>
    private void EnableOrDisableAddRecipesExportButton(bool enable)
    {
        simpleButtonAddRecipes.Enabled = enable;
        simpleButtonCancelAddRecipes.Enabled = !enable;
        progressBarControlRecipeSelection.Visible = !enable;
        labelControlProgressStatusAddRecipe.Visible = !enable;
    }

    /// <summary>
    /// Resets after any export failure. A fresh CancellationTokenSource is needed, because the old
    /// one may be cancelled and would stop the next export at once.
    /// </summary>
    private void OnOperationCanceledException()
    {
        fileStream?.Close();
        tasklist.Clear();
        cancellationTokenSource = new CancellationTokenSource();

        EnableOrDisableExportButton(true);
        EnableOrDisableButtonsOnExport(true);
        ResetProgressBar();
        ResetLoadRecipesProgressBar();
    }

    /// <summary>
    /// Resets after any add failure or cancel. The token source and its cached token are both
    /// replaced, and the recipe list is cleared.
    /// </summary>
    private void OnAddRecipesOperationCanceledException()
    {
        tasklist.Clear();
        cancellationTokenSourceAddRecipes = new CancellationTokenSource();
        cancellationTokenAddRecipes = cancellationTokenSourceAddRecipes.Token;

        EnableOrDisableAddRecipesExportButton(true);
        EnableOrDisableButtonsOnRecipeLoad(true);
        ResetAddRecipesProgressBar();
        ClearRecipes();
    }

    /// <summary>
    /// Calls the handler directly with zeros, so the bar drops to 0 right away on the calling
    /// thread.
    /// </summary>
    private void ResetProgressBar()
    {
        ProgressChanged(new ProgressInformation(TextRes.Progress + @":", null, 0, 0, 0));
    }

    private void ResetAddRecipesProgressBar()
    {
        ProgressAddRecipes(new ProgressInformation(TextRes.Progress + @":", null, 0, 0, 0));
    }

    private void ResetLoadRecipesProgressBar()
    {
        ProgressLoadRecipes(new ProgressInformation(TextRes.Progress + @":", null, 0, 0, 0));
    }

    /// <summary>
    /// Shortens only the last path segment, and only when it is longer than length + 4. The base
    /// name then keeps at most its first 8 characters and the extension after the last dot is
    /// kept. For example, "C:\out\recipes_export.pro" becomes "C:\out\recipes_.pro", while
    /// "C:\out\short.pro" is returned as is.
    /// </summary>
    private string TrimFilenameInPath(string path, int length)
    {
        var directories = path.Replace("/", @"\").Split('\\');

        var povratak = "";
        if (directories[^1].Length > length + 4)
        {
            for (var i = 0; i < directories.Length; i++)
            {
                if (i == directories.Length - 1)
                {
                    var fileName = Path.GetFileNameWithoutExtension(directories[i]);
                    povratak += fileName[..Math.Min(8, fileName.Length)] + Path.GetExtension(directories[i]) + "\\";
                }
                else
                {
                    povratak += directories[i] + "\\";
                }
            }

            povratak = povratak.TrimEnd('\\');
        }
        else
        {
            povratak = path;
        }

        return povratak;
    }

    /// <summary>
    /// Has an effect only while AdvancedSettingsEnabled is true. The dialog starts with the current
    /// values, and only OK copies them back. The new values apply from the next export.
    /// </summary>
    private void simpleButtonAdvancedSettings_Click(object sender, EventArgs e)
    {
        if (AdvancedSettingsEnabled)
        {
            var exportToolsAdvancedSettingsForm = new ExportToolsAdvancedSettingsForm
            {
                FilterSetPackageSize = filterSetPackageSize,
                RecipeQueueSize = recipeQueueSize,
                CacheLimitSize = cacheLimitSize,
                DisableTempFiles = disableTempFiles
            };
            // The labels are refreshed together with the fields, so the visible values match what
            // the next export uses.
            if (exportToolsAdvancedSettingsForm.ShowDialog() == DialogResult.OK)
            {
                filterSetPackageSize = exportToolsAdvancedSettingsForm.FilterSetPackageSize;
                recipeQueueSize = exportToolsAdvancedSettingsForm.RecipeQueueSize;
                cacheLimitSize = exportToolsAdvancedSettingsForm.CacheLimitSize;
                disableTempFiles = exportToolsAdvancedSettingsForm.DisableTempFiles;
                labelControlFSPSValue.Text = filterSetPackageSize.ToString();
                labelControlRQSValue.Text = recipeQueueSize.ToString();
                labelControlCLSValue.Text = cacheLimitSize.ToString();
            }
        }
    }

    /// <summary>
    /// Returns false at the first can whose colorant set is null or not among the loaded recipes'
    /// sets. An empty dictionary gives true.
    /// </summary>
    private bool AreSelectedCansValid(Dictionary<CanData, bool> canDictionary)
    {
        var canValid = true;

        foreach (var canDictionaryEntry in canDictionary)
        {
            var canData = canDictionaryEntry.Key;
            if (canData.ColorantSetOid != null)
            {
                var colorantSetGuid = (Guid)canData.ColorantSetOid;
                if (colorantSets.FirstOrDefault(cs => cs.Oid == colorantSetGuid) == null)
                {
                    canValid = false;
                    break;
                }
            }
            else
            {
                canValid = false;
                break;
            }
        }

        return canValid;
    }

    /// <summary>
    /// Keeps each can whose colorant set belongs to a loaded recipe, in the cans order by
    /// TotalAmount. With colorantSets empty, the result is empty.
    /// </summary>
    private void SetCansByColorantSet()
    {
        var canList = new List<CanData>();
        foreach (var canData in cans)
        {
            foreach (var colorantSet in colorantSets)
            {
                if (canData.ColorantSetOid == colorantSet.Oid)
                {
                    canList.Add(canData);
                }
            }
        }

        // All six controls receive the same list instance.
        lock (canListLockObject)
        {
            prismaProConfigurationControl.CanList = canList;
            italtintoConfigurationControl.CanList = canList;
            belvitoShopConfigurationControl.CanList = canList;
            largoConfigurationControl.CanList = canList;
            selveraConfigurationControl.CanList = canList;
            heroConfigurationControl.CanList = canList;
        }
    }

    /// <summary>
    /// For each distinct product folder, finds the can folder that has the same path. It then maps
    /// that product's child recipe folders to the can folder. Returns false when no can folder is
    /// found, and warns about paths without one. The map is stored in
    /// RecipeFolderOidCanFolderOidDict for the selveraPaintExporter.
    /// </summary>
    private async Task<bool> SetCansByFolderStructure(List<Folder> recipeFolders)
    {
        var recipeFolderGuids = new List<Guid>();
        var canList = new List<CanData>();
        var recipeFolderOidCanFolderOidDict = new Dictionary<Guid, Guid>();

        // With no product folders, the method skips the lookup and still returns true, giving the
        // controls an empty can list.
        if (recipeFolders is { Count: > 0 })
        {
            var canDataFilter = new CanDataFilterSet();
            var notFoundCanPaths = string.Empty;
            foreach (var productFolder in recipeFolders)
            {
                // recipeFolderGuids records the product folders already resolved. A folder whose
                // can folder was not found is not recorded, so it is searched again if it appears
                // twice.
                if (!recipeFolderGuids.Contains(productFolder.Oid))
                {
                    var productFolderPath =
                        await folderRepository.GetFolderPathAsync(productFolder.Oid, cancellationTokenSource.Token);
                    var canFolder = await folderRepository.TryGetFolderFromPathAsync(
                        ServiceLocator.ObjectFactory.Create<IUserState>(), productFolderPath, FolderType.Can,
                        cancellationTokenSource.Token);
                    // Missing paths are gathered and shown in one warning after the loop.
                    if (canFolder == null)
                    {
                        notFoundCanPaths = $"{notFoundCanPaths}{productFolderPath}, ";
                    }
                    else
                    {
                        // Every child folder of the product points to the same can folder.
                        foreach (var recipeFolder in productFolder.AbstractChildFolders)
                        {
                            recipeFolderOidCanFolderOidDict.Add(recipeFolder.Oid, canFolder.Oid);
                        }

                        canDataFilter.AddFolderPks(canFolder.Oid);
                        recipeFolderGuids.Add(productFolder.Oid);
                    }
                }
            }

            // No matching can folder at all makes the caller throw the no-cans cancellation.
            if (canDataFilter.FolderPk == null || canDataFilter.FolderPk.Count == 0)
            {
                return false;
            }

            // Some can folders were found. The export can continue, with a warning listing the
            // missing paths.
            if (!string.IsNullOrEmpty(notFoundCanPaths))
            {
                MessageBoxHelper.Instance.Warning($"{TextRes.CouldNotFindFollowingCans} {notFoundCanPaths.Trim().TrimEnd(',')}");
            }

            var canDataFromFolderStructure = (await canDataRepository
                    .GetByFilterAsync(canDataFilter, cancellationTokenAddRecipes).ConfigureAwait(true)).OrderBy(c => c.TotalAmount)
                .ToList();

            // The caller reaches this only with the status permission, so canList stays empty
            // here. What is kept is the recipe-folder-to-can-folder map handed to the Selvera
            // exporter.
            if (!hasBelvatiaPermission)
            {
                foreach (var canDataItem in canDataFromFolderStructure)
                {
                    foreach (var colorantSet in colorantSets)
                    {
                        if (canDataItem.ColorantSetOid == colorantSet.Oid)
                        {
                            canList.Add(canDataItem);
                        }
                    }
                }
            }
        }

        lock (canListLockObject)
        {
            prismaProConfigurationControl.CanList = canList;
            italtintoConfigurationControl.CanList = canList;
            belvitoShopConfigurationControl.CanList = canList;
            largoConfigurationControl.CanList = canList;
            selveraConfigurationControl.HasBelvatiaPermission = hasBelvatiaPermission;
            selveraConfigurationControl.CanList = canList;
            // Set together with the can lists. StartSelveraRecipeExportAsync reads it when the
            // export starts.
            RecipeFolderOidCanFolderOidDict = recipeFolderOidCanFolderOidDict;

            heroConfigurationControl.CanList = canList;
            return true;
        }
    }

	/// <summary>
	/// Hidden from designer serialization. It is null until SetCansByFolderStructure has run.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public Dictionary<Guid, Guid> RecipeFolderOidCanFolderOidDict { get; set; }

	/// <summary>
	/// When every grid column is hidden, the main display columns are turned on again. colOid and
	/// colParentFolder stay hidden.
	/// </summary>
	private void ExportToolsForm_Load(object sender, EventArgs e)
	{
		var isColumnVisible = false;
		foreach (GridColumn gridColumn in gridViewRecipes.Columns)
		{
			if (gridColumn.Visible)
			{
				isColumnVisible = true;
				break;
			}
		}

		if (!isColumnVisible)
		{
			colColorPreview.Visible = true;
			colName.Visible = true;
			colCoordL.Visible = true;
			colCoordA.Visible = true;
			colCoordB.Visible = true;
			colCoordC.Visible = true;
			colCoordH.Visible = true;
			colRecipeAmount.Visible = true;
			colRemoveRecipe.Visible = true;
		}
	}
}
