/*
 * Collects JB5 sources, either as loaded files copied into in-memory streams or as a local folder
 * tree, and lets the user pick a ColorQuality target folder and an optional color quality
 * template. ImportCommandAsync switches the button states and calls ImportAsync. ImportAsync
 * checks that a source and a target are set, resolves the target folder path and feeds each source
 * stream to ImportJb5Async, which passes the current dry-run, overwrite and template settings to
 * the JB5 importer. Messages and progress go to the shared LogViewModel, and UpdateProtocol and
 * UpdateProgress serialize their writes on one lock. A finished run that is not a dry run clears
 * every selection, and Dispose releases the token source and the buffered streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.ImportExport.Jb5;

/// <summary>
/// ViewModel for JB5 importer.
/// </summary>
public class Jb5ImporterViewModel : ColibriViewModel, IDisposable
{
    /// <summary>
    /// Both CountJb5Files and ProcessSubDirectoriesAsync use this pattern, so the progress maximum
    /// counts the same files that the folder import visits.
    /// </summary>
    private const string Jb5SearchPattern = "*.jb5";

    /// <summary>
    /// CancelCommand recreates this source, and ImportAsync reads its current token once at the
    /// start of each run.
    /// </summary>
    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource;

    /// <summary>
    /// Progress&lt;T&gt; posts UpdateProgress to the synchronization context captured when the
    /// constructor runs, if there is one.
    /// </summary>
    private readonly IProgress<ProgressInformation> progress;

    private readonly IColibriLogger logger;
    private readonly IFolderRepository folderRepository;
    private readonly IJb5Importer jb5Importer;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly ILibraryUiService libraryUiService;
    private readonly IAppType appType;
    private readonly IWindowsFolderSelectionService windowsFolderSelectionService;
    private readonly IColorQualityRepository colorQualityRepository;
    private LogViewModel logViewModel;
    /// <summary>
    /// Pairs of file name and buffered copy of its content; the view model owns these streams and
    /// disposes them in ResetSourceFiles.
    /// </summary>
    private IList<Tuple<string, MemoryStream>> sourceFiles;
    /// <summary>
    /// Used only when no loaded files are buffered; an empty string counts as no folder.
    /// </summary>
    private string sourceFolder;
    private Folder targetFolder;
    private bool importButtonDisabled;
    private bool cancelButtonDisabled;
    private bool dryRunActive;
    private bool overwriteExistingColorQualityJobs;
    private ColorQuality privateColorQualityTemplate;
    /// <summary>
    /// Snapshot of the token taken by ImportAsync, shared by every file of one run.
    /// </summary>
    private CancellationToken importCancellationToken;
    private volatile LockObject lockProgressObject = new LockObject();

    public Jb5ImporterViewModel(
        IJb5Importer jb5Importer,
        ILibraryUiService libraryUiService,
        IFolderRepository folderRepository,
        IColibriLogger logger,
        LogViewModel lvm,
        IDataBrowserBizService dataBrowserBizService,
        IAppType appType,
        IWindowsFolderSelectionService windowsFolderSelectionService,
        IColorQualityRepository colorQualityRepository)
    {
        this.jb5Importer = jb5Importer;
        this.libraryUiService = libraryUiService;
        this.folderRepository = folderRepository;
        this.logger = logger;
        // Starting state: import is enabled and cancel is disabled until ImportCommandAsync starts
        // a run.
        ImportButtonDisabled = false;
        CancelButtonDisabled = true;
        OverwriteExistingColorQualityJobs = false;
        DryRunActive = false;
        LogViewModel = lvm;
        this.dataBrowserBizService = dataBrowserBizService;
        this.appType = appType;
        this.windowsFolderSelectionService = windowsFolderSelectionService;
        this.colorQualityRepository = colorQualityRepository;
        LogViewModel.ProgressBarEnabled = true;
        LogViewModel.ProgressBarAnimationEnabled = false;
        progress = new Progress<ProgressInformation>(UpdateProgress);
        sourceFiles = new List<Tuple<string, MemoryStream>>();
        colibriCancellationTokenSource = new SelratiaCancellationTokenSource();
    }

    /// <inheritdoc />
    public void Dispose()
    {
        colibriCancellationTokenSource?.Dispose();
        ResetSourceFiles();
    }

    public LogViewModel LogViewModel
    {
        get => logViewModel;
        private set => SetValue(ref logViewModel, value);
    }

    public bool FolderAccessible => !appType.IsWebCase;

    /// <summary>
    /// Not raised by the list itself, so each method that changes sourceFiles must raise
    /// OnPropertyChanged for this name.
    /// </summary>
    public int SourceFilesCount => sourceFiles.Count;

    public string SourceFolder
    {
        get => sourceFolder;
        set => SetValue(ref sourceFolder, value);
    }

    private Folder TargetFolder
    {
        get => targetFolder;
        set
        {
            SetValue(ref targetFolder, value);
            // TargetFolderInputValue is derived from TargetFolder, so it must be announced as
            // well.
            OnPropertyChanged(nameof(TargetFolderInputValue));
        }
    }

    public string TargetFolderInputValue => TargetFolder?.Name;

    public bool ImportButtonDisabled
    {
        get => importButtonDisabled;
        set => SetValue(ref importButtonDisabled, value);
    }

    public bool CancelButtonDisabled
    {
        get => cancelButtonDisabled;
        set => SetValue(ref cancelButtonDisabled, value);
    }

    public bool DryRunActive
    {
        get => dryRunActive;
        set => SetValue(ref dryRunActive, value);
    }

    public bool OverwriteExistingColorQualityJobs
    {
        get => overwriteExistingColorQualityJobs;
        set => SetValue(ref overwriteExistingColorQualityJobs, value);
    }

    public string ColorQualityTemplateName => ColorQualityTemplate?.Name;

    private ColorQuality ColorQualityTemplate
    {
        get => privateColorQualityTemplate;
        set
        {
            privateColorQualityTemplate = value;
            // Assigned without SetValue, so only the derived name is announced to the view.
            OnPropertyChanged(nameof(ColorQualityTemplateName));
        }
    }

    #region Commands

    [RamphastosCommand]
    public async Task SelectTemplateCommandAsync()
    {
        try
        {
            // The chosen element comes back through OpenColorQualityOrTemplateHandler.
            await libraryUiService.SelectColorQualityOrTemplateFromModalLibraryAsync(
                this,
                OpenColorQualityOrTemplateHandler,
                null, cancellationToken: RamphastosCancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException e)
        {
            logger.Debug(e);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    private async Task OpenColorQualityOrTemplateHandler(object sender, ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgs)
    {
        try
        {
            // Only the first selected element is used; any further selection is ignored.
            var selectedJobOrTemplate = elementSelectedEventArgs.Elements.FirstOrDefault();

            if (selectedJobOrTemplate == null)
            {
                logger.Debug("No ColorQuality job/template selected.");
                RamphastosMessageBox.Show(LiteralsResx.EMPTY, "", MessageBoxButtons.Ok);
                return;
            }

            // If the loaded element is not a ColorQuality, a message is shown and the previous
            // template stays in place.
            if (await dataBrowserBizService.LoadElementAsync(selectedJobOrTemplate, RamphastosCancellationToken).ConfigureAwait(false) is not ColorQuality selectedTemplate)
            {
                RamphastosMessageBox.Show(LiteralsResx.EMPTY, "", MessageBoxButtons.Ok);
                logger.Debug("No template selected.");
                return;
            }

            // The template is read again from the repository by its Oid, and that result is passed
            // unchanged to every file of later imports.
            ColorQualityTemplate = await colorQualityRepository.GetSingleAsync(selectedTemplate.Oid, RamphastosCancellationToken);

            LogViewModel.AppendToLog(string.Format(LiteralsResx.Template0Selected, ColorQualityTemplateName), false);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    /// <summary>
    /// Load stream
    /// </summary>
    /// <param name="parameters">the loaded jb5 file.</param>
    public async Task OnJb5FileLoadAsync(IList<FileLoadResult> parameters)
    {
        try
        {
            // Load all files a byte streams
            foreach (var jb5File in parameters)
            {
                // Each file is copied into its own MemoryStream, so the caller's stream can be
                // disposed right after the copy.
                var jb5Stream = new MemoryStream();
                var jb5Filestream = jb5File.Filestream;
                // Rewinding before the copy reads the whole file even if the stream was read
                // before; rewinding the copy lets the import start at byte 0.
                jb5Filestream.Position = 0;
                await jb5Filestream.CopyToAsync(jb5Stream).ConfigureAwait(true);
                jb5Stream.Flush();
                jb5Stream.Position = 0;
                // Files are appended and not checked for duplicates, so loading the same file
                // twice imports it twice.
                sourceFiles.Add(new Tuple<string, MemoryStream>(jb5File.Filename, jb5Stream));
                UpdateProtocol(string.Format(LiteralsResx.LoadedFile0, jb5File.Filename));
                jb5File.Filestream.Dispose();
            }

            // If a copy throws, the earlier files stay buffered but this notification is skipped.
            OnPropertyChanged(nameof(SourceFilesCount));
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    [RamphastosCommand]
    public void Jb5FolderLoadCommand()
    {
        try
        {
            if (!FolderAccessible)
            {
                // Thrown so the catch below shows it as an error; in the web case only loaded
                // files can be imported.
                throw new InvalidOperationException("Folder load only possible in local version.");
            }

            var selectedFolderPath = windowsFolderSelectionService.ShowDialogAndGetSelectedFolderPath();
            // An empty path means the dialog was closed without a choice, so the previous
            // SourceFolder is kept.
            if (string.IsNullOrEmpty(selectedFolderPath))
            {
                return;
            }

            SourceFolder = selectedFolderPath;

            UpdateProtocol(string.Format(LiteralsResx.Folder0Selected, selectedFolderPath));
        }
        catch (OperationCanceledException e)
        {
            logger.Debug(e);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    [RamphastosCommand]
    public void ResetSelection()
    {
        // Read before the reset so the message reports how many files were removed.
        var numberOfRemovedFiles = sourceFiles.Count;
        ResetSourceFiles();
        // Set to an empty string, which ImportAsync treats the same as no folder.
        SourceFolder = "";
        TargetFolder = null;
        ColorQualityTemplate = null;
        UpdateProtocol(string.Format(LiteralsResx.NFilesRemoved, numberOfRemovedFiles));
        OnPropertyChanged(nameof(SourceFilesCount));
    }

    [RamphastosCommand]
    public async Task ImportCommandAsync()
    {
        try
        {
            ImportButtonDisabled = true;
            CancelButtonDisabled = false;
            // The 200 ms wait uses the view's cancellation token, not the import token that
            // CancelCommand recreates.
            await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), RamphastosCancellationToken).ConfigureAwait(false);
            await ImportAsync().ConfigureAwait(true);
        }
        catch (OperationCanceledException e)
        {
            logger.Debug(e);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
        finally
        {
            // Runs after success, error or cancellation, so the buttons always return to their
            // idle state.
            ImportButtonDisabled = false;
            CancelButtonDisabled = true;
        }
    }

    [RamphastosCommand]
    public void CancelCommand()
    {
        // ImportAsync takes the token once per run, so every remaining file of that run sees
        // this cancellation.
        colibriCancellationTokenSource.RecreateToken();
    }

    #endregion

    #region Methods

    private void UpdateProtocol(string status)
    {
        // Shares the lock with UpdateProgress, so a message and a progress update never write to
        // the log at the same time.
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

    [RamphastosCommand]
    public async Task SelectTargetFolderCommandAsync()
    {
        try
        {
            await SelectTargetFolderAsync().ConfigureAwait(false);
        }
        catch (OperationCanceledException e)
        {
            logger.Debug(e);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    private async Task SelectTargetFolderAsync()
    {
        // Only ColorQuality folders are offered, and the choice comes back through
        // OnTargetFolderSelected.
        await libraryUiService.SelectFolderFromModalLibraryAsync(
            this,
            OnTargetFolderSelected,
            [FolderType.ColorQuality],
            null, cancellationToken: RamphastosCancellationToken).ConfigureAwait(false);
    }

    private async Task OnTargetFolderSelected(object sender, FolderSelectedEventArgs folderSelectedEventArgs)
    {
        try
        {
            if (folderSelectedEventArgs.Folder == null)
            {
                RamphastosMessageBox.Show(LiteralsResx.NO_FOLDER_SELECTED, LiteralsResx.WARNING, MessageBoxButtons.Ok);
                return;
            }

            // The cast yields null if the loaded element is not a Folder, and
            // ProcessSelectionInModalDialog then shows the no-folder message.
            var selectedElement = await dataBrowserBizService.LoadElementAsync(typeof(Folder), folderSelectedEventArgs.Folder.Oid, RamphastosCancellationToken).ConfigureAwait(false) as Folder;

            ProcessSelectionInModalDialog(selectedElement);
        }
        catch (OperationCanceledException e)
        {
            logger.Debug(e);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    private void ProcessSelectionInModalDialog(Folder selectedElement)
    {
        // Assigned before the checks below, so a folder of another type stays set after the
        // message; ImportAsync checks only for null.
        TargetFolder = selectedElement;

        if (TargetFolder == null)
        {
            RamphastosMessageBox.Show(LiteralsResx.NO_FOLDER_SELECTED, "", MessageBoxButtons.Ok);
            return;
        }

        if (TargetFolder.FolderTypeClass != FolderType.ColorQuality)
        {
            logger.Debug("Selected Folder is not of type ColorQuality.");
            RamphastosMessageBox.Show(LiteralsResx.INVALID, "", MessageBoxButtons.Ok);
            return;
        }

        LogViewModel.AppendToLog(string.Format(LiteralsResx.TargetFolder0Selected, TargetFolderInputValue), false);
    }

    private async Task ImportAsync()
    {
        // Each run starts with an empty log, so the protocol shows only the current run.
        LogViewModel.ClearLog();
        // Taken once per run; after CancelCommand recreates the source, the next run gets the new
        // token.
        importCancellationToken = colibriCancellationTokenSource.CancellationTokenSource.Token;
        int numberOfFiles = sourceFiles.Count;

        // Example: no loaded files and SourceFolder "" after ResetSelection gives this message and
        // no import.
        if (numberOfFiles == 0 && string.IsNullOrEmpty(SourceFolder))
        {
            UpdateProtocol(LiteralsResx.PleaseSelectSourceFilesForFolders);
            return;
        }

        if (TargetFolder == null)
        {
            UpdateProtocol(LiteralsResx.PleaseSelectTargetFolder);
            return;
        }

        UpdateProtocol(LiteralsResx.ImportStarted);
        // Counts only buffered files, so a folder import reports 0 here.
        UpdateProtocol(Environment.NewLine + string.Format(LiteralsResx.NFilesSelected, numberOfFiles));
        // Resolved once; folder imports add a subdirectory name to this path for each level.
        var colibriTargetFolderPath = await folderRepository.GetFolderPathAsync(TargetFolder.Oid, RamphastosCancellationToken).ConfigureAwait(false);
        LogViewModel.CurrentItem = 0;
        LogViewModel.HasErrors = false;
        LogViewModel.ProgressBarEnabled = true;
        int totalNumberOfImportedFiles = 0;

        // Buffered files take precedence, so SourceFolder is ignored whenever any file is loaded.
        if (numberOfFiles > 0)
        {
            // From multi select
            LogViewModel.MaxNumItems = numberOfFiles;

            foreach (var jb5SourceFileAndStream in sourceFiles)
            {
                try
                {
                    LogViewModel.CurrentItem++;
                    jb5SourceFileAndStream.Item2.Position = 0;
                    // The OR keeps HasErrors true once any file's import returns true, and the
                    // later files cannot reset it.
                    LogViewModel.HasErrors |= await ImportJb5Async(jb5SourceFileAndStream.Item2, jb5SourceFileAndStream.Item1, colibriTargetFolderPath).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (importCancellationToken.IsCancellationRequested)
                {
                    // Only cancellation of this run ends the loop; the exception reaches
                    // ImportCommandAsync, so the summary toast and the reset below are skipped.
                    throw;
                }
                catch (Exception e)
                {
                    // Any other failure, including an OperationCanceledException from another
                    // token, is logged for this file and the loop goes on to the next one.
                    logger.ErrorFormat("Error during import of file '{0}'. Problem: '{1}'.", jb5SourceFileAndStream.Item1, e);
                    ShowErrorAndLogDetails(logger, e);
                    UpdateProtocol($"{LiteralsResx.ERROR}:{jb5SourceFileAndStream.Item1}");
                    LogViewModel.HasErrors = true;
                }
            }
            // Counts every buffered file, including any that failed.
            totalNumberOfImportedFiles = numberOfFiles;
        }
        else if (SourceFolder != null)
        {
            // From folder selection
            LogViewModel.MaxNumItems = 0;
            var rootDirectory = new DirectoryInfo(SourceFolder);
            // Counted first so the progress maximum is known before CurrentItem starts to rise.
            LogViewModel.MaxNumItems = CountJb5Files(rootDirectory);
            totalNumberOfImportedFiles = await ProcessSubDirectoriesAsync(rootDirectory, colibriTargetFolderPath).ConfigureAwait(false);
        }

        // Import is completed
        if (DryRunActive)
        {
            // After a dry run the selections are kept, so the same sources can then be imported
            // for real.
            UpdateProtocol(Environment.NewLine + LiteralsResx.DryRunFinished);
        }
        else
        {
            // The final progress update fills the bar before ResetSelection disposes the streams
            // and clears the source, target and template.
            UpdateProgress(new ProgressInformation(Environment.NewLine + LiteralsResx.DONE, ProgressInfoType.Ok, 0, 100, 100));
            ResetSelection();
        }

        var toastrMessage = LiteralsResx.IMPORT + " " + LiteralsResx.DONE;
        // Example: after three files the title ends with the localized all-files label followed by
        // ": 3)".
        var toastrTitle = LiteralsResx.IMPORT + " " + LiteralsResx.DONE + " (" + LiteralsResx.ALL_FILES + ": " + totalNumberOfImportedFiles + ")";
        CreateToastr(toastrTitle, toastrMessage, ToastModel.ToastrTypeEnum.Success, ToastModel.ToastrMessageTypeEnum.ToastSuccess);
    }

    private async Task<bool> ImportJb5Async(Stream jb5Stream, string jobName, string targetFolderPath)
    {
        // Checked before each file, so a cancel stops the run before the next file starts, not
        // during the current one.
        importCancellationToken.ThrowIfCancellationRequested();
        // The dry-run, overwrite and template values are read at each call, so a change during a
        // run applies to the files that remain.
        return await jb5Importer.ImportIntoDbAsColorQualityAsync(
            jb5Stream,
            jobName,
            targetFolderPath,
            DryRunActive,
            OverwriteExistingColorQualityJobs,
            ColorQualityTemplate,
            importCancellationToken,
            progress).ConfigureAwait(true);
    }

    /// <summary>
    /// Clears files and creates a new list.
    /// </summary>
    private void ResetSourceFiles()
    {
        // Each buffered stream is disposed before the list is emptied and replaced with a new one.
        foreach (var jb5SourceFileAndStream in sourceFiles)
        {
            jb5SourceFileAndStream.Item2.Dispose();
        }

        sourceFiles.Clear();
        sourceFiles = new List<Tuple<string, MemoryStream>>();
    }

    /// <summary>
    /// Imports the files of a directory before its subdirectories, mapping each subdirectory to the
    /// parent target path plus "/" and its name; with no try/catch here, one failing file ends the
    /// whole folder import.
    /// </summary>
    private async Task<int> ProcessSubDirectoriesAsync(DirectoryInfo root, string colibriTargetFolderPath)
    {
        int nrImportedFiles = 0;

        foreach (FileInfo jb5File in root.GetFiles(Jb5SearchPattern))
        {
            // Opened read-only and disposed as soon as its import returns.
            using (var jb5Stream = new FileStream(jb5File.FullName, FileMode.Open, FileAccess.Read))
            {
                // Uses the backing field, which holds the same LogViewModel as the property.
                logViewModel.CurrentItem++;
                LogViewModel.HasErrors |= await ImportJb5Async(jb5Stream, jb5File.Name, colibriTargetFolderPath).ConfigureAwait(false);
                // Counted whenever the importer returns, whatever result it gave.
                nrImportedFiles++;
            }
        }

        DirectoryInfo[] cDirs = root.GetDirectories();
        foreach (var subDirectory in cDirs)
        {
            string newColibriTargetFolderPath = colibriTargetFolderPath + "/" + subDirectory.Name;
            // Example: a source file in A/B under the root is imported into the target path
            // followed by "/A/B".
            nrImportedFiles += await ProcessSubDirectoriesAsync(subDirectory, newColibriTargetFolderPath).ConfigureAwait(false);
        }

        return nrImportedFiles;
    }

    /// <summary>
    /// Recurses over the same tree with the same pattern as ProcessSubDirectoriesAsync, so the
    /// counts agree unless the files change between the two passes.
    /// </summary>
    private static int CountJb5Files(DirectoryInfo root)
    {
        int nrFiles = root.GetFiles(Jb5SearchPattern).Length;

        DirectoryInfo[] cDirs = root.GetDirectories();

        foreach (var subDirectory in cDirs)
        {
            nrFiles += CountJb5Files(subDirectory);
        }

        return nrFiles;
    }

    #endregion
}
