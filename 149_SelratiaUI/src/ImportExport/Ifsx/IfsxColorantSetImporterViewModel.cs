/*
 * Loads ink formulation files, collects folder choices and calibration settings, and then imports
 * colorant sets or standards, or updates a chosen colorant set, through injected importer and
 * updater services. OnIfsxFileLoad parses the files into sourceFiles and pre-fills thickness,
 * viscosity, sub-industry and spectrum condition. The library picker commands store the chosen
 * folders or colorant set through their handlers. ImportAsync validates the inputs, builds a
 * settings tuple and runs the importer for each file. In a two-phase import, phase 1 fills
 * Phase1Ingredients so the user can mark the default binder, white and black, and phase 2 passes
 * those choices on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ImportExport.Ifsx;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Localization;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Extensions;
using Selratia.Framework.Synchronization;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Ui.Interfaces;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Widgets.SpectrumConditionsEditor.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ObriLin.Core.Node;

namespace Selratia.Ui.ImportExport.Ifsx
{
    /// <summary>
    /// Page state lives in private fields. The commands, library callbacks and OnIfsxFileLoad write
    /// them, and ImportAsync and UpdateAsync read them when they run, so a setting changed between
    /// two imports takes effect on the next run. Dispose releases the cancellation token source
    /// that every asynchronous operation here shares.
    /// </summary>
    public class IfsxColorantSetImporterViewModel : ColibriViewModel, IDisposable
    {
        #region Fields

        private readonly IColibriLoggerSingleton log;
        private readonly IIfsxColorantSetImporter ifsxColorantSetImporter;
        private readonly IIfsxColorantSetReader ifsxColorantSetReader;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly IIfsxColorantSetUpdater ifsxColorantSetUpdater;
        private readonly ILibraryUiService libraryUiService;
        private readonly ISpectrumConditionFactory spectrumConditionFactory;
        private readonly IColorantSetRepository colorantSetRepository;
        /// <summary>
        /// Created once in the constructor with UpdateProgress as its handler. Progress&lt;T&gt;
        /// posts each report to the synchronization context captured at construction, or to the
        /// thread pool when there is none, so a report can arrive on a thread other than the one
        /// running the import.
        /// </summary>
        private readonly Progress<ProgressInformation> progress;
        /// <summary>
        /// One token source serves every wait and every importer or updater call in this class.
        /// After a cancellation is handled, RecreateToken is called on it again before the next run
        /// starts.
        /// </summary>
        private readonly SelratiaCancellationTokenSource selratiaCancellationTokenSource;
        private readonly IConversion conversion;

        private LogViewModel logViewModel;
        private EditSpectrumConditionsViewModel ifsxSpectrumConditionViewModel;
        private Guid subIndustryGuid;
        private InkCalibrationSampleInputTypeEnum inkInputType;
        private THICKNESS_UNIT? thicknessUnitEnum;
        private double? thicknessInUserUnits;
        private bool hasThickness;
        private bool hasViscosity;
        private double? viscosityInUserUnits;
        private VISCOSITY_UNIT? viscosityUnitEnum;
        private bool scattering;
        private bool opaqueBinder;
        private bool concCorrForColorants;
        private bool concCorrForWhite;
        private bool concCorrForBlack;
        private Folder targetFolder;
        private ColorantSet colorantSetToUpdate;
        private ColorantSet newColorantSetFromIfsx;
        private Folder substrateFolder;
        /// <summary>
        /// Holds one of the four mode keys exposed by ColorantSetImport, ColorantSetAutoUpdate,
        /// ColorantSetManualUpdate and StandardImport. Every branch compares against those strings,
        /// and any other value makes both selection commands throw "Unknown import mode".
        /// </summary>
        private string importMode;
        private bool importButtonDisabled;
        private bool updateButtonDisabled;
        private bool importPhase1ButtonDisabled;
        private bool cancelButtonDisabled;
        private bool saveSubstrate;
        private bool createColormatchTemplate;
        private Folder colormatchTemplateFolder;
        private bool ignoreInvalidData;
        private bool perform2PhaseImport;
        private ImprovedObservableCollection<ColorantIngredient> phase1Ingredients;
        /// <summary>
        /// Maps colorant set index to name for a single loaded file. It is reset to null before
        /// loaded files are replaced, and it is filled again only when exactly one file is loaded.
        /// </summary>
        private Dictionary<int, string> ifsxColorantSetIndexNameDictionary;
        private bool ifsxColorantSetNotValid;
        private string selectedIfsxColorantSetIndex;
        /// <summary>
        /// The same lock object guards each LogViewModel call made from ClearLog, UpdateProtocol
        /// and UpdateProgress. Protocol lines from the import flow and progress reports delivered
        /// through progress are therefore applied one at a time.
        /// </summary>
        private volatile LockObject lockProgressObject = new LockObject();
        public readonly IReadOnlyCollection<InkCalibrationSampleInputType> AllInkInputTypes = InkCalibrationSampleInputType.GetAll();
        /// <summary>
        /// Each entry pairs the file name shown in FileNames and in the toasts with the formulation
        /// parsed from that file. The list object is never replaced, only cleared and refilled, so
        /// it is never null even where the code uses ?. on it.
        /// </summary>
        private readonly List<Tuple<string, InkFormulation>> sourceFiles = new List<Tuple<string, InkFormulation>>();
        private bool loading;
        private RamphastosVoidCommand selectTargetFolderCommand;
        private RamphastosVoidCommand selectColorantSetToUpdateCommand;
        private RamphastosVoidCommand selectSubstrateFolderCommand;
        private RamphastosVoidCommand selectColormatchTemplateFolderCommand;
        private RamphastosVoidCommand importCommand;
        private RamphastosVoidCommand importPhase1Command;
        private RamphastosVoidCommand updateColorantSetCommand;
        private RamphastosVoidCommand cancelCommand;
        /// <summary>
        /// Starts true, so a single-file two-phase import is offered from the start. It becomes
        /// false whenever more than one file is loaded.
        /// </summary>
        private bool perform2PhaseImportEnabled = true;

        #endregion

        /// <summary>
        /// Order matters here. LogViewModel is assigned before progress is created, so reports have
        /// a target. CancelButtonDisabled is set to true before AssureCorrectlyEnabledButtons runs,
        /// so that call takes the idle path instead of disabling every action button. The defaults
        /// after it go through the property setters and so raise change notifications.
        /// </summary>
        public IfsxColorantSetImporterViewModel(
            ILibraryUiService libraryUiService,
            IColibriLoggerSingleton log,
            IIfsxColorantSetImporter ifsxColorantSetImporter,
            LogViewModel lvm,
            EditSpectrumConditionsViewModel esc,
            IIfsxColorantSetReader ifsxColorantSetReader,
            IConversion conversion,
            IDataBrowserBizService dataBrowserBizService,
            IIfsxColorantSetUpdater ifsxColorantSetUpdater,
            ISpectrumConditionFactory spectrumConditionFactory,
            IColorantSetRepository colorantSetRepository)
        {
            this.libraryUiService = libraryUiService;
            this.log = log;
            this.ifsxColorantSetImporter = ifsxColorantSetImporter;
            this.ifsxColorantSetReader = ifsxColorantSetReader;
            this.conversion = conversion;
            this.dataBrowserBizService = dataBrowserBizService;
            this.ifsxColorantSetUpdater = ifsxColorantSetUpdater;
            this.spectrumConditionFactory = spectrumConditionFactory;
            this.colorantSetRepository = colorantSetRepository;

            WatchPropertyChanges = true;
            IfsxSpectrumConditionViewModel = esc;
            LogViewModel = lvm;
            LogViewModel.ProgressBarEnabled = true;
            LogViewModel.ProgressBarAnimationEnabled = false;
            progress = new Progress<ProgressInformation>(UpdateProgress);
            selratiaCancellationTokenSource = new SelratiaCancellationTokenSource();
            // Setting the mode also clears targetFolder and substrateFolder. Both are still null
            // at this point, so only the notifications fire.
            ImportMode = ColorantSetImport;
            CancelButtonDisabled = true;
            AssureCorrectlyEnabledButtons();

            InkInputType = InkCalibrationSampleInputType.Default().TypeEnum;
            ViscosityUnitEnum = null;
            // Takes the first entry of ThicknessUnit.AllThicknessUnits, or null when that
            // collection is empty. ThicknessUnitType then resolves a null through
            // FromEnumOrDefault.
            ThicknessUnitEnum = ThicknessUnits.FirstOrDefault()?.UnitEnum;
            ThicknessInUserUnits = null;
            HasViscosity = true;
            HasThickness = true;
            OpaqueBinder = false;
            Scattering = true;
            ConcCorrForColorants = false;
            ConcCorrForWhite = false;
            ConcCorrForBlack = true;
            SaveSubstrate = true;
            IgnoreInvalidData = true;
            Phase1Ingredients = new ImprovedObservableCollection<ColorantIngredient>();
        }

        #region Properties

        public LogViewModel LogViewModel
        {
            get => logViewModel;
            private set => SetValue(ref logViewModel, value);
        }

        public EditSpectrumConditionsViewModel IfsxSpectrumConditionViewModel
        {
            get => ifsxSpectrumConditionViewModel;
            private set => SetValue(ref ifsxSpectrumConditionViewModel, value);
        }

        /// <summary>
        /// These four strings are the mode keys. ImportMode is compared to them with == or Equals,
        /// so the view has to bind exactly these values.
        /// </summary>
        public string ColorantSetImport => "colorantset-import";

        public string ColorantSetAutoUpdate => "colorantset-autoupdate";

        public string ColorantSetManualUpdate => "colorantset-manualupdate";

        public string StandardImport => "standard-import";

        public string ImportStandardsLabel => string.Format(LiteralsResx.Z0Import, CustomizedLiterals.Standard);

        /// <summary>
        /// Recomputed on each read. Init takes the first entry as the default sub-industry, so an
        /// empty result would make First() throw there.
        /// </summary>
        public IReadOnlyCollection<SubIndustryTypeSafe> SubIndustriesForSelection => SubIndustryTypeSafe.GetPrintingSubIndustries(IndustryTypeSafe.Inks);
        public Guid SubIndustryGuid
        {
            get => subIndustryGuid;
            set => SetValue(ref subIndustryGuid, value);
        }

        public InkCalibrationSampleInputTypeEnum InkInputType
        {
            get => inkInputType;
            set => SetValue(ref inkInputType, value);
        }

        public IReadOnlyCollection<ThicknessUnit> ThicknessUnits => ThicknessUnit.AllThicknessUnits;

        public THICKNESS_UNIT? ThicknessUnitEnum
        {
            get => thicknessUnitEnum;
            set => SetValue(ref thicknessUnitEnum, value);
        }

        public double? ThicknessInUserUnits
        {
            get => thicknessInUserUnits;
            set => SetValue(ref thicknessInUserUnits, value);
        }

        /// <summary>
        /// Resolves the chosen enum to its unit object; for a null enum, FromEnumOrDefault picks
        /// the fallback. ImportAsync passes this object to the thickness conversion, and
        /// CreateSettings puts it into the settings tuple.
        /// </summary>
        public ThicknessUnit ThicknessUnitType => ThicknessUnit.FromEnumOrDefault(ThicknessUnitEnum);

        public bool HasThickness
        {
            get => hasThickness;
            private set => SetValue(ref hasThickness, value);
        }

        public bool HasViscosity
        {
            get => hasViscosity;
            set => SetValue(ref hasViscosity, value);
        }

        public double? ViscosityInUserUnits
        {
            get => viscosityInUserUnits;
            set => SetValue(ref viscosityInUserUnits, value);
        }

        public VISCOSITY_UNIT? ViscosityUnitEnum
        {
            get => viscosityUnitEnum;
            set => SetValue(ref viscosityUnitEnum, value);
        }

        /// <summary>
        /// Only CreateSettings reads this, and only while HasViscosity is true. Otherwise the
        /// settings get a null unit.
        /// </summary>
        private ViscosityUnitObject ViscosityUnitType => ViscosityUnitObject.FromEnumOrDefault(ViscosityUnitEnum);

        public IReadOnlyCollection<ViscosityUnitObject> ViscosityUnits => ViscosityUnitObject.AllViscosityUnitObjects;

        public bool Scattering
        {
            get => scattering;
            set => SetValue(ref scattering, value);
        }

        public bool OpaqueBinder
        {
            get => opaqueBinder;
            set => SetValue(ref opaqueBinder, value);
        }

        public bool ConcCorrForColorants
        {
            get => concCorrForColorants;
            set => SetValue(ref concCorrForColorants, value);
        }

        public bool ConcCorrForWhite
        {
            get => concCorrForWhite;
            set => SetValue(ref concCorrForWhite, value);
        }

        public bool ConcCorrForBlack
        {
            get => concCorrForBlack;
            set => SetValue(ref concCorrForBlack, value);
        }

        /// <summary>
        /// Builds a new list on every read. After sourceFiles changes, the code raises a change
        /// notification for this name so that bound views read it again.
        /// </summary>
        public List<string> FileNames => sourceFiles.Select(i => i.Item1).ToList();

        public string TargetFolderInputValue => targetFolder?.Name;

        public string ColorantSetToUpdateInputValue => colorantSetToUpdate?.Name;

        public string SubstrateFolderInputValue => substrateFolder?.Name;

        public string ImportMode
        {
            get => importMode;
            // SetValue runs first, but the two folders are cleared on every assignment, even one
            // that repeats the current mode, because the clearing does not depend on a change.
            // colorantSetToUpdate and colormatchTemplateFolder are kept across mode switches.
            set
            {
                SetValue(ref importMode, value);
                targetFolder = null;
                substrateFolder = null;

                OnPropertyChanged(nameof(SubstrateFolderInputValue));
                OnPropertyChanged(nameof(TargetFolderInputValue));
            }
        }

        public bool ImportButtonDisabled
        {
            get => importButtonDisabled;
            private set => SetValue(ref importButtonDisabled, value);
        }

        public bool UpdateButtonDisabled
        {
            get => updateButtonDisabled;
            private set => SetValue(ref updateButtonDisabled, value);
        }

        public bool ImportPhase1ButtonDisabled
        {
            get => importPhase1ButtonDisabled;
            private set => SetValue(ref importPhase1ButtonDisabled, value);
        }

        public bool CancelButtonDisabled
        {
            get => cancelButtonDisabled;
            private set => SetValue(ref cancelButtonDisabled, value);
        }

        public bool SaveSubstrate
        {
            get => saveSubstrate;
            set => SetValue(ref saveSubstrate, value);
        }

        public bool CreateColormatchTemplate
        {
            get => createColormatchTemplate;
            set => SetValue(ref createColormatchTemplate, value);
        }

        public string ColormatchTemplateFolderName => colormatchTemplateFolder?.Name;

        public bool IgnoreInvalidData
        {
            get => ignoreInvalidData;
            set => SetValue(ref ignoreInvalidData, value);
        }

        /// <returns>indicates if all buttons could be correctly set to 'enabled'</returns>
        private bool AssureCorrectlyEnabledButtons()
        {
            if (!CancelButtonDisabled)
            {
                ImportButtonDisabled = true;
                UpdateButtonDisabled = true;
                ImportPhase1ButtonDisabled = true;

                return false;
            }

            if (Perform2PhaseImport)
            {
                // for optimal user experience, do not allow to import IFSX file (again) during "Phase 1"
                UpdateButtonDisabled = true;
                // Zero files also takes this branch, since 0 <= 1, so Phase 1 can be enabled
                // before any file is loaded.
                if (sourceFiles?.Count <= 1)
                {
                    Perform2PhaseImportEnabled = true;
                    ImportPhase1ButtonDisabled = false;
                }
                else
                {
                    // The nested call runs this same branch. It sets the flag to false again,
                    // which is no change and so causes no further recursion, and then the outer
                    // call finishes with the same results.
                    Perform2PhaseImportEnabled = false; // triggers AssureCorrectlyEnabledButtons()
                    ImportPhase1ButtonDisabled = true;
                }

                // Ingredients exist only after a Phase 1 run, so the final import in two-phase
                // mode waits for Phase 1.
                if (Phase1Ingredients?.Count > 0)
                {
                    ImportButtonDisabled = false;
                }
                else
                {
                    ImportButtonDisabled = true;
                }
            }
            else
            {
                ImportButtonDisabled = false;
                UpdateButtonDisabled = false;
            }
            return true;        // all buttons correctly enabled
        }

        public bool Perform2PhaseImportEnabled
        {
            get => perform2PhaseImportEnabled;
            set
            {
                // The inequality guard makes AssureCorrectlyEnabledButtons run only on a real
                // change, and that is what ends the recursion when AssureCorrectlyEnabledButtons
                // sets this property. The debug line logs that method's return value, which is
                // false only while an operation is running.
                if (perform2PhaseImportEnabled != value)
                {
                    SetValue(ref perform2PhaseImportEnabled, value);
                    var enabledButtons = AssureCorrectlyEnabledButtons();
                    log.DebugFormat("'{0}' was '{1}'.", nameof(Perform2PhaseImportEnabled), enabledButtons);
                }
            }
        }

        /// <summary>
        /// Toggling recomputes the buttons at once. For example, switching two-phase off while
        /// nothing runs re-enables Import and Update immediately.
        /// </summary>
        public bool Perform2PhaseImport
        {
            get => perform2PhaseImport;
            set
            {
                if (perform2PhaseImport != value)
                {
                    SetValue(ref perform2PhaseImport, value);
                    AssureCorrectlyEnabledButtons();
                }
            }
        }

        public ImprovedObservableCollection<ColorantIngredient> Phase1Ingredients
        {
            get => phase1Ingredients;
            private set => SetValue(ref phase1Ingredients, value);
        }

        public Dictionary<int, string> IfsxColorantSetIndexNameDictionary
        {
            get => ifsxColorantSetIndexNameDictionary;
            set => SetValue(ref ifsxColorantSetIndexNameDictionary, value);
        }

        public bool IfsxColorantSetNotValid
        {
            get => ifsxColorantSetNotValid;
            private set => SetValue(ref ifsxColorantSetNotValid, value);
        }

        public string SelectedIfsxColorantSetIndex
        {
            get => selectedIfsxColorantSetIndex;
            // Only strings that parse as Int32 are stored. Null, empty or non-numeric input is
            // ignored and the previous selection stays, so clearing the selection has to write the
            // field directly, as OnIfsxFileLoad does.
            set
            {
                if (Int32.TryParse(value, out _))
                {
                    SetValue(ref selectedIfsxColorantSetIndex, value);
                }
            }
        }

        /// <summary>
        /// Null while nothing is selected. That null goes to the importer as the index and drives
        /// isIndexEmpty in phase 2. In IsValid, a null compared with &lt; 0 yields false, so an
        /// empty selection passes that check.
        /// </summary>
        private int? SelectedIfsxColorantSetIndexAsInt =>
            Int32.TryParse(SelectedIfsxColorantSetIndex, out var selectedIndexAsInt)
                ? selectedIndexAsInt
                : null;

        /// <summary>
        /// Raised by the target, colorant set and substrate selection commands while their picker
        /// opens, and reset in their finally blocks.
        /// </summary>
        public bool Loading
        {
            get => loading;
            private set => SetValue(ref loading, value);
        }

        #endregion

        #region Commands


        /// <summary>
        /// Each command is built on first read: while the backing field is null, the ?? operand
        /// calls CreateCommand with that field by ref, and the lambda becomes the command body.
        /// This one picks the folder type by mode: ColorantSet folders for colorant set import,
        /// Standard folders for standard import. Update modes and unknown modes throw, and the
        /// catch block shows every exception.
        /// </summary>
        public RamphastosVoidCommand SelectTargetFolderCommand => selectTargetFolderCommand
            ?? CreateCommand(ref selectTargetFolderCommand, async () =>
            {
                try
                {
                    Loading = true;
                    await Selratia.Framework.Time.SleepService.WaitForLoadingAnimationAsync(selratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);
                    if (ImportMode == ColorantSetImport)
                    {
                        await libraryUiService.SelectFolderFromModalLibraryAsync(this, OpenTargetFolderEventHandlerAsync, new[] { FolderType.ColorantSet }, null, RamphastosCancellationToken).ConfigureAwait(false);
                    }
                    else if (ImportMode == StandardImport)
                    {
                        await libraryUiService.SelectFolderFromModalLibraryAsync(this, OpenTargetFolderEventHandlerAsync, new[] { FolderType.Standard }, null, RamphastosCancellationToken).ConfigureAwait(false);
                    }
                    else if (ImportMode == ColorantSetAutoUpdate || ImportMode == ColorantSetManualUpdate)
                    {
                        throw new InvalidOperationException($"Not supported for this import mode '{ImportMode}'. To update a colorant set the colorant set must be selected instead of a folder.");
                    }
                    else
                    {
                        throw new InvalidOperationException($"Unknown import mode '{ImportMode}'.");
                    }

                }
                catch (Exception e)
                {
                    ShowErrorAndLogDetails(log, e, callerMemberName: nameof(SelectTargetFolderCommand));
                }
                finally
                {
                    Loading = false;
                }
            }, nameof(SelectTargetFolderCommand));

        /// <summary>
        /// This is the reverse of the target folder command. Only the two update modes open the
        /// colorant set picker, whose handler loads the chosen set into colorantSetToUpdate. Import
        /// modes and unknown modes throw, and the catch block shows the error.
        /// </summary>
        public RamphastosVoidCommand SelectColorantSetToUpdateCommand => selectColorantSetToUpdateCommand
            ?? CreateCommand(ref selectColorantSetToUpdateCommand, async () =>
            {
                try
                {
                    Loading = true;
                    await Selratia.Framework.Time.SleepService.WaitForLoadingAnimationAsync(selratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);
                    if (ImportMode == ColorantSetAutoUpdate || ImportMode == ColorantSetManualUpdate)
                    {
                        await libraryUiService.SelectColorantSetAsync(this, OpenColorantSetEventHandlerAsync, null, RamphastosCancellationToken).ConfigureAwait(false);
                    }
                    else if (ImportMode == ColorantSetImport || ImportMode == StandardImport)
                    {
                        throw new InvalidOperationException($"Not supported for this import mode '{ImportMode}'. For import a target folder must be selected instead of a colorant set.");
                    }
                    else
                    {
                        throw new InvalidOperationException($"Unknown import mode '{ImportMode}'.");
                    }
                }
                catch (Exception e)
                {
                    ShowErrorAndLogDetails(log, e, callerMemberName: nameof(SelectColorantSetToUpdateCommand));
                }
                finally
                {
                    Loading = false;
                }
            }, nameof(SelectColorantSetToUpdateCommand));

        /// <summary>
        /// Offers Backing and CalibrationBacking folders in every mode. The handler stores the
        /// result in substrateFolder, which IsValid requires while SaveSubstrate is true.
        /// </summary>
        public RamphastosVoidCommand SelectSubstrateFolderCommand => selectSubstrateFolderCommand
            ?? CreateCommand(ref selectSubstrateFolderCommand, async () =>
            {
                try
                {
                    Loading = true;
                    await Selratia.Framework.Time.SleepService.WaitForLoadingAnimationAsync(selratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);
                    await libraryUiService.SelectFolderFromModalLibraryAsync(
                            this,
                            OpenSubstrateFolderEventHandlerAsync,
                            new[] { FolderType.Backing, FolderType.CalibrationBacking },
                            null,
                            RamphastosCancellationToken)
                        .ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    ShowErrorAndLogDetails(log, e, callerMemberName: nameof(SelectSubstrateFolderCommand));
                }
                finally
                {
                    Loading = false;
                }
            }, nameof(SelectSubstrateFolderCommand));

        /// <summary>
        /// Opens Template folders only. Unlike the other selection commands, it neither sets
        /// Loading nor has its own try/catch. The chosen folder is used only while
        /// CreateColormatchTemplate is on, because ImportAsync clears it otherwise.
        /// </summary>
        public RamphastosVoidCommand SelectColormatchTemplateFolderCommand => selectColormatchTemplateFolderCommand
            ?? CreateCommand(ref selectColormatchTemplateFolderCommand, async () =>
            {
                await libraryUiService.SelectFolderFromModalLibraryAsync(
                    this,
                    OnColormatchTemplateFolderSelectedAsync,
                    new[] { FolderType.Template },
                    null,
                    RamphastosCancellationToken);
            }, nameof(SelectColormatchTemplateFolderCommand));

        private async Task OnColormatchTemplateFolderSelectedAsync(
            object sender,
            FolderSelectedEventArgs e)
        {
            // Reloads the folder by its Oid instead of using e.Folder directly. If the load
            // returns something other than a Folder, the as cast yields null and the template
            // folder is cleared.
            var folder = await dataBrowserBizService.LoadElementAsync(
                typeof(Folder),
                e.Folder.Oid,
                RamphastosCancellationToken).ConfigureAwait(false) as Folder;
            log.DebugFormat("Setting colormatch template folder '{0}'.", folder?.Oid);
            colormatchTemplateFolder = folder;
            OnPropertyChanged(nameof(ColormatchTemplateFolderName));
        }

        /// <summary>
        /// clears the cache of selected IFSX files. Must be called when leaving the page
        /// </summary>
        [RamphastosCommand]
        public void ClearFileCommand()
        {
            DeleteTempFiles();
        }

        public RamphastosVoidCommand ImportCommand => importCommand 
            ?? CreateCommand(ref importCommand, async () =>
                {
                    // Runs phase 2. With two-phase on, this consumes the ingredient choices from
                    // an earlier Phase 1 run. Otherwise Phase1Ingredients is empty and phase 2
                    // passes empty ingredient lists.
                    await ImportAsync(2).ConfigureAwait(false);
                }, nameof(ImportCommand));

        public RamphastosVoidCommand ImportPhase1Command => importPhase1Command
            ?? CreateCommand(ref importPhase1Command, async () =>
            {
                // The using declaration keeps the IfsxPreImportContext alive until the lambda
                // ends. It is therefore disposed only after ImportAsync(1) has finished, and
                // ImportAsync catches its own exceptions.
                using var phase1Context = new IfsxPreImportContext();
                await ImportAsync(1).ConfigureAwait(false);
            }, nameof(ImportPhase1Command));

        public RamphastosVoidCommand UpdateColorantSetCommand => updateColorantSetCommand
            ?? CreateCommand(ref updateColorantSetCommand, async () =>
            {
                // UpdateAsync runs a phase-2 import itself before applying the update.
                await UpdateAsync().ConfigureAwait(false);
            }, nameof(UpdateColorantSetCommand));

        public RamphastosVoidCommand CancelCommand => cancelCommand
            ?? CreateCommand(ref cancelCommand, Cancel, nameof(CancelCommand));

        #endregion

        /// <summary>
        /// When no spectrum condition is given, a wildcard condition for SpectrumFormat.Wildcard is
        /// created, so the editor is always initialized with something. The sub-industry is then
        /// reset to the first printing sub-industry for inks.
        /// </summary>
        public void Init(SpectrumCondition newSpectrumCondition)
        {
            SpectrumCondition default_;
            try
            {
                default_ = newSpectrumCondition;
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, callerMemberName: nameof(Init));
                default_ = null;
            }

            if (default_ is null)
            {
                log.Warn("Could not obtain spectrum condition from currently active spectrometer. Default to wildcard for geometry-type and specular-type.");
                default_ = spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard);
            }

            IfsxSpectrumConditionViewModel.Initialize(default_);
            SubIndustryGuid = SubIndustriesForSelection.First().SubIndustryGuid;
        }

        /// <summary>
        /// ClearLog, UpdateProtocol and UpdateProgress each take lockProgressObject around a single
        /// LogViewModel call, so clearing, appending and progress updates never interleave.
        /// </summary>
        private void ClearLog()
        {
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

        /// <summary>
        /// Needs exactly one loaded file. With none or several, it writes a hint, shows a warning
        /// toast and leaves the dictionary as it is. Otherwise it asks the importer for the
        /// index-to-name map of the colorant sets in that file. When there is only one set and an
        /// update mode is active, index "0" is selected so the user does not have to pick it.
        /// </summary>
        private void LoadIfsxColorantSetIndexNameDict()
        {
            if (sourceFiles.Count == 0)
            {
                UpdateProtocol(LiteralsResx.PleaseSelectSourceFile);
                CreateToastr(LiteralsResx.PleaseSelectSourceFile, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Information, ToastModel.ToastrMessageTypeEnum.ToastWarning);

                return;
            }

            if (sourceFiles.Count > 1)
            {
                UpdateProtocol(LiteralsResx.PleaseSelectOnlyOneSourceFile);
                CreateToastr(LiteralsResx.PleaseSelectOnlyOneSourceFile, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Information, ToastModel.ToastrMessageTypeEnum.ToastWarning);
                return;
            }

            IfsxColorantSetIndexNameDictionary = ifsxColorantSetImporter.GetIndexAndNameOfColorantSets(sourceFiles[0].Item2);

            if (IfsxColorantSetIndexNameDictionary.Count == 1)
            {
                if (ImportMode == ColorantSetAutoUpdate || ImportMode == ColorantSetManualUpdate)
                {
                    // auto selecting index for convenience, user can change the index of the list if more then 
                    SelectedIfsxColorantSetIndex = "0";
                }
            }
        }

        /// <summary>
        /// Clears the log, then checks in order and stops at the first failure, writing one
        /// protocol line (plus a toast for the first two checks). The checks are: files are loaded;
        /// a target folder is chosen unless updating; a substrate folder is chosen when
        /// SaveSubstrate is on; a thickness is set; a viscosity is set when HasViscosity; that
        /// viscosity is positive for colorant set import; and, for updates, there is a non-empty
        /// index map and a non-negative index. Example: update mode with no file loaded gives only
        /// the "select source file" message.
        /// </summary>
        private bool IsValid()
        {
            ClearLog();

            if (sourceFiles.Count == 0)
            {
                UpdateProtocol(LiteralsResx.PleaseSelectSourceFile);
                CreateToastr(LiteralsResx.PleaseSelectSourceFile, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Information, ToastModel.ToastrMessageTypeEnum.ToastWarning);
                return false;
            }

            if (targetFolder == null && ImportMode != ColorantSetManualUpdate && ImportMode != ColorantSetAutoUpdate)
            {
                UpdateProtocol(LiteralsResx.PleaseSelectTargetFolder);
                CreateToastr(LiteralsResx.PleaseSelectTargetFolder, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Information, ToastModel.ToastrMessageTypeEnum.ToastWarning);
                return false;
            }

            if (SaveSubstrate && substrateFolder == null)
            {
                UpdateProtocol(LiteralsResx.PleaseSelectSubstrateFolder);
                return false;
            }

            if (!ThicknessInUserUnits.HasValue)
            {
                log.Debug("Thickness is a very important value for calculation, it is required!");
                UpdateProtocol(LiteralsResx.PleaseSetAThickness);
                return false;
            }

            if (HasViscosity)
            {
                if (!ViscosityInUserUnits.HasValue)
                {
                    log.Debug("This ColorantSet has Viscosity entries, but no default viscosity is set. Default viscosity is required!");
                    UpdateProtocol(LiteralsResx.MissingViscosity);
                    return false;
                }
            }

            if (ImportMode == ColorantSetImport)
            {
                if (HasViscosity)
                {
                    // we have viscosity based entries, we eed a viscosity to choose
                    if (!ViscosityInUserUnits.HasValue || ViscosityInUserUnits.Value < 1e-7)
                    {
                        UpdateProtocol($"{LiteralsResx.INVALID} : {LiteralsResx.VISCOSITY}");
                        return false;
                    }
                }
            }

            if (ImportMode == ColorantSetManualUpdate || ImportMode == ColorantSetAutoUpdate)
            {
                if (IfsxColorantSetIndexNameDictionary == null || IfsxColorantSetIndexNameDictionary.Count < 1)
                {
                    UpdateProtocol(LiteralsResx.NoColorantSetAvailableInIfsxFile);
                    return false;
                }

                if (SelectedIfsxColorantSetIndexAsInt < 0)
                {
                    IfsxColorantSetNotValid = false;
                    UpdateProtocol(LiteralsResx.PleaseSelectIfsxColorantSet);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Clears newColorantSetFromIfsx and runs a phase-2 import first. That import fills
        /// newColorantSetFromIfsx from the first returned set, but only when an index is selected.
        /// Next, the mode, the target colorant set and that result are checked, each failure ending
        /// with a protocol line. Only then is UpdateColorantSetAutomaticallyAsync called with the
        /// old and new sets, progress and the shared token. The finally block always marks Cancel
        /// disabled and recomputes the buttons.
        /// </summary>
        private async Task UpdateAsync()
        {
            try
            {
                newColorantSetFromIfsx = null;
                await ImportAsync(2).ConfigureAwait(false);

                if (ImportMode != ColorantSetManualUpdate && ImportMode != ColorantSetAutoUpdate)
                {
                    UpdateProtocol(LiteralsResx.ZNotAllowedForUpdateOfColorantSet.Replace("{0}", ImportMode ?? ""));
                    return;
                }

                if (colorantSetToUpdate == null)
                {
                    UpdateProtocol(LiteralsResx.ColorantSetToUpdateIsEmpty);
                    return;
                }

                if (newColorantSetFromIfsx == null)
                {
                    UpdateProtocol(LiteralsResx.ColorantSetFromIfsxFileIsEmpty);
                    return;
                }

                await ifsxColorantSetUpdater.UpdateColorantSetAutomaticallyAsync(colorantSetToUpdate,
                    newColorantSetFromIfsx, true, true, progress, selratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);

                UpdateProtocol($"{Environment.NewLine}{LiteralsResx.DONE}");
                CreateToastr($"{LiteralsResx.Update}: {Environment.NewLine}{SourceFileNames()} {LiteralsResx.DONE}", ColibriModule.ColorTools.DisplayName,
                    ToastModel.ToastrTypeEnum.Success, ToastModel.ToastrMessageTypeEnum.ToastInfo);
            }
            catch (UserFriendlyException exception)
            {
                // A UserFriendlyException is shown as a toast carrying its Reason text, instead of
                // going through ShowErrorAndLogDetails.
                CreateToastr(exception.Reason, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Success, ToastModel.ToastrMessageTypeEnum.ToastInfo);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, callerMemberName: nameof(UpdateAsync));
            }
            finally
            {
                CancelButtonDisabled = true;
                AssureCorrectlyEnabledButtons();
            }
        }

        /// <summary>
        /// Disables Import and enables Cancel before any await, then waits 200 ms on the shared
        /// token, so Cancel can end the run there through OperationCanceledException. A validation
        /// failure returns early, but finally still disables Cancel and recomputes the buttons, so
        /// the page always ends up idle. Phase 1 imports only to collect ingredients; phase 2
        /// passes the user's ingredient choices. Files are processed in the order they were loaded.
        /// </summary>
        private async Task ImportAsync(int phase = 2)
        {
            try
            {
                ImportButtonDisabled = true; // Important to make sure that Import button cannot be clicked twice by user
                CancelButtonDisabled = false;
                await Selratia.Framework.Time.SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), selratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);

                // Child may consume or throw OperationCanceledException
                if (IsValid() == false)
                {
                    return;
                }

                // Folders for options that are switched off are cleared here, so the importer
                // receives null for them even if one was picked earlier. The notifications update
                // the displayed names.
                if (!SaveSubstrate)
                {
                    substrateFolder = null;
                    OnPropertyChanged(nameof(SubstrateFolderInputValue));
                }

                if (!CreateColormatchTemplate)
                {
                    colormatchTemplateFolder = null;
                    OnPropertyChanged(nameof(ColormatchTemplateFolderName));
                }

                UpdateProtocol(phase == 1 ? LiteralsResx.StartingIFSXImport + "... - " + LiteralsResx.Phase1 : LiteralsResx.StartingIFSXImport + "...");
                // we might have used user thickness ERP before. we know our thickness in mm so use it
                var thicknessInMm = conversion.ThicknessToMillimeter(ThicknessInUserUnits ?? double.NaN, ThicknessUnitType);
                if (Double.IsNaN(thicknessInMm))
                {
                    throw new InvalidOperationException($"Invalid thickness: '{thicknessInMm}'.");
                }

                // The spectrum condition as currently edited is read once and used as the fallback
                // for every file in the loop.
                var fallbackSpectrumCondition = IfsxSpectrumConditionViewModel.GetEditedSpectrumCondition();
                // MaxNumItems and CurrentItem drive a per-file count: with three files,
                // CurrentItem goes 1, 2, 3.
                LogViewModel.MaxNumItems = sourceFiles.Count;
                var counter = 0;
                foreach (var sourceFile in sourceFiles)
                {
                    LogViewModel.CurrentItem = ++counter;
                    await Selratia.Framework.Time.SleepService.WaitAsync(TimeSpan.FromMilliseconds(100), selratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);
                    // Update modes share the colorant set path. They differ from plain import only
                    // in the flags passed in phase 2 and in being rejected in phase 1.
                    var updating = ImportMode.Equals(ColorantSetAutoUpdate)
                                   || ImportMode.Equals(ColorantSetManualUpdate);

                    if (ImportMode.Equals(ColorantSetImport) || updating)
                    {
                        if (phase == 1)
                        {
                            if (updating)
                            {
                                UpdateProtocol(LiteralsResx.UpdateModeNotAllowedForPhase1);
                                return;
                            }

                            // Phase 1 passes no ingredient lists, so CreateSettings sees them all
                            // as null and makes black, not white, the concentration correction
                            // default.
                            var settings1 = CreateSettings(thicknessInMm);

                            // The phase-1 call passes false for both flags that phase 2 derives
                            // from the mode and the index. The sets it returns replace any earlier
                            // Phase1Ingredients.
                            var insertedCs = await ifsxColorantSetImporter
                                .ImportColorantSetFromIfsxFileAsync(
                                    sourceFile.Item2,
                                    targetFolder,
                                    substrateFolder,
                                    colormatchTemplateFolder,
                                    fallbackSpectrumCondition,
                                    false,
                                    false,
                                    SelectedIfsxColorantSetIndexAsInt,
                                    settings1,
                                    progress,
                                    selratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);

                            ClearPhase1Ingredients();
                            PopulatePhase1IngredientsFromColorantSetList(insertedCs);
                        }
                        else
                        {
                            // get ingredients settings

                            var defaultBinderNames = new List<string>();
                            var defaultWhiteNames = new List<string>();
                            var defaultBlackNames = new List<string>();
                            var optionalBinderNames = new List<string>();
                            var optionalWhiteNames = new List<string>();
                            var optionalBlackNames = new List<string>();
                            var optionalColorantNames = new List<string>();
                            var optionalAdditiveNames = new List<string>();

                            // Recommended ingredients become the defaults for their type, and the
                            // rest become optional for their type. Colorants and additives never
                            // land in a default list: a recommended one is logged as an error and
                            // added nowhere. With no Phase1Ingredients, all lists stay empty and
                            // the import goes ahead without the checks below.
                            if (Phase1Ingredients != null && Phase1Ingredients.Count > 0)
                            {
                                //Whether an ingredient is recommended depends on the calculation formula
                                //Examples: If formula is 'P = W * A + U * B + Y * O + K * C' then:
                                //-Y and U will be both recommended
                                //-A and B are both optional
                                //-O and C are both optional
                                //Examples: If formula is 'P = W * A + Y * O + K * C' then:
                                //-Y will be recommended
                                //-A is optional
                                //-O and C are both optional
                                foreach (var ingredient in Phase1Ingredients)
                                {
                                    if (ingredient.Recommended)
                                    {
                                        if (ingredient.Binder)
                                        {
                                            defaultBinderNames.Add(ingredient.Name);
                                        }
                                        else if (ingredient.White)
                                        {
                                            defaultWhiteNames.Add(ingredient.Name);
                                        }
                                        else if (ingredient.Black)
                                        {
                                            defaultBlackNames.Add(ingredient.Name);
                                        }
                                        else
                                        {
                                            log.ErrorFormat("Wrong Recommended element type for ingredient '{0}'.", ingredient.Name);
                                        }
                                    }
                                    else
                                    {
                                        if (ingredient.Binder)
                                        {
                                            optionalBinderNames.Add(ingredient.Name);
                                        }
                                        else if (ingredient.White)
                                        {
                                            optionalWhiteNames.Add(ingredient.Name);
                                        }
                                        else if (ingredient.Black)
                                        {
                                            optionalBlackNames.Add(ingredient.Name);
                                        }
                                        else if (ingredient.Additive)
                                        {
                                            optionalAdditiveNames.Add(ingredient.Name);
                                        }
                                        else if (ingredient.Colorant)
                                        {
                                            optionalColorantNames.Add(ingredient.Name);
                                        }
                                        else
                                        {
                                            log.WarnFormat("Unknown element type for ingredient '{0}'.", ingredient.Name);
                                        }
                                    }
                                }

                                // At least one default binder and at least one default white or
                                // black are required. Otherwise a toast is shown and the method
                                // returns without importing, with Phase1Ingredients kept so the
                                // user can change the marks. Several defaults of one kind are only
                                // logged. Example: binder B recommended but no white or black
                                // recommended gives the "neither default white nor default black"
                                // toast.
                                if (1 < defaultBinderNames.Count)
                                {
                                    log.WarnFormat("More than one default binder defined {0}", defaultBinderNames.Count);
                                }

                                if (defaultBinderNames.Count == 0)
                                {
                                    log.Warn("No default binder defined.");
                                    CreateToastr(LiteralsResx.NO_DEFAULT_BINDER_SPECIFIED, LiteralsResx.ERROR,
                                        ToastModel.ToastrTypeEnum.Success, ToastModel.ToastrMessageTypeEnum.ToastError);
                                    return;
                                }

                                if (1 < defaultWhiteNames.Count)
                                {
                                    log.WarnFormat("More than one default white defined {0}", defaultWhiteNames.Count);
                                }

                                if (1 < defaultBlackNames.Count)
                                {
                                    log.WarnFormat("More than one default black defined {0}", defaultBlackNames.Count);
                                }

                                if (defaultWhiteNames.Count == 0 && defaultBlackNames.Count == 0)
                                {
                                    log.Warn("Neither default white nor default black defined!");
                                    CreateToastr(LiteralsResx.NeitherDefaultWhiteNorDefaultBlackDefined, LiteralsResx.ERROR,
                                        ToastModel.ToastrTypeEnum.Success, ToastModel.ToastrMessageTypeEnum.ToastError);
                                    return;
                                }

                                // The ingredients are cleared only after both checks pass, just
                                // before the phase-2 import call.
                                ClearPhase1Ingredients();
                            }

                            // isImportMode is false for the update modes, and isIndexEmpty is true
                            // when no colorant set index is selected. Both go to the importer
                            // alongside the index itself.
                            var isImportMode = ImportMode.Equals(ColorantSetImport);
                            var isIndexEmpty = SelectedIfsxColorantSetIndexAsInt == null;
                            var settings2 = CreateSettings(thicknessInMm, defaultBinderNames, defaultWhiteNames, defaultBlackNames,
                                optionalBinderNames, optionalWhiteNames, optionalBlackNames, optionalColorantNames, optionalAdditiveNames);

                            var css = await ifsxColorantSetImporter
                                .ImportColorantSetFromIfsxFileAsync(
                                    sourceFile.Item2,
                                    targetFolder,
                                    substrateFolder,
                                    colormatchTemplateFolder,
                                    fallbackSpectrumCondition,
                                    isImportMode,
                                    isIndexEmpty,
                                    SelectedIfsxColorantSetIndexAsInt,
                                    settings2,
                                    progress,
                                    selratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);

                            // Only the first returned set is kept, and only when an index was
                            // selected. UpdateAsync reads this field after the import has
                            // finished.
                            if (SelectedIfsxColorantSetIndexAsInt is not null)
                            {
                                newColorantSetFromIfsx = css[0];
                            }
                        }
                    }
                    else if (ImportMode.Equals(StandardImport))
                    {
                        // Standard import receives the thickness and substrate folder directly
                        // instead of a settings tuple. It does not depend on the phase or on
                        // Phase1Ingredients.
                        await ifsxColorantSetImporter
                            .ImportStandardsFromIfsxFileAsync(
                                sourceFile.Item2,
                                targetFolder,
                                substrateFolder,
                                thicknessInMm,
                                true,
                                fallbackSpectrumCondition,
                                true,
                                progress,
                                selratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);
                    }
                }

                // The done message and toast are written only for colorant set import. Update
                // modes report through UpdateAsync, and standard import finishes without a
                // completion message here.
                if (ImportMode.Equals(ColorantSetImport))
                {
                    UpdateProtocol($"{Environment.NewLine}{LiteralsResx.DONE}");
                    CreateToastr($"{LiteralsResx.IMPORT}: {Environment.NewLine}{SourceFileNames()} {LiteralsResx.DONE}", ColibriModule.ColorTools.DisplayName,
                        ToastModel.ToastrTypeEnum.Information, ToastModel.ToastrMessageTypeEnum.ToastInfo);
                }
            }
            catch (OperationCanceledException e)
            {
                // This catch has to come before the general one. OnOperationCanceledException
                // reports the cancellation, recreates the token and resets the buttons.
                log.Info(e);
                OnOperationCanceledException();
            }
            catch (Exception exception)
            {
                // The protocol gets the ERROR label before the error dialog and the exception
                // message after it.
                UpdateProtocol(LiteralsResx.ERROR);
                ShowErrorAndLogDetails(log, exception, callerMemberName: nameof(ImportAsync));
                LogViewModel.AppendToLog(exception.Message);
            }
            finally
            {
                CancelButtonDisabled = true;
                AssureCorrectlyEnabledButtons();
            }
        }

        /// <summary>
        /// Packs the current page settings into one tuple. The viscosity value and unit are sent
        /// only while HasViscosity is true. Since &amp;&amp; binds before ||,
        /// ingredientViscositiesMustSuffice is true when both the default white and black lists are
        /// null (the phase 1 call) or both are empty. In that case black is the concentration
        /// correction default and white is not. Otherwise each one is the default when its list has
        /// entries. Example: white [W] and black [] give false, so black is false and white is
        /// true.
        /// </summary>
        private ColorantSetImportSettingsTuple CreateSettings(double thicknessInMm,
            List<string> defaultBinderNames = null, List<string> defaultWhiteNames = null, List<string> defaultBlackNames = null,
            List<string> optionalBinderNames = null, List<string> optionalWhiteNames = null, List<string> optionalBlackNames = null,
            List<string> optionalColorantNames = null, List<string> optionalAdditiveNames = null
        )
        {
            var subIndustryType = SubIndustryTypeSafe.FromGuid(SubIndustryGuid);
            var displayType = InkDisplayTypeSafe.Default();
            var viscosity = HasViscosity ? ViscosityInUserUnits : null;
            var viscosityUnitType = HasViscosity ? ViscosityUnitType : null;
            var ingredientViscositiesMustSuffice =
                defaultBlackNames == null && defaultWhiteNames == null
                || (defaultBlackNames?.Count == 0 && defaultWhiteNames?.Count == 0);
            var isBlackConcCorrDefault = ingredientViscositiesMustSuffice || defaultBlackNames?.Count > 0;
            var isWhiteConcCorrDefault = ingredientViscositiesMustSuffice == false && defaultWhiteNames?.Count > 0;
            return new ColorantSetImportSettingsTuple(subIndustryType, displayType, thicknessInMm, ThicknessUnitType,
                viscosityUnitType,
                viscosity, Scattering, OpaqueBinder, ConcCorrForColorants, ConcCorrForWhite, ConcCorrForBlack, defaultBinderNames, defaultWhiteNames, defaultBlackNames,
                optionalBinderNames, optionalWhiteNames, optionalBlackNames, optionalColorantNames, optionalAdditiveNames, IgnoreInvalidData,
                InkCalibrationSampleInputType.FromEnumOrDefault(InkInputType),
                isBlackConcCorrDefault,
                isWhiteConcCorrDefault
            );
        }

        /// <summary>
        /// Unsubscribes the handler from each ingredient before clearing, so the view model stops
        /// receiving events from ingredients it has dropped. The null check reads the field and the
        /// rest uses the property; both refer to the same collection.
        /// </summary>
        private void ClearPhase1Ingredients()
        {
            if (phase1Ingredients != null)
            {
                foreach (var ingredient in Phase1Ingredients)
                {
                    ingredient.RecommendedSetToTrue -= OnColorantRecommendedStateSetToTrue;
                }

                Phase1Ingredients.Clear();
            }
        }

        /// <summary>
        /// Creates one ColorantIngredient for each colorant set ingredient whose Ingredient is
        /// loaded, and logs and skips the others. The handler is attached only after the
        /// initializer has run, so several ingredients imported as recommended are not reduced
        /// here; they only trigger the warnings below.
        /// </summary>
        private void PopulatePhase1IngredientsFromColorantSetList(IList<ColorantSet> css)
        {
            foreach (var cs in css)
            {
                foreach (var csi in cs.ColorantSetIngredient)
                {
                    log.Info($"Imported ColorantSet {cs.Name} Ingredient: {csi.Ingredient?.Name} {csi.Ingredient?.IsBinder()} {csi.Oid}");
                    if (csi.Ingredient == null)
                    {
                        log.ErrorFormat("No ingredient found for '{0}'.", csi.IngredientOid);
                    }
                    else
                    {
                        // Order matters, because every type-flag setter resets Recommended to
                        // false, which is why Recommended is assigned last. Trace for an
                        // ingredient that is not binder, white or black: Binder = false finds all
                        // flags false, so AssureOneOptionTrue sets Colorant; White = false and
                        // Black = false then leave Colorant in place. Additive is never set from
                        // the import data.
                        var ingredient = new ColorantIngredient
                        {
                            Oid = csi.Oid,
                            Name = csi.Ingredient.Name,
                            Binder = csi.Ingredient.IsBinder(),
                            White = csi.Ingredient.IsWhite(),
                            Black = csi.Ingredient.IsBlack(),
                            Recommended = csi.Recommended ?? false
                        };
                        
                        Phase1Ingredients.Add(ingredient);

                        ingredient.RecommendedSetToTrue += OnColorantRecommendedStateSetToTrue;
                    }
                }
            }

            // Each check counts recommended ingredients of one group. More than one is only
            // logged, because the one-per-group rule applies only once the user marks an
            // ingredient.
            if (1 < Phase1Ingredients.Count(ingredient => ingredient.Binder && ingredient.Recommended))
            {
                log.Warn("PopulatePhase1Ingredient More than one binder recommended");
            }

            if (1 < Phase1Ingredients.Count(ingredient => ingredient.White && ingredient.Recommended))
            {
                log.Warn("PopulatePhase1Ingredient More than one white recommended");
            }

            if (1 < Phase1Ingredients.Count(ingredient => ingredient.Black && ingredient.Recommended))
            {
                log.Warn("PopulatePhase1Ingredient More than one black recommended");
            }
        }

        /// <summary>
        /// Keeps at most one recommended ingredient per binder, white and black group once the user
        /// marks one, by unsetting the others in that group. Unsetting raises no event, because the
        /// event fires only for true. Colorants and additives match no branch.
        /// </summary>
        private void OnColorantRecommendedStateSetToTrue(ColorantIngredient sender)
        {
            if (sender.Binder)
            {
                UnsetRecommendFlagOnMatchingPhase1Ingredients(ingredient => ingredient.Binder && ingredient != sender);
            }
            else if (sender.White)
            {
                UnsetRecommendFlagOnMatchingPhase1Ingredients(ingredient => ingredient.White && ingredient != sender);
            }
            else if (sender.Black)
            {
                UnsetRecommendFlagOnMatchingPhase1Ingredients(ingredient => ingredient.Black && ingredient != sender);
            }
        }

        private void UnsetRecommendFlagOnMatchingPhase1Ingredients(Func<ColorantIngredient, bool> predicate)
        {
            foreach (var ingredient in Phase1Ingredients.Where(predicate))
            {
                ingredient.Recommended = false;
            }
        }

        private void Cancel()
        {
            // Hands off to RecreateToken on the shared source. Running waits and importer calls
            // see the effect only through the token they were given from
            // selratiaCancellationTokenSource.
            selratiaCancellationTokenSource.RecreateToken();
        }

        /// <summary>
        /// Resets everything tied to the loaded files: the list, the phase-1 ingredients and their
        /// handlers, and the index map. It also turns two-phase availability back on, since no
        /// files remain.
        /// </summary>
        private void DeleteTempFiles()
        {
            sourceFiles.Clear();
            OnPropertyChanged(nameof(FileNames));

            UpdateProtocol(LiteralsResx.ClearFile);
            ClearPhase1Ingredients();
            Perform2PhaseImportEnabled = true;
            IfsxColorantSetIndexNameDictionary = null;
        }

        /// <summary>
        /// Each name is followed by a newline, so files "a" and "b" give "a", newline, "b",
        /// newline. With no files the result is empty.
        /// </summary>
        private string SourceFileNames()
        {
            var filenames = "";
            foreach (var file in sourceFiles)
            {
                filenames += file.Item1 + Environment.NewLine;
            }

            return filenames;
        }

        /// <summary>
        /// Replaces any previously loaded files instead of adding to them. The colorant set
        /// selection is cleared through the field, because the property setter rejects null. Each
        /// file overwrites thickness, the viscosity flag, sub-industry, input type and spectrum
        /// condition, so the last file's values win. A failure stops the loop; files read so far
        /// stay in sourceFiles and the error is shown.
        /// </summary>
        public void OnIfsxFileLoad(IList<FileLoadResult> parameters)
        {
            try
            {
                ClearLog();
                selectedIfsxColorantSetIndex = null;
                OnPropertyChanged(nameof(SelectedIfsxColorantSetIndex));
                if (0 < sourceFiles.Count)
                {
                    sourceFiles.Clear();
                    ClearPhase1Ingredients();
                    IfsxColorantSetIndexNameDictionary = null;
                }

                foreach (var fileLoadResult in parameters)
                {
                    fileLoadResult.Filestream.Position = 0; // needs reset after load in forground (FileIO.ReadFile())
                    var inkFormulation = ifsxColorantSetReader.ReadInkFormulationFromStream(fileLoadResult.Filestream);
                    var thicknessInfo = ifsxColorantSetImporter.TryGetThicknessInformation(inkFormulation);
                    ThicknessInUserUnits = thicknessInfo?.Item1;
                    ThicknessUnitEnum = thicknessInfo?.Item2?.UnitEnum;
                    HasViscosity = ifsxColorantSetImporter.HasViscosityCalibration(inkFormulation);
                    // Falls back to the unknown sub-industry when the file names none.
                    SubIndustryGuid = ifsxColorantSetImporter.TryGetSubIndustry(inkFormulation)?.SubIndustryGuid ?? SubIndustryTypeSafe.Unknown.SubIndustryGuid;
                    // The input type follows the viscosity check: SheetAndViscosity when the file
                    // has a viscosity calibration, otherwise Sheet.
                    InkInputType = HasViscosity ? InkCalibrationSampleInputTypeEnum.SheetAndViscosity : InkCalibrationSampleInputTypeEnum.Sheet;
                    // The currently edited condition is passed in, and the editor is
                    // re-initialized only when a condition comes back.
                    var spectrumCondition = ifsxColorantSetImporter.TryGetSpectrumConditions(inkFormulation, IfsxSpectrumConditionViewModel.GetEditedSpectrumCondition());
                    if (spectrumCondition is not null)
                    {
                        IfsxSpectrumConditionViewModel.Initialize(spectrumCondition);
                    }
                    // Viscosity is filled only while it is still empty, so a value already set,
                    // whether by an earlier file or by the user, is kept.
                    if (HasViscosity && !ViscosityInUserUnits.HasValue)
                    {
                        ViscosityInUserUnits = ifsxColorantSetImporter.TryGetSampleViscosity(inkFormulation);
                    }

                    sourceFiles.Add(new Tuple<string, InkFormulation>(fileLoadResult.Filename, inkFormulation));
                    UpdateProtocol(string.Format(LiteralsResx.LoadedFile0, fileLoadResult.Filename));
                }

                // Two-phase import is offered for zero or one file and withdrawn for more. The
                // property setter recomputes the buttons when the value changes.
                if (sourceFiles?.Count <= 1)
                {
                    Perform2PhaseImportEnabled = true;
                }
                else
                {
                    Perform2PhaseImportEnabled = false;
                }

                OnPropertyChanged(nameof(FileNames));
                LoadIfsxColorantSetIndexNameDict();
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, callerMemberName: nameof(OnIfsxFileLoad));
            }
        }

        /// <summary>
        ///     Synchronous 
        /// </summary>
        private void OnOperationCanceledException()
        {
            // Called from ImportAsync's cancel catch. ImportAsync's finally block repeats the
            // button reset, leaving the same state.
            UpdateProtocol(LiteralsResx.ImportCanceled);
            CreateToastr(LiteralsResx.ImportCanceled, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Information, ToastModel.ToastrMessageTypeEnum.ToastInfo);
            selratiaCancellationTokenSource?.RecreateToken();
            CancelButtonDisabled = true;
            AssureCorrectlyEnabledButtons();
        }

        /// <summary>
        ///     Handler for event 'Open colorant set library'
        /// </summary>
        public async Task OpenTargetFolderEventHandlerAsync(object sender, FolderSelectedEventArgs folderSelectedEventArgs)
        {
            // Reloads the selected folder by its Oid. A null or non-Folder result clears
            // targetFolder and shows a warning, while the protocol still records the selection
            // with an empty name.
            var folder = await dataBrowserBizService.LoadElementAsync(typeof(Folder), folderSelectedEventArgs.Folder.Oid, RamphastosCancellationToken).ConfigureAwait(false);
            targetFolder = folder as Folder;

            OnPropertyChanged(nameof(TargetFolderInputValue));
            UpdateProtocol(string.Format(LiteralsResx.TargetFolderSelected0, targetFolder?.Name));

            if (targetFolder == null)
            {
                ShowMessage(LiteralsResx.MissingTargetFolder, LiteralsResx.IfsxColorantSetImporter, ToastModel.ToastrTypeEnum.Success,
                    ToastModel.ToastrMessageTypeEnum.ToastWarning);
            }
        }

        private async Task OpenColorantSetEventHandlerAsync(object sender, ElementSelectedEventArgsGeneric<IPreviewElement> e)
        {
            // Only the first selected element is used.
            var previewElement = e.Elements.FirstOrDefault();
            if (previewElement is null)
            {
                ShowMessage(LiteralsResx.MissingColorantSet, LiteralsResx.IfsxColorantSetImporter, ToastModel.ToastrTypeEnum.Success,
                    ToastModel.ToastrMessageTypeEnum.ToastWarning);
                return;
            }

            // The set is loaded for navigation and then fetched again from the repository by its
            // Oid, using Guid.Empty when the first load did not yield a ColorantSet. When the
            // repository returns null, colorantSetToUpdate is already null before the exception,
            // so UpdateAsync would report it as empty.
            var colorantSet = await dataBrowserBizService.LoadElementForNavigationAsync(previewElement, RamphastosCancellationToken).ConfigureAwait(false) as ColorantSet;

            colorantSetToUpdate = await colorantSetRepository.GetSingleAsync(colorantSet?.Oid ?? Guid.Empty, RamphastosCancellationToken);
            if (colorantSetToUpdate == null)
            {
                throw new Exception("failed to load selected ColorantSet");
            }

            OnPropertyChanged(nameof(ColorantSetToUpdateInputValue));
            UpdateProtocol(string.Format(LiteralsResx.ColorantSetForUpdateSelected0, colorantSetToUpdate?.Name));

        }

        /// <summary>
        ///     Handler for event 'Open substrate library'
        /// </summary>
        public async Task OpenSubstrateFolderEventHandlerAsync(object sender, FolderSelectedEventArgs folderSelectedEventArgs)
        {
            // Follows the same pattern as the target folder handler. A null result leaves
            // substrateFolder null, which fails IsValid while SaveSubstrate is on.
            var folder = await dataBrowserBizService.LoadElementAsync(typeof(Folder), folderSelectedEventArgs.Folder.Oid, RamphastosCancellationToken).ConfigureAwait(false);
            substrateFolder = folder as Folder;

            OnPropertyChanged(nameof(SubstrateFolderInputValue));
            UpdateProtocol(string.Format(LiteralsResx.SubstrateFolderSelected0, substrateFolder?.Name));

            if (substrateFolder == null)
            {
                ShowMessage(LiteralsResx.MissingSubstrateFolder, LiteralsResx.IfsxColorantSetImporter, ToastModel.ToastrTypeEnum.Success,
                    ToastModel.ToastrMessageTypeEnum.ToastWarning);
            }
        }

        public void Dispose()
        {
            // Releases only the token source. Ingredient handlers are removed by
            // ClearPhase1Ingredients, not here.
            selratiaCancellationTokenSource.Dispose();
        }

        /// <summary>
        /// Represents one ingredient row from phase 1. The setters keep its five type flags
        /// mutually exclusive, with Colorant as the fallback when all would be false. Recommendable
        /// is true only for binder, white and black, and any type change resets Recommended.
        /// RecommendedSetToTrue lets the view model keep one recommendation per group.
        /// </summary>
        public class ColorantIngredient : RamphastosObject
        {
            public delegate void RecommendedStateSetToTrueEventHandler(ColorantIngredient sender);

            private Guid oid;
            private string name;
            private bool recommended;
            private bool recommendable;
            private bool binder;
            private bool white;
            private bool black;
            private bool colorant;
            private bool additive;

            /// <summary>
            /// Raised only from the Recommended setter.
            /// </summary>
            public event RecommendedStateSetToTrueEventHandler RecommendedSetToTrue;

            public Guid Oid
            {
                get => oid;
                set => SetValue(ref oid, value);
            }

            public string Name
            {
                get => name;
                set => SetValue(ref name, value);
            }

            public bool Recommended
            {
                get => recommended;
                set
                {
                    // The event fires whenever the field ends up true, including when it was
                    // already true, because the invoke tests the field rather than the result of
                    // SetValue.
                    SetValue(ref recommended, value);
                    if (recommended)
                    {
                        RecommendedSetToTrue?.Invoke(this);
                    }
                }
            }

            /// <summary>
            /// Runs after every change to true of a type flag. It recomputes Recommendable and
            /// always clears Recommended, so switching an ingredient from White to Black drops its
            /// recommendation and the user has to mark it again.
            /// </summary>
            private void AssureRecommendStateOnStateChange()
            {
                var isRecommendable = Binder || Black || White;

                if (recommendable != isRecommendable)
                {
                    Recommendable = isRecommendable;
                }

                Recommended = false;
            }

            public bool Recommendable
            {
                get => recommendable;
                set => SetValue(ref recommendable, value);
            }

            public bool Binder
            {
                get => binder;
                set
                {
                    // Setting one flag to true clears the other four. Each of those setters then
                    // runs AssureOneOptionTrue, which finds this flag true and does nothing.
                    // Setting the only true flag to false lets AssureOneOptionTrue switch to
                    // Colorant. Example: Binder true, then Binder = false, gives Colorant true,
                    // Recommendable false and Recommended false.
                    SetValue(ref binder, value);
                    if (binder)
                    {
                        White = false;
                        Black = false;
                        Colorant = false;
                        Additive = false;
                        AssureRecommendStateOnStateChange();

                        return;
                    }

                    AssureOneOptionTrue();
                }
            }

            public bool White
            {
                get => white;
                set
                {
                    SetValue(ref white, value);
                    if (white)
                    {
                        Binder = false;
                        Black = false;
                        Colorant = false;
                        Additive = false;
                        AssureRecommendStateOnStateChange();

                        return;
                    }

                    AssureOneOptionTrue();
                }
            }

            public bool Black
            {
                get => black;
                set
                {
                    SetValue(ref black, value);
                    if (black)
                    {
                        Binder = false;
                        White = false;
                        Colorant = false;
                        Additive = false;
                        AssureRecommendStateOnStateChange();

                        return;
                    }

                    AssureOneOptionTrue();
                }
            }

            public bool Colorant
            {
                get => colorant;
                set
                {
                    SetValue(ref colorant, value);
                    if (colorant)
                    {
                        Binder = false;
                        White = false;
                        Black = false;
                        Additive = false;
                        AssureRecommendStateOnStateChange();

                        return;
                    }

                    AssureOneOptionTrue();
                }
            }

            public bool Additive
            {
                get => additive;
                set
                {
                    SetValue(ref additive, value);
                    if (additive)
                    {
                        Binder = false;
                        White = false;
                        Black = false;
                        Colorant = false;
                        AssureRecommendStateOnStateChange();

                        return;
                    }

                    AssureOneOptionTrue();
                }
            }

            private void AssureOneOptionTrue()
            {
                // Colorant is the fallback type, so an ingredient always has exactly one type flag
                // set once any flag has been assigned.
                if (Binder == false && White == false && Black == false && Colorant == false && Additive == false)
                {
                    Colorant = true;
                }
            }
        }
    }
}
