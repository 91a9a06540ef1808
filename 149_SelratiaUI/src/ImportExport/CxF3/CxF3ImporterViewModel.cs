/*
 * View model behind a CxF3 import screen: loaded files are parsed into CxF documents and held in
 * memory, the user picks target folders for standards, substrates or color quality (plus a color
 * quality template) through modal library dialogs, and an import or dry run then sends each file
 * to CxF3Importer. Permission checks read a fresh IUserState on every access; they set the initial
 * options and are repeated in each selection method and callback. Progress reports from the
 * importer arrive through an IProgress wrapper and go to a throttled UpdateProgress, which shares
 * one lock with protocol messages written to the LogViewModel. Init prepares the spectrum
 * condition editor whose edited condition each import call reads.
 */
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Localization;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.SpectrumConditionsEditor.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;


namespace Selratia.Ui.ImportExport.CxF3;

/// <summary>
/// Disposable because it owns the cancellation token source created in the constructor.
/// </summary>
public class CxF3ImporterViewModel : ColibriViewModel, IDisposable
{
    /// <summary>
    /// Always use the rc for the CancellationToken, otherwise cancelling operations will not work.
    /// </summary>
    private System.Threading.CancellationToken CancellationToken => colibriCancellationTokenSource
        .CancellationTokenSource.Token;
    private readonly IColibriLoggerSingleton logger;
    private readonly ILibraryUiService libraryUiService;
    private readonly CxF3Importer cxF3Importer;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly ICxF3StreamReader cxF3StreamReader;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly IObjectFactory objectFactory;
    /// <summary>
    /// Wraps UpdateProgress; a Progress&lt;T&gt; posts its callbacks to the synchronization context
    /// captured when it is constructed.
    /// </summary>
    private readonly IProgress<ProgressInformation> progress;
    /// <summary>
    /// Counts ordinary progress reports so only every tenth reaches the log view; reset to zero
    /// after each forwarded report.
    /// </summary>
    private int progressUpdateCount;
    /// <summary>
    /// Static, so one lock is shared by every instance of this view model; it serializes protocol
    /// lines and progress updates.
    /// </summary>
    private static volatile LockObject lockProgressObject = new();
    /// <summary>
    /// Source of the token every operation reads through the CancellationToken property; Cancel
    /// recreates it and Dispose releases it.
    /// </summary>
    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource;
    /// <summary>
    /// Null until a Standard folder is chosen; the three folder fields are set only in
    /// ProcessSelectionInModalDialog, according to the loaded folder's type.
    /// </summary>
    private Folder? standardTargetFolder;
    private Folder? substrateTargetFolder;
    private Folder? colorQualityTargetFolder;
    /// <summary>
    /// Set only from the template dialog callback; ImportAsync refuses to run a color quality
    /// import while its Oid is empty.
    /// </summary>
    private IPreviewColorQuality? colorQualityTemplatePreview;

    public CxF3ImporterViewModel(ILibraryUiService libraryUiService,
        IColibriLoggerSingleton logger,
        CxF3Importer cxF3Importer,
        LogViewModel lvm,
        ISpectrumConditionFactory spectrumConditionFactory,
        ICxF3StreamReader cxF3StreamReader,
        IDataBrowserBizService dataBrowserBizService,
        EditSpectrumConditionsViewModel escvm,
        IObjectFactory objectFactory)
    {
        this.logger = logger;
        this.libraryUiService = libraryUiService;
        this.cxF3Importer = cxF3Importer;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.cxF3StreamReader = cxF3StreamReader;
        this.dataBrowserBizService = dataBrowserBizService;
        LogViewModel = lvm;
        Cxf3SpectrumConditionViewModel = escvm;
        this.objectFactory = objectFactory;

        // The progress bar is switched on here before the first import feeds it items.
        LogViewModel.ProgressBarEnabled = true;
        progress = new Progress<ProgressInformation>(UpdateProgress);
        UseSelectionMode = true;
        DryRunActive = false;
        ImportButtonDisabled = false;
        CancelButtonDisabled = true;
        // The Enable and Import defaults follow the user's permissions, so a user without standard
        // rights starts with standard import off; the setter also ignores writes in that case.
        EnableStandardImport = IsStandardImportAllowed;
        EnableSubstrateImport = IsSubstrateImportAllowed;
        ImportStandards = IsStandardImportAllowed;
        ImportSubstrates = IsSubstrateImportAllowed;
        ImportColorQuality = IsColorQualityImportAllowed;
        // Created last; the command methods that read CancellationToken only run after
        // construction.
        colibriCancellationTokenSource = new SelratiaCancellationTokenSource();
    }

    #region Properties

    public LogViewModel LogViewModel
    {
        get => logViewModel;
        private init => SetValue(ref logViewModel, value);
    }

    public EditSpectrumConditionsViewModel Cxf3SpectrumConditionViewModel
    {
        get => cxf3SpectrumConditionViewModel;
        private init => SetValue(ref cxf3SpectrumConditionViewModel, value);
    }

    public bool IsSubstrateImportAllowed
    {
        get
        {
            // A new user state is created on every read, so the result reflects the current
            // principal each time the property is evaluated.
            IUserState? userState = objectFactory.Create<IUserState>();
            // Asks the current principal for the substrate read and write permissions.
            return userState.Principal.HasColibriPermissions(Permission.SubstrateR, Permission.SubstrateW);
        }
    }

    public bool IsStandardImportAllowed
    {
        get
        {
            IUserState? userState = objectFactory.Create<IUserState>();
            // Asks for the standard read and create permissions; used both for the initial flags
            // and for guarding the standard folder selection.
            return userState.Principal.HasColibriPermissions(Permission.StandardR, Permission.StandardCreate);
        }
    }

    public bool IsColorQualityImportAllowed
    {
        get
        {
            IUserState? userState = objectFactory.Create<IUserState>();
            // Only one permission governs every color quality option: folder, template and the
            // import branch.
            return userState.Principal.HasColibriPermissions(Permission.ImportColorQuality);
        }
    }

    /// <summary>
    /// Used to display standard target folder name in the html-select element.
    /// </summary>
    public string? StandardTargetFolderInputValue => standardTargetFolder?.Name;

    /// <summary>
    /// Label text built from the localized "target folder" pattern filled with the customized name
    /// for standards.
    /// </summary>
    public string StandardTargetFolderLabel =>
        LiteralsResx.Z0TargetFolder.FormatString(CustomizedLiterals.Standard);

    /// <summary>
    /// Used to display substrate target folder name in the html-select element.
    /// </summary>
    public string? SubstrateTargetFolderInputValue => substrateTargetFolder?.Name;

    /// <summary>
    /// Used to display color quality target folder name in the html-select element.
    /// </summary>
    public string? ColorQualityTargetFolderInputValue => colorQualityTargetFolder?.Name;

    /// <summary>
    /// Used to display color quality template name in the html-select element.
    /// </summary>
    public string? ColorQualityTemplateName => colorQualityTemplatePreview?.Name;

    public bool Loading
    {
        get => loading;
        private set => SetValue(ref loading, value);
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

    public bool DryRunActive
    {
        get => dryRunActive;
        set => SetValue(ref dryRunActive, value);
    }

    public bool ImportStandards
    {
        get => importStandards;
        set => SetValue(ref importStandards, value);
    }

    public bool ImportTrials
    {
        get => importTrials;
        set => SetValue(ref importTrials, value);
    }

    public bool ImportTargets
    {
        get => importTargets;
        set => SetValue(ref importTargets, value);
    }

    public bool ImportSubstrates
    {
        get => importSubstrates;
        set => SetValue(ref importSubstrates, value);
    }

    public bool ImportColorants
    {
        get => importColorants;
        set => SetValue(ref importColorants, value);
    }

    public bool ImportPredicteds
    {
        get => importPredicteds;
        set => SetValue(ref importPredicteds, value);
    }

    public bool ImportRecipes
    {
        get => importRecipes;
        set => SetValue(ref importRecipes, value);
    }

    public bool ImportBatchCorrections
    {
        get => importBatchCorrections;
        set => SetValue(ref importBatchCorrections, value);
    }

    public bool ImportColorQuality
    {
        get => importColorQuality;
        set => SetValue(ref importColorQuality, value);
    }

    public bool UseSelectionMode
    {
        get => useSelectionMode;
        set => SetValue(ref useSelectionMode, value);
    }

    /// <summary>
    /// Reads the list directly and has no setter, so every change to sourceFiles must raise
    /// OnPropertyChanged for this name by hand.
    /// </summary>
    public int SourceFileCount => sourceFiles.Count;

    /// <summary>
    /// A new list is built from the instrument type catalogue on each read.
    /// </summary>
    public List<InstrumentType> InstrumentTypes => [..InstrumentType.GetAll];

    public List<SpecularGeometryType> SpecularGeometryTypes => [..SpecularGeometryType.AllTypes()];

    /// <summary>
    /// actually only backing for frontend 'StandardImportAllowed'
    /// </summary>
    public bool EnableStandardImport
    {
        // Returns the stored value; the permission is applied only by the setter and by the
        // constructor's initial value.
        get => enableStandardImport;
        set
        {
            // Writes are silently ignored for users without the permission, so the stored value
            // cannot be turned on from the frontend.
            if (!IsStandardImportAllowed) return;
            SetValue(ref enableStandardImport, value);
        }
    }

    public string EnableStandardImportLabel =>
        LiteralsResx.Enable0Import.FormatString(CustomizedLiterals.Standard);

    /// <summary>
    /// actually only backing for frontend 'SubstrateImportAllowed'
    /// </summary>
    public bool EnableSubstrateImport {
        // The stored value is combined with the live permission, so a stored true reads as false
        // for a user without substrate rights.
        get => enableSubstrateImport && IsSubstrateImportAllowed;
        set
        {
            if (!IsSubstrateImportAllowed) return;
            SetValue(ref enableSubstrateImport, value);
        }
    }

    /// <summary>
    /// Actually only backing for frontend 'ColorQualityAllowed'.
    /// Besides checking user permissions to removed 'danger of hacking' a UI element on frontend must also be hidden there.
    /// </summary>
    public bool EnableColorQualityImport
    {
        // ImportAsync reads this to choose between the color quality path and the
        // standard/substrate path for every file.
        get => enableColorQualityImport && IsColorQualityImportAllowed;
        set
        {
            if (!IsColorQualityImportAllowed) return;
            SetValue(ref enableColorQualityImport, value);
        }
    }

    #endregion

    private bool loading;
    private bool importButtonDisabled;
    private bool cancelButtonDisabled;
    private bool dryRunActive;
    private bool importStandards;
    private bool importTrials;
    private bool importTargets;
    private bool importSubstrates;
    private bool importColorants;
    private bool importPredicteds;
    private bool importRecipes;
    private bool importBatchCorrections;
    private bool importColorQuality;
    private bool useSelectionMode;
    private LogViewModel logViewModel;
    private bool enableStandardImport;
    private bool enableSubstrateImport;
    private bool enableColorQualityImport;
    private EditSpectrumConditionsViewModel cxf3SpectrumConditionViewModel;

    /// <summary>
    /// Each entry pairs the display file name with its parsed CxF document; OnCxfFileLoad appends
    /// without checking for duplicates, so loading the same file twice holds it twice.
    /// </summary>
    private readonly List<Tuple<string, CxF>> sourceFiles = [];

    #region Commands

    [RamphastosCommand]
    public async Task ImportCommand()
    {
        // Stays false if ImportAsync throws, so a failed run keeps the loaded files.
        var importSuccessful = false;
        try
        {
            // Import is disabled and cancel enabled only for the duration of the run; the finally
            // block restores both states.
            ImportButtonDisabled = true;
            CancelButtonDisabled = false;
            // ConfigureAwait(true) returns to the captured context, so the finally block updates
            // the button properties there.
            importSuccessful = await ImportAsync().ConfigureAwait(true);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.ImportExport, nameof(ImportCommand));
        }
        finally
        {
            ImportButtonDisabled = false;
            CancelButtonDisabled = true;
            // ImportAsync returns true once every file was attempted even if some failed, so files
            // are cleared after any completed real import but kept after a dry run for a later
            // real import.
            if (importSuccessful && !DryRunActive)
                ResetSourceFiles();
        }
        
    }

    [RamphastosCommand]
    public void CancelCommand()
    {
        // Does not stop the running loop directly; operations see the change through the token
        // they read from CancellationToken.
        Cancel();
    }

    [RamphastosCommand]
    public async Task SelectStandardTargetFolderCommand()
    {
        try
        {
            // Loading covers the whole modal selection, including the wait for the loading
            // animation, and is reset in finally even when the permission check throws.
            Loading = true;
            await SelectStandardTargetFolderAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex,ColibriModuleEnum.ImportExport,  nameof(SelectStandardTargetFolderCommand));
        }
        finally
        {
            Loading = false;
        }
    }

    [RamphastosCommand]
    public async Task SelectSubstrateTargetFolderCommand()
    {
        try
        {
            Loading = true;
            await SelectSubstrateTargetFolderAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.ImportExport, nameof(SelectSubstrateTargetFolderCommand));
        }
        finally
        {
            Loading = false;
        }
    }

    [RamphastosCommand]
    public async Task SelectColorQualityTargetFolderCommand()
    {
        try
        {
            Loading = true;
            await SelectColorQualityTargetFolderAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex,ColibriModuleEnum.ImportExport,  nameof(SelectColorQualityTargetFolderCommand));
        }
        finally
        {
            Loading = false;
        }
    }

    [RamphastosCommand]
    public async Task SelectColorQualityTemplateCommand()
    {
        try
        {
            Loading = true;
            await SelectColorQualityTemplateAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex,ColibriModuleEnum.ImportExport,  nameof(SelectColorQualityTemplateCommand));
        }
        finally
        {
            Loading = false;
        }
    }

    [RamphastosCommand]
    public void ResetSourceFilesCommand()
    {
        ResetSourceFiles();
    }

    #endregion

    #region Methods

    public void Init()
    {
        // A wildcard condition is loaded so that GetEditedSpectrumCondition returns something
        // during an import even if the user edits nothing.
        SpectrumCondition wildcardSpectrumCondition = spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard);
        Cxf3SpectrumConditionViewModel.Initialize(wildcardSpectrumCondition);
    }

    public void OnCxfFileLoad(IList<FileLoadResult> parameters)
    {
        try
        {
            // An empty selection only writes a warning to the logger; nothing is added to the
            // protocol.
            if (parameters.Count == 0)
            {
                logger.Warn("No files selected.");
                return;
            }
            foreach (FileLoadResult fileLoadResult in parameters)
            {
                Stream fileStream = fileLoadResult.Filestream;
                // Rewinding lets the reader start from the beginning even if the stream was
                // already read once.
                fileStream.Position = 0;
                // If a later file fails to parse, the loop stops there but files added before it
                // stay in the list.
                CxF cxF3 = cxF3StreamReader.ReadFromStream(fileStream);
                sourceFiles.Add(new(fileLoadResult.Filename, cxF3));
                // Raised once per file so the count shown updates as each file is added.
                OnPropertyChanged(nameof(SourceFileCount));
                UpdateProtocol(LiteralsResx.LoadedFile0.FormatString(fileLoadResult.Filename));
            }
        }
        catch (InvalidOperationException ex)
        {
            // Invalid operation errors are reported by message only; all other exceptions are
            // passed on whole.
            ShowErrorAndLogDetails(logger, ex.Message, ColibriModuleEnum.ImportExport, nameof(OnCxfFileLoad));
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex,ColibriModuleEnum.ImportExport, nameof(OnCxfFileLoad));
        }
    }

    private void ResetSourceFiles()
    {
        // Captured before clearing so the protocol line reports how many were removed, e.g. 3
        // loaded files give a "3 files removed" message and a count of 0.
        var count = SourceFileCount;
        sourceFiles.Clear();
        OnPropertyChanged(nameof(SourceFileCount));
        UpdateProtocol(LiteralsResx.NFilesRemoved.FormatString(count));
    }

    private async Task SelectStandardTargetFolderAsync()
    {
        // called directly from frontend, so the property must be checked above manually
        if (!IsStandardImportAllowed) throw new NotEnoughPermissionsException();

        await SleepService.WaitForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);
        // The modal is limited to Standard folders; the chosen folder arrives later through
        // OnStandardTargetFolderSelected.
        await libraryUiService.SelectFolderFromModalLibraryAsync(
            this, OnStandardTargetFolderSelected, [FolderType.Standard], null, cancellationToken: CancellationToken).ConfigureAwait(false);
    }

    private async Task SelectSubstrateTargetFolderAsync()
    {
        // called directly from frontend, so the property must be checked above manually
        if (!IsSubstrateImportAllowed) throw new NotEnoughPermissionsException();

        await SleepService.WaitForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);
        // Substrate targets are folders of type Backing; the result comes back through
        // OnSubstrateTargetFolderSelected.
        await libraryUiService.SelectFolderFromModalLibraryAsync(
            this, OnSubstrateTargetFolderSelected, [FolderType.Backing], null, cancellationToken: CancellationToken).ConfigureAwait(false);
    }

    private async Task SelectColorQualityTargetFolderAsync()
    {
        // called directly from frontend, so the property must be checked above manually
        if (!IsColorQualityImportAllowed) throw new NotEnoughPermissionsException();

        await SleepService.WaitForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);
        // Limited to ColorQuality folders, answered through OnColorQualityTargetFolderSelected.
        await libraryUiService.SelectFolderFromModalLibraryAsync(
            this, OnColorQualityTargetFolderSelected, [FolderType.ColorQuality], null, cancellationToken: CancellationToken).ConfigureAwait(false);
    }

    private async Task SelectColorQualityTemplateAsync()
    {
        // called directly from frontend, so the property must be checked above manually
        if (!IsColorQualityImportAllowed) throw new NotEnoughPermissionsException();

        await SleepService.WaitForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);
        // Opens the template picker; the chosen element is handled by
        // OnColorQualityTemplateSelected.
        await libraryUiService
            .SelectColorQualityTemplateFromModalLibraryAsync(
                this, OnColorQualityTemplateSelected, null, cancellationToken: CancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Exceptions are caught here and written to the logger and as a generic ERROR line in the
    /// protocol, since no command handler surrounds an event callback.
    /// </summary>
    private async Task OnStandardTargetFolderSelected(object sender, FolderSelectedEventArgs folderSelectedEventArgs)
    {
        try
        {
            // called from an event, so the property must be checked above manually
            if (!IsStandardImportAllowed)
                throw new NotEnoughPermissionsException();

            if (folderSelectedEventArgs.Folder == null)
            {
                UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
                return;
            }

            // The folder is reloaded by its Oid rather than taken from the event arguments, and
            // the reloaded object decides which target is set.
            var selectedElement = await LoadFolderAsync(folderSelectedEventArgs.Folder.Oid).ConfigureAwait(false);
            ProcessSelectionInModalDialog(selectedElement);
        }
        catch (Exception ex)
        {
            logger.Error(ex);
            UpdateProtocol(LiteralsResx.ERROR);
        }
    }

    private async Task OnSubstrateTargetFolderSelected(object sender,
        FolderSelectedEventArgs folderSelectedEventArgs)
    {
        try
        {
            // called from an event, so the property must be checked above manually
            if (!IsSubstrateImportAllowed)
                throw new NotEnoughPermissionsException();

            if (folderSelectedEventArgs.Folder == null)
            {
                UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
                return;
            }

            // Same reload and routing as the standard handler; the folder type, not the handler,
            // chooses which field is updated.
            var selectedElement = await LoadFolderAsync(folderSelectedEventArgs.Folder.Oid).ConfigureAwait(false);
            ProcessSelectionInModalDialog(selectedElement);
        }
        catch (Exception ex)
        {
            logger.Error(ex);
            UpdateProtocol(LiteralsResx.ERROR);
        }
    }
    
    private async Task OnColorQualityTargetFolderSelected(object sender,
        FolderSelectedEventArgs folderSelectedEventArgs)
    {
        try
        {
            // called from an event, so the property must be checked above manually
            if (!IsColorQualityImportAllowed)
                throw new NotEnoughPermissionsException();

            if (folderSelectedEventArgs.Folder == null)
            {
                UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
                return;
            }

            // Same reload and routing as the other folder handlers.
            var selectedElement = await LoadFolderAsync(folderSelectedEventArgs.Folder.Oid).ConfigureAwait(false);
            ProcessSelectionInModalDialog(selectedElement);
        }
        catch (Exception ex)
        {
            logger.Error(ex);
            UpdateProtocol(LiteralsResx.ERROR);
        }
    }

    /// <summary>
    /// Runs synchronously and returns a completed task to match the async callback signature.
    /// </summary>
    private Task OnColorQualityTemplateSelected(object sender,
        ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric)
    {
        try
        {
            // called from an event, so the property must be checked above manually
            if (!IsColorQualityImportAllowed)
                throw new NotEnoughPermissionsException();

            // Only the first selected element counts; an empty selection or an element that is not
            // a color quality preview is reported as nothing selected.
            if (elementSelectedEventArgsGeneric.Elements.FirstOrDefault() is not IPreviewColorQuality colorQuality)
            {
                UpdateProtocol(LiteralsResx.NoElementSelected);
                return Task.FromResult(0);
            }

            colorQualityTemplatePreview = colorQuality;
            OnPropertyChanged(nameof(ColorQualityTemplateName));
            // Written directly to the log view, outside the lock that UpdateProtocol takes.
            LogViewModel.AppendToLog(LiteralsResx.Template0Selected.FormatString(colorQualityTemplatePreview.Name),
                false);
        }
        catch (Exception ex)
        {
            logger.Error(ex);
            UpdateProtocol(LiteralsResx.ERROR);
        }

        return Task.FromResult(0);
    }

    private async Task<Folder?> LoadFolderAsync(Guid folderOid)
    {
        // The as-cast yields null when the loaded element is not a Folder, which
        // ProcessSelectionInModalDialog reports as no folder selected.
        return await dataBrowserBizService
            .LoadElementAsync(typeof(Folder), folderOid, RamphastosCancellationToken)
            .ConfigureAwait(false) as Folder;
    }

    private void ProcessSelectionInModalDialog(Folder? selectedElement)
    {
        // Covers both a folder that could not be loaded and an element of another type.
        if (selectedElement == null)
        {
            UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
            return;
        }

        // Each branch stores the folder, refreshes its display property and logs the chosen name;
        // a folder of any other type is ignored without a log line.
        if (selectedElement.FolderTypeClass == FolderType.Standard)
        {
            standardTargetFolder = selectedElement;
            OnPropertyChanged(nameof(StandardTargetFolderInputValue));
            LogViewModel.AppendToLog(
                LiteralsResx.TargetFolder0Selected.FormatString(StandardTargetFolderInputValue), false);
            return;
        }

        if (selectedElement.FolderTypeClass == FolderType.Backing)
        {
            substrateTargetFolder = selectedElement;
            OnPropertyChanged(nameof(SubstrateTargetFolderInputValue));
            LogViewModel.AppendToLog(
                LiteralsResx.TargetFolder0Selected.FormatString(SubstrateTargetFolderInputValue), false);
            return;
        }
        
        if (selectedElement.FolderTypeClass == FolderType.ColorQuality)
        {
            colorQualityTargetFolder = selectedElement;
            OnPropertyChanged(nameof(ColorQualityTargetFolderInputValue));
            LogViewModel.AppendToLog(
                LiteralsResx.TargetFolder0Selected.FormatString(ColorQualityTargetFolderInputValue), false);
        }
    }

    private async Task<bool> ImportAsync()
    {
        // Cleared first so each run's protocol starts empty, including the early-exit messages
        // below.
        LogViewModel.ClearLog();
        if (sourceFiles == null || sourceFiles.Count == 0)
        {
            UpdateProtocol(LiteralsResx.NoSourceFileSelected);
            return false;
        }

        // Each Oid stays Guid.Empty unless its folder was chosen and its category is enabled; e.g.
        // a substrate folder picked while EnableSubstrateImport is false leaves the substrate Oid
        // empty.
        Guid standardTargetFolderOid = Guid.Empty;
        if (standardTargetFolder != null && EnableStandardImport)
            standardTargetFolderOid = standardTargetFolder.Oid;
        Guid substrateTargetFolderOid = Guid.Empty;
        if (substrateTargetFolder != null && EnableSubstrateImport)
            substrateTargetFolderOid = substrateTargetFolder.Oid;
        Guid colorQualityTargetFolderOid = Guid.Empty;
        if (colorQualityTargetFolder != null && EnableColorQualityImport)
            colorQualityTargetFolderOid = colorQualityTargetFolder.Oid;
        // The run stops when none of the three targets is usable.
        if (standardTargetFolderOid == Guid.Empty &&
            substrateTargetFolderOid == Guid.Empty &&
            standardTargetFolderOid == Guid.Empty && colorQualityTargetFolderOid == Guid.Empty)
        {
            UpdateProtocol(LiteralsResx.NoTargetFolderSelected);
            return false;
        }

        // A color quality import also needs a template; without one the run stops before any file
        // is touched.
        Guid colorQualityTemplateOid = colorQualityTemplatePreview?.Oid ?? Guid.Empty;
        if (EnableColorQualityImport && colorQualityTemplateOid == Guid.Empty)
        {
            UpdateProtocol(LiteralsResx.MissingTemplate);
            return false;
        }

        // Built once before the loop, so changing options during the run does not affect the
        // remaining files.
        CxF3ImportSettings cxF3ImportSettings = GetCxF3ImportSettings();

        int current = 0;
        // Progress counts files: MaxNumItems is the number of loaded files and CurrentItem runs
        // from 1 to that number.
        LogViewModel.MaxNumItems = sourceFiles.Count;
        foreach (Tuple<string, CxF> tuple in sourceFiles)
        {
            LogViewModel.CurrentItem = ++current;

            // Called directly rather than through progress, so it passes the same lock and
            // every-tenth filter; a null info type means it is not forwarded unconditionally.
            UpdateProgress(
                new(
                    $"{LiteralsResx.ImportingFile.FormatString(tuple.Item1)}",
                    infoType: null,
                    progressMinimum: 0,
                    currentProgress: LogViewModel.CurrentItem,
                    tuple.Item2.Resources.ObjectCollection.Length));

            bool success;
            // With color quality enabled every file goes through the color quality path and the
            // standard and substrate targets are not passed on.
            if (EnableColorQualityImport)
            {
                // The template check above returns early when this flag is on and no template Oid
                // is set, which is what the null-forgiving access relies on.
                success = await cxF3Importer.ImportColorQualityAsync(
                    tuple.Item2, cxF3ImportSettings, colorQualityTargetFolderOid, colorQualityTemplatePreview!.Oid,
                    DryRunActive, Cxf3SpectrumConditionViewModel.GetEditedSpectrumCondition(), progress,
                    CancellationToken).ConfigureAwait(false);
            }
            else
            {
                // The edited spectrum condition is read again for each file, and this view model
                // is passed along as the first argument.
                success = await cxF3Importer.ImportAsync(this,
                    tuple.Item2, cxF3ImportSettings, standardTargetFolderOid, substrateTargetFolderOid,
                    DryRunActive, Cxf3SpectrumConditionViewModel.GetEditedSpectrumCondition(), progress,
                    CancellationToken).ConfigureAwait(false);
            }

            // A failed file is only reported; the loop continues and the method still returns
            // true.
            if (success)
                UpdateProtocol(DryRunActive
                    ? LiteralsResx.DryRunOfFileWasSuccessful.FormatString(tuple.Item1)
                    : LiteralsResx.FileSuccessfullyImported.FormatString(tuple.Item1));
            else
                UpdateProtocol(DryRunActive
                    ? LiteralsResx.DryRunOfFileFailed.FormatString(tuple.Item1)
                    : LiteralsResx.ImportOfFileFailed.FormatString(tuple.Item1));
        }

        UpdateProtocol($"{Environment.NewLine}{LiteralsResx.DONE}");
        // True means every loaded file was attempted, not that every file succeeded.
        return true;
    }

    private CxF3ImportSettings GetCxF3ImportSettings()
    {
        // Selection mode forces every category on: with UseSelectionMode true and ImportTrials
        // false, the settings still carry ImportTrials true. ImportColorQuality is not part of
        // these settings.
        CxF3ImportSettings cxF3ImportSettings = new CxF3ImportSettings
        {
            ImportStandards = ImportStandards || UseSelectionMode,
            ImportTrials = ImportTrials || UseSelectionMode,
            ImportTargets = ImportTargets || UseSelectionMode,
            ImportSubstrates = ImportSubstrates || UseSelectionMode,
            ImportColorants = ImportColorants || UseSelectionMode,
            ImportPredicteds = ImportPredicteds || UseSelectionMode,
            ImportRecipes = ImportRecipes || UseSelectionMode,
            ImportBatchCorrections = ImportBatchCorrections || UseSelectionMode,
            UseSelectionMode = UseSelectionMode
        };
        return cxF3ImportSettings;
    }

    private void Cancel()
    {
        // Cancellation goes through the shared source, which is why the CancellationToken property
        // reads the token from it on every access.
        colibriCancellationTokenSource.RecreateToken();
    }

    private void UpdateProtocol(string status)
    {
        // Uses the same static lock as UpdateProgress so protocol lines and progress updates are
        // not written to the log view at the same time.
        lock (lockProgressObject)
        {
            LogViewModel.AppendToLog(status, false);
        }
    }

    private void UpdateProgress(ProgressInformation progressInformation)
    {
        lock (lockProgressObject)
        {
            // Don't update the log view too often due to poor performance, 
            // but for many other operations it is okay, and sometimes necessary to show more information. 
            if (progressInformation.InfoType == ProgressInfoType.Error ||
                progressInformation.InfoType == ProgressInfoType.Warning ||
                progressInformation.InfoType == ProgressInfoType.Done)
            {
                LogViewModel.UpdateProgress(progressInformation);
                return;
            }
            
            // Other reports are thinned out: reports 1 to 9 are dropped, the 10th is shown and the
            // counter restarts at 0.
            progressUpdateCount++;
            if (progressUpdateCount % 10 == 0)
            {
                LogViewModel.UpdateProgress(progressInformation);
                progressUpdateCount = 0;
            }
        }
    }

    public void Dispose()
    {
        // Releases the token source; the view model's operations must not be used after this.
        colibriCancellationTokenSource.Dispose();
    }

    #endregion
}
