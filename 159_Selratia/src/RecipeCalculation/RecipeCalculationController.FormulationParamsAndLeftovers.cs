/*
 * Gathers recipe-calculation settings from the formulation controls into a new
 * FormulationParametersBO, and replaces the controller's parameters only when the compressed form
 * changed or the units table has pending changes. It also reads the colorant set's thickness and
 * unit, deletes a predicted sample by moving the predicted recipe into GarbageSamples, and checks
 * whether a correction is possible. The leftover and aux-binder members start measurements or
 * dialogs. Leftover measurements place SpectrumBO objects in the shared State under fixed keys and
 * pass those keys to EMeasApi. Aux binders, whether measured or picked from the catalog, go
 * through AddAuxBinder, which creates the ingredient, lets the user edit it, marks it mandatory in
 * CombinatoricsParameters, saves and reloads the colorant set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using C5.Windows.Utils;
using Selratia.Biz;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Exceptions;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using LiteralsResx = Selratia.Localization.Abstractions.LiteralsResx;

namespace Selratia.RecipeCalculation
{
    public partial class RecipeCalculationController : ControllerBase
    {
        #region methods



        #region CollectFormulationParameters

        /// <summary>
        /// The formulation type comes from radioGroupFormulationType: 1 is weight, 2 volume, 3
        /// masterbatch, 4 concentrate and 6 shot. Each type fills only its own values, and every
        /// other value keeps the default set below. The new row is then compared with the old
        /// compressed data to decide whether anything is replaced.
        /// </summary>
        internal void CollectFormulationParameters()
        {
            // This snapshot is taken before any control is read and is compared at the end. An
            // unchanged result therefore leaves the current FormulationParameters object and
            // SelectedResultRow untouched.
            var oldData = FormulationParameters.GetCompressedData();

            // keep all units already loaded in combo box for compressed data!
            var params1 = new FormulationParametersBO();
            // The new object is emptied first, so the only units it holds are the ones merged from
            // the current parameters.
            params1.Clear();
            params1.Units.Merge(FormulationParameters.Units);

            // defaults
            var pigCon = 0F;
            var pigProductionWeight = 0F;
            var maxPigLoad = 0F;
            var carrier = string.Empty;

            var pigmentConcentrateRemover = false;
            var calculateParametersRemoved = false;


            // Undefined is stored when the type is masterbatch, concentrate or any other value
            // without a scale-to group.
            WeightMode.WeightModeEnum weightModeEnum = WeightMode.WeightModeEnum.Undefined; 

            var roundOff = 0d;
            var fraction = 0d;
            var shotVolume = 0d;

            // A value of -1 stays in the row unless the backing's technology is 3 (see below).
            var thicknessUnitViscosity = -1d;

            var showPercentage = false;

            // Amount is read from the weight text box before the type is checked. Masterbatch and
            // concentrate do not overwrite it, so for them the row carries whatever that box
            // holds.
            var amount = DevExpressHelperWin.ParseFloat(FormulationControl.weightFormulationControl.textEditWeight);

            // weight:
            var isRadioGroupFormulationTypeWeight = (int) FormulationControl.radioGroupFormulationType.EditValue == 1;

            if (isRadioGroupFormulationTypeWeight)
            {
                // Amount is parsed with the DevExpressHelperWin helper, while the shot fields
                // further down use double.Parse on the EditValue string.
                amount = DevExpressHelperWin.ParseFloat(FormulationControl.weightFormulationControl.textEditWeight);

                // The scale-to radio value is cast straight to WeightModeEnum. The helper then
                // derives both removal flags from it through out parameters, so those flags always
                // match the chosen mode.
                weightModeEnum =
                    (WeightMode.WeightModeEnum) FormulationControl.weightFormulationControl.radioGroupScaleTo.EditValue;
                WeightMode.GetPhrAndBinderAndWhiteCombinedFromWeightModeEnum(weightModeEnum,
                    out pigmentConcentrateRemover, out calculateParametersRemoved);

                // bool.Parse accepts only "True" or "False", in any letter case, and throws
                // FormatException on any other string.
                showPercentage = bool.Parse(
                    FormulationControl.weightFormulationControl.radioGroupShowPercentage.EditValue.ToString());
            }

            //volume
            var formulationControlIsTypeVolume = (int) FormulationControl.radioGroupFormulationType.EditValue == 2;
            if (formulationControlIsTypeVolume)
            {
                // For volume, the amount comes from the volume box and replaces the value read
                // from the weight box.
                amount = DevExpressHelperWin.ParseFloat(FormulationControl.volumeFormulationControl.textEditVolume);
             
                weightModeEnum =
                    (WeightMode.WeightModeEnum) FormulationControl.volumeFormulationControl.radioGroupScaleTo.EditValue;
                WeightMode.GetPhrAndBinderAndWhiteCombinedFromWeightModeEnum(weightModeEnum,
                    out pigmentConcentrateRemover, out calculateParametersRemoved);
                showPercentage =
                    bool.Parse(
                        FormulationControl.volumeFormulationControl.radioGroupShowPercentage.EditValue.ToString());
            }

            //concentrate
            var formulationControlIsTypeRadioGroupConcentrate = (int)FormulationControl.radioGroupFormulationType.EditValue == 4;
            // Concentrate (value 4) sets dosage, production weight and load limit, and forces the
            // carrier to an empty string.
            if (formulationControlIsTypeRadioGroupConcentrate)
            {

                pigCon =
                    DevExpressHelperWin.ParseFloat(FormulationControl.concentrateFormulationControl
                        .textEditConcentrateDosage);

                pigProductionWeight =
                    DevExpressHelperWin.ParseFloat(FormulationControl.concentrateFormulationControl
                        .textEditConcentrateProductionWeight);

                maxPigLoad =
                    DevExpressHelperWin.ParseFloat(FormulationControl.concentrateFormulationControl
                        .textEditConcentratePigmentLoadLimit);
                carrier = "";

                // Only the percentage flag is read here; the weight mode stays Undefined.
                showPercentage = bool.Parse(FormulationControl.concentrateFormulationControl.radioGroupShowPercentage.EditValue.ToString());
            } 

            //masterbatch
            var formulationControlIsTypeMasterBatch = (int)FormulationControl.radioGroupFormulationType.EditValue == 3;
            // Masterbatch (value 3) reads the same three numbers from its own control and also
            // takes the carrier text.
            if (formulationControlIsTypeMasterBatch)
            {
                pigCon =
                    DevExpressHelperWin.ParseFloat(FormulationControl.masterbatchControl
                        .textEditDosage);

                pigProductionWeight =
                    DevExpressHelperWin.ParseFloat(FormulationControl.masterbatchControl
                        .textEditProductionWeight);

                maxPigLoad =
                    DevExpressHelperWin.ParseFloat(FormulationControl.masterbatchControl
                        .textEditPigmentLoadLimit);

                carrier = FormulationControl.masterbatchControl.textEditCarrier.EditValue.ToString();
                showPercentage =
                    bool.Parse(
                        FormulationControl.masterbatchControl.radioGroupShowPercentage.EditValue.ToString());
            }

            //shot
            var isFormulationControlTypeShot = (int)FormulationControl.radioGroupFormulationType.EditValue ==6;
            // Shot (value 6) is the only type that sets round-off, shot volume and fraction.
            // double.Parse uses the current culture, so the decimal separator must match it.
            if (isFormulationControlTypeShot)
            {
                amount = DevExpressHelperWin.ParseFloat(FormulationControl.shotFormulationControl.textEditAmount);
                weightModeEnum =
                    (WeightMode.WeightModeEnum) FormulationControl.shotFormulationControl.radioGroupScaleTo.EditValue;
                WeightMode.GetPhrAndBinderAndWhiteCombinedFromWeightModeEnum(weightModeEnum,
                    out pigmentConcentrateRemover, out calculateParametersRemoved);

                roundOff = double.Parse(FormulationControl.shotFormulationControl.textEditRoundOff.EditValue.ToString());
                shotVolume =
                    double.Parse(FormulationControl.shotFormulationControl.textEditShotVolume.EditValue.ToString());

                fraction =
                    double.Parse(FormulationControl.shotFormulationControl.textEditFraction.EditValue.ToString());
            }


            // The settings from here down are read whatever formulation type is selected.
            var useTintStrength = FormulationControl.checkEditUseTintStrength.Checked;
            var c_keepPigment = FormulationControl.checkEditKeepPigmentLoadDuringCorrection.Checked;

            var batchCalculationMode = (int)FormulationControl.radioGroupBatchCalculationMode.EditValue;
            var limitBatch = (double) FormulationControl.spinEditLimitBatchAddition.Value;
            // The allow-add check box is stored as an integer, 1 when checked and 0 otherwise.
            var  allowAdd = FormulationControl.checkEditAllowAddPigment.Checked ? 1 : 0;
            var  deltaBatch = (double) FormulationControl.spinEditDeltaEBatchAddition.Value;

            // The checks run in order, so the first checked box wins: percentage, then amount,
            // then delta E. With none checked the type stays NONE.
            var batchAdditionType = BATCH_ADDITION_TYPE.NONE;
            if (FormulationControl.checkEditBAPercent.Checked)
            {
                batchAdditionType = BATCH_ADDITION_TYPE.PERCENTAGE;
            }
            else if (FormulationControl.checkEditBAAmount.Checked)
            {
                batchAdditionType = BATCH_ADDITION_TYPE.AMOUNT;
            }
            else if (FormulationControl.checkEditBADeltaE.Checked)
            {
                batchAdditionType = BATCH_ADDITION_TYPE.LIMIT_DELTA_E;
            }





            var allowLeftOvers = FormulationControl.checkEditAllowLeftovers.Checked;

            

            // POISE is kept when the selected combo item is not a ViscosityUnitObject.
            var viscosityUnit = VISCOSITY_UNIT.POISE;

            // The radio value is cast to INK_DISPLAY_TYPE and then mapped through
            // InkDisplayTypeSafe, which falls back to a default for values it does not know.
            var inkDisplayTypeItem = (INK_DISPLAY_TYPE)FormulationControl.radioGroupInkDisplay.EditValue;
            var inkDisplayTypeSafe = 
                InkDisplayTypeSafe.FromEnumOrDefault(inkDisplayTypeItem);

            var viscosity = 
                double.Parse(FormulationControl.textEditViscosity.EditValue.ToString());

            // Only the HasViscosity flag of the mapped display type goes into the row. The raw
            // enum value is stored separately as an integer.
            var inkDisplayType = inkDisplayTypeSafe.HasViscosity;

            var viscosityUnitIndex = FormulationControl.comboBoxViscosityUnit.SelectedIndex;
            if (FormulationControl.comboBoxViscosityUnit.Properties.Items[viscosityUnitIndex] is ViscosityUnitObject viscosityUnitObject)
            {
                viscosityUnit = viscosityUnitObject.Unit;
            }

            // model without viscosity
            if (!ColorantSet.GetHasViscosity())
            {
                // NaN marks "no viscosity" in the row, and the unit is reset to the default unit,
                // so whatever was typed or selected is discarded for such colorant sets.
                viscosity = double.NaN;
                viscosityUnit = ViscosityUnitObject.Default().Unit;
            }


            // A backing whose technology is null counts as technology 1. Only technology 3 reads
            // the substrate factor.
            if (Backing != null && Backing.Sample.Count > 0)
            {
                if ((Backing.Sample[0].IsTechnologyNull() ? 1 : Backing.Sample[0].Technology) == 3)
                {
                    // The spin edit value becomes the row's thicknessUnitViscosity and is also
                    // written into the first sample of both Backing and PhysicalSampleBacking.
                    // Without this branch the row keeps -1 and the samples are not touched.
                    thicknessUnitViscosity =
                        (double) StandardSelectionControl.spinEditSubstrateFactor.Value;

                    if (Backing.Sample.Count > 0)
                    {
                        Backing.Sample[0].SubstrateFactor = thicknessUnitViscosity;
                    }

                    if (PhysicalSampleBacking.Sample.Count > 0)
                    {
                        PhysicalSampleBacking.Sample[0].SubstrateFactor = thicknessUnitViscosity;
                    }
                    
                }
            }



            // always update guids, oids, displaynames from sources at this 
            params1.FormulationParameter.AddFormulationParameterRow(
                (int) (INK_DISPLAY_TYPE) FormulationControl.radioGroupFormulationType.EditValue,
                amount,
                amount,
                pigCon,
                pigProductionWeight,
                maxPigLoad,
                carrier,
                pigmentConcentrateRemover,
                calculateParametersRemoved,
                0.0,
                batchCalculationMode,
                viscosity,
                (int) viscosityUnit,
                inkDisplayType,
                (int) inkDisplayTypeItem,
                "",
                0.0,
                roundOff,
                shotVolume,
                fraction,
                useTintStrength,
                thicknessUnitViscosity,
                limitBatch,
                showPercentage,
                allowAdd,
                deltaBatch,
                (int) batchAdditionType,
                allowLeftOvers,

                FormulationParameters.FormulationParameter.Count == 0 ? false                                                             // FixFormulationConcentration
                     : !FormulationParameters.FormulationParameter[0].IsFixFormulationConcentrationNull() ? FormulationParameters.FormulationParameter[0].FixFormulationConcentration : false,

                FormulationParameters.FormulationParameter.Count == 0 ? Guid.Empty :                                                        // ThicknessDefinitionOid
                FormulationParameters.FormulationParameter[0].IsThicknessDefinitionOidNull() ? Guid.Empty : FormulationParameters.FormulationParameter[0].ThicknessDefinitionOid,

                FormulationParameters.FormulationParameter.Count == 0 ? string.Empty :                                                      // ThicknessDefinitionId
                FormulationParameters.FormulationParameter[0].IsThicknessDefinitionIdNull() ? string.Empty : FormulationParameters.FormulationParameter[0].ThicknessDefinitionId,

                FormulationParameters.FormulationParameter.Count == 0 ? string.Empty :                                                      // ThicknessDefinitionName
                FormulationParameters.FormulationParameter[0].IsThicknessDefinitionNameNull() ? string.Empty : FormulationParameters.FormulationParameter[0].ThicknessDefinitionName,

                FormulationParameters.FormulationParameter.Count == 0 ? string.Empty :                                                      // ThicknessDefinitionInfo
                FormulationParameters.FormulationParameter[0].IsThicknessDefinitionInfoNull() ? string.Empty : FormulationParameters.FormulationParameter[0].ThicknessDefinitionInfo,

                FormulationParameters.FormulationParameter.Count == 0 ? 0.0 :                                                               // ThicknessDefinitionAbsoluteThickness
                FormulationParameters.FormulationParameter[0].IsThicknessDefinitionAbsoluteThicknessNull() ? 0.0 : FormulationParameters.FormulationParameter[0].ThicknessDefinitionAbsoluteThickness,

                FormulationParameters.FormulationParameter.Count == 0 ? 0 :                                                                 // ThicknessDefinitionUnitEnum
                FormulationParameters.FormulationParameter[0].IsThicknessDefinitionUnitEnumNull() ? 0 : FormulationParameters.FormulationParameter[0].ThicknessDefinitionUnitEnum,

                FormulationParameters.FormulationParameter.Count == 0 ? 0 :                                                                  // ThicknessDefinitionPrintProcessEnum
                FormulationParameters.FormulationParameter[0].IsThicknessDefinitionPrintProcessEnumNull() ? 0 : FormulationParameters.FormulationParameter[0].ThicknessDefinitionPrintProcessEnum,

                FormulationParameters.FormulationParameter.Count == 0 ? 0 :                                                                  // ThicknessDefinitionModeEnum
                FormulationParameters.FormulationParameter[0].IsThicknessDefinitionModeEnumNull() ? 0 : FormulationParameters.FormulationParameter[0].ThicknessDefinitionModeEnum,

                FormulationParameters.FormulationParameter.Count == 0 ? Guid.Empty :                                                        // ThicknessDefinitionColorantSetOid
                FormulationParameters.FormulationParameter[0].IsThicknessDefinitionColorantSetOidNull() ? Guid.Empty : FormulationParameters.FormulationParameter[0].ThicknessDefinitionColorantSetOid,

                FormulationParameters.FormulationParameter.Count == 0 ? false :                                                             // UseThicknessDefinition
                     !FormulationParameters.FormulationParameter[0].IsUseThicknessDefinitionNull() ? FormulationParameters.FormulationParameter[0].UseThicknessDefinition : false,

                FormulationParameters.FormulationParameter.Count == 0 ? 0 :                                                                 // MinMaxFixModeEnum
                FormulationParameters.FormulationParameter[0].MinMaxFixModeEnum,

                FormulationParameters.FormulationParameter.Count == 0 ? 100 :                                                               // CanSize
                FormulationParameters.FormulationParameter[0].IsCanSizeNull() ? 100 : FormulationParameters.FormulationParameter[0].CanSize,

                FormulationParameters.FormulationParameter.Count == 0 ? string.Empty :                                                      //  OriginalData
                FormulationParameters.FormulationParameter[0].GetExternalOriginalData(),

                FormulationParameters.FormulationParameter.Count == 0 ? 1 :                                                                 //  ThicknessDefinitionRelativeThickness
                FormulationParameters.FormulationParameter[0].IsThicknessDefinitionRelativeThicknessNull() ? 1 : FormulationParameters.FormulationParameter[0].ThicknessDefinitionRelativeThickness,

                (int) weightModeEnum,
                c_keepPigment

                );

            // The row added above carries several fields over from the current first row: fixed
            // concentration, all thickness-definition fields, MinMaxFixMode, CanSize, original
            // data and relative thickness. When there is no current row or a field is null, it
            // uses defaults (false, Guid.Empty, empty strings, 0, CanSize 100, relative thickness
            // 1). So a difference in compressed data can only come from the control values read
            // above.
            var newData = params1.GetCompressedData();
            // GetChanges returns null when the units table has no pending changes. A units edit
            // therefore forces replacement even when the compressed data is equal.
            if (!newData.Equals(oldData) || FormulationParameters.Units.GetChanges() != null)
            {
                // The whole object is replaced rather than updated in place, so any references to
                // the old FormulationParametersBO no longer see new values.
                FormulationParameters = params1;

                if (SelectedResultRow != null)
                {
                    // The selected result row stores the compressed data itself, not the BO.
                    SelectedResultRow.FormulationParameters = newData;
                }
            }
            else
            {
                Log?.Info("formulation parameters unchanged! no update!");
            }
        }

        #endregion



        #region GetThicknessUnit

        public THICKNESS_UNIT GetThicknessUnit()
        {
            // The thickness unit is taken from the colorant set, cast to ColorantSetDS and handed
            // to the ColorantSetBO helper.
            return ColorantSetBO.GetThicknessUnit((ColorantSetDS)ColorantSet);
        }

        #endregion

        #region GetColorantSetThickness

        /// <summary>
        /// Returns NaN when there is no colorant set, the set has no rows, or the first row's
        /// DefaultThickness is null. Otherwise it returns that first row's value.
        /// </summary>
        public double GetColorantSetThickness()
        {
            var thickness = double.NaN;

            if (ColorantSet != null)
            {
                if (ColorantSet.ColorantSet.Count > 0)
                {
                    var colorantSetRow = ColorantSet.ColorantSet[0];
                    if (!colorantSetRow.IsDefaultThicknessNull())
                    {
                        thickness = colorantSetRow.DefaultThickness;
                    }
                }
            }
            return thickness;
        }


        #endregion

        #region DeletePredictedSample

        /// <summary>
        /// Acts only while PredictedRecipe holds samples, so a second call after the recipe is
        /// emptied does nothing. Result rows pointing at the sample lose their predicted OID and
        /// colour. The predicted recipe then goes to GarbageSamples and PredictedRecipe is cleared.
        /// </summary>
        public void DeletePredictedSample(Guid sampleId)
        {
            if (PredictedRecipe.Sample.Count > 0)
            {
                // The sample is removed from the cache before any result row is changed.
                RemoveFromSampleCache(sampleId);
                foreach (var row in Result.Result)
                {
                    if (!row.IsPredicted_Sample_OIDNull() && row.Predicted_Sample_OID == sampleId)
                    {
                        row.SetPredicted_Sample_OIDNull();
                        row.SetPredictedColorNull();
                        //assume the predicted sample cannot occur twice.
                    }
                }
                // The merge takes the whole PredictedRecipe dataset, but it is skipped when
                // GarbageSamples already contains the given sample OID.
                if (PredictedRecipe.Sample.Count > 0 && GarbageSamples.Sample.FindBySample_OID(sampleId) == null)
                {
                    Log?.Info("DeletePredictedSample GarbageSamples + PredictedRecipe " + sampleId);
                    Log?.InfoFormat("DeletePredictedSample GarbageSamples + PredictedRecipe {0}" , new object[] { sampleId });
                    GarbageSamples.Merge(PredictedRecipe);

                }
                // PredictedRecipe is replaced by an empty SampleDS, which is what makes later
                // calls skip the whole block.
                PredictedRecipe.Set(new SampleDS());
            }
        }

        #endregion

        #region IsCorrectionPossible

        /// <summary>
        /// Determines whether a complete correction is possible
        /// </summary>
        /// <returns></returns>
        public bool IsCorrectionPossible()
        {
            // Without a physical sample, a correction is reported as possible. Otherwise the
            // sample decides, using the current CombinatoricsParameters.
            var canCorrect = true;
            if (PhysicalSample != null)
            {
                canCorrect = PhysicalSample.IsCorrectionPossible(CombinatoricsParameters);
            }
            return canCorrect;
        }

        #endregion

        #region ToLeftoverTemplateSelection

        /// <summary>
        /// The validation handler is attached before the modal dialog opens, so every attempt to
        /// confirm a selection is checked against the colorant set.
        /// </summary>
        internal void ToLeftoverTemplateSelection()
        {
            //*** Templatetypängsde wählen
            var leftoverTemplateSelectionForm = new TemplateSelectionForm();
            leftoverTemplateSelectionForm.ValidateSelection += LeftoverTemplateForm_OnValidateSelection;
            leftoverTemplateSelectionForm.ShowDialog(RecipeCalculationForm);
            // Guid.Empty means no template was chosen, and the existing LeftoverTemplate rows stay
            // as they are.
            if (leftoverTemplateSelectionForm.TemplateGuid != Guid.Empty)
            {
                // leftover template selected! -> save to calculationparameters ds
                CalculationParameters.LeftoverTemplate.Clear();
                // Clearing first keeps at most one leftover template row, holding the chosen GUID
                // and name.
                CalculationParameters.LeftoverTemplate.AddLeftoverTemplateRow(leftoverTemplateSelectionForm.TemplateGuid,leftoverTemplateSelectionForm.TemplateName, false);

            }
        }

        private void LeftoverTemplateForm_OnValidateSelection(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            // This is a hard cast, so a null sender passes through it and is then caught by the
            // null check below.
            var templateSelectionForm = (TemplateSelectionForm)sender;


            
            // Cancelling keeps the dialog from accepting the selection.
            if (templateSelectionForm == null || templateSelectionForm.Template == null)
            {
                cancelEventArgs.Cancel = true;
            }
            else
            {
                // Compares the controller's colorant set OID with the ColorantSet of the
                // template's first result row.
                if (ColorantSet.ColorantSet_OID != templateSelectionForm.Template.Result[0].ColorantSet)
                {
                    // wrong colorantset in Leftover-Template
                    templateSelectionForm.ErrorMessage = "WRONG_COLORANTSET_IN_LEFTOVERTEMPLATE";
                    // ErrorMessage receives a literal key string, and the selection is refused.
                    cancelEventArgs.Cancel = true;
                }
            }
        }

        #endregion

        #region MeasureLeftover

        /// <summary>
        /// Creates a SpectrumBO bound to the shared State, stores it in State under a fixed key,
        /// and passes the same key as ParentObjectKey with State as ParentState. For a measurement
        /// over white and black, a second SpectrumBO, key and message are added for the black
        /// reading.
        /// </summary>
        public void MeasureAndAddLeftover(bool overWhiteAndBlack)
        {
            try
            {
                //keep the backing out for measurement!
                var TaskArg = new TaskArgumentContainer();
                TaskArg.DataObject = null;
                TaskArg.ParentState = State;
                var spectrumBO = new SpectrumBO(State, "{0BE5F178-CB0E-43FC-8C1C-4A28245E5434}");
                State["{0BE5F178-CB0E-43FC-8C1C-4A28245E5434}"] = spectrumBO;
                TaskArg.ParentObjectKey = "{0BE5F178-CB0E-43FC-8C1C-4A28245E5434}";
                TaskArg.Message = Literals.GetLiteral("MEASURE_LEFTOVER");
                if (overWhiteAndBlack)
                {
                    var spectrumBOBack = new SpectrumBO(State, "{535B258A-7DA7-493F-8EA2-38A9E87480CF}");
                    State["{535B258A-7DA7-493F-8EA2-38A9E87480CF}"] = spectrumBOBack;
                    TaskArg.ParentObjectKey2 = "{535B258A-7DA7-493F-8EA2-38A9E87480CF}";
                    TaskArg.Message2 = Literals.GetLiteral("MEASURE_LEFTOVER_BLACK");
                }
                // Any exception from setting up or starting the measurement is shown as a fatal
                // error and is not rethrown.
                EMeasApi.MeasureSpectrum(TaskArg);
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }
        #endregion

        #region ReMeasureLeftover

        /// <summary>
        /// Works like MeasureAndAddLeftover but uses its own State keys. It also stores the
        /// ingredient OID in State under a separate key before measuring, and its messages come
        /// from LiteralsResx.
        /// </summary>
        public void ReMeasureExistingLeftover(bool overWhiteAndBlack, Guid ingredientOid)
        {
            try
            {
                //keep the backing out for measurement!
                var taskArg = new TaskArgumentContainer();
                taskArg.DataObject = null;
                taskArg.ParentState = State;
                
                // The OID is written to State before MeasureSpectrum is called, so it is already
                // there when the measurement starts.
                State["{08B566B8-47C7-4DEC-A621-D62161F4733E}"] = ingredientOid;
                var ing =
                    ColorantSet.Ingredient.FindByIngredient_OID(ingredientOid);
               
                
                var spectrumBO = new SpectrumBO(State, "{005AFAE7-498E-4D1D-B3BD-5A07247D3875}");
                State["{005AFAE7-498E-4D1D-B3BD-5A07247D3875}"] = spectrumBO;
                taskArg.ParentObjectKey = "{005AFAE7-498E-4D1D-B3BD-5A07247D3875}";
                taskArg.Message = LiteralsResx.MEASURE_LEFTOVER;
                if (overWhiteAndBlack)
                {
                    var spectrumBOBack = new SpectrumBO(State, "{A9E5BBB2-7FE2-49CF-92A0-C81EDEDAAE43}");
                    State["{A9E5BBB2-7FE2-49CF-92A0-C81EDEDAAE43}"] = spectrumBOBack;
                    taskArg.ParentObjectKey2 = "{A9E5BBB2-7FE2-49CF-92A0-C81EDEDAAE43}";
                    taskArg.Message2 = LiteralsResx.MEASURE_LEFTOVER_BLACK;
                }
                // As with a new leftover, failures end in a fatal-error message rather than an
                // exception.
                EMeasApi.MeasureSpectrum(taskArg);
                }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }
        #endregion

        #region MeasureAuxBinder

        /// <summary>
        /// measure aux binder.
        /// </summary>
        public void MeasureAndAddAuxBinder(bool overWhiteAndBlack)
        {
            try
            {
                // The default binder name is built from the current date and time in the culture's
                // short formats.
                var auxBinderName = "AuxBinder-" + DateTime.Now.ToShortDateString() + "/" +
                                    DateTime.Now.ToShortTimeString();
                //keep the backing out for measurement!
                var measureType = overWhiteAndBlack ? MEASURE_TYPE.WHITE_BLACK : MEASURE_TYPE.WHITE;
                Log?.Debug("before measure");
                // This overload takes a measure type and returns the measured spectra directly,
                // unlike the leftover methods, which work through State keys.
                var calibrationSpectrums = EMeasApi.MeasureSpectrum(measureType);
                Log?.Debug("after measure");

                // A null or empty result is treated as a cancelled measurement, and nothing is
                // added.
                if (calibrationSpectrums == null || calibrationSpectrums.Count == 0)
                {
                    Log?.Debug("no measurement -> obviously canceled");
                    return;
                }

                // When there is no current driver, the null-conditional passes null spectrum
                // conditions on to AddAuxBinder.
                var currentSpectrumConditionsDs = 
                    CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;

                AddAuxBinder(calibrationSpectrums, auxBinderName, currentSpectrumConditionsDs);
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }

        #endregion

        #region SelectAndAddAuxBinder

        /// <summary>
        /// select and aux binder.
        /// </summary>
        public void SelectAndAddAuxBinder(bool overWhiteAndBlack)
        {
            try
            {
                // The empty SampleBO is handed to the dialog so the dialog can fill it with the
                // chosen catalog shade.
                var selectedSample = new SampleBO();
                var dlg = new CatalogShadeSelectionForm
                {
                    SampleBO = selectedSample
                };
                var result = dlg.ShowDialog();
                // The dialog is disposed right away. Its result was already captured, and
                // selectedSample remains usable.
                dlg.Dispose();
                if (result != DialogResult.OK)
                {
                    //canceled
                    return;
                }

                // The selected sample gets new identifiers before its data is used to create the
                // binder.
                selectedSample.CreateNewGuids();

                // Only the over-white spectrum is used, and the sample's first row supplies the
                // binder name.
                AddAuxBinder(new List<SpectrumBO> {selectedSample.OverWhiteSpectrum}, selectedSample.Sample[0].Name,
                    new SpectrumConditionsBO(selectedSample.SpectrumConditions));

            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }
        #endregion
        #region AddAuxBinder

        /// <summary>
        /// The ingredient is built on a ColorantSetImpl wrapper around ColorantSet, using the given
        /// spectra, the name, the spectrum conditions and the current Backing. The method also
        /// receives a modified sample dataset, which is saved together with the colorant set at the
        /// end.
        /// </summary>
        private void AddAuxBinder(IList<SpectrumBO> calibrationSpectrums, string name, SpectrumConditionsDS spectrumConditions)
        {
            var cs = new ColorantSetImpl(ColorantSet);

            IngredientImpl i;

            SampleDS modifiedSampleDS;
            try
            {
                i = cs.AddIngredientFromCalibrationSpectrums(calibrationSpectrums, name, spectrumConditions, Backing, out modifiedSampleDS);
            }
            catch(Exception ex)
            {
                // An incompatible substrate gets its own message, and any other failure gets a
                // generic one. Both return before anything is saved or added.
                if (ex is IncompatibleSubstrateException)
                {
                    MessageBoxHelper.Instance
                        .Error(Literals.GetLiteral("BACKING_SPECCOND_NOT_COMPATIBLE"));
                    return;
                }
                MessageBoxHelper.Instance
                    .Error(Literals.GetLiteral("IMPOSSIBLE_TO_CHARACTERIZE_BINDER"));
                return;
            }
            // A null ingredient without an exception is logged as a failure, and nothing further
            // happens.
            if (i == null)
            {
                Log?.Warn("AddIngredientFromCalibrationSpectrums -> no ingredient -> obviously failed");
                return;
            }
            // The display name is cleared before the edit task is started.
            i.DisplayName = "";

            try
            {
                var TaskArg = new TaskArgumentContainer();
                // The message describes the order of the data list the task receives: the
                // ingredient row first, then the colorant set.
                TaskArg.Message = "DataObject = List: IngredientRow, ColorantSet";
                var data = new List<object>(2);
                data.Add(i.IngredientRow);
                data.Add(ColorantSet);
                TaskArg.DataObject = data;
                var args = new TaskArgumentsHolder(Guid.Empty, "", TaskArg);
                // The edit task is started through UIPManager with empty GUIDs. A failure here is
                // reported, but the method carries on and still adds the ingredient.
                UIPManager.StartUserControlsTask("EditIngredientFormTask", Guid.Empty, args);
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
            // The ingredient is added to CombinatoricsParameters and then looked up again by its
            // OID to set its flags.
            CombinatoricsParameters.AddIngredient(i.IngredientRow);

            var ing = CombinatoricsParameters.Ingredient.FindByIngredient_OID((Guid) i.IngredientRow.Ingredient_OID);
            // The new binder is marked mandatory, is kept out of all three pots and is not used as
            // a leftover colorant.
            ing.Mandatory = true;
            ing.Pot1 = false;
            ing.Pot2 = false;
            ing.Pot3 = false;
            ing.UseLeftoverAsColorant = false;

            Log?.Info("saving modified ColorantSetImpl & modifiedSampleDS");

            // The colorant set and the modified samples are saved before ReloadColorantSet, so the
            // reload happens after both are written. The changed event fires only after the
            // reload.
            cs.Save();
            new SampleDO().SaveSamples(modifiedSampleDS);
            Log?.Debug("reload colorant set -> update view");
            ReloadColorantSet();
            CombinatoricsParameters.FireChangedEvent();

            // The ingredient selection switches to the binders and additives page, where the new
            // binder is listed.
            ColorantSelectionControl.tabControlIngredientSelection.SelectedTabPage = ColorantSelectionControl.tabPageBindersAdditives;
        }


        #endregion
    
        #endregion
    }
}
