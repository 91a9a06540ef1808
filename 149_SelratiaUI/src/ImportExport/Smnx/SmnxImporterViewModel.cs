/*
 * Drives the dialog that imports SmnxFile data as either standards or color quality elements.
 * OnSmnxFileLoadAsync reads the chosen streams into an in-memory list of name and parsed-file
 * pairs. The folder and template commands open modal library pickers, and their callbacks keep the
 * selected folder and template. ImportCommand then sends each file to SmnxImporter with settings
 * built from the current bound properties. Permissions are read once in the constructor and
 * checked again before each pick. Log and progress output goes through LogViewModel under one
 * shared lock.
 */
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Localization;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;
using Selratia.ImportExportTools.Infrastructure.Spectramagic;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Services.ImportExport.Spectramagic;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.SpectrumConditionsEditor.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.Ui.ImportExport.Smnx;

public class SmnxImporterViewModel : ColibriViewModel, IDisposable
{
    #region Fields

    /// <summary>
    /// Built in the constructor around UpdateProgress, so reports from SmnxImporter end up in the
    /// same locked log path as direct calls.
    /// </summary>
    private readonly IProgress<ProgressInformation> progress;
    private readonly IColibriLogger logger;
    private readonly SmnxImporter smnxImporter;
    private readonly ILibraryUiService libraryUiService;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly SelratiaCancellationTokenSource selratiaCancellationTokenSource;
    /// <summary>
    /// Shared by ClearLog, UpdateProtocol and UpdateProgress, so progress reports and UI-side log
    /// writes never touch LogViewModel at the same time.
    /// </summary>
    private volatile LockObject lockProgressObject = new();


    private ImprovedObservableCollection<LanguageItem> cultureInfos = new();

    /// <summary>
    /// Item1 is the file name shown in the log and passed on, and Item2 is the content parsed by
    /// SmnxReader. The list order is the import order.
    /// </summary>
    private IList<Tuple<string, SmnxFile>> sourceFiles;


    private bool loading;


    private bool customPropertiesImportAllowed;
    private bool importCustomProperties;


    /// <summary>
    /// Set once in the constructor from the user's permissions. The folder and template pickers and
    /// their callbacks check it, and the setting cannot change for the life of the view model.
    /// </summary>
    private readonly bool standardImportAllowed;
    private bool standardsImportEnabled;
    /// <summary>
    /// Stays null until a Standard folder is picked. ImportStandardsAsync then reads a null folder
    /// as Guid.Empty and stops.
    /// </summary>
    private Folder standardTargetFolder;


    private readonly bool colorQualityImportAllowed;
    private bool colorQualityImportEnabled;
    private Folder colorQualityTargetFolder;
    /// <summary>
    /// Set only when the first element picked in the template dialog is an IPreviewColorQuality.
    /// Its Oid is the template id passed to the importer.
    /// </summary>
    private IPreviewColorQuality colorQualityTemplatePreview;


    /// <summary>
    /// When true, GetSmnxImportSettings passes save: false and the per-file messages use the
    /// dry-run wording. A successful dry run also keeps the loaded files.
    /// </summary>
    private bool dryRunActive;


    private StdIlluminantEnum user1Illuminant;
    private StdIlluminantEnum user2Illuminant;
    private StdIlluminantEnum user3Illuminant;


    /// <summary>
    /// Two-letter language name, turned into a CultureInfo for each file in GetSmnxImportSettings.
    /// </summary>
    private string cultureInfoId;


    private bool importButtonDisabled;
    private bool cancelButtonDisabled;

    private readonly EditSpectrumConditionsViewModel smnxSpectrumConditionViewModel;
    private readonly LogViewModel logViewModel;
    #endregion

    #region Konstruktoren

    public SmnxImporterViewModel(IObjectFactory objectFactory, IColibriLogger logger,
        SmnxImporter smnxImporter, LogViewModel lvm, ILibraryUiService libraryUiService,
        IDataBrowserBizService dataBrowserBizService,
        EditSpectrumConditionsViewModel editSpectrumConditionsViewModel,
        ISpectrumConditionFactory spectrumConditionFactory)
    {
        this.logger = logger;
        this.smnxImporter = smnxImporter;

        ImportButtonDisabled = false;
        CancelButtonDisabled = true;

        LogViewModel = lvm;
        LogViewModel.ProgressBarEnabled = true;
        LogViewModel.ProgressBarAnimationEnabled = false;
        progress = new Progress<ProgressInformation>(UpdateProgress);
        this.libraryUiService = libraryUiService;
        this.dataBrowserBizService = dataBrowserBizService;

        sourceFiles = [];

        selratiaCancellationTokenSource = new SelratiaCancellationTokenSource();

        // Permissions come from the principal as it is at construction time, and later changes to
        // the user state are not picked up.
        var user = objectFactory.Create<IUserState>()
            .Principal;

        CustomPropertiesImportAllowed = user.HasColibriPermissions(Permission.EditCustomPropertiesAllowed);
        // Both the standard read permission and the standard create permission are passed in a
        // single check.
        StandardImportAllowed = user.HasColibriPermissions(Permission.StandardR,
            Permission.StandardCreate);
        ColorQualityImportAllowed = user.HasColibriPermissions(Permission.ImportColorQuality);


        // Standards import starts out enabled whenever the user may use it. Color quality import
        // starts off, since its field is left at its default.
        StandardsImportEnabled = StandardImportAllowed;

        User1Illuminant = StdIlluminant.UD1.Enum;
        User2Illuminant = StdIlluminant.UD2.Enum;
        User3Illuminant = StdIlluminant.UD2.Enum;

        DryRunActive = false;

        SmnxSpectrumConditionViewModel = editSpectrumConditionsViewModel;
        this.spectrumConditionFactory = spectrumConditionFactory;

        // This default has to be a name that CultureInfo.GetCultureInfo accepts, because
        // GetSmnxImportSettings resolves it on every file.
        CultureInfoId = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        // Offers every neutral culture, keyed by its two-letter name and labelled by
        // GetCultureDisplayName, sorted by that label.
        CultureInfos = new ImprovedObservableCollection<LanguageItem>(
            CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                .Select(i => new LanguageItem(i.TwoLetterISOLanguageName, GetCultureDisplayName(i)))
                .OrderBy(i => i.DisplayName)
        );
    }

    /// <summary>
    /// Must run before an import. It seeds the spectrum condition editor with a wildcard condition,
    /// and each file later reads the edited condition back from it.
    /// </summary>
    public void Init()
    {
        var wildcardCondition = spectrumConditionFactory
            .CreateWildcardSpectrumCondition(Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat.Wildcard);
        SmnxSpectrumConditionViewModel.Initialize(wildcardCondition);
    }

    #endregion


    /// <summary>
    /// Besides disposing the token source, this replaces the file list and turns dry-run mode off.
    /// </summary>
    public void Dispose()
    {
        selratiaCancellationTokenSource.Dispose();
        ResetSourceFiles();
    }

    /// <summary>
    /// Reads the source on every access. After CancelCommand recreates the token, any code that
    /// reads this property afterwards gets the new token.
    /// </summary>
    private CancellationToken CancellationToken => selratiaCancellationTokenSource.CancellationTokenSource.Token;


    /// <summary>
    /// Name of the first loaded file, or null when nothing is loaded. When several files are
    /// loaded, only the first name is shown.
    /// </summary>
    public string FileName => sourceFiles.Select(i => i.Item1).FirstOrDefault();


    public bool Loading
    {
        get => loading;
        private set => SetValue(ref loading, value);
    }


    public bool CustomPropertiesImportAllowed
    {
        get => customPropertiesImportAllowed;
        set => SetValue(ref customPropertiesImportAllowed, value);
    }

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

    public bool StandardsImportEnabled
    {
        get => standardsImportEnabled;
        set => SetValue(ref standardsImportEnabled, value);
    }

    public string StandardTargetFolderInputValue => standardTargetFolder?.Name; //null when not loaded yet

    public string StandardTargetFolderLabel => string.Format(LiteralsResx.Z0TargetFolder, CustomizedLiterals.Standard);


    public bool ColorQualityImportAllowed
    {
        get => colorQualityImportAllowed;
        private init => SetValue(ref colorQualityImportAllowed, value);
    }

    public bool ColorQualityImportEnabled
    {
        get => colorQualityImportEnabled;
        set => SetValue(ref colorQualityImportEnabled, value);
    }

    public string ColorQualityTargetFolderInputValue => colorQualityTargetFolder?.Name; //null when not loaded yet

    public string ColorQualityTemplateName => colorQualityTemplatePreview?.Name; //null when not loaded yet


    public bool DryRunActive
    {
        get => dryRunActive;
        set => SetValue(ref dryRunActive, value);
    }


    public IReadOnlyCollection<StdIlluminant> AllStdIlluminants => StdIlluminant.GetAll;

    public StdIlluminantEnum User1Illuminant
    {
        get => user1Illuminant;
        set => SetValue(ref user1Illuminant, value);
    }

    public StdIlluminantEnum User2Illuminant
    {
        get => user2Illuminant;
        set => SetValue(ref user2Illuminant, value);
    }

    public StdIlluminantEnum User3Illuminant
    {
        get => user3Illuminant;
        set => SetValue(ref user3Illuminant, value);
    }


    public string CultureInfoId
    {
        get => cultureInfoId;
        set => SetValue(ref cultureInfoId, value);
    }

    public ImprovedObservableCollection<LanguageItem> CultureInfos
    {
        get => cultureInfos;
        set => SetValue(ref cultureInfos, value);
    }


    public EditSpectrumConditionsViewModel SmnxSpectrumConditionViewModel
    {
        get => smnxSpectrumConditionViewModel;
        private init => SetValue(ref smnxSpectrumConditionViewModel, value);
    }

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

    /// <summary>
    /// Replaces any earlier selection with the given files, in order. Each stream is rewound to 0
    /// before SmnxReader reads it, so a stream that was read before is still parsed from the start.
    /// After parsing, the stream is disposed. Errors are shown to the user and logged rather than
    /// passed on.
    /// </summary>
    public async Task OnSmnxFileLoadAsync(IList<FileLoadResult> parameters)
    {
        try
        {
            ClearLog();

            if (0 < sourceFiles.Count)
            {
                sourceFiles.Clear();
            }

            foreach (var file in parameters)
            {
                var filestream = file.Filestream;
                filestream.Position = 0;
                var importResult = SmnxReader.Import(filestream);
                sourceFiles.Add(new(file.Filename, importResult));
                UpdateProtocol(string.Format(LiteralsResx.LoadedFile0, file.Filename));

                await file.Filestream.DisposeAsync();
            }

            // Raised once after the loop, because FileName only depends on the first entry.
            OnPropertyChanged(nameof(FileName));
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI, nameof(OnSmnxFileLoadAsync));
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
            Loading = true;
            await SelectStandardTargetFolderAsync()
                .ConfigureAwait(false);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI,
                nameof(SelectStandardTargetFolderCommand));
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
            await SelectColorQualityTargetFolderAsync()
                .ConfigureAwait(false);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI,
                nameof(SelectColorQualityTargetFolderCommand));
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
            await SelectColorQualityTemplateAsync()
                .ConfigureAwait(false);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI,
                nameof(SelectColorQualityTemplateCommand));
        }
        finally
        {
            Loading = false;
        }
    }

    /// <summary>
    /// Swaps the two button states for the length of the run and restores them in finally.
    /// Cancellation is logged only at debug level, while any other exception is shown to the user.
    /// </summary>
    [RamphastosCommand]
    public async Task ImportCommand()
    {
        var importSuccessful = false;
        try
        {
            ImportButtonDisabled = true;
            CancelButtonDisabled = false;

            ////This 'hack' is needed to let Avalonia initially close the ResultPopup. Otherwise the log (which gets reset first) is visible
            await SleepService
                .WaitAsync(TimeSpan.FromMilliseconds(200), RamphastosCancellationToken)
                .ConfigureAwait(false);

            // Resumes on the captured context, so the finally block updates the button properties
            // and file list from there.
            importSuccessful = await ImportAsync()
                .ConfigureAwait(true);
        }
        catch (OperationCanceledException e)
        {
            logger.Debug(e);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI,
                nameof(ImportCommand));
        }
        finally
        {
            ImportButtonDisabled = false;
            CancelButtonDisabled = true;

            // Files are cleared only after a real import that got past all checks, so a dry run
            // can be followed by a real run on the same files. ImportAsync still returns true when
            // single files fail, so the list is cleared in that case too.
            if (importSuccessful && !DryRunActive)
            {
                ResetSourceFiles();
            }
        }
    }

    [RamphastosCommand]
    public void CancelCommand() => selratiaCancellationTokenSource.RecreateToken();


    private void ResetSourceFiles()
    {
        // Assigns a new empty list instead of clearing the old one, and also ends dry-run mode.
        sourceFiles = [];
        DryRunActive = false;
        OnPropertyChanged(nameof(FileName));
    }


    private async Task SelectStandardTargetFolderAsync()
    {
        // Checked before the loading animation and the dialog, so a user without permission never
        // sees the picker.
        if (!StandardImportAllowed) throw new NotEnoughPermissionsException();
        await SleepService.WaitForLoadingAnimationAsync(CancellationToken)
            .ConfigureAwait(false);

        // Restricts the picker to Standard folders. The choice comes back through
        // OnStandardTargetFolderSelected rather than as a return value.
        await libraryUiService.SelectFolderFromModalLibraryAsync(this,
            OnStandardTargetFolderSelected, [FolderType.Standard], null, cancellationToken: CancellationToken)
            .ConfigureAwait(false);
    }

    private async Task SelectColorQualityTargetFolderAsync()
    {
        if (!ColorQualityImportAllowed) throw new NotEnoughPermissionsException();
        await SleepService.WaitForLoadingAnimationAsync(CancellationToken)
            .ConfigureAwait(false);

        await libraryUiService.SelectFolderFromModalLibraryAsync(this,
            OnColorQualityTargetFolderSelected, [FolderType.ColorQuality], null, cancellationToken: CancellationToken)
            .ConfigureAwait(false);
    }


    private async Task SelectColorQualityTemplateAsync()
    {
        if (!ColorQualityImportAllowed) throw new NotEnoughPermissionsException();
        await SleepService.WaitForLoadingAnimationAsync(CancellationToken)
            .ConfigureAwait(false);

        await libraryUiService.SelectColorQualityTemplateFromModalLibraryAsync(this,
            OnColorQualityTemplateSelected, null, cancellationToken: CancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Reloads the picked folder by its Oid through LoadFolderAsync and then hands it to
    /// ProcessSelectionInModalDialog. A missing selection only writes a log line. Errors are logged
    /// and reported as a generic error, never thrown on to the caller.
    /// </summary>
    private async Task OnStandardTargetFolderSelected(object sender, FolderSelectedEventArgs folderSelectedEventArgs)
    {
        try
        {
            if (!StandardImportAllowed) throw new NotEnoughPermissionsException();

            if (folderSelectedEventArgs.Folder is null)
            {
                UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
                return;
            }

            var folder = await LoadFolderAsync(folderSelectedEventArgs.Folder.Oid)
                .ConfigureAwait(false);
            ProcessSelectionInModalDialog(folder);
        }
        catch (Exception e)
        {
            logger.Error(e);
            UpdateProtocol(LiteralsResx.ERROR);
        }
    }

    /// <summary>
    /// Same flow as the standard callback, but gated on the color quality permission.
    /// </summary>
    private async Task OnColorQualityTargetFolderSelected(object sender,
        FolderSelectedEventArgs folderSelectedEventArgs)
    {
        try
        {
            if (!ColorQualityImportAllowed) throw new NotEnoughPermissionsException();

            if (folderSelectedEventArgs.Folder is null)
            {
                UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
                return;
            }

            var folder = await LoadFolderAsync(folderSelectedEventArgs.Folder.Oid)
                .ConfigureAwait(false);
            ProcessSelectionInModalDialog(folder);
        }
        catch (Exception e)
        {
            logger.Error(e);
            UpdateProtocol(LiteralsResx.ERROR);
        }
    }


    /// <summary>
    /// Only the first selected element counts. If it is missing or not an IPreviewColorQuality, a
    /// message is logged and the current template is kept. Completed tasks are returned because
    /// nothing here is awaited.
    /// </summary>
    private Task OnColorQualityTemplateSelected(object sender,
        ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric)
    {
        try
        {
            if (!ColorQualityImportAllowed) throw new NotEnoughPermissionsException();

            if (elementSelectedEventArgsGeneric.Elements.FirstOrDefault() is not IPreviewColorQuality
                    colorQualityPreview)
            {
                UpdateProtocol(LiteralsResx.NoElementSelected);
                return Task.FromResult(0);
            }
            
            colorQualityTemplatePreview = colorQualityPreview;
            OnPropertyChanged(nameof(ColorQualityTemplateName));
            LogViewModel.AppendToLog(string.Format(LiteralsResx.Template0Selected, colorQualityTemplatePreview.Name),
                false);
        }
        catch (Exception e)
        {
            logger.Error(e);
            UpdateProtocol(LiteralsResx.ERROR);
        }
        return Task.FromResult(0);
    }

    /// <summary>
    /// The "as Folder" cast gives null when the loaded element is not a Folder, and the caller
    /// handles null as no folder selected.
    /// </summary>
    private async Task<Folder?> LoadFolderAsync(Guid folderOid)
    {
        return await dataBrowserBizService.LoadElementAsync(typeof(Folder), folderOid,
                RamphastosCancellationToken)
            .ConfigureAwait(false) as Folder;
    }

    /// <summary>
    /// Serves both folder callbacks and routes by the folder's own FolderTypeClass. A Standard
    /// folder fills the standard target and a ColorQuality folder fills the color quality target. A
    /// folder of any other type is ignored without a log entry.
    /// </summary>
    private void ProcessSelectionInModalDialog(Folder? selectedElement)
    {
        if (selectedElement is null)
        {
            UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
            return;
        }

        if (selectedElement.FolderTypeClass == FolderType.Standard)
        {
            standardTargetFolder = selectedElement;
            OnPropertyChanged(nameof(StandardTargetFolderInputValue));
            LogViewModel.AppendToLog(string.Format(LiteralsResx.TargetFolder0Selected, StandardTargetFolderInputValue),
                false);
        }
        else if (selectedElement.FolderTypeClass == FolderType.ColorQuality)
        {
            colorQualityTargetFolder = selectedElement;
            OnPropertyChanged(nameof(ColorQualityTargetFolderInputValue));
            LogViewModel.AppendToLog(string.Format(LiteralsResx.TargetFolder0Selected,
                    ColorQualityTargetFolderInputValue),
                false);
        }
    }

    /// <summary>
    /// Only one kind of import runs per call. Color quality wins when both switches are on, so
    /// standards are skipped in that case. It returns false on a missing source, a failed
    /// precondition or nothing to do. Otherwise it returns true once the loop has finished,
    /// whatever the per-file results.
    /// </summary>
    private async Task<bool> ImportAsync()
    {
        LogViewModel.ClearLog();

        if (sourceFiles is null || sourceFiles.Count == 0)
        {
            UpdateProtocol(LiteralsResx.NoSourceFileSelected);
            return false;
        }

        if (ColorQualityImportEnabled)
        {
            if (!await ImportColorQualityAsync().ConfigureAwait(false)) return false;
        }
        else if (standardsImportEnabled)
        {
            if (!await ImportStandardsAsync().ConfigureAwait(false)) return false;
        }
        else
        {
            logger.Error($"{nameof(ImportAsync)} nothing to do");
            UpdateProtocol(Environment.NewLine + LiteralsResx.NothingToDo);
            return false;
        }

        UpdateProtocol(Environment.NewLine + LiteralsResx.DONE);
        return true;
    }

    private async Task<bool> ImportStandardsAsync()
    {
        // Guid.Empty stands for no folder selected and stops the run before any file is touched.
        var standardTargetFolderOid = standardTargetFolder?.Oid ?? Guid.Empty;

        if (StandardsImportEnabled && standardTargetFolderOid == Guid.Empty)
        {
            UpdateProtocol(LiteralsResx.NoTargetFolderSelected);
            return false;
        }

        var current = 0;
        // Sets up the progress bar as item N of the file count. For example, three files show 1, 2
        // and then 3 of 3.
        LogViewModel.MaxNumItems = sourceFiles.Count;

        foreach (var sourceFile in sourceFiles)
        {
            LogViewModel.CurrentItem = ++current;
            UpdateProgress(new ProgressInformation(
                string.Format(LiteralsResx.ImportingFile, sourceFile.Item1),
                null, 0, LogViewModel.CurrentItem, -1));

            // Settings and the spectrum condition are read again for each file. A bound value
            // changed while the loop runs therefore affects only the files that come after it.
            var success = await smnxImporter
                .ImportStandardsAsync(sourceFile.Item2, standardTargetFolderOid, GetSmnxImportSettings(),
                    smnxSpectrumConditionViewModel.GetEditedSpectrumCondition(), progress, CancellationToken)
                .ConfigureAwait(false);

            // A failed file is only logged, and the loop moves on to the next file.
            UpdateImportStatus(success, sourceFile.Item1);
        }

        return true;
    }

    private async Task<bool> ImportColorQualityAsync()
    {
        // The target folder is checked first, so a missing folder is reported even when the
        // template is also missing.
        var colorQualityTargetFolderOid = colorQualityTargetFolder?.Oid ?? Guid.Empty;
        if (colorQualityTargetFolderOid == Guid.Empty)
        {
            UpdateProtocol(LiteralsResx.NoTargetFolderSelected);
            return false;
        }

        var colorQualityTemplateOId = colorQualityTemplatePreview?.Oid ?? Guid.Empty;
        if (ColorQualityImportEnabled && colorQualityTemplateOId == Guid.Empty)
        {
            UpdateProtocol(LiteralsResx.MissingTemplate);
            return false;
        }

        var current = 0;
        LogViewModel.MaxNumItems = sourceFiles.Count;

        foreach (var sourceFile in sourceFiles)
        {
            LogViewModel.CurrentItem = ++current;
            UpdateProgress(new ProgressInformation(
                string.Format(LiteralsResx.ImportingFile, sourceFile.Item1),
                null, 0, LogViewModel.CurrentItem, -1));

            // Unlike the standards path, this also passes the file name along with the parsed
            // content and the template id.
            var success = await smnxImporter
                .ImportColorQualityAsync(sourceFile.Item1, sourceFile.Item2,
                                         colorQualityTargetFolderOid, colorQualityTemplateOId,
                                         GetSmnxImportSettings(),
                                         smnxSpectrumConditionViewModel.GetEditedSpectrumCondition(), progress,
                                         CancellationToken)
                .ConfigureAwait(false);

            UpdateImportStatus(success, sourceFile.Item1);
        }

        return true;
    }

    /// <summary>
    /// Picks one of four messages from two inputs, whether the file succeeded and whether this is a
    /// dry run.
    /// </summary>
    private void UpdateImportStatus(bool success, string sourceFileName)
    {
        if (success)
        {
            UpdateProtocol(DryRunActive
                ? string.Format(LiteralsResx.DryRunOfFileWasSuccessful, sourceFileName)
                : string.Format(LiteralsResx.FileSuccessfullyImported, sourceFileName));
        }
        else
        {
            UpdateProtocol(DryRunActive
                ? string.Format(LiteralsResx.DryRunOfFileFailed, sourceFileName)
                : string.Format(LiteralsResx.ImportOfFileFailed, sourceFileName));
        }
    }

    /// <summary>
    /// Built fresh on every call from the current bound values. A dry run turns into save: false.
    /// If CultureInfoId is not a known culture name, GetCultureInfo throws, and that ends the whole
    /// import in ImportCommand's error handler.
    /// </summary>
    private SmnxImportSettings GetSmnxImportSettings() => new SmnxImportSettings(
        save: !DryRunActive,
        importCustomProperties: ImportCustomProperties,
        user1Illuminant: StdIlluminant.TryGetFromEnum(User1Illuminant),
        user2Illuminant: StdIlluminant.TryGetFromEnum(User2Illuminant),
        user3Illuminant: StdIlluminant.TryGetFromEnum(User3Illuminant),
        cultureInfoToUse: CultureInfo.GetCultureInfo(CultureInfoId)
    );

    #region log

    public LogViewModel LogViewModel
    {
        get => logViewModel;
        private init => SetValue(ref logViewModel, value);
    }

    private void ClearLog()
    {
        lock (lockProgressObject)
        {
            LogViewModel.ClearLog();
        }
    }

    /// <summary>
    /// Every log line is written without the second flag, the same as the direct AppendToLog calls
    /// in the selection callbacks.
    /// </summary>
    private void UpdateProtocol(string status)
    {
        lock (lockProgressObject)
        {
            LogViewModel.AppendToLog(status, false);
        }
    }

    /// <summary>
    /// Called both directly by the import loops and through the progress instance. The lock keeps
    /// these calls in sequence with log appends and clears.
    /// </summary>
    private void UpdateProgress(ProgressInformation progressInformation)
    {
        lock (lockProgressObject)
        {
            LogViewModel.UpdateProgress(progressInformation);
        }
    }

    #endregion


    /// <summary>
    /// Adds the culture's short date pattern in parentheses after its display name, so entries with
    /// similar names can be told apart by date format.
    /// </summary>
    private static string GetCultureDisplayName(CultureInfo cultureInfo) =>
        $"{cultureInfo.DisplayName} ({cultureInfo.DateTimeFormat.ShortDatePattern})";
}
