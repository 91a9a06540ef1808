/*
 * Lets a user build or edit a recipe by hand. Initialize loads a colorant set, a physical sample
 * and the parameters into a CombinatoricsParametersBO, and that object's Ingredient table drives
 * both the recipe grid and the four ingredient-selection tabs. The Load event then calls
 * UpdateManualRecipe, which caches the industry and ink display type, rebuilds the tabs, and sets
 * column visibility, captions and number formats; it also fills delta columns that compare entered
 * amounts with the sample. Grid edits flow back into the Ingredient rows through the spin-edit and
 * mouse handlers. AcceptData closes any open editor and writes the table back into PhysicalSample
 * with a recomputed batch weight. Initialize has to run before Load, because UpdateManualRecipe
 * reads ColorantSet and FormulationParameters.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.BusinessLayer;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Biz.Temporary;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Ui.Validators;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using C5.Windows.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Selratia.EditSample
{
    /// <summary>
    /// Hosts the recipe grid (top panel) and the ingredient source tabs (bottom panel) of a split
    /// container. All state lives in the bound CombinatoricsParameters tables, so the grid, the tab
    /// controls and AcceptData all read and write the same Ingredient rows.
    /// </summary>
    public class ManualRecipeInputControl : DevExpress.XtraEditors.XtraUserControl
    {
        #region Instance Members

        /// <summary>
        /// Industry of the colorant set, cached by UpdateManualRecipe. GetDataColumnName and
        /// UpdateVisibilityOfElements compare it with INDUSTRY_GUID values to choose the amount
        /// column.
        /// </summary>
        private Guid currentIndustry;
        /// <summary>
        /// Ink display type from the first formulation parameter row. It only matters when
        /// currentIndustry is the inks industry, where it selects the heavy, paste or print-ready
        /// amount column.
        /// </summary>
        private int currentInkDisplayType;

        /// <summary>
        /// Set by InitFormulationType to the first formulation parameter row.
        /// CalculatePhysicalSample reads and scales its shot fields, and UpdateMinMaxAndIncrement
        /// only opens up the spin-edit range once it is non-null.
        /// </summary>
        public FormulationParametersDS.FormulationParameterRow FormulationRow;

        /// <summary>
        /// Only stored and returned through ThicknessUnit; nothing in this class reads it.
        /// </summary>
        private THICKNESS_UNIT thicknessUnit;
        private SpectrumBO workingPhysicalSampleWhiteSpectrum;
        private SpectrumBO workingPhysicalSampleBlackSpectrum;
        private RecipeResultControl recipeResultControl;
        private string connectionString;
        private ResultBO result;
        private CombinatoricsParametersBO combinatoricsParameters;
        private ColorantSetBO colorantSet;
        private FormulationParametersBO formulationParameters;
        private SampleBO physicalSample;
        private CalculationParametersBO calculationParameters;

        /// <summary>
        /// Created on first read, so this getter never hands back null and has no setter.
        /// Initialize fills the instance through SetColorantSet and InitWithRecipeDs, and every
        /// grid and tab binding points at it.
        /// </summary>
        [Category("ManualRecipeInputControl")]
        [Browsable(false)]
        public CombinatoricsParametersBO CombinatoricsParameters
        {
            get
            {
                if (combinatoricsParameters == null)
                {
                    combinatoricsParameters = new CombinatoricsParametersBO();
                }

                return combinatoricsParameters;
            }
        }

        /// <summary>
        /// Must be set, normally through Initialize, before Load fires, because UpdateManualRecipe
        /// reads its Industry_OID outside design mode.
        /// </summary>
        [Category("ManualRecipeInputControl")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorantSetBO ColorantSet
        {
            get { return colorantSet; }
            set { colorantSet = value; }
        }

        /// <summary>
        /// Its first FormulationParameter row supplies the ink display type and the formulation
        /// type. CalculatePhysicalSample writes the final batch weight back into the same row.
        /// </summary>
        [Category("ManualRecipeInputControl")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FormulationParametersBO FormulationParameters
        {
            get { return formulationParameters; }
            set { formulationParameters = value; }
        }

        /// <summary>
        /// Sample that CalculatePhysicalSample overwrites via ToSampleBo on accept. Its SolidRecipe
        /// rows are also the reference values the delta columns subtract from.
        /// </summary>
        [Category("ManualRecipeInputControl")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SampleBO PhysicalSample
        {
            get { return physicalSample; }
            set { physicalSample = value; }
        }

        /// <summary>
        /// Row 0 supplies the Volumetric flag, the ShowSolids flag and the digit counts. Several
        /// methods index row 0 without a null check, so it has to be assigned before those methods
        /// run.
        /// </summary>
        [Category("ManualRecipeInputControl")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CalculationParametersBO CalculationParameters
        {
            get { return calculationParameters; }
            set { calculationParameters = value; }
        }

        [Category("ManualRecipeInputControl")]
        [DefaultValue(THICKNESS_UNIT.millimeter)]
        public THICKNESS_UNIT ThicknessUnit
        {
            get { return thicknessUnit; }
            set { thicknessUnit = value; }
        }

        [Category("ManualRecipeInputControl")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SpectrumBO WorkingPhysicalSampleWhiteSpectrum
        {
            get { return workingPhysicalSampleWhiteSpectrum; }
            set { workingPhysicalSampleWhiteSpectrum = value; }
        }

        [Category("ManualRecipeInputControl")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SpectrumBO WorkingPhysicalSampleBlackSpectrum
        {
            get { return workingPhysicalSampleBlackSpectrum; }
            set { workingPhysicalSampleBlackSpectrum = value; }
        }

        [Category("ManualRecipeInputControl")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RecipeResultControl RecipeResultControl
        {
            get { return recipeResultControl; }
            set { recipeResultControl = value; }
        }

        [Category("ManualRecipeInputControl")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        [Category("ManualRecipeInputControl")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ResultBO Result
        {
            get { return result; }
            set { result = value; }
        }


        /// <summary>
        /// Cached from FormulationRow by InitFormulationType. SetColumnCaptions,
        /// UpdateVisibilityOfElements and CalculatePhysicalSample branch on it, so it must be set
        /// before they run.
        /// </summary>
        private FORMULATION_TYPE formulationType;

        /// <summary>
        /// Hit info recorded on MouseDown. MouseUp only acts when the release lands on the same
        /// grid element, and then it clears this field.
        /// </summary>
        private GridHitInfo lastMouseDownHitInfo = null;

        // Default Constructor
        public ManualRecipeInputControl()
        {
            // Builds the grid, tabs and validators, and hooks Load to
            // ManualRecipeInputControl_Load. No data is bound until Initialize runs.
            InitializeComponent();
        }

        private void ManualRecipeInputControl_Load(object sender, EventArgs e)
        {
            // Load is when the grid is configured for the data Initialize supplied, so Initialize
            // has to be called before the control is shown.
            UpdateManualRecipe();
        }

        /// <summary>
        /// Filled from the sample through Set when Initialize runs.
        /// </summary>
        private SampleBO sampleAtBeginingCopy;

        /// <summary>
        /// Entry point that binds the control to its data; cp must have at least one
        /// CalculationParameters row because cp.CalculationParameters[0] is read here. It runs
        /// these steps in order: enrich the sample's SolidRecipe rows from the colorant set,
        /// compute the batch, initialise CombinatoricsParameters from the sample, and then rebind
        /// the grid and tabs.
        /// </summary>
        public void Initialize(ColorantSetBO cs, SampleBO ps, FormulationParametersBO fp, CalculationParametersBO cp)
        {
            ConnectionString = Selratia.BusinessLayer.SelratiaPersistenceManager.Instance.ConnectionString;

            ColorantSet = cs;
            PhysicalSample = ps;

            SampleBO sbo = new SampleBO();
            sbo.Set(PhysicalSample);

            sampleAtBeginingCopy = new SampleBO();
            sampleAtBeginingCopy.Set(PhysicalSample);

            // color preview needs to be calculated for the pigments to work correctly
            cs.CalculateColorPreview();

            // Insert pasteConc of every ingredient if it's not already there
            ps.CopySomeFieldsToSolidRecipe(cs);
            // Rows marked Deleted are skipped because ADO.NET throws when a deleted row's fields
            // are read. Ingredients missing from the colorant set, and null source values, leave
            // the sample row as it was.
            foreach (SampleDS.SolidRecipeRow row in PhysicalSample.SolidRecipe)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    ColorantSetDS.IngredientRow ingRow = cs.Ingredient.FindByIngredient_OID(row.Ingredient_OID);
                    if(ingRow != null)
                    {
                        if(!ingRow.IsInkPasteConcNull())
                            row.InkPasteConc = ingRow.InkPasteConc;

                        if(!ingRow.IsBindConcNull())
                            row.IngredientBindConc = ingRow.BindConc;
                    }
                }
            }

            FormulationParameters = fp;
            Formulation formulation = new Formulation(cs);
            // The batch calculation runs after the paste and binder concentrations are copied in,
            // so it sees the enriched rows. It uses the volumetric flag from cp, the new
            // parameters passed in.
            formulation.CalculateBatch(PhysicalSample, fp, cp.CalculationParameters[0].Volumetric);

            // The colorant set is given to CombinatoricsParameters before InitWithRecipeDs loads
            // the sample's recipe into the Ingredient table.
            CombinatoricsParameters.SetColorantSet(cs);
            if (CalculationParameters == null)
            {
                CombinatoricsParameters.InitWithRecipeDs(
                    IndustryTypeSafe.FromGuid(cs.Industry_OID), 
                    ps, 
                    false);
            }
            else
            {
                CombinatoricsParameters.InitWithRecipeDs(
                    IndustryTypeSafe.FromGuid(cs.Industry_OID), 
                    ps,
                    CalculationParameters.CalculationParameters[0].Volumetric);
            }

            // cp is stored before OnColorantSetChanged rebinds the grid and tabs to the freshly
            // initialised Ingredient and IngredientGroup tables.
            CalculationParameters = cp;
            OnColorantSetChanged();
        }

        /// <summary>
        /// Rebinds the recipe grid and rebuilds the source tabs from CombinatoricsParameters, then
        /// refreshes formulationType. BeginUpdate and EndUpdate bracket the changes so the grid and
        /// the four selection controls redraw once; the two calls have to stay paired.
        /// </summary>
        private void OnColorantSetChanged()
        {
            BeginUpdate();

            gridControlRecipe.DataSource = CombinatoricsParameters.Ingredient;
            // The grid only lists rows whose InCalculation flag is true. Clearing that flag, as
            // the remove button does, makes a row disappear from the grid while it stays in the
            // table.
            colInCalculation.FilterInfo = new ColumnFilterInfo(ColumnFilterType.Value, null, "[InCalculation] = true", "[InCalculation] = true");
            gridViewRecipe.ApplyColumnsFilter();

            // adjust controls
            controlBindersAdditives.Dock = DockStyle.Fill;
            controlBWEffects.Dock = DockStyle.Fill;
            controlColorants.Dock = DockStyle.Fill;
            controlLeftovers.Dock = DockStyle.Fill;

            // Every selection control is switched into manual-recipe mode and later bound to the
            // same CombinatoricsParameters. Choices made in a tab therefore land in the Ingredient
            // rows this grid shows.
            controlBindersAdditives.IsManualRecipeColorantSelection = true;
            controlBWEffects.IsManualRecipeColorantSelection = true;
            controlColorants.IsManualRecipeColorantSelection = true;
            controlLeftovers.IsManualRecipeColorantSelection = true;

            bool binderRows = false;
            bool pigmentRows = false;
            bool effectPigmentRows = false;
            bool rowLeftGround = false;

            // check which types of colorants exist in colorant set
            tabControlIngredientSource.TabPages.Clear();
            // Maps group IDs to tabs: 0 and 1 give the binders tab, 2 and 4 the
            // black/white/effects tab, 3 the colorants tab, and 5 the leftovers tab; any other ID
            // adds no tab. Because the pages are cleared first, repeated calls never duplicate
            // tabs.
            foreach (CombinatoricsParametersDS.IngredientGroupRow ingGroupRow in CombinatoricsParameters.IngredientGroup)
            {
                switch (ingGroupRow.IngredientGroupID)
                {
                    case 0:
                    case 1:
                        binderRows = true;
                        break;
                    case 2:
                    case 4:
                        pigmentRows = true;
                        break;
                    case 3:
                        effectPigmentRows = true;
                        break;
                    case 5:
                        rowLeftGround = true;
                        break;
                }

            }

            if (binderRows)
            {
                tabControlIngredientSource.TabPages.Add(tabBindersAdditives);
                controlBindersAdditives.RecipeWizardMode = RECIPE_WIZARD_MODE.ManualRecipe;
                controlBindersAdditives.DataSource = CombinatoricsParameters;
            }

            if (pigmentRows)
            {
                tabControlIngredientSource.TabPages.Add(tabBlackWhiteEffects);
                controlBWEffects.RecipeWizardMode = RECIPE_WIZARD_MODE.ManualRecipe;
                controlBWEffects.DataSource = CombinatoricsParameters;
            }

            if (effectPigmentRows)
            {
                tabControlIngredientSource.TabPages.Add(tabColorants);
                controlColorants.RecipeWizardMode = RECIPE_WIZARD_MODE.ManualRecipe;
                controlColorants.DataSource = CombinatoricsParameters;
            }

            if (rowLeftGround)
            {
                tabControlIngredientSource.TabPages.Add(tabLeftovers);
                controlLeftovers.RecipeWizardMode = RECIPE_WIZARD_MODE.ManualRecipe;
                controlLeftovers.DataSource = CombinatoricsParameters;
            }

            // The colorants tab is focused when it exists; otherwise the first added page, in the
            // order binders, black/white/effects, colorants, leftovers, is selected.
            if (effectPigmentRows)
                tabControlIngredientSource.SelectedTabPage = tabColorants;
            else
                tabControlIngredientSource.SelectedTabPageIndex = 0;


            EndUpdate();

            // select formulation type to use
            InitFormulationType();
        }

        /// <summary>
        /// Configures the grid for the current data. The order matters: OnColorantSetChanged sets
        /// formulationType before SetColumnCaptions and UpdateVisibilityOfElements read it, and the
        /// delta columns are filled only after visibility is decided, because UpdateDeltaValues
        /// runs only when a delta column is visible.
        /// </summary>
        public void UpdateManualRecipe()
        {
            if (CombinatoricsParameters == null)
            {
                return;
            }

            if (!DesignMode)
            {
                currentIndustry = ColorantSet.Industry_OID;
                currentInkDisplayType = FormulationParameters.FormulationParameter[0].InkDisplayType;

                OnColorantSetChanged();

                SetColumnCaptions();

                UpdateVisibilityOfElements();
            }

            // With no row flagged InCalculation, the ingredients are treated as a new job.
            // Mandatory ingredients become fixed and included, and every binder row gets 100 in
            // fixConc and in the three ink amount columns, whether or not it is included.
            if (CombinatoricsParameters.InCalculationFlagCount() == 0)
            {
                // this is a new job
                foreach (CombinatoricsParametersDS.IngredientRow row in CombinatoricsParameters.Ingredient)
                {
                    Guid ingredientOid = row.Ingredient_OID;
                    CombinatoricsParametersDS.IngredientRow ingredientRow = CombinatoricsParameters.Ingredient.FindByIngredient_OID(ingredientOid);

                    if (ingredientRow.Mandatory)
                    {
                        row.fix = true;
                        row.InCalculation = true;
                    }

                    if (ingredientRow.IngredientType == (int)IngredientType.Binder)
                    {
                        row.fixConc = 100;
                        row.HeavyInkAmount = 100;
                        row.PasteInkAmount = 100;
                        row.PRInkAmount = 100;
                    }
                }
            }


            // update number formats according to the decimal digits set for lab/withLab
            int noDigitsFormulation = 4;
            int noDigitsConcentration = 4;

            if (CalculationParameters != null)
            {
                noDigitsFormulation = CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
                noDigitsConcentration = CalculationParameters.CalculationParameters[0].NoDigitsConcentration;
            }

            String fStringFormulation = "f" + noDigitsFormulation.ToString();
            String caption1Formulation = "{0:f" + noDigitsFormulation.ToString() + "}";

            String fStringConcentration = "f" + noDigitsConcentration.ToString();
            String caption1Concentration = "{0:f" + noDigitsConcentration.ToString() + "}";

            colFormulationConcentration.DisplayFormat.FormatString = fStringFormulation;
            colFormulationConcentration.SummaryItem.DisplayFormat = caption1Formulation;

            colDeltaFormulation.DisplayFormat.FormatString = fStringFormulation;
            colDeltaFormulation.SummaryItem.DisplayFormat = caption1Formulation;

            colHeavyInkAmount.DisplayFormat.FormatString = fStringFormulation;
            colHeavyInkAmount.SummaryItem.DisplayFormat = caption1Formulation;

            colPRInkAmount.DisplayFormat.FormatString = fStringFormulation;
            colPRInkAmount.SummaryItem.DisplayFormat = caption1Formulation;

            colPasteInkAmount.DisplayFormat.FormatString = fStringFormulation;
            colPasteInkAmount.SummaryItem.DisplayFormat = caption1Formulation;

            colConcentration.DisplayFormat.FormatString = fStringConcentration;
            colConcentration.SummaryItem.DisplayFormat = caption1Concentration;

            colDeltaConc.DisplayFormat.FormatString = fStringConcentration;
            colDeltaConc.SummaryItem.DisplayFormat = caption1Concentration;

            // The mask keeps as many zeros as there are digits; with 3 digits it becomes
            // "######0.000". Substring throws ArgumentOutOfRangeException for a digit count above
            // nine or below zero.
            String editMaskFormulation = "######0." + "000000000".Substring(0, noDigitsFormulation);
            String editMaskConcentration = "######0." + "000000000".Substring(0, noDigitsConcentration);

            repositoryItemSpinEditF.Mask.EditMask = editMaskFormulation;
            repositoryItemSpinEditC.Mask.EditMask = editMaskConcentration;

            // Rounding runs after the formats are set so the stored values match what the grid
            // displays.
            RoundValues();

            if (colDeltaConc.Visible || colDeltaFormulation.Visible)
                UpdateDeltaValues();

            // Int32.MinValue is the handle the handlers in this class treat as "no row focused",
            // so no cell starts out focused.
            gridViewRecipe.FocusedRowHandle = Int32.MinValue;
        }

        /// <summary>
        /// Rounds every Ingredient row's FormulationConcentration to NoDigitsFormulation places and
        /// does nothing when CalculationParameters is null. For example, with 1 digit, 0.25 becomes
        /// 0.3, where the default mode would give 0.2.
        /// </summary>
        private void RoundValues()
        {
            // fix the bug DM61328
            // The round mothed is MidpointRounding.AwayFromZero ( rounding to the nearest away from zero) This is the true regular round.
            // The round mothed is MidpointRounding.ToEven ( rounding to the nearest even number) as in Math.Round default method.
            // Official documentation: Math.Round(Double, Int32) Rounds a double-precision floating-point number to a specified number of fractional digits.

            if (CalculationParameters != null)
            {
                int noDigits = CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
                foreach (CombinatoricsParametersDS.IngredientRow r in CombinatoricsParameters.Ingredient)
                {
                    r.FormulationConcentration = Math.Round(r.FormulationConcentration, noDigits, MidpointRounding.AwayFromZero);
                }
            }
        }

        /// <summary>
        /// Runs whenever the focused row or column changes and retunes the shared formulation spin
        /// editor for that row. The step size is derived from the row's fixConc, with one unit of
        /// the last displayed digit as the smallest allowed step.
        /// </summary>
        private void UpdateMinMaxAndIncrement()
        {
            // fix NayByDev_v2007_Defect_#209
            // update minValue and maxValue of RepositoryItemSpinEditF
            // get current focussed row
            int focusedRowHandle = gridViewRecipe.FocusedRowHandle;
            if (focusedRowHandle != Int32.MinValue)
            {
                // row is selected
                CombinatoricsParametersDS.IngredientRow row = gridViewRecipe.GetDataRow(focusedRowHandle) as CombinatoricsParametersDS.IngredientRow;

                if (row != null)
                {
                    // When selecting 1K ink as colorant there is a NaN in fixConc. This fixConc is read from FormulationRow, but the problem is, that FormulationRow contains a floating point error and an error in fixConc.
                    // This is checked when loading the job, to not care about it here
                    if (!double.IsNaN(row.fixConc) && !double.IsInfinity(row.fixConc))
                    {
                        int noDigitsFormulation = CalculationParameters.CalculationParameters[0].NoDigitsFormulation;

                        // The minimum step is 10^-digits. With 4 digits that is 0.0001; with
                        // fixConc 12.5 the step comes out as 0.2 (see CalcInterval).
                        repositoryItemSpinEditF.Increment = (decimal)CalcInterval(row.fixConc, System.Math.Pow(10.0, -1.0 * noDigitsFormulation));
                    }

                    if (FormulationRow != null)
                    {
                        // Once a formulation row is known, the editor accepts any value from 0 to
                        // 9999999999 and stays enabled.
                        SetRepositoryItemSpinEditF(0, 9999999999, true);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the shared formulation editor's range and its look. Equal bounds force the disabled
        /// state: grey, read-only, unfocusable and without spin buttons, whatever the enabled
        /// argument says.
        /// </summary>
        private void SetRepositoryItemSpinEditF(decimal minValue, decimal maxValue, bool enabled)
        {
            // save new min, max
            repositoryItemSpinEditF.MinValue = minValue;
            repositoryItemSpinEditF.MaxValue = maxValue;

            // disable if min equals max
            if (minValue == maxValue)
                enabled = false;

            // also change appearance of repositoryItemSpinEditF
            if (enabled)
            {
                repositoryItemSpinEditF.Enabled = true;
                repositoryItemSpinEditF.AllowFocused = true;
                repositoryItemSpinEditF.ReadOnly = false;
                repositoryItemSpinEditF.Buttons[0].Visible = true;
                repositoryItemSpinEditF.Appearance.Options.UseBackColor = false;
                repositoryItemSpinEditF.Appearance.BackColor = Color.White;
            }
            else
            {
                repositoryItemSpinEditF.Enabled = false;
                repositoryItemSpinEditF.AllowFocused = false;
                repositoryItemSpinEditF.ReadOnly = true;
                repositoryItemSpinEditF.Buttons[0].Visible = false;
                repositoryItemSpinEditF.Appearance.Options.UseBackColor = true;
                repositoryItemSpinEditF.Appearance.BackColor = Color.LightGray;
            }
        }

        private void gridViewRecipe_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs eventArgs)
        {
            UpdateMinMaxAndIncrement();
        }

        private void gridViewRecipe_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            UpdateMinMaxAndIncrement();
        }

        /// <summary>
        /// Picks a step of about 2% of value, rounded to a 1-2-5-10 series and never below
        /// minimumInterval or 0.0001. The cast to int truncates toward zero, so for interval 0.25
        /// the exponent is -1, force 0.1 and faktor 2.5, which becomes 2 and gives 0.2. For any
        /// interval of 1 or more, faktor lands between 10 and 100 and rounds to 10, giving the
        /// power of ten at or below the interval; for example, interval 37 gives 10.
        /// </summary>
        private static double CalcInterval(double value, double minimumInterval)
        {
            // interval should be about 2% or more
            double interval = Math.Max(value / 50.0, minimumInterval);

            // round to optimal value
            int exponent = (int)Math.Log10(interval) - 1;
            double force = Math.Pow(10.0, exponent);
            double faktor = interval / force;

            // Bands: 1 to 1.5 becomes 1, above 1.5 to below 3.5 becomes 2, up to below 8 becomes
            // 5, and anything else becomes 10.
            if (faktor >= 1.0 && faktor <= 1.5)
                faktor = 1.0;
            else if (faktor > 1.5 && faktor < 3.5)
                faktor = 2.0;
            else if (faktor < 8.0)
                faktor = 5.0;
            else
                faktor = 10.0;

            return Math.Max(faktor * force, 0.0001);
        }

        /// <summary>
        /// Leaving a spin editor replays the value-changed logic, so the delta and absolute values
        /// are synced even if no change event fired for the last value typed.
        /// </summary>
        private void repositoryItemSpinEdit_Leave(object sender, System.EventArgs e)
        {
            repositoryItemSpinEdit_EditValueChanged(sender, e);
        }

        /// <summary>
        /// Re-entrancy guard. Writing the partner column below can raise edit events again, and
        /// while the flag is set those nested calls return at once. The flag is reset at the end of
        /// the handler.
        /// </summary>
        private Boolean withinEditValueChange = false;
        /// <summary>
        /// Keeps each absolute column and its delta column in step for the focused row, using the
        /// sample's SolidRecipe row as the reference and 0 when the sample has no row for that
        /// ingredient. For example, a reference formulation of 10 and an entry of 12 gives
        /// DeltaFormulation 2; entering delta 3 instead sets FormulationConcentration to 13. A
        /// delta-concentration entry writes fixConc, because the concentration column is bound to
        /// fixConc.
        /// </summary>
        private void repositoryItemSpinEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (withinEditValueChange)
                return;

            withinEditValueChange = true;

            // Any edit, even one that changes nothing in the table, marks the combinatorics as
            // manually changed.
            CombinatoricsParameters.ManuallyChanged = true;

            // column changed
            GridColumn col = gridViewRecipe.FocusedColumn;

            // row changed
            int rowHandle = gridViewRecipe.FocusedRowHandle;

            // new cell value
            double value;
            // The value comes from the grid event when the event carries one; otherwise it is read
            // from the SnapSpinEdit that raised the event.
            CellValueChangedEventArgs ev = e as CellValueChangedEventArgs;
            if (ev != null)
                value = (double)ev.Value;
            else
                value = ((SnapSpinEdit)sender).DoubleValue;

            if (rowHandle != Int32.MinValue)
            {
                // a row is selected
                CombinatoricsParametersDS.IngredientRow ingredientRow = gridViewRecipe.GetDataRow(rowHandle) as CombinatoricsParametersDS.IngredientRow;

                // The delta columns exist only after UpdateDeltaValues has added them, so until
                // then edits skip the syncing entirely.
                if (ingredientRow != null && ingredientRow.RowState != DataRowState.Deleted && ingredientRow.Table.Columns.Contains("DeltaFormulation"))
                {
                    SampleDS.SolidRecipeRow physSolidRecipeRow = GetPhysicalSampleSolidRecipeRow(ingredientRow.Ingredient_OID);

                    double concentration = 0;
                    double formulationConcentration = 0;

                    if (physSolidRecipeRow != null)
                    {
                        concentration = physSolidRecipeRow.Concentration;
                        formulationConcentration = physSolidRecipeRow.FormulationConcentration;
                    }

                    if (col == colFormulationConcentration)
                    {
                        ingredientRow["DeltaFormulation"] = value - formulationConcentration;
                    }
                    else if (col == colConcentration)
                    {
                        ingredientRow["DeltaConc"] = value - concentration;
                    }
                    else if (col == colDeltaFormulation)
                    {
                        ingredientRow.FormulationConcentration = formulationConcentration + value;
                    }
                    else if (col == colDeltaConc)
                    {
                        ingredientRow.fixConc = concentration + value;
                    }
                }
            }

            withinEditValueChange = false;
        }

        /// <summary>
        /// Sets the concentration editor's lower bound on entry. In the delta column it is minus
        /// the row's fixConc, so 4.5 gives -4.5, or -100 when no row is focused; the absolute
        /// column gets 0.
        /// </summary>
        private void repositoryItemSpinEditC_Enter(object sender, System.EventArgs e)
        {
            // Set MinValue dynamically depending on the feature
            if (gridViewRecipe.FocusedColumn == this.colDeltaConc)
            {
                decimal val = -100;
                int rowHandle = gridViewRecipe.FocusedRowHandle;
                if (rowHandle != Int32.MinValue) // a row is selected
                {
                    CombinatoricsParametersDS.IngredientRow ingredientRow = gridViewRecipe.GetDataRow(rowHandle) as CombinatoricsParametersDS.IngredientRow;
                    if(ingredientRow != null)
                        val = (decimal)-ingredientRow.fixConc;
                }
                repositoryItemSpinEditC.MinValue = val;
            }
            else
                repositoryItemSpinEditC.MinValue = 0;
        }
        #endregion


        #region Event Handling


        /// <summary>
        /// Commits any open cell edit first so the typed value reaches the row, then runs IsValid
        /// and, when it passes, writes the recipe into PhysicalSample.
        /// </summary>
        public void AcceptData()
        {
            FinishPendingEditor();

            if(!IsValid())
                return;

            CalculatePhysicalSample();
        }

        /// <summary>
        /// Pushes the pending editor value into the data row and closes the editor. Readers of the
        /// Ingredient table must call this first so they see what was typed.
        /// </summary>
        private void FinishPendingEditor()
        {
            gridViewRecipe.RefreshEditor(false);
            gridViewRecipe.CloseEditor();
        }

        /// <summary>
        /// The colour column is painted by a helper. Paste concentrations of exactly zero are left
        /// blank by marking the draw as handled; DBNull is tested first because the cast to double
        /// would fail on it.
        /// </summary>
        private void gridViewRecipe_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == colDisplayColor)
            {
                DevExpressHelperWin.DrawColorPreview(e);
            }
            else if (e.Column == colPasteConc)
            {
                if(e.CellValue != System.DBNull.Value && (double)e.CellValue == 0.0)
                    e.Handled = true; // don't draw zero
            }
        }

        /// <summary>
        /// Two hit infos match only when both are non-null and agree on every area flag, the row
        /// handle and the column. Two nulls give false. This static overload takes priority over
        /// object.Equals for these calls in the class.
        /// </summary>
        public static bool Equals(GridHitInfo hitInfo1, GridHitInfo hitInfo2)
        {
            if(hitInfo1 == null || hitInfo2 == null)
                return false;
            if(hitInfo1.InColumn != hitInfo2.InColumn ||
                hitInfo1.InFilterPanel != hitInfo2.InFilterPanel ||
                hitInfo1.InGroupColumn != hitInfo2.InGroupColumn ||
                hitInfo1.InGroupPanel != hitInfo2.InGroupPanel ||
                hitInfo1.InRow != hitInfo2.InRow ||
                hitInfo1.InRowCell != hitInfo2.InRowCell ||
                hitInfo1.IsValid != hitInfo2.IsValid)
            {
                return false;
            }

            if(hitInfo1.RowHandle != hitInfo2.RowHandle || hitInfo1.Column != hitInfo2.Column)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Records where the press landed so MouseUp can require a full click on one element.
        /// </summary>
        private void gridViewRecipe_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if(view != null)
                lastMouseDownHitInfo = view.CalcHitInfo(new Point(e.X,e.Y));
        }


        /// <summary>
        /// Handles clicks on the fix and remove columns, which are set as non-editable so that only
        /// this handler changes them. The click counts only when press and release hit the same
        /// element and the view has rows.
        /// </summary>
        private void gridViewRecipe_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if(view == null)
            {
                gridViewRecipe.UpdateTotalSummary();
                lastMouseDownHitInfo = null;
                return;
            }

            GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
            if((hitInfo == null) || (hitInfo.Column == null) || (hitInfo.Column.Name == null))
                return;
            //MouseUp is valid if there was already a corresponding MouseDown on the exactly same gui element
            if((lastMouseDownHitInfo == null) || !Equals(lastMouseDownHitInfo, hitInfo))
                return;

            if(view.RowCount == 0)
                return;

            FinishPendingEditor();

            // Clicking the fix column header toggles all included rows together: the new value is
            // the inverse of the fix flag at row handle 0, and false when that row cannot be read.
            if(hitInfo.InColumnPanel && hitInfo.Column == colFix)
            {
                CombinatoricsParametersDS.IngredientRow firstRow = view.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow;
                bool newFixValue = (firstRow != null) && !firstRow.fix;
                for(int i = 0; i < view.DataRowCount; ++i)
                {
                    CombinatoricsParametersDS.IngredientRow row = view.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                    if((row != null) && row.InCalculation)
                    {
                        row.fix = newFixValue;
                    }
                }
            }

            // The remove button resets the row rather than deleting it. Clearing InCalculation
            // makes the grid filter hide it, and its amounts and flags go back to zero and false.
            if (hitInfo.InRowCell && (hitInfo.Column == colRemove))
            {
                CombinatoricsParametersDS.IngredientRow row = view.GetDataRow(hitInfo.RowHandle) as CombinatoricsParametersDS.IngredientRow;
                if(row != null)
                {
                    // set row to normal, i.e. not fixed, not inCalculation etc.
                    row.fix = false;
                    row.Pot1 = false;
                    row.Pot2 = false;
                    row.Pot3 = false;
                    row.InCalculation = false;
                    row.Mandatory = false;
                    row.fixConc = 0;
                    row.FormulationConcentration = 0;
                }

                //  ... redraw repositories to remove change indicators and to update FooterRow.

                //fix DevExpress 1.3 Bug, some rows remain highlighted
                gridViewRecipe.ClearSelection();

                //Note: doubleclick invokes two mouse down events. This means the following statements will inevitably
                //invoke the three statements above twice, bacause the dbl click clears the focused cell.
                //Moving back and forward from grid end forces repaint of changed cells, it can be done multiple times
                //without harming anybody.
                int moveDirection = gridViewRecipe.IsFirstRow ? 1 : -1; //default, move down is two rows are there, else up
                gridViewRecipe.MoveBy(moveDirection); // is moved, initiates redraw
                gridViewRecipe.MoveBy(-moveDirection); //move back to correct cell again

                ScaleOneRow(); // update Add All For Colorant
                IsValid(); // validate now
                CombinatoricsParameters.ManuallyChanged = true; // to concentration sum changed
            }

            // A click in a fix cell toggles that row's flag. The grid refreshes the current row so
            // the footer sums and change marks update.
            if(hitInfo.InRowCell && (hitInfo.Column == colFix))
            {
                CombinatoricsParametersDS.IngredientRow colorantRow = view.GetDataRow(hitInfo.RowHandle) as CombinatoricsParametersDS.IngredientRow;

                if(colorantRow != null)
                {
                    colorantRow.fix = !colorantRow.fix;
                }

                CombinatoricsParameters.ManuallyChanged = true;

                //redraw repositories to remove change indicators and to update FooterRow.
                gridViewRecipe.UpdateCurrentRow();
            }
            gridViewRecipe.UpdateTotalSummary();
            lastMouseDownHitInfo = null;
        }



        /// <summary>
        /// Only refreshes the grid footer totals.
        /// </summary>
        private void ScaleOneRow()
        {
            gridViewRecipe.UpdateTotalSummary();
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Returns the amount column that holds the recipe quantities. Only inks switch to
        /// HeavyInkAmount, PasteInkAmount or PRInkAmount by display type; every other industry, and
        /// any unlisted ink type, uses FormulationConcentration.
        /// </summary>
        private String GetDataColumnName()
        {
            string dataColumnName = "FormulationConcentration";

            if (currentIndustry == INDUSTRY_GUID.INKS)
            {
                switch (currentInkDisplayType)
                {
                    case ((int)INK_DISPLAY_TYPE.HeavyInk):
                        dataColumnName = "HeavyInkAmount";
                        break;

                    case ((int)INK_DISPLAY_TYPE.PasteInk):
                        dataColumnName = "PasteInkAmount";
                        break;

                    case ((int)INK_DISPLAY_TYPE.PrintReadyInk):
                        dataColumnName = "PRInkAmount";
                        break;
                }
            }

            return dataColumnName;
        }

        /// <summary>
        /// Suspends redraw of the grid and all four selection controls. Every call needs a matching
        /// EndUpdate, or those controls stop repainting.
        /// </summary>
        private void BeginUpdate()
        {
            gridControlRecipe.BeginUpdate();
            controlBindersAdditives.BeginUpdate();
            controlBWEffects.BeginUpdate();
            controlColorants.BeginUpdate();
            controlLeftovers.BeginUpdate();

        }

        private void EndUpdate()
        {
            gridControlRecipe.EndUpdate();
            controlBindersAdditives.EndUpdate();
            controlBWEffects.EndUpdate();
            controlColorants.EndUpdate();
            controlLeftovers.EndUpdate();
        }

        /// <summary>
        /// Requires FormulationParameters with at least one row. It stores both the row and its
        /// type, which later drive captions, visibility and the shot scaling on accept.
        /// </summary>
        private void InitFormulationType()
        {
            FormulationRow = FormulationParameters.FormulationParameter[0];
            formulationType = (FORMULATION_TYPE)FormulationRow.FormulationType;
        }

        /// <summary>
        /// Hides every amount and delta column and then shows one set. Inks show the single ink
        /// amount column for the display type. Paints, coatings and plastics show the formulation
        /// column, show concentration when ShowSolids is set, and show the formulation delta only
        /// when the sample's formulation type is set and equals formulationType. Other industries
        /// show none of these columns.
        /// </summary>
        private void UpdateVisibilityOfElements()
        {
            // hide all columns at first
            colFix.Visible = false;
            colConcentration.Visible = false;
            colFormulationConcentration.Visible = false;
            colHeavyInkAmount.Visible = false;
            colPasteInkAmount.Visible = false;
            colPRInkAmount.Visible = false;
            colDeltaConc.Visible = false;
            colDeltaFormulation.Visible = false;

            // decide which columns to show
            if (INDUSTRY_GUID.INKS == currentIndustry)
            {
                switch (currentInkDisplayType)
                {
                    case ((int)INK_DISPLAY_TYPE.HeavyInk):
                        colHeavyInkAmount.Visible = true;
                        break;
                    case ((int)INK_DISPLAY_TYPE.PasteInk):
                        colPasteInkAmount.Visible = true;
                        break;
                    case ((int)INK_DISPLAY_TYPE.PrintReadyInk):
                        colPRInkAmount.Visible = true;
                        break;
                }
            }
            else if ((INDUSTRY_GUID.PAINTS_COATINGS == currentIndustry)
                || (INDUSTRY_GUID.PLASTICS == currentIndustry))
            {
                if (CalculationParameters.CalculationParameters[0].ShowSolids)
                {
                    colConcentration.Visible = true;
                }

                colFormulationConcentration.Visible = true;

                // diff column only if colorant set and sample have formulation type defined, and if they are the same
                if (!PhysicalSample.Sample[0].IsFormulationTypeNull())
                    colDeltaFormulation.Visible = (int)formulationType == PhysicalSample.Sample[0].FormulationType;
            }
        }

        /// <summary>
        /// Looks up the sample's solid-recipe row for an ingredient. Callers treat a null result as
        /// zero reference amounts.
        /// </summary>
        private SampleDS.SolidRecipeRow GetPhysicalSampleSolidRecipeRow(Guid ingredientOid)
        {
            return PhysicalSample.GetSolidRecipeRow(ingredientOid);
        }

        /// <summary>
        /// Adds the four helper columns only when they are missing, so repeated calls are harmless,
        /// then refills them for every row. Each delta is the row's value minus the sample's:
        /// fixConc against VolumetricContent (or 0 when null) in volumetric mode and against
        /// Concentration otherwise, and FormulationConcentration against the sample's
        /// FormulationConcentration. Null row values leave that delta cell untouched.
        /// </summary>
        private void UpdateDeltaValues()
        {
            // add columns
            DataColumnCollection columns = CombinatoricsParameters.Ingredient.Columns;

            if (!columns.Contains("DeltaConc"))
                columns.Add("DeltaConc", typeof(double));

            if (!columns.Contains("DeltaFormulation"))
                columns.Add("DeltaFormulation", typeof(double));

            if (!columns.Contains("PhysicalConc"))
                columns.Add("PhysicalConc", typeof(double));

            if (!columns.Contains("PhysicalFormulation"))
                columns.Add("PhysicalFormulation", typeof(double));

            // fill columns
            foreach (CombinatoricsParametersDS.IngredientRow ingredientRow in CombinatoricsParameters.Ingredient)
            {
                double concentration = 0;
                double formulation = 0;

                SampleDS.SolidRecipeRow physSolidRecipeRow = GetPhysicalSampleSolidRecipeRow(ingredientRow.Ingredient_OID);
                if (physSolidRecipeRow != null)
                {
                    formulation = physSolidRecipeRow.FormulationConcentration;

                    if (CalculationParameters.CalculationParameters[0].Volumetric)
                        concentration = physSolidRecipeRow.VolumetricContent ?? 0;
                    else
                        concentration = physSolidRecipeRow.Concentration;
                }

                if (!ingredientRow.IsfixConcNull())
                    ingredientRow["DeltaConc"] = ingredientRow.fixConc - concentration;

                if (!ingredientRow.IsFormulationConcentrationNull())
                    ingredientRow["DeltaFormulation"] = ingredientRow.FormulationConcentration - formulation;

                ingredientRow["PhysicalConc"] = concentration;
                ingredientRow["PhysicalFormulation"] = formulation;
            }
        }

        /// <summary>
        /// Builds column headers from localised literals for formulationType. Shots only sets the
        /// formulation and concentration captions. Only Volume and the default branch set the three
        /// ink captions; every other case leaves earlier captions in place.
        /// </summary>
        private void SetColumnCaptions()
        {
            Selratia.Localization.Abstractions.Literals Literals = Selratia.Localization.Abstractions.Literals.Instance;

            switch (formulationType)
            {
                case FORMULATION_TYPE.PigmentRatio:
                    colFormulationConcentration.Caption = "[" + Literals.GetLiteral("RATIO") + "]";
                    colConcentration.Caption = "[%]";
                    colDeltaConc.Caption = "[Δ%]";
                    colDeltaFormulation.Caption = "[Δ" + Literals.GetLiteral("RATIO") + "]";
                    break;

                case FORMULATION_TYPE.Masterbatch:
                    colFormulationConcentration.Caption = Literals.GetLiteral("MASTERBATCH_ABBREV") + "[" + Literals.GetLiteral("WEIGHT") + "]";
                    colConcentration.Caption = "[%]";
                    colDeltaConc.Caption = "[Δ%]";
                    colDeltaFormulation.Caption = "[Δ" + Literals.GetLiteral("WEIGHT") + "]";
                    break;

                case FORMULATION_TYPE.PASTE:
                    colFormulationConcentration.Caption = Literals.GetLiteral("PASTE") + "[" + Literals.GetLiteral("WEIGHT") + "]";
                    colConcentration.Caption = "[%]";
                    colDeltaConc.Caption = "[Δ%]";
                    colDeltaFormulation.Caption = "[Δ" + Literals.GetLiteral("WEIGHT") + "]";
                    break;

                case FORMULATION_TYPE.Volume:
                    colFormulationConcentration.Caption = "[" + Literals.GetLiteral("VOLUME") + "]";
                    colConcentration.Caption = "[%]";
                    colDeltaConc.Caption = "[Δ%]";
                    colDeltaFormulation.Caption = "[Δ" + Literals.GetLiteral("VOLUME") + "]";
                    colPasteInkAmount.Caption = Literals.GetLiteral("PASTE") + "[" + Literals.GetLiteral("VOLUME") + "]";
                    colHeavyInkAmount.Caption = Literals.GetLiteral("HEAVY_INK_SHORTCUT") + "[" + Literals.GetLiteral("VOLUME") + "]";
                    colPRInkAmount.Caption = Literals.GetLiteral("PRINT_READY_INK_SHORTCUT") + "[" + Literals.GetLiteral("VOLUME") + "]";
                    break;

                case FORMULATION_TYPE.Shots:
                    colFormulationConcentration.Caption = "[" + Literals.GetLiteral("SHOTS") + "]";
                    colConcentration.Caption = "[%]";
                    break;

                default:
                    colFormulationConcentration.Caption = "[" + Literals.GetLiteral("WEIGHT") + "]";
                    colConcentration.Caption = "[%]";
                    colDeltaConc.Caption = "[Δ%]";
                    colDeltaFormulation.Caption = "[Δ" + Literals.GetLiteral("WEIGHT") + "]";
                    colPasteInkAmount.Caption = Literals.GetLiteral("PASTE") + "[" + Literals.GetLiteral("WEIGHT") + "]";
                    colHeavyInkAmount.Caption = Literals.GetLiteral("HEAVY_INK_SHORTCUT") + "[" + Literals.GetLiteral("WEIGHT") + "]";
                    colPRInkAmount.Caption = Literals.GetLiteral("PRINT_READY_INK_SHORTCUT") + "[" + Literals.GetLiteral("WEIGHT") + "]";
                    break;
            }
        }

        /// <summary>
        /// Take the colorant set, ingredient list and the combinatorics from the colorant set, and put them into the working physical sample
        /// </summary>
        private void CalculatePhysicalSample()
        {
            // scale weight enough to fix everything for shots
            if (formulationType == FORMULATION_TYPE.Shots) 
            {
                // For shots, the volume is scaled by shot volume / 1000 / shot fraction. For
                // example, 100 and 0.5 give 0.2, so a volume of 50 becomes 10.
                double mindestmenge = FormulationRow.ShotVolume / 1000.0 / FormulationRow.ShotFraction;
                FormulationRow.Volume *= mindestmenge;
            }

            // Steps run in order: fix every row, compute the solids weight on a temporary sample,
            // write the ingredients into PhysicalSample, and finally store the weight as both the
            // batch amount and the formulation weight.
            CombinatoricsParametersBO cp = CombinatoricsParameters;

            // fix all ingredients (otherwise CalculateBatch may change them)
            foreach (CombinatoricsParametersDS.IngredientRow row in cp.Ingredient)
            {
                row.fix = true;
            }

            double weight = CalculateSolids(cp, FormulationParameters);

            cp.ToSampleBo(PhysicalSample, FormulationParameters, ColorantSet, CalculationParameters.CalculationParameters[0].Volumetric);
            
            PhysicalSample.Sample[0].BatchAmount = weight;
            formulationParameters.FormulationParameter[0].Weight = weight;
        }

        /// <summary>
        /// Calculate weight in grams
        /// </summary>
        /// <param name="cP">CombinatoricsParameters</param>
        /// <param name="fP">actual formulation type from formulation parameter</param>
        /// <returns>weight in grams</returns>
        private double CalculateSolids(CombinatoricsParametersBO cP, FormulationParametersBO fP)
        {
            SampleBO sampleBO = new SampleBO();
            cP.ToSampleBo(sampleBO, fP, ColorantSet, CalculationParameters.CalculationParameters[0].Volumetric);
            ((IFormulation)new Formulation(ColorantSet)).CalculateSolids(sampleBO, fP, CalculationParameters.CalculationParameters[0].Volumetric);

            String dataColumnName = GetDataColumnName();
            DataColumn column = sampleBO.SolidRecipe.Columns[dataColumnName];
            if (currentIndustry == INDUSTRY_GUID.INKS)
            {
                double inkSum = sampleBO.GetTotalAmount(column);
                sampleBO.ScaleInkTo(inkSum, column);
            }

            double sum = sampleBO.GetTotalAmount(column);

            //now set everything to the values the user has chosen
            cP.InitWithRecipeDs(IndustryTypeSafe.FromGuid(ColorantSet.Industry_OID), sampleBO, calculationParameters.CalculationParameters[0].Volumetric);

            return sum;
        }

        #endregion

        #region Validating

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Scans the grid's visible row handles, so rows hidden by the InCalculation filter are
        /// never found. It returns the first row of the given type, or null.
        /// </summary>
        private CombinatoricsParametersDS.IngredientRow GetFirstIngredientRow(IngredientType ingredientType)
        {
            for (Int32 i = 0; i < gridViewRecipe.RowCount; ++i)
            {
                CombinatoricsParametersDS.IngredientRow row = gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                if ((row != null) && (row.IngredientType == (Int32)ingredientType))
                {
                    return row;
                }
            }
            return null;
        }


        /// <summary>
        /// Hooked to customValidatorBinderRequired: the grid passes only when it shows at least one
        /// binder or leftover row.
        /// </summary>
        private void customValidatorBinderOrLeftOverRequired_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = GetFirstIngredientRow(IngredientType.Binder) != null || GetFirstIngredientRow(IngredientType.Leftover) != null;
        }

        private void customValidatorSumOfPigments_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            // The loop looks for a colorant, white or leftover row whose formulation amount is
            // above zero and stops at the first one it finds.
            e.Valid = false;
            // look for pigment
            for (Int32 i = 0; i < gridViewRecipe.RowCount; ++i)
            {

                CombinatoricsParametersDS.IngredientRow row = gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                if (row != null)
                {
                    if ((row.IngredientType == (Int32)IngredientType.Colorant) ||
                        (row.IngredientType == (Int32)IngredientType.White) ||
                        (row.IngredientType == (Int32)IngredientType.Leftover))
                    {

                        if (row.FormulationConcentration > 0)
                        {
                            e.Valid = true;
                            break;
                        }
                    }
                }
            }
            e.Valid = true;
        }
        /// <summary>
        /// Fails as soon as any visible row has a negative formulation amount; an empty grid
        /// passes.
        /// </summary>
        private void noNegativValuesValidator_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;
            for (Int32 i = 0; i < gridViewRecipe.RowCount; ++i)
            {
                CombinatoricsParametersDS.IngredientRow row = gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                if ((row != null) &&
                    (row.FormulationConcentration < 0))
                {
                    e.Valid = false;
                    break;
                }
            }
        }

        #endregion


        #region Formulation Amount Specific

        /// <summary>
        /// Totals the chosen amount column over every Ingredient row, including rows the grid
        /// hides, along with subtotals for binder plus leftover rows and for white rows in the
        /// white colour group. Each row must hold a value in that column, because the cell is
        /// unboxed straight to double.
        /// </summary>
        internal double GetFormulationAmount(FormulationParametersDS.FormulationParameterRow formulationParameterRow)
        {
            double totalFormulation = 0;
            double binFormulation = 0;
            double whiteFormulation = 0;
            double sumFormulation = 0;

            // common for all formulation types: totalFormulation
            DataColumn column = CombinatoricsParameters.Ingredient.FormulationConcentrationColumn;
            // The column is chosen from the passed row's ink display type when the colorant set is
            // for inks; otherwise FormulationConcentration is used.
            if (ColorantSet.IsInks)
            {
                switch (formulationParameterRow.InkDisplayType)
                {
                    case (int)INK_DISPLAY_TYPE.HeavyInk:
                        column = CombinatoricsParameters.Ingredient.HeavyInkAmountColumn;
                        break;
                    case (int)INK_DISPLAY_TYPE.PasteInk:
                        column = CombinatoricsParameters.Ingredient.PasteInkAmountColumn;
                        break;
                    case (int)INK_DISPLAY_TYPE.PrintReadyInk:
                        column = CombinatoricsParameters.Ingredient.PRInkAmountColumn;
                        break;
                }
            }
            foreach (CombinatoricsParametersDS.IngredientRow ingredientRow in CombinatoricsParameters.Ingredient)
            {
                totalFormulation += (double)ingredientRow[column];
                if (ingredientRow.IngredientType == (int)IngredientType.Binder
                    || ingredientRow.IngredientType == (int)IngredientType.Leftover)
                {
                    binFormulation += (double)ingredientRow[column];
                }
                if (ingredientRow.IngredientType == (int)IngredientType.White
                    && ingredientRow.ColorGroup == (int)ColorGroup.White)
                {
                    whiteFormulation += (double)ingredientRow[column];
                }
            }

            // For example, with binder 60, white 20 and colorant 20: Weight or Volume without PHR
            // gives 100, PHR gives 60, and PHR with binder and white combined gives 80. Shots with
            // volume 100 and fraction 0.5 gives 0.2 * 100 = 20. FT_PERCENT and any unlisted type
            // return 0.
            switch ((FORMULATION_TYPE)formulationParameterRow.FormulationType)
            {
                case FORMULATION_TYPE.Masterbatch:
                case FORMULATION_TYPE.PASTE:
                    sumFormulation = totalFormulation;
                    break;
                case FORMULATION_TYPE.Shots:
                    //Shot volume is in ml -> 1/1000 l , fraction is given in percent
                    sumFormulation = formulationParameterRow.ShotVolume/1000.0/formulationParameterRow.ShotFraction*totalFormulation;
                    break;
                case FORMULATION_TYPE.Weight:
                case FORMULATION_TYPE.Volume:
                    if (formulationParameterRow.IsPHR)
                    {
                        if (formulationParameterRow.IsBinderAndWhiteCombined)
                        {
                            sumFormulation = binFormulation + whiteFormulation;
                        }
                        else
                            sumFormulation = binFormulation;
                    }
                    else
                        sumFormulation = totalFormulation;
                    break;
                case FORMULATION_TYPE.FT_PERCENT:
                    break;
            }
            return sumFormulation;
        }

        #endregion

        #region Component Designer generated code

        private DevExpress.XtraGrid.GridControl gridControlRecipe;
        private DevExpress.XtraGrid.Columns.GridColumn colConcentration;
        private DevExpress.XtraGrid.Columns.GridColumn colIngredient;
        private DevExpress.XtraGrid.Columns.GridColumn colFix;
        private DevExpress.XtraGrid.Columns.GridColumn colPasteConc;
        private DevExpress.XtraTab.XtraTabPage tabBindersAdditives;
        private DevExpress.XtraTab.XtraTabPage tabBlackWhiteEffects;
        private DevExpress.XtraTab.XtraTabPage tabColorants;
        private DevExpress.XtraTab.XtraTabPage tabLeftovers;
        private ColorantSelectionContainerControl controlBindersAdditives;
        private ColorantSelectionContainerControl controlColorants;
        private ColorantSelectionContainerControl controlBWEffects;
        private ColorantSelectionContainerControl controlLeftovers;
        private DevExpress.XtraTab.XtraTabControl tabControlIngredientSource;
        private DevExpress.XtraGrid.Columns.GridColumn colInCalculation;
        private DevExpress.XtraGrid.Columns.GridColumn colDisplayColor;
        private DevExpress.XtraEditors.GroupControl groupBox;
        private DevExpress.XtraGrid.Columns.GridColumn colFormulationConcentration;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditIngredient;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit doubleInputCellEditor;
        private CustomValidator customValidatorBinderRequired;
        private ContainerValidator containerValidatorManuelRecipeInputForm;
        private CustomValidator customValidatorSumOfPigments;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewRecipe;
        private DevExpress.XtraGrid.Columns.GridColumn colHeavyInkAmount;
        private DevExpress.XtraGrid.Columns.GridColumn colPasteInkAmount;
        private DevExpress.XtraGrid.Columns.GridColumn colSequence;
        private DevExpress.XtraGrid.Columns.GridColumn colPRInkAmount;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControlManualRecipe;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditRemove;
        private DevExpress.XtraGrid.Columns.GridColumn colRemove;
        private CustomValidator noNegativValuesValidator;
        private RepositoryItemSnapSpinEdit repositoryItemSpinEditF;
        private RepositoryItemSnapSpinEdit repositoryItemSpinEditC;
        private DevExpress.XtraGrid.Columns.GridColumn colDeltaConc;
        private DevExpress.XtraGrid.Columns.GridColumn colDeltaFormulation;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditFixed;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Disposes the component container when disposing; the child controls go through the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. It builds the grid with fourteen columns sorted by Sequence, binds the
        /// concentration column to fixConc, and shares one formulation spin editor among the
        /// formulation, ink and formulation-delta columns and one concentration editor between the
        /// two concentration columns. It also creates the four tab pages with their selection
        /// filters, attaches the three validators to the grid, and hooks the grid, editor and Load
        /// events.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualRecipeInputControl));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            this.splitContainerControlManualRecipe = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridControlRecipe = new DevExpress.XtraGrid.GridControl();
            this.gridViewRecipe = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colDisplayColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.doubleInputCellEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colIngredient = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEditIngredient = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colFix = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEditFixed = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colConcentration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditC = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
            this.colFormulationConcentration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditF = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
            this.colHeavyInkAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPasteInkAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPRInkAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDeltaConc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDeltaFormulation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRemove = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEditRemove = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.colSequence = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPasteConc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInCalculation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tabControlIngredientSource = new DevExpress.XtraTab.XtraTabControl();
            this.tabBindersAdditives = new DevExpress.XtraTab.XtraTabPage();
            this.controlBindersAdditives = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.tabColorants = new DevExpress.XtraTab.XtraTabPage();
            this.controlColorants = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.tabBlackWhiteEffects = new DevExpress.XtraTab.XtraTabPage();
            this.controlBWEffects = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.tabLeftovers = new DevExpress.XtraTab.XtraTabPage();
            this.controlLeftovers = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.groupBox = new DevExpress.XtraEditors.GroupControl();
            this.containerValidatorManuelRecipeInputForm = new Selratia.Ui.Validators.ContainerValidator();
            this.customValidatorBinderRequired = new Selratia.Ui.Validators.CustomValidator();
            this.customValidatorSumOfPigments = new Selratia.Ui.Validators.CustomValidator();
            this.noNegativValuesValidator = new Selratia.Ui.Validators.CustomValidator();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlManualRecipe)).BeginInit();
            this.splitContainerControlManualRecipe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRecipe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInputCellEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditIngredient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFixed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlIngredientSource)).BeginInit();
            this.tabControlIngredientSource.SuspendLayout();
            this.tabBindersAdditives.SuspendLayout();
            this.tabColorants.SuspendLayout();
            this.tabBlackWhiteEffects.SuspendLayout();
            this.tabLeftovers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox)).BeginInit();
            this.groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorBinderRequired)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorSumOfPigments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.noNegativValuesValidator)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControlManualRecipe
            // 
            resources.ApplyResources(this.splitContainerControlManualRecipe, "splitContainerControlManualRecipe");
            this.splitContainerControlManualRecipe.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            this.splitContainerControlManualRecipe.Horizontal = false;
            this.splitContainerControlManualRecipe.Name = "splitContainerControlManualRecipe";
            this.splitContainerControlManualRecipe.Panel1.Controls.Add(this.gridControlRecipe);
            this.splitContainerControlManualRecipe.Panel1.MinSize = 100;
            resources.ApplyResources(this.splitContainerControlManualRecipe.Panel1, "splitContainerControlManualRecipe.Panel1");
            this.splitContainerControlManualRecipe.Panel2.Controls.Add(this.tabControlIngredientSource);
            this.splitContainerControlManualRecipe.Panel2.MinSize = 100;
            resources.ApplyResources(this.splitContainerControlManualRecipe.Panel2, "splitContainerControlManualRecipe.Panel2");
            this.splitContainerControlManualRecipe.SplitterPosition = 171;
            // 
            // gridControlRecipe
            // 
            resources.ApplyResources(this.gridControlRecipe, "gridControlRecipe");
            this.gridControlRecipe.MainView = this.gridViewRecipe;
            this.gridControlRecipe.Name = "gridControlRecipe";
            this.gridControlRecipe.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.doubleInputCellEditor,
            this.repositoryItemTextEditIngredient,
            this.repositoryItemButtonEditRemove,
            this.repositoryItemSpinEditF,
            this.repositoryItemSpinEditC,
            this.repositoryItemCheckEditFixed});
            this.gridControlRecipe.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewRecipe});
            // 
            // gridViewRecipe
            // 
            this.gridViewRecipe.Appearance.FocusedCell.BackColor2 = System.Drawing.SystemColors.Window;
            this.gridViewRecipe.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Window;
            this.gridViewRecipe.Appearance.FocusedRow.BackColor2 = System.Drawing.SystemColors.Window;
            this.gridViewRecipe.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridViewRecipe.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridViewRecipe.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridViewRecipe.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.Window;
            this.gridViewRecipe.Appearance.HideSelectionRow.BackColor2 = System.Drawing.SystemColors.Window;
            this.gridViewRecipe.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridViewRecipe.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridViewRecipe.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridViewRecipe.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Window;
            this.gridViewRecipe.Appearance.SelectedRow.BackColor2 = System.Drawing.SystemColors.Window;
            this.gridViewRecipe.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridViewRecipe.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridViewRecipe.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridViewRecipe.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDisplayColor,
            this.colIngredient,
            this.colFix,
            this.colConcentration,
            this.colFormulationConcentration,
            this.colHeavyInkAmount,
            this.colPasteInkAmount,
            this.colPRInkAmount,
            this.colDeltaConc,
            this.colDeltaFormulation,
            this.colRemove,
            this.colSequence,
            this.colPasteConc,
            this.colInCalculation});
            this.gridViewRecipe.GridControl = this.gridControlRecipe;
            resources.ApplyResources(this.gridViewRecipe, "gridViewRecipe");
            this.gridViewRecipe.Name = "gridViewRecipe";
            this.gridViewRecipe.OptionsCustomization.AllowFilter = false;
            this.gridViewRecipe.OptionsCustomization.AllowGroup = false;
            this.gridViewRecipe.OptionsCustomization.AllowSort = false;
            this.gridViewRecipe.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewRecipe.OptionsMenu.EnableColumnMenu = false;
            this.gridViewRecipe.OptionsMenu.EnableFooterMenu = false;
            this.gridViewRecipe.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewRecipe.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewRecipe.OptionsView.ShowFooter = true;
            this.gridViewRecipe.OptionsView.ShowGroupPanel = false;
            this.gridViewRecipe.OptionsView.ShowIndicator = false;
            this.gridViewRecipe.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSequence, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewRecipe.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewRecipe_FocusedRowChanged);
            this.gridViewRecipe.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.gridViewRecipe_FocusedColumnChanged);
            this.gridViewRecipe.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewRecipe_CustomDrawCell);
            this.gridViewRecipe.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewRecipe_MouseUp);
            this.gridViewRecipe.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewRecipe_MouseDown);
            // 
            // colDisplayColor
            // 
            this.colDisplayColor.ColumnEdit = this.doubleInputCellEditor;
            this.colDisplayColor.FieldName = "DisplayColorOverWhiteBlack";
            this.colDisplayColor.Name = "colDisplayColor";
            this.colDisplayColor.OptionsColumn.AllowEdit = false;
            this.colDisplayColor.OptionsColumn.AllowFocus = false;
            this.colDisplayColor.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDisplayColor.OptionsColumn.AllowMove = false;
            this.colDisplayColor.OptionsColumn.AllowSize = false;
            this.colDisplayColor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDisplayColor.OptionsColumn.FixedWidth = true;
            this.colDisplayColor.OptionsColumn.ReadOnly = true;
            this.colDisplayColor.OptionsColumn.ShowInCustomizationForm = false;
            this.colDisplayColor.OptionsFilter.AllowFilter = false;
            this.colDisplayColor.Tag = "";
            resources.ApplyResources(this.colDisplayColor, "colDisplayColor");
            // 
            // doubleInputCellEditor
            // 
            resources.ApplyResources(this.doubleInputCellEditor, "doubleInputCellEditor");
            this.doubleInputCellEditor.DisplayFormat.FormatString = "f4";
            this.doubleInputCellEditor.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.doubleInputCellEditor.EditFormat.FormatString = "f6";
            this.doubleInputCellEditor.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.doubleInputCellEditor.Name = "doubleInputCellEditor";
            // 
            // colIngredient
            // 
            this.colIngredient.ColumnEdit = this.repositoryItemTextEditIngredient;
            this.colIngredient.FieldName = "Name";
            this.colIngredient.MinWidth = 150;
            this.colIngredient.Name = "colIngredient";
            this.colIngredient.OptionsColumn.AllowEdit = false;
            this.colIngredient.OptionsColumn.AllowFocus = false;
            this.colIngredient.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredient.OptionsColumn.AllowMove = false;
            this.colIngredient.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredient.OptionsColumn.ReadOnly = true;
            this.colIngredient.OptionsColumn.ShowInCustomizationForm = false;
            this.colIngredient.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.colIngredient, "colIngredient");
            // 
            // repositoryItemTextEditIngredient
            // 
            this.repositoryItemTextEditIngredient.Appearance.Options.UseTextOptions = true;
            this.repositoryItemTextEditIngredient.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.repositoryItemTextEditIngredient.AppearanceDisabled.ForeColor = System.Drawing.SystemColors.WindowText;
            this.repositoryItemTextEditIngredient.AppearanceDisabled.Options.UseForeColor = true;
            this.repositoryItemTextEditIngredient.AppearanceDisabled.Options.UseTextOptions = true;
            this.repositoryItemTextEditIngredient.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.repositoryItemTextEditIngredient, "repositoryItemTextEditIngredient");
            this.repositoryItemTextEditIngredient.Name = "repositoryItemTextEditIngredient";
            // 
            // colFix
            // 
            this.colFix.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colFix.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colFix.AppearanceHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.colFix.AppearanceHeader.Options.UseBackColor = true;
            this.colFix.AppearanceHeader.Options.UseFont = true;
            this.colFix.AppearanceHeader.Options.UseForeColor = true;
            this.colFix.AppearanceHeader.Options.UseTextOptions = true;
            this.colFix.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colFix, "colFix");
            this.colFix.ColumnEdit = this.repositoryItemCheckEditFixed;
            this.colFix.FieldName = "fix";
            this.colFix.MinWidth = 40;
            this.colFix.Name = "colFix";
            this.colFix.OptionsColumn.AllowEdit = false;
            this.colFix.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colFix.OptionsColumn.AllowMove = false;
            this.colFix.OptionsColumn.AllowSize = false;
            this.colFix.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colFix.OptionsColumn.FixedWidth = true;
            this.colFix.OptionsColumn.ReadOnly = true;
            this.colFix.OptionsColumn.ShowInCustomizationForm = false;
            this.colFix.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemCheckEditFixed
            // 
            resources.ApplyResources(this.repositoryItemCheckEditFixed, "repositoryItemCheckEditFixed");
            this.repositoryItemCheckEditFixed.Name = "repositoryItemCheckEditFixed";
            this.repositoryItemCheckEditFixed.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Grayed;
            // 
            // colConcentration
            // 
            this.colConcentration.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colConcentration.AppearanceHeader.Options.UseBackColor = true;
            this.colConcentration.AppearanceHeader.Options.UseTextOptions = true;
            this.colConcentration.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colConcentration, "colConcentration");
            this.colConcentration.ColumnEdit = this.repositoryItemSpinEditC;
            this.colConcentration.DisplayFormat.FormatString = "f4";
            this.colConcentration.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colConcentration.FieldName = "fixConc";
            this.colConcentration.MinWidth = 80;
            this.colConcentration.Name = "colConcentration";
            this.colConcentration.OptionsColumn.AllowEdit = false;
            this.colConcentration.OptionsColumn.AllowFocus = false;
            this.colConcentration.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colConcentration.OptionsColumn.AllowMove = false;
            this.colConcentration.OptionsColumn.AllowSize = false;
            this.colConcentration.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colConcentration.OptionsColumn.FixedWidth = true;
            this.colConcentration.OptionsColumn.ShowInCustomizationForm = false;
            this.colConcentration.OptionsFilter.AllowFilter = false;
            this.colConcentration.SummaryItem.DisplayFormat = resources.GetString("colConcentration.SummaryItem.DisplayFormat");
            this.colConcentration.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // repositoryItemSpinEditC
            // 
            this.repositoryItemSpinEditC.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditC.Buttons"))), resources.GetString("repositoryItemSpinEditC.Buttons1"), ((int)(resources.GetObject("repositoryItemSpinEditC.Buttons2"))), ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons3"))), ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons4"))), ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemSpinEditC.Buttons6"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("repositoryItemSpinEditC.Buttons7"), null, null, ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons8"))))});
            this.repositoryItemSpinEditC.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEditC.MinValue = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.repositoryItemSpinEditC.Name = "repositoryItemSpinEditC";
            this.repositoryItemSpinEditC.Leave += new System.EventHandler(this.repositoryItemSpinEdit_Leave);
            this.repositoryItemSpinEditC.Enter += new System.EventHandler(this.repositoryItemSpinEditC_Enter);
            this.repositoryItemSpinEditC.EditValueChanged += new System.EventHandler(this.repositoryItemSpinEdit_EditValueChanged);
            // 
            // colFormulationConcentration
            // 
            this.colFormulationConcentration.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colFormulationConcentration.AppearanceHeader.Options.UseBackColor = true;
            this.colFormulationConcentration.AppearanceHeader.Options.UseTextOptions = true;
            this.colFormulationConcentration.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colFormulationConcentration, "colFormulationConcentration");
            this.colFormulationConcentration.ColumnEdit = this.repositoryItemSpinEditF;
            this.colFormulationConcentration.DisplayFormat.FormatString = "f5";
            this.colFormulationConcentration.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colFormulationConcentration.FieldName = "FormulationConcentration";
            this.colFormulationConcentration.MinWidth = 80;
            this.colFormulationConcentration.Name = "colFormulationConcentration";
            this.colFormulationConcentration.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colFormulationConcentration.OptionsColumn.AllowMove = false;
            this.colFormulationConcentration.OptionsColumn.AllowSize = false;
            this.colFormulationConcentration.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colFormulationConcentration.OptionsColumn.FixedWidth = true;
            this.colFormulationConcentration.OptionsColumn.ShowInCustomizationForm = false;
            this.colFormulationConcentration.OptionsFilter.AllowFilter = false;
            this.colFormulationConcentration.SummaryItem.DisplayFormat = resources.GetString("colFormulationConcentration.SummaryItem.DisplayFormat");
            this.colFormulationConcentration.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // repositoryItemSpinEditF
            // 
            resources.ApplyResources(this.repositoryItemSpinEditF, "repositoryItemSpinEditF");
            this.repositoryItemSpinEditF.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditF.Buttons"))), resources.GetString("repositoryItemSpinEditF.Buttons1"), ((int)(resources.GetObject("repositoryItemSpinEditF.Buttons2"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons3"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons4"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemSpinEditF.Buttons6"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("repositoryItemSpinEditF.Buttons7"), resources.GetString("repositoryItemSpinEditF.Buttons8"), null, ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons9"))))});
            this.repositoryItemSpinEditF.DisplayFormat.FormatString = "f5";
            this.repositoryItemSpinEditF.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditF.EditFormat.FormatString = "f5";
            this.repositoryItemSpinEditF.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditF.Increment = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.repositoryItemSpinEditF.Mask.EditMask = resources.GetString("repositoryItemSpinEditF.Mask.EditMask");
            this.repositoryItemSpinEditF.MaxValue = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.repositoryItemSpinEditF.Name = "repositoryItemSpinEditF";
            this.repositoryItemSpinEditF.Leave += new System.EventHandler(this.repositoryItemSpinEdit_Leave);
            this.repositoryItemSpinEditF.EditValueChanged += new System.EventHandler(this.repositoryItemSpinEdit_EditValueChanged);
            // 
            // colHeavyInkAmount
            // 
            this.colHeavyInkAmount.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colHeavyInkAmount.AppearanceHeader.Options.UseBackColor = true;
            this.colHeavyInkAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colHeavyInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colHeavyInkAmount, "colHeavyInkAmount");
            this.colHeavyInkAmount.ColumnEdit = this.repositoryItemSpinEditF;
            this.colHeavyInkAmount.DisplayFormat.FormatString = "f4";
            this.colHeavyInkAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colHeavyInkAmount.FieldName = "HeavyInkAmount";
            this.colHeavyInkAmount.MinWidth = 80;
            this.colHeavyInkAmount.Name = "colHeavyInkAmount";
            this.colHeavyInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colHeavyInkAmount.OptionsColumn.AllowMove = false;
            this.colHeavyInkAmount.OptionsColumn.AllowSize = false;
            this.colHeavyInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colHeavyInkAmount.OptionsColumn.FixedWidth = true;
            this.colHeavyInkAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colHeavyInkAmount.OptionsFilter.AllowFilter = false;
            this.colHeavyInkAmount.SummaryItem.DisplayFormat = resources.GetString("colHeavyInkAmount.SummaryItem.DisplayFormat");
            this.colHeavyInkAmount.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // colPasteInkAmount
            // 
            this.colPasteInkAmount.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPasteInkAmount.AppearanceHeader.Options.UseBackColor = true;
            this.colPasteInkAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colPasteInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colPasteInkAmount, "colPasteInkAmount");
            this.colPasteInkAmount.ColumnEdit = this.repositoryItemSpinEditF;
            this.colPasteInkAmount.DisplayFormat.FormatString = "f4";
            this.colPasteInkAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPasteInkAmount.FieldName = "PasteInkAmount";
            this.colPasteInkAmount.MinWidth = 80;
            this.colPasteInkAmount.Name = "colPasteInkAmount";
            this.colPasteInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPasteInkAmount.OptionsColumn.AllowMove = false;
            this.colPasteInkAmount.OptionsColumn.AllowSize = false;
            this.colPasteInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPasteInkAmount.OptionsColumn.FixedWidth = true;
            this.colPasteInkAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colPasteInkAmount.OptionsFilter.AllowFilter = false;
            this.colPasteInkAmount.SummaryItem.DisplayFormat = resources.GetString("colPasteInkAmount.SummaryItem.DisplayFormat");
            this.colPasteInkAmount.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // colPRInkAmount
            // 
            this.colPRInkAmount.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPRInkAmount.AppearanceHeader.Options.UseBackColor = true;
            this.colPRInkAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colPRInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colPRInkAmount, "colPRInkAmount");
            this.colPRInkAmount.ColumnEdit = this.repositoryItemSpinEditF;
            this.colPRInkAmount.DisplayFormat.FormatString = "f4";
            this.colPRInkAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPRInkAmount.FieldName = "PRInkAmount";
            this.colPRInkAmount.MinWidth = 80;
            this.colPRInkAmount.Name = "colPRInkAmount";
            this.colPRInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPRInkAmount.OptionsColumn.AllowMove = false;
            this.colPRInkAmount.OptionsColumn.AllowSize = false;
            this.colPRInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPRInkAmount.OptionsColumn.FixedWidth = true;
            this.colPRInkAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colPRInkAmount.OptionsFilter.AllowFilter = false;
            this.colPRInkAmount.SummaryItem.DisplayFormat = resources.GetString("colPRInkAmount.SummaryItem.DisplayFormat");
            this.colPRInkAmount.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // colDeltaConc
            // 
            this.colDeltaConc.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colDeltaConc.AppearanceHeader.Options.UseBackColor = true;
            this.colDeltaConc.AppearanceHeader.Options.UseTextOptions = true;
            this.colDeltaConc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colDeltaConc, "colDeltaConc");
            this.colDeltaConc.ColumnEdit = this.repositoryItemSpinEditC;
            this.colDeltaConc.DisplayFormat.FormatString = "f5";
            this.colDeltaConc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colDeltaConc.FieldName = "DeltaConc";
            this.colDeltaConc.MinWidth = 80;
            this.colDeltaConc.Name = "colDeltaConc";
            this.colDeltaConc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaConc.OptionsColumn.AllowMove = false;
            this.colDeltaConc.OptionsColumn.AllowSize = false;
            this.colDeltaConc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaConc.OptionsColumn.FixedWidth = true;
            this.colDeltaConc.OptionsColumn.ShowInCustomizationForm = false;
            this.colDeltaConc.OptionsFilter.AllowFilter = false;
            this.colDeltaConc.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // colDeltaFormulation
            // 
            this.colDeltaFormulation.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colDeltaFormulation.AppearanceHeader.Options.UseBackColor = true;
            this.colDeltaFormulation.AppearanceHeader.Options.UseTextOptions = true;
            this.colDeltaFormulation.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colDeltaFormulation, "colDeltaFormulation");
            this.colDeltaFormulation.ColumnEdit = this.repositoryItemSpinEditF;
            this.colDeltaFormulation.DisplayFormat.FormatString = "f5";
            this.colDeltaFormulation.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colDeltaFormulation.FieldName = "DeltaFormulation";
            this.colDeltaFormulation.MinWidth = 80;
            this.colDeltaFormulation.Name = "colDeltaFormulation";
            this.colDeltaFormulation.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaFormulation.OptionsColumn.AllowMove = false;
            this.colDeltaFormulation.OptionsColumn.AllowSize = false;
            this.colDeltaFormulation.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaFormulation.OptionsColumn.FixedWidth = true;
            this.colDeltaFormulation.OptionsColumn.ShowInCustomizationForm = false;
            this.colDeltaFormulation.OptionsFilter.AllowFilter = false;
            this.colDeltaFormulation.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // colRemove
            // 
            this.colRemove.ColumnEdit = this.repositoryItemButtonEditRemove;
            this.colRemove.MinWidth = 30;
            this.colRemove.Name = "colRemove";
            this.colRemove.OptionsColumn.AllowEdit = false;
            this.colRemove.OptionsColumn.AllowFocus = false;
            this.colRemove.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colRemove.OptionsColumn.AllowMove = false;
            this.colRemove.OptionsColumn.AllowSize = false;
            this.colRemove.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colRemove.OptionsColumn.FixedWidth = true;
            this.colRemove.OptionsColumn.ReadOnly = true;
            this.colRemove.OptionsColumn.ShowInCustomizationForm = false;
            this.colRemove.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.colRemove, "colRemove");
            // 
            // repositoryItemButtonEditRemove
            // 
            resources.ApplyResources(this.repositoryItemButtonEditRemove, "repositoryItemButtonEditRemove");
            serializableAppearanceObject3.ForeColor = System.Drawing.Color.Red;
            serializableAppearanceObject3.Options.UseForeColor = true;
            this.repositoryItemButtonEditRemove.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditRemove.Buttons"))), resources.GetString("repositoryItemButtonEditRemove.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditRemove.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEditRemove.Buttons6"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("repositoryItemButtonEditRemove.Buttons7"), null, null, ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons8"))))});
            this.repositoryItemButtonEditRemove.Name = "repositoryItemButtonEditRemove";
            this.repositoryItemButtonEditRemove.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // colSequence
            // 
            resources.ApplyResources(this.colSequence, "colSequence");
            this.colSequence.FieldName = "Sequence";
            this.colSequence.Name = "colSequence";
            // 
            // colPasteConc
            // 
            this.colPasteConc.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPasteConc.AppearanceHeader.Options.UseBackColor = true;
            this.colPasteConc.AppearanceHeader.Options.UseTextOptions = true;
            this.colPasteConc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colPasteConc, "colPasteConc");
            this.colPasteConc.DisplayFormat.FormatString = "F4";
            this.colPasteConc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPasteConc.FieldName = "PasteConcentration";
            this.colPasteConc.Name = "colPasteConc";
            this.colPasteConc.OptionsColumn.AllowEdit = false;
            this.colPasteConc.OptionsColumn.AllowFocus = false;
            this.colPasteConc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPasteConc.OptionsColumn.AllowMove = false;
            this.colPasteConc.OptionsColumn.AllowSize = false;
            this.colPasteConc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPasteConc.OptionsColumn.FixedWidth = true;
            this.colPasteConc.OptionsColumn.ReadOnly = true;
            this.colPasteConc.OptionsColumn.ShowInCustomizationForm = false;
            this.colPasteConc.OptionsFilter.AllowFilter = false;
            // 
            // colInCalculation
            // 
            resources.ApplyResources(this.colInCalculation, "colInCalculation");
            this.colInCalculation.FieldName = "InCalculation";
            this.colInCalculation.Name = "colInCalculation";
            this.colInCalculation.OptionsColumn.AllowEdit = false;
            this.colInCalculation.OptionsColumn.AllowFocus = false;
            this.colInCalculation.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colInCalculation.OptionsColumn.AllowMove = false;
            this.colInCalculation.OptionsColumn.AllowSize = false;
            this.colInCalculation.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colInCalculation.OptionsColumn.FixedWidth = true;
            this.colInCalculation.OptionsColumn.ReadOnly = true;
            this.colInCalculation.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tabControlIngredientSource
            // 
            resources.ApplyResources(this.tabControlIngredientSource, "tabControlIngredientSource");
            this.tabControlIngredientSource.Name = "tabControlIngredientSource";
            this.tabControlIngredientSource.SelectedTabPage = this.tabBindersAdditives;
            this.tabControlIngredientSource.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabBindersAdditives,
            this.tabColorants,
            this.tabBlackWhiteEffects,
            this.tabLeftovers});
            // 
            // tabBindersAdditives
            // 
            this.tabBindersAdditives.Controls.Add(this.controlBindersAdditives);
            this.tabBindersAdditives.Name = "tabBindersAdditives";
            resources.ApplyResources(this.tabBindersAdditives, "tabBindersAdditives");
            // 
            // controlBindersAdditives
            // 
            this.controlBindersAdditives.DataSource = null;
            resources.ApplyResources(this.controlBindersAdditives, "controlBindersAdditives");
            this.controlBindersAdditives.Name = "controlBindersAdditives";
            this.controlBindersAdditives.RecipeWizardMode = RECIPE_WIZARD_MODE.ManualRecipe;
            this.controlBindersAdditives.ShowAdditives = true;
            this.controlBindersAdditives.ShowBinders = true;
            this.controlBindersAdditives.ShowBlackWhite = false;
            this.controlBindersAdditives.ShowColorants = false;
            this.controlBindersAdditives.ShowEffects = false;
            this.controlBindersAdditives.ShowLeftovers = false;
            // 
            // tabColorants
            // 
            this.tabColorants.Controls.Add(this.controlColorants);
            this.tabColorants.Name = "tabColorants";
            resources.ApplyResources(this.tabColorants, "tabColorants");
            // 
            // controlColorants
            // 
            this.controlColorants.DataSource = null;
            resources.ApplyResources(this.controlColorants, "controlColorants");
            this.controlColorants.Name = "controlColorants";
            this.controlColorants.RecipeWizardMode = RECIPE_WIZARD_MODE.ManualRecipe;
            this.controlColorants.ShowAdditives = false;
            this.controlColorants.ShowBinders = false;
            this.controlColorants.ShowBlackWhite = false;
            this.controlColorants.ShowColorants = true;
            this.controlColorants.ShowEffects = false;
            this.controlColorants.ShowLeftovers = false;
            // 
            // tabBlackWhiteEffects
            // 
            this.tabBlackWhiteEffects.Controls.Add(this.controlBWEffects);
            this.tabBlackWhiteEffects.Name = "tabBlackWhiteEffects";
            resources.ApplyResources(this.tabBlackWhiteEffects, "tabBlackWhiteEffects");
            // 
            // controlBWEffects
            // 
            this.controlBWEffects.DataSource = null;
            resources.ApplyResources(this.controlBWEffects, "controlBWEffects");
            this.controlBWEffects.Name = "controlBWEffects";
            this.controlBWEffects.RecipeWizardMode = RECIPE_WIZARD_MODE.ManualRecipe;
            this.controlBWEffects.ShowAdditives = false;
            this.controlBWEffects.ShowBinders = false;
            this.controlBWEffects.ShowBlackWhite = true;
            this.controlBWEffects.ShowColorants = false;
            this.controlBWEffects.ShowEffects = true;
            this.controlBWEffects.ShowLeftovers = false;
            // 
            // tabLeftovers
            // 
            this.tabLeftovers.Controls.Add(this.controlLeftovers);
            this.tabLeftovers.Name = "tabLeftovers";
            resources.ApplyResources(this.tabLeftovers, "tabLeftovers");
            // 
            // controlLeftovers
            // 
            this.controlLeftovers.DataSource = null;
            resources.ApplyResources(this.controlLeftovers, "controlLeftovers");
            this.controlLeftovers.Name = "controlLeftovers";
            this.controlLeftovers.RecipeWizardMode = RECIPE_WIZARD_MODE.ManualRecipe;
            this.controlLeftovers.ShowAdditives = false;
            this.controlLeftovers.ShowBinders = false;
            this.controlLeftovers.ShowBlackWhite = false;
            this.controlLeftovers.ShowColorants = false;
            this.controlLeftovers.ShowEffects = false;
            this.controlLeftovers.ShowLeftovers = true;
            // 
            // groupBox
            // 
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Controls.Add(this.splitContainerControlManualRecipe);
            this.groupBox.Name = "groupBox";
            // 
            // containerValidatorManuelRecipeInputForm
            // 
            this.containerValidatorManuelRecipeInputForm.ContainerToValidate = this;
            // 
            // customValidatorBinderRequired
            // 
            this.customValidatorBinderRequired.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.customValidatorBinderRequired, "customValidatorBinderRequired");
            this.customValidatorBinderRequired.Icon = ((System.Drawing.Icon)(resources.GetObject("customValidatorBinderRequired.Icon")));
            this.customValidatorBinderRequired.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorBinderOrLeftOverRequired_Validating);
            // 
            // customValidatorSumOfPigments
            // 
            this.customValidatorSumOfPigments.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.customValidatorSumOfPigments, "customValidatorSumOfPigments");
            this.customValidatorSumOfPigments.Icon = ((System.Drawing.Icon)(resources.GetObject("customValidatorSumOfPigments.Icon")));
            this.customValidatorSumOfPigments.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorSumOfPigments_Validating);
            // 
            // noNegativValuesValidator
            // 
            this.noNegativValuesValidator.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.noNegativValuesValidator, "noNegativValuesValidator");
            this.noNegativValuesValidator.Icon = ((System.Drawing.Icon)(resources.GetObject("noNegativValuesValidator.Icon")));
            this.noNegativValuesValidator.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.noNegativValuesValidator_Validating);
            // 
            // ManualRecipeInputControl
            // 
            this.Appearance.Options.UseBackColor = true;
            this.Controls.Add(this.groupBox);
            this.MinimumSize = new System.Drawing.Size(600, 460);
            this.Name = "ManualRecipeInputControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ManualRecipeInputControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlManualRecipe)).EndInit();
            this.splitContainerControlManualRecipe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRecipe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInputCellEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditIngredient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFixed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlIngredientSource)).EndInit();
            this.tabControlIngredientSource.ResumeLayout(false);
            this.tabBindersAdditives.ResumeLayout(false);
            this.tabColorants.ResumeLayout(false);
            this.tabBlackWhiteEffects.ResumeLayout(false);
            this.tabLeftovers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox)).EndInit();
            this.groupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorBinderRequired)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorSumOfPigments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.noNegativValuesValidator)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
