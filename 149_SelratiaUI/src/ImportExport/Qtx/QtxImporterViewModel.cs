/*
 * Drives the Qtx import page. Uploaded files are buffered into in-memory streams, and the user
 * picks a standard target folder, whose Oid the import later uses. ImportCommand then passes each
 * buffered file to IQtxImporter, along with settings taken from the page's toggles and the
 * spectrum condition from the editor. Messages and progress go to the shared LogViewModel under
 * one lock. Init must run before importing so that the condition editor holds a wildcard starting
 * condition.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Localization;
using Selratia.Domain.Tuples;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.SpectrumConditionsEditor.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ObriLin.Core.Serialization;
using System.Security.Claims;

namespace Selratia.Ui.ImportExport.Qtx;

public class QtxImporterViewModel: ColibriViewModel, IDisposable
{
    private readonly LogViewModel logViewModel;

    /// <summary>
    /// Serializes writes to LogViewModel, because Progress callbacks are posted through the
    /// captured synchronization context or the thread pool and can run alongside import code.
    /// </summary>
    private readonly LockObject lockProgressObject = new();

    private readonly IColibriLogger logger;

    /// <summary>
    /// Created once in the constructor with UpdateProgress as its handler and handed to the
    /// importer for every file.
    /// </summary>
    private readonly IProgress<ProgressInformation> progress;
    private readonly IQtxImporter qtxImporter;
    private readonly ILibraryUiService libraryUiService;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;

    /// <summary>
    /// Source of the token read through the CancellationToken property; each access reads its
    /// current token, so calls made after CancelCommand see whatever token it then holds.
    /// </summary>
    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource;

    private bool loading;
    
    private bool customPropertiesImportAllowed;
    private bool importCustomProperties;

    private readonly bool standardImportAllowed;
    private bool standardsImportEnabled;
    /// <summary>
    /// Kept only so the folder name can be displayed; the import itself uses
    /// standardTargetFolderOid.
    /// </summary>
    private Folder? standardTargetFolder;
    /// <summary>
    /// The default Guid means that no folder has been chosen, and ImportStandardsAsync refuses to
    /// run in that case.
    /// </summary>
    private Guid standardTargetFolderOid;

    private bool dryRunActive;

    /// <summary>
    /// Pairs each uploaded file name with its buffered content; ResetSourceFiles replaces the list
    /// instead of clearing it.
    /// </summary>
    private List<Tuple<string, MemoryStream>> sourceFiles = [];

    private bool importStandards;
    
    private bool importSamples;
    
    private EditSpectrumConditionsViewModel smnxSpectrumConditionViewModel;

    private bool importButtonDisabled;

    private bool cancelButtonDisabled;

    /// <summary>
    /// Starts enabled, so imports pass true for this setting until the user turns it off.
    /// </summary>
    private bool forceOverBlackSpectrumSimulation = true;

    public QtxImporterViewModel(
        IObjectFactory objectFactory,
        IColibriLogger logger,
        LogViewModel lvm,
        ILibraryUiService libraryUiService,
        IDataBrowserBizService dataBrowserBizService,
        EditSpectrumConditionsViewModel editSpectrumConditionsViewModel,
        ISpectrumConditionFactory spectrumConditionFactory,
        IQtxImporter qtxImporter)
    {
        WatchPropertyChanges = false;

        this.logger = logger;
        // Idle button state: import is enabled and cancel is disabled until ImportCommand flips
        // both.
        ImportButtonDisabled = false;
        CancelButtonDisabled = true;

        this.libraryUiService = libraryUiService;
        this.dataBrowserBizService = dataBrowserBizService;

        LogViewModel = lvm;
        LogViewModel.ProgressBarEnabled = true;
        LogViewModel.ProgressBarAnimationEnabled = false;
        progress = new Progress<ProgressInformation>(UpdateProgress);

        colibriCancellationTokenSource = new SelratiaCancellationTokenSource();

        // Falls back to an empty ClaimsPrincipal when the provider has none, so the permission
        // checks below then run against a principal with no claims.
        var claimsPrincipal = objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal ?? new ClaimsPrincipal();
        CustomPropertiesImportAllowed = claimsPrincipal.HasColibriPermissions(Permission.EditCustomPropertiesAllowed);
        // Init-only, so the permission is evaluated once and stays fixed for the life of this view
        // model.
        StandardImportAllowed = claimsPrincipal.HasColibriPermissions(Permission.StandardR, Permission.StandardCreate);

        // StandardsImportEnabled is the switch that ImportAsync reads; it mirrors the permission
        // and has no public setter.
        StandardsImportEnabled = StandardImportAllowed;
        DryRunActive = false;

        QtxSpectrumConditionViewModel = editSpectrumConditionsViewModel;

        this.spectrumConditionFactory = spectrumConditionFactory;
        this.qtxImporter = qtxImporter;
    }

    public void Init()
    {
        // Seeds the condition editor, whose edited condition is passed to every file import.
        var initialCondition = spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard);
        QtxSpectrumConditionViewModel.Initialize(initialCondition);
    }

    private CancellationToken CancellationToken => colibriCancellationTokenSource.CancellationTokenSource.Token;

    /// <summary>
    /// Name of the first buffered file, or an empty string when nothing is loaded.
    /// </summary>
    public string FileName => sourceFiles.Select(i => i.Item1).FirstOrDefault() ?? "";

    [RamphastosWatchOnClient]
    public bool Loading
    {
        get => loading;
        private set => SetValue(ref loading, value);
    }

    public bool CustomPropertiesImportAllowed
    {
        get => customPropertiesImportAllowed;
        private set => SetValue(ref customPropertiesImportAllowed, value);
    }

    [RamphastosWatchOnClient]
    public bool ImportCustomProperties
    {
        get => importCustomProperties;
        set => SetValue(ref importCustomProperties, value);
    }    

    public bool StandardImportAllowed
    {
        get => standardImportAllowed;
        private init => SetValue(ref standardImportAllowed, value);
    }

    [RamphastosWatchOnClient]
    public bool StandardsImportEnabled
    {
        get => standardsImportEnabled;
        private set => SetValue(ref standardsImportEnabled, value);
    }

    public string StandardTargetFolderInputValue => standardTargetFolder?.Name ?? "";

    public string StandardTargetFolderLabel => string.Format(LiteralsResx.Z0TargetFolder, CustomizedLiterals.Standard);

    [RamphastosWatchOnClient]
    public bool DryRunActive
    {
        get => dryRunActive;
        set => SetValue(ref dryRunActive, value);
    }

    [RamphastosWatchOnClient]
    public bool ForceOverBlackSpectrumSimulation  
    {
        get => forceOverBlackSpectrumSimulation;
        set => SetValue(ref forceOverBlackSpectrumSimulation, value);
    }

    [RamphastosWatchOnClient]
    public bool ImportStandards
    {
        get => importStandards;
        set => SetValue(ref importStandards, value);
    }
    
    [RamphastosWatchOnClient]
    public bool ImportSamples
    {
        get => importSamples;
        set => SetValue(ref importSamples, value);
    }
    

    public EditSpectrumConditionsViewModel QtxSpectrumConditionViewModel
    {
        get => smnxSpectrumConditionViewModel;
        private init => SetValue(ref smnxSpectrumConditionViewModel, value);
    }

    public bool ImportButtonDisabled
    {
        get => importButtonDisabled;
        private set => SetValue(ref importButtonDisabled, value);
    }

    public bool CancelButtonDisabled
    {
        get => cancelButtonDisabled;
        private set => SetValue(ref cancelButtonDisabled, value);
    }

    public async Task OnQtxFileLoadAsync(IList<FileLoadResult> parameters)
    {
        try
        {
            ClearLog();

            // Each load replaces the earlier selection rather than adding to it.
            if (sourceFiles.Count > 0)
            {
                sourceFiles.Clear();
            }

            foreach (var fileLoadResult in parameters)
            {
                var stream = fileLoadResult.Filestream;
                // Rewinds the upload before copying so the full content is buffered.
                stream.Position = 0;

                var memoryStream = new MemoryStream();
                await stream.CopyToAsync(memoryStream, CancellationToken);
                // Rewinds the copy so the importer later reads from the start.
                memoryStream.Position = 0;

                sourceFiles.Add(new Tuple<string, MemoryStream>(fileLoadResult.Filename, memoryStream));
                UpdateProtocol(string.Format(LiteralsResx.LoadedFile0, fileLoadResult.Filename));

                // The upload stream is disposed once its content has been copied; only the memory
                // copy is kept.
                await fileLoadResult.Filestream.DisposeAsync();
            }

            // Raised once after the loop. If an exception stops the loop, the files copied before
            // it stay in sourceFiles.
            OnPropertyChanged(nameof(FileName));
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.QtxIo);
        }
    }

    [RamphastosCommand]
    public void ResetSelection()
    {
        UpdateProtocol(LiteralsResx.ClearFile);
        ResetSourceFiles();
    }

    [RamphastosCommand]
    public async Task SelectStandardTargetFolderCommand()
    {
        try
        {
            // Loading is set for the whole folder dialog and cleared in finally even when opening
            // it fails.
            Loading = true;
            await SelectStandardTargetFolderAsync().ConfigureAwait(false);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.QtxIo);
        }
        finally
        {
            Loading = false;
        }
    }
    
    [RamphastosCommand]
    public async Task ImportCommand()
    {
        var importSuccessful = false;
        try
        {
            ImportButtonDisabled = true;
            CancelButtonDisabled = false;
            // This short wait uses RamphastosCancellationToken, while the import itself uses the
            // token from colibriCancellationTokenSource.
            await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), RamphastosCancellationToken).ConfigureAwait(false);
            // ConfigureAwait(true) makes the finally block below resume on the captured context.
            importSuccessful = await ImportAsync().ConfigureAwait(true);
        }
        catch (OperationCanceledException oe)
        {
            // A cancelled import is only logged at debug level, and no error dialog is shown.
            logger.Debug(oe);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.QtxIo);
        }
        finally
        {
            ImportButtonDisabled = false;
            CancelButtonDisabled = true;
            // Files are kept after a dry run so that the same selection can then be imported for
            // real; a real successful import clears them, and ResetSourceFiles also switches dry
            // run off.
            if (importSuccessful && !DryRunActive)
            {
                ResetSourceFiles();
            }
        }
    }

    [RamphastosCommand]
    public void CancelCommand()
    {
        // Acts on the source that CancellationToken reads, which is the token passed to the
        // importer and to the folder dialog.
        colibriCancellationTokenSource.RecreateToken();
    }

    private void ResetSourceFiles()
    {
        sourceFiles = new List<Tuple<string, MemoryStream>>();
        // Turning dry run off here means every new selection starts as a real import.
        DryRunActive = false;
        OnPropertyChanged(nameof(FileName));
    }

    private async Task SelectStandardTargetFolderAsync()
    {
        if (!StandardImportAllowed)
        {
            // Thrown into SelectStandardTargetFolderCommand, whose catch shows and logs it.
            throw new NotEnoughPermissionsException();
        }

        await SleepService.WaitForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);

        // The dialog offers only standard folders and reports the choice through
        // OnStandardTargetFolderSelected.
        await libraryUiService.SelectFolderFromModalLibraryAsync(this, OnStandardTargetFolderSelected, [FolderType.Standard], null, CancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Runs as a dialog callback outside the command's try block, so it catches its own errors;
    /// they are logged, and only a generic error line reaches the protocol.
    /// </summary>
    private async Task OnStandardTargetFolderSelected(object? _, FolderSelectedEventArgs folderSelectedEventArgs)
    {
        try
        {
            if (!StandardImportAllowed)
            {
                throw new NotEnoughPermissionsException();
            }

            if (folderSelectedEventArgs.Folder == null)
            {
                UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
                return;
            }

            // The Oid is stored before the folder is reloaded, and the loaded entity is what
            // provides the displayed name.
            standardTargetFolderOid = folderSelectedEventArgs.Folder.Oid;
            var folder = await LoadFolderAsync(standardTargetFolderOid).ConfigureAwait(false);
            ProcessSelectionInModalDialog(folder);
        }
        catch (Exception e)
        {
            logger.Error(e);
            UpdateProtocol(LiteralsResx.ERROR);
        }
    }

    private async Task<Folder?> LoadFolderAsync(Guid folderOid)
    {
        // The as-cast turns a non-Folder result into null, which ProcessSelectionInModalDialog
        // reports as no folder selected.
        return await dataBrowserBizService.LoadElementAsync(typeof(Folder), folderOid, RamphastosCancellationToken).ConfigureAwait(false) as Folder;
    }

    private void ProcessSelectionInModalDialog(Folder? selectedElement)
    {
        if (selectedElement == null)
        {
            UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
            return;
        }

        // A folder that is not a standard folder is ignored without any message.
        if (selectedElement.FolderTypeClass != FolderType.Standard)
        {
            return;
        }

        standardTargetFolder = selectedElement;
        OnPropertyChanged(nameof(StandardTargetFolderInputValue));
        LogViewModel.AppendToLog(string.Format(LiteralsResx.TargetFolder0Selected, StandardTargetFolderInputValue));
    }

    private async Task<bool> ImportAsync()
    {
        LogViewModel.ClearLog();

        if (sourceFiles.Count == 0)
        {
            UpdateProtocol(LiteralsResx.NoSourceFileSelected);
            return false;
        }   
        
        // The private field and the StandardsImportEnabled property hold the same value; when it
        // is false, nothing is imported and the result is false.
        if (standardsImportEnabled)
        {
            if (!await ImportStandardsAsync().ConfigureAwait(false))
            {
                return false;
            }
        }
        else
        {
            logger.Error("ImportAsync nothing to do");
            UpdateProtocol(Environment.NewLine + LiteralsResx.NothingToDo);
            return false;
        }

        // DONE is appended only after every file has gone through ImportStandardsAsync.
        UpdateProtocol(Environment.NewLine + LiteralsResx.DONE);
        return true;
    }

    private async Task<bool> ImportStandardsAsync()
    {
        if (StandardsImportEnabled)
        {
            if (standardTargetFolderOid == default)
            {
                UpdateProtocol(LiteralsResx.NoTargetFolderSelected);
                return false;
            }
        }

        // The counter is incremented before use, so with 3 files the log shows items 1, 2 and 3 of
        // 3.
        var current = 0;
        LogViewModel.MaxNumItems = sourceFiles.Count;
        foreach (var sourceFile in sourceFiles)
        {
            LogViewModel.CurrentItem = ++current;
            UpdateProgress(new ProgressInformation(string.Format(LiteralsResx.ImportingFile, sourceFile.Item1), infoType: null, progressMinimum: 0, LogViewModel.CurrentItem));
            // Settings and the edited spectrum condition are read again for each file, so toggles
            // changed during an import affect the files that follow. An importer exception ends
            // the loop and reaches ImportCommand, leaving later files unimported.
            await qtxImporter.ImportAsync(sourceFile.Item2, GetQtxImportSettings(), standardTargetFolderOid, smnxSpectrumConditionViewModel.GetEditedSpectrumCondition(), progress, CancellationToken).ConfigureAwait(false);
            // Reached only when the importer returns normally for this file.
            UpdateImportStatus(true, sourceFile.Item1);
        }
            
        return true;
    }

    private void UpdateImportStatus(bool success, string sourceFileName)
    {
        if (success)
        {
            // The wording is chosen by both the outcome and DryRunActive, so a dry run is never
            // reported as an import.
            UpdateProtocol(
                DryRunActive
                    ? string.Format(LiteralsResx.DryRunOfFileWasSuccessful, sourceFileName)
                    : string.Format(LiteralsResx.FileSuccessfullyImported, sourceFileName));
        }
        else
        {
            UpdateProtocol(
                DryRunActive
                    ? string.Format(LiteralsResx.DryRunOfFileFailed, sourceFileName)
                    : string.Format(LiteralsResx.ImportOfFileFailed, sourceFileName));
        }
    }

    private QtxImportSettingsTuple GetQtxImportSettings()
    {
        // Builds a snapshot of the current toggle values in the order that the settings tuple
        // expects.
        return new QtxImportSettingsTuple(
            ImportCustomProperties,
            DryRunActive, 
            ImportStandards, 
            ImportSamples, 
            ForceOverBlackSpectrumSimulation);
    }

    public LogViewModel LogViewModel 
    { 
        get => logViewModel; 
        private init => SetValue(ref logViewModel, value); 
    }

    private void ClearLog()
    {
        // Every write to LogViewModel in these three helpers goes through lockProgressObject.
        lock (lockProgressObject)
        {
            LogViewModel.ClearLog();
        }
    }

    private void UpdateProtocol(string status)
    {
        lock (lockProgressObject)
        {
            LogViewModel.AppendToLog(status);
        }
    }

    private void UpdateProgress(ProgressInformation progressInformation)
    {
        lock (lockProgressObject)
        {
            LogViewModel.UpdateProgress(progressInformation);
        }
    }

    public void Dispose()
    {
        colibriCancellationTokenSource.Dispose();
        // Also resets DryRunActive and raises a FileName change, like a manual reset.
        ResetSourceFiles();
    }
}
