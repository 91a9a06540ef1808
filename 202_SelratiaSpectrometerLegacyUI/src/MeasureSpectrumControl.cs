// ReSharper disable ForCanBeConvertedToForeach
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Controls.InfiniteProgressbar;
using Selratia.Controls.UI;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.UI.Charts;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;
using Selratia.Permissions;
using Selratia.Services.Usb;
using Selratia.Services.Logger;
using Selratia.XtraGrid;

namespace Selratia.Spectrometer.Legacy.UI
{
    /// <summary>
    /// Summary description for MeasureSpectrum.
    /// </summary>
    public class MeasureSpectrumControl : XtraUserControl
    {
        /// <summary>
        /// Sets the width share of each standard in job layouts: SetSimpleModeB and
        /// SetStandardModeB use 300 + 45 × max(5, number of standards). With 8 standards that gives
        /// 300 + 360 = 660, which is then clamped to at least 480 and at most the screen working
        /// width minus 40.
        /// </summary>
        private const int AssignedColumnWidth = 45;

        /// <summary>
        /// Lower bound on readings. Within this control it is only stored and returned by
        /// MinNumberOfReadings.
        /// </summary>
        private int _minNumberOfReadings = 1;
        /// <summary>
        /// Upper bound on readings. int.MaxValue means unlimited: SampleListChanged then shows the
        /// "READING_N" counter without a maximum, and GetSpectrumGridHeight sizes the grid for 3
        /// rows.
        /// </summary>
        private int _maxNumberOfReadings = 1;

        /// <summary>
        /// internal member for setting MaximumNumberOfMeasurementsPerReading
        /// (user has no configuration for it)
        /// </summary>
        internal int MaxNumOfMeasPerReading = 1;

        /// <summary>
        /// One logger shared by all instances of the control.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(MeasureSpectrumControl));
        /// <summary>
        /// Static, so every instance shares one USB service. RunUsbCommands uses it to send the
        /// configured command string before a measurement series.
        /// </summary>
        private static readonly UsbService UsbService = new UsbService(new ColibriLogger());
        private static readonly Literals Lit = Literals.Instance;
        /// <summary>
        /// Names handed to both the readings grid and the assignment control through ProposedNames.
        /// </summary>
        private string[]? _proposedNames;
        private bool _fixedOrderOfReadings;
        /// <summary>
        /// Layout level chosen through DetailsMode. UpdateViewMode treats None like StandardMode
        /// because both fall into the default branch.
        /// </summary>
        internal enum EmeasUiMode { None, SimpleMode, StandardMode, ExpertMode }
        private EmeasUiMode _detailsMode;
        private bool _showCopyButtons;
        private IlluminantBO? _illuminantBo;
        private SampleBO? _backingBo;
        /// <summary>
        /// Flag set of backgrounds to measure on. It is read bitwise by RequestMeasureOverWhite and
        /// RequestMeasureOverBlack and pushed to the shade preview.
        /// </summary>
        private MEASURE_TYPE _measureType;
        /// <summary>
        /// Working set of measured spectrum rows. It is assigned once in the constructor with
        /// _state, handed to the driver in Load, and shown through _dataViewSingleMeasurement.
        /// Every row count in this class, for example NumberOfMeasurements, is based on this table.
        /// </summary>
        internal readonly SpectrumBO Spectrum;
        /// <summary>
        /// Reference rows for the color coordinates grid, for the spectrum chart's standard curve,
        /// and for the delta columns in gridViewMeasurements_CustomUnboundColumnData.
        /// </summary>
        internal readonly SpectrumBO AverageSpectrum = new SpectrumBO();
        /// <summary>
        /// Averages over white and over black. The shade preview is pointed at both in the
        /// constructor. AddNewMeasurement forwards them to whichever child grid is visible once
        /// either has rows.
        /// </summary>
        internal readonly SpectrumBO SpectrumOverWhiteAverage = new SpectrumBO();
        internal readonly SpectrumBO SpectrumOverBlackAverage = new SpectrumBO();
        private IDesign? _design;
        private ISample? _standard;
        /// <summary>
        /// Number of readings shown in the counter label. It comes from the job's sample count, or
        /// from the Count of the list that raised SampleListChanged.
        /// </summary>
        internal int NumberSamples;
        /// <summary>
        /// State object shared with Spectrum. Its StateChanged event is the entry point for every
        /// new measurement, through state__StateChanged.
        /// </summary>
        private readonly State _state = new State();
        /// <summary>
        /// Both stay null until Load binds gridControlMeasurements to Spectrum's table through
        /// them.
        /// </summary>
        private DataViewManager _dvmSingleMeasurement = null!;
        private DataView _dataViewSingleMeasurement = null!;
        private string? _strDriverName;
        /// <summary>
        /// Current driver, fetched once in the constructor. StopLocalTriggerAsync disposes it and
        /// sets it back to null, so most methods check for null before use.
        /// </summary>
        internal ISpectroDriver Driver = null!;
        /// <summary>
        /// Decides which buttons, labels and progress indicators are shown or enabled.
        /// UpdateEverything copies those flags onto the controls after every change. It is built
        /// before InitializeComponent and receives this instance.
        /// </summary>
        internal readonly EMeasStateMachine EMeasStateMachine;
        internal bool AutoClickSampleButton = true;

        /// <summary>
        /// True only while SetSize runs. Code reading InternalSizeChange can then tell resizes made
        /// by layout changes from resizes made by the user.
        /// </summary>
        private bool _internalSizeChange;
        /// <summary>
        /// Splitter positions saved by SetDelayedSplitter and applied once by Application_Idle.
        /// </summary>
        private int _splitter1Position;
        private int _splitter2Position;

        /// <summary>
        /// Stays null until ShowArtworks creates it. Closing and UpdateMeasurementPoints skip the
        /// forms while it is null.
        /// </summary>
        private ICollection<MeasurementPointViewerForm> _measurementPointForms = null!;

        public event EventHandler? OkClicked;
        public event EventHandler? OnCancel;
        /// <summary>
        /// Obtained from the service locator in the constructor. Load calls TemporaryDisable on it
        /// and StopLocalTriggerAsync calls ReEnableAsync, so the two calls bracket one measuring
        /// session.
        /// </summary>
        private readonly IMeasurementApiV1 _measurementApi;

        private System.ComponentModel.IContainer? components = null;
        private SimpleButton buttonRemoveWorst;
        /// <summary>
        /// Grid bound in Load to AverageSpectrum's rows, showing L, a, b, C, h, dE and the geometry
        /// per angle.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridControlColorCoordinates;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewColorCoordinates;
        private ColibriGridColumn colGeometry;
        private ColibriGridColumn colL;
        private ColibriGridColumn cola;
        private ColibriGridColumn colb;
        private ColibriGridColumn colC;
        private ColibriGridColumn colh;
        private ColibriGridColumn colDisplayColor;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit2;
        private ColibriGridColumn colOutlier;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private ColibriGridColumn coldE;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemRemoveButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
        /// <summary>
        /// Grid of individual measurements bound to Spectrum. It has a filter on IsVisible, a
        /// delete button column and unbound delta and gloss columns.
        /// </summary>
        private SelratiaGridControl gridControlMeasurements;
        private SelratiaGridView gridViewMeasurements;
        private ColibriGridColumn gridColumnSpectrum_Id;
        private ColibriGridColumn gridColumnDisplayColor;
        private ColibriGridColumn gridColumnDelete;
        private ColibriGridColumn gridColumn_L;
        private ColibriGridColumn gridColumn_a;
        private ColibriGridColumn gridColumn_b;
        private ColibriGridColumn gridColumnDateTime;
        private ColibriGridColumn gridColumn_dE;
        private ColibriGridColumn gridColumnVisible;
        private ColibriGridColumn gridColumnIsOutlier;
        private OSProgress osProgressLocalTrigger;
        private SimpleButton measureButton1;
        private ShadePreviewControl shadePreviewControl;
        private SimpleButton sampleButton1;
        private SimpleButton copyAllSample;
        private SimpleButton buttonDeleteAll;
        private SimpleButton btnCopyHighlighted;
        private GroupControl groupControlDeviation;
        private GroupControl groupControlSpectrum;
        private GroupControl groupControlOutlier;
        private GroupControl groupControlShadePreview;
        private GroupControl groupControlColorCoordinates;
        private GroupControl groupControlStatus;
        private DevExpress.XtraEditors.PanelControl panelControlReadingCounter;
        private LabelControl labelControlReadingCounter;
        private GroupControl groupControlBackingPreview;
        private GroupControl groupControlReadings;
        private GroupControl groupControlAssignment;
        private SimpleButton simpleButtonOK;
        private LabelControl labelNumberAveraged;
        private DevExpress.XtraEditors.PanelControl panelControlCopyButtons;
        private DevExpress.XtraEditors.PanelControl panelControlButtons;
        private DevExpress.XtraEditors.PanelControl panelControlOKCancel;
        private ColibriGridColumn gridColumnNumber;
        private LabelControl labelControlAveraged;
        private BackingViewControl panelControlBackingPreview;
        private SpectrumStdDevChart plotSurfaceDeviation;
        private SpectrumChart plotSurfaceSpectrum;
        private LabelControl labelOverBlack;
        private LabelControl labelOverWhite;
        /// <summary>
        /// Readings list used when no job is set. Layouts named A show it.
        /// </summary>
        private SpectrumGridControl spectrumGridControl;
        /// <summary>
        /// Per-standard assignment list used when a job is set. Layouts named B show it.
        /// </summary>
        private SampleAssignmentControl sampleAssignmentControl;
        private LabelControl labelControl2;
        private OSProgress osProgress1;
        private GroupControl groupControlSpectraAndDeviation;
        private GroupControl groupControlColor;
        private SimpleButton measureButton2;
        private SimpleButton sampleButton2;
        private SplitContainerControl splitContainerControl;
        private SplitContainerControl splitContainerControlColor;
        private GroupControl groupControlAverage;
        private ColibriGridColumn colibriGridColumnDeltaL;
        private ColibriGridColumn colibriGridColumnDeltaa;
        private ColibriGridColumn colibriGridColumnDeltab;
        private ColibriGridColumn gridColumn_gloss;
        private SimpleButton LiveViewButton;

        /// <summary>
        /// Also forwards the value to the shade preview immediately. UpdateEverything sets it again
        /// on every refresh.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MEASURE_TYPE MeasureType
        {
            get => _measureType;
            set
            {
                _measureType = value;
                shadePreviewControl.MeasureType = value;
            }
        }

        /// <summary>
        /// Filled in Load with the driver's display name, or with the "no spectrometer" literal
        /// when there is no driver.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string? DisplayDriverName
        {
            [DebuggerStepThrough]
            get => _strDriverName;
            [DebuggerStepThrough]
            set => _strDriverName = value;

        }

        /// <summary>
        /// int.MaxValue here switches the counter text and the grid height to their unlimited
        /// variants.
        /// </summary>
        [DefaultValue(1)]
        public int MaxNumberOfReadings
        {
            [DebuggerStepThrough]
            get => _maxNumberOfReadings;
            [DebuggerStepThrough]
            set => _maxNumberOfReadings = value;
        }

        [DefaultValue(1)]
        public int MinNumberOfReadings
        {
            [DebuggerStepThrough]
            get => _minNumberOfReadings;
            [DebuggerStepThrough]
            set => _minNumberOfReadings = value;
        }

        /// <summary>
        /// The setter forwards the illuminant to the readings grid. The log lines and the group
        /// title use the global ColorimetryGlobals values, not the assigned object.
        /// </summary>
        [DefaultValue(null)]
        public IlluminantBO? IlluminantBo
        {
            [DebuggerStepThrough]
            get => _illuminantBo;
            set
            {
                _illuminantBo = value;
                spectrumGridControl.IlluminantBo = _illuminantBo;
                Log.Info("Use defaults illuminant and observer");
                Log.InfoFormat("illuminant: {0}; observer: {1}", ColorimetryGlobals.Illuminant, ColorimetryGlobals.Observer);
                var strStdIllObs = ColorimetryGlobals.StdIllObs.DisplayName;
                Log.InfoFormat("sio : {0}", strStdIllObs);
                groupControlReadings.Text = LiteralsResx.READINGS + " " + strStdIllObs;
            }
        }

        /// <summary>
        /// Forwarded to the backing preview, whose white and black colors UpdateEverything later
        /// copies into the shade preview.
        /// </summary>
        [DefaultValue(null)]
        public SampleBO? BackingBo
        {
            [DebuggerStepThrough]
            get => _backingBo;
            set
            {
                _backingBo = value;
                panelControlBackingPreview.SampleBo = _backingBo;
            }
        }

        /// <summary>
        /// Passed on to both child lists so that either layout offers the same names.
        /// </summary>
        [DefaultValue(null)]
        public string[]? ProposedNames
        {
            [DebuggerStepThrough]
            get => _proposedNames;
            [DebuggerStepThrough]
            set
            {
                _proposedNames = value;
                spectrumGridControl.ProposedNames = _proposedNames;
                sampleAssignmentControl.ProposedNames = _proposedNames;

            }
        }

        /// <summary>
        /// Only stored and returned within this control.
        /// </summary>
        [DefaultValue(false)]
        public bool FixedOrderOfReadings
        {
            [DebuggerStepThrough]
            get => _fixedOrderOfReadings;
            [DebuggerStepThrough]
            set => _fixedOrderOfReadings = value;
        }

        /// <summary>
        /// The job lives in the assignment control. A non-null job copies its sample count into
        /// NumberSamples; setting null leaves the old count. Whether Job is null also picks the A
        /// or B layouts and the set of saved splitter settings.
        /// </summary>
        [DefaultValue(null)]
        public IJob? Job
        {
            [DebuggerStepThrough]
            get => sampleAssignmentControl.Job;
            set
            {
                sampleAssignmentControl.Job = value;
                if (value is not null)
                {
                    NumberSamples = sampleAssignmentControl.NumberOfSamples;
                }
            }
        }

        /// <summary>
        /// A design with artworks makes Load open one measurement point form per matching artwork.
        /// </summary>
        [DefaultValue(null)]
        public IDesign? Design
        {
            [DebuggerStepThrough]
            get => _design;
            [DebuggerStepThrough]
            set => _design = value;
        }

        /// <summary>
        /// Its OID is added to the set of standards that ShowArtworks matches against artwork
        /// samples.
        /// </summary>
        [DefaultValue(null)]
        public ISample? Standard
        {
            [DebuggerStepThrough]
            get => _standard;
            [DebuggerStepThrough]
            set => _standard = value;
        }

        /// <summary>
        /// Passed through to the assignment control, where the designer sets -1.
        /// </summary>
        [DefaultValue(-1)]
        public int MultiColorSampleIndex
        {
            [DebuggerStepThrough]
            get => sampleAssignmentControl.MultiColorSampleIndex;
            [DebuggerStepThrough]
            set => sampleAssignmentControl.MultiColorSampleIndex = value;
        }

        /// <summary>
        /// Write-only pass-through to the assignment control.
        /// </summary>
        [DefaultValue(null)]
        public string AllCategories
        {
            [DebuggerStepThrough]
            set => sampleAssignmentControl.AllCategories = value;
        }

        /// <summary>
        /// Write-only pass-through to the assignment control.
        /// </summary>
        [DefaultValue(null)]
        public string InactiveCategories
        {
            [DebuggerStepThrough]
            set => sampleAssignmentControl.InactiveCategories = value;
        }

        /// <summary>
        /// Also counted in GetSpectrumGridHeight: when true, the copy panel height is added to the
        /// readings area.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowCopyButtons
        {
            [DebuggerStepThrough]
            get => _showCopyButtons;
            [DebuggerStepThrough]
            set
            {
                _showCopyButtons = value;
                panelControlCopyButtons.Visible = value;
            }
        }

        /// <summary>
        /// The layout is rebuilt only on an actual change, so assigning the current mode again does
        /// nothing. The field starts at None, so the first assignment of any other mode triggers
        /// UpdateViewMode.
        /// </summary>
        [DefaultValue(EmeasUiMode.None)]
        internal EmeasUiMode DetailsMode
        {
            [DebuggerStepThrough]
            get => _detailsMode;
            set
            {
                if (_detailsMode != value)
                {
                    _detailsMode = value;
                    UpdateViewMode();
                }
            }
        }

        /// <summary>
        /// Read-only view of the flag that SetSize raises around its own Size assignment.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(false)]
        internal bool InternalSizeChange
        {
            [DebuggerStepThrough]
            get => _internalSizeChange;
        }

        /// <summary>
        /// The state machine is created before the controls exist, and Spectrum is created after
        /// them with the shared _state. Event handlers are attached only at runtime and only when a
        /// driver was found. Without a driver, only a warning is shown and Load is never hooked, so
        /// no measuring session starts.
        /// </summary>
        public MeasureSpectrumControl()
        {
            EMeasStateMachine = new EMeasStateMachine(this);
            InitializeComponent();
            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            if (!DesignMode)
            {
                buttonDeleteAll.Visible = false;
                copyAllSample.Visible = false;
                btnCopyHighlighted.Visible = false;
            }

            // Closes any live view form left open before this control was created.
            CloseLiveViewForm();

            // With no object factory configured, this leaves _measurementApi null despite the
            // null-forgiving operator.
            _measurementApi = ServiceLocator.ObjectFactory?.Create<IMeasurementApiV1>()!;

            var strStdIllObs = ColorimetryGlobals.StdIllObs.DisplayName;
            groupControlColorCoordinates.Text = LiteralsResx.COLOR_COORDINATES + " " + strStdIllObs;
            groupControlReadings.Text = LiteralsResx.READINGS + " " + strStdIllObs;
            Driver = CurrentSpectroDriverHelperClass.GetCurrentDriver();
            Spectrum = new SpectrumBO(_state, "SPECTRUM") { ImageMode = IMAGE_MODE.Table };
            // At design time LicenseManager reports a different usage mode, which skips all wiring
            // to the driver and the state.
            if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
            {
                if (Driver is not null)
                {
                    Load += MeasureSpectrumControl_Load;
                    gridViewMeasurements.CustomDrawCell += gridViewMeasurements_CustomDrawCell;
                    gridViewMeasurements.MouseUp += gridViewMeasurements_MouseUp;
                    gridViewColorCoordinates.CustomDrawCell += gridView2_CustomDrawCell;

                    repositoryItemCheckEdit1.Click += OnChanceVisibility;
                    _state.StateChanged += state__StateChanged;
                    spectrumGridControl.SampleListChanged += SampleListChanged;
                    sampleAssignmentControl.SampleListChanged += SampleListChanged;

                    shadePreviewControl.SpectrumOverWhite = SpectrumOverWhiteAverage;
                    shadePreviewControl.SpectrumOverBlack = SpectrumOverBlackAverage;
                }
                else
                {
                    MessageBoxHelper.Instance.Warning("NO_SPECTRO_CONFIGURED");
                }
            }
        }

        /// <summary>
        /// Returns the assignment results only while the assignment group is visible, so in the
        /// readings layouts it returns an empty list. The readings grid still runs its own
        /// CollectData, but its result is not used here.
        /// </summary>
        public List<IResultSequence> CollectData()
        {
            var resultSequence = new List<IResultSequence>();

            if (groupControlAssignment.Visible)
            {
                resultSequence = sampleAssignmentControl.CollectData();
            }

            if (groupControlReadings.Visible)
            {
                spectrumGridControl.CollectData();
            }

            return resultSequence;
        }

        /// <summary>
        /// Load calls this with two nulls to set the counter text. A deleted item at index 0 clears
        /// all spectrum data before the state machine is told. The sender must expose a public
        /// Count property: it is read through reflection to update NumberSamples. With 3 samples
        /// and a maximum of 5, the counter uses "READING_N_OUT_OF_M" with 3 and 5.
        /// </summary>
        private void SampleListChanged(object? sender, ListChangedEventArgs? eventArgs)
        {
            if (eventArgs is not null)
            {
                if (eventArgs.ListChangedType == ListChangedType.ItemAdded)
                {
                    EMeasStateMachine.SampleAdded();
                }

                if (eventArgs.ListChangedType == ListChangedType.ItemDeleted)
                {
                    if (eventArgs.NewIndex == 0)
                    {
                        ClearAllSpectrumRelatedInfo();
                    }
                    EMeasStateMachine.SampleRemoved();
                    UpdateEverything();
                }
            }

            if (sender is not null)
            {
                var methodInfo = sender.GetType().GetProperty("Count")?.GetGetMethod();
                NumberSamples = (int)methodInfo!.Invoke(sender, null)!;
            }

            string readingsNumber;
            if (_maxNumberOfReadings == int.MaxValue)
            {
                readingsNumber = Literals.Instance.GetLiteral("READING_N");
                readingsNumber = string.Format(readingsNumber, NumberSamples);
            }
            else
            {
                readingsNumber = Literals.Instance.GetLiteral("READING_N_OUT_OF_M");
                readingsNumber = string.Format(readingsNumber, NumberSamples, _maxNumberOfReadings);
            }
            labelControlReadingCounter.Text = readingsNumber;
        }

        /// <summary>
        /// The state may change on a driver thread. BeginInvoke queues AcceptNewMeasurement onto
        /// the UI thread, which Windows Forms calls with this control and empty event args.
        /// </summary>
        private void state__StateChanged(object sender, StateChangedEventArgs? e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((EventHandler) AcceptNewMeasurement);
            }
            else
            {
                AcceptNewMeasurement(this, e);
            }
        }

        /// <summary>
        /// Order matters: it unsubscribes from status events, closes the live view, stops the
        /// trigger, disposes the driver and clears the reference before the measurement API is
        /// re-enabled. Afterwards MeasureOnceAsync only warns, because Driver is null.
        /// </summary>
        public async Task StopLocalTriggerAsync(CancellationToken ct = default)
        {
            if (Driver is not null)
            {
                Driver.MeasureStatus -= Driver_MeasureStatus;
                CloseLiveViewForm();
                Driver.StopLocalTrigger();
                Driver.Dispose();
                Driver = null!;
                await _measurementApi.ReEnableAsync(ct).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Only local-trigger drivers are initialized here. If initialization fails, the whole
        /// control is cancelled, which raises OnCancel.
        /// </summary>
        public void StartLocalTrigger()
        {
            if (Driver.IsLocalTrigger())
            {
                if (!Driver.InitLocalTrigger())
                {
                    Cancel(null, null);
                }
            }
        }

        /// <summary>
        /// An empty Spectrum means nothing usable arrived, so the grid's current entry is removed.
        /// A measurement with several patches is split: for each patch number, Spectrum is refilled
        /// with that patch's rows only, numbered from 0. Each refill is accepted as its own
        /// measurement, followed by a simulated sample-button click. For example, two patches with
        /// 3 rows each give two passes, each adding rows 0 to 2.
        /// </summary>
        private void AcceptNewMeasurement(object? sender, EventArgs? e)
        {
            Log.Info("AcceptNewMeasurement");
            var frm = FindForm();
            if (Spectrum.Spectrum.Count == 0 || frm is null)
            {
                if (Spectrum.Spectrum.Count == 0)
                {
                    spectrumGridControl.RemoveCurrentSpectrum();
                }
            }
            else
            {
                frm.BringToFront();
                if (UserSettings.Instance.BeepAfterMeasurement)
                {
                    // Plays a tone of 1060 Hz for 110 ms.
                    Console.Beep(1060, 110);
                }

                //now check how many different measurement types are there
                if (Spectrum.NumberOfPatches == 1)
                {
                    AddNewMeasurement();
                }
                else
                {
                    //split by patches
                    var spectrumCopy = new SpectrumBO(Spectrum);
                    foreach (var patchNumber in spectrumCopy.PatchNumbers)
                    {
                        Spectrum.Spectrum.Clear();
                        var i = 0;
                        foreach (SpectrumDS.SpectrumRow dr in spectrumCopy.Spectrum.Rows)
                        {
                            if (dr.PatchNumber == patchNumber)
                            {
                                Spectrum.Spectrum.ImportRow(dr);
                                Spectrum.Spectrum[Spectrum.Spectrum.Count - 1].Number = i;
                                i++;
                            }
                        }
                        AddNewMeasurement();
                        EMeasStateMachine.SampleButtonClickedEvent(); //here I simulate that the sample button has been clicked. 
                        
                    }
                }
                UpdateEverything();
            }
        }

        /// <summary>
        /// Trims Spectrum until it holds at most MaxNumOfMeasPerReading measurements. Each pass
        /// first tries RemoveWorst. If that removes no rows, the last row is dropped so the loop
        /// still ends. In simple mode the limit is 1, so a second measurement replaces the first.
        /// The state machine is then told, the averages go to the visible list, and it may advance
        /// to the next sample automatically.
        /// </summary>
        private void AddNewMeasurement()
        {
            while (NumberOfMeasurements > MaxNumOfMeasPerReading)
            {
                var count = Spectrum.Spectrum.Count;
                Spectrum.RemoveWorst(false);
                if (Spectrum.Spectrum.Count == count)
                {
                    var index = Spectrum.Spectrum.Count - 1;
                    var oid = Spectrum.Spectrum[index].Spectrum_OID;
                    Spectrum.RemoveSpectrum(oid);
                }
                Spectrum.Spectrum.AcceptChanges();
            }

            EMeasStateMachine.MeasurementAddedEvent();

            // Skipped while both averages are empty, so a list never receives an empty update.
            if (SpectrumOverWhiteAverage.Spectrum.Count > 0 || SpectrumOverBlackAverage.Spectrum.Count > 0)
            {
                if (spectrumGridControl.Visible)
                    spectrumGridControl.UpdateOrAddSpectrum(SpectrumOverWhiteAverage, SpectrumOverBlackAverage);
                if (sampleAssignmentControl.Visible)
                    sampleAssignmentControl.UpdateOrAddSpectrum(SpectrumOverWhiteAverage, SpectrumOverBlackAverage);
            }

            EMeasStateMachine.CheckForAutoNextSample();
        }

        /// <summary>
        /// Toggles the row's IsVisible flag. The IsVisible filter set in Load then hides or shows
        /// the row in gridControlMeasurements.
        /// </summary>
        private void ChangeVisibility(Guid spectrumOid)
        {
            var row = Spectrum.Spectrum.FindBySpectrum_OID(spectrumOid);
            row.IsVisible = !row.IsVisible;
        }

        /// <summary>
        /// Drivers with the async calibration interface are awaited. All others calibrate
        /// synchronously on the UI thread.
        /// </summary>
        public async Task CalibrateInstrumentAsync(CancellationToken ct = default)
        {
            if (Driver is ISpectroDriverCalibrateAsync calibrateDriver)
            {
                await calibrateDriver.CalibrateAsync(ct).ConfigureAwait(true);
            }
            else
            {
                Driver.Calibrate();
            }
        }

        /// <summary>
        /// Reports false for any driver without scan support instead of throwing.
        /// </summary>
        public bool IsScanModeActive
        {
            get
            {
                if (Driver is not IScanCapableDriver scanCapableDriver)
                    return false;
                return scanCapableDriver.IsScanModeActive();
            }
        }

        /// <summary>
        /// Checks permission and driver, then starts the session. The state machine is initialized,
        /// the measurement API is disabled, and the driver receives Spectrum and the status
        /// handler. After that the local trigger starts, which may cancel the control. The
        /// remaining setup binds the charts and grids, sets the counter text, opens artwork forms
        /// and shows the live view button.
        /// </summary>
        private void MeasureSpectrumControl_Load(object? sender, EventArgs? e)
        {
            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            if (!DesignMode)
            {
                var currentPrincipal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
                if (!currentPrincipal.HasColibriPermission(Permission.MeasureAllowed))
                {
                    MessageBoxHelper.Instance.Information("MEASURE_NO_PERMISSION");
                    Cancel(sender, e);
                    return;
                }
            }

            if (Driver is null)
            {
                DisplayDriverName = Lit.GetLiteral("NO_SPECTROMETER_DEFINED");
                Cancel(sender, e);
            }
            else
            {
                EMeasStateMachine.InitEvent();

                DisplayDriverName = Driver.DriverDisplayName;
                _measurementApi.TemporaryDisable();
                Driver.Spectrum = Spectrum;
                Driver.MeasureStatus += Driver_MeasureStatus;
                StartLocalTrigger();

                // StopLocalTriggerAsync sets Driver to null, so it is checked again before the
                // driver's spectrum conditions are read.
                if (Driver is null) return;
                plotSurfaceSpectrum.OverWhiteSpectraStandard = AverageSpectrum;
                // The chart treats data as reflectance only when the first spectrum condition's
                // mode is exactly "Reflectance".
                plotSurfaceSpectrum.IsReflectance = Driver.SpectrumConditions.SpectrumConditions[0].Mode == "Reflectance";

                plotSurfaceDeviation.SpectraMeasured = Spectrum;

                _dvmSingleMeasurement = new DataViewManager(Spectrum);
                _dataViewSingleMeasurement = _dvmSingleMeasurement.CreateDataView(Spectrum.Spectrum);
                gridControlMeasurements.DataSource = _dataViewSingleMeasurement;

                if (gridControlMeasurements.MainView is not ColumnView view) return;
                // Adds a filter on IsVisible so rows switched off through the visibility check box
                // drop out of the grid.
                view.ActiveFilter.Add(view.Columns["IsVisible"], new ColumnFilterInfo("[IsVisible]=true", string.Empty));
                // The color coordinates grid shows AverageSpectrum's table through a separate view
                // manager built over Spectrum's dataset.
                var dvm2 = new DataViewManager(Spectrum);
                var dataView2 = dvm2.CreateDataView(AverageSpectrum.Spectrum);
                gridControlColorCoordinates.DataSource = dataView2;
                repositoryItemRemoveButton.Buttons[0].Caption = Lit.GetLiteral("REMOVE");
                SampleListChanged(null, null);
                // Measurement-point forms are opened only when the design has artworks.
                // UpdateMeasurementPoints skips the forms until this has created the list.
                if (_design?.Artworks.Count > 0)
                {
                    ShowArtworks();
                }

                // Live View button visibility
                SetLiveViewButtonVisibility();
            }

        }

        /// <summary>
        /// Cancel the control: calls the Canceled-event
        /// </summary>
        internal void Cancel(object? sender, EventArgs? e)
        {
            EndDriverMeasureMode();
            OnCancel?.Invoke(sender, e);
        }

        /// <summary>
        /// Only the Done status is handled. It lets the visible list finish its entry for the
        /// current Spectrum.
        /// </summary>
        private void Driver_MeasureStatus(object? sender, MeasureStatusEventArgs eventArgs)
        {
            if (eventArgs.Status == MeasureStatusEventArgs.MeasurementStatus.Done)
            {
                if (spectrumGridControl.Visible) spectrumGridControl.EndMeasure(Spectrum);
                if (sampleAssignmentControl.Visible) sampleAssignmentControl.EndMeasure(Spectrum);
            }
        }

        /// <summary>
        /// Opens one viewer form for each artwork that contains at least one of the current
        /// standards. With several artworks, shown forms get ".0", ".1" and so on added to their
        /// names. When exactly one standard is involved, its labels are preselected. The assignment
        /// list's change event is hooked only if at least one form opened.
        /// </summary>
        private void ShowArtworks()
        {
            if (_measurementPointForms is null)
            {
                _measurementPointForms = new List<MeasurementPointViewerForm>();
            }

            var samples = GetStandardsOiDs();
            var count = 0;
            foreach (var artwork in _design!.Artworks)
            {
                if (artwork.ArtworkSamples.Any(artworkSample => samples.Contains(artworkSample.SampleOID)))
                {
                    var form = new MeasurementPointViewerForm { Artwork = artwork };

                    if (_design.Artworks.Count > 1)
                    {
                        form.Name = form.Name + "." + count;
                        count++;
                    }

                    if (samples.Count == 1)
                    {
                        foreach (var sampleLabel in form.GetSampleLabels(samples.First()))
                        {
                            sampleLabel.Selected = true;
                        }
                    }

                    // Owned by the parent form, so the viewer stays above it.
                    form.Show(FindForm()!);
                    _measurementPointForms.Add(form);
                }
            }

            if (_measurementPointForms.Count > 0 && sampleAssignmentControl.AssignSampleContainer is not null)
            {
                sampleAssignmentControl.AssignSampleContainer.Items.ListChanged += Items_ListChanged;
            }
        }

        /// <summary>
        /// Any change in the assignment items refreshes the pass status on the measurement point
        /// forms.
        /// </summary>
        private void Items_ListChanged(object? sender, ListChangedEventArgs? e)
        {
            UpdateMeasurementPoints();
        }

        /// <summary>
        /// Hooked to the parent form's FormClosing by MeasureSpectrumControl_VisibleChanged. It
        /// closes and disposes the viewer forms, then stores the two splitter positions in one of
        /// four settings pairs: A without a job, B with one, each for standard or expert mode.
        /// Simple and None modes store nothing.
        /// </summary>
        private void MeasureSpectrumControl_Closing(object? sender, EventArgs? e)
        {
            if (_measurementPointForms is not null)
            {
                foreach (var form in _measurementPointForms)
                {
                    form.Close();
                    form.Dispose();
                }
            }

            if (Job is null)
            {
                switch (DetailsMode)
                {
                    case EmeasUiMode.StandardMode:
                        UserSettings.Instance.Splitter1StandardA = splitContainerControl.SplitterPosition;
                        UserSettings.Instance.Splitter2StandardA = splitContainerControlColor.SplitterPosition;
                        break;
                    case EmeasUiMode.ExpertMode:
                        UserSettings.Instance.Splitter1ExpertA = splitContainerControl.SplitterPosition;
                        UserSettings.Instance.Splitter2ExpertA = splitContainerControlColor.SplitterPosition;
                        break;
                }
            }
            else
            {
                switch (DetailsMode)
                {
                    case EmeasUiMode.StandardMode:
                        UserSettings.Instance.Splitter1StandardB = splitContainerControl.SplitterPosition;
                        UserSettings.Instance.Splitter2StandardB = splitContainerControlColor.SplitterPosition;
                        break;
                    case EmeasUiMode.ExpertMode:
                        UserSettings.Instance.Splitter1ExpertB = splitContainerControl.SplitterPosition;
                        UserSettings.Instance.Splitter2ExpertB = splitContainerControlColor.SplitterPosition;
                        break;
                }
            }
            EndDriverMeasureMode();
        }

        //to avoid awaiting in event handler:
        private async void measureButton_Click(object? sender, EventArgs? e)
        {
            // Exceptions leaving an async void handler would be rethrown on the synchronization
            // context, so they are logged here instead.
            try
            {
                await MeasureAsync(default).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// With NumberOfReadings &gt; 0 it runs a timed series. It waits the initial delay, then
        /// makes that many attempts and counts failures for the auto-OK check in UpdateEverything.
        /// With an interval of 0, each attempt waits until the accepted count exceeds i. That wait
        /// subtracts 1000 per 200 ms pause from 60000, so it ends after at most 60 pauses, about 12
        /// s. Otherwise exactly one measurement is taken.
        /// </summary>
        public async Task MeasureAsync(CancellationToken ct = default)
        {
            NumberOfFailedMeasurements = 0;
            var users = UserSettings.Instance;
            RunCommands();
            if (users.NumberOfReadings > 0)
            {
                var interval = users.TimeInterval;
                await Task.Delay(users.InitialDelay, ct).ConfigureAwait(true);
                for (var i = 0; i < users.NumberOfReadings; i++)
                {
                    var measured = await MeasureOnceAsync(ct).ConfigureAwait(true);
                    if (measured)
                    {
                        Application.DoEvents();
                        // wait until measurement has been accepted
                        if (interval == 0)
                        {
                            var maxInterval = 60000;
                            while (i >= NumberOfMeasurements && maxInterval > 0)
                            {
                                maxInterval -= 1000;
                                await Task.Delay(200, ct).ConfigureAwait(true);
                            }
                        }
                        else
                        {
                            await Task.Delay(interval, ct).ConfigureAwait(true);
                        }
                    }
                    else
                    {
                        NumberOfFailedMeasurements++;
                    }

                }
            }
            else
            {
                await MeasureOnceAsync(ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// External USB commands run first, then serial port commands, both before the first
        /// measurement.
        /// </summary>
        private void RunCommands()
        {
            RunUsbCommands();
            RunComCommands();
        }

        /// <summary>
        /// Runs only when a command string and positive vendor and product ids are set. DoEvents
        /// lets the UI repaint before the blocking USB call, which receives 200 ms and 5 s time
        /// spans.
        /// </summary>
        private void RunUsbCommands()
        {
            var users = UserSettings.Instance;
            if (!string.IsNullOrEmpty(users.UsbCommands) && users.UsbVendorId > 0 && users.UsbProductId > 0)
            {
                Application.DoEvents();
                UsbService.RunCommands(
                    users.UsbVendorId,
                    users.UsbProductId,
                    users.UsbCommands,
                    TimeSpan.FromMilliseconds(200),
                    TimeSpan.FromSeconds(5));
            }
        }

        /// <summary>
        /// Runs only when both a command string and a port name are configured. All serial settings
        /// come from the user settings.
        /// </summary>
        private void RunComCommands()
        {
            var users = UserSettings.Instance;
            if (!string.IsNullOrEmpty(users.ComCommands) && !string.IsNullOrEmpty(users.ComPort))
            {
                Application.DoEvents();
                Selratia.Services.Com.ComService.RunCommands(
                    users.ComPort,
                    users.ComBaudRate,
                    users.ComParity,
                    users.ComDataBits,
                    users.ComStopBits,
                    users.ComDtrEnable,
                    users.ComRtsEnable,
                    users.ComOpenWaitTime,
                    users.ComCommands);
            }
        }

        /// <summary>
        /// Returns false without measuring when there is no driver, or when the trigger is local
        /// and the driver cannot be triggered remotely. Drivers that need preparation are switched
        /// to the background the state machine expects next. On success the measure buttons stay
        /// disabled until UpdateEverything enables them from the state machine after the result is
        /// accepted. On failure they are enabled again at once.
        /// </summary>
        public async Task<bool> MeasureOnceAsync(CancellationToken ct = default)
        {
            Log.Info("MeasureOnce");
            if (Driver is null)
            {
                MessageBoxHelper.Instance.Warning("NO_SPECTROMETER_DEFINED");
                return false;
            }

            if (Driver is ISpectroDriverV2 driver)
            {
                if (Driver is ISpectroNeedingPreparationStepBeforeMeasurement preparingDriver)
                {
                    if (EMeasStateMachine.IsNextMeasurementOverBlack)
                    {
                        preparingDriver.PrepareForOverBlackMeasurement();
                    }
                    else
                    {
                        preparingDriver.PrepareForOverWhiteMeasurement();
                    }
                }

                if (Driver.IsLocalTrigger() && !driver.GetDeviceCapabilities().ContainsKey(DeviceCapability.RemoteTrigger))
                {
                    // cannot proceed, as trigger source is from elsewhere

                    return false;
                }
            }
            else if (Driver.IsLocalTrigger())
            {
                // cannot proceed, as trigger source is from elsewhere
                return false;
            }


            Cursor = Cursors.WaitCursor;
            measureButton1.Enabled = false;
            measureButton2.Enabled = false;
            bool res;
            if (Driver is ISpectroDriverMeasureAsync driverWithAsyncMeasure)
            {
                res = await driverWithAsyncMeasure.MeasureAsync(ct).ConfigureAwait(true);
            }
            else
            {
                res = Driver.Measure();
            }
            if (!res)
            {
                Cursor = Cursors.Default;
                measureButton1.Enabled = true;
                measureButton2.Enabled = true;
                return false;
            }
            Cursor = Cursors.Default;
            return true;
        }

        /// <summary>
        /// True whenever the WHITE flag is set, including when WHITE and BLACK are both set.
        /// </summary>
        public bool RequestMeasureOverWhite => (_measureType & MEASURE_TYPE.WHITE) == MEASURE_TYPE.WHITE;

        public bool RequestMeasureOverBlack => (_measureType & MEASURE_TYPE.BLACK) == MEASURE_TYPE.BLACK;

        /// <summary>
        /// RemoveWorst(true) runs only when there are spectra to remove.
        /// </summary>
        private void buttonRemoveWorst_Click(object? sender, EventArgs? e)
        {
            if (Spectrum.Count != 0)
            {
                Spectrum.RemoveWorst(true);
            }
        }

        /// <summary>
        /// Replaces the object id text with a 1-based row position, so row handle 0 shows "  1".
        /// </summary>
        private void gridViewMeasurements_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column.Name == gridColumnSpectrum_Id.Name)
            {
                var i = e.RowHandle + 1;
                e.DisplayText = "  " + i;
            }
        }

        /// <summary>
        /// Fills the geometry column with the display string for the row's Sequence. The geometry
        /// type comes from the first spectrum row's conditions, so Spectrum must hold at least one
        /// row when this draws. The row itself is read from gridViewMeasurements at the same
        /// handle, and a non-spectrum row keeps its default text.
        /// </summary>
        private void gridView2_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column.Name == colGeometry.Name)
            {
                var geometryType = GeometryType.GetGeometryType(Spectrum.Spectrum[0].SpectrumConditionsRow.Geometry);
                if (gridViewMeasurements.GetDataRow(e.RowHandle) is not SpectrumDS.SpectrumRow spectrumRow)
                    return;
                e.DisplayText = geometryType.GetDisplayString(spectrumRow.Sequence);
            }
        }

        /// <summary>
        /// A release over a cell of the delete column deletes that row. Clicks outside rows or
        /// outside any column are ignored.
        /// </summary>
        private void gridViewMeasurements_MouseUp(object? sender, MouseEventArgs e)
        {
            if (sender is GridView gridView)
            {
                var hitTest = gridView.CalcHitInfo(new Point(e.X, e.Y));
                if (hitTest is null || hitTest.Column?.Name is null)
                {
                    return;
                }
                if (hitTest.InRowCell)
                {
                    if (hitTest.Column == gridColumnDelete)
                    {
                        MeasureSpectrumControl_OnRowDelete();
                    }
                }
            }
        }

        /// <summary>
        /// The row is found again from the current mouse position. Its spectrum is removed from
        /// both Spectrum and the readings grid before the state machine is told and the view
        /// refreshed.
        /// </summary>
        private void MeasureSpectrumControl_OnRowDelete()
        {
            // ReSharper disable once InconsistentNaming
            var pt = gridViewMeasurements.CalcHitInfo(gridControlMeasurements.PointToClient(Control.MousePosition));
            if (pt.RowHandle >= 0)
            {
                var row = gridViewMeasurements.GetDataRow(pt.RowHandle);
                var oId = (Guid)row["Spectrum_OID"];
                Spectrum.RemoveSpectrum(oId);
                spectrumGridControl.RemoveSpectrum(oId);
                EMeasStateMachine.MeasurementRemovedEvent();
                UpdateEverything();
            }
        }

        /// <summary>
        /// Uses the same hit test as deletion, then toggles visibility of the spectrum under the
        /// mouse.
        /// </summary>
        private void OnChanceVisibility(object? sender, EventArgs ea)
        {
            // ReSharper disable once InconsistentNaming
            var pt = gridViewMeasurements.CalcHitInfo(gridControlMeasurements.PointToClient(Control.MousePosition));
            if (pt.RowHandle >= 0)
            {
                var row = gridViewMeasurements.GetDataRow(pt.RowHandle);
                var oId = (Guid)row["Spectrum_OID"];
                ChangeVisibility(oId);
            }
        }

        //to avoid awaiting in event handler:
        internal async void sampleButton_Click(object? sender, EventArgs? e)
        {
            // When the sample button is hidden or disabled, the click is redirected: it acts as OK
            // when OK is available, and otherwise starts a measurement. Only an available sample
            // button advances the state machine.
            try
            {
                if (!EMeasStateMachine.IsSampleButtonEnabled || !EMeasStateMachine.IsSampleButtonVisible)
                {
                    if (EMeasStateMachine.IsOkButtonEnabled && EMeasStateMachine.IsOkButtonVisible)
                    {
                        simpleButtonOK_Click(sender, e);
                    }
                    else
                    {
                        await MeasureAsync().ConfigureAwait(false);
                    }
                    return;
                }

                EMeasStateMachine.SampleButtonClickedEvent();
                UpdateEverything();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Shows a wait cursor on the parent form around the copy. Thread.Sleep blocks the UI
        /// thread for 200 ms before the cursor is reset.
        /// </summary>
        private void copyAllSample_Click(object? sender, EventArgs? e)
        {
            var frm = FindForm();

            if (frm is not null)
            {
                frm.Cursor = Cursors.WaitCursor;
            }
            Copy(true);
            Thread.Sleep(200);
            if (frm is not null)
            {
                frm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Collects either all or the selected readings into an export set and updates its angles.
        /// The set is serialized to XML by CVizSampleBO and put on the clipboard as text. The
        /// builder capacity assumes about 500 characters per sample.
        /// </summary>
        private void Copy(bool all)
        {
            var rList = all ? spectrumGridControl.GetAllSamples() : spectrumGridControl.GetSelectedSamples();

            var exportObj = new ExportSamples();
            foreach (var dr in rList)
            {
                exportObj.AddSample(dr, false, null);

            }

            var sb = new StringBuilder(rList.Count * 500);

            var sampleBO = exportObj.SampleBO;
            sampleBO.UpdateAnglesInSpectra();

            var cVizSampleBo = new CVizSampleBO(sampleBO);
            {
                sb.Append(cVizSampleBo.GetXml());
            }

            Clipboard.SetData(DataFormats.Text, sb.ToString());
        }

        /// <summary>
        /// Picks the dataset of the list in use: the assignment list when a job is set, the
        /// readings list otherwise.
        /// </summary>
        public SampleBO GetAllSamples() => Job is not null ? sampleAssignmentControl.AssignedSampleDs : spectrumGridControl.AllSamplesDs;

        /// <summary>
        /// Empties the working spectra, their sample extension rows, the average, and both
        /// background averages, so the next sample starts clean.
        /// </summary>
        private void ClearAllSpectrumRelatedInfo()
        {
            Spectrum.Spectrum.Clear();
            Spectrum?.SampleBO?.Sample_Spectrum_Ext?.Clear();
            AverageSpectrum.Spectrum.Clear();
            SpectrumOverBlackAverage.Spectrum.Clear();
            SpectrumOverWhiteAverage.Spectrum.Clear();
        }

        private void buttonDeleteAll_Click(object? sender, EventArgs? e)
        {
            spectrumGridControl.RemoveAllSamples();
            EMeasStateMachine.SampleRemoved();
            UpdateEverything();
        }

        /// <summary>
        /// Job presence selects the A layouts (readings) or the B layouts (assignment). The mode
        /// selects the size and the trimming limit: simple keeps 1 measurement per reading, while
        /// expert and standard keep all, up to int.MaxValue. Layout is suspended while controls
        /// move, and control states are refreshed at the end.
        /// </summary>
        private void UpdateViewMode()
        {
            SuspendLayout();

            if (Job is null)
            {
                switch (_detailsMode)
                {
                    case EmeasUiMode.SimpleMode:
                        MaxNumOfMeasPerReading = 1;
                        SetSimpleModeA();
                        break;
                    case EmeasUiMode.ExpertMode:
                        MaxNumOfMeasPerReading = int.MaxValue;
                        SetExpertModeA();
                        break;
                    default:
                        MaxNumOfMeasPerReading = int.MaxValue;
                        SetStandardModeA();
                        break;
                }
            }
            else
            {
                switch (_detailsMode)
                {
                    case EmeasUiMode.SimpleMode:
                        MaxNumOfMeasPerReading = 1;
                        SetSimpleModeB();
                        break;
                    case EmeasUiMode.ExpertMode:
                        MaxNumOfMeasPerReading = int.MaxValue;
                        SetExpertModeB();
                        break;
                    default:
                        MaxNumOfMeasPerReading = int.MaxValue;
                        SetStandardModeB();
                        break;
                }
            }
            ResumeLayout();
            UpdateEverything();
        }

        /// <summary>
        /// Uses min(6, maximum readings) rows, or 3 when unlimited. For example, a maximum of 4
        /// gives 4 × the row height, plus the copy panel height when copy buttons are shown.
        /// </summary>
        private int GetSpectrumGridHeight()
        {
            var numRows = Math.Min(6, _maxNumberOfReadings);
            if (_maxNumberOfReadings == int.MaxValue)
            {
                numRows = 3;
            }

            var height = spectrumGridControl.GetRowHeight() * numRows;
            if (_showCopyButtons)
            {
                height += panelControlCopyButtons.Height;
            }

            return height;
        }

        /// <summary>
        /// Leaves 40 pixels of the screen's working width free.
        /// </summary>
        private int GetMaxWidthOfControl() => Screen.GetWorkingArea(this).Width - 40;

        /// <summary>
        /// Standard mode hides the table of individual measurements.
        /// </summary>
        private void SetStandardOutlierView()
        {
            gridControlMeasurements.Visible = false;
        }

        /// <summary>
        /// Expert mode shows the table of individual measurements.
        /// </summary>
        private void SetExpertOutlierView()
        {
            gridControlMeasurements.Visible = true;
        }

        /// <summary>
        /// Raises the internal flag only for the duration of the Size assignment.
        /// </summary>
        private void SetSize(int width, int height)
        {
            _internalSizeChange = true;
            Size = new Size(width, height);
            _internalSizeChange = false;
        }

        /// <summary>
        /// 480 wide and 168 pixels plus the readings grid height tall. Only Panel2 is shown, with
        /// the readings. Panel1's layout stays suspended until a standard or expert layout resumes
        /// it. The button strip sits two strip heights above the bottom, with the OK panel
        /// right-aligned.
        /// </summary>
        private void SetSimpleModeA()
        {
            SetSize(480, 168 + GetSpectrumGridHeight());

            groupControlStatus.Visible = true;
            splitContainerControl.Panel1.SuspendLayout();
            splitContainerControl.PanelVisibility = SplitPanelVisibility.Panel2;
            groupControlColor.Visible = false;
            panelControlButtons.Left = 0;
            panelControlButtons.Top = Height - 2 * panelControlButtons.Height;
            panelControlButtons.Width = Width;
            panelControlOKCancel.Left = panelControlButtons.Width - panelControlOKCancel.Width;

            panelControlButtons.Visible = true;
            groupControlReadings.Dock = DockStyle.Fill;
            groupControlReadings.Visible = true;
            groupControlAssignment.Visible = false;
        }

        /// <summary>
        /// 480 wide and 321 pixels plus the grid height tall. The saved splitter positions are
        /// applied at once and again at the next idle, after the new size has taken effect.
        /// </summary>
        private void SetStandardModeA()
        {
            SetSize(480, 321 + GetSpectrumGridHeight());

            groupControlStatus.Visible = true;
            groupControlColor.Visible = true;
            SetStandardOutlierView();
            groupControlOutlier.Visible = true;
            groupControlShadePreview.Visible = true;
            splitContainerControl.PanelVisibility = SplitPanelVisibility.Both;
            splitContainerControl.Panel1.ResumeLayout();
            splitContainerControl.Panel1.MinSize = 120;
            splitContainerControl.SplitterPosition = UserSettings.Instance.Splitter1StandardA;
            splitContainerControlColor.SplitterPosition = UserSettings.Instance.Splitter2StandardA;
            SetDelayedSplitter(UserSettings.Instance.Splitter1StandardA, UserSettings.Instance.Splitter2StandardA);
            groupControlDeviation.Visible = true;
            groupControlSpectrum.Visible = false;
            groupControlSpectraAndDeviation.Visible = true;
            panelControlButtons.Left = 0;
            panelControlButtons.Top = Height - 2 * panelControlButtons.Height;
            panelControlButtons.Width = Width;
            panelControlOKCancel.Left = panelControlButtons.Width - panelControlOKCancel.Width;

            panelControlButtons.Visible = true;
            groupControlReadings.Dock = DockStyle.Fill;
            groupControlReadings.Visible = true;
            groupControlAssignment.Visible = false;
        }

        /// <summary>
        /// 530 wide and 403 pixels plus the grid height tall, with spectrum and deviation charts
        /// and the measurement table. Color coordinates appear only if Shift is held while this
        /// layout runs, and the measurement table is then narrowed to end 10 pixels before them.
        /// </summary>
        private void SetExpertModeA()
        {
            SetSize(530, 403 + GetSpectrumGridHeight());

            groupControlStatus.Visible = true;
            groupControlColor.Visible = true;
            groupControlColorCoordinates.Visible = false;
            groupControlSpectrum.Visible = true;
            groupControlDeviation.Visible = true;
            groupControlSpectraAndDeviation.Visible = true;
            SetExpertOutlierView();
            groupControlOutlier.Visible = true;
            groupControlShadePreview.Visible = true;
            splitContainerControl.PanelVisibility = SplitPanelVisibility.Both;
            splitContainerControl.Panel1.ResumeLayout();
            splitContainerControl.ResumeLayout();

            splitContainerControl.Panel1.MinSize = 150;
            splitContainerControl.SplitterPosition = UserSettings.Instance.Splitter1ExpertA;
            splitContainerControlColor.SplitterPosition = UserSettings.Instance.Splitter2ExpertA;
            SetDelayedSplitter(UserSettings.Instance.Splitter1ExpertA, UserSettings.Instance.Splitter2ExpertA);

            panelControlButtons.Left = 0;
            panelControlButtons.Top = Height - 2 * panelControlButtons.Height;
            panelControlButtons.Width = Width;
            panelControlOKCancel.Left = panelControlButtons.Width - panelControlOKCancel.Width;

            panelControlButtons.Visible = true;
            if (SuperExpertMode)
            {
                groupControlColorCoordinates.Visible = true;
                gridControlMeasurements.Width = groupControlColorCoordinates.Left - 10;
            }

            groupControlReadings.Dock = DockStyle.Fill;
            groupControlReadings.Visible = true;
            groupControlAssignment.Visible = false;
        }

        /// <summary>
        /// Width is 300 + 45 × max(5, standards), between 480 and the screen limit. Height is 315 +
        /// 21 per standard, capped at 1000. With 8 standards: width 660, height 483.
        /// </summary>
        private void SetSimpleModeB()
        {
            var width = 300 + AssignedColumnWidth * Math.Max(5, sampleAssignmentControl.NumberOfStandards);

            width = Math.Max(width, 480);
            width = Math.Min(GetMaxWidthOfControl(), width);
            var height = 315 + 21 * sampleAssignmentControl.NumberOfStandards;
            height = Math.Min(1000, height);
            SetSize(width, height);

            groupControlStatus.Visible = true;
            splitContainerControl.Panel1.SuspendLayout();
            splitContainerControl.PanelVisibility = SplitPanelVisibility.Panel2;
            groupControlColor.Visible = false;
            panelControlButtons.Left = 0;
            panelControlButtons.Top = Height - 2 * panelControlButtons.Height;
            panelControlButtons.Width = Width;
            panelControlOKCancel.Left = panelControlButtons.Width - panelControlOKCancel.Width;

            panelControlButtons.Visible = true;
            groupControlReadings.Visible = false;
            groupControlAssignment.Dock = DockStyle.Fill;
            groupControlAssignment.Visible = true;
        }

        /// <summary>
        /// Same width rule as simple mode, but the height is 468 + 21 per standard with no cap. 8
        /// standards give 636.
        /// </summary>
        private void SetStandardModeB()
        {
            var width = 300 + AssignedColumnWidth * Math.Max(5, sampleAssignmentControl.NumberOfStandards);
            width = Math.Max(width, 480);
            width = Math.Min(GetMaxWidthOfControl(), width);
            var height = 468 + 21 * sampleAssignmentControl.NumberOfStandards;
            SetSize(width, height);

            groupControlStatus.Visible = true;
            groupControlColor.Visible = true;
            groupControlColorCoordinates.Visible = false;
            SetStandardOutlierView();
            groupControlOutlier.Visible = true;
            groupControlShadePreview.Visible = true;
            splitContainerControl.PanelVisibility = SplitPanelVisibility.Both;
            splitContainerControl.Panel1.ResumeLayout();
            splitContainerControl.Panel1.MinSize = 120;
            splitContainerControl.SplitterPosition = UserSettings.Instance.Splitter1StandardB;
            splitContainerControlColor.SplitterPosition = UserSettings.Instance.Splitter2StandardB;
            SetDelayedSplitter(UserSettings.Instance.Splitter1StandardB, UserSettings.Instance.Splitter2StandardB);
            groupControlDeviation.Visible = true;
            groupControlSpectrum.Visible = false;
            groupControlSpectraAndDeviation.Visible = true;
            panelControlButtons.Left = 0;
            panelControlButtons.Top = Height - 2 * panelControlButtons.Height;
            panelControlButtons.Width = Width;
            panelControlOKCancel.Left = panelControlButtons.Width - panelControlOKCancel.Width;

            panelControlButtons.Visible = true;
            groupControlReadings.Visible = false;
            groupControlAssignment.Dock = DockStyle.Fill;
            groupControlAssignment.Visible = true;
        }

        /// <summary>
        /// Width is 370 + 45 × max(5, standards), at least 530. Height is 550 + 21 per standard.
        /// The fixed 232 splitter position is overwritten right away by the saved setting.
        /// </summary>
        private void SetExpertModeB()
        {
            var width = 370 + AssignedColumnWidth * Math.Max(5, sampleAssignmentControl.NumberOfStandards);
            width = Math.Max(width, 530);
            width = Math.Min(GetMaxWidthOfControl(), width);
            var height = 550 + 21 * sampleAssignmentControl.NumberOfStandards;
            SetSize(width, height);

            groupControlStatus.Visible = true;
            groupControlColor.Visible = true;
            groupControlColorCoordinates.Visible = false;
            groupControlSpectrum.Visible = true;
            groupControlDeviation.Visible = true;
            groupControlSpectraAndDeviation.Visible = true;
            SetExpertOutlierView();
            groupControlOutlier.Visible = true;
            groupControlShadePreview.Visible = true;
            splitContainerControl.PanelVisibility = SplitPanelVisibility.Both;
            splitContainerControl.Panel1.ResumeLayout();
            splitContainerControl.Panel1.MinSize = 150;
            splitContainerControl.SplitterPosition = 232;
            splitContainerControl.SplitterPosition = UserSettings.Instance.Splitter1ExpertB;
            splitContainerControlColor.SplitterPosition = UserSettings.Instance.Splitter2ExpertB;
            SetDelayedSplitter(UserSettings.Instance.Splitter1ExpertB, UserSettings.Instance.Splitter2ExpertB);

            panelControlButtons.Left = 0;
            panelControlButtons.Top = Height - 2 * panelControlButtons.Height;
            panelControlButtons.Width = Width;
            panelControlOKCancel.Left = panelControlButtons.Width - panelControlOKCancel.Width;

            panelControlButtons.Visible = true;
            groupControlReadings.Visible = false;
            if (SuperExpertMode)
            {
                groupControlColorCoordinates.Visible = true;
                gridControlMeasurements.Width = groupControlColorCoordinates.Left - 10;
            }

            groupControlAssignment.Dock = DockStyle.Fill;
            groupControlAssignment.Visible = true;
        }

        /// <summary>
        /// Stores the positions and applies them on the next idle moment, after pending layout
        /// work.
        /// </summary>
        private void SetDelayedSplitter(int position1, int position2)
        {
            _splitter1Position = position1;
            _splitter2Position = position2;
            Application.Idle += Application_Idle;
        }

        /// <summary>
        /// Idle fires repeatedly, so the handler removes itself first and runs once. Each splitter
        /// is set one pixel less than the stored position.
        /// </summary>
        private void Application_Idle(object? sender, EventArgs? e)
        {
            Application.Idle -= Application_Idle;
            splitContainerControl.SplitterPosition = _splitter1Position - 1;
            splitContainerControlColor.SplitterPosition = _splitter2Position - 1;
        }

        /// <summary>
        /// Copies every visibility and enabled flag from the state machine onto the buttons and
        /// labels, and refreshes charts, backing preview, shade preview and artwork status. It may
        /// then raise OK by itself. With auto-trigger on and 5 readings configured, 4 accepted plus
        /// 1 failed attempt equals 5, so OK fires once the state machine enables it.
        /// </summary>
        private void UpdateEverything()
        {
            if (EMeasStateMachine.IsNightRiderVisible)
            {
                osProgressLocalTrigger.AutoProgress = true;
                osProgressLocalTrigger.ProgressStyle = OSProgress.OSProgressStyleConstants.NightRider;
                osProgressLocalTrigger.Visible = true;
            }
            else
            {
                osProgressLocalTrigger.Visible = false;
                osProgressLocalTrigger.AutoProgress = false;
            }

            measureButton1.Visible = EMeasStateMachine.IsMeasureButtonVisible;
            measureButton1.Enabled = EMeasStateMachine.IsMeasureButtonEnabled;
            measureButton2.Visible = EMeasStateMachine.IsMeasureButtonVisible;
            measureButton2.Enabled = EMeasStateMachine.IsMeasureButtonEnabled;

            var sampleButtonText = EMeasStateMachine.SampleButtonText;
            // A null text leaves the buttons' current captions.
            if (sampleButtonText is not null)
            {
                sampleButton1.Text = sampleButtonText;
                sampleButton2.Text = sampleButtonText;
            }

            sampleButton1.Visible = EMeasStateMachine.IsSampleButtonVisible;
            sampleButton1.Enabled = EMeasStateMachine.IsSampleButtonEnabled;
            sampleButton2.Visible = EMeasStateMachine.IsSampleButtonVisible;
            sampleButton2.Enabled = EMeasStateMachine.IsSampleButtonEnabled;

            simpleButtonOK.Visible = EMeasStateMachine.IsOkButtonVisible;
            simpleButtonOK.Enabled = EMeasStateMachine.IsOkButtonEnabled;

            buttonRemoveWorst.Visible = EMeasStateMachine.IsRemoveWorstButtonVisible;
            buttonRemoveWorst.Enabled = EMeasStateMachine.IsRemoveWorstButtonEnabled;

            if (plotSurfaceSpectrum.Visible)
            {
                plotSurfaceSpectrum.UpdateView();
            }
            if (plotSurfaceDeviation.Visible)
            {
                plotSurfaceDeviation.OnChanged(this, null!);
            }

            if (panelControlBackingPreview.Visible)
            {
                panelControlBackingPreview.State = EMeasStateMachine.State;
            }

            if (shadePreviewControl.Visible)
            {
                shadePreviewControl.WhiteBackground = panelControlBackingPreview.WhiteColor;
                shadePreviewControl.BlackBackground = panelControlBackingPreview.BlackColor;
                shadePreviewControl.MeasureType = _measureType;
                shadePreviewControl.MeasureOverBlack = EMeasStateMachine.IsNextMeasurementOverBlack; 
                shadePreviewControl.Refresh();
            }

            if (labelNumberAveraged.Visible)
            {
                labelNumberAveraged.Text = NumberOfMeasurements.ToString(CultureInfo.InvariantCulture);
            }

            labelOverWhite.Visible = EMeasStateMachine.IsOverWhiteLabelVisible;
            if (labelOverWhite.Visible)
            {
                // The background expected next is shown in bold, the other in regular style.
                labelOverWhite.Font = EMeasStateMachine.IsNextMeasurementOverWhite ? new Font(labelOverWhite.Font, FontStyle.Bold) : new Font(labelOverWhite.Font, FontStyle.Regular);
            }


            labelOverBlack.Visible = EMeasStateMachine.IsOverBlackLabelVisible;
            if (labelOverBlack.Visible)
            {
                labelOverBlack.Font = EMeasStateMachine.IsNextMeasurementOverBlack ? new Font(labelOverBlack.Font, FontStyle.Bold) : new Font(labelOverBlack.Font, FontStyle.Regular);
            }

            UpdateMeasurementPoints();

            Cursor = Cursors.Default;
            var users = UserSettings.Instance;
            if (users.AutoTrigger && users.NumberOfReadings > 0 &&
                (NumberOfMeasurements + NumberOfFailedMeasurements) == users.NumberOfReadings && EMeasStateMachine.IsOkButtonEnabled)
            {
                FireOkClicked(this, null);
            }
        }

        /// <summary>
        /// Builds the current pass map and applies it to all measurement point forms.
        /// </summary>
        private void UpdateMeasurementPoints()
        {
            var sampleToPassedInfo = GetSampleToPassedInfo();
            UpdateMeasurementPoints(sampleToPassedInfo);
        }

        /// <summary>
        /// Collects the OIDs of the assignment's dependent standards plus the single Standard. The
        /// set drops duplicates.
        /// </summary>
        private ISet<Guid> GetStandardsOiDs()
        {
            ISet<Guid> samples = new HashSet<Guid>();
            if (sampleAssignmentControl.AssignSampleContainer is not null)
            {
                foreach (var standardAssignment in sampleAssignmentControl.AssignSampleContainer.DependentStandards)
                {
                    samples.Add(standardAssignment.OID);
                }
            }

            if (_standard is not null)
            {
                samples.Add(_standard.OID);
            }

            return samples;
        }

        /// <summary>
        /// Maps each standard's OID to the pass result of its assignment item. When several items
        /// share a standard, the last one wins.
        /// </summary>
        private IDictionary<Guid, IPassed> GetSampleToPassedInfo()
        {
            IDictionary<Guid, IPassed> sampleToPassed = new Dictionary<Guid, IPassed>();

            if (sampleAssignmentControl.AssignSampleContainer is not null)
            {
                foreach (var assignSample in sampleAssignmentControl.AssignSampleContainer.Items)
                {
                    if (assignSample.DependentStandard is not null)
                    {
                        sampleToPassed[assignSample.DependentStandard.OID] = assignSample.Passed;
                    }
                }
            }

            return sampleToPassed;
        }

        /// <summary>
        /// Labels whose sample has an entry show their pass status. All others hide it and reset to
        /// UNDEFINED. Nothing runs until ShowArtworks has created the form list.
        /// </summary>
        private void UpdateMeasurementPoints(IDictionary<Guid, IPassed> sampleToPassed)
        {
            if (_design is not null && _design.Artworks.Count > 0 && _measurementPointForms is not null)
            {
                foreach (var measurementPointForm in _measurementPointForms)
                {
                    foreach (var sampleLabel in measurementPointForm.AllSampleLabels)
                    {
                        if (sampleToPassed.TryGetValue(sampleLabel.MeasurementPoint.ArtworkSample.SampleOID, out var passed))
                        {
                            sampleLabel.ShowMeasurementStatus = true;
                            sampleLabel.Passed = passed;
                        }
                        else
                        {
                            sampleLabel.ShowMeasurementStatus = false;
                            sampleLabel.Passed = Passed.UNDEFINED;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears all spectrum data and deselects the current entry in whichever list is visible,
        /// ready for the next sample.
        /// </summary>
        internal void GoToNextSample()
        {
            ClearAllSpectrumRelatedInfo();
            if (spectrumGridControl.Visible)
                spectrumGridControl.SetCurrentSpectrumToNone();
            if (sampleAssignmentControl.Visible)
                sampleAssignmentControl.SetCurrentSampleToNone();
        }

        /// <summary>
        /// Rows per measurement equal the number of angles, so 9 rows at 3 angles count as 3
        /// measurements. Integer division requires NumberOfAngles to be non-zero.
        /// </summary>
        internal int NumberOfMeasurements => Spectrum.Count / Spectrum.NumberOfAngles;

        /// <summary>
        /// Reset at the start of MeasureAsync. It counts attempts in the series where the driver
        /// returned false.
        /// </summary>
        private int NumberOfFailedMeasurements { get; set; }

        /// <summary>
        /// Same cursor handling as copyAllSample_Click, but copies only the selected readings.
        /// </summary>
        private void btnCopyHighlighted_Click(object? sender, EventArgs? e)
        {
            var frm = FindForm();

            if (frm is not null)
            {
                frm.Cursor = Cursors.WaitCursor;
            }

            Copy(false);
            Thread.Sleep(200);

            if (frm is not null)
            {
                frm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Fills unmeasured assignments with placeholders before raising OK.
        /// </summary>
        private void simpleButtonOK_Click(object? sender, EventArgs? e)
        {
            CheckIfEmptyMeasurementsHaveToBeAdded();
            FireOkClicked(sender, e);
        }

        /// <summary>
        /// Walks the dependent standards in order, using their position as the row index. Every row
        /// without a checked sample gets a new physical sample named NoMeasurement. Subscribers to
        /// OkClicked therefore see one entry per standard.
        /// </summary>
        public void CheckIfEmptyMeasurementsHaveToBeAdded()
        {
            if (sampleAssignmentControl.AssignSampleContainer != null)
            {
                var rowIndex = 0;
                foreach (var dependentStandard in sampleAssignmentControl.AssignSampleContainer.DependentStandards)
                {
                    if (sampleAssignmentControl.AssignSampleContainer.GetCheckedAssignSample(rowIndex) is null)
                    {
                        var sample = ColibriBusinessObjectFactory.CreatePhysicalSample();
                        sample.Name = LiteralsResx.NoMeasurement;
                        sampleAssignmentControl.AssignSampleContainer.AddSample(sample, rowIndex);
                    }
                    rowIndex++;
                }
            }
        }

        /// <summary>
        /// Resets a preparing driver to over-white, then raises OkClicked.
        /// </summary>
        private void FireOkClicked(object? sender, EventArgs? e)
        {
            EndDriverMeasureMode();
            OkClicked?.Invoke(sender, e);
        }

        /// <summary>
        /// Only drivers needing preparation are switched back to over-white. Other drivers, or a
        /// null Driver, are left alone.
        /// </summary>
        private void EndDriverMeasureMode()
        {
            (Driver as ISpectroNeedingPreparationStepBeforeMeasurement)?.PrepareForOverWhiteMeasurement();
        }

        /// <summary>
        /// Fixes every row of the measurements grid at 16 pixels.
        /// </summary>
        private void gridViewMeasurements_CalcRowHeight(object sender, DevExpress.XtraGrid.Views.Grid.RowHeightEventArgs rowHeightEventArgs)
        {
            rowHeightEventArgs.RowHeight = 16;
        }

        /// <summary>
        /// Stacks the two charts inside their container. With both visible, each gets half minus 6
        /// pixels: a height of 300 gives the deviation chart 0 to 144 and the spectrum chart 150 to
        /// 294. A single visible chart fills the height minus 6.
        /// </summary>
        private void groupControlSpectraAndDeviation_SizeChanged(object? sender, EventArgs? e)
        {
            if (groupControlDeviation.Visible && groupControlSpectrum.Visible)
            {
                var height = (groupControlSpectraAndDeviation.Height / 2);
                groupControlDeviation.Top = 0;
                groupControlDeviation.Height = height - 6;
                groupControlSpectrum.Top = height;
                groupControlSpectrum.Height = height - 6;
            }
            else if (groupControlDeviation.Visible)
            {
                groupControlDeviation.Top = 0;
                groupControlDeviation.Height = groupControlSpectraAndDeviation.Height - 6;
            }
            else if (groupControlSpectrum.Visible)
            {
                groupControlSpectrum.Top = 0;
                groupControlSpectrum.Height = groupControlSpectraAndDeviation.Height - 6;
            }
        }

        /// <summary>
        /// The parent form is known only once the control is shown. On the first visible change the
        /// handler removes itself and hooks the form's closing event.
        /// </summary>
        private void MeasureSpectrumControl_VisibleChanged(object? sender, EventArgs? e)
        {
            if (Visible)
            {
                VisibleChanged -= MeasureSpectrumControl_VisibleChanged;
                var form = FindForm();
                if (form is not null)
                {
                    form.FormClosing += MeasureSpectrumControl_Closing;
                }
            }
        }

        /// <summary>
        /// Supplies the unbound columns on request. Gloss comes from the extension row at the same
        /// index, if present. The deltas subtract the average row at Sequence − 1, falling back to
        /// the first average row. For example, Sequence 2 with L 52.3 against an average row L 50.0
        /// shows ΔL 2.3.
        /// </summary>
        private void gridViewMeasurements_CustomUnboundColumnData(object? sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            if (e.IsGetData && Spectrum.Spectrum.Count > e.ListSourceRowIndex)
            {
  
                var row = Spectrum.Spectrum[e.ListSourceRowIndex];
                if (row is not null)
                {
                    if (e.Column == gridColumn_gloss)
                    {
                        if (Spectrum.SampleBO is not null && Spectrum.SampleBO.Sample_Spectrum_Ext.Count > e.ListSourceRowIndex &&
                            !Spectrum.SampleBO.Sample_Spectrum_Ext[e.ListSourceRowIndex].IsGlossNull())
                        {
                            e.Value = Spectrum.SampleBO.Sample_Spectrum_Ext[e.ListSourceRowIndex].Gloss;
                        }
                    }
                    else if (AverageSpectrum.Count > 0)
                    {
                        var avgRowIdx = row.Sequence - 1;
                        SpectrumDS.SpectrumRow? avgRow;
                        if (avgRowIdx >= 0 && AverageSpectrum.Spectrum.Count > avgRowIdx)
                        {
                            avgRow = AverageSpectrum.Spectrum[avgRowIdx];
                        }
                        else
                        {
                            avgRow = AverageSpectrum.Spectrum[0];

                        }

                        if (e.Column == colibriGridColumnDeltaL)
                        {
                            e.Value = row.L - avgRow.L;
                        }
                        else if (e.Column == colibriGridColumnDeltaa)
                        {
                            e.Value = row.a - avgRow.a;
                        }
                        else if (e.Column == colibriGridColumnDeltab)
                        {
                            e.Value = row.b - avgRow.b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the Shift key state at the moment of the call, not at any earlier time.
        /// </summary>
        private bool SuperExpertMode => (ModifierKeys & Keys.Shift) == Keys.Shift;

        private void LiveViewButton_Click(object? sender, EventArgs e)
        {
            ShowLiveView();
        }

        /// <summary>
        /// The live view button is shown only for drivers that support live view.
        /// </summary>
        private void SetLiveViewButtonVisibility()
        {
            LiveViewButton.Visible = Driver is ILiveViewCapableDriver;
        }

        /// <summary>
        /// Does nothing for drivers without live view. A factory that returns no form is logged and
        /// reported. An already visible form is not shown again.
        /// </summary>
        private void ShowLiveView()
        {
            if (Driver is not ILiveViewCapableDriver) return;

            var liveViewForm = ServiceLocator.ObjectFactory.Create<ILiveViewFormFactory>().GetLiveViewFormInstance();
            if (liveViewForm is null)
            {
                Log.Error("liveViewForm is null");
                MessageBoxHelper.Instance.Warning("Cannot open live view");
                return;
            }

            if (!liveViewForm.Visible)
            {
                liveViewForm.Show();
            }
        }

        /// <summary>
        /// Static and null-tolerant, so the constructor can call it before any instance fields are
        /// set.
        /// </summary>
        private static void CloseLiveViewForm()
        {
            ServiceLocator.ObjectFactory?.Create<ILiveViewFormFactory>()?.CloseCurrentLiveViewForm();
        }

        #region XtraUserControl
        /// <summary>
        /// Disposes the components container when disposing, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and attaches handlers for the measure, sample, OK, copy, delete-all,
        /// remove-worst and live view buttons, grid row height, unbound data, chart container
        /// resizing and VisibleChanged. The readings and assignment groups share the lower split
        /// panel and the color groups fill the upper one. Texts, positions and sizes come from the
        /// resource file.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(MeasureSpectrumControl));
            var axis1 = new RainbowAxis();
            var axis2 = new RainbowAxis();
            var editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            var serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            var editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            var serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            splitContainerControl = new SplitContainerControl();
            splitContainerControlColor = new SplitContainerControl();
            groupControlColor = new GroupControl();
            groupControlShadePreview = new GroupControl();
            shadePreviewControl = new ShadePreviewControl();
            sampleButton2 = new SimpleButton();
            measureButton2 = new SimpleButton();
            groupControlSpectraAndDeviation = new GroupControl();
            groupControlDeviation = new GroupControl();
            plotSurfaceDeviation = new SpectrumStdDevChart();
            groupControlSpectrum = new GroupControl();
            plotSurfaceSpectrum = new SpectrumChart();
            groupControlAverage = new GroupControl();
            groupControlOutlier = new GroupControl();
            groupControlColorCoordinates = new GroupControl();
            gridControlColorCoordinates = new DevExpress.XtraGrid.GridControl();
            gridViewColorCoordinates = new DevExpress.XtraGrid.Views.Grid.GridView();
            colGeometry = new ColibriGridColumn();
            colL = new ColibriGridColumn();
            cola = new ColibriGridColumn();
            colb = new ColibriGridColumn();
            colC = new ColibriGridColumn();
            colh = new ColibriGridColumn();
            colDisplayColor = new ColibriGridColumn();
            repositoryItemColorEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            colOutlier = new ColibriGridColumn();
            repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            coldE = new ColibriGridColumn();
            repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            repositoryItemRemoveButton = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            labelControlAveraged = new LabelControl();
            labelNumberAveraged = new LabelControl();
            buttonRemoveWorst = new SimpleButton();
            gridControlMeasurements = new SelratiaGridControl();
            gridViewMeasurements = new SelratiaGridView();
            gridColumnNumber = new ColibriGridColumn();
            gridColumnDisplayColor = new ColibriGridColumn();
            gridColumn_dE = new ColibriGridColumn();
            gridColumnDelete = new ColibriGridColumn();
            gridColumnSpectrum_Id = new ColibriGridColumn();
            gridColumn_L = new ColibriGridColumn();
            gridColumn_a = new ColibriGridColumn();
            gridColumn_b = new ColibriGridColumn();
            gridColumnDateTime = new ColibriGridColumn();
            gridColumnVisible = new ColibriGridColumn();
            gridColumnIsOutlier = new ColibriGridColumn();
            colibriGridColumnDeltaL = new ColibriGridColumn();
            colibriGridColumnDeltaa = new ColibriGridColumn();
            colibriGridColumnDeltab = new ColibriGridColumn();
            gridColumn_gloss = new ColibriGridColumn();
            groupControlReadings = new GroupControl();
            spectrumGridControl = new SpectrumGridControl();
            panelControlCopyButtons = new DevExpress.XtraEditors.PanelControl();
            copyAllSample = new SimpleButton();
            buttonDeleteAll = new SimpleButton();
            btnCopyHighlighted = new SimpleButton();
            groupControlAssignment = new GroupControl();
            sampleAssignmentControl = new SampleAssignmentControl();
            groupControlStatus = new GroupControl();
            labelControl2 = new LabelControl();
            labelOverBlack = new LabelControl();
            labelOverWhite = new LabelControl();
            groupControlBackingPreview = new GroupControl();
            panelControlBackingPreview = new BackingViewControl();
            panelControlReadingCounter = new DevExpress.XtraEditors.PanelControl();
            labelControlReadingCounter = new LabelControl();
            osProgressLocalTrigger = new OSProgress();
            sampleButton1 = new SimpleButton();
            measureButton1 = new SimpleButton();
            simpleButtonOK = new SimpleButton();
            panelControlButtons = new DevExpress.XtraEditors.PanelControl();
            LiveViewButton = new SimpleButton();
            panelControlOKCancel = new DevExpress.XtraEditors.PanelControl();
            osProgress1 = new OSProgress();
            ((ISupportInitialize)splitContainerControl).BeginInit();
            ((ISupportInitialize)splitContainerControl.Panel1).BeginInit();
            splitContainerControl.Panel1.SuspendLayout();
            ((ISupportInitialize)splitContainerControl.Panel2).BeginInit();
            splitContainerControl.Panel2.SuspendLayout();
            splitContainerControl.SuspendLayout();
            ((ISupportInitialize)splitContainerControlColor).BeginInit();
            ((ISupportInitialize)splitContainerControlColor.Panel1).BeginInit();
            splitContainerControlColor.Panel1.SuspendLayout();
            ((ISupportInitialize)splitContainerControlColor.Panel2).BeginInit();
            splitContainerControlColor.Panel2.SuspendLayout();
            splitContainerControlColor.SuspendLayout();
            ((ISupportInitialize)groupControlColor).BeginInit();
            groupControlColor.SuspendLayout();
            ((ISupportInitialize)groupControlShadePreview).BeginInit();
            groupControlShadePreview.SuspendLayout();
            ((ISupportInitialize)groupControlSpectraAndDeviation).BeginInit();
            groupControlSpectraAndDeviation.SuspendLayout();
            ((ISupportInitialize)groupControlDeviation).BeginInit();
            groupControlDeviation.SuspendLayout();
            ((ISupportInitialize)plotSurfaceDeviation).BeginInit();
            ((ISupportInitialize)groupControlSpectrum).BeginInit();
            groupControlSpectrum.SuspendLayout();
            ((ISupportInitialize)plotSurfaceSpectrum).BeginInit();
            ((ISupportInitialize)groupControlAverage).BeginInit();
            groupControlAverage.SuspendLayout();
            ((ISupportInitialize)groupControlOutlier).BeginInit();
            groupControlOutlier.SuspendLayout();
            ((ISupportInitialize)groupControlColorCoordinates).BeginInit();
            groupControlColorCoordinates.SuspendLayout();
            ((ISupportInitialize)gridControlColorCoordinates).BeginInit();
            ((ISupportInitialize)gridViewColorCoordinates).BeginInit();
            ((ISupportInitialize)repositoryItemColorEdit2).BeginInit();
            ((ISupportInitialize)repositoryItemCheckEdit2).BeginInit();
            ((ISupportInitialize)repositoryItemCheckEdit1).BeginInit();
            ((ISupportInitialize)repositoryItemRemoveButton).BeginInit();
            ((ISupportInitialize)repositoryItemColorEdit1).BeginInit();
            ((ISupportInitialize)gridControlMeasurements).BeginInit();
            ((ISupportInitialize)gridViewMeasurements).BeginInit();
            ((ISupportInitialize)groupControlReadings).BeginInit();
            groupControlReadings.SuspendLayout();
            ((ISupportInitialize)panelControlCopyButtons).BeginInit();
            panelControlCopyButtons.SuspendLayout();
            ((ISupportInitialize)groupControlAssignment).BeginInit();
            groupControlAssignment.SuspendLayout();
            ((ISupportInitialize)groupControlStatus).BeginInit();
            groupControlStatus.SuspendLayout();
            ((ISupportInitialize)groupControlBackingPreview).BeginInit();
            groupControlBackingPreview.SuspendLayout();
            ((ISupportInitialize)panelControlBackingPreview).BeginInit();
            ((ISupportInitialize)panelControlReadingCounter).BeginInit();
            panelControlReadingCounter.SuspendLayout();
            ((ISupportInitialize)panelControlButtons).BeginInit();
            panelControlButtons.SuspendLayout();
            ((ISupportInitialize)panelControlOKCancel).BeginInit();
            panelControlOKCancel.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainerControl
            // 
            resources.ApplyResources(splitContainerControl, "splitContainerControl");
            splitContainerControl.FixedPanel = SplitFixedPanel.None;
            splitContainerControl.Horizontal = false;
            splitContainerControl.Name = "splitContainerControl";
            // 
            // splitContainerControl.Panel1
            // 
            splitContainerControl.Panel1.Controls.Add(splitContainerControlColor);
            splitContainerControl.Panel1.MinSize = 50;
            resources.ApplyResources(splitContainerControl.Panel1, "splitContainerControl.Panel1");
            // 
            // splitContainerControl.Panel2
            // 
            splitContainerControl.Panel2.Controls.Add(groupControlReadings);
            splitContainerControl.Panel2.Controls.Add(groupControlAssignment);
            splitContainerControl.Panel2.MinSize = 100;
            resources.ApplyResources(splitContainerControl.Panel2, "splitContainerControl.Panel2");
            splitContainerControl.SplitterPosition = 280;
            // 
            // splitContainerControlColor
            // 
            resources.ApplyResources(splitContainerControlColor, "splitContainerControlColor");
            splitContainerControlColor.Horizontal = false;
            splitContainerControlColor.Name = "splitContainerControlColor";
            // 
            // splitContainerControlColor.Panel1
            // 
            splitContainerControlColor.Panel1.Controls.Add(groupControlColor);
            resources.ApplyResources(splitContainerControlColor.Panel1, "splitContainerControlColor.Panel1");
            // 
            // splitContainerControlColor.Panel2
            // 
            splitContainerControlColor.Panel2.Controls.Add(groupControlAverage);
            resources.ApplyResources(splitContainerControlColor.Panel2, "splitContainerControlColor.Panel2");
            splitContainerControlColor.SplitterPosition = 140;
            // 
            // groupControlColor
            // 
            groupControlColor.Controls.Add(groupControlShadePreview);
            groupControlColor.Controls.Add(sampleButton2);
            groupControlColor.Controls.Add(measureButton2);
            groupControlColor.Controls.Add(groupControlSpectraAndDeviation);
            resources.ApplyResources(groupControlColor, "groupControlColor");
            groupControlColor.Name = "groupControlColor";
            // 
            // groupControlShadePreview
            // 
            resources.ApplyResources(groupControlShadePreview, "groupControlShadePreview");
            groupControlShadePreview.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            groupControlShadePreview.Controls.Add(shadePreviewControl);
            groupControlShadePreview.Name = "groupControlShadePreview";
            // 
            // shadePreviewControl
            // 
            shadePreviewControl.Appearance.ForeColor = Color.Red;
            shadePreviewControl.Appearance.Options.UseForeColor = true;
            shadePreviewControl.BlackBackground = Color.Black;
            resources.ApplyResources(shadePreviewControl, "shadePreviewControl");
            shadePreviewControl.LeftMargin = 8;
            shadePreviewControl.MeasureType = MEASURE_TYPE.WHITE;
            shadePreviewControl.Name = "shadePreviewControl";
            shadePreviewControl.ShowCross = false;
            shadePreviewControl.TopMargin = 8;
            shadePreviewControl.WhiteBackground = Color.White;
            // 
            // sampleButton2
            // 
            resources.ApplyResources(sampleButton2, "sampleButton2");
            sampleButton2.Name = "sampleButton2";
            sampleButton2.Click += sampleButton_Click;
            // 
            // measureButton2
            // 
            resources.ApplyResources(measureButton2, "measureButton2");
            measureButton2.Name = "measureButton2";
            measureButton2.Click += measureButton_Click;
            // 
            // groupControlSpectraAndDeviation
            // 
            resources.ApplyResources(groupControlSpectraAndDeviation, "groupControlSpectraAndDeviation");
            groupControlSpectraAndDeviation.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            groupControlSpectraAndDeviation.Controls.Add(groupControlDeviation);
            groupControlSpectraAndDeviation.Controls.Add(groupControlSpectrum);
            groupControlSpectraAndDeviation.Name = "groupControlSpectraAndDeviation";
            groupControlSpectraAndDeviation.SizeChanged += groupControlSpectraAndDeviation_SizeChanged;
            // 
            // groupControlDeviation
            // 
            resources.ApplyResources(groupControlDeviation, "groupControlDeviation");
            groupControlDeviation.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            groupControlDeviation.Controls.Add(plotSurfaceDeviation);
            groupControlDeviation.Name = "groupControlDeviation";
            // 
            // plotSurfaceDeviation
            // 
            plotSurfaceDeviation.AutoScaleAutoGeneratedAxes = false;
            plotSurfaceDeviation.AutoScaleTitle = false;
            plotSurfaceDeviation.BackColor = Color.Transparent;
            plotSurfaceDeviation.DateTimeToolTip = false;
            resources.ApplyResources(plotSurfaceDeviation, "plotSurfaceDeviation");
            plotSurfaceDeviation.LargeTickStep = 100;
            plotSurfaceDeviation.Legend = null;
            plotSurfaceDeviation.LegendZOrder = -1;
            plotSurfaceDeviation.Name = "plotSurfaceDeviation";
            plotSurfaceDeviation.PaddingBottom = -1;
            plotSurfaceDeviation.PaddingLeft = 2;
            plotSurfaceDeviation.PaddingRight = 20;
            plotSurfaceDeviation.PaddingTop = 2;
            plotSurfaceDeviation.RightMenu = null;
            plotSurfaceDeviation.ShowChartEvenWithoutSpectra = true;
            plotSurfaceDeviation.ShowCoordinates = false;
            plotSurfaceDeviation.ShowXAxisTitle = false;
            plotSurfaceDeviation.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            plotSurfaceDeviation.Title = "";
            plotSurfaceDeviation.TitleFont = new Font("Arial", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            plotSurfaceDeviation.XAxis1 = null;
            axis1.AutoScaleText = false;
            axis1.AutoScaleTicks = false;
            axis1.AxisColor = Color.Black;
            axis1.FlipTicksLabel = false;
            axis1.Height = 4;
            axis1.Hidden = false;
            axis1.HideTickText = true;
            axis1.Label = "";
            axis1.LabelFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            axis1.LabelOffset = 0F;
            axis1.LabelOffsetAbsolute = false;
            axis1.LabelOffsetScaled = true;
            axis1.LargeTickSize = 6;
            axis1.MinPhysicalLargeTickStep = 30;
            axis1.NumberFormat = null;
            axis1.Reversed = false;
            axis1.SmallTickSize = 2;
            axis1.TicksAngle = 1.570796F;
            axis1.TicksCrossAxis = false;
            axis1.TicksIndependentOfPhysicalExtent = false;
            axis1.TicksLabelAngle = 0F;
            axis1.TickTextFont = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            axis1.TickTextNextToAxis = true;
            axis1.WorldMax = 400D;
            axis1.WorldMin = 700D;
            plotSurfaceDeviation.XAxis2 = axis1;
            plotSurfaceDeviation.YAxis1 = null;
            plotSurfaceDeviation.YAxis2 = null;
            // 
            // groupControlSpectrum
            // 
            resources.ApplyResources(groupControlSpectrum, "groupControlSpectrum");
            groupControlSpectrum.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            groupControlSpectrum.Controls.Add(plotSurfaceSpectrum);
            groupControlSpectrum.Name = "groupControlSpectrum";
            // 
            // plotSurfaceSpectrum
            // 
            plotSurfaceSpectrum.AutoScaleAutoGeneratedAxes = false;
            plotSurfaceSpectrum.AutoScaleTitle = false;
            plotSurfaceSpectrum.BackColor = Color.Transparent;
            plotSurfaceSpectrum.DateTimeToolTip = false;
            resources.ApplyResources(plotSurfaceSpectrum, "plotSurfaceSpectrum");
            plotSurfaceSpectrum.LargeTickStep = 100;
            plotSurfaceSpectrum.Legend = null;
            plotSurfaceSpectrum.LegendZOrder = -1;
            plotSurfaceSpectrum.Name = "plotSurfaceSpectrum";
            plotSurfaceSpectrum.PaddingBottom = -1;
            plotSurfaceSpectrum.PaddingLeft = 2;
            plotSurfaceSpectrum.PaddingRight = 10;
            plotSurfaceSpectrum.PaddingTop = 2;
            plotSurfaceSpectrum.RightMenu = null;
            plotSurfaceSpectrum.ShowChartEvenWithoutSpectra = true;
            plotSurfaceSpectrum.ShowCoordinates = true;
            plotSurfaceSpectrum.ShowLegend = false;
            plotSurfaceSpectrum.ShowXAxisTitle = false;
            plotSurfaceSpectrum.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            plotSurfaceSpectrum.Title = "";
            plotSurfaceSpectrum.TitleFont = new Font("Arial", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            plotSurfaceSpectrum.XAxis1 = null;
            axis2.AutoScaleText = false;
            axis2.AutoScaleTicks = false;
            axis2.AxisColor = Color.Black;
            axis2.FlipTicksLabel = false;
            axis2.Height = 4;
            axis2.Hidden = false;
            axis2.HideTickText = true;
            axis2.Label = "";
            axis2.LabelFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            axis2.LabelOffset = 0F;
            axis2.LabelOffsetAbsolute = false;
            axis2.LabelOffsetScaled = true;
            axis2.LargeTickSize = 6;
            axis2.MinPhysicalLargeTickStep = 30;
            axis2.NumberFormat = null;
            axis2.Reversed = false;
            axis2.SmallTickSize = 2;
            axis2.TicksAngle = 1.570796F;
            axis2.TicksCrossAxis = false;
            axis2.TicksIndependentOfPhysicalExtent = false;
            axis2.TicksLabelAngle = 0F;
            axis2.TickTextFont = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            axis2.TickTextNextToAxis = true;
            axis2.WorldMax = 400D;
            axis2.WorldMin = 700D;
            plotSurfaceSpectrum.XAxis2 = axis2;
            plotSurfaceSpectrum.XData = null;
            plotSurfaceSpectrum.XMax = 730D;
            plotSurfaceSpectrum.XMin = 380D;
            plotSurfaceSpectrum.YAxis1 = null;
            plotSurfaceSpectrum.YAxis2 = null;
            plotSurfaceSpectrum.YMaxLeft = 0D;
            plotSurfaceSpectrum.YMaxRight = 0D;
            plotSurfaceSpectrum.YMinLeft = 0D;
            plotSurfaceSpectrum.YMinRight = 0D;
            // 
            // groupControlAverage
            // 
            groupControlAverage.Controls.Add(groupControlOutlier);
            resources.ApplyResources(groupControlAverage, "groupControlAverage");
            groupControlAverage.Name = "groupControlAverage";
            // 
            // groupControlOutlier
            // 
            groupControlOutlier.Appearance.Options.UseBackColor = true;
            groupControlOutlier.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            groupControlOutlier.Controls.Add(groupControlColorCoordinates);
            groupControlOutlier.Controls.Add(labelControlAveraged);
            groupControlOutlier.Controls.Add(labelNumberAveraged);
            groupControlOutlier.Controls.Add(buttonRemoveWorst);
            groupControlOutlier.Controls.Add(gridControlMeasurements);
            resources.ApplyResources(groupControlOutlier, "groupControlOutlier");
            groupControlOutlier.Name = "groupControlOutlier";
            resources.ApplyResources(groupControlColorCoordinates, "groupControlColorCoordinates");
            groupControlColorCoordinates.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            groupControlColorCoordinates.Controls.Add(gridControlColorCoordinates);
            groupControlColorCoordinates.Name = "groupControlColorCoordinates";
            // 
            // gridControlColorCoordinates
            // 
            resources.ApplyResources(gridControlColorCoordinates, "gridControlColorCoordinates");
            gridControlColorCoordinates.MainView = gridViewColorCoordinates;
            gridControlColorCoordinates.Name = "gridControlColorCoordinates";
            gridControlColorCoordinates.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemCheckEdit1, repositoryItemRemoveButton, repositoryItemColorEdit2, repositoryItemCheckEdit2, repositoryItemColorEdit1 });
            gridControlColorCoordinates.TabStop = false;
            gridControlColorCoordinates.ViewCollection.AddRange(new BaseView[] { gridViewColorCoordinates });
            // 
            // gridViewColorCoordinates
            // 
            gridViewColorCoordinates.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colGeometry, colL, cola, colb, colC, colh, colDisplayColor, colOutlier, coldE });
            gridViewColorCoordinates.DetailHeight = 400;
            gridViewColorCoordinates.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            gridViewColorCoordinates.GridControl = gridControlColorCoordinates;
            resources.ApplyResources(gridViewColorCoordinates, "gridViewColorCoordinates");
            gridViewColorCoordinates.GroupRowHeight = 0;
            gridViewColorCoordinates.Name = "gridViewColorCoordinates";
            gridViewColorCoordinates.OptionsCustomization.AllowFilter = false;
            gridViewColorCoordinates.OptionsCustomization.AllowGroup = false;
            gridViewColorCoordinates.OptionsCustomization.AllowRowSizing = true;
            gridViewColorCoordinates.OptionsCustomization.AllowSort = false;
            gridViewColorCoordinates.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            gridViewColorCoordinates.OptionsMenu.EnableColumnMenu = false;
            gridViewColorCoordinates.OptionsMenu.EnableFooterMenu = false;
            gridViewColorCoordinates.OptionsMenu.EnableGroupPanelMenu = false;
            gridViewColorCoordinates.OptionsView.ShowDetailButtons = false;
            gridViewColorCoordinates.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            gridViewColorCoordinates.OptionsView.ShowGroupPanel = false;
            gridViewColorCoordinates.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            gridViewColorCoordinates.OptionsView.ShowIndicator = false;
            gridViewColorCoordinates.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            // 
            // colGeometry
            // 
            resources.ApplyResources(colGeometry, "colGeometry");
            colGeometry.Name = "colGeometry";
            colGeometry.OptionsColumn.AllowEdit = false;
            colGeometry.OptionsColumn.AllowFocus = false;
            colGeometry.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colGeometry.OptionsColumn.AllowMove = false;
            colGeometry.OptionsColumn.AllowSize = false;
            colGeometry.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colGeometry.OptionsColumn.FixedWidth = true;
            colGeometry.OptionsColumn.ReadOnly = true;
            colGeometry.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colL
            // 
            resources.ApplyResources(colL, "colL");
            colL.DisplayFormat.FormatString = "N2";
            colL.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            colL.FieldName = "L";
            colL.Name = "colL";
            colL.OptionsColumn.AllowEdit = false;
            colL.OptionsColumn.AllowFocus = false;
            colL.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colL.OptionsColumn.AllowMove = false;
            colL.OptionsColumn.AllowSize = false;
            colL.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colL.OptionsColumn.FixedWidth = true;
            colL.OptionsColumn.ReadOnly = true;
            colL.OptionsColumn.ShowInCustomizationForm = false;
            colL.OptionsFilter.AllowFilter = false;
            // 
            // cola
            // 
            resources.ApplyResources(cola, "cola");
            cola.DisplayFormat.FormatString = "N2";
            cola.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            cola.FieldName = "a";
            cola.Name = "cola";
            cola.OptionsColumn.AllowEdit = false;
            cola.OptionsColumn.AllowFocus = false;
            cola.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            cola.OptionsColumn.AllowMove = false;
            cola.OptionsColumn.AllowSize = false;
            cola.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            cola.OptionsColumn.FixedWidth = true;
            cola.OptionsColumn.ReadOnly = true;
            cola.OptionsColumn.ShowInCustomizationForm = false;
            cola.OptionsFilter.AllowFilter = false;
            // 
            // colb
            // 
            resources.ApplyResources(colb, "colb");
            colb.DisplayFormat.FormatString = "N2";
            colb.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            colb.FieldName = "b";
            colb.Name = "colb";
            colb.OptionsColumn.AllowEdit = false;
            colb.OptionsColumn.AllowFocus = false;
            colb.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colb.OptionsColumn.AllowMove = false;
            colb.OptionsColumn.AllowSize = false;
            colb.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colb.OptionsColumn.FixedWidth = true;
            colb.OptionsColumn.ReadOnly = true;
            colb.OptionsColumn.ShowInCustomizationForm = false;
            colb.OptionsFilter.AllowFilter = false;
            // 
            // colC
            // 
            resources.ApplyResources(colC, "colC");
            colC.DisplayFormat.FormatString = "N2";
            colC.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            colC.FieldName = "C";
            colC.Name = "colC";
            colC.OptionsColumn.AllowEdit = false;
            colC.OptionsColumn.AllowFocus = false;
            colC.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colC.OptionsColumn.AllowMove = false;
            colC.OptionsColumn.AllowSize = false;
            colC.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colC.OptionsColumn.FixedWidth = true;
            colC.OptionsColumn.ReadOnly = true;
            colC.OptionsColumn.ShowInCustomizationForm = false;
            colC.OptionsFilter.AllowFilter = false;
            // 
            // colh
            // 
            resources.ApplyResources(colh, "colh");
            colh.DisplayFormat.FormatString = "N2";
            colh.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            colh.FieldName = "h";
            colh.Name = "colh";
            colh.OptionsColumn.AllowEdit = false;
            colh.OptionsColumn.AllowFocus = false;
            colh.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colh.OptionsColumn.AllowMove = false;
            colh.OptionsColumn.AllowSize = false;
            colh.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colh.OptionsColumn.FixedWidth = true;
            colh.OptionsColumn.ReadOnly = true;
            colh.OptionsColumn.ShowInCustomizationForm = false;
            colh.OptionsFilter.AllowFilter = false;
            // 
            // colDisplayColor
            // 
            colDisplayColor.ColumnEdit = repositoryItemColorEdit2;
            colDisplayColor.FieldName = "DisplayColor";
            colDisplayColor.Name = "colDisplayColor";
            colDisplayColor.OptionsColumn.AllowEdit = false;
            colDisplayColor.OptionsColumn.AllowFocus = false;
            colDisplayColor.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colDisplayColor.OptionsColumn.AllowMove = false;
            colDisplayColor.OptionsColumn.AllowSize = false;
            colDisplayColor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colDisplayColor.OptionsColumn.FixedWidth = true;
            colDisplayColor.OptionsColumn.ReadOnly = true;
            colDisplayColor.OptionsColumn.ShowInCustomizationForm = false;
            colDisplayColor.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(colDisplayColor, "colDisplayColor");
            // 
            // repositoryItemColorEdit2
            // 
            repositoryItemColorEdit2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            editorButtonImageOptions1.EnableTransparency = false;
            repositoryItemColorEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemColorEdit2.Buttons")!, resources.GetString("repositoryItemColorEdit2.Buttons1"), (int)resources.GetObject("repositoryItemColorEdit2.Buttons2")!, (bool)resources.GetObject("repositoryItemColorEdit2.Buttons3")!, (bool)resources.GetObject("repositoryItemColorEdit2.Buttons4")!, (bool)resources.GetObject("repositoryItemColorEdit2.Buttons5")!, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, resources.GetString("repositoryItemColorEdit2.Buttons6"), resources.GetObject("repositoryItemColorEdit2.Buttons7"), (DevExpress.Utils.SuperToolTip)resources.GetObject("repositoryItemColorEdit2.Buttons8")!, (DevExpress.Utils.ToolTipAnchor)resources.GetObject("repositoryItemColorEdit2.Buttons9")!) });
            repositoryItemColorEdit2.ColorAlignment = DevExpress.Utils.HorzAlignment.Center;
            repositoryItemColorEdit2.ColorText = DevExpress.XtraEditors.Controls.ColorText.Integer;
            repositoryItemColorEdit2.CustomColors = new Color[] { Color.FromArgb(224, 224, 224), Color.FromArgb(255, 128, 128), Color.FromArgb(255, 192, 128), Color.FromArgb(255, 255, 128), Color.FromArgb(128, 255, 128), Color.FromArgb(128, 255, 255), Color.FromArgb(128, 128, 255), Color.FromArgb(255, 128, 255), Color.Silver, Color.Red, Color.FromArgb(255, 128, 0), Color.Yellow, Color.Lime, Color.Aqua, Color.Blue, Color.Magenta };
            repositoryItemColorEdit2.DisplayFormat.FormatString = "\"\"";
            repositoryItemColorEdit2.Mask.EditMask = resources.GetString("repositoryItemColorEdit2.Mask.EditMask");
            repositoryItemColorEdit2.Mask.IgnoreMaskBlank = (bool)resources.GetObject("repositoryItemColorEdit2.Mask.IgnoreMaskBlank")!;
            repositoryItemColorEdit2.Mask.SaveLiteral = (bool)resources.GetObject("repositoryItemColorEdit2.Mask.SaveLiteral")!;
            repositoryItemColorEdit2.Mask.ShowPlaceHolders = (bool)resources.GetObject("repositoryItemColorEdit2.Mask.ShowPlaceHolders")!;
            repositoryItemColorEdit2.Name = "repositoryItemColorEdit2";
            repositoryItemColorEdit2.ShowColorDialog = false;
            repositoryItemColorEdit2.StoreColorAsInteger = true;
            // 
            // colOutlier
            // 
            resources.ApplyResources(colOutlier, "colOutlier");
            colOutlier.ColumnEdit = repositoryItemCheckEdit2;
            colOutlier.Name = "colOutlier";
            colOutlier.OptionsColumn.AllowEdit = false;
            colOutlier.OptionsColumn.AllowFocus = false;
            colOutlier.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colOutlier.OptionsColumn.AllowMove = false;
            colOutlier.OptionsColumn.AllowSize = false;
            colOutlier.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colOutlier.OptionsColumn.FixedWidth = true;
            colOutlier.OptionsColumn.ReadOnly = true;
            colOutlier.OptionsColumn.ShowInCustomizationForm = false;
            colOutlier.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemCheckEdit2
            // 
            resources.ApplyResources(repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
            repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            // 
            // coldE
            // 
            resources.ApplyResources(coldE, "coldE");
            coldE.DisplayFormat.FormatString = "N2";
            coldE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            coldE.FieldName = "DeltaE";
            coldE.Name = "coldE";
            coldE.OptionsColumn.AllowEdit = false;
            coldE.OptionsColumn.AllowFocus = false;
            coldE.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            coldE.OptionsColumn.AllowMove = false;
            coldE.OptionsColumn.AllowSize = false;
            coldE.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            coldE.OptionsColumn.FixedWidth = true;
            coldE.OptionsColumn.ReadOnly = true;
            coldE.OptionsColumn.ShowInCustomizationForm = false;
            coldE.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemCheckEdit1
            // 
            repositoryItemCheckEdit1.AllowFocused = false;
            resources.ApplyResources(repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // repositoryItemRemoveButton
            // 
            repositoryItemRemoveButton.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            editorButtonImageOptions2.EnableTransparency = false;
            repositoryItemRemoveButton.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemRemoveButton.Buttons")!, resources.GetString("repositoryItemRemoveButton.Buttons1"), (int)resources.GetObject("repositoryItemRemoveButton.Buttons2")!, (bool)resources.GetObject("repositoryItemRemoveButton.Buttons3")!, (bool)resources.GetObject("repositoryItemRemoveButton.Buttons4")!, (bool)resources.GetObject("repositoryItemRemoveButton.Buttons5")!, editorButtonImageOptions2, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, resources.GetString("repositoryItemRemoveButton.Buttons6"), resources.GetObject("repositoryItemRemoveButton.Buttons7"), (DevExpress.Utils.SuperToolTip)resources.GetObject("repositoryItemRemoveButton.Buttons8")!, (DevExpress.Utils.ToolTipAnchor)resources.GetObject("repositoryItemRemoveButton.Buttons9")!) });
            repositoryItemRemoveButton.Name = "repositoryItemRemoveButton";
            // 
            // repositoryItemColorEdit1
            // 
            resources.ApplyResources(repositoryItemColorEdit1, "repositoryItemColorEdit1");
            repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemColorEdit1.Buttons")!) });
            repositoryItemColorEdit1.Mask.EditMask = resources.GetString("repositoryItemColorEdit1.Mask.EditMask");
            repositoryItemColorEdit1.Mask.IgnoreMaskBlank = (bool)resources.GetObject("repositoryItemColorEdit1.Mask.IgnoreMaskBlank")!;
            repositoryItemColorEdit1.Mask.SaveLiteral = (bool)resources.GetObject("repositoryItemColorEdit1.Mask.SaveLiteral")!;
            repositoryItemColorEdit1.Mask.ShowPlaceHolders = (bool)resources.GetObject("repositoryItemColorEdit1.Mask.ShowPlaceHolders")!;
            repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            // 
            // labelControlAveraged
            // 
            resources.ApplyResources(labelControlAveraged, "labelControlAveraged");
            labelControlAveraged.Name = "labelControlAveraged";
            // 
            // labelNumberAveraged
            // 
            resources.ApplyResources(labelNumberAveraged, "labelNumberAveraged");
            labelNumberAveraged.Name = "labelNumberAveraged";
            // 
            // buttonRemoveWorst
            // 
            resources.ApplyResources(buttonRemoveWorst, "buttonRemoveWorst");
            buttonRemoveWorst.Name = "buttonRemoveWorst";
            buttonRemoveWorst.Click += buttonRemoveWorst_Click;
            // 
            // gridControlMeasurements
            // 
            resources.ApplyResources(gridControlMeasurements, "gridControlMeasurements");
            gridControlMeasurements.MainView = gridViewMeasurements;
            gridControlMeasurements.Name = "gridControlMeasurements";
            gridControlMeasurements.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemCheckEdit1, repositoryItemRemoveButton, repositoryItemColorEdit2, repositoryItemCheckEdit2 });
            gridControlMeasurements.TabStop = false;
            gridControlMeasurements.ViewCollection.AddRange(new BaseView[] { gridViewMeasurements });
            // 
            // gridViewMeasurements
            // 
            gridViewMeasurements.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gridColumnNumber, gridColumnDisplayColor, gridColumn_dE, gridColumnDelete, gridColumnSpectrum_Id, gridColumn_L, gridColumn_a, gridColumn_b, gridColumnDateTime, gridColumnVisible, gridColumnIsOutlier, colibriGridColumnDeltaL, colibriGridColumnDeltaa, colibriGridColumnDeltab, gridColumn_gloss });
            gridViewMeasurements.DetailHeight = 400;
            gridViewMeasurements.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            gridViewMeasurements.GridControl = gridControlMeasurements;
            gridViewMeasurements.GroupRowHeight = 0;
            gridViewMeasurements.Name = "gridViewMeasurements";
            gridViewMeasurements.OptionsCustomization.AllowFilter = false;
            gridViewMeasurements.OptionsCustomization.AllowGroup = false;
            gridViewMeasurements.OptionsCustomization.AllowSort = false;
            gridViewMeasurements.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            gridViewMeasurements.OptionsMenu.EnableColumnMenu = false;
            gridViewMeasurements.OptionsMenu.EnableFooterMenu = false;
            gridViewMeasurements.OptionsMenu.EnableGroupPanelMenu = false;
            gridViewMeasurements.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridViewMeasurements.OptionsSelection.EnableAppearanceFocusedRow = false;
            gridViewMeasurements.OptionsView.ShowDetailButtons = false;
            gridViewMeasurements.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            gridViewMeasurements.OptionsView.ShowGroupPanel = false;
            gridViewMeasurements.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            gridViewMeasurements.OptionsView.ShowIndicator = false;
            gridViewMeasurements.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            gridViewMeasurements.CalcRowHeight += gridViewMeasurements_CalcRowHeight;
            gridViewMeasurements.CustomUnboundColumnData += gridViewMeasurements_CustomUnboundColumnData;
            // 
            // gridColumnNumber
            // 
            resources.ApplyResources(gridColumnNumber, "gridColumnNumber");
            gridColumnNumber.FieldName = "Number";
            gridColumnNumber.MinWidth = 25;
            gridColumnNumber.Name = "gridColumnNumber";
            gridColumnNumber.OptionsColumn.AllowEdit = false;
            gridColumnNumber.OptionsColumn.AllowFocus = false;
            gridColumnNumber.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumnNumber.OptionsColumn.AllowMove = false;
            gridColumnNumber.OptionsColumn.AllowSize = false;
            gridColumnNumber.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumnNumber.OptionsColumn.FixedWidth = true;
            gridColumnNumber.OptionsColumn.ReadOnly = true;
            gridColumnNumber.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gridColumnDisplayColor
            // 
            gridColumnDisplayColor.ColumnEdit = repositoryItemColorEdit2;
            resources.ApplyResources(gridColumnDisplayColor, "gridColumnDisplayColor");
            gridColumnDisplayColor.FieldName = "DisplayColor";
            gridColumnDisplayColor.MinWidth = 40;
            gridColumnDisplayColor.Name = "gridColumnDisplayColor";
            gridColumnDisplayColor.OptionsColumn.AllowEdit = false;
            gridColumnDisplayColor.OptionsColumn.AllowFocus = false;
            gridColumnDisplayColor.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumnDisplayColor.OptionsColumn.AllowMove = false;
            gridColumnDisplayColor.OptionsColumn.AllowSize = false;
            gridColumnDisplayColor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumnDisplayColor.OptionsColumn.FixedWidth = true;
            gridColumnDisplayColor.OptionsColumn.ReadOnly = true;
            gridColumnDisplayColor.OptionsColumn.ShowInCustomizationForm = false;
            gridColumnDisplayColor.OptionsFilter.AllowFilter = false;
            // 
            // gridColumn_dE
            // 
            resources.ApplyResources(gridColumn_dE, "gridColumn_dE");
            gridColumn_dE.DisplayFormat.FormatString = "N2";
            gridColumn_dE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn_dE.FieldName = "DeltaE";
            gridColumn_dE.MinWidth = 35;
            gridColumn_dE.Name = "gridColumn_dE";
            gridColumn_dE.OptionsColumn.AllowEdit = false;
            gridColumn_dE.OptionsColumn.AllowFocus = false;
            gridColumn_dE.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumn_dE.OptionsColumn.AllowMove = false;
            gridColumn_dE.OptionsColumn.AllowSize = false;
            gridColumn_dE.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumn_dE.OptionsColumn.FixedWidth = true;
            gridColumn_dE.OptionsColumn.ReadOnly = true;
            gridColumn_dE.OptionsColumn.ShowInCustomizationForm = false;
            gridColumn_dE.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnDelete
            // 
            resources.ApplyResources(gridColumnDelete, "gridColumnDelete");
            gridColumnDelete.ColumnEdit = repositoryItemRemoveButton;
            gridColumnDelete.MinWidth = 50;
            gridColumnDelete.Name = "gridColumnDelete";
            gridColumnDelete.OptionsColumn.AllowEdit = false;
            gridColumnDelete.OptionsColumn.AllowFocus = false;
            gridColumnDelete.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumnDelete.OptionsColumn.AllowMove = false;
            gridColumnDelete.OptionsColumn.AllowSize = false;
            gridColumnDelete.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumnDelete.OptionsColumn.FixedWidth = true;
            gridColumnDelete.OptionsColumn.ReadOnly = true;
            gridColumnDelete.OptionsColumn.ShowInCustomizationForm = false;
            gridColumnDelete.OptionsFilter.AllowFilter = false;
            gridColumnDelete.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // gridColumnSpectrum_Id
            // 
            gridColumnSpectrum_Id.FieldName = "Spectrum_OID";
            gridColumnSpectrum_Id.Name = "gridColumnSpectrum_Id";
            gridColumnSpectrum_Id.OptionsColumn.AllowEdit = false;
            gridColumnSpectrum_Id.OptionsColumn.AllowFocus = false;
            gridColumnSpectrum_Id.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumnSpectrum_Id.OptionsColumn.AllowMove = false;
            gridColumnSpectrum_Id.OptionsColumn.AllowSize = false;
            gridColumnSpectrum_Id.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumnSpectrum_Id.OptionsColumn.FixedWidth = true;
            gridColumnSpectrum_Id.OptionsColumn.ReadOnly = true;
            gridColumnSpectrum_Id.OptionsColumn.ShowInCustomizationForm = false;
            gridColumnSpectrum_Id.OptionsFilter.AllowFilter = false;
            // 
            // gridColumn_L
            // 
            resources.ApplyResources(gridColumn_L, "gridColumn_L");
            gridColumn_L.DisplayFormat.FormatString = "N2";
            gridColumn_L.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn_L.FieldName = "L";
            gridColumn_L.Name = "gridColumn_L";
            gridColumn_L.OptionsColumn.AllowEdit = false;
            gridColumn_L.OptionsColumn.AllowFocus = false;
            gridColumn_L.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumn_L.OptionsColumn.AllowMove = false;
            gridColumn_L.OptionsColumn.AllowSize = false;
            gridColumn_L.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumn_L.OptionsColumn.ReadOnly = true;
            gridColumn_L.OptionsColumn.ShowInCustomizationForm = false;
            gridColumn_L.OptionsFilter.AllowFilter = false;
            // 
            // gridColumn_a
            // 
            resources.ApplyResources(gridColumn_a, "gridColumn_a");
            gridColumn_a.DisplayFormat.FormatString = "N2";
            gridColumn_a.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn_a.FieldName = "a";
            gridColumn_a.Name = "gridColumn_a";
            gridColumn_a.OptionsColumn.AllowEdit = false;
            gridColumn_a.OptionsColumn.AllowFocus = false;
            gridColumn_a.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumn_a.OptionsColumn.AllowMove = false;
            gridColumn_a.OptionsColumn.AllowSize = false;
            gridColumn_a.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumn_a.OptionsColumn.ReadOnly = true;
            gridColumn_a.OptionsColumn.ShowInCustomizationForm = false;
            gridColumn_a.OptionsFilter.AllowFilter = false;
            // 
            // gridColumn_b
            // 
            resources.ApplyResources(gridColumn_b, "gridColumn_b");
            gridColumn_b.DisplayFormat.FormatString = "N2";
            gridColumn_b.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn_b.FieldName = "b";
            gridColumn_b.Name = "gridColumn_b";
            gridColumn_b.OptionsColumn.AllowEdit = false;
            gridColumn_b.OptionsColumn.AllowFocus = false;
            gridColumn_b.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumn_b.OptionsColumn.AllowMove = false;
            gridColumn_b.OptionsColumn.AllowSize = false;
            gridColumn_b.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumn_b.OptionsColumn.ReadOnly = true;
            gridColumn_b.OptionsColumn.ShowInCustomizationForm = false;
            gridColumn_b.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnDateTime
            // 
            gridColumnDateTime.DisplayFormat.FormatString = "hh:mm:ss";
            gridColumnDateTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            gridColumnDateTime.FieldName = "DateTime";
            gridColumnDateTime.Name = "gridColumnDateTime";
            gridColumnDateTime.OptionsColumn.AllowEdit = false;
            gridColumnDateTime.OptionsColumn.AllowFocus = false;
            gridColumnDateTime.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumnDateTime.OptionsColumn.AllowMove = false;
            gridColumnDateTime.OptionsColumn.AllowSize = false;
            gridColumnDateTime.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumnDateTime.OptionsColumn.FixedWidth = true;
            gridColumnDateTime.OptionsColumn.ReadOnly = true;
            gridColumnDateTime.OptionsColumn.ShowInCustomizationForm = false;
            gridColumnDateTime.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnVisible
            // 
            gridColumnVisible.ColumnEdit = repositoryItemCheckEdit1;
            gridColumnVisible.FieldName = "IsVisible";
            gridColumnVisible.Name = "gridColumnVisible";
            gridColumnVisible.OptionsColumn.AllowEdit = false;
            gridColumnVisible.OptionsColumn.AllowFocus = false;
            gridColumnVisible.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumnVisible.OptionsColumn.AllowMove = false;
            gridColumnVisible.OptionsColumn.AllowSize = false;
            gridColumnVisible.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumnVisible.OptionsColumn.FixedWidth = true;
            gridColumnVisible.OptionsColumn.ReadOnly = true;
            gridColumnVisible.OptionsColumn.ShowInCustomizationForm = false;
            gridColumnVisible.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnIsOutlier
            // 
            gridColumnIsOutlier.ColumnEdit = repositoryItemCheckEdit2;
            gridColumnIsOutlier.FieldName = "IsOutlier";
            gridColumnIsOutlier.Name = "gridColumnIsOutlier";
            gridColumnIsOutlier.OptionsColumn.AllowEdit = false;
            gridColumnIsOutlier.OptionsColumn.AllowFocus = false;
            gridColumnIsOutlier.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumnIsOutlier.OptionsColumn.AllowMove = false;
            gridColumnIsOutlier.OptionsColumn.AllowSize = false;
            gridColumnIsOutlier.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumnIsOutlier.OptionsColumn.FixedWidth = true;
            gridColumnIsOutlier.OptionsColumn.ReadOnly = true;
            gridColumnIsOutlier.OptionsColumn.ShowInCustomizationForm = false;
            gridColumnIsOutlier.OptionsFilter.AllowFilter = false;
            // 
            // colibriGridColumnDeltaL
            // 
            resources.ApplyResources(colibriGridColumnDeltaL, "colibriGridColumnDeltaL");
            colibriGridColumnDeltaL.DisplayFormat.FormatString = "N2";
            colibriGridColumnDeltaL.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            colibriGridColumnDeltaL.FieldName = "colibriGridColumnDeltaL";
            colibriGridColumnDeltaL.Name = "colibriGridColumnDeltaL";
            colibriGridColumnDeltaL.OptionsColumn.AllowEdit = false;
            colibriGridColumnDeltaL.OptionsColumn.AllowFocus = false;
            colibriGridColumnDeltaL.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colibriGridColumnDeltaL.OptionsColumn.AllowMove = false;
            colibriGridColumnDeltaL.OptionsColumn.AllowSize = false;
            colibriGridColumnDeltaL.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colibriGridColumnDeltaL.OptionsColumn.FixedWidth = true;
            colibriGridColumnDeltaL.OptionsColumn.ReadOnly = true;
            colibriGridColumnDeltaL.OptionsColumn.ShowInCustomizationForm = false;
            colibriGridColumnDeltaL.OptionsFilter.AllowFilter = false;
            colibriGridColumnDeltaL.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // colibriGridColumnDeltaa
            // 
            resources.ApplyResources(colibriGridColumnDeltaa, "colibriGridColumnDeltaa");
            colibriGridColumnDeltaa.DisplayFormat.FormatString = "N2";
            colibriGridColumnDeltaa.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            colibriGridColumnDeltaa.FieldName = "colibriGridColumnDeltaa";
            colibriGridColumnDeltaa.Name = "colibriGridColumnDeltaa";
            colibriGridColumnDeltaa.OptionsColumn.AllowEdit = false;
            colibriGridColumnDeltaa.OptionsColumn.AllowFocus = false;
            colibriGridColumnDeltaa.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colibriGridColumnDeltaa.OptionsColumn.AllowMove = false;
            colibriGridColumnDeltaa.OptionsColumn.AllowSize = false;
            colibriGridColumnDeltaa.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colibriGridColumnDeltaa.OptionsColumn.FixedWidth = true;
            colibriGridColumnDeltaa.OptionsColumn.ReadOnly = true;
            colibriGridColumnDeltaa.OptionsColumn.ShowInCustomizationForm = false;
            colibriGridColumnDeltaa.OptionsFilter.AllowFilter = false;
            colibriGridColumnDeltaa.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // colibriGridColumnDeltab
            // 
            resources.ApplyResources(colibriGridColumnDeltab, "colibriGridColumnDeltab");
            colibriGridColumnDeltab.DisplayFormat.FormatString = "N2";
            colibriGridColumnDeltab.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            colibriGridColumnDeltab.FieldName = "colibriGridColumnDeltab";
            colibriGridColumnDeltab.Name = "colibriGridColumnDeltab";
            colibriGridColumnDeltab.OptionsColumn.AllowEdit = false;
            colibriGridColumnDeltab.OptionsColumn.AllowFocus = false;
            colibriGridColumnDeltab.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colibriGridColumnDeltab.OptionsColumn.AllowMove = false;
            colibriGridColumnDeltab.OptionsColumn.AllowSize = false;
            colibriGridColumnDeltab.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colibriGridColumnDeltab.OptionsColumn.FixedWidth = true;
            colibriGridColumnDeltab.OptionsColumn.ReadOnly = true;
            colibriGridColumnDeltab.OptionsColumn.ShowInCustomizationForm = false;
            colibriGridColumnDeltab.OptionsFilter.AllowFilter = false;
            colibriGridColumnDeltab.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // gridColumn_gloss
            // 
            resources.ApplyResources(gridColumn_gloss, "gridColumn_gloss");
            gridColumn_gloss.DisplayFormat.FormatString = "N2";
            gridColumn_gloss.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn_gloss.FieldName = "Gloss";
            gridColumn_gloss.Name = "gridColumn_gloss";
            gridColumn_gloss.OptionsColumn.AllowEdit = false;
            gridColumn_gloss.OptionsColumn.AllowFocus = false;
            gridColumn_gloss.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumn_gloss.OptionsColumn.AllowMove = false;
            gridColumn_gloss.OptionsColumn.AllowSize = false;
            gridColumn_gloss.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumn_gloss.OptionsColumn.ReadOnly = true;
            gridColumn_gloss.OptionsColumn.ShowInCustomizationForm = false;
            gridColumn_gloss.OptionsFilter.AllowFilter = false;
            gridColumn_gloss.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // groupControlReadings
            // 
            groupControlReadings.Controls.Add(spectrumGridControl);
            groupControlReadings.Controls.Add(panelControlCopyButtons);
            resources.ApplyResources(groupControlReadings, "groupControlReadings");
            groupControlReadings.Name = "groupControlReadings";
            // 
            // spectrumGridControl
            // 
            resources.ApplyResources(spectrumGridControl, "spectrumGridControl");
            spectrumGridControl.Name = "spectrumGridControl";
            // 
            // panelControlCopyButtons
            // 
            panelControlCopyButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlCopyButtons.Controls.Add(copyAllSample);
            panelControlCopyButtons.Controls.Add(buttonDeleteAll);
            panelControlCopyButtons.Controls.Add(btnCopyHighlighted);
            resources.ApplyResources(panelControlCopyButtons, "panelControlCopyButtons");
            panelControlCopyButtons.Name = "panelControlCopyButtons";
            // 
            // copyAllSample
            // 
            resources.ApplyResources(copyAllSample, "copyAllSample");
            copyAllSample.Name = "copyAllSample";
            copyAllSample.Click += copyAllSample_Click;
            // 
            // buttonDeleteAll
            // 
            resources.ApplyResources(buttonDeleteAll, "buttonDeleteAll");
            buttonDeleteAll.Name = "buttonDeleteAll";
            buttonDeleteAll.Click += buttonDeleteAll_Click;
            // 
            // btnCopyHighlighted
            // 
            resources.ApplyResources(btnCopyHighlighted, "btnCopyHighlighted");
            btnCopyHighlighted.Name = "btnCopyHighlighted";
            btnCopyHighlighted.Click += btnCopyHighlighted_Click;
            // 
            // groupControlAssignment
            // 
            groupControlAssignment.Controls.Add(sampleAssignmentControl);
            resources.ApplyResources(groupControlAssignment, "groupControlAssignment");
            groupControlAssignment.Name = "groupControlAssignment";
            // 
            // sampleAssignmentControl
            // 
            resources.ApplyResources(sampleAssignmentControl, "sampleAssignmentControl");
            sampleAssignmentControl.LookAndFeel.UseDefaultLookAndFeel = false;
            sampleAssignmentControl.MultiColorSampleIndex = -1;
            sampleAssignmentControl.Name = "sampleAssignmentControl";
            sampleAssignmentControl.Tag = "NoStateRestauration";
            // 
            // groupControlStatus
            // 
            groupControlStatus.Controls.Add(labelControl2);
            groupControlStatus.Controls.Add(labelOverBlack);
            groupControlStatus.Controls.Add(labelOverWhite);
            groupControlStatus.Controls.Add(groupControlBackingPreview);
            groupControlStatus.Controls.Add(panelControlReadingCounter);
            resources.ApplyResources(groupControlStatus, "groupControlStatus");
            groupControlStatus.Name = "groupControlStatus";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // labelOverBlack
            // 
            resources.ApplyResources(labelOverBlack, "labelOverBlack");
            labelOverBlack.Name = "labelOverBlack";
            // 
            // labelOverWhite
            // 
            resources.ApplyResources(labelOverWhite, "labelOverWhite");
            labelOverWhite.Name = "labelOverWhite";
            // 
            // groupControlBackingPreview
            // 
            groupControlBackingPreview.Appearance.BackColor = Color.Transparent;
            groupControlBackingPreview.Appearance.Options.UseBackColor = true;
            groupControlBackingPreview.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            groupControlBackingPreview.Controls.Add(panelControlBackingPreview);
            resources.ApplyResources(groupControlBackingPreview, "groupControlBackingPreview");
            groupControlBackingPreview.Name = "groupControlBackingPreview";
            resources.ApplyResources(panelControlBackingPreview, "panelControlBackingPreview");
            panelControlBackingPreview.Name = "panelControlBackingPreview";
            // 
            // panelControlReadingCounter
            // 
            panelControlReadingCounter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
            panelControlReadingCounter.Controls.Add(labelControlReadingCounter);
            resources.ApplyResources(panelControlReadingCounter, "panelControlReadingCounter");
            panelControlReadingCounter.Name = "panelControlReadingCounter";
            // 
            // labelControlReadingCounter
            // 
            labelControlReadingCounter.Appearance.Font = (Font)resources.GetObject("labelControlReadingCounter.Appearance.Font")!;
            labelControlReadingCounter.Appearance.Options.UseFont = true;
            labelControlReadingCounter.Appearance.Options.UseTextOptions = true;
            labelControlReadingCounter.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(labelControlReadingCounter, "labelControlReadingCounter");
            labelControlReadingCounter.Name = "labelControlReadingCounter";
            // 
            // osProgressLocalTrigger
            // 
            osProgressLocalTrigger.Appearance.ForeColor = SystemColors.ControlDark;
            osProgressLocalTrigger.Appearance.Options.UseForeColor = true;
            osProgressLocalTrigger.IndicatorColor = Color.FromArgb(0, 192, 0);
            resources.ApplyResources(osProgressLocalTrigger, "osProgressLocalTrigger");
            osProgressLocalTrigger.Name = "osProgressLocalTrigger";
            osProgressLocalTrigger.Position = 0;
            // 
            // sampleButton1
            // 
            resources.ApplyResources(sampleButton1, "sampleButton1");
            sampleButton1.Name = "sampleButton1";
            sampleButton1.Click += sampleButton_Click;
            // 
            // measureButton1
            // 
            resources.ApplyResources(measureButton1, "measureButton1");
            measureButton1.Name = "measureButton1";
            measureButton1.Click += measureButton_Click;
            // 
            // simpleButtonOK
            // 
            resources.ApplyResources(simpleButtonOK, "simpleButtonOK");
            simpleButtonOK.Name = "simpleButtonOK";
            simpleButtonOK.Click += simpleButtonOK_Click;
            // 
            // panelControlButtons
            // 
            panelControlButtons.Appearance.Options.UseBackColor = true;
            panelControlButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlButtons.Controls.Add(LiveViewButton);
            panelControlButtons.Controls.Add(panelControlOKCancel);
            panelControlButtons.Controls.Add(osProgressLocalTrigger);
            panelControlButtons.Controls.Add(measureButton1);
            panelControlButtons.Controls.Add(sampleButton1);
            resources.ApplyResources(panelControlButtons, "panelControlButtons");
            panelControlButtons.Name = "panelControlButtons";
            // 
            // LiveViewButton
            // 
            resources.ApplyResources(LiveViewButton, "LiveViewButton");
            LiveViewButton.Name = "LiveViewButton";
            LiveViewButton.Click += LiveViewButton_Click;
            // 
            // panelControlOKCancel
            // 
            resources.ApplyResources(panelControlOKCancel, "panelControlOKCancel");
            panelControlOKCancel.Appearance.Options.UseBackColor = true;
            panelControlOKCancel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlOKCancel.Controls.Add(simpleButtonOK);
            panelControlOKCancel.Name = "panelControlOKCancel";
            // 
            // osProgress1
            // 
            osProgress1.Appearance.ForeColor = SystemColors.ControlDark;
            osProgress1.Appearance.Options.UseForeColor = true;
            osProgress1.IndicatorColor = Color.FromArgb(0, 192, 0);
            resources.ApplyResources(osProgress1, "osProgress1");
            osProgress1.Name = "osProgress1";
            osProgress1.Position = 0;
            // 
            // MeasureSpectrumControl
            // 
            Appearance.Options.UseBackColor = true;
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(splitContainerControl);
            Controls.Add(panelControlButtons);
            Controls.Add(groupControlStatus);
            Name = "MeasureSpectrumControl";
            resources.ApplyResources(this, "$this");
            Tag = "NoStateRestauration";
            VisibleChanged += MeasureSpectrumControl_VisibleChanged;
            ((ISupportInitialize)splitContainerControl.Panel1).EndInit();
            splitContainerControl.Panel1.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl.Panel2).EndInit();
            splitContainerControl.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl).EndInit();
            splitContainerControl.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControlColor.Panel1).EndInit();
            splitContainerControlColor.Panel1.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControlColor.Panel2).EndInit();
            splitContainerControlColor.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControlColor).EndInit();
            splitContainerControlColor.ResumeLayout(false);
            ((ISupportInitialize)groupControlColor).EndInit();
            groupControlColor.ResumeLayout(false);
            ((ISupportInitialize)groupControlShadePreview).EndInit();
            groupControlShadePreview.ResumeLayout(false);
            ((ISupportInitialize)groupControlSpectraAndDeviation).EndInit();
            groupControlSpectraAndDeviation.ResumeLayout(false);
            ((ISupportInitialize)groupControlDeviation).EndInit();
            groupControlDeviation.ResumeLayout(false);
            ((ISupportInitialize)plotSurfaceDeviation).EndInit();
            ((ISupportInitialize)groupControlSpectrum).EndInit();
            groupControlSpectrum.ResumeLayout(false);
            ((ISupportInitialize)plotSurfaceSpectrum).EndInit();
            ((ISupportInitialize)groupControlAverage).EndInit();
            groupControlAverage.ResumeLayout(false);
            ((ISupportInitialize)groupControlOutlier).EndInit();
            groupControlOutlier.ResumeLayout(false);
            ((ISupportInitialize)groupControlColorCoordinates).EndInit();
            groupControlColorCoordinates.ResumeLayout(false);
            ((ISupportInitialize)gridControlColorCoordinates).EndInit();
            ((ISupportInitialize)gridViewColorCoordinates).EndInit();
            ((ISupportInitialize)repositoryItemColorEdit2).EndInit();
            ((ISupportInitialize)repositoryItemCheckEdit2).EndInit();
            ((ISupportInitialize)repositoryItemCheckEdit1).EndInit();
            ((ISupportInitialize)repositoryItemRemoveButton).EndInit();
            ((ISupportInitialize)repositoryItemColorEdit1).EndInit();
            ((ISupportInitialize)gridControlMeasurements).EndInit();
            ((ISupportInitialize)gridViewMeasurements).EndInit();
            ((ISupportInitialize)groupControlReadings).EndInit();
            groupControlReadings.ResumeLayout(false);
            ((ISupportInitialize)panelControlCopyButtons).EndInit();
            panelControlCopyButtons.ResumeLayout(false);
            ((ISupportInitialize)groupControlAssignment).EndInit();
            groupControlAssignment.ResumeLayout(false);
            ((ISupportInitialize)groupControlStatus).EndInit();
            groupControlStatus.ResumeLayout(false);
            groupControlStatus.PerformLayout();
            ((ISupportInitialize)groupControlBackingPreview).EndInit();
            groupControlBackingPreview.ResumeLayout(false);
            ((ISupportInitialize)panelControlBackingPreview).EndInit();
            ((ISupportInitialize)panelControlReadingCounter).EndInit();
            panelControlReadingCounter.ResumeLayout(false);
            ((ISupportInitialize)panelControlButtons).EndInit();
            panelControlButtons.ResumeLayout(false);
            ((ISupportInitialize)panelControlOKCancel).EndInit();
            panelControlOKCancel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion XtraUserControl
    }
}
