/*
 * Decides which optical model, calculation mode and refractive index the calibration sample editor
 * shows, fills in missing backings on calibration sample rows, and handles closing and task
 * controller state changes. SetModel may write ScientificEngineModel, which SetCalculationMode and
 * SetRefractiveIndex then read, so SetModel has to run before them for the other two to see the
 * new model. All of these methods work on the same form state: opticalData, calibrationSamples and
 * calibrationSamplesTable, together with the shared TaskController. State change notifications are
 * passed to the UI thread before any control is touched.
 */
using System.Runtime.CompilerServices;
using Selratia.Specify.Domain;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Computation;
using Selratia.Controls.UI;
using Selratia.Permissions;
using Selratia.Services;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Message.Windows;
using Selratia.XtraGrid;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.Pipeline.Abstractions;
using static Microsoft.ApplicationBlocks.UIProcess.State;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Versioning;
using System.Windows.Forms;
using Selratia.Ui.Validators;
using SystemColors = System.Drawing.SystemColors;

namespace Selratia.Admin;

public partial class EditCalibrationSamplesForm : PopupForm
{
    /// <summary>
    /// Builds a candidate model x, enables the flux checkboxes, and writes x to
    /// ScientificEngineModel unless noChange is set. With noChange true, only the checkboxes and
    /// the group box are updated. Without either the multiflux or the multiangle permission, x
    /// stays Na and the model group box is disabled and hidden.
    /// </summary>
    private void SetModel(bool noChange, bool volumetric)
    {
        ScientificEngineModel x = ScientificEngineModel.Na;

        // Decides whether the model group box is visible at the end of the method.
        var groupControlEnabled = true;
        if (!HasPermission(Permission.MultifluxAllowed) && !HasPermission(Permission.MultiangleAllowed))
        {
            groupBoxModel.Enabled = false;
            groupControlEnabled = false;
        }
        else
        {
            // A recommended binder is judged by its own optical data. Any other ingredient is
            // judged by the optical data of the colorant set's default binder under the current
            // spectrum condition.
            var recommendedForAdvancedOpticalMode = ingredientRow!.IngredientType == (int)IngredientType.Binder && ingredientRow.Recommended;
            // Uses the preferred model when this ingredient has data for it; otherwise uses the
            // highest model the data supports.
            x = opticalData.HasData(TaskController.PreferredScientificEngineModel, volumetric) ? TaskController.PreferredScientificEngineModel : opticalData.GetHighestPossibleModel(volumetric);
            if (recommendedForAdvancedOpticalMode)
            {
                // In this branch the 6-flux box is always enabled. The higher models need this
                // ingredient's six-flux data and the matching permission, and 32 and 128 also need
                // a multi-angle geometry.
                checkEdit6Flux.Enabled = true;
                var hasSixFlux = opticalData.HasData(ScientificEngineModel.Na, volumetric);
                checkEdit16Flux.Enabled = hasSixFlux && HasPermission(Permission.MultifluxAllowed);
                checkEdit32Flux.Enabled = hasSixFlux && currentGeometryType.IsMultiAngle && HasPermission(Permission.MultiangleAllowed);
                checkEdit128Flux.Enabled = hasSixFlux && currentGeometryType.IsMultiAngle && HasPermission(Permission.MultiangleAllowed);
            }
            else
            {
                // Creates a separate IOpticalData instance for the default binder, so the form's
                // own opticalData is left unchanged.
                var od = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IOpticalData>();
                od.Init(TaskController.ColorantSet!.DefaultBinder, currentSpectrumCondition);
                checkEdit6Flux.Enabled = od.HasData(ScientificEngineModel.Na, volumetric);
                checkEdit16Flux.Enabled = od.HasData(ScientificEngineModel.Multiflux, volumetric) && HasPermission(Permission.MultifluxAllowed);
                checkEdit32Flux.Enabled = od.HasData(ScientificEngineModel.Mf32, volumetric) && currentGeometryType.IsMultiAngle && HasPermission(Permission.MultiangleAllowed);
                checkEdit128Flux.Enabled = od.HasData(ScientificEngineModel.Mf128, volumetric) && currentGeometryType.IsMultiAngle && HasPermission(Permission.MultiangleAllowed);
            }

            // The 32 and 128 boxes are hidden whenever they are disabled, while the 6 and 16 boxes
            // stay visible even when disabled.
            checkEdit32Flux.Visible = checkEdit32Flux.Enabled;
            checkEdit128Flux.Visible = checkEdit128Flux.Enabled;

            // A candidate whose checkbox ended up disabled falls back to Na. For example, if the
            // preferred model is Mf32 but the geometry is not multi-angle, checkEdit32Flux is
            // disabled and x becomes Na. Na itself is kept even when checkEdit6Flux is disabled.
            if (x == ScientificEngineModel.Mf128 && !checkEdit128Flux.Enabled)
            {
                x = ScientificEngineModel.Na;
            }

            if (x == ScientificEngineModel.Mf32 && !checkEdit32Flux.Enabled)
            {
                x = ScientificEngineModel.Na;
            }

            if (x == ScientificEngineModel.Multiflux && !checkEdit16Flux.Enabled)
            {
                x = ScientificEngineModel.Na;
            }
        }

        if (!noChange)
        {
            ScientificEngineModel = x;
        }

        groupBoxModel.Visible = groupControlEnabled;
    }

    /// <summary>
    /// Chooses CALCULATE when the current model has no data or there are no calibration samples. It
    /// also chooses CALCULATE when only six-flux data exists (no multiflux data) and the ingredient
    /// has no color effect. In every other case it chooses REFINE, and only REFINE enables the
    /// refinement options.
    /// </summary>
    private void SetCalculationMode(bool volumetric)
    {
        // Kein Kalibrierfilm oder kein Backing:
        if (!opticalData.HasData(ScientificEngineModel, volumetric) || ((SampleDS)calibrationSamples).Sample.Count == 0)
        {
            OpticalDataMode = OPTICAL_DATA_MODE.CALCULATE;
        }
        // SixFlux vorhanden, bindersatz
        else if (opticalData.HasData(ScientificEngineModel.Na, volumetric) && !opticalData.HasMultiFluxData(volumetric) && ingredientRow!.Effect == (int)ColorEffect.No)
        {
            OpticalDataMode = OPTICAL_DATA_MODE.CALCULATE;
        }
        else
        {
            OpticalDataMode = OPTICAL_DATA_MODE.REFINE;
        }

        radioGroupRefinement.Enabled = OpticalDataMode == OPTICAL_DATA_MODE.REFINE;
    }

    /// <summary>
    /// Takes the refractive index from the Na data row when the model is Na or when the current
    /// model has no data; otherwise it uses the current model's row. When that row uses the default
    /// index, only IsRefractiveIndexDefault is set and refractiveIndex and the spin edit keep their
    /// old values.
    /// </summary>
    private void SetRefractiveIndex(bool volumetric)
    {
        // keine femod oder es gibt ein messung im sixflux 
        if (ScientificEngineModel == ScientificEngineModel.Na)
        {
            if (opticalData.IsOpticalDataWithDefaultRefractiveIndex(ScientificEngineModel, volumetric))
            {
                IsRefractiveIndexDefault = true;
                return;
            }

            IsRefractiveIndexDefault = false;
            // The first value of the row's Br spectrum string is used as the refractive index and
            // is cast to decimal for the spin edit.
            refractiveIndex = SpectrumHelper.SpectrumStringToArray(opticalData.GetOpticalDataRow(ScientificEngineModel.Na, volumetric).Br)[0];
            spinEditRefractiveIndex.Value = (decimal)refractiveIndex;
            return;
        }

        // es gibt im femod keine messung
        if (!opticalData.HasData(ScientificEngineModel, volumetric))
        {
            //  daher sollen die daten aus dem sixflux gelesen werden
            if (opticalData.IsOpticalDataWithDefaultRefractiveIndex(ScientificEngineModel.Na, volumetric))
            {
                IsRefractiveIndexDefault = true;
                return;
            }

            IsRefractiveIndexDefault = false;
            refractiveIndex = SpectrumHelper.SpectrumStringToArray(opticalData.GetOpticalDataRow(ScientificEngineModel.Na, volumetric).Br)[0];
            spinEditRefractiveIndex.Value = (decimal)refractiveIndex;
            return;
        }

        // es gibt im femod eine messung
        if (opticalData.IsOpticalDataWithDefaultRefractiveIndex(ScientificEngineModel, volumetric))
        {
            IsRefractiveIndexDefault = true;
            return;
        }

        IsRefractiveIndexDefault = false;
        refractiveIndex = SpectrumHelper.SpectrumStringToArray(opticalData.GetOpticalDataRow(ScientificEngineModel, volumetric).Br)[0];
        spinEditRefractiveIndex.Value = (decimal)refractiveIndex;
    }

    /// <summary>
    /// Makes sure calibration sample rows carry a backing OID. A single scan records whether any
    /// row lacks one, whether all rows lack one, and the first OID it finds. Example: with backings
    /// [A, null, B], oneMissing is true, allMissing is false and oneBacking is A, so the null row
    /// receives A.
    /// </summary>
    private void CheckBackings()
    {
        var oneMissing = false;
        var allMissing = true;
        var oneBacking = Guid.Empty;

        //scan for backings
        foreach (SampleDS.SampleRow row in calibrationSamplesTable)
        {
            if (row.IsBacking_Sample_OIDNull())
            {
                oneMissing = true;
            }
            else
            {
                allMissing = false;
                if (oneBacking == Guid.Empty)
                {
                    oneBacking = row.Backing_Sample_OID;          
                }
            }
        }

        // Nothing to do when every row already has a backing.
        if (!oneMissing)
        {
            return;
        }

        // When no row has a backing, the user is informed and sent to backing editing. Every row
        // then gets the first sample of the selected backing, and the selected spectrum condition
        // is adopted. If no backing with samples was chosen, the rows stay without a backing.
        if (allMissing)
        {
            //no backings, send user to panel 2
            MessageBoxHelper.Instance.Information("BACKINGS_MISSING");

            TaskController.ToEditBacking(true);

            if (TaskController.SelectedBacking != null && TaskController.SelectedBacking.Sample.Count > 0)
            {
                CurrentSpectrumCondition = TaskController.SelectedSpectrumCondition;
                foreach (SampleDS.SampleRow row in calibrationSamplesTable)
                {
                    row.Backing_Sample_OID = TaskController.SelectedBacking.Sample[0].Sample_OID;
                }
            }
        }
        else
        {
            //some backings are missing, set one to all
            foreach (SampleDS.SampleRow row in calibrationSamplesTable)
            {
                if (row.IsBacking_Sample_OIDNull())
                {
                    row.Backing_Sample_OID = oneBacking;
                }
            }
        }
    }

    /// <summary>
    /// Preselects a backing only when none is selected yet and every row that has a backing shares
    /// the same OID. Rows without a backing are ignored. The method returns without a change when
    /// two different OIDs appear or when no row has a backing.
    /// </summary>
    private void PreSelectBacking()
    {
        if (TaskController.SelectedBacking != null)
        {
            return; //user has selected something on panel 2
        }

        var oneBacking = Guid.Empty;
        //scan for backings
        foreach (SampleDS.SampleRow row in calibrationSamplesTable)
        {
            if (!row.IsBacking_Sample_OIDNull())
            {
                if (oneBacking == Guid.Empty)
                {
                    oneBacking = row.Backing_Sample_OID;
                }
                else
                {   
                    //more than 1 row different
                    if (oneBacking != row.Backing_Sample_OID)
                    {
                        return;
                    }
                }
            }
        }

        if (oneBacking == Guid.Empty)
        {
            return;
        }

        //if one gui, preselect that.
        var backings = new Backings();
        // The backing row is wrapped in a SampleBO before the Backings instance is disposed.
        var selectedBacking = new SampleBO(backings.GetBacking(oneBacking));
        backings.Dispose();
        TaskController.SelectedBacking = selectedBacking;
    }

    /// <summary>
    /// Runs in a fixed order. First it confirms closing while a calculation is running. It then
    /// commits pending grid edits so they count as changes, and asks separately about sample
    /// changes and about calculated optical data; Cancel on either question aborts the close.
    /// Exceptions are logged and shown, and the close then goes ahead.
    /// </summary>
    private void EditCalibrationSamplesForm_Closing(object? sender, CancelEventArgs e)
    {
        try
        {
            if (inCalculation)
            {
                if (MessageBoxHelper.Instance.YesNoQuestion("CALCULATION_IN_PROGRESS") == DialogResult.No) //Cancel
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Must come before the calibrationSamplesHasChanges check, otherwise a cell still
            // being edited would not be included.
            FinalizeGridEditing();

            if (calibrationSamplesHasChanges)
            {
                var qresult = MessageBoxHelper.Instance.YesNoCancelQuestionWithCaption("SAVE_MODIFICATIONS_OF_CALIB_SAMPLES", "QUESTION");
                if (qresult == DialogResult.Yes)
                {
                    btnSave_ItemClick(null, null);
                }
                else if (qresult == DialogResult.No)
                {
                    // Cancel changes to row in ColorantSetDS/Colorant!
                    if (TaskController.ColorantSet.ColorantSet[0].IsDefaultFormulationTypeNull())
                    {
                        TaskController.ColorantSet.ColorantSet[0].DefaultFormulationType = (int)FORMULATION_TYPE.Solid;
                    }
                    TaskController.ColorantSet.FormulationType = (FORMULATION_TYPE)TaskController.ColorantSet.ColorantSet[0].DefaultFormulationType;
                }
                else if (qresult == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            if (opticalDataCalculated)
            {
                var qresult = MessageBoxHelper.Instance.YesNoCancelQuestionWithCaption("OPTICAL_DATA_CHANGED_SAVE_MODIFICATIONS", "QUESTION");
                if (qresult == DialogResult.Yes)
                {
                    btnSave_ItemClick(null, null);
                }
                else if (qresult == DialogResult.No)
                {
                    // Declining reloads the colorant set by its identifiers and reassigns the
                    // spectrum condition, so the calculated optical data is replaced by the
                    // reloaded set.
                    TaskController.SetColorantSet(TaskController.ColorantSet!.ColorantSet_OID, TaskController.ColorantSet.Industry_OID, TaskController.ColorantSet.SubIndustry_OID);
                    TaskController.SelectedSpectrumCondition = TaskController.SelectedSpectrumCondition;
                }
                else if (qresult == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Stores 1 when the optical data tab of a chart is selected and 0 otherwise.
            UserSettings.Instance.CSEChart1 = xtraTabChart1.SelectedTabPage == xtraTabPageOpticalData1 ? 1 : 0;
            UserSettings.Instance.CSEChart2 = xtraTabChart2.SelectedTabPage == xtraTabPageOpticalData2 ? 1 : 0;
            // Unsubscribes so the closed form stops receiving state changes.
            TaskController.State.StateChanged -= stateChangeEventHandler;
        }
        catch (Exception ex)
        {
            Log?.Error(ex);
            MessageBoxHelper.Instance.Error(ex.Message);
        }
    }


    /// <summary>
    /// Sends each known state key to its handler; other keys are ignored. Because the event can
    /// arrive on another thread, the handler is queued asynchronously on the UI thread with
    /// BeginInvoke when InvokeRequired is true. The ColorantSet case reads Volumetric only when the
    /// queued lambda runs.
    /// </summary>
    public void State_StateChanged(object sender, StateChangedEventArgs e)
    {
        switch (e.Key)
        {
            case "CalibrationSamples":
                //comes with calculation done in tasks.cs TaskController.LoadCalibrationSamples()
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler(OnCalibrationSamplesChanged), [sender, e]);
                }  
                else
                {
                    OnCalibrationSamplesChanged(sender, e);
                }
                break;

            case "IngredientsOfCalibrationSamples":
                //comes with calculation done in tasks.cs TaskController.LoadCalibrationSamples()
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler(OnIngredientsChanged), [sender, e]);
                }
                else
                {
                    OnIngredientsChanged(sender, e);
                }
                break;

            case "ColorantSet":
                //user has selected another colorant set
                if (InvokeRequired)
                {
                    BeginInvoke(new MethodInvoker(() => OnColorantSetChanged(Volumetric)));
                }
                else
                {
                    OnColorantSetChanged(Volumetric);
                }
                break;

            case "SelectedBacking":
                //user has selected another backing
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler(OnSelectedBackingChanged), [sender, e]);
                }
                else
                {
                    OnSelectedBackingChanged(sender, e);
                }
                break;

            case "Backings":
                //event backing was changed
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler(OnBackingChanged), [sender, e]);
                }
                else
                {
                    OnBackingChanged(sender, e);
                }
                break;
        }
    }

    /// <summary>
    /// Builds the over-white and over-black standard spectra for both charts, but only when samples
    /// and spectrum conditions are present. Otherwise both charts receive empty SpectrumBO
    /// instances and sampleToSpectrum stays null.
    /// </summary>
    private void OnCalibrationSamplesChanged(object? sender, EventArgs e)
    {
        var spectrum1 = spectrumChartControl1.GetChart();
        var spectrum2 = spectrumChartControl2.GetChart();

        var overWhite = new SpectrumBO();
        sampleToSpectrum = null;
        if (((SampleDS)calibrationSamples).Sample.Count > 0 && ((SampleDS)calibrationSamples).SpectrumConditions.Count > 0)
        {
            sampleToSpectrum = overWhite.SetOverWhiteSpectrum(calibrationSamples, currentGeometryType.DefaultSequence);
            overWhite.SetVisibility(true);

            // Transmission mode switches both charts to non-reflectance; nothing in this method
            // switches them back.
            if (((SampleDS)calibrationSamples).SpectrumConditions[0].Mode == "Transmission")
            {
                (spectrum1).IsReflectance = false;
                (spectrum2).IsReflectance = false;
            }
        }

        spectrum1.OverWhiteSpectraStandard = overWhite;
        spectrum2.OverWhiteSpectraStandard = overWhite;

        var overBlack = new SpectrumBO();
        if (((SampleDS)calibrationSamples).Sample.Count > 0 && ((SampleDS)calibrationSamples).SpectrumConditions.Count > 0)
        {
            overBlack.SetOverBlackSpectrum(calibrationSamples, currentGeometryType.DefaultSequence);
            overBlack.SetVisibility(true);
        }

        spectrum1.OverBlackSpectraStandard = overBlack;
        spectrum2.OverBlackSpectraStandard = overBlack;

        ShowHideRef2Column();
    }

    /// <summary>
    /// Maps six ingredient slots to grid columns: slot 0 (the default arm) to the binder column,
    /// then colorant, white, black and two additional ingredients. A null slot hides its column and
    /// clears its caption. Ink industry captions get the input type name in brackets. Example: if
    /// slots 0 to 3 are filled and 4 and 5 are null, colBlack becomes lastVisibleGridColumn.
    /// </summary>
    private void OnIngredientsChanged(object? sender, EventArgs e)
    {
        for (var index = 0; index < 6; index++)
        {
            // Indexes slots 0 to 5, so the list must hold at least six entries.
            var ingredient = TaskController.IngredientsOfCalibrationSamples[index];
            var gridColumn = index switch
            {
                1 => colColorant,
                2 => colWhite,
                3 => colBlack,
                4 => colAdditionalIngredient1,
                5 => colAdditionalIngredient2,
                _ => colBinder,

            };

            bool visible = ingredient != null;
            if (visible)
            {
                string caption = TaskController.ColorantSet!.ColorantSet[0].IsInkIndustry()
                    ? $"{ingredient?.Name} [{TaskController.ColorantSet!.ColorantSet[0].GetInkCalibrationSampleInputTypeOrDefault().DisplayName}]"
                    : $"{ingredient?.Name}";
                gridColumn.Caption = caption;
            }
            else
            {
                gridColumn.Caption = "";
            }

            gridColumn.Visible = visible;
            gridColumn.OptionsColumn.ShowInCustomizationForm = visible;
            gridColumn.Visible = visible;
            // Summaries are cleared on every column so that only the last visible column carries
            // the custom summary set after the loop.
            gridColumn.SummaryItem.SummaryType = SummaryItemType.None;

            if (visible)
            {
                lastVisibleGridColumn = gridColumn;
            }
        }
        // When no column is visible in this pass, lastVisibleGridColumn still refers to the column
        // from an earlier call.
        lastVisibleGridColumn.SummaryItem.SummaryType = SummaryItemType.Custom;
    }
}
