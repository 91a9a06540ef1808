using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Properties;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;
using Selratia.Utils;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using Selratia.Framework.Notification;
using Selratia.Auth.Infrastructure.Extensions;
using System.Threading;

namespace Selratia.RecipeCalculation.RecipeWizardSteps;

public partial class RecipeResultControl : BaseControl, IRecipeWizardStep, ISupportInitialize
{
    /// <summary>
    /// Handles the wizard state <see cref="TaskController.SE_EXCEPTION_CHANGED"/>.
    /// Updates the display of the exception message of an exception thrown by the scientific engine.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnSeExceptionChanged(object sender, System.EventArgs e)
    {
        Log?.Debug("Enter RecipeResultControl.OnSEExceptionChanged");

        if(TaskController.RecipeCalcException == null)
        {
            richTextSEMessage.Clear();
            richTextSEMessage.Visible = false;
        }
        else
        {
            // Display the last SE exception's message.
            richTextSEMessage.Clear();
            richTextSEMessage.Visible = true;
            richTextSEMessage.SelectionAlignment = HorizontalAlignment.Center;

            if(TaskController.RecipeCalcException is ScientificEngineException)
            {
                ScientificEngineException se = (ScientificEngineException)TaskController.RecipeCalcException;
                // Engine exceptions also show their internal return code, for example
                // "Message\nInternal return code = 5".
                richTextSEMessage.SelectedText = se.Message + "\nInternal return code = " + se.ReturnCode;
            }
            else
            {
                richTextSEMessage.SelectedText = TaskController.RecipeCalcException.Message;
            }
        }
    }

    /// <summary>
    /// Handles the wizard state <see cref="TaskController.RECIPE_LIST_CHANGED"/>.
    /// A new formulation has been calculated and stored in the <see cref="TaskController.RecipeList"/>.
    /// The storage of the calculation results (spectrum, color values and formulation) has been extracted from the calculation.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnRecipeListChanged(object sender, System.EventArgs e)
    {
        Log?.Debug("Enter RecipeResultControl.OnRecipeListChanged");

        // Trigger recalculation of custom values in table Result.
        TaskController.Target = TaskController.Target;

        // The formula grid uses underneath the DataTable view, after that it uses the List view capability and final the Grid view,
        // we need to bind the model to the Grid so that the data source and view will be synchronize that will trigger a necessary graph for UI, otherwise will not update the chart.
        this.gridControlRecipeSummary.Focus();
    }

    /// <summary>
    /// Handles the change of the value of the predicted recipe.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnPredictedRecipeChanged(object sender, System.EventArgs e)
    {
        Log?.Debug("Enter RecipeResultControl.OnPredictedRecipeChanged");

        combiShadeView.Predicted = TaskController.PredictedRecipe.Sample.Count == 0 ? null : new SampleImpl(TaskController.PredictedRecipe);

        bool isValid = (TaskController.PredictedRecipe != null) && (TaskController.PredictedRecipe.Sample.Count > 0) && (TaskController.PredictedRecipe.Sample_Spectrum.Count > 0);
        // The Enabled value set on the next line overrides whatever UpdateSaveButton set, so the
        // validity of the predicted recipe decides the final state.
        UpdateSaveButton();
        buttonSave.Enabled = isValid;

        // Volumetric content is derived from the solid percentages before the Lab values and
        // preview are recalculated and before the result rows and cost read the recipe.
        CalculateVolumetricContent();

         TaskController.PredictedRecipe.CalculateLabAndColorPreview(force: true);

        TaskController.UpdateResultRowColorimetry(TaskController.SelectedResultRow);
        TaskController.UpdateColorimetricData();
        TaskController.UpdateFormulationData();

        // Cost is refreshed before the grids are rebuilt, so the cost columns show values for the
        // current predicted sample.
        this.CalculateCostAfterUpdateOfPredictedRecipe();
        this.UpdateRecipeSummaryAndResultGrid();
        UpdateCombiShadeView();
        UpdateWarningInfo();

        // The marker follows the manually-changed flag of the predicted recipe on every update.
        this.pictureBoxManuallyChanged.Visible = TaskController.PredictedRecipe.ManuallyChangedRecipe;
    }


    /// <summary>
    /// Calculates and stores in the predicted recipe volumetric percentages corresponding to solid percentages.
    /// </summary>
    private void CalculateVolumetricContent()
    {
        if(TaskController.PredictedRecipe != null)
        {
            Formulation.FromSolidsToVolumetricContent(TaskController.PredictedRecipe);
        }

        if(TaskController.PhysicalSample != null)
        {
            Formulation.FromSolidsToVolumetricContent(TaskController.PhysicalSample);
        }
    }

    private void CalculateCostAfterUpdateOfPredictedRecipe()
    {
        // Without a predicted sample there is no Sample[0] OID to key the cache by, so no cost is
        // stored.
        if(TaskController.PredictedRecipe.Sample.Count == 0)
        {
            return;
        }

        // The flag true gives the absolute production cost and false gives the relative cost per
        // unit. Both use the volumetric setting of the first calculation parameter row.
        double cost = Formulation.CalculateCost(TaskController.ColorantSet, TaskController.FormulationParameters, TaskController.PredictedRecipe, true,
                                                TaskController.CalculationParameters.CalculationParameters[0].Volumetric);

        double relativeCostPerUnit = Formulation.CalculateCost(TaskController.ColorantSet, TaskController.FormulationParameters, TaskController.PredictedRecipe, false,
                                                               TaskController.CalculationParameters.CalculationParameters[0].Volumetric);

        // Dividing a double by a zero sum of concentrations gives Infinity or NaN rather than an
        // exception. For example, a cost of 12.0 over a sum of 4.0 stores 3.0.
        double normalizedCost = cost / TaskController.PredictedRecipe.SumOfFormulationConcentration;

        PredictedCost predictedCost;
        // The cache holds one entry per predicted sample OID. A recalculation of the same sample
        // updates that entry in place instead of adding a duplicate key.
        if(this.predictedSampleCostCache.TryGetValue(TaskController.PredictedRecipe.Sample[0].Sample_OID, out predictedCost))
        {
            predictedCost.CostPerUnit = relativeCostPerUnit;
            predictedCost.ProductionCost = cost;
            predictedCost.NormalizedProductionCost = normalizedCost;
        }
        else
        {
            this.predictedSampleCostCache.Add(TaskController.PredictedRecipe.Sample[0].Sample_OID, new PredictedCost(TaskController.PredictedRecipe.Sample[0].Sample_OID, relativeCostPerUnit, cost, normalizedCost));
        }
    }


    /// <summary>
    /// Updates the info hints about sample engine warnings.
    /// </summary>
    private void UpdateWarningInfo()
    {
        this.gridControlRecipe.Visible = true;
        KeyValuePairs info = TaskController.RecipeInfo;

        KeyValuePairs sampleSEWarnings = null;
        if (TaskController.PredictedRecipe.Sample.Count > 0)
        {
            sampleSEWarnings = SampleBO.GetFirstSampleSEWarnings(TaskController.PredictedRecipe);
        }

        // Warnings come only from the first predicted sample. Without them, the link, icon and
        // flashing are reset and the recipe grid is shown again.
        if(sampleSEWarnings != null && sampleSEWarnings.Count > 0)
        {
            // This blank row separates the general recipe info from the formulation warnings that
            // follow in the tooltip.
            info.Put("", "", null); // an empty row before formulation warnings
            IList<string> warningKeys = sampleSEWarnings.GetKeyList();
            for(int i = 0; i < sampleSEWarnings.Count; i++)
            {
                info.Put((string)warningKeys[i], sampleSEWarnings.GetLabel((string)warningKeys[i]), sampleSEWarnings.Get((string)warningKeys[i]));
            }
            this.linkInfo.LinkColor = Color.Red;
            this.warningIcon.Visible = true;

            this.StartFlashingWarning();

            string toolTipText = info.ToString();
            this.toolTipController1.SetToolTip(this.warningIcon, toolTipText);

            foreach(string warningKey in warningKeys)
            {
                // A viscosity warning hides the recipe grid entirely. One matching key is enough,
                // so the loop stops at the first match.
                if((warningKey == "ViscosityInfluencedBinderWarning" || warningKey == "ViscosityWarning"))
                {
                    this.gridControlRecipe.Visible = false;
                    break;
                }
            }
        }
        else
        {
            this.linkInfo.LinkColor = Color.White;
            this.StopFlashingWarning();
            this.warningIcon.Visible = false;
            this.gridControlRecipe.Visible = true;
        }

        // The info link stays visible whenever any info exists, even without warnings, and its
        // tooltip is rebuilt each time.
        this.linkInfo.Visible = (info.Count > 0);
        string linkInfoToolTipText = info.ToString();
        this.toolTipController1.SetToolTip(this.linkInfo, linkInfoToolTipText);
    }


    private void StartFlashingWarning()
    {
        if(this.warningFlashTimer == null)
        {
            // The timer is created once and reused. Later calls only switch it on again, so the
            // Tick handler is never attached twice.
            this.warningFlashTimer = new System.Windows.Forms.Timer();
            // The visibility toggles every 800 ms, so the icon completes one on-off cycle every
            // 1.6 s.
            this.warningFlashTimer.Interval = 800;
            this.warningFlashTimer.Tick += new EventHandler(this.warningFlashTimer_Tick);
        }
        this.warningFlashTimer.Enabled = true;
    }

    private void StopFlashingWarning()
    {
        if(this.warningFlashTimer != null)
        {
            this.warningFlashTimer.Enabled = false;
        }
    }

    private void warningFlashTimer_Tick(object sender, EventArgs e)
    {
        // The toggle is posted to the message queue instead of running inside the Tick handler.
        this.BeginInvoke(new EventHandler(InvertWarningIcon));
    }

    private void InvertWarningIcon(object sender, EventArgs e)
    {
        this.warningIcon.Visible = !this.warningIcon.Visible;
    }

    /// <summary>
    /// Verifies if the target in this control is up to date with the <see cref="TaskController.Target"/>.
    /// This should always be the case except when the wizard mode is <see cref="RECIPE_WIZARD_MODE.ColorReconciliation"/>.
    /// If not, then simulates a change of the target to bring the target in this control up to date.
    /// </summary>
    private void VerifyTarget()
    {
        // A change is simulated only when both sides have a target and their OIDs differ. An empty
        // or null target never triggers it.
        if (
            TaskController.Target.Sample.Count > 0 &&
            target != null &&
            TaskController.Target.Sample[0].Sample_OID != target.OID)
        {
            OnTargetChanged(null, null);
        }
    }

    /// <summary>
    /// Handles the change of the value of the standard in the wizard task controller.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    internal void OnStandardChanged(object sender, System.EventArgs e)
    {
        if(TaskController.Standard != null && TaskController.Standard.Sample.Count > 0)
        {
            combiShadeView.Standard = new SampleImpl(TaskController.Standard);
        }
        else
        {
            combiShadeView.Standard = null;
        }

        // The summary is emptied before the recipe list is cleared, so no rows computed with the
        // old standard remain.
        TaskController.RecipeSummary.Clear();

        try
        {
            // The flag marks the update in progress, and the finally block always resets it, even
            // if clearing throws. An exception is logged, not rethrown.
            TaskController.StandardSelectionControl.InStandardUpdate = true;

            // Delete the calculation results corresponding to the last standard chosen as their values might not be valid any longer
            // if a different standard (dye fingerprint) is to be used.
            // If no standard were chosen yet, then the calculation results could have been retrieved from the database, which would have taken long.
            // Therefore no new calculation take place here and after the last results are deleted, this triggers a state change which
            // takes care of calculating the color, spectrum and recipe. Only then will the standard be applied.
            // If the standard is changed later on, then the newly calculated calculation results will be overriden by that change.
            TaskController.RecipeList.Clear();
        }
        catch (Exception exception)
        {
            Log?.Error(exception);
        }
        finally
        {
            TaskController.StandardSelectionControl.InStandardUpdate = false;
        }
    }

    /// <summary>
    /// Handles the change of the value of the target in the wizard task controller.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    internal void OnTargetChanged(object sender, System.EventArgs e)
    {
        Log?.Debug("Enter RecipeResultControl.OnTargetChanged");

        // A merged copy is used so that the limits added below do not change the corrected target
        // held by the controller.
        SampleBO targetClone = new SampleBO();
        targetClone.Merge(TaskController.TargetCorrected);

        // Addition of limits from the standard if the standard is chosen to provide these limits, otherwise addition of limits from calculation parameters.
        if(TaskController.CalculationParameters.CalculationParameters[0].IsLimitsFromStandardNull() ||
           !TaskController.CalculationParameters.CalculationParameters[0].LimitsFromStandard)
        {
            // The limits are coming from calculation parameters.
            targetClone.AddLimitsFromCalculationParameters(TaskController.CalculationParameters);
        }
        else
        {
            // The limits are coming from the standard
            targetClone.AddLimitsFromStandard(TaskController.Standard);
        }

        // With no target sample, the view gets null and VerifyTarget then skips its comparison.
        this.target = TaskController.Target.Sample.Count == 0 ? null : new SampleImpl(targetClone);
        combiShadeView.Target = target;

        // Display info about delta e* formulae with Kvalues:
        combiShadeView.SetKValues(TaskController.CalculationParameters.CalculationParameters[0].K1, TaskController.CalculationParameters.CalculationParameters[0].K2, TaskController.CalculationParameters.CalculationParameters[0].K3);
        combiShadeView.ShowSpecialLchValues = TaskController.CalculationParameters.CalculationParameters[0].ShowSpecialLCHDeltaValues;
    }

    /// <summary>
    /// Handles the wizard state <see cref="TaskController.BACKING_CHANGED"/>.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnBackingChanged(object sender, System.EventArgs e)
    {
        Log?.Debug("Enter RecipeResultControl.OnBackingChanged");

        combiShadeView.Substrate = (TaskController.Backing.Sample.Count == 0 ? null : new SampleImpl(TaskController.Backing));
    }

    /// <summary>
    /// Handles the wizard state <see cref="TaskController.PHYSICAL_SAMPLE_CHANGED"/>.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnPhysicalSampleChanged(object sender, System.EventArgs e)
    {
        Log?.Debug("Enter RecipeResultControl.OnPhysicalSampleChanged");
        if(TaskController.PhysicalSample.Sample.Count > 0)
        {
            combiShadeView.Physical = new SampleImpl(TaskController.PhysicalSampleCorrected);
            // The stored contrast is overwritten with the calculated contrast before the
            // colorimetry is updated.
            TaskController.PhysicalSample.Sample[0].Contrast = TaskController.PhysicalSample.CalculatedContrast;

            CalculateVolumetricContent();

             TaskController.PhysicalSample.CalculateLabAndColorPreview(force: true);

            TaskController.UpdateResultRowColorimetry(TaskController.SelectedResultRow);
            TaskController.UpdateColorimetricData();
            TaskController.UpdateFormulationData();
        }
        else
        {
            combiShadeView.Physical = null;
        }
        // The extra name column is added only in appearance-match mode and only once, so repeated
        // calls do not add a duplicate column.
        if(TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.AppearanceMatch)
        {
            if(!TaskController.Result.Result.Columns.Contains("PhysicalSampleName"))
            {
                TaskController.Result.Result.Columns.Add("PhysicalSampleName", typeof (string));
            }
            foreach(ResultDS.ResultRow row in TaskController.Result.Result)
            {
                // Fields of deleted rows cannot be read, so those rows are skipped.
                if(row.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                if(!row.IsPhysical_Sample_OIDNull())
                {
                    // Sample[0] of the cached sample is read without checking its count. A null or
                    // empty name is stored as an empty string.
                    SampleDS s = TaskController.GetCachedSample(row.Physical_Sample_OID);
                    if(!s.Sample[0].IsNameNull() && s.Sample[0].Name.Length > 0)
                    {
                        row["PhysicalSampleName"] = s.Sample[0].Name;
                    }
                    else
                    {
                        row["PhysicalSampleName"] = "";
                    }
                }

                // Bug #7166, if physical sample was button down correction color, and click forward, the correction flag will be true,
                // but backing is not correct, because in store procedure doCorrections, physical sample spectrum is not updated.
                // so tweak to set InCorrection flag to false.
                SetInCorrectionToFalseIfRequired(row);
            }
        }
    }

    private void UpdateRecipeSummaryAndResultGrid()
    {
        Log?.Debug("Enter RecipeResultControl.UpdateRecipeSummaryAndResultGrid");
        // Updates run only when a parameter row and at least one light row exist. Otherwise the
        // captions and column visibility are left unchanged.
        if(TaskController.CalculationParameters.CalculationParameters.Count > 0 && TaskController.CalculationParameters.Light.Count > 0)
        {
            string illu1 = TaskController.CalculationParameters.Light[0].Illuminant;
            CalculationParametersDS.CalculationParametersRow cpRow = TaskController.CalculationParameters.CalculationParameters[0];
            double k1 = cpRow.K1;
            double k2 = cpRow.K2;
            double k3 = cpRow.K3;

            string deltaElabel;
            switch(cpRow.DeltaType)
            {
                case (int) DELTA_TYPE.CMC:
                    deltaElabel = "CMC";
                    break;
                case (int) DELTA_TYPE.HUNTER:
                    deltaElabel = "Hunter";
                    break;
                case (int) DELTA_TYPE.E2000:
                    deltaElabel = "E00";
                    break;
                case (int) DELTA_TYPE.E94:
                    deltaElabel = "E94";
                    break;
                case (int) DELTA_TYPE.FMC2:
                    deltaElabel = "FMC2";
                    break;
                case (int) DELTA_TYPE.Lab:
                    deltaElabel = "LAB";
                    break;
                case (int) DELTA_TYPE.LCH:
                    deltaElabel = "LCH";
                    break;
                default:
                    // Delta types not listed here fall back to the generic ΔE* label.
                    deltaElabel = "ΔE*";
                    break;
            }

            colDeltaE.Caption = "ΔE*(" + illu1 + ")";

            // The precision becomes a standard numeric format, for example NoDigitsColorimetry = 2
            // gives "f2", which shows 1.2345 as 1.23.
            string digitsForColorimetry = "f" + cpRow.NoDigitsColorimetry;
            col1stIlluminant.Caption = deltaElabel + "(" + illu1 + ")";

            col1stIlluminant.DisplayFormat.FormatString = digitsForColorimetry;
            colContrast.DisplayFormat.FormatString = digitsForColorimetry;
            colOpacity.DisplayFormat.FormatString = digitsForColorimetry;

            col2ndIlluminant.DisplayFormat.FormatString = digitsForColorimetry;
            col3rdIlluminant.DisplayFormat.FormatString = digitsForColorimetry;
            col4thIlluminant.DisplayFormat.FormatString = digitsForColorimetry;
            this.colExpertRating_Recipe.Visible = TaskController.HasExpertData;
            col2ndIlluminant.Visible = cpRow.ShowMetamerism1;
            col3rdIlluminant.Visible = cpRow.ShowMetamerism2;
            col4thIlluminant.Visible = cpRow.ShowMetamerism3;
            // Contrast and opacity are shown only when the backing has more than one spectrum row.
            colContrast.Visible = TaskController.Backing.Spectrum.Count > 1;
            colOpacity.Visible = TaskController.Backing.Spectrum.Count > 1;
            // The flop index is hidden for the Augmented engine even when ShowFlopIndex is set.
            colFlop.Visible = cpRow.ShowFlopIndex && cpRow.ScientificEngineModel != ScientificEngineModel.Augmented;

            HashSet<string> colorant0Set = new HashSet<string>();
            foreach(RecipeSummaryDS.RecipeSummaryRow row in TaskController.RecipeSummary.RecipeSummary)
            {
                if(!row.IsColorant0Null())
                {
                    colorant0Set.Add(row.Colorant0);
                }
            }
            // The first colorant column is shown only when the summary rows use more than one
            // distinct first colorant. Null values are not counted.
            colColorant0.Visible = colorant0Set.Count > 1;
            colConc0.Visible = false;

            this.colAbsolutePrice.Visible = cpRow.ShowAbsoluteCost;
            this.colRelativePrice.Visible = cpRow.ShowFormulationCost;
            this.colNormalizedAbsolutePrice.Visible = cpRow.ShowNormalizedAbsoluteCost;
            this.colCostAbsolute.Visible = cpRow.ShowAbsoluteCost;
            this.colCostRelative.Visible = cpRow.ShowFormulationCost;
            this.colCostAbsoluteNormalized.Visible = cpRow.ShowNormalizedAbsoluteCost;

            // This check must follow the per-parameter visibility above. Without ShowCost it hides
            // all cost columns and also removes them from the customization form, so the user
            // cannot show them again.
            if(!ClaimsPrincipalExtensions.HasColibriPermission(Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal, Permissions.Permission.ShowCost))
            {
                colAbsolutePrice.Visible = false;
                colRelativePrice.Visible = false;
                colNormalizedAbsolutePrice.Visible = false;
                colCostAbsolute.Visible = false;
                colCostRelative.Visible = false;
                colCostAbsoluteNormalized.Visible = false;

                colAbsolutePrice.OptionsColumn.ShowInCustomizationForm = false;
                colRelativePrice.OptionsColumn.ShowInCustomizationForm = false;
                colNormalizedAbsolutePrice.OptionsColumn.ShowInCustomizationForm = false;
                colCostAbsolute.OptionsColumn.ShowInCustomizationForm = false;
                colCostRelative.OptionsColumn.ShowInCustomizationForm = false;
                colCostAbsoluteNormalized.OptionsColumn.ShowInCustomizationForm = false;
            }

            // K values are inserted as written, for example K1 = 2 and K2 = 1 give "CMC(2:1)".
            colCMC.Caption = "CMC(" + k1 + ":" + k2 + ")";
            colCIE00.Caption = "CIE2000(" + k1 + ":" + k2 + ":" + k3 + ")";
            colCIE94.Caption = "CIE94(" + k1 + ":" + k2 + ":" + k3 + ")";


            this.SetExposedColorantSetProperties();
        }
    }

    private void UpdateCombiShadeView()
    {
        CalculationParametersDS.CalculationParametersRow cpRow = TaskController.CalculationParameters.CalculationParameters[0];

        ICollection<ICoordCalcCondition> coordCalcCondList = new List<ICoordCalcCondition>();
        // The first light is always used. Lights 2 to 4 are added only when their metamerism flag
        // is set and the row exists.
        coordCalcCondList.Add(GetICoordCalcConditionFromLightRow(TaskController.CalculationParameters.Light[0]));
        if(cpRow.ShowMetamerism1 && TaskController.CalculationParameters.Light.Count > 1)
        {
            coordCalcCondList.Add(GetICoordCalcConditionFromLightRow(TaskController.CalculationParameters.Light[1]));
        }
        if(cpRow.ShowMetamerism2 && TaskController.CalculationParameters.Light.Count > 2)
        {
            coordCalcCondList.Add(GetICoordCalcConditionFromLightRow(TaskController.CalculationParameters.Light[2]));
        }
        if(cpRow.ShowMetamerism3 && TaskController.CalculationParameters.Light.Count > 3)
        {
            coordCalcCondList.Add(GetICoordCalcConditionFromLightRow(TaskController.CalculationParameters.Light[3]));
        }
        combiShadeView.SetCoordCalcConditions(coordCalcCondList);
        combiShadeView.PrecisionColorimetry = cpRow.NoDigitsColorimetry;
        combiShadeView.PrecisionSpectra = cpRow.NoDigitsSpectra;
    }

    private static ICoordCalcCondition GetICoordCalcConditionFromLightRow(CalculationParametersDS.LightRow lightRow)
    {
        string illuminant = lightRow.Illuminant;

        ICoordCalcCondition coordCalcCondition = new CoordCalcConditionImpl(lightRow.Observer, illuminant);

        return coordCalcCondition;
    }


    private void buttonPrint_Click(object sender, SimpleButtonPressedEventArgs e)
    {
        this.SetWaitCursor();
        TaskController.PrintRecipeReport();
        this.SetDefaultCursor();
    }


    private void buttonReport_Click(object sender, System.EventArgs e)
    {
        Form frm = (this.FindForm());
        if (frm != null)
        {
            frm.Cursor = Cursors.WaitCursor;
        }

        // The form cursor is set only when the control sits on a form. It is reset after the
        // report call returns.
        TaskController.Report();

        if (frm != null)
        {
            frm.Cursor = Cursors.Default;
        }
    }

    private void buttonReportUser1_Click(object sender, System.EventArgs e)
    {
        this.SetWaitCursor();
        TaskController.Report(PrintSettingsType.PrintSettingsRecipeReportOption1);
        this.SetDefaultCursor();
    }

    private void buttonReportUser2_Click(object sender, System.EventArgs e)
    {
        Form frm = (this.FindForm());
        if (frm != null)
        {
            frm.Cursor = Cursors.WaitCursor;
        }

        TaskController.Report(PrintSettingsType.PrintSettingsRecipeReportOption2);
        if (frm != null)
        {
            frm.Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Handles the click event of the buttonReportFromTemplate button.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void buttonReportFromTemplate_Click(object sender, System.EventArgs e)
    {
        this.SetWaitCursor();
        TaskController.ReportFromTemplate();
        this.SetDefaultCursor();
    }

    private void buttonSave_Click(object sender, System.EventArgs e)
    {
        Form frm = (this.FindForm());
        if (frm != null)
        {
            frm.Cursor = Cursors.WaitCursor;
        }

        TaskController.ToSaveFirstShotRecipeAs();
        if (frm != null)
        {
            frm.Cursor = Cursors.Default;
        }
        // After saving, the current recipe is remembered as unchanged and the buttons are rebuilt
        // to match the new state.
        TaskController.RememberRecipeAsUnchanged();
        this.AddButtons();
    }

    private void buttonCopyToClipboard_Click(object sender, SimpleButtonPressedEventArgs e)
    {
        this.SetWaitCursor();
        TaskController.CopyToClipboard();
        this.SetDefaultCursor();
    }

    private void buttonEnterpriseExport_Click(object sender, SimpleButtonPressedEventArgs e)
    {
        Form frm = (this.FindForm());
        if (frm != null)
        {
            frm.Cursor = Cursors.WaitCursor;
        }

        TaskController.EnterpriseExport();

        if (frm != null)
        {
            frm.Cursor = Cursors.Default;
        }
    }

    private void buttonSaveAsLeftover_Click(object sender, SimpleButtonPressedEventArgs e)
    {
        this.SetWaitCursor();

        // Saving as leftover requires that a correction is possible. Otherwise only an information
        // message is shown.
        if (!TaskController.IsCorrectionPossible())
        {
            MessageBoxHelper.Instance.Information("SAVELEFTOVER_NOT_POSSIBLE_NO_INGREDIENT");
        }
        else
        {
            TaskController.SaveRecipeAsLeftover();
        }

        this.SetDefaultCursor();
    }

    private void buttonPushRecipeToColorManager_Click(object sender, SimpleButtonPressedEventArgs e)
    {
        this.SetWaitCursor();
        // The push runs on a pool thread without being awaited, so the cursor returns to default
        // as soon as the task is queued, not when the push ends.
        _ = Task.Run(async () =>
        {
            await TaskController.PushRecipeToColorManagerAsync();
        });
        this.SetDefaultCursor();
    }

    private void buttonPushAndForwardRecipeAndShadePhysical_Click(object sender, SimpleButtonPressedEventArgs e)
    {
        this.SetWaitCursor();
        // As with the other push, the wait cursor lasts only until the task is queued.
        _ = Task.Run(async () =>
        {
            await TaskController.PushAndForwardRecipeAndShadePhysicalAsync().ConfigureAwait(true);
        });
        this.SetDefaultCursor();
    }

    private void buttonPushAndForwardRecipeAndShadeStandard_Click(object sender, SimpleButtonPressedEventArgs e)
    {
        this.SetWaitCursor();

        _ = Task.Run(async () =>
        {
            await TaskController.PushAndForwardRecipeAndShadeStandardAsync();
        });

        this.SetDefaultCursor();
    }

    private void buttonSaveAsStandard_Click(object sender, SimpleButtonPressedEventArgs e)
    {
        this.SetWaitCursor();
        TaskController.SaveRecipeAsStandard();
        this.SetDefaultCursor();
    }

    private bool IsCorrectionPossible()
    {
        // When no correction is possible, the user is told and false is returned.
        bool result = TaskController.IsCorrectionPossible();

        if(!result)
        {
            MessageBoxHelper.Instance.Information("CORRECTION_NOT_POSSIBLE_NO_INGREDIENT");
        }

        return result;
    }
}
