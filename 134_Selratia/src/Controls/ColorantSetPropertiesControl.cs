/*
 * Edits one colorant-set data row through DevExpress editors. On Load it fills the selection
 * lists, then either creates a fresh row (new mode) or copies a stored row into the editors,
 * filling null columns from the sub-industry's defaults. Selection handlers write unit and
 * industry choices straight into the shared colorantSetRow and re-derive dependent defaults and
 * widget visibility; the inInit flag mutes the industry and sub-industry cascades while a stored
 * row is loaded. ValidateAndUpdateColorantSet runs the form validators, converts thicknesses to
 * millimetres, writes every editor back to the row, then adds the row to the table (new mode) or
 * ends the edit. In edit modes, callers set Mode, ColorantSetBO and ColorantSetRow before the
 * control loads.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Ui.Validators;
using DevExpress.XtraEditors;
using Selratia.Services.Colorants;
using Selratia.Framework;
using Selratia.Ui.Message.Windows;

namespace Selratia.Controls
{
    /// <summary>
    /// A user control for editing the properties of a ColorantSet
    /// </summary>
    public partial class ColorantSetPropertiesControl : XtraUserControl
    {
        // Fields
        private ColorantSetBO colorantSetBo;
        /// <summary>
        /// Row being edited. In new mode InitFromColorantSet creates it, and it joins the table
        /// only on a successful save; in other modes the caller supplies it and it is held in
        /// BeginEdit until the save calls EndEdit.
        /// </summary>
        private ColorantSetDS.ColorantSetRow colorantSetRow;
        /// <summary>
        /// NEW_COLORANTSET creates a row; any other value loads the supplied row. Only
        /// EDIT_COLORANTSET makes the industry list and the titer editor editable without further
        /// conditions.
        /// </summary>
        private COLORANTSET_EDITOR_MODE mode;
        /// <summary>
        /// Set by InitImperialThicknessUnit from the user's permission and always false in the
        /// designer. It decides whether the US unit list is filled, loaded from the row and saved
        /// back.
        /// </summary>
        private bool usImperialThicknessPartVisible;
        /// <summary>
        /// True only while a stored row is copied into the editors. The sub-industry handler
        /// returns at once and the industry handler stops after refilling sub-industries, so stored
        /// values are not replaced by sub-industry defaults.
        /// </summary>
        private bool inInit = false;

        /// <summary>
        /// In new mode InitFromColorantSet replaces this with a new instance during Load, so a
        /// value assigned beforehand is discarded.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorantSetBO ColorantSetBO { get => colorantSetBo; set => colorantSetBo = value; }

        /// <summary>
        /// Also replaced during Load in new mode by a fresh row from the new business object's
        /// table.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorantSetDS.ColorantSetRow ColorantSetRow { get => colorantSetRow; set => colorantSetRow = value; }

        /// <summary>
        /// The DefaultValue attribute only tells the designer which value to leave out of
        /// serialization; it does not assign the field.
        /// </summary>
        [DefaultValue(COLORANTSET_EDITOR_MODE.NEW_COLORANTSET)]
        public COLORANTSET_EDITOR_MODE Mode { get => mode; set => mode = value; }

        /// <summary>
        /// Only builds the designer controls; nothing is read from the row until the Load event.
        /// </summary>
        public ColorantSetPropertiesControl()
        {
            InitializeComponent();
        }

        // Event handlers
        private void ColorantSetPropertiesForm_Load(object sender, EventArgs e)
        {
            // Order matters: every list is filled before InitFromColorantSet assigns EditValues.
            // InitImperialThicknessUnit must run first, because InitFromColorantSet reads
            // usImperialThicknessPartVisible and sets SelectedIndex on the US list.
            this.InitIndustrySelection();
            this.InitThicknessUnitSelection();
            this.InitViscosityUnitSelection();
            this.InitImperialThicknessUnit();
            // Baseline for the volumetric box. InitFromColorantSet overwrites it in new mode and
            // for non-ink stored rows.
            this.checkEditVolumetricCalculation.EditValue = false;
            this.InitFromColorantSet();
            // Runs last and replaces whatever formulation type InitFromColorantSet selected: after
            // loading, the list shows PigmentRatio for ink rows and Weight otherwise.
            this.InitFormulationTypeSelection(colorantSetRow.IsInkIndustry());
        }

        private void InitViscosityUnitSelection()
        {
            // Items follow the order of AllViscosityUnitObjects; new mode preselects the first of
            // that same sequence.
            foreach (ViscosityUnitObject viscositUnit in ViscosityUnitObject.AllViscosityUnitObjects)
            {
                this.cboxViscosityUnit.Properties.Items.Add(viscositUnit);
            }
        }

        /// <summary>
        /// Rebuilds the list for the current industry. Ink (printing) sets offer only PigmentRatio;
        /// the rest offer Weight, PigmentRatio and Concentrate, with Weight selected. Clearing
        /// first keeps repeated calls from industry changes free of duplicates.
        /// </summary>
        private void InitFormulationTypeSelection(bool isPrintingIndustry)
        {
            this.cboxDefaultFormulationType.Properties.Items.Clear();
            if (isPrintingIndustry)
            {
                FormulationType printingFT = new FormulationType(FORMULATION_TYPE.PigmentRatio);
                this.cboxDefaultFormulationType.Properties.Items.Add(printingFT);
                this.cboxDefaultFormulationType.EditValue = printingFT;
                return;
            }
            FormulationType solidFT = new FormulationType(FORMULATION_TYPE.Weight);
            this.cboxDefaultFormulationType.Properties.Items.Add(solidFT);
            this.cboxDefaultFormulationType.Properties.Items.Add(new FormulationType(FORMULATION_TYPE.PigmentRatio));
            this.cboxDefaultFormulationType.Properties.Items.Add(new FormulationType(FORMULATION_TYPE.Concentrate));
            this.cboxDefaultFormulationType.EditValue = solidFT;
        }

        private void InitImperialThicknessUnit()
        {
            // The designer never reaches ServiceLocator. The flag keeps its default false there,
            // so the US controls are hidden below.
            if (!DesignMode)
            {
                usImperialThicknessPartVisible = ServiceLocator
                .ObjectFactory
                .Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.ImperialThicknessUnitEdit);
            }
            if (usImperialThicknessPartVisible)
            {
                // The cast needs THICKNESS_UNIT values to run 0 to n-1 without gaps, so list index
                // j holds unit j. The save path stores SelectedIndex directly as the unit number
                // on that basis.
                for (int j = 0; j < Enum.GetValues(typeof(THICKNESS_UNIT)).Length; j++)
                {
                    this.cboxDefaultUsThicknessUnit.Properties.Items.Add(ThicknessUnit.FromEnumOrDefault((THICKNESS_UNIT)j));
                }
                return;
            }
            // Without the permission, both US controls hide and the flag is forced false, so
            // neither loading nor saving touches UsDefaultThicknessUnit.
            this.labelDefaultUsThickness.Visible = false;
            this.cboxDefaultUsThicknessUnit.Visible = false;
            usImperialThicknessPartVisible = false;
        }

        private void InitThicknessUnitSelection()
        {
            // Fills the default-unit list with the same index-equals-enum pattern used for the US
            // list.
            for (int j = 0; j < Enum.GetValues(typeof(THICKNESS_UNIT)).Length; j++)
            {
                this.cboxDefaultThicknessUnit.Properties.Items.Add(ThicknessUnit.FromEnumOrDefault((THICKNESS_UNIT)j));
            }
        }

        private void InitIndustrySelection()
        {
            // Clearing first keeps the list free of duplicates if this runs again.
            this.cboxIndustry.Properties.Items.Clear();
            foreach (IndustryTypeSafe industry in IndustryTypeSafe.AllIndustries())
            {
                this.cboxIndustry.Properties.Items.Add(industry);
            }
        }

        /// <summary>
        /// Returns None and keeps the dialog open when a validator fails, the thickness unit is
        /// negative, or the name is empty; returns OK after committing. The casts on the next lines
        /// need both industry comboboxes to hold values; cboxValidator requires a sub-industry.
        /// </summary>
        public DialogResult ValidateAndUpdateColorantSet()
        {
            this.formValidator.Validate();
            if (!this.formValidator.IsValid)
            {
                return DialogResult.None;
            }
            this.colorantSetRow.Industry_OID = ((IndustryTypeSafe)this.cboxIndustry.EditValue).IndustryGuid;
            this.colorantSetRow.SubIndustry_OID = ((SubIndustryTypeSafe)this.cboxSubindustry.EditValue).SubIndustryGuid;
            this.colorantSetRow.Name = this.textEditName.Text;
            this.colorantSetRow.Abbreviation = this.textEditAbbreviation.Text;
            // The unit is read first because every thickness conversion below uses it. On the
            // negative-unit branch, fields already assigned above stay written to the row.
            this.colorantSetRow.DefaultThicknessUnit = (int)((ThicknessUnit)this.cboxDefaultThicknessUnit.EditValue).UnitEnum;
            if (colorantSetRow.DefaultThicknessUnit < 0)
            {
                MessageBoxHelper.Instance.Information(LiteralsResx.ThicknessUnit);
                return DialogResult.None;
            }
            if (usImperialThicknessPartVisible)
            {
                // Stores the list index, not UnitEnum; the two match because the list is filled in
                // enum order.
                this.colorantSetRow.UsDefaultThicknessUnit = this.cboxDefaultUsThicknessUnit.SelectedIndex;
            }
            string defaultThicknessText = this.textEditDefaultThickness.Text;
            if (!string.IsNullOrEmpty(defaultThicknessText))
            {
                this.colorantSetRow.DefaultThickness = ThicknessUnit.ThicknessToMillimeter(Convert.ToDouble(defaultThicknessText), (THICKNESS_UNIT)this.colorantSetRow.DefaultThicknessUnit);
            }
            else
            {
                this.colorantSetRow.SetDefaultThicknessNull();
            }
            // Minimum, maximum and step use the same pattern and the same default unit, so all
            // four thickness values share one unit on screen and are all in millimetres in the
            // row.
            string minimumThicknessText = this.spinEditMinimumThickness.Text;
            if (!string.IsNullOrEmpty(minimumThicknessText))
            {
                this.colorantSetRow.MinThickness = ThicknessUnit.ThicknessToMillimeter(Convert.ToDouble(minimumThicknessText), (THICKNESS_UNIT)this.colorantSetRow.DefaultThicknessUnit);
            }
            else
            {
                this.colorantSetRow.SetMinThicknessNull();
            }
            string maximumThicknessText = this.spinEditMaximumThickness.Text;
            if (!string.IsNullOrEmpty(maximumThicknessText))
            {
                this.colorantSetRow.MaxThickness = ThicknessUnit.ThicknessToMillimeter(Convert.ToDouble(maximumThicknessText), (THICKNESS_UNIT)this.colorantSetRow.DefaultThicknessUnit);
            }
            else
            {
                this.colorantSetRow.SetMaxThicknessNull();
            }
            string thicknessStepText = this.spinEditThicknessStep.Text;
            if (!string.IsNullOrEmpty(thicknessStepText))
            {
                this.colorantSetRow.ThicknessStep = ThicknessUnit.ThicknessToMillimeter(Convert.ToDouble(thicknessStepText), (THICKNESS_UNIT)this.colorantSetRow.DefaultThicknessUnit);
            }
            else
            {
                this.colorantSetRow.SetThicknessStepNull();
            }
            // Null when no unit is selected. In that case unit 0 is stored as DefaultViscosityUnit below.
            ViscosityUnitObject selectedViscosityUnit = this.cboxViscosityUnit.EditValue as ViscosityUnitObject;
            // A non-numeric entry makes TryParse fail and stores 0, not null.
            string defaultViscosityText = this.spinEditDefaultViscosity.Text;
            if (!string.IsNullOrEmpty(defaultViscosityText))
            {
                double result;
                double.TryParse(defaultViscosityText, out result);
                this.colorantSetRow.DefaultViscosity = result;
            }
            else
            {
                this.colorantSetRow.SetDefaultViscosityNull();
            }
            // The cast relies on the list always holding a FormulationType, which
            // InitFormulationTypeSelection guarantees by selecting one.
            this.colorantSetRow.DefaultFormulationType = (int)((FormulationType)(this.cboxDefaultFormulationType.EditValue)).Unit;
            this.colorantSetRow.OpticalContact = this.checkEditOpticalContact.Checked;
            this.colorantSetRow.WorkWithDefaultBlack = this.checkEditWorkWithDefaultBlack.Checked;
            this.colorantSetRow.WorkWithDefaultWhite = this.checkEditWorkWithDefaultWhite.Checked;
            this.colorantSetRow.HasViscosity = this.checkEditHasViscosity.Checked;
            // Solvent and binder names are saved even while their editors are hidden.
            this.colorantSetRow.SolventName = (string)this.textEditSolventName.EditValue;
            this.colorantSetRow.HasTechnicalBinder = this.checkEditHasTechnicalBinder.Checked;
            this.colorantSetRow.TechnicalBinderName = (string)this.textEditTechnicalBinderName.EditValue;
            this.colorantSetRow.DefaultViscosityUnit = (selectedViscosityUnit == null) ? 0 : ((int)selectedViscosityUnit.Unit);

            // Empty or unparseable titer text stores 0; the ?? "" guards against a null Text.
            double titer = 0d;
            double temp = 0d;
            titer = double.TryParse(textEditDefaultTiter.Text ?? "", out temp) ? temp : 0d;
            colorantSetRow.DefaultTiter = titer;

            double topCoatThickness = 0d;
            double temp2 = 0d;
            topCoatThickness = double.TryParse(textEditTopcoatThickness.Text ?? "", out temp2) ? temp2 : 0d;
            // Topcoat thickness is always entered in microns, whatever the default thickness unit,
            // and stored in millimetres.
            colorantSetRow.TopcoatThickness = ThicknessUnit.ThicknessToMillimeter(topCoatThickness, THICKNESS_UNIT.microns);
            // The opacity and transparency flags are saved even though InitFromColorantSet always
            // hides their group.
            this.colorantSetRow.IsOpaque = (bool)this.checkEditIsOpaque.EditValue;
            this.colorantSetRow.IsTransparent = (bool)this.checkEditIsTransparent.EditValue;
            // Keeps the business object's formulation type in step with the row's column.
            this.ColorantSetBO.FormulationType = ((FormulationType)(cboxDefaultFormulationType.EditValue)).Unit;
            ColorantSetRow.ColorantSet_OID = ColorantSetRow.ColorantSet_OID;
            ColorantSetRow.Industry_OID = ColorantSetRow.Industry_OID;
            ColorantSetRow.SubIndustry_OID = ColorantSetRow.SubIndustry_OID;
            // For ink sets the box stays unchecked: Load clears it and switching to Inks clears it
            // again. The false case is therefore passed for them.
            OptDatGraVolMode optDatMode = OptDatGraVolMode.FromBoolOrDefault(checkEditVolumetricCalculation.Checked);
            ColorantSetRow.SetOptDatMode(optDatMode);
            // Checked after every field has been written, so an empty name still leaves the row
            // modified. reqName normally stops this earlier.
            if (this.colorantSetRow.Name.Length == 0)
            {
                return System.Windows.Forms.DialogResult.None;
            }
            // Stamped in UTC only when the save proceeds.
            this.colorantSetRow.ModificationDate = DateTime.UtcNow;
            // A new row enters the table only here. Otherwise EndEdit closes the BeginEdit opened
            // in InitFromColorantSet.
            if (this.Mode == COLORANTSET_EDITOR_MODE.NEW_COLORANTSET)
            {
                this.ColorantSetBO.ColorantSet.AddColorantSetRow(this.colorantSetRow);
            }
            else
            {
                this.colorantSetRow.EndEdit();
            }
            return DialogResult.OK;
        }

        public void InitFromColorantSet()
        {
            // New mode builds a blank row with defaults; other modes copy the supplied row into
            // the editors and then open an edit on it.
            if (this.mode == COLORANTSET_EDITOR_MODE.NEW_COLORANTSET)
            {
                // The row is created from the table but not added to it, so cancelling leaves the
                // table unchanged.
                this.Text = LiteralsResx.CREATE_NEW_COLORANT_SET;
                this.colorantSetBo = new ColorantSetBO();
                this.colorantSetRow = this.ColorantSetBO.ColorantSet.NewColorantSetRow();
                this.colorantSetRow.CreationDate = DateTime.UtcNow;
                // The new key comes from a sequential GUID generator.
                this.colorantSetRow.ColorantSet_OID = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
                this.colorantSetRow.Status = false;
                this.colorantSetRow.DefaultFormulationType = 0;
                // This combobox value is replaced later in Load by InitFormulationTypeSelection.
                this.cboxDefaultFormulationType.EditValue = new FormulationType(FormulationTypeSafe.Default().TypeEnum);
                this.colorantSetRow.WorkWithDefaultBlack = true;
                this.colorantSetRow.WorkWithDefaultWhite = true;
                this.checkEditWorkWithDefaultBlack.Checked = true;
                this.checkEditWorkWithDefaultWhite.Checked = true;
                // The industry list is already filled, so selecting Plastics raises
                // cboxIndustry_SelectedIndexChanged with inInit false. That writes Industry_OID to
                // the new row, fills the sub-industries, loads the first one's defaults and
                // applies the industry's visibility rules.
                this.cboxIndustry.EditValue = IndustryTypeSafe.Plastics;
                // Selecting a unit raises the viscosity handler, which writes DefaultViscosityUnit
                // into the new row.
                this.cboxViscosityUnit.EditValue = ViscosityUnitObject.AllViscosityUnitObjects.First();
                checkEditVolumetricCalculation.Checked = OptDatGraVolMode.Default().VolumetricEnabled;
                if (!DesignMode)
                {
                    // The volumetric option is enabled only with the permission and, on the next
                    // line, hidden when not enabled.
                    checkEditVolumetricCalculation.Enabled = ServiceLocator
                    .ObjectFactory
                    .Create<IUserState>()
                    .Principal
                    .HasColibriPermission(Permission.VolumetricCalculationAllowed);
                }
                checkEditVolumetricCalculation.Visible = checkEditVolumetricCalculation.Enabled;
                this.checkEditHasViscosity.Checked = false;
            }
            else
            {
                // Set before any EditValue assignment so the change handlers they raise cannot
                // overwrite stored values with sub-industry defaults.
                this.inInit = true;
				// Modes other than new and EDIT_COLORANTSET lock the industry list, enable the
				// titer only when it is nonzero, and hide viscosity widgets unless HasViscosity is
				// set.
				bool editableInEditMode = this.mode == COLORANTSET_EDITOR_MODE.EDIT_COLORANTSET; 
                // Missing industry keys are filled from the business object before the lookups
                // below need them.
                if (this.colorantSetRow.IsIndustry_OIDNull())
                {
                    this.colorantSetRow.Industry_OID = this.ColorantSetBO.Industry_OID;
                }
                if (this.colorantSetRow.IsSubIndustry_OIDNull())
                {
                    this.colorantSetRow.SubIndustry_OID = this.ColorantSetBO.SubIndustry_OID;
                }
                // The raised industry handler writes Industry_OID and refills the sub-industries,
                // then returns because inInit is set.
                this.cboxIndustry.EditValue = this.colorantSetRow.GetIndustryOrDefault();
                this.cboxIndustry.Enabled = editableInEditMode;
                // InitSubIndustry only changes the combobox. The sub-industry handler returns
                // under inInit, so SubIndustry_OID survives and its stored value is selected on
                // the next line.
                this.InitSubIndustry();
                this.cboxSubindustry.EditValue = this.colorantSetRow.GetSubIndustryOrDefault();
                // Supplies the fallback for each null column below.
                SubIndustryTypeSafe subIndustry = this.colorantSetRow.GetSubIndustryOrDefault();
                this.textEditName.EditValue = this.colorantSetRow.Name;
                if (this.colorantSetRow.IsAbbreviationNull())
                {
                    this.colorantSetRow.Abbreviation = string.Empty;
                }
                this.textEditAbbreviation.EditValue = this.colorantSetRow.Abbreviation;
                // A null unit takes the sub-industry's default; this must precede the thickness
                // conversions, which read it.
                if (this.colorantSetRow.IsDefaultThicknessUnitNull())
                {
                    this.colorantSetRow.DefaultThicknessUnit = (int)subIndustry.DefaultThicknessUnit.UnitEnum;
                }
                this.cboxDefaultThicknessUnit.EditValue = this.colorantSetRow.DefaultThicknessUnitClass;
                if (usImperialThicknessPartVisible)
                {
                    if (this.colorantSetRow.IsUsDefaultThicknessUnitNull())
                    {
                        // A null US unit falls back to list index 2.
                        this.colorantSetRow.UsDefaultThicknessUnit = 2;
                    }
                    this.cboxDefaultUsThicknessUnit.SelectedIndex = this.colorantSetRow.UsDefaultThicknessUnit;
                }
                // Stored millimetres are shown in the default unit. Minimum, maximum and step stay
                // blank when null, matching the save path that turns blanks back into null.
                if (this.colorantSetRow.IsDefaultThicknessNull())
                {
                    this.colorantSetRow.DefaultThickness = subIndustry.DefaultThickness;
                }
                this.textEditDefaultThickness.EditValue = ThicknessUnit.ThicknessFromMillimeter(this.colorantSetRow.DefaultThickness, (THICKNESS_UNIT)this.colorantSetRow.DefaultThicknessUnit);
                if (!this.colorantSetRow.IsMinThicknessNull())
                {
                    this.spinEditMinimumThickness.EditValue = ThicknessUnit.ThicknessFromMillimeter(this.colorantSetRow.MinThickness, (THICKNESS_UNIT)this.colorantSetRow.DefaultThicknessUnit);
                }
                if (!this.colorantSetRow.IsMaxThicknessNull())
                {
                    this.spinEditMaximumThickness.EditValue = ThicknessUnit.ThicknessFromMillimeter(this.colorantSetRow.MaxThickness, (THICKNESS_UNIT)this.colorantSetRow.DefaultThicknessUnit);
                }
                if (!this.colorantSetRow.IsThicknessStepNull())
                {
                    this.spinEditThicknessStep.EditValue = ThicknessUnit.ThicknessFromMillimeter(this.colorantSetRow.ThicknessStep, (THICKNESS_UNIT)this.colorantSetRow.DefaultThicknessUnit);
                }
                if (this.colorantSetRow.IsDefaultFormulationTypeNull())
                {
                    this.colorantSetRow.DefaultFormulationType = 0;
                }
                // Ink rows whose type is anything but Weight are rewritten to PigmentRatio.
                if (this.colorantSetRow.IsInkIndustry() && this.colorantSetRow.GetFormulationTypeOrDefault() != FormulationTypeSafe.Weight)
                {
                    this.colorantSetRow.DefaultFormulationType = (int)FORMULATION_TYPE.PigmentRatio;
                }
                this.cboxDefaultFormulationType.EditValue = new FormulationType(
                    this.colorantSetRow.GetFormulationTypeOrDefault().TypeEnum);
                if (this.colorantSetRow.IsDefaultTiterNull())
                {
                    this.colorantSetRow.DefaultTiter = subIndustry.DefaultTiter;
                }
                // In edit mode the titer is always editable; otherwise only when it is nonzero.
                this.textEditDefaultTiter.Enabled = editableInEditMode || !FloatingPointExtensions.Equal(this.colorantSetRow.DefaultTiter, 0.0);
                this.textEditDefaultTiter.EditValue = this.colorantSetRow.DefaultTiter;
                if (this.colorantSetRow.IsHasViscosityNull())
                {
                    this.colorantSetRow.HasViscosity = subIndustry.HasViscosity;
                }
                this.checkEditHasViscosity.EditValue = this.colorantSetRow.HasViscosity;
                // The HasViscosity box is shown only for ink industries.
                this.checkEditHasViscosity.Visible = subIndustry.Industry().IsInkIndustry;
                // Hides the viscosity and solvent editors when the mode is not editable and the
                // row has no viscosity.
                if (editableInEditMode || this.colorantSetRow.HasViscosity)
                {
                    if (this.colorantSetRow.IsDefaultViscosityUnitNull())
                    {
                        this.colorantSetRow.DefaultViscosityUnit = 0;
                    }
                    this.cboxViscosityUnit.EditValue = ViscosityUnitObject.ViscosityUnitFromInt(this.colorantSetRow.DefaultViscosityUnit);
                }
                else
                {
                    this.labelViscosityUnit.Visible = false;
                    this.cboxViscosityUnit.Visible = false;
                    this.labelControlDefaultViscosity.Visible = false;
                    this.spinEditDefaultViscosity.Visible = false;
                    this.labelSolventName.Visible = false;
                    this.textEditSolventName.Visible = false;
                }
                // Topcoat is shown in microns and always disabled here; the sub-industry handler
                // can re-enable it later.
                if (this.colorantSetRow.IsTopcoatThicknessNull())
                {
                    this.colorantSetRow.TopcoatThickness = subIndustry.DefaultTopcoatThickness;
                }
                this.textEditTopcoatThickness.EditValue = ThicknessUnit.ThicknessFromMillimeter(this.colorantSetRow.TopcoatThickness, THICKNESS_UNIT.microns);
                this.textEditTopcoatThickness.Enabled = false;
                if (this.colorantSetRow.IsIsOpaqueNull())
                {
                    this.colorantSetRow.IsOpaque = false;
                }
                this.checkEditIsOpaque.EditValue = this.colorantSetRow.IsOpaque;
                if (this.colorantSetRow.IsIsTransparentNull())
                {
                    this.colorantSetRow.IsTransparent = false;
                }
                this.checkEditIsTransparent.EditValue = this.colorantSetRow.IsTransparent;
                IndustryTypeSafe activeIndustry = this.colorantSetRow.GetIndustryOrDefault();
                // True for Inks; it drives the binder, solvent and volumetric branches below.
                bool flag2 = activeIndustry == IndustryTypeSafe.Inks;
                SetWidgetsVisibility(activeIndustry, subIndustry);
                if (flag2)
                {
                    if (this.colorantSetRow.IsHasTechnicalBinderNull())
                    {
                        this.colorantSetRow.HasTechnicalBinder = false;
                    }
                    this.checkEditHasTechnicalBinder.EditValue = this.colorantSetRow.HasTechnicalBinder;
                    this.checkEditHasTechnicalBinder.Enabled = true;
                    // A null binder or solvent name shows a localized default text, which is then
                    // saved as the name.
                    this.textEditTechnicalBinderName.EditValue = this.colorantSetRow.IsTechnicalBinderNameNull() ? LiteralsResx.TECHNICAL_BINDER : this.colorantSetRow.TechnicalBinderName;
                    if (this.colorantSetRow.IsHasSolventNull())
                    {
                        // A null HasSolvent takes the sub-industry's HasViscosity.
                        this.colorantSetRow.HasSolvent = subIndustry.HasViscosity;
                    }
                    this.textEditSolventName.EditValue = this.colorantSetRow.IsSolventNameNull() ? LiteralsResx.SOLVENT : this.colorantSetRow.SolventName;
                }
                else
                {
                    this.textEditSolventName.Visible = false;
                }
                this.checkEditOpticalContact.EditValue = this.colorantSetRow.HasOpticalContact();
                this.checkEditOpticalContact.Enabled = this.colorantSetRow.IsOpticalContactEditable();
                if (this.colorantSetRow.IsWorkWithDefaultBlackNull())
                {
                    // With no stored value, each option follows whether the business object has a
                    // default black or white.
                    this.colorantSetRow.WorkWithDefaultBlack = this.colorantSetBo.DefaultBlack != null;
                }
                this.checkEditWorkWithDefaultBlack.Checked = this.colorantSetRow.WorkWithDefaultBlack;
                if (this.colorantSetRow.IsWorkWithDefaultWhiteNull())
                {
                    this.colorantSetRow.WorkWithDefaultWhite = this.colorantSetBo.DefaultWhite != null;
                }
                this.checkEditWorkWithDefaultWhite.Checked = this.colorantSetRow.WorkWithDefaultWhite;
                if (flag2)
                {
                    // Ink rows are forced to gravimetric-only and the volumetric box is hidden.
                    // Other rows show their stored mode only to users with the permission.
                    this.colorantSetRow.SetOptDatMode(OptDatGraVolMode.GravimetricOnly);
                    this.checkEditVolumetricCalculation.Visible = false;
                }
                else
                {
                    OptDatGraVolMode optDatMode = colorantSetRow.GetOptDatMode();
                    checkEditVolumetricCalculation.Checked = optDatMode.VolumetricEnabled;
                    checkEditVolumetricCalculation.Enabled = ServiceLocator
                    .ObjectFactory
                    .Create<IUserState>()
                    .Principal
                    .HasColibriPermission(Permission.VolumetricCalculationAllowed);
                    checkEditVolumetricCalculation.Visible = checkEditVolumetricCalculation.Enabled;
                }
                // A null viscosity shows a blank editor, which the save path turns back into null.
                if (this.colorantSetRow.IsDefaultViscosityNull())
                {
                    this.spinEditDefaultViscosity.Text = string.Empty;
                }
                else
                {
                    this.spinEditDefaultViscosity.Value = (decimal)this.colorantSetRow.DefaultViscosity;
                }
                // Opens the edit closed by EndEdit in ValidateAndUpdateColorantSet. Clearing
                // inInit lets later user changes cascade again.
                this.colorantSetRow.BeginEdit();
                this.inInit = false;
            }
            // Hidden in both modes; their values are still loaded and saved.
            this.groupBoxDALTELIXProperties.Visible = false;
            this.checkEditIsOpaque.Visible = false;
            this.checkEditIsTransparent.Visible = false;
        }

        private void cboxViscosityUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes the unit to the row at once, before any save. Throws when EditValue is not a
            // ViscosityUnitObject, null included.
            ViscosityUnitObject viscosityUnitObject = this.cboxViscosityUnit.EditValue as ViscosityUnitObject;
            if (viscosityUnitObject == null)
            {
                throw new InvalidOperationException("Cast of viscosityUnitObject failed!");
            }
            this.colorantSetRow.DefaultViscosityUnit = (int)viscosityUnitObject.Unit;
        }

        private void cboxDefaultThicknessUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the unit changes. The numbers already in the thickness editors are not
            // reconverted, so on save they are read in the new unit.
            ThicknessUnit thicknessUnit = this.cboxDefaultThicknessUnit.EditValue as ThicknessUnit;
            if (thicknessUnit == null)
            {
                throw new InvalidOperationException("Cast of thicknessUnit failed!");
            }
            this.colorantSetRow.DefaultThicknessUnit = (int)thicknessUnit.UnitEnum;
        }

        private void cboxDefaultUsThicknessUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes UnitEnum, whereas the save path writes SelectedIndex; both give the same
            // number because the list is in enum order.
            ThicknessUnit usThicknessUnit = this.cboxDefaultUsThicknessUnit.EditValue as ThicknessUnit;
            if (usThicknessUnit == null)
            {
                throw new InvalidOperationException("Cast of usThicknessUnit failed!");
            }
            this.colorantSetRow.UsDefaultThicknessUnit = (int)usThicknessUnit.UnitEnum;
        }

        private void cboxIndustry_SelectedIndexChanged(object sender, EventArgs e)
        {
            IndustryTypeSafe industryType = 
                this.cboxIndustry.EditValue as IndustryTypeSafe;
            if (industryType == null)
            {
                throw new InvalidOperationException("Cast of industryType failed!");
            }
            // Industry_OID must be written before InitSubIndustry, which reads the industry from
            // the row. When inInit is false, the sub-industry it selects raises that handler and
            // reloads its defaults.
            this.colorantSetRow.Industry_OID = industryType.IndustryGuid;
            this.InitSubIndustry();
            if (this.inInit)
            {
                return;
            }
            checkEditOpticalContact.Enabled = colorantSetRow.IsOpticalContactEditable();
            checkEditOpticalContact.Checked = colorantSetRow.HasOpticalContact();
            // Clears a stored optical-contact flag the new industry does not allow.
            if (!colorantSetRow.IsOpticalContactEditable())
            {
                colorantSetRow.OpticalContact = false;
            }
            bool isPrintingIndustry = colorantSetRow.GetIndustryOrDefault() == IndustryTypeSafe.Inks;
            InitFormulationTypeSelection(isPrintingIndustry);
            // Switching to Inks unchecks volumetric calculation; leaving Inks clears the row's
            // viscosity and technical-binder flags.
            if (isPrintingIndustry)
            {
                checkEditVolumetricCalculation.Checked = false;
            }
            else
            {
                this.colorantSetRow.HasViscosity = false;
                this.labelControlDefaultViscosity.Visible = false;
                this.checkEditHasViscosity.Visible = false;
                this.checkEditHasViscosity.EditValue = false;
                this.colorantSetRow.HasTechnicalBinder = false;
            }
            this.checkEditVolumetricCalculation.Visible = !isPrintingIndustry;
            this.checkEditHasViscosity.Visible = isPrintingIndustry;
            // Viscosity widgets hide after every industry change, even if the HasViscosity box
            // stays checked; they reappear on its next CheckedChanged.
            this.UpdateViscosityVisibility(false);
            this.SetWidgetsVisibility(colorantSetRow.GetIndustryOrDefault(), colorantSetRow.GetSubIndustryOrDefault());
        }

        /// <summary>
        /// Applies the four industry rules together; called from loading, industry changes and
        /// sub-industry changes.
        /// </summary>
        private void SetWidgetsVisibility(IndustryTypeSafe industry, SubIndustryTypeSafe subIndustry)
        {
            this.UpdateTechnicalBinderVisibility(industry);
            this.UpdateTopcoatVisibility(industry, subIndustry);
            this.UpdateMinMaxStepThicknessVisibility(industry);
            this.UpdateTiterVisibility(industry, subIndustry);
        }

        private void UpdateTopcoatVisibility(IndustryTypeSafe industry, SubIndustryTypeSafe subIndustry)
        {
            // Topcoat fields appear only for Paints and Coatings with Auto Refinish.
            bool visible = industry == IndustryTypeSafe.PaintsCoatings && subIndustry == SubIndustryTypeSafe.AutoRefinish;
            this.labelTopcoatThickness.Visible = visible;
            this.labelMicronsForTopcoat.Visible = visible;
            this.textEditTopcoatThickness.Visible = visible;
        }

        private void UpdateMinMaxStepThicknessVisibility(IndustryTypeSafe industry)
        {
            // Minimum, maximum and step appear only for Inks.
            bool visible = industry == IndustryTypeSafe.Inks;
            this.labelMaximumThickness.Visible = visible;
            this.spinEditMaximumThickness.Visible = visible;
            this.labelMinimumThickness.Visible = visible;
            this.spinEditMinimumThickness.Visible = visible;
            this.labelControlThicknessStep.Visible = visible;
            this.spinEditThicknessStep.Visible = visible;
        }

        private void UpdateTiterVisibility(IndustryTypeSafe industry, SubIndustryTypeSafe subIndustry)
        {
            // Titer appears only for Plastics with Fibers.
            bool visible = industry == IndustryTypeSafe.Plastics && subIndustry == SubIndustryTypeSafe.Fibers;
            this.labelDefaultTiter.Visible = visible;
            this.textEditDefaultTiter.Visible = visible;
        }

        private void UpdateTechnicalBinderVisibility(IndustryTypeSafe industry)
        {
            // Technical-binder widgets appear only for Inks.
            bool visible = industry == IndustryTypeSafe.Inks;
            this.checkEditHasTechnicalBinder.Visible = visible;
            this.panelControlTechnicalBinder.Visible = visible;
            this.labelTechnicalBinderName.Visible = visible;
            this.textEditTechnicalBinderName.Visible = visible;
        }

        private void InitSubIndustry()
        {
            this.cboxSubindustry.Properties.Items.Clear();
            // Uses the row's industry, not the combobox, so callers write Industry_OID first.
            // First() throws if an industry has no sub-industries.
            IndustryTypeSafe actIndustry = this.colorantSetRow.GetIndustryOrDefault();
            foreach (SubIndustryTypeSafe subIndustry in actIndustry.SubIndustries)
            {
                this.cboxSubindustry.Properties.Items.Add(subIndustry);
            }
            this.cboxSubindustry.EditValue = actIndustry.SubIndustries.First();
        }

        /// <summary>
        /// When inInit is false, resets the unit, default thickness, titer, topcoat and optical
        /// contact from the new sub-industry, discarding the user's entries in those editors.
        /// </summary>
        private void cboxSubindustry_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.inInit)
            {
                return;
            }
            SubIndustryTypeSafe subIndustryType = this.cboxSubindustry.EditValue as SubIndustryTypeSafe;
            if (subIndustryType == null)
            {
                throw new InvalidOperationException("Cast of subIndustryType failed!");
            }
            this.colorantSetRow.SubIndustry_OID = subIndustryType.SubIndustryGuid;
            SubIndustryTypeSafe newSubIndustryType = this.colorantSetRow.GetSubIndustryOrDefault();
            this.colorantSetRow.DefaultThicknessUnit = (int)newSubIndustryType.DefaultThicknessUnit.UnitEnum;
            this.cboxDefaultThicknessUnit.EditValue = this.colorantSetRow.DefaultThicknessUnitClass;
            if (this.usImperialThicknessPartVisible)
            {
                // Resets the US unit to list index 2, as loading does for a null value.
                this.colorantSetRow.UsDefaultThicknessUnit = 2;
                this.cboxDefaultUsThicknessUnit.SelectedIndex = this.colorantSetRow.UsDefaultThicknessUnit;
            }
            this.colorantSetRow.DefaultThickness = newSubIndustryType.DefaultThickness;
            this.textEditDefaultThickness.EditValue = ThicknessUnit.ThicknessFromMillimeter(this.colorantSetRow.DefaultThickness, (THICKNESS_UNIT)this.colorantSetRow.DefaultThicknessUnit);
            // Minimum and maximum are reconverted from the row's millimetres into the new unit.
            // Those columns change only on save, so the user's unsaved edits are replaced; the
            // step editor is left as is.
            if (!this.colorantSetRow.IsMinThicknessNull())
            {
                this.spinEditMinimumThickness.EditValue = ThicknessUnit.ThicknessFromMillimeter(this.colorantSetRow.MinThickness, (THICKNESS_UNIT)this.colorantSetRow.DefaultThicknessUnit);
            }
            if (!this.colorantSetRow.IsMaxThicknessNull())
            {
                this.spinEditMaximumThickness.EditValue = ThicknessUnit.ThicknessFromMillimeter(this.colorantSetRow.MaxThickness, (THICKNESS_UNIT)this.colorantSetRow.DefaultThicknessUnit);
            }
            this.colorantSetRow.DefaultTiter = newSubIndustryType.DefaultTiter;
            // Unlike loading, the titer is enabled only when the new default is nonzero.
            this.textEditDefaultTiter.Enabled = !FloatingPointExtensions.Equal(this.colorantSetRow.DefaultTiter, 0.0);
            this.textEditDefaultTiter.EditValue = this.colorantSetRow.DefaultTiter;
            this.colorantSetRow.TopcoatThickness = newSubIndustryType.DefaultTopcoatThickness;
            this.textEditTopcoatThickness.EditValue = ThicknessUnit.ThicknessFromMillimeter(this.colorantSetRow.TopcoatThickness, THICKNESS_UNIT.microns);
            // Topcoat is editable only when the sub-industry's default is above zero.
            this.textEditTopcoatThickness.Enabled = this.colorantSetRow.TopcoatThickness > 0.0;
            this.checkEditOpticalContact.EditValue = this.colorantSetRow.HasOpticalContact();
            this.checkEditOpticalContact.Enabled = this.colorantSetRow.IsOpticalContactEditable();
            if (!this.colorantSetRow.IsOpticalContactEditable())
            {
                this.colorantSetRow.OpticalContact = false;
            }
            this.SetWidgetsVisibility(this.colorantSetRow.GetIndustryOrDefault(), newSubIndustryType);
        }

        private void checkEditHasViscosity_CheckedChanged(object sender, EventArgs e)
        {
            // Only toggles the editors; the row's HasViscosity is written on save.
            bool hasViscosity = this.checkEditHasViscosity.Checked;
            this.UpdateViscosityVisibility(hasViscosity);
        }

        private void UpdateViscosityVisibility(bool hasViscosity)
        {
            // Solvent, unit and default-viscosity editors toggle both Visible and Enabled, so
            // hidden editors cannot take input; labels toggle only Visible.
            this.panelControlSolventName.Visible = hasViscosity;
            this.labelSolventName.Visible = hasViscosity;
            this.textEditSolventName.Visible = hasViscosity;
            this.textEditSolventName.Enabled = hasViscosity;
            this.labelViscosityUnit.Visible = hasViscosity;
            this.cboxViscosityUnit.Visible = hasViscosity;
            this.cboxViscosityUnit.Enabled = hasViscosity;
            this.labelControlDefaultViscosity.Visible = hasViscosity;
            this.spinEditDefaultViscosity.Visible = hasViscosity;
            this.spinEditDefaultViscosity.Enabled = hasViscosity;
        }

        private void checkEditHasTechnicalBinder_CheckedChanged(object sender, EventArgs e)
        {
            // Visibility of the binder editor is set by UpdateTechnicalBinderVisibility; this
            // handler only controls whether it accepts input.
            bool technicalBinder = this.checkEditHasTechnicalBinder.Checked;
            this.textEditTechnicalBinderName.Enabled = technicalBinder;
        }

    }
}
