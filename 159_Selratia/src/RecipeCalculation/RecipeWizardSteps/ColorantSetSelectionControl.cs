/*
 * Fills the calculation settings page of the recipe wizard and lets the template decide which of
 * its editors are shown or enabled. The constructor builds the editors and FillChoices gives them
 * their lists and starting values. InitWithDefaults then overwrites these with whatever the
 * current calculation parameters, lights and template hold. InitVisibilityWithTemplate applies the
 * template's per-group states, and IsVisible decides whether the step appears at all. The editors
 * are internal so that the controller can read them when it collects the parameters, and IsValid
 * checks the colorant set and the numeric texts before that happens.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using DevExpress.XtraEditors.Controls;
using Selratia.Biz.Recipe;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using DELTA_TYPE = Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
	/// <summary>
	/// Wizard step for the calculation settings that go with the colorant set: identification,
	/// comment and save path of the recipe, physical model, number of recipes and limits, the four
	/// illuminants and the observer, the colour difference formula, the digits shown and which
	/// values and costs the result shows. The controller reads the editors when it collects the
	/// calculation parameters; this step fills them from the current calculation parameters.
	/// </summary>
	public class ColorantSetSelectionControl : BaseControl, IRecipeWizardStep
	{
		#region Controls
		/// <summary>
		/// Every label and editor sits on this scrolling panel. The content is about 1190 px tall,
		/// so AutoScroll is needed on smaller windows.
		/// </summary>
		private DevExpress.XtraEditors.PanelControl panelControlParameters;
		internal DevExpress.XtraEditors.TextEdit textEditIdentification;
		internal DevExpress.XtraEditors.MemoEdit memoEditRecipeComment;
		internal DevExpress.XtraEditors.ComboBoxEdit comboBoxEditRecipeSavePath;
		internal DevExpress.XtraEditors.RadioGroup radioGroupPhysicalModel;
		internal DevExpress.XtraEditors.ComboBoxEdit comboBoxNoRecipes;
		internal DevExpress.XtraEditors.SpinEdit spinEditMaxDeltaE;
		internal Selratia.Controls.UI.SnapSpinEdit snapSpinEditMaxMI1;
		internal Selratia.Controls.UI.SnapSpinEdit snapSpinEditMaxMI2;
		internal DevExpress.XtraEditors.LookUpEdit lookUpEditLight0;
		internal DevExpress.XtraEditors.LookUpEdit lookUpEditLight1;
		internal DevExpress.XtraEditors.LookUpEdit lookUpEditLight2;
		internal DevExpress.XtraEditors.LookUpEdit lookUpEditLight3;
		internal DevExpress.XtraEditors.CheckEdit checkEditObserver2;
		internal DevExpress.XtraEditors.LookUpEdit lookUpEditColorDiff;
		internal DevExpress.XtraEditors.TextEdit textEditLimit;
		internal DevExpress.XtraEditors.TextEdit textEditBorderLine;
		internal DevExpress.XtraEditors.TextEdit textEditK1;
		internal DevExpress.XtraEditors.TextEdit textEditK2;
		internal DevExpress.XtraEditors.TextEdit textEditK3;
		internal DevExpress.XtraEditors.CheckEdit checkEditUseSpecialDeltaLCHValues;
		internal DevExpress.XtraEditors.CheckEdit checkEditLimitsFromTemplate;
		internal DevExpress.XtraEditors.ComboBoxEdit comboBoxColorimetricDigits;
		internal DevExpress.XtraEditors.ComboBoxEdit comboBoxRecipeDigits;
		internal DevExpress.XtraEditors.ComboBoxEdit comboBoxFormulationDigits;
		internal DevExpress.XtraEditors.ComboBoxEdit comboBoxThicknessDigits;
		internal DevExpress.XtraEditors.ComboBoxEdit comboBoxSpectraDigits;
		internal DevExpress.XtraEditors.CheckEdit checkEditM1;
		internal DevExpress.XtraEditors.CheckEdit checkEditM2;
		internal DevExpress.XtraEditors.CheckEdit checkEditM3;
		internal DevExpress.XtraEditors.CheckEdit checkEditFlop;
		internal DevExpress.XtraEditors.CheckEdit checkEditFormulationCost;
		internal DevExpress.XtraEditors.CheckEdit checkEditShowAbsoluteCost;
		internal DevExpress.XtraEditors.CheckEdit checkEditShowNormalizedAbsCost;
		internal DevExpress.XtraEditors.CheckEdit checkEditShowIngredientCost;
		internal DevExpress.XtraEditors.CheckEdit checkEditShowIngredientCostAbsolute;
		internal DevExpress.XtraEditors.CheckEdit checkEditShowIngredientNormalizedCostAbsolute;
		internal DevExpress.XtraEditors.CheckEdit checkEditShowSolids;
		internal DevExpress.XtraEditors.CheckEdit checkEditShowSolidContent;
		internal DevExpress.XtraEditors.CheckEdit checkEditShowBinderContent;
		internal DevExpress.XtraEditors.CheckEdit checkEditShowProductCode;
		internal DevExpress.XtraEditors.CheckEdit checkEditShowFormulationInUnits;
		internal DevExpress.XtraEditors.CheckEdit checkEditShowFormulationWOUnits;
		private DevExpress.XtraEditors.LabelControl label_textEditIdentification;
		private DevExpress.XtraEditors.LabelControl label_memoEditRecipeComment;
		private DevExpress.XtraEditors.LabelControl label_comboBoxEditRecipeSavePath;
		private DevExpress.XtraEditors.LabelControl label_radioGroupPhysicalModel;
		private DevExpress.XtraEditors.LabelControl label_comboBoxNoRecipes;
		private DevExpress.XtraEditors.LabelControl label_spinEditMaxDeltaE;
		private DevExpress.XtraEditors.LabelControl label_snapSpinEditMaxMI1;
		private DevExpress.XtraEditors.LabelControl label_snapSpinEditMaxMI2;
		private DevExpress.XtraEditors.LabelControl label_lookUpEditLight0;
		private DevExpress.XtraEditors.LabelControl label_lookUpEditLight1;
		private DevExpress.XtraEditors.LabelControl label_lookUpEditLight2;
		private DevExpress.XtraEditors.LabelControl label_lookUpEditLight3;
		private DevExpress.XtraEditors.LabelControl label_lookUpEditColorDiff;
		private DevExpress.XtraEditors.LabelControl label_textEditLimit;
		private DevExpress.XtraEditors.LabelControl label_textEditBorderLine;
		private DevExpress.XtraEditors.LabelControl label_textEditK1;
		private DevExpress.XtraEditors.LabelControl label_textEditK2;
		private DevExpress.XtraEditors.LabelControl label_textEditK3;
		private DevExpress.XtraEditors.LabelControl label_comboBoxColorimetricDigits;
		private DevExpress.XtraEditors.LabelControl label_comboBoxRecipeDigits;
		private DevExpress.XtraEditors.LabelControl label_comboBoxFormulationDigits;
		private DevExpress.XtraEditors.LabelControl label_comboBoxThicknessDigits;
		private DevExpress.XtraEditors.LabelControl label_comboBoxSpectraDigits;
		private System.ComponentModel.IContainer components = null;
		#endregion

		public ColorantSetSelectionControl()
		{
			InitializeComponent();
			// Runs after InitializeComponent because it needs the editors. It gives every editor a
			// value even when InitWithDefaults later finds no parameters.
			FillChoices();
		}

		/// <summary>
		/// The measurement geometry of the selected colorant set's spectrum conditions; empty
		/// without a colorant set or conditions.
		/// </summary>
		public string Geometry
		{
			get
			{
				// Returns an empty string instead of throwing when there is no controller or no
				// colorant set.
				var colorantSet = TaskController?.ColorantSet;
				if (colorantSet == null)
				{
					return string.Empty;
				}
				// Deleted rows are skipped because reading the fields of a deleted DataRow throws.
				// Only the first remaining conditions row counts.
				var conditions = colorantSet.SpectrumConditions.FirstOrDefault(r => r.RowState != DataRowState.Deleted);
				return conditions == null || conditions.IsGeometryNull() ? string.Empty : conditions.Geometry;
			}
		}

		/// <summary>
		/// Gives a recipe without identification the code made from its result OID (the last group of
		/// the OID in upper case) and shows it in the identification field.
		/// </summary>
		public void CreateResultCodeAndWriteToEditIdField()
		{
			// An identification already typed in is kept. With no result or no result rows,
			// nothing happens.
			if (!string.IsNullOrWhiteSpace(textEditIdentification.Text) || TaskController.Result == null || TaskController.Result.Result.Count == 0)
			{
				return;
			}
			var resultRow = TaskController.Result.Result[0];
			// The text must have at least 36 characters for this Substring call. In the hyphenated
			// 36-character form, 8+4+4+4 digits and four hyphens take 24 characters, so the 12
			// characters from index 24 are the last group.
			string resultCode = resultRow.Result_OID.ToString().Substring(24, 12).ToUpper();
			// Only the first result row gets the code. It is written to both the row and the
			// field, so the two match.
			resultRow.ResultCode = resultCode;
			textEditIdentification.Text = resultCode;
		}

		/// <summary>
		/// A colorant set is selected and the colour difference values are numbers (the controller
		/// parses them when it collects the calculation parameters).
		/// </summary>
		public bool IsValid()
		{
			if (TaskController.ColorantSet == null)
			{
				return false;
			}
			foreach (var edit in new[] { textEditLimit, textEditBorderLine, textEditK1, textEditK2, textEditK3 })
			{
				// double.TryParse uses the current culture, the same culture ShowParameters and
				// FillChoices use to format these texts. A null or empty box makes the step
				// invalid.
				if (edit.EditValue == null || !double.TryParse(edit.EditValue.ToString(), out _))
				{
					return false;
				}
			}
			return true;
		}

		#region IRecipeWizardStep Members

		public void InitWithDefaults()
		{
			var parameters = TaskController.CalculationParameters;
			// Without parameters or a non-deleted parameters row, the editors keep the starting
			// values from FillChoices.
			var row = parameters?.CalculationParameters.FirstOrDefault(r => r.RowState != DataRowState.Deleted);
			if (row != null)
			{
				ShowParameters(row);
				// Non-deleted light rows fill the four illuminant editors in table order. Rows
				// after the fourth are ignored, and editors without a row keep their value.
				var lights = parameters.Light.Where(r => r.RowState != DataRowState.Deleted).ToList();
				var lightEdits = new[] { lookUpEditLight0, lookUpEditLight1, lookUpEditLight2, lookUpEditLight3 };
				for (int i = 0; i < lightEdits.Length && i < lights.Count; i++)
				{
					// A null illuminant clears the editor.
					lightEdits[i].EditValue = lights[i].IsIlluminantNull() ? null : lights[i].Illuminant;
				}
				// The observer comes from the first light only. Any value other than 2 clears the
				// check box, and a null observer leaves it unchanged.
				if (lights.Count > 0 && !lights[0].IsObserverNull())
				{
					checkEditObserver2.Checked = lights[0].Observer == 2;
				}
			}

			var template = TaskController.ColormatchTemplate;
			// The save path is taken only from the template's first TemplateData row, and only
			// when that row has one. Otherwise the previous text stays.
			if (template != null && template.TemplateData.Count > 0 && !template.TemplateData[0].IsRecipeSavePathNull())
			{
				comboBoxEditRecipeSavePath.Text = template.TemplateData[0].RecipeSavePath;
			}
			// Identification and comment always start empty, so
			// CreateResultCodeAndWriteToEditIdField can later fill the identification from the
			// result.
			textEditIdentification.Text = string.Empty;
			memoEditRecipeComment.EditValue = string.Empty;
		}

		public void InitWithWizardMode()
		{
		}

		public void InitWithPermissions()
		{
		}

		public void InitVisibilityWithTemplate()
		{
			var template = TaskController.ColormatchTemplate;
			// With no template or no state row, every control keeps its current visibility.
			if (template == null || template.ColorantSetSelectionControlState.Count == 0)
			{
				return;
			}
			var state = template.ColorantSetSelectionControlState[0];
			// Each template column controls a group of editors, and a label is listed where the
			// group has one so it follows its editor. A null column means ENABLED through
			// SetState.
			SetState(state.IsIlluminantsSelectionStateNull() ? (int?)null : state.IlluminantsSelectionState, lookUpEditLight0, lookUpEditLight1, lookUpEditLight2, lookUpEditLight3);
			SetState(state.IsObserverSelectionStateNull() ? (int?)null : state.ObserverSelectionState, checkEditObserver2);
			SetState(state.IsNoOfRecipeEditStateNull() ? (int?)null : state.NoOfRecipeEditState, comboBoxNoRecipes, label_comboBoxNoRecipes);
			SetState(state.IsMaxDeltaEStateNull() ? (int?)null : state.MaxDeltaEState, spinEditMaxDeltaE, label_spinEditMaxDeltaE, snapSpinEditMaxMI1, label_snapSpinEditMaxMI1, snapSpinEditMaxMI2, label_snapSpinEditMaxMI2);
			SetState(state.IsDecimalsEditStateNull() ? (int?)null : state.DecimalsEditState, comboBoxColorimetricDigits, comboBoxRecipeDigits, comboBoxFormulationDigits, comboBoxThicknessDigits, comboBoxSpectraDigits);
			SetState(state.IsPhysicalModelSelectionStateNull() ? (int?)null : state.PhysicalModelSelectionState, radioGroupPhysicalModel, label_radioGroupPhysicalModel);
			SetState(state.IsSolidsSelectionStateNull() ? (int?)null : state.SolidsSelectionState, checkEditShowSolids, checkEditShowSolidContent, checkEditShowBinderContent);
			SetState(state.IsIdentificationSelectionStateNull() ? (int?)null : state.IdentificationSelectionState, textEditIdentification, label_textEditIdentification);
			SetState(state.IsLimitsStateNull() ? (int?)null : state.LimitsState, checkEditLimitsFromTemplate, lookUpEditColorDiff, textEditLimit, textEditBorderLine, textEditK1, textEditK2, textEditK3, checkEditUseSpecialDeltaLCHValues);
			SetState(state.IsCommentsStateNull() ? (int?)null : state.CommentsState, memoEditRecipeComment, label_memoEditRecipeComment);
			SetState(state.IsCostCalculationStateNull() ? (int?)null : state.CostCalculationState, checkEditFormulationCost, checkEditShowAbsoluteCost, checkEditShowNormalizedAbsCost, checkEditShowIngredientCost, checkEditShowIngredientCostAbsolute, checkEditShowIngredientNormalizedCostAbsolute);
			SetState(state.IsRecipeSavePathStateNull() ? (int?)null : state.RecipeSavePathState, comboBoxEditRecipeSavePath, label_comboBoxEditRecipeSavePath);
		}

		public string GetNavigationValue()
		{
			// The key the wizard uses to navigate to this step.
			return "colorantSetSelectionControl";
		}

		/// <summary>
		/// Shown unless the template switches the step off; the debug visibility switch shows it
		/// always.
		/// </summary>
		public bool IsVisible()
		{
			var template = TaskController.ColormatchTemplate;
			// Visible when there is no template, no state row, or a null flag. Only an explicit
			// false hides the step.
			bool visible = template == null || template.ColorantSetSelectionControlState.Count == 0
				|| template.ColorantSetSelectionControlState[0].IsIsColorantSetSelectionControlEnabledNull()
				|| template.ColorantSetSelectionControlState[0].IsColorantSetSelectionControlEnabled;
			return visible || Visibility.IsCheatVisibility();
		}

		#endregion

		/// <summary>
		/// A missing state leaves the controls enabled.
		/// </summary>
		private static void SetState(int? state, params System.Windows.Forms.Control[] controls)
		{
			// The stored integer is cast to GUI_ELEMENT_STATE without a range check. Every control
			// in the list gets the same state.
			var visibility = state.HasValue ? (GUI_ELEMENT_STATE)state.Value : GUI_ELEMENT_STATE.ENABLED;
			foreach (var control in controls)
			{
				Visibility.SetVisibility(control, visibility);
			}
		}

		private void ShowParameters(CalculationParametersDS.CalculationParametersRow row)
		{
			// The stored model carries the volumetric flag; the page shows the model alone.
			if (!row.IsModelNull()) radioGroupPhysicalModel.EditValue = (int)VolumetricCalculation.GetScientificEngineModelFromBitVector(row.Model);
			// Counts and digits are written as current-culture text because these combos hold
			// their choices as strings.
			if (!row.IsNumberOfRecipesNull()) comboBoxNoRecipes.Text = row.NumberOfRecipes.ToString(CultureInfo.CurrentCulture);
			if (!row.IsNoDigitsColorimetryNull()) comboBoxColorimetricDigits.Text = row.NoDigitsColorimetry.ToString(CultureInfo.CurrentCulture);
			if (!row.IsNoDigitsConcentrationNull()) comboBoxRecipeDigits.Text = row.NoDigitsConcentration.ToString(CultureInfo.CurrentCulture);
			if (!row.IsNoDigitsFormulationNull()) comboBoxFormulationDigits.Text = row.NoDigitsFormulation.ToString(CultureInfo.CurrentCulture);
			if (!row.IsNoDigitsThicknessNull()) comboBoxThicknessDigits.Text = row.NoDigitsThickness.ToString(CultureInfo.CurrentCulture);
			if (!row.IsNoDigitsSpectraNull()) comboBoxSpectraDigits.Text = row.NoDigitsSpectra.ToString(CultureInfo.CurrentCulture);
			// The lookup lists DELTA_TYPE values, so the int is cast to match an item.
			if (!row.IsDeltaTypeNull()) lookUpEditColorDiff.EditValue = (DELTA_TYPE)row.DeltaType;
			if (!row.IsLimitNull()) textEditLimit.EditValue = row.Limit.ToString(CultureInfo.CurrentCulture);
			if (!row.IsBorderLineLimitNull()) textEditBorderLine.EditValue = row.BorderLineLimit.ToString(CultureInfo.CurrentCulture);
			if (!row.IsK1Null()) textEditK1.EditValue = row.K1.ToString(CultureInfo.CurrentCulture);
			if (!row.IsK2Null()) textEditK2.EditValue = row.K2.ToString(CultureInfo.CurrentCulture);
			if (!row.IsK3Null()) textEditK3.EditValue = row.K3.ToString(CultureInfo.CurrentCulture);
			if (!row.IsMaxDeltaENull()) spinEditMaxDeltaE.Value = (decimal)row.MaxDeltaE;
			if (!row.IsMaxMI1Null()) snapSpinEditMaxMI1.Value = (decimal)row.MaxMI1;
			if (!row.IsMaxMI2Null()) snapSpinEditMaxMI2.Value = (decimal)row.MaxMI2;
			checkEditUseSpecialDeltaLCHValues.Checked = !row.IsShowSpecialLCHDeltaValuesNull() && row.ShowSpecialLCHDeltaValues;
			// The controller stores the inverse of "limits from template".
			checkEditLimitsFromTemplate.Checked = !row.IsLimitsFromStandardNull() && !row.LimitsFromStandard;
			checkEditM1.Checked = !row.IsShowMetamerism1Null() && row.ShowMetamerism1;
			checkEditM2.Checked = !row.IsShowMetamerism2Null() && row.ShowMetamerism2;
			checkEditM3.Checked = !row.IsShowMetamerism3Null() && row.ShowMetamerism3;
			checkEditFlop.Checked = !row.IsShowFlopIndexNull() && row.ShowFlopIndex;
			checkEditFormulationCost.Checked = !row.IsShowFormulationCostNull() && row.ShowFormulationCost;
			checkEditShowAbsoluteCost.Checked = !row.IsShowAbsoluteCostNull() && row.ShowAbsoluteCost;
			checkEditShowNormalizedAbsCost.Checked = !row.IsShowNormalizedAbsoluteCostNull() && row.ShowNormalizedAbsoluteCost;
			checkEditShowSolids.Checked = !row.IsShowSolidsNull() && row.ShowSolids;
			checkEditShowIngredientCost.Checked = !row.IsShowIngredientCostNull() && row.ShowIngredientCost;
			checkEditShowIngredientCostAbsolute.Checked = !row.IsShowIngredientCostAbsoluteNull() && row.ShowIngredientCostAbsolute;
			checkEditShowIngredientNormalizedCostAbsolute.Checked = !row.IsShowIngredientCostNormalizedAbsoluteNull() && row.ShowIngredientCostNormalizedAbsolute;
			checkEditShowSolidContent.Checked = !row.IsShowIngredientConcNull() && row.ShowIngredientConc;
			checkEditShowBinderContent.Checked = !row.IsShowIngredientBinderConcNull() && row.ShowIngredientBinderConc;
			checkEditShowProductCode.Checked = !row.IsShowProductCodeNull() && row.ShowProductCode;
			checkEditShowFormulationInUnits.Checked = !row.IsShowFormulationInUnitsNull() && row.ShowFormulationInUnits;
			checkEditShowFormulationWOUnits.Checked = !row.IsShowFormulationWithoutUnitsNull() && row.ShowFormulationWithoutUnits;
		}

		/// <summary>
		/// The choices of the lists: physical models, recipe count and digits, the active
		/// illuminants and the colour difference formulas.
		/// </summary>
		private void FillChoices()
		{
			foreach (ScientificEngineModel model in Enum.GetValues(typeof(ScientificEngineModel)))
			{
				// Each item's value is the model as an int and its caption is the enum name. This
				// is why ShowParameters casts the model to int.
				radioGroupPhysicalModel.Properties.Items.Add(new RadioGroupItem((int)model, model.ToString()));
			}
			// Na is preselected until ShowParameters finds a stored model.
			radioGroupPhysicalModel.EditValue = (int)ScientificEngineModel.Na;
			// The choices are 1 to 10 recipes, with 5 as the starting value.
			for (int i = 1; i <= 10; i++)
			{
				comboBoxNoRecipes.Properties.Items.Add(i.ToString(CultureInfo.CurrentCulture));
			}
			comboBoxNoRecipes.Text = "5";
			foreach (var combo in new[] { comboBoxColorimetricDigits, comboBoxRecipeDigits, comboBoxFormulationDigits, comboBoxThicknessDigits, comboBoxSpectraDigits })
			{
				// The choices are 0 to 6 digits, with 2 as the starting value for all five combos.
				for (int i = 0; i <= 6; i++)
				{
					combo.Properties.Items.Add(i.ToString(CultureInfo.CurrentCulture));
				}
				combo.Text = "2";
			}
			// One list taken at construction is shared by all four illuminant lookups. Only the
			// first starts with ColorimetryGlobals.ILLUMINANT, and the other three start empty.
			var illuminants = ColorimetryGlobals.ActiveIlluminants.ToList();
			foreach (var lookUp in new[] { lookUpEditLight0, lookUpEditLight1, lookUpEditLight2, lookUpEditLight3 })
			{
				lookUp.Properties.DataSource = illuminants;
			}
			lookUpEditLight0.EditValue = ColorimetryGlobals.ILLUMINANT;
			// Only formulas from CIELab upward in the enum's numeric order are offered, with
			// CIELab preselected.
			lookUpEditColorDiff.Properties.DataSource = Enum.GetValues(typeof(DELTA_TYPE)).Cast<DELTA_TYPE>().Where(t => t >= DELTA_TYPE.CIELab).ToList();
			lookUpEditColorDiff.EditValue = DELTA_TYPE.CIELab;
			foreach (var edit in new[] { textEditLimit, textEditBorderLine, textEditK1, textEditK2, textEditK3 })
			{
				// Starts as 1 formatted in the current culture, so IsValid passes before any
				// parameters are loaded.
				edit.EditValue = 1.0.ToString(CultureInfo.CurrentCulture);
			}
			spinEditMaxDeltaE.Value = 1;
			snapSpinEditMaxMI1.Value = 1;
			snapSpinEditMaxMI2.Value = 1;
			checkEditObserver2.Checked = false;
			foreach (var check in new[] { checkEditShowSolids, checkEditShowIngredientCost, checkEditShowIngredientCostAbsolute, checkEditShowSolidContent, checkEditShowBinderContent, checkEditShowProductCode })
			{
				// The controller casts these EditValues to bool.
				check.EditValue = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Places one label and editor pair every 26 px down the panel, with each label 3 px below
		/// its editor's top. Check boxes span the label column. BeginInit and EndInit wrap the
		/// setup of every Properties object.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelControlParameters = new DevExpress.XtraEditors.PanelControl();
			this.textEditIdentification = new DevExpress.XtraEditors.TextEdit();
			this.label_textEditIdentification = new DevExpress.XtraEditors.LabelControl();
			this.memoEditRecipeComment = new DevExpress.XtraEditors.MemoEdit();
			this.label_memoEditRecipeComment = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxEditRecipeSavePath = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_comboBoxEditRecipeSavePath = new DevExpress.XtraEditors.LabelControl();
			this.radioGroupPhysicalModel = new DevExpress.XtraEditors.RadioGroup();
			this.label_radioGroupPhysicalModel = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxNoRecipes = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_comboBoxNoRecipes = new DevExpress.XtraEditors.LabelControl();
			this.spinEditMaxDeltaE = new DevExpress.XtraEditors.SpinEdit();
			this.label_spinEditMaxDeltaE = new DevExpress.XtraEditors.LabelControl();
			this.snapSpinEditMaxMI1 = new Selratia.Controls.UI.SnapSpinEdit();
			this.label_snapSpinEditMaxMI1 = new DevExpress.XtraEditors.LabelControl();
			this.snapSpinEditMaxMI2 = new Selratia.Controls.UI.SnapSpinEdit();
			this.label_snapSpinEditMaxMI2 = new DevExpress.XtraEditors.LabelControl();
			this.lookUpEditLight0 = new DevExpress.XtraEditors.LookUpEdit();
			this.label_lookUpEditLight0 = new DevExpress.XtraEditors.LabelControl();
			this.lookUpEditLight1 = new DevExpress.XtraEditors.LookUpEdit();
			this.label_lookUpEditLight1 = new DevExpress.XtraEditors.LabelControl();
			this.lookUpEditLight2 = new DevExpress.XtraEditors.LookUpEdit();
			this.label_lookUpEditLight2 = new DevExpress.XtraEditors.LabelControl();
			this.lookUpEditLight3 = new DevExpress.XtraEditors.LookUpEdit();
			this.label_lookUpEditLight3 = new DevExpress.XtraEditors.LabelControl();
			this.checkEditObserver2 = new DevExpress.XtraEditors.CheckEdit();
			this.lookUpEditColorDiff = new DevExpress.XtraEditors.LookUpEdit();
			this.label_lookUpEditColorDiff = new DevExpress.XtraEditors.LabelControl();
			this.textEditLimit = new DevExpress.XtraEditors.TextEdit();
			this.label_textEditLimit = new DevExpress.XtraEditors.LabelControl();
			this.textEditBorderLine = new DevExpress.XtraEditors.TextEdit();
			this.label_textEditBorderLine = new DevExpress.XtraEditors.LabelControl();
			this.textEditK1 = new DevExpress.XtraEditors.TextEdit();
			this.label_textEditK1 = new DevExpress.XtraEditors.LabelControl();
			this.textEditK2 = new DevExpress.XtraEditors.TextEdit();
			this.label_textEditK2 = new DevExpress.XtraEditors.LabelControl();
			this.textEditK3 = new DevExpress.XtraEditors.TextEdit();
			this.label_textEditK3 = new DevExpress.XtraEditors.LabelControl();
			this.checkEditUseSpecialDeltaLCHValues = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditLimitsFromTemplate = new DevExpress.XtraEditors.CheckEdit();
			this.comboBoxColorimetricDigits = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_comboBoxColorimetricDigits = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxRecipeDigits = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_comboBoxRecipeDigits = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxFormulationDigits = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_comboBoxFormulationDigits = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxThicknessDigits = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_comboBoxThicknessDigits = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxSpectraDigits = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_comboBoxSpectraDigits = new DevExpress.XtraEditors.LabelControl();
			this.checkEditM1 = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditM2 = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditM3 = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditFlop = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditFormulationCost = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditShowAbsoluteCost = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditShowNormalizedAbsCost = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditShowIngredientCost = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditShowIngredientCostAbsolute = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditShowIngredientNormalizedCostAbsolute = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditShowSolids = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditShowSolidContent = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditShowBinderContent = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditShowProductCode = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditShowFormulationInUnits = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditShowFormulationWOUnits = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.panelControlParameters)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditIdentification.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEditRecipeComment.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRecipeSavePath.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupPhysicalModel.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxNoRecipes.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditMaxDeltaE.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditMaxMI1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditMaxMI2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditLight0.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditLight1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditLight2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditLight3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditObserver2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditColorDiff.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLimit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditBorderLine.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditK1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditK2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditK3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditUseSpecialDeltaLCHValues.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditLimitsFromTemplate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxColorimetricDigits.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxRecipeDigits.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxFormulationDigits.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxThicknessDigits.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxSpectraDigits.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditM1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditM2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditM3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditFlop.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditFormulationCost.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowAbsoluteCost.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowNormalizedAbsCost.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowIngredientCost.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowIngredientCostAbsolute.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowIngredientNormalizedCostAbsolute.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowSolids.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowSolidContent.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowBinderContent.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowProductCode.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowFormulationInUnits.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowFormulationWOUnits.Properties)).BeginInit();
			this.panelControlParameters.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelControlParameters
			// 
			this.panelControlParameters.Name = "panelControlParameters";
			this.panelControlParameters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControlParameters.AutoScroll = true;
			// 
			// textEditIdentification
			// 
			this.label_textEditIdentification.Name = "label_textEditIdentification";
			this.label_textEditIdentification.Text = "Identification";
			this.label_textEditIdentification.Location = new System.Drawing.Point(8, 11);
			this.panelControlParameters.Controls.Add(this.label_textEditIdentification);
			this.textEditIdentification.Name = "textEditIdentification";
			this.textEditIdentification.Location = new System.Drawing.Point(180, 8);
			this.textEditIdentification.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.textEditIdentification);
			// 
			// memoEditRecipeComment
			// 
			this.label_memoEditRecipeComment.Name = "label_memoEditRecipeComment";
			this.label_memoEditRecipeComment.Text = "Comment";
			this.label_memoEditRecipeComment.Location = new System.Drawing.Point(8, 37);
			this.panelControlParameters.Controls.Add(this.label_memoEditRecipeComment);
			this.memoEditRecipeComment.Name = "memoEditRecipeComment";
			this.memoEditRecipeComment.Location = new System.Drawing.Point(180, 34);
			this.memoEditRecipeComment.Size = new System.Drawing.Size(240, 60);
			this.panelControlParameters.Controls.Add(this.memoEditRecipeComment);
			// 
			// comboBoxEditRecipeSavePath
			// 
			this.label_comboBoxEditRecipeSavePath.Name = "label_comboBoxEditRecipeSavePath";
			this.label_comboBoxEditRecipeSavePath.Text = "Recipe save path";
			this.label_comboBoxEditRecipeSavePath.Location = new System.Drawing.Point(8, 103);
			this.panelControlParameters.Controls.Add(this.label_comboBoxEditRecipeSavePath);
			this.comboBoxEditRecipeSavePath.Name = "comboBoxEditRecipeSavePath";
			this.comboBoxEditRecipeSavePath.Location = new System.Drawing.Point(180, 100);
			this.comboBoxEditRecipeSavePath.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.comboBoxEditRecipeSavePath);
			// 
			// radioGroupPhysicalModel
			// 
			this.label_radioGroupPhysicalModel.Name = "label_radioGroupPhysicalModel";
			this.label_radioGroupPhysicalModel.Text = "Physical model";
			this.label_radioGroupPhysicalModel.Location = new System.Drawing.Point(8, 129);
			this.panelControlParameters.Controls.Add(this.label_radioGroupPhysicalModel);
			this.radioGroupPhysicalModel.Name = "radioGroupPhysicalModel";
			this.radioGroupPhysicalModel.Location = new System.Drawing.Point(180, 126);
			this.radioGroupPhysicalModel.Size = new System.Drawing.Size(240, 72);
			this.panelControlParameters.Controls.Add(this.radioGroupPhysicalModel);
			// 
			// comboBoxNoRecipes
			// 
			this.label_comboBoxNoRecipes.Name = "label_comboBoxNoRecipes";
			this.label_comboBoxNoRecipes.Text = "Number of recipes";
			this.label_comboBoxNoRecipes.Location = new System.Drawing.Point(8, 207);
			this.panelControlParameters.Controls.Add(this.label_comboBoxNoRecipes);
			this.comboBoxNoRecipes.Name = "comboBoxNoRecipes";
			this.comboBoxNoRecipes.Location = new System.Drawing.Point(180, 204);
			this.comboBoxNoRecipes.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.comboBoxNoRecipes);
			// 
			// spinEditMaxDeltaE
			// 
			this.label_spinEditMaxDeltaE.Name = "label_spinEditMaxDeltaE";
			this.label_spinEditMaxDeltaE.Text = "Max. delta E";
			this.label_spinEditMaxDeltaE.Location = new System.Drawing.Point(8, 233);
			this.panelControlParameters.Controls.Add(this.label_spinEditMaxDeltaE);
			this.spinEditMaxDeltaE.Name = "spinEditMaxDeltaE";
			this.spinEditMaxDeltaE.Location = new System.Drawing.Point(180, 230);
			this.spinEditMaxDeltaE.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.spinEditMaxDeltaE);
			// 
			// snapSpinEditMaxMI1
			// 
			this.label_snapSpinEditMaxMI1.Name = "label_snapSpinEditMaxMI1";
			this.label_snapSpinEditMaxMI1.Text = "Max. MI 1";
			this.label_snapSpinEditMaxMI1.Location = new System.Drawing.Point(8, 259);
			this.panelControlParameters.Controls.Add(this.label_snapSpinEditMaxMI1);
			this.snapSpinEditMaxMI1.Name = "snapSpinEditMaxMI1";
			this.snapSpinEditMaxMI1.Location = new System.Drawing.Point(180, 256);
			this.snapSpinEditMaxMI1.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.snapSpinEditMaxMI1);
			// 
			// snapSpinEditMaxMI2
			// 
			this.label_snapSpinEditMaxMI2.Name = "label_snapSpinEditMaxMI2";
			this.label_snapSpinEditMaxMI2.Text = "Max. MI 2";
			this.label_snapSpinEditMaxMI2.Location = new System.Drawing.Point(8, 285);
			this.panelControlParameters.Controls.Add(this.label_snapSpinEditMaxMI2);
			this.snapSpinEditMaxMI2.Name = "snapSpinEditMaxMI2";
			this.snapSpinEditMaxMI2.Location = new System.Drawing.Point(180, 282);
			this.snapSpinEditMaxMI2.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.snapSpinEditMaxMI2);
			// 
			// lookUpEditLight0
			// 
			this.label_lookUpEditLight0.Name = "label_lookUpEditLight0";
			this.label_lookUpEditLight0.Text = "Illuminant 1";
			this.label_lookUpEditLight0.Location = new System.Drawing.Point(8, 311);
			this.panelControlParameters.Controls.Add(this.label_lookUpEditLight0);
			this.lookUpEditLight0.Name = "lookUpEditLight0";
			this.lookUpEditLight0.Location = new System.Drawing.Point(180, 308);
			this.lookUpEditLight0.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.lookUpEditLight0);
			// 
			// lookUpEditLight1
			// 
			this.label_lookUpEditLight1.Name = "label_lookUpEditLight1";
			this.label_lookUpEditLight1.Text = "Illuminant 2";
			this.label_lookUpEditLight1.Location = new System.Drawing.Point(8, 337);
			this.panelControlParameters.Controls.Add(this.label_lookUpEditLight1);
			this.lookUpEditLight1.Name = "lookUpEditLight1";
			this.lookUpEditLight1.Location = new System.Drawing.Point(180, 334);
			this.lookUpEditLight1.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.lookUpEditLight1);
			// 
			// lookUpEditLight2
			// 
			this.label_lookUpEditLight2.Name = "label_lookUpEditLight2";
			this.label_lookUpEditLight2.Text = "Illuminant 3";
			this.label_lookUpEditLight2.Location = new System.Drawing.Point(8, 363);
			this.panelControlParameters.Controls.Add(this.label_lookUpEditLight2);
			this.lookUpEditLight2.Name = "lookUpEditLight2";
			this.lookUpEditLight2.Location = new System.Drawing.Point(180, 360);
			this.lookUpEditLight2.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.lookUpEditLight2);
			// 
			// lookUpEditLight3
			// 
			this.label_lookUpEditLight3.Name = "label_lookUpEditLight3";
			this.label_lookUpEditLight3.Text = "Illuminant 4";
			this.label_lookUpEditLight3.Location = new System.Drawing.Point(8, 389);
			this.panelControlParameters.Controls.Add(this.label_lookUpEditLight3);
			this.lookUpEditLight3.Name = "lookUpEditLight3";
			this.lookUpEditLight3.Location = new System.Drawing.Point(180, 386);
			this.lookUpEditLight3.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.lookUpEditLight3);
			// 
			// checkEditObserver2
			// 
			this.checkEditObserver2.Name = "checkEditObserver2";
			this.checkEditObserver2.Properties.Caption = "2° observer";
			this.checkEditObserver2.Location = new System.Drawing.Point(8, 412);
			this.checkEditObserver2.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditObserver2);
			// 
			// lookUpEditColorDiff
			// 
			this.label_lookUpEditColorDiff.Name = "label_lookUpEditColorDiff";
			this.label_lookUpEditColorDiff.Text = "Colour difference";
			this.label_lookUpEditColorDiff.Location = new System.Drawing.Point(8, 441);
			this.panelControlParameters.Controls.Add(this.label_lookUpEditColorDiff);
			this.lookUpEditColorDiff.Name = "lookUpEditColorDiff";
			this.lookUpEditColorDiff.Location = new System.Drawing.Point(180, 438);
			this.lookUpEditColorDiff.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.lookUpEditColorDiff);
			// 
			// textEditLimit
			// 
			this.label_textEditLimit.Name = "label_textEditLimit";
			this.label_textEditLimit.Text = "Limit";
			this.label_textEditLimit.Location = new System.Drawing.Point(8, 467);
			this.panelControlParameters.Controls.Add(this.label_textEditLimit);
			this.textEditLimit.Name = "textEditLimit";
			this.textEditLimit.Location = new System.Drawing.Point(180, 464);
			this.textEditLimit.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.textEditLimit);
			// 
			// textEditBorderLine
			// 
			this.label_textEditBorderLine.Name = "label_textEditBorderLine";
			this.label_textEditBorderLine.Text = "Borderline";
			this.label_textEditBorderLine.Location = new System.Drawing.Point(8, 493);
			this.panelControlParameters.Controls.Add(this.label_textEditBorderLine);
			this.textEditBorderLine.Name = "textEditBorderLine";
			this.textEditBorderLine.Location = new System.Drawing.Point(180, 490);
			this.textEditBorderLine.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.textEditBorderLine);
			// 
			// textEditK1
			// 
			this.label_textEditK1.Name = "label_textEditK1";
			this.label_textEditK1.Text = "K1";
			this.label_textEditK1.Location = new System.Drawing.Point(8, 519);
			this.panelControlParameters.Controls.Add(this.label_textEditK1);
			this.textEditK1.Name = "textEditK1";
			this.textEditK1.Location = new System.Drawing.Point(180, 516);
			this.textEditK1.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.textEditK1);
			// 
			// textEditK2
			// 
			this.label_textEditK2.Name = "label_textEditK2";
			this.label_textEditK2.Text = "K2";
			this.label_textEditK2.Location = new System.Drawing.Point(8, 545);
			this.panelControlParameters.Controls.Add(this.label_textEditK2);
			this.textEditK2.Name = "textEditK2";
			this.textEditK2.Location = new System.Drawing.Point(180, 542);
			this.textEditK2.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.textEditK2);
			// 
			// textEditK3
			// 
			this.label_textEditK3.Name = "label_textEditK3";
			this.label_textEditK3.Text = "K3";
			this.label_textEditK3.Location = new System.Drawing.Point(8, 571);
			this.panelControlParameters.Controls.Add(this.label_textEditK3);
			this.textEditK3.Name = "textEditK3";
			this.textEditK3.Location = new System.Drawing.Point(180, 568);
			this.textEditK3.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.textEditK3);
			// 
			// checkEditUseSpecialDeltaLCHValues
			// 
			this.checkEditUseSpecialDeltaLCHValues.Name = "checkEditUseSpecialDeltaLCHValues";
			this.checkEditUseSpecialDeltaLCHValues.Properties.Caption = "Special dL/dC/dH values";
			this.checkEditUseSpecialDeltaLCHValues.Location = new System.Drawing.Point(8, 594);
			this.checkEditUseSpecialDeltaLCHValues.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditUseSpecialDeltaLCHValues);
			// 
			// checkEditLimitsFromTemplate
			// 
			this.checkEditLimitsFromTemplate.Name = "checkEditLimitsFromTemplate";
			this.checkEditLimitsFromTemplate.Properties.Caption = "Limits from template";
			this.checkEditLimitsFromTemplate.Location = new System.Drawing.Point(8, 620);
			this.checkEditLimitsFromTemplate.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditLimitsFromTemplate);
			// 
			// comboBoxColorimetricDigits
			// 
			this.label_comboBoxColorimetricDigits.Name = "label_comboBoxColorimetricDigits";
			this.label_comboBoxColorimetricDigits.Text = "Digits colorimetry";
			this.label_comboBoxColorimetricDigits.Location = new System.Drawing.Point(8, 649);
			this.panelControlParameters.Controls.Add(this.label_comboBoxColorimetricDigits);
			this.comboBoxColorimetricDigits.Name = "comboBoxColorimetricDigits";
			this.comboBoxColorimetricDigits.Location = new System.Drawing.Point(180, 646);
			this.comboBoxColorimetricDigits.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.comboBoxColorimetricDigits);
			// 
			// comboBoxRecipeDigits
			// 
			this.label_comboBoxRecipeDigits.Name = "label_comboBoxRecipeDigits";
			this.label_comboBoxRecipeDigits.Text = "Digits recipe";
			this.label_comboBoxRecipeDigits.Location = new System.Drawing.Point(8, 675);
			this.panelControlParameters.Controls.Add(this.label_comboBoxRecipeDigits);
			this.comboBoxRecipeDigits.Name = "comboBoxRecipeDigits";
			this.comboBoxRecipeDigits.Location = new System.Drawing.Point(180, 672);
			this.comboBoxRecipeDigits.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.comboBoxRecipeDigits);
			// 
			// comboBoxFormulationDigits
			// 
			this.label_comboBoxFormulationDigits.Name = "label_comboBoxFormulationDigits";
			this.label_comboBoxFormulationDigits.Text = "Digits formulation";
			this.label_comboBoxFormulationDigits.Location = new System.Drawing.Point(8, 701);
			this.panelControlParameters.Controls.Add(this.label_comboBoxFormulationDigits);
			this.comboBoxFormulationDigits.Name = "comboBoxFormulationDigits";
			this.comboBoxFormulationDigits.Location = new System.Drawing.Point(180, 698);
			this.comboBoxFormulationDigits.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.comboBoxFormulationDigits);
			// 
			// comboBoxThicknessDigits
			// 
			this.label_comboBoxThicknessDigits.Name = "label_comboBoxThicknessDigits";
			this.label_comboBoxThicknessDigits.Text = "Digits thickness";
			this.label_comboBoxThicknessDigits.Location = new System.Drawing.Point(8, 727);
			this.panelControlParameters.Controls.Add(this.label_comboBoxThicknessDigits);
			this.comboBoxThicknessDigits.Name = "comboBoxThicknessDigits";
			this.comboBoxThicknessDigits.Location = new System.Drawing.Point(180, 724);
			this.comboBoxThicknessDigits.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.comboBoxThicknessDigits);
			// 
			// comboBoxSpectraDigits
			// 
			this.label_comboBoxSpectraDigits.Name = "label_comboBoxSpectraDigits";
			this.label_comboBoxSpectraDigits.Text = "Digits spectra";
			this.label_comboBoxSpectraDigits.Location = new System.Drawing.Point(8, 753);
			this.panelControlParameters.Controls.Add(this.label_comboBoxSpectraDigits);
			this.comboBoxSpectraDigits.Name = "comboBoxSpectraDigits";
			this.comboBoxSpectraDigits.Location = new System.Drawing.Point(180, 750);
			this.comboBoxSpectraDigits.Size = new System.Drawing.Size(240, 20);
			this.panelControlParameters.Controls.Add(this.comboBoxSpectraDigits);
			// 
			// checkEditM1
			// 
			this.checkEditM1.Name = "checkEditM1";
			this.checkEditM1.Properties.Caption = "Metamerism 1";
			this.checkEditM1.Location = new System.Drawing.Point(8, 776);
			this.checkEditM1.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditM1);
			// 
			// checkEditM2
			// 
			this.checkEditM2.Name = "checkEditM2";
			this.checkEditM2.Properties.Caption = "Metamerism 2";
			this.checkEditM2.Location = new System.Drawing.Point(8, 802);
			this.checkEditM2.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditM2);
			// 
			// checkEditM3
			// 
			this.checkEditM3.Name = "checkEditM3";
			this.checkEditM3.Properties.Caption = "Metamerism 3";
			this.checkEditM3.Location = new System.Drawing.Point(8, 828);
			this.checkEditM3.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditM3);
			// 
			// checkEditFlop
			// 
			this.checkEditFlop.Name = "checkEditFlop";
			this.checkEditFlop.Properties.Caption = "Flop index";
			this.checkEditFlop.Location = new System.Drawing.Point(8, 854);
			this.checkEditFlop.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditFlop);
			// 
			// checkEditFormulationCost
			// 
			this.checkEditFormulationCost.Name = "checkEditFormulationCost";
			this.checkEditFormulationCost.Properties.Caption = "Formulation cost";
			this.checkEditFormulationCost.Location = new System.Drawing.Point(8, 880);
			this.checkEditFormulationCost.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditFormulationCost);
			// 
			// checkEditShowAbsoluteCost
			// 
			this.checkEditShowAbsoluteCost.Name = "checkEditShowAbsoluteCost";
			this.checkEditShowAbsoluteCost.Properties.Caption = "Absolute cost";
			this.checkEditShowAbsoluteCost.Location = new System.Drawing.Point(8, 906);
			this.checkEditShowAbsoluteCost.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditShowAbsoluteCost);
			// 
			// checkEditShowNormalizedAbsCost
			// 
			this.checkEditShowNormalizedAbsCost.Name = "checkEditShowNormalizedAbsCost";
			this.checkEditShowNormalizedAbsCost.Properties.Caption = "Normalized absolute cost";
			this.checkEditShowNormalizedAbsCost.Location = new System.Drawing.Point(8, 932);
			this.checkEditShowNormalizedAbsCost.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditShowNormalizedAbsCost);
			// 
			// checkEditShowIngredientCost
			// 
			this.checkEditShowIngredientCost.Name = "checkEditShowIngredientCost";
			this.checkEditShowIngredientCost.Properties.Caption = "Ingredient cost";
			this.checkEditShowIngredientCost.Location = new System.Drawing.Point(8, 958);
			this.checkEditShowIngredientCost.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditShowIngredientCost);
			// 
			// checkEditShowIngredientCostAbsolute
			// 
			this.checkEditShowIngredientCostAbsolute.Name = "checkEditShowIngredientCostAbsolute";
			this.checkEditShowIngredientCostAbsolute.Properties.Caption = "Ingredient cost absolute";
			this.checkEditShowIngredientCostAbsolute.Location = new System.Drawing.Point(8, 984);
			this.checkEditShowIngredientCostAbsolute.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditShowIngredientCostAbsolute);
			// 
			// checkEditShowIngredientNormalizedCostAbsolute
			// 
			this.checkEditShowIngredientNormalizedCostAbsolute.Name = "checkEditShowIngredientNormalizedCostAbsolute";
			this.checkEditShowIngredientNormalizedCostAbsolute.Properties.Caption = "Ingredient cost normalized absolute";
			this.checkEditShowIngredientNormalizedCostAbsolute.Location = new System.Drawing.Point(8, 1010);
			this.checkEditShowIngredientNormalizedCostAbsolute.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditShowIngredientNormalizedCostAbsolute);
			// 
			// checkEditShowSolids
			// 
			this.checkEditShowSolids.Name = "checkEditShowSolids";
			this.checkEditShowSolids.Properties.Caption = "Solids";
			this.checkEditShowSolids.Location = new System.Drawing.Point(8, 1036);
			this.checkEditShowSolids.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditShowSolids);
			// 
			// checkEditShowSolidContent
			// 
			this.checkEditShowSolidContent.Name = "checkEditShowSolidContent";
			this.checkEditShowSolidContent.Properties.Caption = "Solid content of ingredients";
			this.checkEditShowSolidContent.Location = new System.Drawing.Point(8, 1062);
			this.checkEditShowSolidContent.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditShowSolidContent);
			// 
			// checkEditShowBinderContent
			// 
			this.checkEditShowBinderContent.Name = "checkEditShowBinderContent";
			this.checkEditShowBinderContent.Properties.Caption = "Binder content of ingredients";
			this.checkEditShowBinderContent.Location = new System.Drawing.Point(8, 1088);
			this.checkEditShowBinderContent.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditShowBinderContent);
			// 
			// checkEditShowProductCode
			// 
			this.checkEditShowProductCode.Name = "checkEditShowProductCode";
			this.checkEditShowProductCode.Properties.Caption = "Product code";
			this.checkEditShowProductCode.Location = new System.Drawing.Point(8, 1114);
			this.checkEditShowProductCode.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditShowProductCode);
			// 
			// checkEditShowFormulationInUnits
			// 
			this.checkEditShowFormulationInUnits.Name = "checkEditShowFormulationInUnits";
			this.checkEditShowFormulationInUnits.Properties.Caption = "Formulation in units";
			this.checkEditShowFormulationInUnits.Location = new System.Drawing.Point(8, 1140);
			this.checkEditShowFormulationInUnits.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditShowFormulationInUnits);
			// 
			// checkEditShowFormulationWOUnits
			// 
			this.checkEditShowFormulationWOUnits.Name = "checkEditShowFormulationWOUnits";
			this.checkEditShowFormulationWOUnits.Properties.Caption = "Formulation without units";
			this.checkEditShowFormulationWOUnits.Location = new System.Drawing.Point(8, 1166);
			this.checkEditShowFormulationWOUnits.Size = new System.Drawing.Size(360, 20);
			this.panelControlParameters.Controls.Add(this.checkEditShowFormulationWOUnits);
			// 
			// ColorantSetSelectionControl
			// 
			this.Controls.Add(this.panelControlParameters);
			this.Name = "ColorantSetSelectionControl";
			this.Size = new System.Drawing.Size(440, 1200);
			((System.ComponentModel.ISupportInitialize)(this.panelControlParameters)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditIdentification.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEditRecipeComment.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRecipeSavePath.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupPhysicalModel.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxNoRecipes.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditMaxDeltaE.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditMaxMI1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.snapSpinEditMaxMI2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditLight0.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditLight1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditLight2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditLight3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditObserver2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditColorDiff.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLimit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditBorderLine.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditK1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditK2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditK3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditUseSpecialDeltaLCHValues.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditLimitsFromTemplate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxColorimetricDigits.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxRecipeDigits.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxFormulationDigits.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxThicknessDigits.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxSpectraDigits.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditM1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditM2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditM3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditFlop.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditFormulationCost.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowAbsoluteCost.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowNormalizedAbsCost.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowIngredientCost.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowIngredientCostAbsolute.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowIngredientNormalizedCostAbsolute.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowSolids.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowSolidContent.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowBinderContent.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowProductCode.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowFormulationInUnits.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowFormulationWOUnits.Properties)).EndInit();
			this.panelControlParameters.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
