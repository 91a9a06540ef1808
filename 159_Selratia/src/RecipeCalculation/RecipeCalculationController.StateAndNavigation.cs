/*
 * Keeps the recipe-calculation workflow's shared objects in the State dictionary, each under a
 * fixed GUID key, and exposes them as typed properties so that views and dialogs read and write
 * the same instances. The controller moves between tab pages by control name, either directly or
 * through the ForwardNavigation and BackwardNavigation tables, which are looked up by
 * SelectedView. Other methods open modal dialogs to measure, pick or type in the standard, or to
 * enter a manual recipe, and they switch to ink-specific forms when the colorant set's industry is
 * inks. ToPhysicalSampleEditor builds a working physical sample, fills in its batch figures and
 * opens the editor; on OK, ProcessNewPhysicalSample replaces the physical and predicted samples,
 * saves the result row and recalculates. Template methods load a stored result as the template, or
 * save the current one in place or through a Save As popup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Localization.Abstractions;
using Selratia.RecipeCalculation.PopupDialogs;
using Selratia.Services;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Selratia.DataBrowser.SelectionForms;

namespace Selratia.RecipeCalculation
{
    public partial class RecipeCalculationController : ControllerBase
    {
        /// <summary>
        /// Typed view over one State slot; the getter uses 'as', so an empty slot or a value of
        /// another type reads as null instead of throwing.
        /// </summary>
        public ExpertSystemParametersBO ExpertSystemParameters
        {
            [DebuggerStepThrough]
            get
            {
                return State["{217E3D1A-D052-44c6-ACA2-A2483DA862D7}"] as ExpertSystemParametersBO;
            }
            [DebuggerStepThrough]
            set
            {
                State["{217E3D1A-D052-44c6-ACA2-A2483DA862D7}"] = value;
            }
        }
        public FormulationParametersBO FormulationParameters
        {
            [DebuggerStepThrough]
            get
            {
                return State["{9F2855BE-2D10-4c77-A191-1AC1A364C5D6}"] as FormulationParametersBO;
            }
            [DebuggerStepThrough]
            set
            {
                State["{9F2855BE-2D10-4c77-A191-1AC1A364C5D6}"] = value;
            }
        }
        public CalculationParametersBO CalculationParameters
        {
            [DebuggerStepThrough]
            get
            {
                return State["{57CCC70C-312F-483f-BFA1-25602DE2780D}"] as CalculationParametersBO;
            }
            [DebuggerStepThrough]
            set
            {
                State["{57CCC70C-312F-483f-BFA1-25602DE2780D}"] = value;
            }
        }

        public PropertiesBO CustomProperties
        {
            [DebuggerStepThrough]
            get
            {
                return State["{4A2EAE01-F60A-49da-927C-A7882E52D6BA}"] as PropertiesBO;
            }
            [DebuggerStepThrough]
            set
            {
                State["{4A2EAE01-F60A-49da-927C-A7882E52D6BA}"] = value;
            }
        }

        public FormulationDataDS FormulationData
        {
            [DebuggerStepThrough]
            get
            {
                return State["{4CBD6DAA-5A5A-43dd-8E09-3C8CC1150845}"] as FormulationDataDS;
            }
            [DebuggerStepThrough]
            set
            {
                State["{4CBD6DAA-5A5A-43dd-8E09-3C8CC1150845}"] = value;
            }
        }

        /// <summary>
        /// Unlike the 'as' accessors above, this uses a direct cast, so a value of another type in
        /// the slot throws InvalidCastException while null passes through.
        /// </summary>
        public IPhysicalSampleEditorSolidRecipeAdapter PhysicalSampleEditorSolidRecipeAdapter
        {
            [DebuggerStepThrough]
            get
            {
                return (IPhysicalSampleEditorSolidRecipeAdapter)State["{3DA8BF85-FD73-400B-BFFB-0A5A04D46357}"];
            }
            [DebuggerStepThrough]
            set
            {
                State["{3DA8BF85-FD73-400B-BFFB-0A5A04D46357}"] = value;
            }
        }

        /// <summary>
        /// Value-type slot: the getter unboxes, so it throws if the slot holds null or anything
        /// other than a Guid; write a value before the first read.
        /// </summary>
        public Guid ParentIngredient
        {
            [DebuggerStepThrough]
            get
            {
                return (Guid)State["{BFEDDDB6-D957-4562-8501-497595C0FF80}"];
            }
            [DebuggerStepThrough]
            set
            {
                State["{BFEDDDB6-D957-4562-8501-497595C0FF80}"] = value;
            }
        }
        public string TemplateName
        {
            [DebuggerStepThrough]
            get
            {
                return (string)State["{0C14F99B-3E9D-482f-9839-0F205C4ED2DC}"];
            }
            [DebuggerStepThrough]
            set
            {
                State["{0C14F99B-3E9D-482f-9839-0F205C4ED2DC}"] = value;
            }
        }
        public ICoordCalcCondition CurrentCoordCalcCondition
        {
            [DebuggerStepThrough]
            get
            {
                return (ICoordCalcCondition)State["{1F060FB7-30F0-459e-B613-18FB8AF6EBAE}"];
            }
            [DebuggerStepThrough]
            set
            {
                State["{1F060FB7-30F0-459e-B613-18FB8AF6EBAE}"] = value;
            }
        }
        /// <summary>
        /// Get-only accessor; the direct cast throws if the slot holds something other than an
        /// IList&lt;string&gt;.
        /// </summary>
        internal IList<string> FormulationTitles
        {
            [DebuggerStepThrough]
            get
            {
                return (IList<string>)State["{164339A8-735B-4A4B-ACA9-B499F6165005}"];
            }
        }
        internal IList<string> FormulationCaptions
        {
            [DebuggerStepThrough]
            get
            {
                return (IList<string>)State["{E1CE6889-E845-42fd-9217-68512A056B89}"];
            }
        }
        internal IList<Color> FormulationColors
        {
            [DebuggerStepThrough]
            get
            {
                return (IList<Color>)State["{CFBDA2C4-40E0-4bcc-9E80-9C371B893BA1}"];
            }
        }
        /// <summary>
        /// Each element is itself a list of strings, so the slot must hold an
        /// IList&lt;IList&lt;string&gt;&gt; exactly; a list of List&lt;string&gt; would not pass
        /// the cast.
        /// </summary>
        internal IList<IList<string>> FormulationValues
        {
            [DebuggerStepThrough]
            get
            {
                return (IList<IList<string>>)State["{11A12420-71FD-453b-8658-29B3C764ADB6}"];
            }
        }
        internal IList<string> FormulationSums
        {
            [DebuggerStepThrough]
            get
            {
                return (IList<string>)State["{A9692734-B6B1-408f-886E-46B239B9A45B}"];
            }
        }
        /// <summary>
        /// Same unboxing rule as ParentIngredient: reading before a Guid is stored throws.
        /// </summary>
        public Guid TargetOID
        {
            [DebuggerStepThrough]
            get
            {
                return (Guid)State["{16D2AD60-8B3A-44e6-AB31-A4B4F952992A}"];
            }
            [DebuggerStepThrough]
            set
            {
                State["{16D2AD60-8B3A-44e6-AB31-A4B4F952992A}"] = value;
            }
        }
        public Guid ProductTemplateOidForPush
        {
            [DebuggerStepThrough]
            get
            {
                return (Guid)State["{4d138330-fa70-48f2-b153-f6ee66b7ed00}"];
            }
            [DebuggerStepThrough]
            set
            {
                State["{4d138330-fa70-48f2-b153-f6ee66b7ed00}"] = value;
            }
        }

        /// <summary>
        /// Read-only exposure of the hasExpertData field; no setter is offered on the property.
        /// </summary>
        public bool HasExpertData
        {
            [DebuggerStepThrough]
            get => hasExpertData;
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "we need to translate all the exception into error message")]
        public void ToMeasure()
        {
            try
            {
                // Clears the flag that ToManualRecipeCalculation sets when it fills an empty
                // standard with a synthetic Lab sample, since a measured standard replaces that
                // sample.
                StandardIsEqualToManual = false;

                // ParentState and ParentObjectKey tell the measurement call which State dictionary
                // and which slot receive the measured spectrum.
                var sbomrun = new TaskArgumentContainer
                {
                    DataObject = null,
                    ParentState = State,
                    ParentObjectKey = "{C6E0507A-F600-4f90-A3A1-C03CCE40CC14}",
                    Message = Literals.GetLiteral("MEASURE_OVER_WHITE")
                };

                EMeasApi.MeasureSpectrum(sbomrun);
            }
            catch (Exception e)
            {
                // Any failure, including one thrown by the measurement API, is shown to the user
                // as a fatal error rather than propagated to the caller.
                MessageBoxHelper.Instance.FatalError(e);
            }
        }

        /// <summary>
        /// Same flow as ToMeasure, but it writes to a different slot, passes WHITE_BLACK as
        /// UserData and leaves StandardIsEqualToManual untouched.
        /// </summary>
        public void ToMeasureContrast()
        {
            try
            {
                var sbomrun = new TaskArgumentContainer
                {
                    DataObject = null,
                    ParentState = State,
                    ParentObjectKey = "{AA313CE6-ADCF-46fd-B27E-25BD978B6FC1}",
                    UserData = MEASURE_TYPE.WHITE_BLACK,
                    Message = Literals.GetLiteral("MEASURE_OVER_BLACK")
                };

                EMeasApi.MeasureSpectrum(sbomrun);
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }

        /// <summary>
        /// These wrappers only map a page to its control name; the switch itself and its error
        /// handling happen in ToTabPage.
        /// </summary>
        public void ToColorantSetSelection()
        {
            ToTabPage("colorantSetSelectionControl");
        }
        public void ToExpertSystem()
        {
            ToTabPage("expertSystemControl");
        }
        public void ToStandardSelection()
        {
            ToTabPage("standardSelectionControl");
        }
        public void ToCustomProps()
        {
            ToTabPage("customPropertiesControl");
        }
        public void ToColorantSelection()
        {
            ToTabPage("colorantSelectionControl");
        }
        public void ToFormulation()
        {
            ToTabPage("formulationControl");
        }
        public void ToRecipe()
        {
            ToTabPage("recipeResultControl");
        }
        public void ToQualityControl()
        {
            ToTabPage("qualityControlControl");

        }
        /// <summary>
        /// The entry for the current view names the next page; the direct string cast sits outside
        /// ToTabPage's try block, so a non-string entry throws to the caller.
        /// </summary>
        public void Forward()
        {
            string viewName = (string)ForwardNavigation[SelectedView];
            ToTabPage(viewName);
        }

        /// <summary>
        /// Mirror of Forward, using the BackwardNavigation table.
        /// </summary>
        public void Backward()
        {
            string viewName = (string)BackwardNavigation[SelectedView];
            ToTabPage(viewName);
        }


        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "we need to translate all the exception into error messages")]
        public void ToTabPage(string viewName)
        {
            // Selecting the page already shown does nothing. SelectedView is assigned only after
            // Navigate returns, so a failed navigation keeps the old value.
            if (viewName != SelectedView)
            {
                try
                {
                    Navigate(viewName);
                    SelectedView = viewName;
                }
                catch (Exception exception)
                {
                    MessageBoxHelper.Instance.FatalError(exception);
                }
            }
        }

        /// <summary>
        /// Popups call Navigate directly, bypassing ToTabPage: SelectedView is left unchanged and
        /// exceptions are not caught here.
        /// </summary>
        public void ToColorantSetSelectionPopup()
        {
            Navigate("ColorantSetSelectionPopup");
        }

        public void ToProductTemplateSelectionForPushPopup()
        {
            Navigate("ProductTemplateSelectionForm");
        }

        /// <summary>
        /// The dialog writes the chosen shade into Standard. Fresh GUIDs are assigned after it
        /// closes, whatever the dialog result.
        /// </summary>
        public void ToCatalogShadeSelection()
        {
            StandardIsEqualToManual = false;

            CatalogShadeSelectionForm dialog = new CatalogShadeSelectionForm();
            dialog.SampleBO = Standard;
            dialog.ShowDialog();
            dialog.Dispose();
            Standard.CreateNewGuids();
        }

        public void ToLabLChSelection()
        {
            StandardIsEqualToManual = false;
            Navigate("LabChInputForm");
        }

        public void ToManualSpectrumInputForm()
        {
            StandardIsEqualToManual = false;

            PopupDialogs.ManualSpectrumInputForm dialog = new PopupDialogs.ManualSpectrumInputForm();
            dialog.NeedOverWhite = true;
            // Over-black input is requested only when the backing carries at least one over-black
            // spectrum.
            dialog.NeedOverBlack = Backing.NumberOfOverBlackSpectras > 0;
            dialog.SampleBO = Standard;
            dialog.ShowDialog();
            dialog.Dispose();
        }

        public void ToSelectShadesInput()
        {
            StandardIsEqualToManual = false;

            // The using block disposes the dialog even when ShowDialog throws.
            using (PopupDialogs.SelectShadesForm dialog = new PopupDialogs.SelectShadesForm())
            {
                dialog.SampleBO = Standard;
                dialog.ShowDialog();
            }
        }

        public void ToNewRecipeCorrection()
        {
            // Only a saved summary row can be corrected; with no selection or an unsaved row, the
            // method does nothing.
            if (SelectedRecipeSummaryRow != null && SelectedRecipeSummaryRow.Saved)
            {
                // The saved result dataset is loaded by its OID and handed to the main controller
                // with a null second argument.
                var targetSavedResultDs = GetColibriPersistenceManager().GetResultDS(SelectedRecipeSummaryRow.SavedRecipeResultOID);
                this.RecipeCalculationForm.MainController.ToCorrectRecipe(targetSavedResultDs, null);
            }
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "we need to translate all the exception into error messages")]
        public void ToManualRecipeCalculation()
        {
            // With no standard sample, a synthetic standard at L=60, a=0, b=0 is built under the
            // current observer and illuminant, so the manual calculation still has a target.
            if (Standard.Sample.Count == 0)
            {
                StandardIsEqualToManual = true;

                StandardSelectionControl.textEditStandard.EditValue = "<BlaBla>";
                // The '?.' yields null when there is no current driver; in that case a default
                // reflectance condition row is built by hand.
                SpectrumConditionsDS overWhiteConditions = CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;
                SpectrumConditionsDS.SpectrumConditionsRow spectrumConditions;
                if (overWhiteConditions == null)
                {
                    overWhiteConditions = new SpectrumConditionsDS();
                    SpectrumConditionsDS.SpectrumConditionsRow row = overWhiteConditions.SpectrumConditions.AddSpectrumConditionsRow
                        (Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                        "Reflectance",
                        GeometryType.GEOMETRY_D8.Code,
                        "SPIN",
                        400, 10, 31, "nm", "absolute", SpectrumOriginType.Manual, "", "", "", "", "", 0, 0);
                    // The bandpass state is guessed from the row's instrument type, with UNKNOWN
                    // used when the row reports none.
                    row.BandpassCorrectedState = (int)BandpassCorrectedStateExtensions.GuessBandpassCorrectedState(row.GetInstrumentType() ?? InstrumentType.UNKNOWN);
                }
                else if (overWhiteConditions != null)
                {
                    // DataSet.Copy duplicates structure and data, so the synthetic sample does not
                    // share the driver's conditions dataset.
                    overWhiteConditions = (SpectrumConditionsDS)overWhiteConditions.Copy();
                }
                // Only the first conditions row is used, so the dataset must contain at least one
                // row.
                spectrumConditions = overWhiteConditions.SpectrumConditions[0];
                // CurrentCoordCalcCondition must be set before this point; its Observer and
                // Illuminant feed the Lab-to-sample conversion.
                ICoordCalcCondition coordCalc = CurrentCoordCalcCondition;
                SampleBO sampleBO = SampleBO.GetSampleFromLab(60,0,0, coordCalc.Observer, coordCalc.Illuminant, spectrumConditions, false);
                // Contrast, thickness, titer and LabCh offset settings are collected into the
                // sample before it becomes the standard. Its Lab values and preview are then
                // computed, and it is set as the target.
                CollectContrastThicknessTiter(sampleBO);
                CollectLabChOffsetAndCorrection(sampleBO);
                Standard.Set(sampleBO, true);
                Standard.CalculateLabAndColorPreview(true);
                SetTarget(sampleBO);
            }
            try
            {
                // The mode is set before the dialog opens; the dialog receives this controller in
                // its constructor.
                ManualRecipeMode = MANUAL_RECIPE_INPUT_MODE.MANUAL_CALCULATION;

                // Any industry other than inks uses the general manual recipe form.
                if (ColorantSet.Industry_OID != INDUSTRY_GUID.INKS)
                {
                    using (ManualRecipeInputForm dialog = new ManualRecipeInputForm(this))
                    {
                        dialog.ShowDialog();
                    }
                }
                else
                {
                    using (InkManualRecipeInputForm dialog = new InkManualRecipeInputForm(this))
                    {
                        dialog.ShowDialog();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }
        public void ClearStandard()
        {
            Standard.Clear();
        }
        /// <summary>
        /// Loads the working backing and working physical sample from the current ones; the
        /// correction and editor dialogs operate on these working objects.
        /// </summary>
        public void PrepareForCorrection()
        {
            WorkingPhysicalSampleBacking.Set(Backing);
            WorkingPhysicalSample.Set(PhysicalSample);
        }
        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification =
            "we need to translate all the exception into error message")]
        public void ToManualRecipeCorrection()
        {
            try
            {
                // InManual is true only while the dialog is open; the finally block resets it even
                // if PrepareForCorrection or the dialog throws.
                StandardSelectionControl.InManual = true;
                PrepareForCorrection();
                ManualRecipeMode = MANUAL_RECIPE_INPUT_MODE.MANUAL_CORRECTION;
                if (ColorantSet.Industry_OID != INDUSTRY_GUID.INKS)
                {
                    using (ManualRecipeInputForm dialog = new ManualRecipeInputForm(this))
                    {
                        dialog.ShowDialog();
                    }
                }
                else
                {
                    using (InkManualRecipeInputForm dialog = new InkManualRecipeInputForm(this))
                    {
                        dialog.ShowDialog();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
            finally
            {
                StandardSelectionControl.InManual = false;
            }
        }

        /// <summary>
        /// Returns true when a stored result was found and applied, and false when InitTemplate
        /// supplied a fresh one. RecipeWizardCanceled is cleared in both cases.
        /// </summary>
        public bool LoadGivenTemplate(Guid templateOid)
        {
            bool templateLoaded = true;
            var resultDo = new ResultDO();
            var resultBo = new ResultBO();
            resultDo.GetResult(resultBo, templateOid);
            // AcceptChanges after each Delete removes the row from the table, so Count drops each
            // pass. With three rows, two passes delete the first two rows and keep the original
            // last one.
            while (resultBo.Result.Count > 1)
            {
                resultBo.Result[0].Delete();
                resultBo.AcceptChanges();
            }
            if (resultBo.Result.Count == 0)
            {
                InitTemplate();
                templateLoaded = false;
            }
            else
            {
                Result.Set(resultBo);
            }
            RecipeWizardCanceled = false;
            return templateLoaded;
        }

        /// <summary>
        /// Returns false if the formulation is invalid, the adapter yields no sample, the
        /// solid-recipe editor is cancelled or an exception occurs. The ink branch returns true
        /// whatever its dialog result.
        /// </summary>
        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "we need to translate all the exception into error message")]
        public bool ToPhysicalSampleEditor()
        {
            bool createNew = true;
            try
            {
                // An invalid formulation switches to the formulation page and returns before any
                // parameters are collected.
                if (!FormulationControl.IsValid())
                {
                    ToFormulation();
                    return false;
                }
                CollectFormulationParameters();
                CollectCalculationParameters();
                if (ColorantSet.Industry_OID == INDUSTRY_GUID.INKS)
                {
                    ManualRecipeMode = MANUAL_RECIPE_INPUT_MODE.NORMAL;
                    using (PopupDialogs.InkPhysicalSampleEditor physicalSampleEditor = new PopupDialogs.InkPhysicalSampleEditor(this))
                    {
                        physicalSampleEditor.ShowDialog();
                    }
                }
                else
                {
                    // Works on a copy with the PHR and binder/white-combined flags cleared; its
                    // formulation type is stamped onto the working sample before the adapter runs.
                    FormulationParametersBO physicalSampleFormulationParameters = CreatePhysicalSampleFormulationParameters();
                    WorkingPhysicalSample.Sample[0].FormulationType = physicalSampleFormulationParameters.FormulationParameter[0].FormulationType;

                    using (PopupDialogs.PhysicalSampleEditForm physicalSampleEditor = new PopupDialogs.PhysicalSampleEditForm())
                    {
                        // All editor properties are assigned between BeginInit and EndInit.
                        physicalSampleEditor.BeginInit();

                        // The adapter builds the sample shown in the editor from the working
                        // sample, result, parameters and colorant set; a null result aborts with
                        // false.
                        SampleBO workingPhysicalSampleTemp =
                            (SampleBO)PhysicalSampleEditorSolidRecipeAdapter.GetPhysicalSample(WorkingPhysicalSample, Result, physicalSampleFormulationParameters, ColorantSet);
                        if (workingPhysicalSampleTemp == null)
                        {
                            physicalSampleEditor.Dispose();
                            return false;
                        }
                        else
                        {
                            WorkingPhysicalSample = workingPhysicalSampleTemp;
                        }
                        // Batch figures are computed only when the sample has both a sample row
                        // and solid-recipe rows.
                        if (WorkingPhysicalSample.Sample.Count > 0 && WorkingPhysicalSample.SolidRecipe.Count > 0)
                        {//amount can by NULL
                            // A locked result row or a missing sampling amount both set the amount
                            // to 0, so the sums below never read a null amount.
                            if (
                                SelectedResultRow.IsLocked || WorkingPhysicalSample.Sample[0].IsSamplingAmountNull())
                            {
                                WorkingPhysicalSample.Sample[0].SamplingAmount =
                                    0;
                            }
                            var formulationBl = new Formulation(ColorantSet);
                            if (physicalSampleFormulationParameters.FormulationParameter[0].FormulationType ==
                                (double)FORMULATION_TYPE.Shots)
                            {

                                // With ShotVolume 2 and ShotFraction 0.5, gramToM3 is 2 / 1000 /
                                // 0.5 = 0.004; a concentration sum of 100 plus sampling amount 0
                                // gives Volume and Weight of 0.4.
                                var gramToM3 = physicalSampleFormulationParameters.FormulationParameter[0].ShotVolume / 1000 /
                                    physicalSampleFormulationParameters.FormulationParameter[0].ShotFraction;
                                physicalSampleFormulationParameters.FormulationParameter[0].Volume =
                                    (gramToM3 * (WorkingPhysicalSample.SumOfFormulationConcentration + WorkingPhysicalSample.Sample[0].SamplingAmount));
                                physicalSampleFormulationParameters.FormulationParameter[0].Weight =
                                    (gramToM3 * (WorkingPhysicalSample.SumOfFormulationConcentration + WorkingPhysicalSample.Sample[0].SamplingAmount));
                            }
                            else
                            {
                                // For other formulation types, Volume, Weight and
                                // MasterBatch_Production all take the plain sum of concentrations
                                // plus sampling amount.
                                physicalSampleFormulationParameters.FormulationParameter[0].Volume =
                                    WorkingPhysicalSample.SumOfFormulationConcentration + WorkingPhysicalSample.Sample[0].SamplingAmount;
                                physicalSampleFormulationParameters.FormulationParameter[0].Weight =
                                    WorkingPhysicalSample.SumOfFormulationConcentration + WorkingPhysicalSample.Sample[0].SamplingAmount;
                                physicalSampleFormulationParameters.FormulationParameter[0].MasterBatch_Production =
                                    WorkingPhysicalSample.SumOfFormulationConcentration + WorkingPhysicalSample.Sample[0].SamplingAmount;
                            }
                            // BatchAmount takes the concentration sum without the sampling amount.
                            // CalculateBatch uses the volumetric flag from the first
                            // calculation-parameters row.
                            WorkingPhysicalSample.Sample[0].BatchAmount = WorkingPhysicalSample.SumOfFormulationConcentration; 
                            formulationBl.CalculateBatch(WorkingPhysicalSample, physicalSampleFormulationParameters,
                                CalculationParameters.CalculationParameters[0].Volumetric);
                        }
                        physicalSampleEditor.PreviousPhysicalSample = PhysicalSample;
                        // The recipe name comes from the last result row; LINQ Last() throws if
                        // the result table is empty.
                        PopupDialogs.PhysicalSampleEditControlRecipeNameProvider.RecipeName = Result.Result.Last().Name;
                        physicalSampleEditor.SampleBO = WorkingPhysicalSample;
                        physicalSampleEditor.BackingSampleBO = WorkingPhysicalSampleBacking;
                        physicalSampleEditor.ColorantSetBO = ColorantSet;
                        physicalSampleEditor.FormulationParametersBO = physicalSampleFormulationParameters;
                        physicalSampleEditor.CalculationParametersBO = CalculationParameters;
                        physicalSampleEditor.TargetSampleBO = Target;
                        physicalSampleEditor.ColorantsControlState = ColormatchTemplate.ColorantsControlState[0];
                        physicalSampleEditor.EndInit();
                        // OK commits through ProcessNewPhysicalSample; any other result makes the
                        // method return false with PhysicalSample unchanged.
                        if (physicalSampleEditor.ShowDialog() == DialogResult.OK)
                        {
                            ProcessNewPhysicalSample();
                        }
                        else
                        {
                            createNew = false;
                        }
                        physicalSampleEditor.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                createNew = false;
                MessageBoxHelper.Instance.FatalError(e);
            }
            return createNew;
        }

        /// <summary>
        /// Copy-constructed from FormulationParameters; only the first parameter row's PHR and
        /// combined-binder flags are changed.
        /// </summary>
        internal FormulationParametersBO CreatePhysicalSampleFormulationParameters()
        {
            FormulationParametersBO physicalSampleFormulationParameters =
                new FormulationParametersBO(FormulationParameters);
            physicalSampleFormulationParameters.FormulationParameter[0].IsPHR = false;
            physicalSampleFormulationParameters.FormulationParameter[0].IsBinderAndWhiteCombined = false;
            return physicalSampleFormulationParameters;
        }

        /// <summary>
        /// Order matters: tempPredicted copies the fix flags from the current PredictedRecipe, so
        /// it must be built before PredictedRecipe is overwritten further down.
        /// </summary>
        private void ProcessNewPhysicalSample()
        {
            WorkingPhysicalSample.Sample[0].SampleType = (int)SAMPLE_TYPE.PHYSICAL_SAMPLE;
            ResultDS.ResultRow resultRow;
            SampleBO tempPredicted = new SampleBO();
            CopySampleToCorrected(WorkingPhysicalSample, tempPredicted);
            tempPredicted.ClearRenderCorrection();
            tempPredicted.CopyFixFlagsFrom(PredictedRecipe);
            tempPredicted.Sample[0].SampleType = (int)SAMPLE_TYPE.Predicted;
            bool newResultRowCreated = false;
            // A locked row is left as it is: a new result row is added and selected. With more
            // than two rows and a metered batch correction, the no-limit batch-addition box is
            // also checked.
            if (SelectedResultRow.IsLocked)
            {
                resultRow = Result.AddNewRow();
                if (Result.Result.Count > 2 && FormulationParameters.FormulationParameter[0].IsABatchCorrection() &&
                         FormulationParameters.FormulationParameter[0].BatchAdditionType == (double)BATCH_ADDITION_TYPE.METERED)
                {
                    FormulationControl.checkEditNoLimitBatchAddition.Checked = true;
                }
                SelectedResultRow = resultRow;
                CopySampleToCorrected(WorkingPhysicalSample, PhysicalSampleCorrected);
                newResultRowCreated = true;
            }
            else
            {
                // An unlocked row is reused. The outgoing physical and predicted samples are
                // merged into GarbageSamples unless a sample with the same Sample_OID is already
                // there, so each is added at most once, before both are overwritten below.
                resultRow = SelectedResultRow;
                CopySampleToCorrected(WorkingPhysicalSample, PhysicalSampleCorrected);

                if (PhysicalSample.Sample.Count > 0 && GarbageSamples.Sample.FindBySample_OID(PhysicalSample.Sample[0].Sample_OID) == null)
                {
                    Log?.InfoFormat("ProcessNewPhysicalSample GarbageSamples + PhysicalSample {0}",
                       PhysicalSample.Sample[0].Sample_OID);
                    GarbageSamples.Merge(PhysicalSample);
                }
                if (PredictedRecipe.Sample.Count > 0 && GarbageSamples.Sample.FindBySample_OID(PredictedRecipe.Sample[0].Sample_OID) == null)
                {
                    Log?.InfoFormat("ProcessNewPhysicalSample GarbageSamples + PredictedRecipe {0}",
                            PredictedRecipe.Sample[0].Sample_OID);
                    GarbageSamples.Merge(PredictedRecipe);
                }
            }


            // The physical sample takes the working sample's content, then gets new GUIDs and its
            // physical-sample type.
            PhysicalSample.Set(WorkingPhysicalSample);
            PhysicalSample.CreateNewGuids();
            PhysicalSample.Sample[0].SampleType = (int)SAMPLE_TYPE.PHYSICAL_SAMPLE;
            Log?.Debug("RecipeCalculationController ProcessNewPhysicalSample: tempPredicted:");
            ExternalRecipe.RecipeLoggingHelper.PrintRecipe(tempPredicted);
            PredictedRecipe.Set(tempPredicted);
            PredictedRecipe.CreateNewGuids();
            // UI parameters are collected first; the adapter then derives parameters for the
            // result row, and a new FormulationParametersBO wraps them.
            CollectFormulationParameters();
            FormulationParameters = new FormulationParametersBO(
                PhysicalSampleEditorSolidRecipeAdapter.GetFormulationParameters(FormulationParameters, resultRow)
            );
            // Colorimetry is updated before the row is saved. UpdatePhysicalSample runs only for a
            // reused row, and the formulation is recalculated last.
            UpdateResultRowColorimetry(resultRow);
            SaveResultRow(resultRow);
            if (!newResultRowCreated)
            {
                UpdatePhysicalSample(resultRow);
            }
            CalculateFormulation();
        }

        public void ToSubstrateSelection()
        {
            // The wait cursor covers the navigation and is reset to the default cursor once
            // Navigate returns.
            RecipeCalculationForm.Cursor = Cursors.WaitCursor;
            Navigate("SubstrateSelection");
            RecipeCalculationForm.Cursor = Cursors.Default;
        }
        public void ToTemplateSelection()
        {
            RecipeCalculationForm.Cursor = Cursors.WaitCursor;
            Navigate("TemplateSelectionForm");
            RecipeCalculationForm.Cursor = Cursors.Default;
        }

        public void ToRecipeSelection()
        {
            RecipeCalculationForm.Cursor = Cursors.WaitCursor;
            Navigate("RecipeSelectionForm");
            RecipeCalculationForm.Cursor = Cursors.Default;
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "we need to translate all the exception into error message")]
        public void ToSaveTemplate()
        {
            // Only the first result row is considered; the default template is saved directly
            // after its folder is cleared and its type set to 0.
            ResultDS.ResultRow resultRow = Result.Result[0];
            if (resultRow.Result_OID == DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID)
            {
                resultRow.SetFolder_OIDNull();
                resultRow.ResultType = 0;
                SaveColormatchTemplate();
                return;
            }
            // An in-place save needs a non-empty folder, a non-empty name, a non-empty OID and
            // type 0. For example, a template with no folder goes to Save As.
            if (!resultRow.IsFolder_OIDNull() && resultRow.Folder_OID != Guid.Empty &&
                !resultRow.IsNameNull() && resultRow.Name.Length > 0 &&
                resultRow.Result_OID != Guid.Empty && resultRow.ResultType == 0)
            {
                SaveColormatchTemplate();
            }
            else
            {
                ToSaveTemplateAs();
            }
        }


        /// <summary>
        /// Opens the popup where the user chooses a name and folder for the template.
        /// </summary>
        public void ToSaveTemplateAs()
        {
            Navigate("SaveCMTemplatePopup");
        }
    }
}
