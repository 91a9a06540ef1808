/*
 * Holds a target colour as CIE L, a, b with derived C and h, plus three delta E tolerances (76,
 * 2000 and CMC) and their maximum, and mirrors them to a host through the delegates passed to
 * Initialize. A colour can come from direct entry, a spectrometer measurement, a clipboard paste,
 * a sample picked in the library modal, or a loaded CxF file. Every colour path ends in
 * SetLabValues or SetLChValues. These recompute all five coordinates through the calculator, push
 * Lab to the host and raise change notifications on a background task. Once Initialize has run,
 * the getters read the host's values rather than the backing fields. Dispose detaches all
 * delegates again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Collections;
using Selratia.Framework.SequentialGuids;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Ui.ApplicationUtils;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.Models;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ObriLin.Core.MessageBox;
using ObriLin.Core.Serialization;


namespace Selratia.Ui.Library.ViewModels.Search
{
    /// <summary>
    /// Implements IMeasurementReceiver so spectra measured elsewhere can set the target colour
    /// through OnMeasurement.
    /// </summary>
    public class ColorPickerViewModel : ColibriViewModel, IMeasurementReceiver
    {
        private readonly IColibriLoggerSingleton log;
        private readonly ICxf3ToA15Converter cxf3ToA15Converter;
        private readonly ICxF3StreamReader cxF3StreamReader;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly ILibraryUiService libraryUiService;
        private readonly IMeasurementService measurementService;
        private readonly IColorClipboard colorClipboard;
        private readonly IColibriStatusPoco colibriStatusPoco;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly IUserState userState;
        /// <summary>
        /// Backing field for the chosen delta E formula; null means no formula is selected and no
        /// tolerance gets cleared.
        /// </summary>
        private DeltaESearchTypeEnum? deltaETypeId;

        /// <summary>
        /// Runs before Initialize, so no host delegate is attached yet. The DeltaETypeId assignment
        /// therefore only clears local tolerance fields and forwards nothing to a host.
        /// </summary>
        public ColorPickerViewModel(
            IColibriLoggerSingleton log,
            IColorCoordinateCalculator colorCoordinateCalculator,
            ILibraryUiService libraryUiService,
            IMeasurementService measurementService,
            IColorClipboard colorPickerClipboard,
            IColibriStatusPoco colibriStatusPoco,
            ICxF3StreamReader cxF3StreamReader,
            IDataBrowserBizService dataBrowserBizService,
            IUserState userState,
            ICxf3ToA15Converter cxf3ToA15Converter)
        {
            WatchPropertyChanges = false;
            UniqueViewGuid = SequentialGuidCreator.NewGuid();
            this.log = log;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.libraryUiService = libraryUiService;
            this.measurementService = measurementService;
            this.colibriStatusPoco = colibriStatusPoco;
            this.cxF3StreamReader = cxF3StreamReader;
            this.dataBrowserBizService = dataBrowserBizService;
            this.userState = userState;
            this.cxf3ToA15Converter = cxf3ToA15Converter;
            // Only the clipboard dependency is checked for null here; a null clipboard throws
            // ArgumentNullException before it is stored.
            ArgumentNullException.ThrowIfNull(colorPickerClipboard);
            colorClipboard = colorPickerClipboard;
            // The target picker button is offered only when the current principal may browse the
            // working database.
            ShowSelectTarget = userState.Principal.HasColibriPermission(Permission.BrowseWorkingDbAllowed);
            IsDeltaEFixed = false;
            Enabled = true;
            // Falls back to DeltaE76 when the user has no UI settings or no saved formula.
            // Assigning through the property also stores the choice back into the settings.
            DeltaETypeId = userState.UiSettings?.DeltaETypeId ?? DeltaESearchUiType.DeltaE76.Id;
            // Default upper bound that the three delta E setters clamp against until a host
            // delegate supplies its own maximum.
            MaxDeltaE = 10.0;
        }

        /// <summary>
        /// Setting the formula stores it, persists it into the user's UI settings when they exist,
        /// and nulls the two tolerances of the other formulas. For example, choosing DeltaE00
        /// clears DeltaE and DeltaECmc through their setters, which also send null to the host. An
        /// id matching none of the three branches leaves all tolerances untouched.
        /// </summary>
        [RamphastosWatchOnClient]
        public DeltaESearchTypeEnum? DeltaETypeId
        {
            get => deltaETypeId;
            set
            {
                SetValue(ref deltaETypeId, value);
                if (userState.UiSettings != null)
                {
                    userState.UiSettings.DeltaETypeId = value;
                }

                if (deltaETypeId == DeltaESearchUiType.DeltaE00.Id)
                {
                    DeltaE = null;
                    DeltaECmc = null;
                }
                else if (deltaETypeId == DeltaESearchUiType.DeltaECmc.Id)
                {
                    DeltaE00 = null;
                    DeltaE = null;
                }
                else if (deltaETypeId == DeltaESearchUiType.DeltaE76.Id)
                {
                    DeltaECmc = null;
                    DeltaE00 = null;
                }
            }
        }

        /// <summary>
        /// Builds a fresh list on each read, so the binding receives every defined formula in the
        /// order of DeltaESearchUiType.All.
        /// </summary>
        public List<DeltaESearchUiType> DeltaETypeIds => DeltaESearchUiType.All.ToList();

        /// <summary>
        /// Convenience entry that routes through the DeltaETypeId setter, so persistence and
        /// clearing of other tolerances happen the same way.
        /// </summary>
        public void SetDeltaEType(DeltaESearchUiType deltaESearchType)
        {
            DeltaETypeId = deltaESearchType.Id;
        }

        /// <summary>
        /// Host callbacks for Lab and the tolerances use out parameters for reads and plain
        /// parameters for writes. Initialize stores them and the property getters and setters call
        /// them.
        /// </summary>
        public delegate void GetLabCh(out double? cieL, out double? cieA, out double? cieB);

        public delegate void SetLabCh(double? cieL, double? cieA, double? cieB);

        public delegate void GetDeltaE(out double? deltaE);

        public delegate void SetDeltaE(double? deltaE);

        public delegate void GetDeltaE00(out double? deltaE00);

        public delegate void SetDeltaE00(double? deltaE00);

        public delegate void GetDeltaECmc(out double? deltaECmc);

        public delegate void SetDeltaECmc(double? deltaECmc);

        public delegate void GetMaxDeltaE(out double? maxDeltaEValue);

        /// <summary>
        /// Created once per instance in the constructor from a sequential GUID, giving this picker
        /// its own identity.
        /// </summary>
        public Guid UniqueViewGuid { get; set; }

        public bool DoubleColumn { get; set; } = true;

        public bool ShowSelectTarget { get; set; }

        /// <summary>
        /// True only after a colour was taken from a loaded CxF file. Measurement, paste, manual
        /// value change and a library pick reset it to false.
        /// </summary>
        public bool CxFChanged { get; set; }

        public bool DeltaEVisible { get; set; } = true;

        public bool IsDeltaEFixed { get; set; }

        /// <summary>
        /// Recomputed on every read from the current Lab, so it is refreshed whenever
        /// TriggerColorChanged raises its notification.
        /// </summary>
        public string ColorPreview => CalculateColorPreview();

        [RamphastosWatchOnClient]
        public double? CieL
        {
            get
            {
                // With a host attached, the host's L wins and is cached in the field. Without one,
                // the last locally set value is returned.
                if (GetLabDelegate != null)
                {
                    GetLabDelegate(out var l, out _, out _);
                    cieL = l;
                }

                return cieL;
            }
            set
            {
                SetValue(ref cieL, value);
                // Setting one coordinate re-runs the full Lab path with the other two current
                // fields, so C and h are recalculated and the host gets all three values.
                SetLabValues(cieL, cieA, cieB);
            }
        }

        [RamphastosWatchOnClient]
        public double? CieA
        {
            get
            {
                if (GetLabDelegate != null)
                {
                    GetLabDelegate(out _, out var a, out _);
                    cieA = a;
                }

                return cieA;
            }
            set
            {
                SetValue(ref cieA, value);
                SetLabValues(cieL, cieA, cieB);
            }
        }

        [RamphastosWatchOnClient]
        public double? CieB
        {
            get
            {
                if (GetLabDelegate != null)
                {
                    GetLabDelegate(out _, out _, out var b);
                    cieB = b;
                }

                return cieB;
            }
            set
            {
                SetValue(ref cieB, value);
                SetLabValues(cieL, cieA, cieB);
            }
        }

        [RamphastosWatchOnClient]
        public double? CieC
        {
            get
            {
                // Without a host this returns 0 rather than the cached field, even after
                // SetLChValues has filled cieC.
                if (GetLabDelegate == null)
                {
                    return 0;
                }

                GetLabDelegate(out var l, out var a, out var b);
                // Null L, a or b from the host count as 0. C
                // and h are always derived from Lab, so they stay consistent with it.
                var colorCoordLabCh = colorCoordinateCalculator.LabChFromLab(l.GetValueOrDefault(), a.GetValueOrDefault(), b.GetValueOrDefault());
                cieC = colorCoordLabCh.C;
                return cieC;
            }
            set
            {
                SetValue(ref cieC, value);
                // Editing chroma converts back through LCh, so L, a and b change too and the host
                // receives the resulting Lab, not C itself.
                SetLChValues(cieL, cieC, cieH);
            }
        }

        [RamphastosWatchOnClient]
        public double? CieH
        {
            get
            {
                if (GetLabDelegate == null)
                {
                    return 0;
                }

                // Hue is derived the same way as chroma; for example a = 0, b = 10 gives C = 10
                // and h = 90 degrees, and a missing a or b counts as 0.
                GetLabDelegate(out var l, out var a, out var b);
                var colorCoordLabCh = colorCoordinateCalculator.LabChFromLab(l.GetValueOrDefault(), a.GetValueOrDefault(), b.GetValueOrDefault());
                cieH = colorCoordLabCh.h;
                return cieH;
            }
            set
            {
                SetValue(ref cieH, value);
                SetLChValues(cieL, cieC, cieH);
            }
        }

        [RamphastosWatchOnClient]
        public double? DeltaE
        {
            get
            {
                if (GetDeltaEDelegate != null)
                {
                    GetDeltaEDelegate.Invoke(out var de);
                    deltaE = de;
                }

                return deltaE;
            }
            set
            {
                // Clamp to the current MaxDeltaE, which may come from the host. With a maximum of
                // 10 and input 12, the value stored and forwarded is 10. A null input or a null
                // maximum makes the comparison false, so nothing is clamped.
                var newValue = value;
                if (newValue > MaxDeltaE)
                {
                    newValue = MaxDeltaE;
                }

                SetValue(ref deltaE, newValue);
                SetDeltaEDelegate?.Invoke(deltaE);
                // Compares the unclamped input on purpose. A notification is raised again only
                // when clamping happened, so a client still showing 12 is told to re-read 10.
                if (value > MaxDeltaE)
                {
                    OnPropertyChanged(nameof(DeltaE));
                }
            }
        }

        [RamphastosWatchOnClient]
        public double? DeltaE00
        {
            get
            {
                if (GetDeltaE00Delegate != null)
                {
                    GetDeltaE00Delegate.Invoke(out var de00);
                    deltaE00 = de00;
                }

                return deltaE00;
            }
            set
            {
                // Same clamp-and-forward rule as DeltaE, applied to the CIEDE2000 tolerance and
                // its host delegate.
                var newValue = value;
                if (newValue > MaxDeltaE)
                {
                    newValue = MaxDeltaE;
                }

                SetValue(ref deltaE00, newValue);
                SetDeltaE00Delegate?.Invoke(deltaE00);
                if (value > MaxDeltaE)
                {
                    OnPropertyChanged(nameof(DeltaE00));
                }
            }
        }

        [RamphastosWatchOnClient]
        public double? DeltaECmc
        {
            get
            {
                if (GetDeltaECmcDelegate != null)
                {
                    GetDeltaECmcDelegate.Invoke(out var de00);
                    deltaECmc = de00;
                }

                return deltaECmc;
            }
            set
            {
                // Same clamp-and-forward rule as DeltaE, applied to the CMC tolerance and its host
                // delegate.
                var newValue = value;
                if (newValue > MaxDeltaE)
                {
                    newValue = MaxDeltaE;
                }

                SetValue(ref deltaECmc, newValue);
                SetDeltaECmcDelegate?.Invoke(deltaECmc);
                if (value > MaxDeltaE)
                {
                    OnPropertyChanged(nameof(DeltaECmc));
                }
            }
        }

        [RamphastosWatchOnClient]
        public double? MaxDeltaE
        {
            get
            {
                // The host's maximum overrides the constructor default of 10 whenever a delegate
                // is attached. The setter only updates the local field, which the getter then
                // ignores.
                if (GetMaxDeltaEDelegate != null)
                {
                    GetMaxDeltaEDelegate(out var de);
                    maxDeltaE = de;
                }

                return maxDeltaE;
            }
            set => SetValue(ref maxDeltaE, value);
        }

        [RamphastosWatchOnClient]
        public bool Enabled
        {
            get => enabled;
            set => SetValue(ref enabled, value);
        }

        /// <summary>
        /// Optional host hooks, null until Initialize and again after Dispose. Every call site
        /// checks for null, so the picker also works without a host.
        /// </summary>
        private SetLabCh? SetLabDelegate { get; set; }

        private GetLabCh? GetLabDelegate { get; set; }

        private GetDeltaE? GetDeltaEDelegate { get; set; }

        private SetDeltaE? SetDeltaEDelegate { get; set; }

        private GetDeltaE00? GetDeltaE00Delegate { get; set; }

        private SetDeltaE00? SetDeltaE00Delegate { get; set; }

        private GetDeltaECmc? GetDeltaECmcDelegate { get; set; }

        private SetDeltaECmc? SetDeltaECmcDelegate { get; set; }

        private GetMaxDeltaE? GetMaxDeltaEDelegate { get; set; }

        private double? cieL;

        private double? cieA;

        private double? cieB;

        private double? cieC;

        private double? cieH;

        private double? deltaE;

        private double? deltaE00;

        private double? deltaECmc;

        private double? maxDeltaE;

        private bool enabled;

        private RamphastosVoidCommand? selectTargetCmd;

        private RamphastosVoidCommand? valueChangedCommand;

        private RamphastosParameterCommand<bool>? pasteTargetCmd;

        /// <summary>
        /// Turns raw spectra into Lab through the measurement service. A null result is applied as
        /// 0, 0, 0, because SetLabValues defaults missing coordinates to zero.
        /// </summary>
        public void OnMeasurement(IList<OverwhiteSpectrum> spectra)
        {
            try
            {
                var colorCoordLabCh = measurementService.GetLab(spectra);
                SetLabValues(colorCoordLabCh?.L, colorCoordLabCh?.a, colorCoordLabCh?.b);
                CxFChanged = false;
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Library, nameof(OnMeasurement));
            }
        }

        /// <summary>
        /// Accepts a measurement only when at least one sample arrives. An empty or null list
        /// returns a handler whose MeasurementWasHandled keeps its default.
        /// </summary>
        public override MeasurementReceivedHandler MeasurementReceived(
            ImprovedObservableCollection<AbstractSample>? sampleList,
            SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            if (sampleList == null || sampleList.Count == 0)
            {
                return new MeasurementReceivedHandler();
            }

            // Only the first sample is used and the rest are ignored. A null first sample makes
            // SetLabValues throw ArgumentNullException.
            SetLabValues(sampleList.First());

            return new MeasurementReceivedHandler
            {
                MeasurementWasHandled = true
            };
        }

        [RamphastosCommand]
        public async Task TriggerMeasurement()
        {
            try
            {
                await MeasureAsync(RamphastosCancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Library, nameof(TriggerMeasurement));
            }
        }

        /// <summary>
        /// Attaches the host. From here on, the Lab, tolerance and maximum getters read through
        /// these delegates, and the setters write through them.
        /// </summary>
        public void Initialize(
            GetLabCh getLabDelegate,
            SetLabCh setLabDelegate,
            GetDeltaE getDeltaEDelegate,
            SetDeltaE setDeltaEDelegate,
            GetDeltaE00 getDeltaE00Delegate,
            SetDeltaE00 setDeltaE00Delegate,
            GetDeltaECmc getDeltaECmcDelegate,
            SetDeltaECmc setDeltaECmcDelegate,
            GetMaxDeltaE getMaxDeltaEDelegate)
        {
            GetLabDelegate = getLabDelegate;
            SetLabDelegate = setLabDelegate;
            GetDeltaEDelegate = getDeltaEDelegate;
            SetDeltaEDelegate = setDeltaEDelegate;
            GetDeltaE00Delegate = getDeltaE00Delegate;
            SetDeltaE00Delegate = setDeltaE00Delegate;
            GetDeltaECmcDelegate = getDeltaECmcDelegate;
            SetDeltaECmcDelegate = setDeltaECmcDelegate;
            GetMaxDeltaEDelegate = getMaxDeltaEDelegate;
        }

        /// <summary>
        /// Detaching the delegates sends all later reads back to the backing fields and turns all
        /// host writes into no-ops.
        /// </summary>
        public void Dispose()
        {
            try
            {
                SetLabDelegate = null;
                GetLabDelegate = null;
                GetDeltaEDelegate = null;
                SetDeltaEDelegate = null;
                GetDeltaE00Delegate = null;
                SetDeltaE00Delegate = null;
                GetDeltaECmcDelegate = null;
                SetDeltaECmcDelegate = null;
                GetMaxDeltaEDelegate = null;
            }
            catch (Exception e)
            {
                log.Error("Error during dispose.", e);
            }
        }

        /// <summary>
        /// Commands are created lazily on first access and cached in their fields, so bindings
        /// always get the same instance.
        /// </summary>
        public RamphastosVoidCommand SelectTargetCmd =>
            selectTargetCmd ??= CreateCommand(ref selectTargetCmd, SelectTargetCmdFunc, nameof(SelectTargetCmd));

        private async Task SelectTargetCmdFunc()
        {
            try
            {
                log.Info("LibrarySearchConfigColorFilterViewModel SelectTargetCmd");
                // Continues on the captured context, unlike most awaits here, which use
                // ConfigureAwait(false).
                await SelectTargetAsync().ConfigureAwait(true);
            }
            catch (Exception exception)
            {
                ShowErrorAndLogDetails(log, exception, ColibriModule.ColibriModuleEnum.Library, nameof(SelectTargetCmd));
            }
        }

        public RamphastosVoidCommand ValueChangedCommand =>
            valueChangedCommand ??= CreateCommand(ref valueChangedCommand, ValueChangedCommandFunc, nameof(ValueChangedCommand));

        /// <summary>
        /// A manual edit on the client means the colour no longer matches the loaded CxF data.
        /// </summary>
        private void ValueChangedCommandFunc()
        {
            CxFChanged = false;
        }

        public RamphastosParameterCommand<bool> PasteTargetCmd =>
            pasteTargetCmd ??=
                CreateValueCommand<bool>(ref pasteTargetCmd, async shiftKey => await PasteTargetCmdFunc(shiftKey), nameof(PasteTargetCmd));

        /// <summary>
        /// Holding Shift when pasting sets IsPercentage in the clipboard settings. The root view
        /// model is passed as both main view model and modal stack provider, so the clipboard
        /// service can show dialogs.
        /// </summary>
        private async Task PasteTargetCmdFunc(bool shiftKey)
        {
            try
            {
                ColorClipboardSettings colorClipboardSettings = new()
                {
                    MainViewModel = Root as IMainViewModel,
                    ModalStackProvider = Root as IModalStackProvider,
                    IsPercentage = shiftKey
                };
                // Runs when the clipboard text has been converted. A null Lab becomes 0, 0, 0, and
                // the CxF flag is cleared because the colour now comes from the clipboard.
                ClipboardDataConvertedToLabChCallBack callBack = lab =>
                {
                    SetLabValues(lab?.L, lab?.a, lab?.b);
                    CxFChanged = false;
                };
                await colorClipboard.GetLabChAsync(colorClipboardSettings, callBack).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                ShowErrorAndLogDetails(log, exception, ColibriModule.ColibriModuleEnum.Library, nameof(PasteTargetCmd));
            }
        }

        private async Task SelectTargetAsync()
        {
            // Opens the library modal. The chosen element goes through OnOpenNotCxFElementAsync,
            // so CxFChanged ends up false.
            await libraryUiService.SelectSampleFromModalLibraryAsync(this, OnOpenNotCxFElementAsync, null,
                RamphastosCancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads a CxF3 stream and converts it to samples. Exactly one sample goes straight to
        /// selection, otherwise the user picks one from a list. A null or empty result list is
        /// logged and ignored.
        /// </summary>
        public void OnCxfFileLoad(IList<FileLoadResult>? fileLoadResults)
        {
            try
            {
                if (fileLoadResults == null || fileLoadResults.Count == 0)
                {
                    log.Error("No file given.");
                    return;
                }

                // Extra files are only logged; processing continues with the first one.
                if (fileLoadResults.Count != 1)
                {
                    log.Error("More than one file given. Only take one of them for ColorFilter.");
                }

                // Rewinds the stream, since earlier readers may have left the position at the end.
                fileLoadResults[0].Filestream.Position = 0;
                CxF cxF = cxF3StreamReader.ReadFromStream(fileLoadResults[0].Filestream);
                var converted = cxf3ToA15Converter.ReadSamples(cxF);
                if (converted.Count == 1)
                {
                    // Fire-and-forget: the method returns before the selection finishes, and
                    // exceptions from the task do not reach the catch below.
                    Task.Run(() => libraryUiService.SelectSingleSampleAsync(
                        this,
                        converted[0] as IPreviewSample,
                        OnOpenCxFElementAsync,
                        RamphastosCancellationToken));
                }
                else
                {
                    // Keeps only concrete Sample instances from the conversion. Zero converted
                    // samples leads here too, with an empty list.
                    var samples = new ImprovedObservableCollection<Sample>();
                    foreach (var abstractSample in converted)
                    {
                        if (abstractSample is Sample sample)
                        {
                            samples.Add(sample);
                        }
                    }

                    // Blocks the calling thread until the multi-sample chooser completes.
                    // Exceptions arrive wrapped in an AggregateException and are caught below.
                    Task.Run(() => SelectOneColorFromMultipleAsync(samples, OnOpenCxFElementAsync)).Wait();
                }
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Library, nameof(OnCxfFileLoad));
            }
        }

        private async Task SelectOneColorFromMultipleAsync(ImprovedObservableCollection<Sample> samples,
            OpenElementEventHandlerAsync openElementEventHandler)
        {
            await libraryUiService.SelectSingleFromMultipleElementsAsync(
                libraryUiService.GetModalStackProviderFromRoot(this),
                samples,
                openElementEventHandler
            ).ConfigureAwait(false);
        }

        /// <summary>
        /// Marks the colour as coming from a CxF file before the shared open path applies it.
        /// </summary>
        private async Task OnOpenCxFElementAsync(object? sender, ElementSelectedEventArgs e)
        {
            CxFChanged = true;
            await OnOpenElementAsync(e).ConfigureAwait(false);
        }

        /// <summary>
        /// Library picks are not CxF-derived, so the flag is cleared before the shared open path
        /// applies the colour.
        /// </summary>
        private async Task OnOpenNotCxFElementAsync(object? sender, ElementSelectedEventArgs e)
        {
            CxFChanged = false;
            await OnOpenElementAsync(e).ConfigureAwait(false);
        }

        /// <summary>
        /// Selecting more than one element shows an error and changes nothing. Exactly one element
        /// is opened again, and its result goes through OnSingleElementOpenedAsync.
        /// </summary>
        private async Task OnOpenElementAsync(ElementSelectedEventArgs e)
        {
            try
            {
                if (e.Elements.Count != 1)
                {
                    RamphastosMessageBox.Show(LiteralsResx.PleaseSelectOnlyOneElement, LiteralsResx.ERROR);
                }
                else
                {
                    await libraryUiService.SelectSingleSampleAsync(
                        this,
                        e.Elements.FirstOrDefault(),
                        (_, args) => OnSingleElementOpenedAsync(args),
                        RamphastosCancellationToken).ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                ShowErrorAndLogDetails(log, exception, ColibriModule.ColibriModuleEnum.Library, nameof(OnOpenElementAsync));
            }
        }

        /// <summary>
        /// Loads the full element from the data browser and takes its Lab. A loaded element that is
        /// not an AbstractSample becomes null, and SetLabValues then throws.
        /// </summary>
        private async Task OnSingleElementOpenedAsync(ElementSelectedEventArgs e)
        {
            if (e.Elements.Count != 1)
            {
                throw new InvalidOperationException("Only one element allowed.");
            }

            var firstOrDefault = e.Elements.FirstOrDefault();
            var loadElement =
                await dataBrowserBizService.LoadElementAsync(firstOrDefault, RamphastosCancellationToken)
                    .ConfigureAwait(false);
            var txtSample = loadElement as AbstractSample;
            SetLabValues(txtSample);
        }

        /// <summary>
        /// Explicit null check so a failed cast or a missing sample surfaces as a named
        /// ArgumentNullException instead of a null dereference.
        /// </summary>
        private void SetLabValues(AbstractSample? sample)
        {

            if (sample == null)
            {
                throw new ArgumentNullException(nameof(sample), "Sample was null!");
            }

            SetLabValues(sample.L, sample.a, sample.b);
        }

        /// <summary>
        /// Central Lab path: missing coordinates count as 0, all five fields are filled from the
        /// calculator, and then the host and the bindings are updated.
        /// </summary>
        private void SetLabValues(double? newCieL, double? newCieA, double? newCieB)
        {
            var colorCoordLabCh = colorCoordinateCalculator.LabChFromLab(newCieL.GetValueOrDefault(), newCieA.GetValueOrDefault(), newCieB.GetValueOrDefault());
            cieL = colorCoordLabCh.L;
            cieA = colorCoordLabCh.a;
            cieB = colorCoordLabCh.b;
            cieC = colorCoordLabCh.C;
            cieH = colorCoordLabCh.h;
            // The host receives the defaulted input values, not the calculator's returned L, a and
            // b.
            SetLabDelegate?.Invoke(newCieL.GetValueOrDefault(), newCieA.GetValueOrDefault(), newCieB.GetValueOrDefault());
            TriggerColorChanged();
        }

        /// <summary>
        /// Central LCh path: the host receives the Lab produced by the conversion, so chroma or hue
        /// edits reach it as L, a and b.
        /// </summary>
        private void SetLChValues(double? newCieL, double? newCieC, double? newCieH)
        {
            var colorCoordLChCh = colorCoordinateCalculator.LabChFromLCh(newCieL.GetValueOrDefault(), newCieC.GetValueOrDefault(), newCieH.GetValueOrDefault());
            cieL = colorCoordLChCh.L;
            cieA = colorCoordLChCh.a;
            cieB = colorCoordLChCh.b;
            cieC = colorCoordLChCh.C;
            cieH = colorCoordLChCh.h;
            SetLabDelegate?.Invoke(colorCoordLChCh.L, colorCoordLChCh.a, colorCoordLChCh.b);
            TriggerColorChanged();
        }

        /// <summary>
        /// Raises the notifications on a thread-pool task, so the caller does not wait. Bound
        /// clients then re-read the getters, which fetch from the host when attached.
        /// </summary>
        private void TriggerColorChanged()
        {
            Task.Run(() =>
            {
                OnPropertyChanged(nameof(CieL));
                OnPropertyChanged(nameof(CieA));
                OnPropertyChanged(nameof(CieB));
                OnPropertyChanged(nameof(CieC));
                OnPropertyChanged(nameof(CieH));
                OnPropertyChanged(nameof(ColorPreview));
            });
        }

        /// <summary>
        /// The preview uses the application's default illuminant and observer with bandpass
        /// correction set to Will, so it follows global status settings rather than per-sample
        /// ones.
        /// </summary>
        private string CalculateColorPreview()
        {
            var colorCoordLabCh = GetColorCoordLabCh();
            return colorCoordinateCalculator.ColorPreviewOfLabCh(
                colorCoordLabCh,
                colibriStatusPoco.DefaultStdIlluminant,
                colibriStatusPoco.DefaultStdObserver,
                BandpassCorrectedState.Will
            );
        }

        /// <summary>
        /// Goes through the public getters, so the preview reflects the host's Lab when a delegate
        /// is attached, with missing values taken as 0.
        /// </summary>
        private IColorCoordLabCh GetColorCoordLabCh()
        {
            return colorCoordinateCalculator.LabChFromLab(CieL.GetValueOrDefault(), CieA.GetValueOrDefault(), CieB.GetValueOrDefault());
        }
    }
}
