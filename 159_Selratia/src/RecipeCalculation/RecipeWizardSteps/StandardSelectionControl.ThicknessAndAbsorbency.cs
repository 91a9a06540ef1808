/*
 * Handles the ink film thickness and substrate absorbency inputs of a recipe wizard step.
 * Thickness can be entered in one of three modes: a relative percentage, an absolute value in the
 * colorant set's default unit, or a predefined thickness definition picked from a lookup. Each
 * collector reads its editor, computes the thickness in millimetres, and writes it to the first
 * target sample and the first formulation parameter row. It then mirrors the result into the other
 * editors, with the shared isUpdate flag stopping the change events this raises from re-entering.
 * The absorbency lookup copies a definition's factor into the calculation parameters, while
 * editing the factor by hand clears the lookup.
 */
using Selratia.Ui;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Services;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Microsoft.ApplicationBlocks.UIProcess;
using System.Collections.Generic;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Specify.Domain.Models.SampleAggregate;
using CC = Selratia.Biz.Datasets.ColorantSetDS;


namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public partial class StandardSelectionControl : BaseControl, IRecipeWizardStep
    {
        #region Domain
        #nullable enable

        /// <summary>
        /// Each mode handler refreshes which editors are enabled, then writes to the domain only
        /// when InkFilmThicknessInput reports this handler's mode; otherwise only the enabled
        /// states change.
        /// </summary>
        private void checkEditThicknessDefinitionFromRelativeInputValue_CheckedChanged(object sender, EventArgs e)
        {
            UpdateThicknessDefinitionRadioButtons();
            if (InkFilmThicknessInput == InkFilmThicknessInputMode.Relative)
            {
                CollectRelativeThicknessInputFromUi();
            }
        }

        private void checkEditThicknessDefinitionFromAbsoluteInputValue_CheckedChanged(object sender, EventArgs e)
        {
            UpdateThicknessDefinitionRadioButtons();
            if (InkFilmThicknessInputMode.Absolute == InkFilmThicknessInput)
            {
                // Recomputes the thickness from the relative spin edit's current value, and that
                // in turn rewrites the absolute spin edit and the label.
                CollectRelativeThicknessInputFromUi();
            }
        }

        private void checkEditThicknessDefinitionFromSelection_CheckedChanged_1(object sender, EventArgs e)
        {
            UpdateThicknessDefinitionRadioButtons();
            if (InkFilmThicknessInputMode.ThicknessDefinition == InkFilmThicknessInput)
            {
                CollectThicknessDefinitionFromUi();
            }
        }

        private void snapSpinEditThicknessDefinitionFromAbsoluteInputValue_EditValueChanged(object sender,
            System.EventArgs e)
        {
            // The collectors write this editor themselves; isUpdate makes the event raised by that
            // write return NaN at once instead of recursing.
            CollectAbsoluteThicknessInputFromUi();
        }

        private void snapSpinEditThicknessDefinitionFromRelativeInputValue_EditValueChanged(object sender,
            System.EventArgs e)
        {
            // Same re-entry rule as the absolute handler: a write made by a collector lands here
            // while isUpdate is set and is ignored.
            CollectRelativeThicknessInputFromUi();
        }


        private void lookUpEditThicknessDefinition_EditValueChanged_1(object sender, System.EventArgs e)
        {
            // Also reached when UpdateSelectedThicknessDefinition sets EditValue while restoring a
            // saved selection.
            CollectThicknessDefinitionFromUi();
        }

        /// <summary>Collect and validates user input an sets it into domain</summary>
        /// <returns>the relative thickness sent to domain, or NaN if no valid input was sent</returns>
        public double CollectRelativeThicknessInputFromUi()
        {
            // Re-entry guard: a collector is already writing the editors, so this call changes
            // nothing and reports NaN.
            if (isUpdate)
            {
                return double.NaN;
            }
            // Preconditions are formulation parameters with at least one row and a loaded colorant
            // set preview; without them nothing is written and NaN is returned.
            if (TaskController.FormulationParameters == null
                || TaskController.FormulationParameters.FormulationParameter.Count <= 0
                || colorantSetPreview == null)
            {
                return double.NaN;
            }

            try
            {
                // Prepare domain objects
                isUpdate = true;
                // Only the first formulation parameter row is read and later written back.
                ThicknessDefinition thicknessDefinition = TaskController.FormulationParameters.FormulationParameter[0]
                    .GetThicknessDefinition();
                thicknessDefinition.ModeEnum = ThicknessDefinitionModeEnum.Relative;
                // The unit always comes from the first colorant set row, so the absolute editor
                // shows values in that set's default unit.
                thicknessDefinition.UnitEnum =
                    TaskController.ColorantSet.ColorantSet[0].DefaultThicknessUnitClass.UnitEnum;
                thicknessDefinition.RelativeThicknessInPercent = snapSpinEditThicknessDefinitionFromRelativeInputValue
                    .DoubleValue;

                // Collect and validate UI inputs
                double mm = colorantSetDefaultThicknessInMm * thicknessDefinition.GetRelativeThicknessOrDefault();
                // mm is the colorant set's default thickness in mm multiplied by what
                // GetRelativeThicknessOrDefault returns for the percentage just stored.
                TaskController.Target!.Sample[0].Thickness =
                    mm; // The sample table thickness is an absolute thickness in mm and we dont need it to manage that table

                // Set Ui
                snapSpinEditThicknessDefinitionFromAbsoluteInputValue.DoubleValue =
                    ThicknessUnit.ThicknessFromMillimeter(mm,
                        thicknessDefinition.UnitEnum);
                // The label combines the absolute editor's formatted text, the unit's short name
                // and the percentage.
                labelControlThicknessDefinitionTargetThicknessValue.Text = $"{snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Text} {thicknessDefinition.Unit.DisplayNameShort}   ({thicknessDefinition.RelativeThicknessInPercent}%)";

                // Update domain objects
                TaskController.FormulationParameters.FormulationParameter[0]
                    .SetThicknessDefinition(thicknessDefinition);
                // Returns the relative factor, not the percentage typed by the user.
                return thicknessDefinition.GetRelativeThicknessOrDefault();
            }
            catch (System.Exception e)
            {
                // Exceptions are logged and swallowed; because the sample thickness is written
                // before SetThicknessDefinition, a failure in between leaves the sample updated
                // but the formulation row unchanged.
                Logger.Error(e);
                return double.NaN;
            }
            finally
            {
                // Runs even after an exception, so the guard cannot stay stuck; the early returns
                // above never set it.
                isUpdate = false;
            }
        } // CollectRelativeThicknessInputFromUi()

        /// <summary>Collect and validates user input an sets it into domain</summary>
        /// <returns>the absolute input value sent to domain, or NaN if no valid input was sent</returns>

        public double CollectAbsoluteThicknessInputFromUi()
        {
            if (isUpdate)
            {
                return double.NaN;
            }
            if (TaskController.FormulationParameters == null
                || TaskController.FormulationParameters.FormulationParameter.Count <= 0
                || colorantSetPreview == null)
            {
                return double.NaN;
            }

            try
            {
                // Prepare UI inputs
                isUpdate = true;
                // The entered value is in the colorant set's default thickness unit, taken from
                // the first colorant set row below.
                double absValue = snapSpinEditThicknessDefinitionFromAbsoluteInputValue.DoubleValue;

                // Prepare domain objects
                ThicknessDefinition thicknessDefinition = TaskController.FormulationParameters.FormulationParameter[0]
                    .GetThicknessDefinition();

                thicknessDefinition.ModeEnum = ThicknessDefinitionModeEnum.Relative;
                thicknessDefinition.UnitEnum =
                    TaskController.ColorantSet.ColorantSet[0].DefaultThicknessUnitClass.UnitEnum;
                // Converts the entered value to mm using the unit just assigned.
                double mm = ThicknessUnit.ThicknessToMillimeter(absValue, thicknessDefinition.Unit.UnitEnum);

                // The relative factor set next is mm divided by the default thickness, for example
                // 4 mm on a 5 mm default gives 0.8, which the label and relative editor show as
                // its percentage.
                TaskController.Target!.Sample[0].Thickness =
                    mm; // The sample table thickness is an absolute thickness in mm and we dont need it to manage that table

                // Set UI
                thicknessDefinition.RelativeThickness = mm / colorantSetDefaultThicknessInMm;
                labelControlThicknessDefinitionTargetThicknessValue.Text = $"{snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Text} {thicknessDefinition.Unit.DisplayNameShort}   ({thicknessDefinition.RelativeThicknessInPercent}%)";

                // Update domain model
                TaskController.FormulationParameters.FormulationParameter[0]
                    .SetThicknessDefinition(thicknessDefinition);
                // This write raises the relative editor's change event, which returns NaN at once
                // because isUpdate is still true.
                snapSpinEditThicknessDefinitionFromRelativeInputValue.DoubleValue = thicknessDefinition.RelativeThicknessInPercent;
                // Returns the value as typed, not the millimetre figure.
                return absValue;
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
                return double.NaN;
            }
            finally
            {
                isUpdate = false;
            }
        } // CollectAbsoluteThicknessInputFromUi()

        /// <summary>Collect and validates user input an sets it into domain</summary>
        /// <returns>the relative thickness of the selected definition, or NaN if none was sent</returns>

        public double CollectThicknessDefinitionFromUi()
        {
            if (isUpdate)
            {
                return double.NaN;
            }
            if (TaskController.FormulationParameters == null
                || TaskController.FormulationParameters.FormulationParameter.Count <= 0
                || colorantSetPreview == null)
            {
                return double.NaN;
            }

            try
            {
                // Prepare UI inputs
                isUpdate = true;
                // A null or non-Guid EditValue becomes null here and then Guid.Empty, which is
                // used as the search key.
                Guid? thicknessDefinitionOidNullable = this.lookUpEditThicknessDefinition.EditValue as Guid?;
                Guid thicknessDefinitionOid = thicknessDefinitionOidNullable ?? Guid.Empty;
                // Gives null when no definition list is loaded or no Oid matches.
                ThicknessDefinition? thicknessDefinition = TaskController.ThicknessDefinitions?.FirstOrDefault(i => i.Oid == thicknessDefinitionOid); // get corresponding definition

                // Without a match, the editors, the sample and the formulation parameters stay
                // unchanged and NaN is returned.
                if (thicknessDefinition != null)
                {
                    // The relative editor mirrors the stored percentage of the chosen definition.
                    snapSpinEditThicknessDefinitionFromRelativeInputValue.DoubleValue =
                        thicknessDefinition.RelativeThicknessInPercent;

                    // Collect and validate UI inputs
                    double millimeter = thicknessDefinition.RelativeThicknessInPercent/100 *
                                        (colorantSetPreview.GetDefaultThickness() ??
                                         throw new System.InvalidOperationException(
                                             "Missing default thickness of ColorantSet!"));
                    // millimeter is percent/100 times the colorant set default, for example 80% of
                    // 5 mm gives 4 mm; a missing default throws, which the catch below logs before
                    // returning NaN.
                    TaskController.Target!.Sample[0].Thickness =
                        millimeter; // The sample table thickness is an absolute thickness in mm and we dont need it to manage that table

                    // Set Ui
                    double absValue = ThicknessUnit.ThicknessFromMillimeter(millimeter,
                        thicknessDefinition.UnitEnum);
                    // Unlike the other two collectors, the absolute value here uses the selected
                    // definition's own unit rather than the colorant set's unit.
                    snapSpinEditThicknessDefinitionFromAbsoluteInputValue.DoubleValue = absValue;
                    labelControlThicknessDefinitionTargetThicknessValue.Text =
                        $"{snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Text} {thicknessDefinition.Unit.DisplayNameShort}   ({thicknessDefinition.RelativeThicknessInPercent}%)";

                    //Update domain models
                    TaskController.FormulationParameters.FormulationParameter[0]
                        .SetThicknessDefinition(thicknessDefinition);
                }

                // Returns the definition's relative factor, or NaN when nothing was selected.
                return thicknessDefinition?.RelativeThickness ?? double.NaN;
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
                return double.NaN;
            }
            finally
            {
                isUpdate = false;
            }
        } // CollectThicknessDefinitionFromUi()
        

        /// <summary>
        /// Exactly the editors of the current input mode are enabled; the editors of the other two
        /// modes are disabled.
        /// </summary>
        void UpdateThicknessDefinitionRadioButtons()
        {
            lookUpEditThicknessDefinition.Enabled =
                InkFilmThicknessInput == InkFilmThicknessInputMode.ThicknessDefinition;
            snapSpinEditThicknessDefinitionFromRelativeInputValue.Enabled =
                InkFilmThicknessInput == InkFilmThicknessInputMode.Relative;
            labelThicknessDefinitionFromRelativeInputValue.Enabled =
                InkFilmThicknessInput == InkFilmThicknessInputMode.Relative;
            snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Enabled =
                InkFilmThicknessInput == InkFilmThicknessInputMode.Absolute;
            labelThicknessDefinitionFromAbsoluteInputValue.Enabled =
                InkFilmThicknessInput == InkFilmThicknessInputMode.Absolute;
        }

        /// <summary>
        /// Both this method and DisableThicknessDefinition recompute visibility from
        /// UseThicknessDefinition, so that flag must be set before either is called.
        /// </summary>
        private void EnableThicknessDefinition()
        {
            this.EnableDisableThicknessUiItems();
        }

        private void DisableThicknessDefinition()
        {
            this.EnableDisableThicknessUiItems();
        }


        #endregion


        /// <summary>
        /// Visibility and Enabled are switched together for the plain thickness panel and each of
        /// its controls.
        /// </summary>
        private void EnableDisablePanelThickness(bool state)
        {
            this.panelThickness.Visible = state;
            this.panelThickness.Enabled = state;
            this.labelThickness.Visible = state;
            this.labelThickness.Enabled = state;
            this.checkEditThicknessFromStandard.Visible = state;
            this.checkEditThicknessFromStandard.Enabled = state;
            this.labelControlThicknessOr.Visible = state;
            this.labelControlThicknessOr.Enabled = state;
            this.checkEditThicknessFromTemplate.Visible = state;
            this.checkEditThicknessFromTemplate.Enabled = state;
            this.textEditThickness.Visible = state;
            this.textEditThickness.Enabled = state;
            this.labelThicknessUnit.Visible = state;
            this.labelThicknessUnit.Enabled = state;
        } // EnableDisablePanelThickness ()

        /// <summary>
        /// Shows or hides every control of the definition panel; the mode-specific enabling from
        /// UpdateThicknessDefinitionRadioButtons is overwritten when state is true.
        /// </summary>
        private void EnableDisablePanelThicknessDefinition(bool state)
        {
            this.panelThicknessDefinition.Visible = state;
            this.panelThicknessDefinition.Enabled = state;
            this.checkEditThicknessDefinitionFromAbsoluteInputValue.Visible = state;
            this.checkEditThicknessDefinitionFromAbsoluteInputValue.Enabled = state;
            this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Visible = state;
            this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Enabled = state;
            this.labelThicknessDefinitionFromAbsoluteInputValue.Visible = state;
            this.labelThicknessDefinitionFromAbsoluteInputValue.Enabled = state;
            this.checkEditThicknessDefinitionFromRelativeInputValue.Visible = state;
            this.checkEditThicknessDefinitionFromRelativeInputValue.Enabled = state;
            this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Visible = state;
            this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Enabled = state;
            this.labelThicknessDefinitionFromRelativeInputValue.Visible = state;
            this.labelThicknessDefinitionFromRelativeInputValue.Enabled = state;
            this.checkEditThicknessDefinitionFromSelection.Visible = state;
            this.checkEditThicknessDefinitionFromSelection.Enabled = state;
            this.lookUpEditThicknessDefinition.Visible = state;
            this.lookUpEditThicknessDefinition.Enabled = state;
        } // EnableDisablePanelThicknessDefinition ()

        private void EnableDisableThicknessUiItems()
        {
            // The two panels always take opposite states, so only one thickness input area is
            // visible.
            EnableDisablePanelThickness(!UseThicknessDefinition);
            EnableDisablePanelThicknessDefinition(UseThicknessDefinition);
        }

        private void SetAllThicknessDefinitions()
        {
            // Copies the definitions into a new list for the lookup; a null source makes AddRange
            // throw.
            var actualData = new List<ThicknessDefinition>();
            actualData.AddRange(this.TaskController.ThicknessDefinitions);

            this.lookUpEditThicknessDefinition.Properties.DataSource = actualData;
            // Restores the saved selection once the lookup has data to match it against.
            UpdateSelectedThicknessDefinition();
        }

        private void SetAllAbsorbencyDefinitions()
        {
            var actualData = new List<AbsorbencyDefinition>();
            // Copies the absorbency definitions into a new list that becomes the lookup's data
            // source.
            actualData.AddRange(this.TaskController.AbsorbencyDefinitions);

            this.lookUpEditAbsorbencyDefinitionSelection.Properties.DataSource = actualData;
            UpdateSelectedAbsorbencyDefinition();
        }

        private void UpdateSelectedAbsorbencyDefinition()
        {
            // Null when there are no calculation parameters or no substrate absorbency entry.
            IReadOnlySubstrateAbsorbencyParameters? calculationParameters =
               TaskController.CalculationParameters?.TryGetSubstrateAbsorbency();
            if (calculationParameters != null && calculationParameters.GetUseAbsorbency())
            {
                Guid absorbencyDefinitionOid =calculationParameters.GetAbsorbencyDefinitionOid();
                // Setting EditValue raises the lookup's change handler, which copies the
                // definition's factor back into the parameters.
                lookUpEditAbsorbencyDefinitionSelection.EditValue = absorbencyDefinitionOid;
                if (absorbencyDefinitionOid != Guid.Empty)
                {
                    // The factor is restored only for a non-empty Oid; a missing factor shows as
                    // 0.
                    spinEditSubstrateFactor.DoubleValue = calculationParameters.GetFactor().GetValueOrDefault();
                }
            }
            else
            {
                // No absorbency in use clears the selection.
                lookUpEditAbsorbencyDefinitionSelection.EditValue = Guid.Empty;
            }
        }

        private void UpdateSelectedThicknessDefinition()
        {
            // Only restores a selection when the first formulation parameter row holds a thickness
            // definition Oid.
            if (TaskController.FormulationParameters != null
                && TaskController.FormulationParameters.FormulationParameter.Count > 0
                && !TaskController.FormulationParameters.FormulationParameter[0].IsThicknessDefinitionOidNull())
            {
                Guid thicknessDefinitionOid = TaskController.FormulationParameters.FormulationParameter[0]
                    .ThicknessDefinitionOid;
                this.lookUpEditThicknessDefinition.EditValue = thicknessDefinitionOid;

                if (thicknessDefinitionOid != Guid.Empty)
                {
                    // Selects definition mode and then collects, so the sample thickness and
                    // editors match the saved definition.
                    this.checkEditThicknessDefinitionFromSelection.Checked = true;
                    CollectThicknessDefinitionFromUi();
                }
            }
            else
            {
                lookUpEditThicknessDefinition.EditValue = Guid.Empty;
            }
        }


        private void lookUpEditAbsorbencyDefinitionSelection_EditValueChanged(object sender, EventArgs e)
        {
            // Every selection change, including those made in code, rewrites the substrate
            // absorbency row.
            GetAbsorbencyDefinitionFromCalculationParametersAndSetItInUi();
        }

        private void GetAbsorbencyDefinitionFromCalculationParametersAndSetItInUi()
        {
            CalculationParametersDS.SubstrateAbsorbencyParametersRow? substrateAbsorbencyParametersRow =
                TaskController.CalculationParameters?.GetOrCreateSubstrateAbsorbencyParametersRow();
            if (substrateAbsorbencyParametersRow is null)
            {
                return;
            }
            Guid absorbencyDefinitionOid = (Guid)lookUpEditAbsorbencyDefinitionSelection.EditValue;
            // An empty selection leaves the row as it is, which is also what happens when the
            // factor editor clears the lookup.
            if (absorbencyDefinitionOid == Guid.Empty)
            {
                return;
            }

            AbsorbencyDefinition? absorbencyDefinition =
                TaskController.AbsorbencyDefinitions.FirstOrDefault(i => i.Oid == absorbencyDefinitionOid);

            // An Oid that matches no definition stores Guid.Empty and turns absorbency off.
            substrateAbsorbencyParametersRow.AbsorbencyDefinitionOid = absorbencyDefinition?.Oid ?? Guid.Empty;
            substrateAbsorbencyParametersRow.UseAbsorbency = absorbencyDefinition is not null;
            // A definition without a factor stores a null factor rather than 0.
            if (absorbencyDefinition is null || absorbencyDefinition.Factor is null)
            {
                substrateAbsorbencyParametersRow.SetFactorNull();
            }
            else
            {
                substrateAbsorbencyParametersRow.Factor = absorbencyDefinition?.Factor ?? 0d;
            }

            // This write fires the factor spin edit's change handler; the flag keeps it from
            // resetting the lookup to Guid.Empty.
            bool wasUpdate = isUpdate;
            isUpdate = true;
            try
            {
                // A definition without a factor shows 0 in the editor, even though the row holds
                // null.
                spinEditSubstrateFactor.DoubleValue = absorbencyDefinition?.Factor ?? 0.0;
            }
            finally
            {
                isUpdate = wasUpdate;
            }

        }

        private void spinEditSubstrateFactor_EditValueChanged(object sender, EventArgs e)
        {
            // Writes made in code while isUpdate is set keep the current lookup selection.
            if (isUpdate)
            {
                return;
            }
            // A hand-edited factor no longer belongs to a definition, so the lookup is cleared;
            // the lookup handler then stops at its empty check and leaves the row unchanged.
            this.lookUpEditAbsorbencyDefinitionSelection.EditValue = Guid.Empty;
        }

        private void shadesButton_Click(object sender, System.EventArgs e)
        {
            // The wait cursor covers the shade selection and the optional target creation.
            FindForm().Cursor = Cursors.WaitCursor;

            TaskController.ToSelectShadesInput();

            // Only when the wizard calculates a target from a standard is a target created, after
            // which the selected result row is unlocked.
            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.CALCULATE_TARGET_FROM_STANDARD)
            {
                CreateTargetFromStandard();
                TaskController.SelectedResultRow.IsLocked = false;
            }

            FindForm().Cursor = Cursors.Default;
        } // shadesButton_Click()

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Container components are released only on an explicit dispose, not when called from
            // a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }

}
