/*
 * Handles the standard-selection step of the recipe wizard: the buttons that load or measure a
 * standard, the Lab/LCh offset inputs, the thickness and contrast inputs, and the validators that
 * check the standard against the backing and the colorant set. Most actions go through
 * TaskController, which holds the shared Standard, Target, Backing, ColorantSet and Result data.
 * In REPRODUCTION mode, each handler that changes the standard rebuilds the target from it and
 * unlocks the selected result row, and the substrate handler relinks the target's backing. The
 * wizard calls InitWithDefaults, InitWithWizardMode and InitVisibilityWithTemplate to set up the
 * step, IsVisible to decide whether the step is shown, and IsValid before leaving it.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Validators;
using static Selratia.Ui.Validators.CustomValidator;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Biz.Datasets;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Recipe;
using Selratia.Dialogs;
using DevExpress.XtraEditors;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public partial class StandardSelectionControl : BaseControl, IRecipeWizardStep
    {
        private void buttonLab_Click(object sender, EventArgs e)
        {
            FindForm().Cursor = Cursors.WaitCursor;

            // If no spectrometer driver is current, the null-conditional passes null spectrum
            // conditions to the dialog.
            var labChInputDialog = new LabChInputDialog(CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions);
            var l = 0.0D;
            var a = 0.0D;
            var b = 0.0D;
            var c = 0.0D;
            var h = 0.0D;
            // All five values are parsed in one try block with the current culture, and an empty
            // or null edit gives 0. A parse failure stops at the failing field, so the values
            // before it are kept and the rest stay 0. For example, L "50" and a "x" give l=50 and
            // a=b=c=h=0.
            try
            {
                l = (textEditL1.EditValue == null || textEditL1.EditValue.ToString() == "" ? 0 : double.Parse(textEditL1.EditValue.ToString()));
                a = (textEdita.EditValue == null || textEdita.EditValue.ToString() == "" ? 0 : double.Parse(textEdita.EditValue.ToString()));
                b = (textEditb.EditValue == null || textEditb.EditValue.ToString() == "" ? 0 : double.Parse(textEditb.EditValue.ToString()));
                c = (textEditC.EditValue == null || textEditC.EditValue.ToString() == "" ? 0 : double.Parse(textEditC.EditValue.ToString()));
                h = (textEdith.EditValue == null || textEdith.EditValue.ToString() == "" ? 0 : double.Parse(textEdith.EditValue.ToString()));
            }
            catch (Exception exception)
            {
                ServiceLocator.ObjectFactory?.Create<IColibriLogger>()?.Debug("Cannot parse L, a, b, C, h values", exception);
            }

            labChInputDialog.SetInitialValues(l, a, b, c, h);
            // The dialog gets the illuminant and observer of the current coordinate calculation
            // condition, so its entered values are read under the same conditions as the rest of
            // the calculation.
            labChInputDialog.Illuminant = TaskController.CurrentCoordCalcCondition.Illuminant;
            labChInputDialog.Observer = TaskController.CurrentCoordCalcCondition.Observer;

            if (labChInputDialog.ShowDialog() == DialogResult.OK)
            {
                // The standard is replaced only when the dialog returns OK; on cancel the current
                // standard is kept.
                TaskController.Standard.Set(labChInputDialog.Sample, true, false);
            }

            labChInputDialog.Dispose();

            // In reproduction the target is built from the standard, so it is rebuilt here, after
            // the standard may have changed, and the result row is unlocked so it can be
            // recalculated.
            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.REPRODUCTION)
            {
                CreateTargetFromStandard();
                TaskController.SelectedResultRow.IsLocked = false;
            }

            FindForm().Cursor = Cursors.Default;
        }

        private void buttonManualSpectrumInput_Click(object sender, EventArgs e)
        {
            FindForm().Cursor = Cursors.WaitCursor;
            // The controller runs the manual spectrum input; the target is then rebuilt in
            // reproduction, as in the other standard-changing handlers.
            TaskController.ToManualSpectrumInputForm();

            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.REPRODUCTION)
            {
                CreateTargetFromStandard();
                TaskController.SelectedResultRow.IsLocked = false;
            }

            FindForm().Cursor = Cursors.Default;
        }

        private void changeSubstrateButton_Click(object sender, EventArgs e)
        {
            FindForm().Cursor = Cursors.WaitCursor;

            TaskController.ToSubstrateSelection();

            // Unlike the standard handlers, this handler does not rebuild the target. It only
            // points the target's first sample at the new backing, and only when both the target
            // and the backing hold a sample.
            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.REPRODUCTION
                && TaskController.Target.Sample.Count > 0
                && TaskController.Backing.Sample.Count > 0)
            {
                TaskController.Target.Sample[0].Backing_Sample_OID = TaskController.Backing.Sample[0].Sample_OID;
                TaskController.SelectedResultRow.IsLocked = false;
            }

            FindForm().Cursor = Cursors.Default;
        }

        private void measureButton_Click(object sender, EventArgs e)
        {
            FindForm().Cursor = Cursors.WaitCursor;
            TaskController.ToMeasure();

            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.REPRODUCTION)
            {
                CreateTargetFromStandard();
                TaskController.SelectedResultRow.IsLocked = false;
            }

            FindForm().Cursor = Cursors.Default;
        }

        private void measureContrastButton_Click(object sender, EventArgs e)
        {
            FindForm().Cursor = Cursors.WaitCursor;

            TaskController.ToMeasureContrast();

            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.REPRODUCTION)
            {
                CreateTargetFromStandard();
                TaskController.SelectedResultRow.IsLocked = false;
            }

            FindForm().Cursor = Cursors.Default;
        }

        /// <summary>
        /// Builds the reproduction target as a copy of the current standard and records both in the
        /// first result row; when there is no standard sample, it does nothing. CreateNewGuids
        /// gives the copy its own identifiers, and the target OID is read only after that step, so
        /// Result[0] points at the new sample and not at the standard. Result must already hold at
        /// least one row.
        /// </summary>
        private void CreateTargetFromStandard()
        {
            if (TaskController.Standard.Sample.Count > 0)
            {
                var sample = new SampleBO(TaskController.Standard);
                sample.CreateNewGuids();
                // The copy is retyped as a colored sample, whatever type the standard had.
                sample.Sample[0].SampleType = (short)SAMPLE_TYPE.COLORED;

                // The backing link is set only when a backing sample exists; otherwise the link
                // copied from the standard stays as it is.
                if (TaskController.Backing != null && TaskController.Backing.Sample.Count > 0)
                {
                    sample.Sample[0].Backing_Sample_OID = TaskController.Backing.Sample[0].Sample_OID;
                }

                TaskController.SetTarget(sample, true, false);

                TaskController.Result.Result[0].Standard_Sample_OID = TaskController.Standard.Sample[0].Sample_OID;
                TaskController.Result.Result[0].Target_Sample_OID = sample.Sample[0].Sample_OID;
            }
        }

        /// <summary>
        /// Keeps the window title in the form "[template name] - standard name" whenever the
        /// standard name changes.
        /// </summary>
        private void textEditStandard_EditValueChanged(object sender, EventArgs e)
            => TaskController.WindowTitle = $"[{TaskController.TemplateName}] - {textEditStandard.EditValue}";

        /// <summary>
        /// A true EditValue selects Lab offsets, and false selects LCh offsets. Only the L value
        /// moves between the two L fields; the other fields of the mode being left are cleared to
        /// "". For example, switching to LCh with L=1, a=2, b=3 puts 1 into the second L field and
        /// clears a and b.
        /// </summary>
        private void radioGroupLab_LCh_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((bool)radioGroupLab_LCh.EditValue)
            {
                textEdit_LOffset.Enabled = true;
                textEdit_aOffset.Enabled = true;
                textEdit_bOffset.Enabled = true;
                textEdit_LOffset2.Enabled = false;
                textEdit_COffset.Enabled = false;
                textEdit_hOffset.Enabled = false;

                // The L value is copied before the second L field is cleared; in the reverse
                // order, the L offset would be lost.
                textEdit_LOffset.EditValue = textEdit_LOffset2.EditValue;
                textEdit_LOffset2.EditValue = "";
                textEdit_COffset.EditValue = "";
                textEdit_hOffset.EditValue = "";
            }
            else
            {
                textEdit_LOffset.Enabled = false;
                textEdit_aOffset.Enabled = false;
                textEdit_bOffset.Enabled = false;
                textEdit_LOffset2.EditValue = textEdit_LOffset.EditValue;
                textEdit_LOffset.EditValue = "";
                textEdit_aOffset.EditValue = "";
                textEdit_bOffset.EditValue = "";
                textEdit_LOffset2.Enabled = true;
                textEdit_COffset.Enabled = true;
                textEdit_hOffset.Enabled = true;
            }
        }

        /// <summary>
        /// Sets the step to its default input values and then calls the three change handlers, so
        /// the displayed standard, backing and target match the controller's current data. Each
        /// call adds another StateChanged subscription.
        /// </summary>
        public void InitWithDefaults()
        {
            TaskController.State.StateChanged += State_StateChanged;

            textEditContrast.EditValue = 1;
            textEditThickness.EditValue = 1;
            textEditTiter.EditValue = 8;
            textEditMinMaxBaseAmount.EditValue = 100;

            panelThicknessDefinition.Visible = false;

            checkEditThicknessDefinitionFromRelativeInputValue.Checked = true;
            snapSpinEditThicknessDefinitionFromRelativeInputValue.EditValue = 100D;
            snapSpinEditThicknessDefinitionFromAbsoluteInputValue.EditValue = 0D;

            textEdit_LOffset.EditValue = 0.0;
            textEdit_aOffset.EditValue = 0.0;
            textEdit_bOffset.EditValue = 0.0;
            textEdit_LOffset2.EditValue = 0.0;
            textEdit_COffset.EditValue = 0.0;
            textEdit_hOffset.EditValue = 0.0;

            // The offset mode is restored from the user settings; the radio group handler casts
            // this value to bool.
            radioGroupLab_LCh.EditValue = UserSettings.Instance.OffsetType;

            OnBackingChanged(this, new EventArgs());
            OnStandardChanged(this, new EventArgs());
            OnTargetChanged(this, new EventArgs());
        }

        /// <summary>
        /// Only CASTING, COLOR_CREATION_WITHOUT_SLM and REPRODUCTION change controls here; other
        /// modes leave them as they are. The contrast button is shown only while there is no
        /// standard sample. In reproduction, the standard group is also locked once a standard
        /// exists.
        /// </summary>
        public void InitWithWizardMode()
        {
            switch (TaskController.RecipeWizardMode)
            {
                case RECIPE_WIZARD_MODE.CASTING:
                case RECIPE_WIZARD_MODE.COLOR_CREATION_WITHOUT_SLM:
                    if (TaskController.Standard == null || TaskController.Standard.Sample.Count == 0)
                    {
                        buttonMeasureContrast.Visible = true;
                    }
                    else
                    {
                        buttonMeasureContrast.Visible = false;
                    }
                    groupBoxStandard.Enabled = true;
                    break;
                case RECIPE_WIZARD_MODE.REPRODUCTION:
                    if (TaskController.Standard == null || TaskController.Standard.Sample.Count == 0)
                    {
                        groupBoxStandard.Enabled = true;
                        buttonMeasureContrast.Visible = true;
                    }
                    else
                    {
                        groupBoxStandard.Enabled = false;
                        buttonMeasureContrast.Visible = false;
                    }
                    break;
            }
        }

        public void InitWithPermissions()
        {
        }

        public string GetNavigationValue() => "standardSelectionControl";

        /// <summary>
        /// Shows the step in four wizard modes; in any other mode it is shown only when
        /// Visibility.IsCheatVisibility returns true.
        /// </summary>
        public bool IsVisible()
        {
            var isVisible = false;
            var recipeWizardMode = TaskController.RecipeWizardMode;
            switch (recipeWizardMode)
            {
                case Selratia.Domain.Constants.RECIPE_WIZARD_MODE.CASTING:
                case Selratia.Domain.Constants.RECIPE_WIZARD_MODE.REPRODUCTION:
                case Selratia.Domain.Constants.RECIPE_WIZARD_MODE.COLOR_CREATION:
                case Selratia.Domain.Constants.RECIPE_WIZARD_MODE.COLOR_CREATION_WITHOUT_SLM:
                    isVisible = true;
                    break;
            }

            return isVisible || Visibility.IsCheatVisibility();
        }

        /// <summary>
        /// Applies the template's settings from the first StandardSelectionControlState row, which
        /// must exist. Each nullable column that is null hides its control.
        /// ContrastOptimizationEditState and ThicknessDefinitionEditState are cast without a null
        /// check.
        /// </summary>
        public void InitVisibilityWithTemplate()
        {
            var row = TaskController.ColormatchTemplate.StandardSelectionControlState[0];

            var state = (GUI_ELEMENT_STATE)(row.IsContrastButtonStateNull() ? (int)GUI_ELEMENT_STATE.INVISIBLE : row.ContrastButtonState);
            Visibility.SetVisibility(buttonMeasureContrast, state);
            state = (GUI_ELEMENT_STATE)(row.IsBackingSelectionButtonStateNull() ? (int)GUI_ELEMENT_STATE.INVISIBLE : row.BackingSelectionButtonState);
            Visibility.SetVisibility(buttonSelectBacking, state);
            state = (GUI_ELEMENT_STATE)(row.IsCatalogButtonStateNull() ? (int)GUI_ELEMENT_STATE.INVISIBLE : row.CatalogButtonState);
            Visibility.SetVisibility(buttonCatalog, state);
            state = (GUI_ELEMENT_STATE)(row.IsMeasureButtonStateNull() ? (int)GUI_ELEMENT_STATE.INVISIBLE : row.MeasureButtonState);
            Visibility.SetVisibility(buttonMeasureStandard, state);
            state = (GUI_ELEMENT_STATE)(row.IsManualButtonStateNull() ? (int)GUI_ELEMENT_STATE.INVISIBLE : row.ManualButtonState);
            Visibility.SetVisibility(buttonManualSpectrumInput, state);
            state = (GUI_ELEMENT_STATE)(row.IsLabButtonStateNull() ? (int)GUI_ELEMENT_STATE.INVISIBLE : row.LabButtonState);
            Visibility.SetVisibility(buttonLab, state);

            // One contrast edit state drives three panels: the contrast value and its lower and
            // upper limits.
            state = (GUI_ELEMENT_STATE)(row.IsContrastEditStateNull() ? (int)GUI_ELEMENT_STATE.INVISIBLE : row.ContrastEditState);
            Visibility.SetVisibility(panelContrast, state);
            Visibility.SetVisibility(panelControlLowerLimit, state);
            Visibility.SetVisibility(panelControlUpperLimit, state);

            state = (GUI_ELEMENT_STATE)row.ContrastOptimizationEditState;
            Visibility.SetVisibility(panelContrastOptimization, state);

            state = (GUI_ELEMENT_STATE)(row.IsThicknessEditStateNull() ? (int)GUI_ELEMENT_STATE.INVISIBLE : row.ThicknessEditState);
            // The Lab/LCh offset group follows LabLChOffsetState.
            state = (GUI_ELEMENT_STATE)(row.IsLabLChOffsetStateNull() ? (int)GUI_ELEMENT_STATE.INVISIBLE : row.LabLChOffsetState);
            Visibility.SetVisibility(groupBoxLabOffset, state);

            // These two helpers set visibility from the colorant set and not from the template
            // alone.
            SetRenderCorrrectionVisibility();
            SetTiterVisibility();

            state = (GUI_ELEMENT_STATE)row.ThicknessDefinitionEditState;
            Visibility.SetVisibility(panelThicknessDefinition, state);

            // The shades button is first hidden and disabled. It gets the template state only when
            // an object factory exists and the user has the shade-selection permission; otherwise
            // it stays hidden.
            shadesButton.Visible = false;
            shadesButton.Enabled = false;

            if (ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorHubSelectShadeAllowed))
            {
                state = (GUI_ELEMENT_STATE)(row.IsShadeSelectionButtonStateNull() ? (int)GUI_ELEMENT_STATE.INVISIBLE : row.ShadeSelectionButtonState);
                Visibility.SetVisibility(shadesButton, state);
            }
        }

        /// <summary>
        /// Shows the titer panel only when a colorant set with at least one row exists and reports
        /// HasTiter.
        /// </summary>
        private void SetTiterVisibility()
        {
            GUI_ELEMENT_STATE state;
            if (TaskController.ColorantSet != null && TaskController.ColorantSet.ColorantSet.Count > 0 && TaskController.ColorantSet.HasTiter)
            {
                state = GUI_ELEMENT_STATE.VISIBLE;
            }
            else
            {
                state = GUI_ELEMENT_STATE.INVISIBLE;
            }
            Visibility.SetVisibility(panelTiter, state);
        }

        /// <summary>
        /// The render correction group needs a non-empty colorant set with surface correction. With
        /// one, it is always visible in CASTING and COLOR_CREATION_WITHOUT_SLM, and in other modes
        /// it takes the template's RenderCorrectionEditState. Without one, it is hidden.
        /// </summary>
        private void SetRenderCorrrectionVisibility()
        {
            GUI_ELEMENT_STATE state;
            if (TaskController.ColorantSet != null && TaskController.ColorantSet.ColorantSet.Count > 0 && TaskController.ColorantSet.HasSurfaceCorrection)
            {
                if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.CASTING || TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.COLOR_CREATION_WITHOUT_SLM)
                {
                    state = GUI_ELEMENT_STATE.VISIBLE;
                }
                else
                {
                    state = (GUI_ELEMENT_STATE)TaskController.ColormatchTemplate.StandardSelectionControlState[0].RenderCorrectionEditState;
                }
            }
            else
            {
                state = GUI_ELEMENT_STATE.INVISIBLE;
            }
            Visibility.SetVisibility(groupBoxRenderCorrrection, state);
        }

        /// <summary>
        /// Runs the container validators only in COLOR_CREATION mode and returns true in every
        /// other mode, or when there are no validators. Validation stops at the first failing
        /// validator, which is logged with its control name.
        /// </summary>
        public bool IsValid()
        {
            var isValid = true;

            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.COLOR_CREATION)
            {
                // The hosting form is set before each validation run, so the validators work
                // against the form the control currently sits on.
                containerValidator.HostingForm = ParentForm;
                foreach (BaseValidator validator in containerValidator.GetValidators())
                {
                    validator.Validate();
                    isValid = validator.IsValid;
                    if (!isValid)
                    {
                        Logger.WarnFormat("The validator with control '{0}' detected a problem: '{1}'.", validator?.ControlToValidate?.Name, validator?.ToString());
                        break;
                    }
                }
            }

            return isValid;
        }

        private void standardValidator_Validating(object sender, ValidatingCancelEventArgs e)
        {
            // The standard is required only during a calculation in COLOR_CREATION mode; at all
            // other times this check passes.
            if (TaskController.InCalculation && TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.COLOR_CREATION)
            {
                // Standard validation
                e.Valid = TaskController.Standard != null && TaskController.Standard.Sample.Count > 0;
            }
            else
            {
                e.Valid = true;
            }
        }

        /// <summary>
        /// Reads the type from the lookup edit, not from the radio group. The same boxed EditValue
        /// is unboxed as the enum and again as short, so it must hold a value compatible with both
        /// casts. The two instrument fields are disabled for NONE.
        /// </summary>
        private void radioGroupRenderCorrectionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var type = (RENDER_CORRECTION_TYPE)lookUpEditRenderCorrectionType.EditValue;
            spinEditInstrumentCorrection.Enabled = type != RENDER_CORRECTION_TYPE.NONE;
            spinEditInstrumentOffsetNew.Enabled = type != RENDER_CORRECTION_TYPE.NONE;

            // The type is stored only when a calculation parameters row exists; without one, only
            // the enabled state changes.
            if (TaskController.CalculationParameters.CalculationParameters.Count > 0)
            {
                TaskController.CalculationParameters.CalculationParameters[0].RenderCorrectionType = (short)lookUpEditRenderCorrectionType.EditValue;
            }
        }

        /// <summary>
        /// Recomputes the instrument correction only for the INSTRUMENT_OFFSET and
        /// PRESENT_REFLECTOMETER_CORRECTION types, and only for a selected result row that is not
        /// locked. The spin editors' decimal values are converted to double for the controller.
        /// </summary>
        private void spinEditInstrumentCorrection_EditValueChanged(object sender, EventArgs e)
        {
            if (TaskController.GetRenderCorrectionType() == RENDER_CORRECTION_TYPE.INSTRUMENT_OFFSET ||
                TaskController.GetRenderCorrectionType() == RENDER_CORRECTION_TYPE.PRESENT_REFLECTOMETER_CORRECTION)
            {
                if (TaskController.SelectedResultRow != null)
                {
                    if (!TaskController.SelectedResultRow.IsLocked)
                    {
                        var correctionFactor = (double)spinEditInstrumentCorrection.Value;
                        var overlayFactor = (double)spinEditInstrumentOffsetNew.Value;
                        TaskController.EnableInstrumentCorrection(TaskController.SelectedResultRow, SAMPLE_TYPE.COLORED, correctionFactor, overlayFactor);
                    }
                }
            }
        }

        /// <summary>
        /// Clearing goes through the controller, which owns the standard; this control only sets
        /// the wait cursor around the call.
        /// </summary>
        private void simpleButtonClearStandard_Click(object sender, EventArgs e)
        {
            FindForm().Cursor = Cursors.WaitCursor;
            TaskController.ClearStandard();
            FindForm().Cursor = Cursors.Default;
        }

        /// <summary>
        /// Runs only during a calculation in COLOR_CREATION mode. It starts from
        /// SampleBO.ValidateMode of the standard and backing, and later checks can only turn the
        /// result false. The backing's calibration spectra must fit these rules: no over-white
        /// means invalid; one over-white allows at most one over-black; two or more over-whites
        /// need either no over-blacks or the same number. For example, 1/2 is invalid, 3/3 is valid
        /// and 3/2 is invalid.
        /// </summary>
        private void standardSubstrateValidator_Validating(object sender, ValidatingCancelEventArgs e)
        {
            e.Valid = true;

            if (TaskController.InCalculation && TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.COLOR_CREATION)
            {
                var target = TaskController.Backing;

                // standard validation
                e.Valid = SampleBO.ValidateMode(TaskController.Standard, target);

                // substrate validation
                if (TaskController.Standard != null && TaskController.Standard.Sample.Count > 0)
                {
                    if (target != null && target.Sample.Count > 0)
                    {
                        // check substrate calibration
                        var numOverWhites = target.NumberOfOverWhiteSpectras;
                        var numOverBlacks = target.NumberOfOverBlackSpectras;

                        if (numOverWhites == 0)
                        {
                            e.Valid = false;
                        }
                        else
                        {
                            if (numOverWhites == 1)
                            {
                                if (numOverBlacks > 1)
                                {
                                    e.Valid = false;
                                }
                            }
                            else
                            {
                                if (numOverBlacks != 0 && numOverBlacks != numOverWhites)
                                {
                                    e.Valid = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only during a calculation in COLOR_CREATION mode, with a standard sample and a
        /// colorant set that has ingredients. A transparent backing needs at least one transmission
        /// spectrum condition in the colorant set, and any other backing needs at least one
        /// reflection condition.
        /// </summary>
        private void standardColorantSetValidator_Validating(object sender, ValidatingCancelEventArgs e)
        {
            e.Valid = true;

            if (TaskController.InCalculation && TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.COLOR_CREATION)
            {
                if (TaskController.Standard != null && TaskController.Standard.Sample.Count > 0
                    && TaskController.ColorantSet != null && TaskController.ColorantSet.Ingredient.Count > 0)
                {
                    // Clear-coating is decided from the backing's technology, not from the
                    // colorant set; a null technology counts as not clear-coating. A missing
                    // backing sample also counts as not clear-coating.
                    var isClearColorantSet = TaskController.Backing != null && TaskController.Backing.Sample.Count > 0
                                             && !TaskController.Backing.Sample[0].IsTechnologyNull()
                                             && TaskController.Backing.Sample[0].Technology == (short)SAMPLE_TECHNOLOGY.Transparent;
                    var numberOfTransmission = 0;
                    var numberOfReflection = 0;
                    foreach (ColorantSetDS.SpectrumConditionsRow row in TaskController.ColorantSet.SpectrumConditions)
                    {
                        // Deleted rows are skipped, because reading a column of a deleted DataRow
                        // throws an exception.
                        if (row.RowState != DataRowState.Deleted)
                        {
                            // The mode is compared as an exact, case-sensitive string; every other
                            // value, including an empty one, counts as reflection.
                            if (row.Mode == "Transmission")
                            {
                                numberOfTransmission++;
                            }
                            else
                            {
                                numberOfReflection++;
                            }
                        }
                    }
                    if (isClearColorantSet && numberOfTransmission == 0)
                    {
                        e.Valid = false;
                    }
                    if (!isClearColorantSet && numberOfReflection == 0)
                    {
                        e.Valid = false;
                    }
                }
            }
        }

        /// <summary>
        /// When focus leaves the step, the contrast, thickness and titer inputs are written into
        /// the target, if it has a sample.
        /// </summary>
        private void StandardSelectionControl_Leave(object sender, EventArgs e)
        {
            if (TaskController.Target != null && TaskController.Target.Sample.Count > 0)
            {
                TaskController.CollectContrastThicknessTiter(TaskController.Target);
            }
        }

        /// <summary>
        /// Shows either the template offset panel or the standard offset panel, never both.
        /// </summary>
        private void checkEditOffsetFromTemplate_CheckedChanged(object sender, EventArgs e)
        {
            panelControlOffset.Visible = checkEditOffsetFromTemplate.Checked;
            panelControlOffsetStd.Visible = !checkEditOffsetFromTemplate.Checked;
        }

        /// <summary>
        /// Thickness definition is enabled only for ink colorant sets.
        /// </summary>
        private void checkEditThicknessFromTemplate_CheckedChanged(object sender, EventArgs e)
        {
            if (UseThicknessDefinition)
            {
                EnableThicknessDefinition();
            }
            else
            {
                DisableThicknessDefinition();
            }

            if (!textEditThickness.Enabled) // if thickness is not allowed to change for user the put the value from the standard
            {
                // Standard must be non-null here. Its thickness, stored in millimetres, is
                // converted to the user's thickness unit and written with invariant formatting.
                if (TaskController.Standard.Sample.Count > 0 && !TaskController.Standard.Sample[0].IsThicknessNull())
                {
                    var unit = TaskController.GetThicknessUnit();
                    textEditThickness.EditValue = ThicknessUnit.ThicknessFromMillimeter(TaskController.Standard.Sample[0].Thickness, unit).ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Uses the template check box's state and places the standard offset panel at the template
        /// panel's location, so both panels take the same spot.
        /// </summary>
        private void checkEditOffsetFromStandard_CheckedChanged(object sender, EventArgs e)
        {
            panelControlOffset.Visible = checkEditOffsetFromTemplate.Checked;
            panelControlOffsetStd.Location = panelControlOffset.Location;
            panelControlOffsetStd.Visible = !checkEditOffsetFromTemplate.Checked;
        }

        /// <summary>
        /// The contrast value sets the shared bound of both limit validators: the lower limit must
        /// stay within 0…contrast and the upper limit within contrast…150. Text that is empty or
        /// cannot be parsed gives 0. For example, 95 gives a lower range of 0…95 and an upper range
        /// of 95…150.
        /// </summary>
        private void textEditContrast_EditValueChanged(object sender, EventArgs e)
        {
            double contrast = 0;
            if (!string.IsNullOrEmpty(textEditContrast.Text.Trim()))
                double.TryParse(textEditContrast.Text.Trim(), out contrast);
            // The bounds are written with invariant culture, while the parse uses the current
            // culture; in a culture with a decimal comma, "95,5" is parsed as 95.5 and stored as
            // "95.5".
            validatorContrastLowerLimit.MaximumValue = contrast.ToString(CultureInfo.InvariantCulture);
            validatorContrastLowerLimit.ErrorMessage = $"0…{textEditContrast.Text}";
            validatorContrastUpperLimit.MinimumValue = contrast.ToString(CultureInfo.InvariantCulture);
            validatorContrastUpperLimit.ErrorMessage = $"{textEditContrast.Text}…150";
        }

        /// <summary>
        /// True only when the colorant set reports IsInks; a null controller or colorant set gives
        /// false.
        /// </summary>
        public bool UseThicknessDefinition
        {
            get { return TaskController?.ColorantSet?.IsInks == true; }
        }

        /// <summary>
        /// Returns NaN when there is no formulation parameter row or colorantSetPreview is null,
        /// and 1.0 when the definition has no relative thickness.
        /// </summary>
        public double GetRelativeThicknessFromThicknessDefinition()
        {
            if (TaskController.FormulationParameters != null && TaskController.FormulationParameters.FormulationParameter.Count > 0 && colorantSetPreview != null)
            {
                var formulationParameter = TaskController.FormulationParameters.FormulationParameter[0];
                return formulationParameter.GetThicknessDefinition().RelativeThickness ?? 1.0;
            }

            return double.NaN;
        }
    }
}
