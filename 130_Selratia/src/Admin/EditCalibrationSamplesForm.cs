/*
 * Loads the calibration samples for the selected ingredient and spectrum condition from
 * TaskController, binds them to a grid, and sets up the calculation options from user permissions
 * and the stored ingredient and colorant set data. The Load handler does all the setup while the
 * inInit flag is raised. It converts thicknesses into the display unit and reconciles each
 * sample's selection with the spectra that are available. It then subscribes to task state changes
 * and runs a first optical data refinement. Private properties turn radio group indexes into
 * booleans and enums, so the rest of the form reads options as values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Computation;
using Selratia.Computation.SpectrumCalc;
using Selratia.Controls.InfiniteProgressbar;
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Images;
using Selratia.Images.EditCalibrationSamplesForm;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Services.Colorants;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.XtraGrid;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.ColorScheme;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraEditors;
using Microsoft.ApplicationBlocks.UIProcess;
using static Microsoft.ApplicationBlocks.UIProcess.State;
using Selratia.ScientificEngine.Abstractions;
using DevExpress.Data;
using DevExpress.XtraEditors.ConditionalFormattingDialogLayoutCore;

namespace Selratia.Admin
{
    public partial class EditCalibrationSamplesForm : PopupForm
    {
        #region Field

        /// <summary>
        /// Assign through CurrentSpectrumCondition rather than directly, so that
        /// currentGeometryType is recomputed each time.
        /// </summary>
        private SpectrumConditionsDS.SpectrumConditionsRow currentSpectrumCondition;

        /// <summary>
        /// Derived from the current spectrum condition's Geometry, or GeometryType.Wildcard when no
        /// condition is set.
        /// </summary>
        private GeometryType currentGeometryType;

        /// <summary>
        /// Business object taken from TaskController in Load; its Sample table becomes
        /// calibrationSamplesTable, which is the grid's data source.
        /// </summary>
        private CalibrationSampleBO calibrationSamples;

        private SampleDS.SampleDataTable calibrationSamplesTable;

        /// <summary>
        /// The ingredient being calibrated, copied from TaskController.SelectedIngredientRow during
        /// Load.
        /// </summary>
        private ColorantSetDS.IngredientRow ingredientRow;

        /// <summary>
        /// Created through ServiceLocator in Load and initialized with the ingredient row and the
        /// selected spectrum condition; Load queries it for stored refractive index data.
        /// </summary>
        private IOpticalData opticalData;

        private IOpticalData opticalDataW;

        private IOpticalData opticalDataB;

        private bool opticalDataCalculated;

        private bool isColorDifferenceShowing;

        /// <summary>
        /// Starts as microns in Load and is replaced by the colorant set's DefaultThicknessUnit
        /// when that is not null; it drives the ThicknessU and TopcoatU conversion and the column
        /// captions.
        /// </summary>
        private THICKNESS_UNIT thicknessUnit;

        /// <summary>
        /// Reset to false at the very end of Load, so edits made by the setup code itself do not
        /// count as changes.
        /// </summary>
        private bool calibrationSamplesHasChanges;

        private int currentRowHandle;

        private GridColumn lastVisibleGridColumn;

        /// <summary>
        /// True only while Load runs; the finally block clears it even when setup throws.
        /// </summary>
        private bool inInit;

        private bool inCalculation;

        /// <summary>
        /// Starts at Na, so the first assignment of any other model through the property passes its
        /// inequality check.
        /// </summary>
        private ScientificEngineModel scientificEngineModel = ScientificEngineModel.Na;

        private GlassPane glassPane;

        private bool[] selected;

        private string errorText;

        private int[] sampleToSpectrum;

        private readonly IColorPreviewCalculator colorPreviewCalculator;

        private readonly IColorCoordinateCalculator colorCoordinateCalculator;

        /// <summary>
        /// Grid column names for the delta L, C, H and E columns over white, followed by the same
        /// four over black and one for hiding.
        /// </summary>
        private readonly string columnDeltaLOverwhite = "colDLw";

        private readonly string columnDeltaCOverwhite = "colDCw";

        private readonly string columnDeltaHOverwhite = "colDHw";

        private readonly string columnDeltaEOverwhite = "colDEw";

        private readonly string columnDeltaLOverblack = "colDLb";

        private readonly string columnDeltaCOverblack = "colDCb";

        private readonly string columnDeltaHOverblack = "colDHb";

        private readonly string columnDeltaEOverblack = "colDEb";

        private readonly string columnDeltaHiding = "colDHiding";

        private int newRowHandle = -1;

        /// <summary>
        /// Defaults to 1.0; Load replaces it with the first value of the stored Br spectrum when
        /// the optical data does not use the default index.
        /// </summary>
        private double refractiveIndex = 1.0;

        private bool allIngredientsHaveDensityOne;

        /// <summary>
        /// Event handler when state changes in the task flow.
        /// </summary>
        private StateChangedEventHandler stateChangeEventHandler;
        #endregion Field

        #region Controls

        /// <summary>
        /// Designer-managed controls, filled in by InitializeComponent, which the constructor calls
        /// before touching any of them.
        /// </summary>
        private IContainer components;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarManager barManager;
        private BarSubItem menuEdit;
        private BarSubItem menuOpticalData;
        private BarButtonItem btnEditNew;
        private BarButtonItem btnEditDelete;
        private PanelControl panelHeader;
        private BarButtonItem btnCalculate;
        private SelratiaGridView gridViewRecipes;
        private SelratiaGridControl gridControlRecipes;
        private BarButtonItem btnAddIngredient;
        private DataColumn dataColumnRef1;
        private DataColumn dataColumnRef2;
        private DataColumn dataColumnThicknessU;
        private DataColumn dataColumnTopcoatU;
        private DataColumn dataColumnBinder;
        private DataColumn dataColumnColorant;
        private DataColumn dataColumnBlack;
        private DataColumn dataColumnWhite;
        private DataColumn dataColumnAdditionalIngredient1;
        private DataColumn dataColumnAdditionalIngredient2;
        private ColibriGridColumn colSelected;
        private ColibriGridColumn colName;
        private ColibriGridColumn colThickness;
        private ColibriGridColumn colRef1;
        private ColibriGridColumn colRef2;
        private ColibriGridColumn colBinder;
        private ColibriGridColumn colBlack;
        private ColibriGridColumn colWhite;
        private ColibriGridColumn colAdditionalIngredient1;
        private ColibriGridColumn colAdditionalIngredient2;
        private ColibriGridColumn colColorant;
        private BarSubItem menuBacking;
        private BarButtonItem btnSelectBacking;
        private BarButtonItem btnIncludeAll;
        private BarButtonItem btnIncludeNone;
        private System.Windows.Forms.ImageList imageListButtons;
        private BarButtonItem btnSelectAll;
        private BarButtonItem btnDeselectAll;
        private PopupMenu popupMenu;
        private RepositoryItemCheckEdit checkEditSelected;
        private Bar barMenu;
        private Bar barSamples;
        private Bar barOpticalData;
        private ColibriGridColumn colTopcoat;
        private RepositoryItemCheckEdit checkEditShowSpectrum;
        private LabelControl labelUnit;
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem2;
        private LabelControl labelSubstrateForMeasurement;
        private LabelControl textSubstrateForMeasurement;
        private GroupControl groupBoxModel;
        private RadioGroup radioGroupRefinement;
        private RadioGroup radioGroupConcCorr;
        private GroupControl groupBoxCalculationMode;
        private LabelControl labelConcCorr;
        private RadioGroup radioGroupScattering;
        private LabelControl labelScattering;
        private RadioGroup radioGroupBinderOpaque;
        private LabelControl labelBinderOpaque;
        private LabelControl labelInkInputType;
        private ComboBoxEdit selectionBoxInkInputType;
        private ComboBoxEdit cboxFormulationType;
        private ColibriGridColumn colViscosity;
        private GroupControl groupBoxCalculationParameters;
        private RadioGroup radioGroupConcCorrBlack;
        private LabelControl labelConcCorrBlack;
        private RadioGroup radioGroupRefractiveIndex;
        private LabelControl labelRefractiveIndex;
        private SnapSpinEdit spinEditRefractiveIndex;
        private SpectrumChartControl spectrumChartControl1;
        private XtraTabControl xtraTabChart1;
        private XtraTabPage xtraTabPageSpectrum1;
        private XtraTabPage xtraTabPageOpticalData1;
        private OpticalDataChartControl opticalDataChartControl1;
        private XtraTabControl xtraTabChart2;
        private XtraTabPage xtraTabPageSpectrum2;
        private XtraTabPage xtraTabPageOpticalData2;
        private SpectrumChartControl spectrumChartControl2;
        private OpticalDataChartControl opticalDataChartControl2;
        private BarAndDockingController barAndDockingController;
        private SplitContainerControl splitContainerControlGraphics;
        private SplitContainerControl splitContainerControlOverall;
        private ColibriGridColumn colRememberedSelected;
        private CheckEdit checkEdit16Flux;
        private CheckEdit checkEdit6Flux;
        private PanelControl panelControlButtons;
        private SimpleButton buttonSaveAsRecipe;
        private SimpleButton buttonEdit;
        private SimpleButton buttonCopy;
        private SimpleButton buttonManual;
        private SimpleButton buttonMeasure;
        private BarButtonItem btnEditSubstrate;
        private SimpleButton buttonEditSubstrate;
        private ColibriGridColumn colBackingName;
        private CheckEdit checkEdit128Flux;
        private CheckEdit checkEdit32Flux;
        private BarButtonItem barButtonItem3;
        private BarSubItem barSubItem1;
        private BarEditItem barEditItem1;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private Bar barSave;
        private BarButtonItem btnSave;
        private BarButtonItem btnButtonSave;
        private BarButtonItem barButtonItem4;
        private GroupControl groupBoxWeightVolume;
        private RadioGroup radioGroupWeightVolume;
        private LabelControl labelControlVolumetricWarning;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.TextBox textBoxViscosityWarning;
        private OSProgress osProgress;

        #endregion Controls

        #region ScientificEngine

        /// <summary>
        /// Gets or sets the name of the particular ScientifiEngine model that is used for calculation.
        /// </summary>
        private ScientificEngineModel ScientificEngineModel
        {
            // Lets the debugger step over this trivial getter.
            [DebuggerStepThrough]
            get => scientificEngineModel;

            set
            {
                // Assigning the value already held does nothing, so TaskController and the radio
                // group are updated only on a real change.
                if (scientificEngineModel != value)
                {
                    scientificEngineModel = value;
                    // The new model is stored in TaskController first, and the radio group is then
                    // moved to show it.
                    TaskController.PreferredScientificEngineModel = value;
                    SetModelInRadioGroup(value);
                }
            }
        }

        #endregion ScientificEngine

        #region Init and Load
        /// <summary>
        /// Initializes a new instance of the <see cref="EditCalibrationSamplesForm"/> class.
        /// </summary>
        public EditCalibrationSamplesForm()
        {
            // Resolved before InitializeComponent; because of the null-conditional call, both
            // calculators stay null when no object factory is configured.
            colorPreviewCalculator = ServiceLocator.ObjectFactory?.Create<IColorPreviewCalculator>();
            colorCoordinateCalculator = ServiceLocator.ObjectFactory?.Create<IColorCoordinateCalculator>();

            InitializeComponent();

            ImageLoader il = ImageLoader.Instance;
            Icon = il.GetColorantSetIcon();

            textBoxViscosityWarning.Text = "";
            // The resource loader is only requested at run time, not when the form is opened in
            // the designer.
            if (!DesignMode)
            {
                EditCalibrationSamplesFormResourceLoader resourcesLoader = ServiceLocator.ObjectFactory?.Create<EditCalibrationSamplesFormResourceLoader>();
                if (resourcesLoader != null)
                {
                    // The loader's images are appended, then keys 0 to 9 are set, so the list must
                    // hold at least ten images by this point.
                    this.imageListButtons.Images.AddRange(resourcesLoader.Images);
                    this.imageListButtons.Images.SetKeyName(0, "");
                    this.imageListButtons.Images.SetKeyName(1, "");
                    this.imageListButtons.Images.SetKeyName(2, "");
                    this.imageListButtons.Images.SetKeyName(3, "");
                    this.imageListButtons.Images.SetKeyName(4, "");
                    this.imageListButtons.Images.SetKeyName(5, "");
                    this.imageListButtons.Images.SetKeyName(6, "");
                    this.imageListButtons.Images.SetKeyName(7, "");
                    this.imageListButtons.Images.SetKeyName(8, "");
                    this.imageListButtons.Images.SetKeyName(9, "");
                }    
            }

        }

        /// <summary>
        /// Gets or sets the currently selected spectrum condition.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SpectrumConditionsDS.SpectrumConditionsRow CurrentSpectrumCondition
        {
            // The getter returns the raw row; the setter also derives the geometry type, giving
            // Wildcard for null.
            get => currentSpectrumCondition;

            set
            {
                currentSpectrumCondition = value;
                currentGeometryType = currentSpectrumCondition == null ? GeometryType.Wildcard : GeometryType.GetGeometryType(currentSpectrumCondition.Geometry);
            }
        }

        /// <summary>
        /// All setup runs inside one try block, so any failure is logged and shown in a message
        /// box, and the form stays open with whatever was set up before the error.
        /// </summary>
        private void EditCalibrationSamplesForm_Load(object sender, EventArgs e)
        {
            try
            {
                inInit = true;

                // Volumetric mode is on only when the user has the permission and the colorant set
                // mode enables it. For example, with the permission but VolumetricEnabled false,
                // the group box is shown but its radio group is disabled and set to weight.
                Volumetric = false;
                bool initialVolmetricSafeState = HasPermission(Selratia.Permissions.Permission.VolumetricCalculationAllowed);
                // Reads the first row of the ColorantSet table, so the colorant set must hold at
                // least one row.
                OptDatGraVolMode mode = TaskController.ColorantSet.ColorantSet[0].GetOptDatMode();
                bool initialVolmetricState = initialVolmetricSafeState && mode.VolumetricEnabled;
                this.Volumetric = initialVolmetricState;
                radioGroupWeightVolume.Enabled = initialVolmetricSafeState && mode.VolumetricEnabled;
                groupBoxWeightVolume.Visible = initialVolmetricSafeState;

                // Strings and texts
                radioGroupRefinement.Properties.Items[0].Description = LiteralsResx.EDITCALIBRATIONSAMPLEFORM_NEW_CALCULATION;
                // Without the optical data permission the third option is removed. Because
                // OpticalDataMode casts the selected index straight to the enum, the item order
                // must match the enum values.
                radioGroupRefinement.Properties.Items[1].Description = LiteralsResx.EDITCALIBRATIONSAMPLEFORM_REFINEMENT;
                if (!HasPermission(Selratia.Permissions.Permission.ScientificEngineOpticalData))
                {
                    radioGroupRefinement.Properties.Items.RemoveAt(2);
                }

                radioGroupScattering.Properties.Items[0].Description = LiteralsResx.EDITCALIBRATIONSAMPLEFORM_YES;
                radioGroupScattering.Properties.Items[1].Description = LiteralsResx.EDITCALIBRATIONSAMPLEFORM_NO;

                radioGroupConcCorr.Properties.Items[0].Description = LiteralsResx.EDITCALIBRATIONSAMPLEFORM_YES;
                radioGroupConcCorr.Properties.Items[1].Description = LiteralsResx.EDITCALIBRATIONSAMPLEFORM_NO;
                radioGroupConcCorrBlack.Properties.Items[0].Description = LiteralsResx.EDITCALIBRATIONSAMPLEFORM_YES;
                radioGroupConcCorrBlack.Properties.Items[1].Description = LiteralsResx.EDITCALIBRATIONSAMPLEFORM_NO;
                radioGroupBinderOpaque.Properties.Items[0].Description = LiteralsResx.EDITCALIBRATIONSAMPLEFORM_YES;
                radioGroupBinderOpaque.Properties.Items[1].Description = LiteralsResx.EDITCALIBRATIONSAMPLEFORM_NO;
                radioGroupRefractiveIndex.Properties.Items[0].Description = LiteralsResx.REFINDEX_DEFAULT;

                // Each of these buttons is hidden when the user lacks the matching permission;
                // nothing else depends on their visibility here.
                if (!HasPermission(Selratia.Permissions.Permission.SampleSaveAsResult))
                {
                    buttonSaveAsRecipe.Visible = false;
                }
                if (!HasPermission(Selratia.Permissions.Permission.MeasureAllowed))
                {
                    buttonMeasure.Visible = false;
                }
                if (!HasPermission(Selratia.Permissions.Permission.StandardRw))
                {
                    buttonEdit.Visible = false;
                }

                // The form edits the business object held by TaskController, not a copy made here.
                calibrationSamples = TaskController.CalibrationSamples;
                calibrationSamplesTable = calibrationSamples.Sample;

                // Runs before the table is bound to the grid and before ConvertThickness writes
                // ThicknessU and TopcoatU into each row.
                AddColumnsToCalibrationSamplesTable();

                gridControlRecipes.DataSource = calibrationSamplesTable;

                // Setting the property also sets the geometry type. The title reads OriginInfo
                // right after, so a null selected condition throws here and ends up in the catch
                // block.
                this.CurrentSpectrumCondition = TaskController.SelectedSpectrumCondition;
                this.Text = TaskController.SelectedIngredientRow.Name + " / " + currentSpectrumCondition.OriginInfo;

                this.ingredientRow = TaskController.SelectedIngredientRow;
                this.opticalData = ServiceLocator.ObjectFactory.Create<IOpticalData>();
                this.opticalData.Init(this.ingredientRow, TaskController.SelectedSpectrumCondition);

                // The backing-changed handler is called directly with null arguments to apply the
                // initial backing state.
                this.OnBackingChanged(null, null);

                // Stored thicknesses are in millimetres and are converted for display; for
                // example, a stored 0.05 shows as 50 when the unit is microns.
                this.thicknessUnit = THICKNESS_UNIT.microns;
                if (!TaskController.ColorantSet.ColorantSet[0].IsDefaultThicknessUnitNull())
                {
                    this.thicknessUnit = (THICKNESS_UNIT)TaskController.ColorantSet.ColorantSet[0].DefaultThicknessUnit;
                }
                this.ConvertThickness();

                // Both thickness column captions get the unit's short name in brackets.
                string thicknessUnitString = ThicknessUnit.FromEnumOrDefault(this.thicknessUnit).DisplayNameShort;
                colThickness.Caption = colThickness.Caption + " [" + thicknessUnitString + "]";
                colTopcoat.Caption = colTopcoat.Caption + " [" + thicknessUnitString + "]";

                // The model is set up for the current weight or volume mode before the branch
                // below reads the stored optical data for that mode.
                this.SetModel(false, Volumetric);
                // Ingredient type 1 reads its two concentration correction flags from
                // Ingredients[2] and Ingredients[3]. It also reads the binder opaque flag and the
                // refractive index; the other types only read a single concentration correction
                // flag.
                if ((int)ingredientRow.IngredientType == 1)
                {
                    // When Ingredients[2] is missing, the option is forced to no and its radio
                    // group disabled; the same rule applies to Ingredients[3] and the black option
                    // below.
                    if (calibrationSamples.Ingredients[2] != null)
                    {
                        IsWithConcCorr = false;
                        if (!calibrationSamples.Ingredients[2].IsIsConcCorrNull())
                        {
                            IsWithConcCorr = calibrationSamples.Ingredients[2].IsConcCorr;
                        }
                    }
                    else
                    {
                        IsWithConcCorr = false;
                        radioGroupConcCorr.Enabled = false;
                    }

                    if (calibrationSamples.Ingredients[3] != null)
                    {
                        IsWithConcCorrBlack = false;
                        if (!calibrationSamples.Ingredients[3].IsIsConcCorrNull())
                        {
                            IsWithConcCorrBlack = calibrationSamples.Ingredients[3].IsConcCorr;
                        }

                    }
                    else
                    {
                        IsWithConcCorrBlack = false;
                        radioGroupConcCorrBlack.Enabled = false;
                    }

                    // A null IsConcCorr on the ingredient row means the binder is not opaque.
                    IsBinderOpaque = false;
                    if (!ingredientRow.IsIsConcCorrNull())
                    {
                        IsBinderOpaque = ingredientRow.IsConcCorr;
                    }

                    // When the stored data uses the default index, the spin edit stays disabled.
                    // Otherwise the index is the first value of the Br spectrum string; an empty
                    // string would fail on lRef[0] and be caught by the outer catch.
                    if (opticalData.IsOpticalDataWithDefaultRefractiveIndex(this.ScientificEngineModel, Volumetric))
                    {
                        IsRefractiveIndexDefault = true;
                    }
                    else
                    {
                        IsRefractiveIndexDefault = false;
                        double[] lRef = SpectrumHelper.SpectrumStringToArray(opticalData.GetOpticalDataRow(ScientificEngineModel, Volumetric).Br);
                        refractiveIndex = lRef[0];
                        spinEditRefractiveIndex.Value = (decimal)refractiveIndex;
                    }
                }
                else
                {
                    // For other ingredient types, the ingredient row's own IsConcCorr flag drives
                    // the single concentration correction option, and its label is relabelled.
                    IsWithConcCorr = false;
                    if (!ingredientRow.IsIsConcCorrNull())
                    {
                        IsWithConcCorr = ingredientRow.IsConcCorr;
                    }
                    labelConcCorr.Text = LiteralsResx.ConcentrationCorrection;

                    // hide the ones that only apply to pastes
                    labelConcCorrBlack.Visible = false;
                    radioGroupConcCorrBlack.Visible = false;
                    labelBinderOpaque.Visible = false;
                    radioGroupBinderOpaque.Visible = false;
                    labelRefractiveIndex.Visible = false;
                    radioGroupRefractiveIndex.Visible = false;
                    spinEditRefractiveIndex.Visible = false;
                }

                // default parameter to keep the old behavior of old CSE
                this.IsTransparent = false;
                // A null IsTransparent leaves scattering set to yes.
                if (!ingredientRow.IsIsTransparentNull())
                {
                    this.IsTransparent = ingredientRow.IsTransparent;
                }
                // Runs here on the loaded options and again after the initial calculation at the
                // end of Load.
                SetCalculationMode(Volumetric);

                ColorantSetDS.ColorantSetRow colorantSetRow = TaskController.ColorantSet.ColorantSet[0];

                // A topcoat thickness that is null, or whose magnitude is below 1e-7, counts as
                // zero and hides the topcoat column.
                if (colorantSetRow.IsTopcoatThicknessNull() || Math.Abs(colorantSetRow.TopcoatThickness) < 0.0000001)
                {
                    colTopcoat.Visible = false;
                }

                colViscosity.Visible = TaskController.ColorantSet.HasViscosity;
                // Inks offer only PigmentRatio, with the combo disabled. A stored Weight or
                // Concentrate type is changed to PigmentRatio, so the value assigned to the combo
                // below is the one item it lists.
                if (TaskController.ColorantSet.IsInks)
                {
                    cboxFormulationType.Properties.Items.Add(new FormulationType(FORMULATION_TYPE.PigmentRatio));
                    cboxFormulationType.Enabled = false;

                    selectionBoxInkInputType.Properties.Items.Clear();
                    selectionBoxInkInputType.Properties.Items.Add(InkCalibrationSampleInputType.PrintReadyInk);
                    selectionBoxInkInputType.Properties.Items.Add(InkCalibrationSampleInputType.BasicInks);
                    selectionBoxInkInputType.EditValue = colorantSetRow.GetInkCalibrationSampleInputTypeOrDefault();
                    selectionBoxInkInputType.Visible = true;
                    labelInkInputType.Visible = selectionBoxInkInputType.Visible;
                    // The default viscosity unit is appended to the caption; when it is null, only
                    // a trailing space is added.
                    colViscosity.Caption = colViscosity.Caption + " " + colorantSetRow.GetDefaultViscosityUnit()?.ToString();
                    if (TaskController.ColorantSet.FormulationType == FORMULATION_TYPE.Weight || TaskController.ColorantSet.FormulationType == FORMULATION_TYPE.Concentrate) 
                    {
                        TaskController.ColorantSet.FormulationType = FORMULATION_TYPE.PigmentRatio;
                    }
                }
                else
                {                  
                    // Other colorant sets offer Weight, PigmentRatio and Concentrate, and the ink
                    // input type selector is hidden.
                    cboxFormulationType.Properties.Items.Add(new FormulationType(FORMULATION_TYPE.Weight));
                    cboxFormulationType.Properties.Items.Add(new FormulationType(FORMULATION_TYPE.PigmentRatio));
                    cboxFormulationType.Properties.Items.Add(new FormulationType(FORMULATION_TYPE.Concentrate));
                    labelInkInputType.Visible = false;
                    selectionBoxInkInputType.Visible = false;
                }

                // Shows the colorant set's formulation type after any ink change made above.
                var tmpFormulationType = new FormulationType(TaskController.ColorantSet.FormulationType);
                cboxFormulationType.EditValue = tmpFormulationType;

                if (TaskController.ColorantSet.IsInks)
                {
                    colViscosity.Visible = TaskController.ColorantSet.HasViscosity;
                }

                // The binder column is editable for every formulation type except Weight.
                if (TaskController.ColorantSet.FormulationType != FORMULATION_TYPE.Weight)
                {
                    colBinder.OptionsColumn.ReadOnly = false;
                    colBinder.OptionsColumn.AllowEdit = true;
                    colBinder.OptionsColumn.AllowFocus = true;
                }

                // Sample rows are built from the solid recipes first, so the selection loop below
                // covers them.
                calibrationSamples.SolidRecipesToSampleRows();

                // This next step should really not be necessary but implemented as backup.
                // this could fail in some cases, where due to a bug spectrum id of a row is changed
                // to a wrong id and messes up the new list of selections
                foreach (SampleDS.SampleRow sampleRow in calibrationSamplesTable)
                {
                    // A null selection becomes true only when the sample has a spectrum for the
                    // current condition. An existing selection without such a spectrum is cleared.
                    // An existing false selection is never changed.
                    if (sampleRow.IsSelectedCalibrationNull())
                    {
                        sampleRow.SelectedCalibration = 
                            calibrationSamples.HasSpectrum(sampleRow, currentSpectrumCondition);
                    }
                    else
                    {
                        // if no spectrum for this geometry than the sample cannot be selected
                        if (sampleRow.SelectedCalibration &&
                            !calibrationSamples.HasSpectrum(sampleRow, currentSpectrumCondition))
                        {
                            sampleRow.SelectedCalibration = false;
                        }
                    }
                }

                // Checks the backings before preselecting one; the substrate label below shows the
                // name of the first sample of the selected backing, if there is one.
                CheckBackings();
                PreSelectBacking();

                // Color coordinates are computed after the selections are settled.
                this.RefreshColorCoordinates(calibrationSamples);

                if (TaskController.SelectedBacking != null)
                {
                    textSubstrateForMeasurement.Text = TaskController.SelectedBacking.Sample[0].Name;
                }

                xtraTabChart2.SelectedTabPage = xtraTabPageOpticalData2;

                // Cleared only after all programmatic edits above.
                calibrationSamplesHasChanges = false;
                // Kept in a field because unsubscribing later needs this same delegate instance.
                stateChangeEventHandler = new StateChangedEventHandler(this.State_StateChanged);
                TaskController.State.StateChanged += stateChangeEventHandler;

                TaskController.CalibrationSamples = TaskController.CalibrationSamples; // to trigger state change to force enabling of save button
                // Publishes the ingredients of the calibration samples and reassigns the colorant
                // set, likewise raising state notifications.
                TaskController.IngredientsOfCalibrationSamples = calibrationSamples.Ingredients;
                TaskController.ColorantSet = TaskController.ColorantSet;

                // A stored setting of 0 opens the spectrum tab; any other value opens the optical
                // data tab, for each chart.
                this.xtraTabChart1.SelectedTabPage = UserSettings.Instance.CSEChart1 == 0 ? this.xtraTabPageSpectrum1 : this.xtraTabPageOpticalData1;
                this.xtraTabChart2.SelectedTabPage = UserSettings.Instance.CSEChart2 == 0 ? this.xtraTabPageSpectrum2 : this.xtraTabPageOpticalData2;

                
                // Runs a refinement with the current weight or volume mode, then refreshes the
                // calculation mode controls.
                CalculateOpticalData(OPTICAL_DATA_MODE.REFINE, false, Volumetric);
                SetCalculationMode(Volumetric);

            }
            catch (Exception ex)
            {
                Log?.Error(ex);
                MessageBoxHelper.Instance.Error(ex.Message);
            }
            finally
            {
                inInit = false;
            }
        }

        /// <summary>
        /// Resolves the user state through ServiceLocator on each call and asks its principal for
        /// the permission.
        /// </summary>
        private static bool HasPermission(Selratia.Permissions.Permission permission)
        {
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();

            return userState.Principal.HasColibriPermission(permission);
        }

        /// <summary>
        /// Fills the display columns for every row from the millimetre values, treating a null
        /// topcoat as 0.
        /// </summary>
        private void ConvertThickness()
        {
            foreach (SampleDS.SampleRow sampleRow in calibrationSamplesTable)
            {
                sampleRow["ThicknessU"] = ThicknessUnit.ThicknessFromMillimeter(sampleRow.Thickness, this.thicknessUnit);
                sampleRow["TopcoatU"] = ThicknessUnit.ThicknessFromMillimeter(sampleRow.IsTopcoatNull() ? 0 : sampleRow.Topcoat, this.thicknessUnit);
            }
        }


        /// <summary>
        /// Maps the selected radio index directly to the enum, so with nothing selected the getter
        /// returns the enum value -1.
        /// </summary>
        private OPTICAL_DATA_MODE OpticalDataMode
        {
            get => (OPTICAL_DATA_MODE)radioGroupRefinement.SelectedIndex;
            set => radioGroupRefinement.SelectedIndex = (int)value;
        }

        /// <summary>
        /// EditValue is unboxed to bool. A null or non-bool value throws inside the try, is written
        /// to the console, and reads as weight mode (false).
        /// </summary>
        private bool Volumetric
        {
            get
            {
                try
                {
                    return (bool)radioGroupWeightVolume.EditValue;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    return false;
                }

            }
            set => radioGroupWeightVolume.EditValue = value;
        }

        /// <summary>
        /// Index 0 of each of these yes/no radio groups means true.
        /// </summary>
        private bool IsWithConcCorr
        {
            get => radioGroupConcCorr.SelectedIndex == 0;
            set => radioGroupConcCorr.SelectedIndex = value ? 0 : 1;
        }

        private bool IsWithConcCorrBlack
        {
            get => radioGroupConcCorrBlack.SelectedIndex == 0;
            set => radioGroupConcCorrBlack.SelectedIndex = value ? 0 : 1;
        }

        /// <summary>
        /// Gets or sets a value indicating whther the scattering portion of the binder is left out of the calculation.
        /// </summary>
        /// <value>True if the scattering portion of the binder is not used for the calculation.</value>
        private bool IsTransparent
        {
            // Inverted mapping: index 0 (scattering yes) means not transparent, and index 1 means
            // transparent.
            get => radioGroupScattering.SelectedIndex != 0;
            set => radioGroupScattering.SelectedIndex = value ? 1 : 0;
        }

        private bool IsBinderOpaque
        {
            get => radioGroupBinderOpaque.SelectedIndex == 0;
            set => radioGroupBinderOpaque.SelectedIndex = value ? 0 : 1;
        }

        /// <summary>
        /// Index 0 means the default refractive index is used.
        /// </summary>
        private bool IsRefractiveIndexDefault
        {
            [DebuggerStepThrough]
            get => radioGroupRefractiveIndex.SelectedIndex == 0;

            set
            {
                // Acts only when the index actually changes, so setting the current value leaves
                // the spin edit as it is. Switching to a custom index enables the spin edit and
                // loads refractiveIndex into it. In Load this runs before refractiveIndex is read
                // from the stored data, and Load then writes the spin edit value itself.
                int idx = value ? 0 : 1;
                if (idx != radioGroupRefractiveIndex.SelectedIndex)
                {
                    radioGroupRefractiveIndex.SelectedIndex = idx;

                    if (value)
                    {
                        spinEditRefractiveIndex.Enabled = false;
                    }
                    else
                    {
                        spinEditRefractiveIndex.Enabled = true;
                        spinEditRefractiveIndex.Value = (decimal)refractiveIndex;
                    }
                }
            }
        }

        #endregion Init and Load
    }
}
