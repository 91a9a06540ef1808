/*
 * Drives an IFRX recipe import screen where the user supplies parsed source files through
 * OnIfrxFileLoad or a source folder, picks a colormatch template and a target folder, then runs
 * the import. ImportAsync checks these inputs in order, resolves the target folder path, and hands
 * either the loaded InkFormulation list or the folder tree to IfrxSubFileService, which forwards
 * each file to the recipe importer. Log lines and progress reports all go to LogViewModel under
 * one shared lock, and ImportCommand flips the button flags around each run. A finished run that
 * is not a dry run clears the files, folder, template and target.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ImportExport.Ifrx;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Localization;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using System;
using System.IO;
using System.Linq;

namespace Selratia.Ui.ImportExport.Ifrx;
public class IfrxRecipeImporterViewModel : ColibriViewModel, IDisposable
{
    private readonly ILibraryUiService libraryUiService;
    private readonly IfrxSubFileService ifrxFileService;
    private readonly IColibriLoggerSingleton logger;
    private readonly IFolderRepository folderRepository;
    private readonly IIfrxRecipeImporter ifrxRecipeImporter;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly IAppType appType;
    /// <summary>
    /// Parsed files waiting for import, appended by OnIfrxFileLoad and emptied only by
    /// ResetSourceFiles; when it holds anything, ImportAsync imports these and ignores
    /// SourceFolder.
    /// </summary>
    private readonly List<InkFormulation> sourceFiles = new List<InkFormulation>();
    private readonly IWindowsFolderSelectionService windowsFolderSelectionService;
    private readonly IProgress<ProgressInformation> progress;
    /// <summary>
    /// Its token is passed to the delay and to every IfrxSubFileService call, so CancelCommand acts
    /// only on those steps; file reading, folder path lookup and template or folder loading use
    /// RamphastosCancellationToken instead.
    /// </summary>
    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource;

    public IfrxRecipeImporterViewModel(
        LogViewModel lvm,
        ILibraryUiService libraryUiService,
        IColibriLoggerSingleton logger,
        IFolderRepository folderRepository,
        IIfrxRecipeImporter ifrxRecipeImporter,
        IfrxSubFileService ifrxFileService,
        IDataBrowserBizService dataBrowserBizService,
        IAppType appType,
        IWindowsFolderSelectionService windowsFolderSelectionService)
    {
        // Starting state matches the finally block of ImportCommand: import allowed, cancel not.
        ImportButtonDisabled = false;
        CancelButtonDisabled = true;

        this.libraryUiService = libraryUiService;
        this.logger = logger;
        this.folderRepository = folderRepository;
        this.ifrxRecipeImporter = ifrxRecipeImporter;
        this.ifrxFileService = ifrxFileService;
        this.dataBrowserBizService = dataBrowserBizService;
        this.appType = appType;
        this.windowsFolderSelectionService = windowsFolderSelectionService;


        LogViewModel = lvm;
        LogViewModel.ProgressBarEnabled = true;
        LogViewModel.ProgressBarAnimationEnabled = false;

        // Progress<T> captures the SynchronizationContext current at construction, so
        // UpdateProgress calls are posted there even when the importer reports from a pool thread.
        progress = new Progress<ProgressInformation>(UpdateProgress);
        colibriCancellationTokenSource = new SelratiaCancellationTokenSource();
    }

    public LogViewModel LogViewModel
    {
        get => logViewModel;
        private set => SetValue(ref logViewModel, value);
    }
    #region ICommands
    private LogViewModel logViewModel;
    private RamphastosVoidCommand onIfrxFolderLoadCommand;
    private RamphastosVoidCommand importCommand;
    private RamphastosVoidCommand cancelCommand;
    private RamphastosVoidCommand selectTargetFolderCommand;
    private RamphastosVoidCommand selectTemplateCommand;
    private RamphastosVoidCommand resetSourceFilesCommand;
    /// <summary>
    /// Each command is built on first access: the backing field goes by ref to CreateCommand, and
    /// once it is non-null the ?? returns it. Handlers wrap their work in try/catch so failures are
    /// shown and logged.
    /// </summary>
    public RamphastosVoidCommand OnIfrxFolderLoadCommand => onIfrxFolderLoadCommand ?? CreateCommand(ref onIfrxFolderLoadCommand, () =>
    {
        try
        {
            OnIfrxFolderLoad();
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.Ui, "OnIfrxFolderLoadCommand");
        }
    });

    public RamphastosVoidCommand ImportCommand => importCommand ?? CreateCommand(ref importCommand, async () =>
    {
        try
        {
            // The flags are flipped before the first await, and finally restores them on every
            // exit, including the early returns in ImportAsync when an input is missing.
            ImportButtonDisabled = true;
            CancelButtonDisabled = false;
            // ConfigureAwait(true) resumes on the captured context, so the catch and finally
            // blocks set bound properties there.
            await ImportAsync().ConfigureAwait(true);
        }
        catch (OperationCanceledException)
        {
            logger.Debug("Import cancelled.");
            // Cancellation surfaces as OperationCanceledException from the awaited steps and is
            // shown as a cancelled progress entry instead of an error dialog.
            progress?.Report(new ProgressInformation(LiteralsResx.ImportCancelledByUser, ProgressInfoType.Cancelled, 0, 100, 100));
        }
        catch (Exception e)
        {
            // Exceptions carrying a user-facing Reason also put that text into the progress log;
            // every exception still goes to ShowErrorAndLogDetails.
            if (e is IUserFriendlyException ufe)
            {
                progress?.Report(new ProgressInformation(LiteralsResx.ERROR + ":" + ufe.Reason, ProgressInfoType.Error, 0, 100, 100));
            }
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.Ui, "ImportCommand");
        }
        finally
        {
            ImportButtonDisabled = false;
            CancelButtonDisabled = true;
        }
    });
    public RamphastosVoidCommand CancelCommand => cancelCommand ?? CreateCommand(ref cancelCommand, () =>
    {
        try
        {
            Cancel();
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.Ui, "CancelCommand");
        }
    });
    public RamphastosVoidCommand SelectTargetFolderCommand => selectTargetFolderCommand ?? CreateCommand(ref selectTargetFolderCommand, async () =>
    {
        try
        {
            // Unlike the template command, this awaits with ConfigureAwait(false), so the catch
            // block is not bound to resume on the captured context.
            await SelectTargetFolderAsync().ConfigureAwait(false);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.Ui, "SelectTargetFolderCommand");
        }
    });
    public RamphastosVoidCommand SelectTemplateCommand => selectTemplateCommand ?? CreateCommand(ref selectTemplateCommand, async () =>
    {
        try
        {
            await SelectTemplateAsync().ConfigureAwait(true);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.Ui, "SelectTemplateCommand");
        }
    });
    public RamphastosVoidCommand ResetSourceFilesCommand => resetSourceFilesCommand ?? CreateCommand(ref resetSourceFilesCommand, () =>
    {
        ResetSourceFiles();
    });
    #endregion

    #region Inputs
    /// <summary>
    /// Access to the user's folders is not allowed in the web case
    /// </summary>
    public bool UserFolderAccessible => !appType.IsWebCase;

    /// <summary>
    /// Number of .ifrx files to be imported
    /// </summary>
    public int SourceFilesCount => sourceFiles.Count;

    /// <summary>
    /// The directory path that contains the .ifrx source files
    /// </summary>
    public string SourceFolder
    {
        get => sourceFolder;
        private set => SetValue(ref sourceFolder, value);
    }
    private string sourceFolder;

    /// <summary>
    /// The name of the selected template
    /// </summary>
    public string TemplateName => template?.Name;
    /// <summary>
    /// Colormatch Template to be used as base of new recipe
    /// </summary>
    private Result template;

    /// <summary>
    /// The name of the target Folder into which the elements will be imported
    /// </summary>
    public string TargetFolderInputValue => targetFolder?.Name;
    /// <summary>
    /// Selected target Folder for the Ifrx import
    /// </summary>
    private Folder targetFolder;

    /// <summary>
    /// true, if the current task is still working
    /// </summary>
    public bool Loading
    {
        get => loading;
        private set => SetValue(ref loading, value);
    }
    private bool loading;
    /// <summary>
    /// Disabled while importing is ongoing
    /// </summary>

    public bool ImportButtonDisabled
    {
        get => importButtonDisabled;
        private set => SetValue(ref importButtonDisabled, value);
    }
    private bool importButtonDisabled;
    public bool CancelButtonDisabled
    {
        get => cancelButtonDisabled;
        private set => SetValue(ref cancelButtonDisabled, value);
    }
    private bool cancelButtonDisabled;
    public bool UsePhysicalSampleAsStandard
    {
        get => usePhysicalSampleAsStandard;
        set => SetValue(ref usePhysicalSampleAsStandard, value);
    }
    private bool usePhysicalSampleAsStandard;
    public bool OverwriteExistingRecipes
    {
        get => overwriteExistingRecipes;
        set => SetValue(ref overwriteExistingRecipes, value);
    }
    private bool overwriteExistingRecipes;
    public bool DryRunActive
    {
        get => dryRunActive;
        set => SetValue(ref dryRunActive, value);
    }
    /// <summary>
    /// Shared by UpdateProtocol and UpdateProgress so log appends and progress updates on
    /// LogViewModel never run at the same time, whichever thread calls them.
    /// </summary>
    private volatile object lockProgressObject = new object();

    private bool dryRunActive;
    #endregion

    #region Customized literals
    public string UsePhysicalSampleAsStandardLabel => string.Format(LiteralsResx.UsePhysicalSampleAs0, CustomizedLiterals.Standard);
    #endregion

    /// <summary>
    /// Each stream is parsed in turn and appended with no duplicate check, so loading the same file
    /// twice imports it twice. If one file fails, those parsed before it stay in sourceFiles and
    /// the rest of the batch is skipped.
    /// </summary>
    public void OnIfrxFileLoad(IList<FileLoadResult> fileLoadResults)
    {
        try
        {
            foreach (var streamAndName in fileLoadResults)
            {
                // Runs the async reader on the thread pool and blocks on Result until it
                // completes, so a failure arrives as an AggregateException and is caught below.
                var ifrx = Task.Run(() => ifrxRecipeImporter.ReadIfrxAsync(streamAndName.Filestream, RamphastosCancellationToken)).Result;

                sourceFiles.Add(ifrx);
                UpdateProtocol(string.Format(LiteralsResx.LoadedFile0, streamAndName.Filename));
            }

            // SourceFilesCount is computed from the list, so bindings refresh only when this is
            // raised explicitly.
            OnPropertyChanged(nameof(SourceFilesCount));
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.Ui, "OnIfrxFileLoad");
        }
    }
    private void OnIfrxFolderLoad()
    {
        // In the web case no folder dialog is shown; the attempt is only logged.
        if (UserFolderAccessible == false)
        {
            logger.Error("UserFolder access not allowed.");
            return;
        }

        string selectedPath = windowsFolderSelectionService.ShowDialogAndGetSelectedFolderPath();

        // Stored without checks; an empty or whitespace path counts as no source folder in
        // ImportAsync.
        SourceFolder = selectedPath;
        UpdateProtocol(string.Format(LiteralsResx.SettingFolderPath0, selectedPath));

    }

    private void UpdateProtocol(string status)
    {
        lock (lockProgressObject)
        {
            LogViewModel.AppendToLog(status, false);
        }
    }

    private void UpdateProgress(ProgressInformation progressInformation)        
    {
        lock (lockProgressObject)
        {
            LogViewModel.UpdateProgress(progressInformation);
        }
    }
    private async Task SelectTemplateAsync()
    {
        Loading = true;
        // The choice is handled in OnColormatchTemplateSelected, passed as the callback; Loading
        // is true only around this await.
        await libraryUiService.SelectColormatchTemplateAsync(this, OnColormatchTemplateSelected, null, RamphastosCancellationToken).ConfigureAwait(false);
        Loading = false;
    }
    private async Task OnColormatchTemplateSelected(object sender, ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric)
    {
        // Only the first selected element is used; an empty selection throws.
        var previewElement = elementSelectedEventArgsGeneric.Elements.FirstOrDefault();
        if (previewElement == null)
        {
            throw new NoElementSelectedException();
        }

        var recipeModelBase = await dataBrowserBizService
             .LoadElementAsync(previewElement, RamphastosCancellationToken)
             .ConfigureAwait(false);
        // Anything that is not a Recipe, or a Recipe without a last sequence result, ends in
        // InvalidOperationException and leaves the previous template in place.
        var result = (recipeModelBase as Recipe)?.LastSequenceResult;

        if (result == null)
        {
            throw new InvalidOperationException($"Loading of '{previewElement.Oid}' failed.");
        }

        template = result;
        OnPropertyChanged(nameof(TemplateName));
        LogViewModel.AppendToLog(string.Format(LiteralsResx.Template0Selected, TemplateName), false);
    }
    private async Task SelectTargetFolderAsync()
    {
        Loading = true;
        await libraryUiService.SelectFolderFromModalLibraryAsync(this, OnTargetFolderSelected, new FolderType[] { FolderType.Result }, null, RamphastosCancellationToken).ConfigureAwait(false);
        Loading = false;
    }

    private async Task OnTargetFolderSelected(object sender, FolderSelectedEventArgs folderSelectedEventArgs)
    {
        // The folder is reloaded by its Oid; if the loaded element is not a Folder, targetFolder
        // becomes null and ImportAsync later reports a missing target folder.
        var folderModelBase = await dataBrowserBizService
            .LoadElementAsync(typeof(Folder), folderSelectedEventArgs.Folder.Oid, RamphastosCancellationToken)
            .ConfigureAwait(false);
        targetFolder = folderModelBase as Folder;
        OnPropertyChanged(nameof(TargetFolderInputValue));
        LogViewModel.AppendToLog(string.Format(LiteralsResx.Folder0Selected, TargetFolderInputValue), false);
    }
    private async Task ImportAsync()
    {
        // Each run starts with an empty log, so the check messages below are the only output when
        // an input is missing.
        LogViewModel.ClearLog();

        // Checks run in a fixed order and each logs and returns without throwing, so only the
        // first missing input is reported; with no source and no template, only MissingSource
        // appears.
        if (sourceFiles.Count == 0 && string.IsNullOrWhiteSpace(SourceFolder))
        {
            UpdateProtocol(LiteralsResx.MissingSource);
            return;
        }

        if (targetFolder == null)
        {
            UpdateProtocol(LiteralsResx.MissingTargetFolder);
            return;
        }

        if (template == null)
        {
            UpdateProtocol(LiteralsResx.MissingColormatchTemplate);
            return;
        }

        logger.Debug("Starting IFRX Import...");
        UpdateProtocol(LiteralsResx.StartingImport);
        UpdateProtocol(Environment.NewLine + string.Format(LiteralsResx.NFilesSelected, sourceFiles.Count));
        // Awaited with the cancellable token and ConfigureAwait(false), so the code after it may
        // continue off the captured context; LogViewModel writes through UpdateProtocol and
        // UpdateProgress are serialized by the lock.
        await SleepService.WaitAsync(TimeSpan.FromMilliseconds(100), colibriCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);

        // Resolved once; IfrxSubFileService appends "/" plus each subdirectory name to it for
        // nested folders.
        string colibriTargetFolderPath = await folderRepository.GetFolderPathAsync(targetFolder.Oid, RamphastosCancellationToken).ConfigureAwait(false);

        // Counters are reset before either branch; CurrentItem rises per file before that file is
        // processed, and HasErrors only accumulates from here on.
        LogViewModel.CurrentItem = 0;
        LogViewModel.HasErrors = false;
        LogViewModel.ProgressBarEnabled = true;

        // Loaded files win: when any exist, SourceFolder is ignored even if it is set.
        if (sourceFiles.Count > 0)
        {
            LogViewModel.MaxNumItems = sourceFiles.Count;

            foreach (var ifrxFile in sourceFiles)
            {
                LogViewModel.CurrentItem++;
                // The non-short-circuit | still awaits ProcessFileAsync after HasErrors is true,
                // so every file is processed; results false, true, false leave HasErrors true.
                LogViewModel.HasErrors = LogViewModel.HasErrors | await ifrxFileService.ProcessFileAsync(
                              ifrxFile,
                              template,
                              colibriTargetFolderPath,
                              UsePhysicalSampleAsStandard,
                              DryRunActive,
                              OverwriteExistingRecipes,
                              LogViewModel,
                              progress,
                              colibriCancellationTokenSource.CancellationTokenSource.Token,
                              LogViewModel.CurrentItem).ConfigureAwait(false);
            }
        }
        else if (!string.IsNullOrWhiteSpace(SourceFolder))
        {
            LogViewModel.MaxNumItems = 0;
            DirectoryInfo rootDirectory = new DirectoryInfo(SourceFolder);
            // The whole tree is counted before processing so MaxNumItems is the total the per-file
            // counter runs up to; 2 files in the root and 3 in a subfolder give 5.
            LogViewModel.MaxNumItems = ifrxFileService.CountIfrxFiles(rootDirectory);
            await ifrxFileService.ProcessSubDirectoriesAsync(
                                                        rootDirectory,
                                                        template,
                                                        colibriTargetFolderPath,
                                                        UsePhysicalSampleAsStandard,
                                                        DryRunActive,
                                                        OverwriteExistingRecipes,
                                                        LogViewModel,
                                                        progress,
                                                        colibriCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);
        }

        // A dry run keeps sources, template and target selected; a real run clears them all
        // through ResetSelection.
        if (DryRunActive)
        {
            UpdateProtocol(Environment.NewLine + LiteralsResx.DryRunFinished);
        }
        else
        {
            UpdateProtocol(Environment.NewLine + LiteralsResx.DONE);
            ResetSelection();
        }
    }
    private void Cancel()
    {
        // Acts on the same source whose token the processing calls received; when those steps
        // observe cancellation, ImportCommand handles the OperationCanceledException.
        colibriCancellationTokenSource.RecreateToken();
    }
    private void ResetSelection()
    {
        ResetSourceFiles();
        // Empty rather than null; ImportAsync treats both alike through IsNullOrWhiteSpace.
        SourceFolder = "";
        template = null;
        OnPropertyChanged(nameof(TemplateName));
        targetFolder = null;
        OnPropertyChanged(nameof(TargetFolderInputValue));
    }

    private void ResetSourceFiles()
    {
        // Captured before Clear so the message reports how many were removed, e.g. 3 loaded files
        // log as 3 removed.
        var numberOfRemovedFiles = SourceFilesCount;
        sourceFiles.Clear();
        OnPropertyChanged(nameof(SourceFilesCount));
        UpdateProtocol(string.Format(LiteralsResx.NFilesRemoved, numberOfRemovedFiles));
    }

    public void Dispose()
    {
        colibriCancellationTokenSource.Dispose();
    }
}
