/*
 * Shows and edits one recipe wizard step's settings: formulation type and amounts, pigment load,
 * batch correction, recipe ranking, viscosity and can size, all read from and partly written back
 * to TaskController's datasets. InitWithDefaults subscribes State_StateChanged, which routes each
 * known state key to a handler that copies the first dataset row into the editors, switching to
 * the UI thread with BeginInvoke when needed. The Load handler builds the radio lists from the
 * user's permissions, and OnColorantSetChanged rebuilds the formulation-type and ink lists for the
 * colorant set's industry. Choosing a formulation type shows one parameter sub-control and stores
 * it in activeFormulationControl, which IsValid uses to validate only that sub-control's editors.
 * The batch-mode, pigment-mode and keep-pigment-load handlers change each other's editors, and
 * they share allowLeftoverState and pigmentLoadVisibility, which InitVisibilityWithTemplate sets
 * from the template.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using C5.Windows.Utils;
using Selratia.Biz.Recipe;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Localization.Abstractions;
using Selratia.RecipeCalculation.FormulationControls;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;
using DevExpress.XtraEditors.Controls;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.Framework.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using Selratia.Specify.Domain;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;


namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public partial class FormulationControl :BaseControl, IRecipeWizardStep
    {
        /// <summary>
        /// One logger serves every instance. The null-conditional operator leaves it null when no
        /// object factory is registered at the time the type is initialized.
        /// </summary>
        private static readonly IColibriLogger Logger = ServiceLocator.ObjectFactory?.CreateLogger(typeof(FormulationControl));

        /// <summary>
        /// Viscosity unit the combo held before the current selection change.
        /// comboBoxViscosityUnit_EditValueChanging sets it, and
        /// comboBoxViscosityUnit_SelectedValueChanged reads it as the source unit when it converts
        /// the number in textEditViscosity.
        /// </summary>
        private VISCOSITY_UNIT oldUnit;
        /// <summary>
        /// The one parameter sub-control shown for the selected formulation type, or null for the
        /// quantity type. IsValid runs validators inside ColibriFormulationControl parents only
        /// when that parent is this control.
        /// </summary>
        private ColibriFormulationControl activeFormulationControl;
        /// <summary>
        /// Template visibility of the pigment-load group, after cheat adjustment.
        /// InitVisibilityWithTemplate computes it, and SetPigmentLoadVisibility reapplies it each
        /// time the view is shown or the enforce-constraints box changes.
        /// </summary>
        private GUI_ELEMENT_STATE pigmentLoadVisibility;
        /// <summary>
        /// Template state of the allow-leftovers check box. The batch-mode handler changes that
        /// box's Enabled or value only while this is DEFAULT, so a template that fixes the box some
        /// other way is left alone.
        /// </summary>
        private GUI_ELEMENT_STATE allowLeftoverState;

        public FormulationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the viscosity-unit combo and the radio lists that hold enum values as boxed ints;
        /// the other handlers later cast EditValue back to those enums. It returns at design time
        /// so the designer never reaches ServiceLocator or the user state.
        /// </summary>
        private void FormulationControl_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;

            // BeginUpdate/EndUpdate batches the item additions into one refresh. Units are added
            // in SortOrder. OnFormulationParametersChanged falls back to Items[0] when the row has
            // no unit, so that fallback needs this list filled first.
            comboBoxViscosityUnit.Properties.Items.BeginUpdate();
            foreach (var unit in ViscosityUnitObject.AllViscosityUnitObjects.OrderBy(i=>i.SortOrder))
            {
                comboBoxViscosityUnit.Properties.Items.Add(unit);
            }         
            // No unit is selected here. A unit is chosen later from the colorant set default or
            // the formulation row.
            comboBoxViscosityUnit.SelectedIndex = -1;
            comboBoxViscosityUnit.Properties.Items.EndUpdate();

            var literals = Literals.Instance;

            // The batch-mode list is rebuilt from scratch, and each permission adds its own items.
            // The order is: new no-correction, old no-correction, automatic pair, absolute pair,
            // relative pair. A user with none of these permissions gets an empty group.
            radioGroupBatchCalculationMode.Properties.Items.Clear();
            var user = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
            if (user.HasColibriPermission(Permission.RecipeCorrection))
            {
                radioGroupBatchCalculationMode.Properties.Items.Add(new RadioGroupItem(((int)BatchCorrectionMode.NoBatchCorrectionNew), LiteralsResx.NoBatchCorrectionNew));
            }
            if (user.HasColibriPermission(Permission.RecipeCorrectionOld))
            {
                radioGroupBatchCalculationMode.Properties.Items.Add(new RadioGroupItem(((int)BatchCorrectionMode.NoBatchCorrection), LiteralsResx.NO_BATCH_CORRECTION));
            }
            if (user.HasColibriPermission(Permission.BatchCorrection))
            {
                // Each correction permission adds a pair of items, one with binder and one
                // without, so both variants are offered or neither is.
                radioGroupBatchCalculationMode.Properties.Items.AddRange(new[]{ new RadioGroupItem(((int)BatchCorrectionMode.BATCH_CORR_AUTO), LiteralsResx.BatchCorrection),
                new RadioGroupItem(((int)BatchCorrectionMode.BATCH_CORR_AUTO_WITHOUT_BINDER), LiteralsResx.BatchCorrectionWithoutBinder)});
            }
            if (user.HasColibriPermission(Permission.BatchCorrectionAbsolute))
            {
                radioGroupBatchCalculationMode.Properties.Items.AddRange(new[]{
                    new RadioGroupItem(((int)BatchCorrectionMode.BatchAbsoluteWithBinder), LiteralsResx.ABSOLUTE_BATCH_CORRECTION),
                    new RadioGroupItem(((int)BatchCorrectionMode.BatchAbsoluteWithoutBinder), LiteralsResx.ABSOLUTE_BATCH_CORRECTION_WITHOUT_BINDER)
                });
            }
            if (user.HasColibriPermission(Permission.BatchCorrectionRelative))
            {
                radioGroupBatchCalculationMode.Properties.Items.AddRange(new[]{
                    new RadioGroupItem(((int)BatchCorrectionMode.BATCH_CORR_RELATIVE), LiteralsResx.RELATIVE_BATCH_CORRECTION),
                    new RadioGroupItem(((int)BatchCorrectionMode.BATCH_CORR_RELATIVE_WITHOUT_BINDER), LiteralsResx.RELATIVE_BATCH_CORRECTION_WITHOUT_BINDER)
                });
            }

            // The four ranking modes do not depend on permissions. Only the USE_NUMBERS value
            // makes radioGroupRecipeRanking_SelectedIndexChanged show the manual weight panel.
            radioGroupRecipeRanking.Properties.Items.Clear();
            radioGroupRecipeRanking.Properties.Items.AddRange(new[]
                                                                  {
                                                                      new RadioGroupItem(((int)SORT_WEIGHT_MODE.USE_NUMBERS), literals.GetLiteral("SORT_WEIGHT_MOD_MANUAL")),
                                                                      new RadioGroupItem(((int)SORT_WEIGHT_MODE.QUALITY_BASED), literals.GetLiteral("SORT_WEIGHT_MOD_QUALITY_BASED")),
                                                                      new RadioGroupItem(((int)SORT_WEIGHT_MODE.BALANCED), literals.GetLiteral("SORT_WEIGHT_MOD_BALANCED")),
                                                                      new RadioGroupItem(((int)SORT_WEIGHT_MODE.COST_BASED), literals.GetLiteral("SORT_WEIGHT_MOD_COST_BASED"))
                                                                  });

            // These item values must match the casts to PIGMENT_OPTIMIZATION_MODE in both
            // validators and in radioGroupPigmentLoadSettings_SelectedIndexChanged.
            radioGroupPigmentLoadSettings.Properties.Items.Clear();
            radioGroupPigmentLoadSettings.Properties.Items.AddRange(new[]
                {
                    new RadioGroupItem(((int)PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION), literals.GetLiteral("OPTIMIZATION")),
                    new RadioGroupItem(((int)PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION_WITHIN_LIMITS), literals.GetLiteral("OPTIMIZATION_WITHIN_LIMITS")),
                    new RadioGroupItem(((int)PIGMENT_OPTIMIZATION_MODE.FIXED), literals.GetLiteral("FIXED"))
                });

            // Both lists stay empty until OnColorantSetChanged fills them, through
            // RadioGroupFormulationTypeInit and UpdateInkDisplayRadioGroup.
            radioGroupFormulationType.Properties.Items.Clear();
            radioGroupInkDisplay.Properties.Items.Clear();

            // The model choice is hidden unless the volumetric permission is granted. Its item
            // values are false then true, so index 1 means volumetric, which is the test
            // radioGroupModelGravimetricVolumetric_SelectedIndexChanged applies.
            colibriGroupControlGravimetricVolumetric.Visible = false;
            radioGroupModelGravimetricVolumetric.Visible = false;
            radioGroupModelGravimetricVolumetric.Properties.Items.Clear();

            if (user.HasColibriPermission(Permission.VolumetricCalculationAllowed))
            {
                colibriGroupControlGravimetricVolumetric.Visible = true;
                radioGroupModelGravimetricVolumetric.Visible = true;

                radioGroupModelGravimetricVolumetric.Properties.Items.AddRange(new[]
                      {
                          new RadioGroupItem((false), LiteralsResx.Gravimetric),
                          new RadioGroupItem((true), LiteralsResx.Volumetric)
                      });
            }
        }

        /// <summary>
        /// Dispatches state notifications by key, one handler per known key, and ignores every
        /// other key. Off the UI thread, BeginInvoke posts the handler so that it runs later on the
        /// UI thread, after this method has returned. On the UI thread the handler runs at once.
        /// The param array matches the EventHandler signature, with the StateChangedEventArgs
        /// passed as EventArgs.
        /// </summary>
        private void State_StateChanged(object sender, StateChangedEventArgs e)
        {
            object[] param = new object[] { sender, e };

            switch (e.Key)
            {
                
                case "{9F2855BE-2D10-4c77-A191-1AC1A364C5D6}":
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new EventHandler(OnFormulationParametersChanged), param);
                    }
                    else
                    {
                        OnFormulationParametersChanged(sender, e);
                    }
                }
                break;

                case "{57CCC70C-312F-483f-BFA1-25602DE2780D}":
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new EventHandler(OnCalculationParametersChanged), param);
                    }
                    else
                    {
                        OnCalculationParametersChanged(sender, e);
                    }
                }
                break;

                case "{1983B2C3-2871-4fd1-8004-F425E5BF2CC5}":
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new EventHandler(OnColorantSetChanged), param);
                    }
                    else
                    {
                        OnColorantSetChanged(sender, e);
                    }
                }
                break;
                case "{69CC2911-7C69-4cc9-BE7A-90DF74DC9EF3}":
                    {
                        if (InvokeRequired)
                        {
                            BeginInvoke(new EventHandler(OnCombinatoricsChanged), param);
                        }
                        else
                        {
                            OnCombinatoricsChanged(sender, e);
                        }
                    }
                    break;
                case "{855B565A-14E4-4e21-8728-404BEB1EDF4C}":
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new EventHandler(OnSelectedViewChanged), param);
                    }
                    else
                    {
                        OnSelectedViewChanged(sender, e);
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Copies the first SumLimits row into the pigment-load editors and the enforce-constraints
        /// box. With no rows, nothing is touched and the editors keep their earlier values.
        /// </summary>
        private void OnCombinatoricsChanged(object sender, EventArgs e)
        {
            if (TaskController.CombinatoricsParameters.SumLimits.Count > 0)
            {
                CombinatoricsParametersDS.SumLimitsRow scRow =
                    TaskController.CombinatoricsParameters.SumLimits[0];
                // NumberOfBinderLimits is stored as the pigment optimization mode value, and a
                // null value selects 0.
                radioGroupPigmentLoadSettings.EditValue =
                    scRow.IsNumberOfBinderLimitsNull() ? 0 : scRow.NumberOfBinderLimits;
                // Null limits become 0.0, so the f2 format set in the designer shows 0.00 instead
                // of an empty box.
                textEditPigmentLoad.EditValue = scRow.IsColorantsFixNull() ? 0.0 : scRow.ColorantsFix;
                textEditPigmentLoadLowerLimit.EditValue = scRow.IsColorantsLowerNull() ? 0.0 : scRow.ColorantsLower;
                textEditPigmentLoadUpperLimit.EditValue = scRow.IsColorantsUpperNull() ? 0.0 : scRow.ColorantsUpper;
                checkEditEnforceConstraints.Checked = scRow.EnforceConstraintsInCorrection;
            }
        }

        /// <summary>
        /// Rebuilds the industry-specific parts when a colorant set with entries arrives: the
        /// sub-controls' industry, viscosity availability, ink display and the formulation-type
        /// list. With a null or empty set, everything stays as it was.
        /// </summary>
        private void OnColorantSetChanged(object sender, EventArgs e)
        {
            if (TaskController.ColorantSet != null && TaskController.ColorantSet.ColorantSet.Count > 0)
            {
                // Clearing first, with no selection, keeps a previous industry's types out of the
                // list. RadioGroupFormulationTypeInit then appends the new types and selects one.
                radioGroupFormulationType.Properties.Items.Clear();
                radioGroupFormulationType.SelectedIndex = -1;

                // The show-percentage and scale-to groups are made visible for every industry
                // here, and the inks branch then hides scale-to on the volume control again.
                volumeFormulationControl.SetIndustryType(IndustryTypeSafe.FromGuid(TaskController.ColorantSet.Industry_OID));
                volumeFormulationControl.radioGroupShowPercentage.Visible = true;
                volumeFormulationControl.radioGroupScaleTo.Visible = true;

                weightFormulationControl.SetIndustryType(IndustryTypeSafe.FromGuid(TaskController.ColorantSet.Industry_OID));
                weightFormulationControl.radioGroupShowPercentage.Visible = true;
                weightFormulationControl.radioGroupScaleTo.Visible = true;

                
                shotFormulationControl.SetIndustryType(IndustryTypeSafe.FromGuid(TaskController.ColorantSet.Industry_OID));
                concentrateFormulationControl.radioGroupShowPercentage.Visible = true;
                masterbatchControl.radioGroupShowPercentage.Visible = true;


                var colorantSetBo = TaskController.ColorantSet;

                // show viscosity box only if viscostity is available
                groupBoxViscosity.Visible = colorantSetBo.HasViscosity;
                // Visible and Enabled start out equal. When some approved ingredient has no
                // viscosity, the next block disables the group while it stays visible, and the
                // returned reason is shown to the user.
                groupBoxViscosity.Enabled = colorantSetBo.HasViscosity;

                if (colorantSetBo.HasViscosity)
                {
                    var (viscosityDefined, reason) = TaskController.ColorantSet.IsViscosityDefinedForEveryApprovedIngredient();
                    bool v = viscosityDefined;
                    string s = reason;
                    groupBoxViscosity.Enabled = v;
                    if (!v)
                    {
                        MessageBoxHelper.Instance.Information(s);
                    }
                }

                // The industry flags are checked in order inks, paints/coatings, plastics. If none
                // is set, the formulation list stays empty with no selection, and the height set
                // below becomes 0.
                if (colorantSetBo.IsInks)
                {
                    groupBoxInkDisplayType.Visible = true;
                    // For inks the volume control's scale-to is reset to value 0 before it is
                    // hidden, so a hidden choice cannot keep some other value.
                    volumeFormulationControl.radioGroupScaleTo.EditValue = 0;
                    volumeFormulationControl.radioGroupScaleTo.Visible = false;


                    RadioGroupFormulationTypeInit(FormulationTypeSafe.AllFormulationTypesForInks());
                    UpdateInkDisplayRadioGroup();

                    //select default by user
                    var hasViscosity = colorantSetBo.GetHasViscosity();
                    if (colorantSetBo.DefaultViscosityUnit != null && hasViscosity)
                    {
                        // A default unit is applied only when the set defines one and viscosity is
                        // available.
                        ViscosityUnitObject deflt = colorantSetBo.DefaultViscosityUnitObject;
                            comboBoxViscosityUnit.SelectedItem = deflt;
                    }

                    double? defaultViscosity = colorantSetBo.DefaultViscosity;

                    // Defaults at or below 1e-7 count as missing, so a stored 0 does not overwrite
                    // the viscosity box.
                    if (defaultViscosity.HasValue && defaultViscosity.Value > 1e-7 && hasViscosity)
                    {
                        textEditViscosity.EditValue = defaultViscosity.Value;
                    }
                }
                else if (colorantSetBo.IsPaintsCoatings)
                {
                    groupBoxInkDisplayType.Visible = false;
                    RadioGroupFormulationTypeInit(FormulationTypeSafe.AllFormulationTypesForPaintsAndCoatings());
                }
                else if (colorantSetBo.IsPlastics)
                {
                    groupBoxInkDisplayType.Visible = false;
                    RadioGroupFormulationTypeInit(FormulationTypeSafe.AllFormulationTypesForPlastics());
                }

                // Each item gets 40 pixels, so four types give a 160-pixel group.
                radioGroupFormulationType.Height = 40 * radioGroupFormulationType.Properties.Items.Count;
            }
        }

        /// <summary>
        /// Appends one item per type and does not clear the list, so the caller must clear it
        /// first. It selects the Weight entry when the list has one and otherwise the first item.
        /// For example, [Volume, Weight, Shots] selects index 1. An empty array is only logged, so
        /// the list stays empty.
        /// </summary>
        private void RadioGroupFormulationTypeInit(FormulationTypeSafe[] formulationTypes)
        {
            if (formulationTypes.Length == 0)
            {
                Logger.Error("formulationTypes is Empty");
            }
            else
            {
                var selectedIndex = 0;
                var radioGroupItems = new System.Collections.Generic.List<RadioGroupItem>();
                foreach (var type in formulationTypes)
                {
                    radioGroupItems.Add(new RadioGroupItem((int)type.TypeEnum, type.DisplayName));
                    // A later equal entry overwrites the index, so if Weight appeared twice its
                    // last position would be selected.
                    if (FormulationTypeSafe.Weight == type)
                    {
                        selectedIndex = radioGroupItems.Count - 1;
                    }
                }

                radioGroupFormulationType.Properties.Items.AddRange(radioGroupItems.ToArray());
                radioGroupFormulationType.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Copies the ranking settings and the volumetric flag from the calculation parameters. The
        /// four weights are copied only together with a non-null mode, so a row without a mode
        /// leaves both the mode and the weights unchanged.
        /// </summary>
        private void OnCalculationParametersChanged(object sender, EventArgs e)
        {
            if (TaskController.CalculationParameters.SortWeight.Count > 0)
            {
                CalculationParametersDS.SortWeightRow sortWeightRow = TaskController.CalculationParameters.SortWeight[0];
                if (!sortWeightRow.IsModeNull())
                {
                    radioGroupRecipeRanking.EditValue = sortWeightRow.Mode;
                    spinEditRankingDeltaE.Value = TaskController.CalculationParameters.DeltaEWeight;
                    spinEditRankingMetamerism.Value = TaskController.CalculationParameters.MetamerismWeight;
                    spinEditRankingContrast.Value = TaskController.CalculationParameters.ContrastWeight;
                    spinEditRankingCost.Value = TaskController.CalculationParameters.CostWeight;
                }
            }

            if (TaskController.CalculationParameters.CalculationParameters.Count > 0)
            {
                // The bool matches the false/true item values added in Load. Without the
                // volumetric permission the group has no items, so nothing is selected.
                radioGroupModelGravimetricVolumetric.EditValue = TaskController.CalculationParameters.CalculationParameters[0].Volumetric;
            }

            SetGroupBoxPigmentLoadLabel();
        }

        /// <summary>
        /// Picks the volumetric caption when the first calculation row is volumetric. With no rows
        /// it uses the gravimetric caption. The null check covers calls made before
        /// InitializeComponent has created the group.
        /// </summary>
        private void SetGroupBoxPigmentLoadLabel()
        {
            if (groupBoxPigmentLoad == null) return;

            groupBoxPigmentLoad.Text = TaskController.CalculationParameters.CalculationParameters.Count > 0 && TaskController.CalculationParameters.CalculationParameters[0].Volumetric
                ? LiteralsResx.PigmentLoadVolumetric
                : LiteralsResx.PigmentLoadGravimetric;
        }

        /// <summary>
        /// Loads the first FormulationParameter row into every formulation, batch, ink, viscosity
        /// and can-size editor. It does nothing when the dataset is null or empty. It also needs at
        /// least one CalculationParameters row, because it reads index 0 without checking.
        /// </summary>
        private void OnFormulationParametersChanged(object sender, EventArgs e)
        {
            ClaimsPrincipal principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
            if (TaskController.FormulationParameters != null && TaskController.FormulationParameters.FormulationParameter.Count > 0)
            {

                // The decimals come from the first characters of a nine-character pattern, so
                // NoDigitsFormulation must be between 0 and 9. With 3 the format is
                // "########0.###": 12.5 prints "12.5" and 12.34567 prints "12.346".
                var pattern = "#########";
                var decimalPlaceForm = TaskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
                string fmtFormulation = $@"########0.{pattern.Substring(0, decimalPlaceForm)}";

                // Runs before the row is read, so the batch-addition values copied below are the
                // ones this call leaves in the dataset.
                TaskController.FormulationParameters.UpgradeBatchAdditionLimits();
                FormulationParametersDS.FormulationParameterRow formParamRow = TaskController.FormulationParameters.FormulationParameter[0];

                // Without viscosity the result is always PrintReadyInk. Otherwise it is the stored
                // type, or HeavyInk when none is stored. The property pattern does not match a
                // null colorant set, so a missing set falls through to the stored value.
                int GetInkDisplay()
                {
                    ColorantSetBO cs = TaskController.ColorantSet;
                    if (cs is { HasViscosity: false })
                    {
                        return (int)INK_DISPLAY_TYPE.PrintReadyInk;
                    }

                    if (!formParamRow.IsInkDisplayTypeNull())
                    {
                        return formParamRow.InkDisplayType;
                    }

                    return (int)INK_DISPLAY_TYPE.HeavyInk;
                }

                // Each stored type selects its own item, except NO_CALCULATE, which is shown as
                // Weight. A value not listed here leaves the current selection unchanged.
                switch ((FORMULATION_TYPE)(formParamRow.FormulationType))
                {
                    case FORMULATION_TYPE.Volume:
                        radioGroupFormulationType.EditValue = (int)FORMULATION_TYPE.Volume;
                        break;
                    case FORMULATION_TYPE.Weight:
                        radioGroupFormulationType.EditValue = (int)FORMULATION_TYPE.Weight;
                        break;
                    case FORMULATION_TYPE.Masterbatch:
                        radioGroupFormulationType.EditValue = (int)FORMULATION_TYPE.Masterbatch;
                        break;
                    case FORMULATION_TYPE.Concentrate:
                        radioGroupFormulationType.EditValue = (int)FORMULATION_TYPE.Concentrate;
                        break;
                    case FORMULATION_TYPE.NO_CALCULATE:
                        radioGroupFormulationType.EditValue = (int)FORMULATION_TYPE.Weight;
                        break;
                    case FORMULATION_TYPE.FORMULATION_TYPE_QUANTITY:
                        radioGroupFormulationType.EditValue = (int)FORMULATION_TYPE.FORMULATION_TYPE_QUANTITY;
                        break;
                    case FORMULATION_TYPE.Shots:
                        radioGroupFormulationType.EditValue = (int)FORMULATION_TYPE.Shots;
                        break;
                }

                // The concentrate and masterbatch controls read the same dosage,
                // pigment-load-limit and production columns. Only the dosage goes through the
                // digit format, and the other values are passed as raw numbers.
                concentrateFormulationControl.textEditConcentrateDosage.EditValue = formParamRow.MasterBatch_Dosage.ToString(fmtFormulation);
                concentrateFormulationControl.textEditConcentratePigmentLoadLimit.EditValue = formParamRow.PigmentLoadLimit;
                concentrateFormulationControl.textEditConcentrateProductionWeight.EditValue = formParamRow.MasterBatch_Production;
                concentrateFormulationControl.radioGroupShowPercentage.EditValue = formParamRow.ShowPercentage;
                // When amounts are shown as percentages, the absolute production weight cannot be
                // edited. The same rule is repeated for the masterbatch, volume and weight
                // controls below.
                if (formParamRow.ShowPercentage)
                {
                    concentrateFormulationControl.textEditConcentrateProductionWeight.Enabled = false;
                }
                else
                {
                    concentrateFormulationControl.textEditConcentrateProductionWeight.Enabled = true;
                }

                masterbatchControl.textEditDosage.EditValue = formParamRow.MasterBatch_Dosage.ToString(fmtFormulation);
                masterbatchControl.textEditPigmentLoadLimit.EditValue = formParamRow.PigmentLoadLimit;
                masterbatchControl.textEditProductionWeight.EditValue = formParamRow.MasterBatch_Production;
                masterbatchControl.textEditCarrier.EditValue = formParamRow.MasterBatch_Carrier;
                masterbatchControl.radioGroupShowPercentage.EditValue = formParamRow.ShowPercentage;
                if (formParamRow.ShowPercentage)
                {
                    masterbatchControl.textEditProductionWeight.Enabled = false;
                }
                else
                {
                    masterbatchControl.textEditProductionWeight.Enabled = true;
                }

                // Model is given the whole formulation dataset, so the volume and weight controls
                // work on the same rows this method reads.
                volumeFormulationControl.textEditVolume.EditValue = formParamRow.Volume.ToString(fmtFormulation);
                volumeFormulationControl.radioGroupScaleTo.EditValue = formParamRow.GetWeightMode().Enum;
                volumeFormulationControl.radioGroupShowPercentage.EditValue = formParamRow.ShowPercentage;
                volumeFormulationControl.Model = TaskController.FormulationParameters;

                if (formParamRow.ShowPercentage)
                {
                    volumeFormulationControl.textEditVolume.Enabled = false;
                }
                else
                {
                    volumeFormulationControl.textEditVolume.Enabled = true;
                }

                weightFormulationControl.textEditWeight.EditValue = formParamRow.Weight.ToString(fmtFormulation);
                weightFormulationControl.radioGroupScaleTo.EditValue = formParamRow.GetWeightMode().Enum;
                weightFormulationControl.radioGroupShowPercentage.EditValue = formParamRow.ShowPercentage;
                weightFormulationControl.Model = TaskController.FormulationParameters;

                if (formParamRow.ShowPercentage)
                {
                    weightFormulationControl.textEditWeight.Enabled = false;
                }
                else
                {
                    weightFormulationControl.textEditWeight.Enabled = true;
                }

                // The shot control's amount comes from the Volume column. A stored rounding,
                // fraction or shot volume of 0 is shown as 1, 384 or 29.57, and the row itself
                // keeps the 0.
                shotFormulationControl.textEditAmount.EditValue = formParamRow.Volume;
                shotFormulationControl.textEditRoundOff.EditValue = formParamRow.ShotRounding == 0 ? 1 : formParamRow.ShotRounding;
                shotFormulationControl.textEditFraction.EditValue = formParamRow.ShotFraction == 0 ? 384 : formParamRow.ShotFraction;
                shotFormulationControl.textEditShotVolume.EditValue = formParamRow.ShotVolume == 0 ? 29.57 : formParamRow.ShotVolume;
                shotFormulationControl.radioGroupScaleTo.EditValue = formParamRow.GetWeightMode().Enum;

                checkEditUseTintStrength.Checked = formParamRow.UseTintStrength;
                checkEditKeepPigmentLoadDuringCorrection.Checked = formParamRow.GetKeepPigmentLoadDuringCorrection();

                // The box is hidden and disabled without the permission, but its Checked value was
                // still loaded from the row above.
                bool hasPermission = principal.HasColibriPermission(Permission.KeepPigmentLoadDuringCorrectionAllowed);
                checkEditKeepPigmentLoadDuringCorrection.Enabled = hasPermission;
                checkEditKeepPigmentLoadDuringCorrection.Visible = hasPermission;


                // BatchAdditionType checks exactly one of the four boxes that share
                // RadioGroupIndex 4: 0 no limit, 1 percent, 2 amount, 3 delta. A value outside 0
                // to 3 leaves all four unchecked.
                radioGroupBatchCalculationMode.EditValue = formParamRow.IsBatchCalculationModeNull() ? 0 : formParamRow.BatchCalculationMode;
                checkEditNoLimitBatchAddition.Checked = formParamRow.BatchAdditionType == 0;
                checkEditBAPercent.Checked = formParamRow.BatchAdditionType == 1;
                checkEditBAAmount.Checked = formParamRow.BatchAdditionType == 2;
                checkEditBADeltaE.Checked = formParamRow.BatchAdditionType == 3;
                spinEditLimitBatchAddition.EditValue = formParamRow.BatchAdditionLimit;
                spinEditDeltaEBatchAddition.EditValue = formParamRow.BatchAdditionDeltaE;

                // Adding pigments counts as allowed only for a non-null maximum above 0. For
                // leftovers the reverse holds: a null value counts as allowed.
                checkEditAllowAddPigment.Checked = !formParamRow.IsMaxAddPigmentsInCorrectionNull() && formParamRow.MaxAddPigmentsInCorrection > 0;
                checkEditAllowLeftovers.Checked = formParamRow.IsBatchCorrAllowLeftoversNull() || formParamRow.BatchCorrAllowLeftovers;

                radioGroupInkDisplay.EditValue = GetInkDisplay();
                IViscosityService viscosityService = ServiceLocator.ObjectFactory.Create<IViscosityService>();
                bool hasViscosity = TaskController.ColorantSet?.HasViscosity ?? false;

                // The colorant set's default is used when it exists and is at least 1e-7.
                // Otherwise 60.0 in DIN_Cup_4 is converted into the row's unit, or that unit's
                // default. A null colorant set yields NaN and so takes the same fallback path.
                double defaultViscosity = TaskController.ColorantSet?.GetDefaultViscosity() ?? Double.NaN;

                if (defaultViscosity < 1E-7 || Double.IsNaN(defaultViscosity))
                {
                    var defaultViscosityUnit = formParamRow.GetViscosityUnitOrDefault();
                    defaultViscosity = viscosityService.ConvertViscosityUnit(60.0, VISCOSITY_UNIT.DIN_Cup_4, defaultViscosityUnit, null);
                }

                // This writes to the dataset, not only to the screen: a row without viscosity gets
                // the default whenever the colorant set has viscosity.
                var viscosity = formParamRow.GetViscosityOrDefault();
                if (hasViscosity && Double.IsNaN(viscosity))
                {
                    formParamRow.Viscosity = defaultViscosity;
                }

                // The loop does not stop at the first match, so with duplicate units the last one
                // wins. If no item matches, the previous selection stays. The else branch needs
                // the list that Load fills, because Items[0] on an empty list throws.
                if (!formParamRow.IsViscosityUnitNull())
                {
                    for (var i = 0; i < comboBoxViscosityUnit.Properties.Items.Count; i++)
                    {
                        var viscositiyObj = (ViscosityUnitObject)comboBoxViscosityUnit.Properties.Items[i];
                        if (viscositiyObj == ViscosityUnitObject.ViscosityUnitFromInt(formParamRow.ViscosityUnit))
                        {
                            comboBoxViscosityUnit.SelectedItem = viscositiyObj;
                        }
                    }
                }
                else
                {
                    comboBoxViscosityUnit.SelectedItem = comboBoxViscosityUnit.Properties.Items[0];
                }

                // Shows the row's viscosity, or when it is null, 60.0 DIN_Cup_4 converted into the
                // row's unit. Without viscosity the box keeps its current text.
                if (hasViscosity)
                {
                    var viscosityUnit = formParamRow.GetViscosityUnitOrDefault();
                    textEditViscosity.EditValue = formParamRow.IsViscosityNull()
                        ? viscosityService.ConvertViscosityUnit(60.0, VISCOSITY_UNIT.DIN_Cup_4, viscosityUnit, null)
                        : formParamRow.Viscosity;
                }

                snapSpinEditCanSize.EditValue = formParamRow.GetCanSize();
            }
        }

        #region Implementation of IRecipeWizardStep

        /// <summary>
        /// Each call adds one more StateChanged subscription, so a second call would make every
        /// notification run its handler twice. After setting the default pigment mode, the handler
        /// is called directly so that the pigment editors get matching Enabled states. The defaults
        /// are set before the formulation row is loaded, so values present in the row replace them.
        /// </summary>
        public void InitWithDefaults()
        {
            TaskController.State.StateChanged += new State.StateChangedEventHandler(State_StateChanged);

            radioGroupPigmentLoadSettings.EditValue = PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION;
            radioGroupPigmentLoadSettings_SelectedIndexChanged(this, new EventArgs());
            radioGroupRecipeRanking.EditValue = (int)SORT_WEIGHT_MODE.BALANCED;
            snapSpinEditCanSize.EditValue = 100d;
            OnFormulationParametersChanged(this, new EventArgs());
        }

        public void InitWithWizardMode()
        {
            
        }

        public void InitWithPermissions()
        {
            
        }

        /// <summary>
        /// Applies the template's first FormulationControlState row. For null states, pigment load,
        /// can size and model default to HIDDEN, while tint strength, ranking, leftovers and units
        /// default to DEFAULT. Ranking is hidden in NO_SPECTRO mode whatever the template says.
        /// </summary>
        public void InitVisibilityWithTemplate()
        {
            ColormatchTemplateDS.FormulationControlStateRow fcsRow = TaskController.ColormatchTemplate.FormulationControlState[0];

            pigmentLoadVisibility = (GUI_ELEMENT_STATE)(fcsRow.IsSumBindersColorantsStateNull() ? (int)GUI_ELEMENT_STATE.HIDDEN : fcsRow.SumBindersColorantsState);
            pigmentLoadVisibility = Visibility.CheatVisibility(pigmentLoadVisibility);
            Visibility.SetVisibility(groupBoxPigmentLoad, pigmentLoadVisibility);

            GUI_ELEMENT_STATE tintStrengthState = (GUI_ELEMENT_STATE)(fcsRow.IsUseTintStrengthStateNull() ? (int)GUI_ELEMENT_STATE.DEFAULT : fcsRow.UseTintStrengthState);
            Visibility.SetVisibility(groupBoxTintStrength, tintStrengthState);

            GUI_ELEMENT_STATE recipeRankingState = (GUI_ELEMENT_STATE)(fcsRow.IsRecipeRankingStateNull() ? (int)GUI_ELEMENT_STATE.DEFAULT : fcsRow.RecipeRankingState);
            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_NO_SPECTRO)
            {
                recipeRankingState = GUI_ELEMENT_STATE.HIDDEN;
            }

            Visibility.SetVisibility(groupBoxRecipeRanking, recipeRankingState);

            allowLeftoverState = (GUI_ELEMENT_STATE)(fcsRow.IsAllowLeftoverOptionStateNull() ? (int)GUI_ELEMENT_STATE.DEFAULT : fcsRow.AllowLeftoverOptionState);

            Visibility.SetVisibility(checkEditAllowLeftovers, allowLeftoverState);
            // This must run after allowLeftoverState is set above, because the handler decides
            // whether it may change the leftovers box by reading that field. Its sender and args
            // are not used, so nulls are enough.
            radioGroupBatchCalculationMode_SelectedIndexChanged(null, null);

            // The template can only add visibility here: the box stays visible if it already was,
            // or becomes visible under cheat visibility.
            checkEditEnforceConstraints.Visible = checkEditEnforceConstraints.Visible || Visibility.IsCheatVisibility();

            GUI_ELEMENT_STATE unitDefinitionState = (GUI_ELEMENT_STATE)(fcsRow.IsUnitDefinitionStateNull() ? (int)GUI_ELEMENT_STATE.DEFAULT : fcsRow.UnitDefinitionState);
            // Under cheat visibility the sub-controls keep their unit visibility, and the
            // template's unit state is skipped.
            if (!Visibility.IsCheatVisibility())
            {
                volumeFormulationControl.UnitVisibility = unitDefinitionState;
                weightFormulationControl.UnitVisibility = unitDefinitionState;
            }

            GUI_ELEMENT_STATE canSizeState = (GUI_ELEMENT_STATE)(fcsRow.IsCanSizeStateNull() ? (int)GUI_ELEMENT_STATE.HIDDEN : fcsRow.CanSizeState);
            canSizeState = Visibility.CheatVisibility(canSizeState);
            Visibility.SetVisibility(colibriGroupControlCanSize, canSizeState);

            GUI_ELEMENT_STATE modelState = (GUI_ELEMENT_STATE)(fcsRow.IsModelStateNull() ? (int)GUI_ELEMENT_STATE.HIDDEN : fcsRow.ModelState);
            modelState = Visibility.CheatVisibility(modelState);
            Visibility.SetVisibility(colibriGroupControlGravimetricVolumetric, modelState);
        }

        /// <summary>
        /// OnSelectedViewChanged compares this key with TaskController.SelectedView, so both must
        /// stay the same string.
        /// </summary>
        public string GetNavigationValue()
        {
            return "formulationControl";
        }

        /// <summary>
        /// NORMAL and result-saving modes always show the step. Mixed and NO_SPECTRO modes show it
        /// only when the template flag is present and true. Any other mode hides it, and cheat
        /// visibility overrides every case.
        /// </summary>
        public bool IsVisible()
        {
            bool visible = false;

            switch (TaskController.RecipeWizardMode)
            {
                case RECIPE_WIZARD_MODE.NORMAL:
                case RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_RESULT_SAVING:
                    visible = true;
                    break;
                case RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_MIXED:
                    visible = !TaskController.ColormatchTemplate.FormulationControlState[0].IsIsFormulationControlEnabledNull()
                              && TaskController.ColormatchTemplate.FormulationControlState[0].IsFormulationControlEnabled;
                    break;
                case RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_NO_SPECTRO:
                    visible = !TaskController.ColormatchTemplate.FormulationControlState[0].IsIsFormulationControlEnabledNull()
                              && TaskController.ColormatchTemplate.FormulationControlState[0].IsFormulationControlEnabled;
                    break;
            }

            //In cheat mode the formulationControl should become visible anyway because we need to scale values
            return visible || Visibility.IsCheatVisibility();
        }

        /// <summary>
        /// Runs every validator except those whose editor sits directly inside a
        /// ColibriFormulationControl other than the active one, so hidden sub-controls cannot block
        /// the step. Validate() is called before the &amp;&amp; test, so later validators still run
        /// and report even after one has failed.
        /// </summary>
        public bool IsValid()
        {
            var valid = true;

            containerValidator.HostingForm = ParentForm;
            foreach (var baseValidator in containerValidator.GetValidators())
            {
                if ( baseValidator.ControlToValidate.Parent is not ColibriFormulationControl || baseValidator.ControlToValidate.Parent == this.activeFormulationControl)
                {
                    baseValidator.Validate();
                    valid = valid && baseValidator.IsValid;
                }
            }

            return valid;
        }

        #endregion

        /// <summary>
        /// Checks the upper-limit editor only in within-limits mode: both limits must be filled and
        /// the lower strictly below the upper. Lower 2 and upper 8 passes, while 5 and 5 fails. The
        /// 0 to 100 range is checked by the separate range validators.
        /// </summary>
        private void limitsValidator_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;

            if (!DesignMode && (PIGMENT_OPTIMIZATION_MODE)(int)radioGroupPigmentLoadSettings.EditValue == PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION_WITHIN_LIMITS)
            {
                if (string.IsNullOrEmpty(textEditPigmentLoadLowerLimit.Text) || string.IsNullOrEmpty(textEditPigmentLoadUpperLimit.Text))
                {
                    e.Valid = false;
                }
                else
                {
                    e.Valid = (textEditPigmentLoadLowerLimit.GetTextEditValueAsDouble() < textEditPigmentLoadUpperLimit.GetTextEditValueAsDouble());
                }
            }
        }

        /// <summary>
        /// In FIXED mode an empty pigment-load text fails. Whether the number lies between 0 and
        /// 100 is left to rangeValidatorFixed.
        /// </summary>
        private void fixedLimitValidator_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;
            if (!DesignMode)
            {
                object selectedValue = radioGroupPigmentLoadSettings.EditValue;
                if ((PIGMENT_OPTIMIZATION_MODE)(int)selectedValue == PIGMENT_OPTIMIZATION_MODE.FIXED)
                {
                    if (string.IsNullOrEmpty(textEditPigmentLoad.Text))
                    {
                        e.Valid = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns when the list was cleared and nothing is selected. Each type shows exactly one
        /// sub-control and records it as active. QUANTITY hides all of them, sets the active
        /// control to null and forces NoBatchCorrection, so IsValid then skips every sub-control
        /// validator.
        /// </summary>
        private void radioGroupFormulationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (radioGroupFormulationType.EditValue == null)
            {
                return;
            }

            var selectedValue = (FORMULATION_TYPE)radioGroupFormulationType.EditValue;

            switch (selectedValue)
            {
                case FORMULATION_TYPE.FORMULATION_TYPE_QUANTITY:
                    radioGroupBatchCalculationMode.EditValue = (int)BatchCorrectionMode.NoBatchCorrection;
                    concentrateFormulationControl.Visible = false;
                    masterbatchControl.Visible = false;
                    volumeFormulationControl.Visible = false;
                    weightFormulationControl.Visible = false;
                    shotFormulationControl.Visible = false;

                    activeFormulationControl = null;

                    break;
                case FORMULATION_TYPE.Volume:
                    concentrateFormulationControl.Visible = false;
                    masterbatchControl.Visible = false;
                    weightFormulationControl.Visible = false;
                    volumeFormulationControl.Visible = true;
                    shotFormulationControl.Visible = false;

                    activeFormulationControl = volumeFormulationControl;

                    break;
                case FORMULATION_TYPE.Weight:
                    concentrateFormulationControl.Visible = false;
                    masterbatchControl.Visible = false;
                    volumeFormulationControl.Visible = false;
                    weightFormulationControl.Visible = true;
                    shotFormulationControl.Visible = false;

                    activeFormulationControl = weightFormulationControl;

                    break;
                case FORMULATION_TYPE.Masterbatch:
                    concentrateFormulationControl.Visible = false;
                    volumeFormulationControl.Visible = false;
                    weightFormulationControl.Visible = false;
                    masterbatchControl.Visible = true;
                    shotFormulationControl.Visible = false;
                    activeFormulationControl = masterbatchControl;

                    break;
                    case FORMULATION_TYPE.Shots:
                        concentrateFormulationControl.Visible = false;
                        masterbatchControl.Visible = false;
                        volumeFormulationControl.Visible = false;
                        weightFormulationControl.Visible = false;
                        shotFormulationControl.Visible = true;
                    activeFormulationControl = shotFormulationControl;
                    break;
                case FORMULATION_TYPE.Concentrate:
                    masterbatchControl.Visible = false;
                    volumeFormulationControl.Visible = false;
                    weightFormulationControl.Visible = false;
                    concentrateFormulationControl.Visible = true;
                    shotFormulationControl.Visible = false;
                    activeFormulationControl = concentrateFormulationControl;
                    break;
            }

            // The active control is docked to fill the scroll area from the origin, at its minimum
            // size. Inactive ones are also moved to a negative location outside the parent's
            // client area.
            foreach (ColibriFormulationControl control in
                     new ColibriFormulationControl[] {masterbatchControl, volumeFormulationControl, weightFormulationControl, concentrateFormulationControl, shotFormulationControl})
            {
                if (control is Control c)
                {
                    if (control == activeFormulationControl)
                    {
                        c.Location = new Point(0, 0);
                        c.Size = c.MinimumSize;
                        c.Dock = DockStyle.Fill;
                    }
                    else
                    {
                        c.Location = new Point(-300, -100);
                    }
                }
            }

            // In NO_SPECTRO mode a correction is allowed only for the physical sample's own
            // formulation type. Choosing another type drops back to NoBatchCorrection. The check
            // at the end of the batch-mode handler works the other way round, moving the type to
            // the sample's type when a correction is chosen.
            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_NO_SPECTRO && TaskController.PhysicalSample.Sample.Count > 0 && !TaskController.PhysicalSample.Sample[0].IsFormulationTypeNull() &&
                TaskController.PhysicalSample.Sample[0].FormulationType != (int) selectedValue && ((BatchCorrectionMode) radioGroupBatchCalculationMode.EditValue).IsABatchCorrection())
            {
                radioGroupBatchCalculationMode.EditValue = (int)BatchCorrectionMode.NoBatchCorrection;
            }
        }

        /// <summary>
        /// Applies the chosen batch mode to the dependent editors. The batch-addition limits panel
        /// is enabled only for a real correction. The pigment mode is then recomputed, and a
        /// correction cannot be combined with the quantity formulation type.
        /// </summary>
        private void radioGroupBatchCalculationMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            BatchCorrectionMode selectedBatchMode = (BatchCorrectionMode) radioGroupBatchCalculationMode.EditValue;
            if (selectedBatchMode.IsNotABatchCorrection())
            {
                panelControlLimitBatchAddition.Enabled = false;
            }
            else
            {
                panelControlLimitBatchAddition.Enabled = true;
            }

            // Absolute correction turns adding pigments off and locks it. The scientific engine
            // allows it. In every other mode adding is allowed, and the leftovers box is locked to
            // checked, or to unchecked for the two relative modes. All leftovers changes apply
            // only when the template state is DEFAULT.
            if (selectedBatchMode.IsAbsoluteBatchCorrection())
            {
                checkEditAllowAddPigment.EditValue = false;
                checkEditAllowAddPigment.Enabled = false;
                
                //only if the allowleftovers is configured as 'default'
                if (allowLeftoverState == GUI_ELEMENT_STATE.DEFAULT)
                {
                    checkEditAllowLeftovers.Enabled = true;
                }
            }
            else if (selectedBatchMode.IsScientificEngineCorrection())
            {
                checkEditAllowAddPigment.Enabled = true;
                if (allowLeftoverState == GUI_ELEMENT_STATE.DEFAULT)
                {
                    checkEditAllowLeftovers.Enabled = true;
                }
            }
            else
            {
                checkEditAllowAddPigment.Enabled = true;
                if (allowLeftoverState == GUI_ELEMENT_STATE.DEFAULT)
                {
                    checkEditAllowLeftovers.Enabled = false;
                    bool relative = selectedBatchMode == BatchCorrectionMode.BATCH_CORR_RELATIVE ||
                                selectedBatchMode == BatchCorrectionMode.BATCH_CORR_RELATIVE_WITHOUT_BINDER;
                    checkEditAllowLeftovers.EditValue = !relative;
                }
            }

            //Special handling for batchmode "relative" and colibri module configurations (cheat)
            if (selectedBatchMode == BatchCorrectionMode.BATCH_CORR_RELATIVE_WITHOUT_BINDER && TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_NO_SPECTRO)
            {
                // This overwrites any pigment mode picked on screen. In NO_SPECTRO mode,
                // relative-without-binder forces OPTIMIZATION. Otherwise the mode stored in the
                // first SumLimits row is restored, or OPTIMIZATION when there is no row or the
                // value is null.
                radioGroupPigmentLoadSettings.EditValue = (int)PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION;
            }
            else
            {
                CombinatoricsParametersDS.SumLimitsRow scRow = TaskController.CombinatoricsParameters.SumLimits.FirstOrDefault();
                PIGMENT_OPTIMIZATION_MODE numberOfBinderLimits = (PIGMENT_OPTIMIZATION_MODE)(scRow?.IsNumberOfBinderLimitsNull() ?? true
                    ? (int)PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION
                    : scRow.NumberOfBinderLimits);
                radioGroupPigmentLoadSettings.EditValue = (int)numberOfBinderLimits;
            }

            if (selectedBatchMode.IsABatchCorrection())
            {
                // QUANTITY cannot carry a correction, so it is replaced with Weight.
                var formulationType = (FORMULATION_TYPE) radioGroupFormulationType.EditValue;
                if (formulationType == FORMULATION_TYPE.FORMULATION_TYPE_QUANTITY)
                {
                    radioGroupFormulationType.EditValue = (int)FORMULATION_TYPE.Weight;
                }

                // The sample's formulation type wins only when the current list offers it, so a
                // value outside the list is never assigned.
                if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_NO_SPECTRO 
                    && TaskController.PhysicalSample.Sample.Count > 0
                    && !TaskController.PhysicalSample.Sample[0].IsFormulationTypeNull()
                    && TaskController.PhysicalSample.Sample[0].FormulationType != (int)formulationType
                    && radioGroupFormulationType.Properties.Items.GetItemByValue(TaskController.PhysicalSample.Sample[0].FormulationType) != null)
                {
                    //EAD-definition has higher priority than colibri module configuration
                    radioGroupFormulationType.EditValue = TaskController.PhysicalSample.Sample[0].FormulationType;
                }
            }
        }

        /// <summary>
        /// OPTIMIZATION locks all three number boxes. FIXED opens only the fixed value and clears
        /// keep-pigment-load. Within-limits opens only the two limits. A value outside these three
        /// leaves the Enabled states as they were.
        /// </summary>
        private void radioGroupPigmentLoadSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            PIGMENT_OPTIMIZATION_MODE selectedMode = (PIGMENT_OPTIMIZATION_MODE)radioGroupPigmentLoadSettings.EditValue;
            switch (selectedMode)
            {
                    case PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION:
                        textEditPigmentLoad.Enabled = false;
                        textEditPigmentLoadLowerLimit.Enabled = false;
                        textEditPigmentLoadUpperLimit.Enabled = false;
                        break;
                    case PIGMENT_OPTIMIZATION_MODE.FIXED:
                        textEditPigmentLoad.Enabled = true;
                        textEditPigmentLoadLowerLimit.Enabled = false;
                        textEditPigmentLoadUpperLimit.Enabled = false;
                        checkEditKeepPigmentLoadDuringCorrection.Checked = false;
                        break;
                    case PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION_WITHIN_LIMITS:
                        textEditPigmentLoad.Enabled = false;
                        textEditPigmentLoadLowerLimit.Enabled = true;
                        textEditPigmentLoadUpperLimit.Enabled = true;
                        break;
            }

            //special case: relative batch correction without binder only allows to optimize the pigment load
            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_NO_SPECTRO && selectedMode == PIGMENT_OPTIMIZATION_MODE.FIXED && (BatchCorrectionMode)radioGroupBatchCalculationMode.EditValue == BatchCorrectionMode.BATCH_CORR_RELATIVE_WITHOUT_BINDER)
            {
                // This is the reverse of the batch-mode handler's rule. FIXED and
                // relative-without-binder cannot coexist in NO_SPECTRO mode: there the batch
                // handler forces OPTIMIZATION, and here FIXED switches the batch mode to relative
                // with binder.
                radioGroupBatchCalculationMode.EditValue = (int)BatchCorrectionMode.BATCH_CORR_RELATIVE;
            }
        }

        /// <summary>
        /// Converts the number in the viscosity box from oldUnit into the newly selected unit, so
        /// the value stays the same and only its unit changes. DIN_Cup_4 is used when no unit
        /// object is selected. If a cast or null error occurs, the box keeps its old text.
        /// </summary>
        private void comboBoxViscosityUnit_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                var textEditValue = textEditViscosity.GetTextEditValueAsDouble();

                var toUnit = VISCOSITY_UNIT.DIN_Cup_4;
                object editValue = comboBoxViscosityUnit.EditValue;
                if (editValue != null && editValue is ViscosityUnitObject)
                {
                    toUnit = ((ViscosityUnitObject)editValue).Unit;
                }

                var viscosityService = ServiceLocator.ObjectFactory.Create<IViscosityService>();
                double textValue = viscosityService.ConvertViscosityUnit(textEditValue, oldUnit, toUnit, null);
                textEditViscosity.EditValue = textValue;
            }
            catch (InvalidCastException)
            {
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// EditValueChanging fires while EditValue still holds the previous unit, so oldUnit is
        /// captured here before the change handler converts. DIN_Cup_4 stands in when nothing was
        /// selected.
        /// </summary>
        private void comboBoxViscosityUnit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            try
            {
                oldUnit = VISCOSITY_UNIT.DIN_Cup_4;
                var editValue = comboBoxViscosityUnit.EditValue;
                if (editValue is ViscosityUnitObject unitObject)
                {
                    oldUnit = unitObject.Unit;
                }
            } catch (InvalidCastException)
            {
            }catch(NullReferenceException)
            {
            }
        }

        private void checkBoxViscosity_CheckedChanged(object sender, EventArgs e)
        {
            // Rebuilds the ink display items from the current colorant set's viscosity flag.
            UpdateInkDisplayRadioGroup();
        }

        /// <summary>
        /// Runs only when this step becomes the selected view. It refreshes the pigment-load state
        /// and caption, then labels the delta-E batch option. Each later stage replaces the delta
        /// type when it differs, so the label always ends with the type from
        /// GetDeltaTypeFromUiString.
        /// </summary>
        private void OnSelectedViewChanged(object sender, EventArgs e)
        {
            if (!TaskController.SelectedView.Equals(GetNavigationValue()))
            {
                return;
            }

            SetPigmentLoadVisibility();
            SetGroupBoxPigmentLoadLabel();

            // The first stage takes the corrected target's limits row with the lowest sequence and
            // its first limits-order entry. E94 is used when there is no row or no entry.
            SampleDS.Sample_LimitsRow limitsRow = TaskController.TargetCorrected?.Sample_Limits?.OrderBy(i => i.GetSequenceOrDefault()).FirstOrDefault();
            DELTA_TYPE deltaType = limitsRow?.GetLimitsOrderAsEnums().FirstOrDefault() ?? DELTA_TYPE.E94;
            Logger.Debug($"{nameof(DeltaAttributeType)} first row read from TargetCorrectedBo: {deltaType}");
            checkEditBADeltaE.Text = DeltaAttributeType.FromEnum(deltaType).DisplayName;
            
            // The second stage uses the last calculation row's delta type when it differs from the
            // first stage.
            var maxRow = TaskController.CalculationParameters.CalculationParameters.LastOrDefault();
            if(maxRow!=null && deltaType != maxRow.GetDeltaType())
            {
                var l = DeltaAttributeType.FromEnum(maxRow.GetDeltaType()).DisplayName;
                checkEditBADeltaE.Text = l;
                deltaType = maxRow.GetDeltaType();
            }
            
            var fromUiType = TaskController.GetDeltaTypeFromUiString();
            if (deltaType != fromUiType)
            {
                checkEditBADeltaE.Text = DeltaAttributeType.FromEnum(fromUiType).DisplayName;
                deltaType = fromUiType;
            }
            
            Logger.DebugFormat("DeltaType set to {0}.", deltaType);
        }

        /// <summary>
        /// Does nothing unless the colorant set has ingredients. With viscosity, all three ink
        /// types can be chosen. Without it, the value is forced to PrintReadyInk, and paste and
        /// heavy ink are re-added disabled, as the third constructor argument false, so they stay
        /// visible but cannot be chosen.
        /// </summary>
        private void UpdateInkDisplayRadioGroup()
        {
            _ = Literals.Instance;

            if (TaskController.ColorantSet != null && TaskController.ColorantSet.Ingredient.Count > 0)
            {
                radioGroupInkDisplay.Properties.Items.Clear();

                if (TaskController.ColorantSet.HasViscosity)
                {
                    radioGroupInkDisplay.Properties.Items.AddRange(new[]
                    {
                        new RadioGroupItem((int)InkDisplayTypeSafe.PasteInk.EnumType, InkDisplayTypeSafe.PasteInk.DisplayName),
                        new RadioGroupItem((int)InkDisplayTypeSafe.HeavyInk.EnumType, InkDisplayTypeSafe.HeavyInk.DisplayName),
                        new RadioGroupItem((int)InkDisplayTypeSafe.PrintReadyInk.EnumType, InkDisplayTypeSafe.PrintReadyInk.DisplayName)
                    });
                }
                else
                {
                    if (((int)radioGroupInkDisplay.EditValue) != ((int)INK_DISPLAY_TYPE.PrintReadyInk))
                    {
                        radioGroupInkDisplay.EditValue = (int)INK_DISPLAY_TYPE.PrintReadyInk;
                    }

                    radioGroupInkDisplay.Properties.Items.AddRange(new[]
                    {
                        new RadioGroupItem((int)InkDisplayTypeSafe.PasteInk.EnumType, InkDisplayTypeSafe.PasteInk.DisplayName,false),
                        new RadioGroupItem((int)InkDisplayTypeSafe.HeavyInk.EnumType, InkDisplayTypeSafe.HeavyInk.DisplayName,false),
                        new RadioGroupItem((int)InkDisplayTypeSafe.PrintReadyInk.EnumType, InkDisplayTypeSafe.PrintReadyInk.DisplayName)
                    });
                }
            }
        }

        /// <summary>
        /// Clicking empty space in the panel selects no limit. The shared RadioGroupIndex unchecks
        /// the other three options.
        /// </summary>
        private void panelControl1_Click(object sender, EventArgs e)
        {
            checkEditNoLimitBatchAddition.Checked = true;
        }

        /// <summary>
        /// A locked selected result always disables the group. In NO_SPECTRO mode with a DEFAULT
        /// template state, the group is enabled only while constraints are enforced. Every other
        /// case reapplies the template visibility stored in pigmentLoadVisibility.
        /// </summary>
        private void SetPigmentLoadVisibility()
        {
            //eventhandler of recipe view. in case the formulation control was already hidden by the recipe view
            if (TaskController.SelectedResultRow != null && TaskController.SelectedResultRow.IsLocked)
            {
                groupBoxPigmentLoad.Enabled = false;
            }
            else if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_NO_SPECTRO
                     && pigmentLoadVisibility == GUI_ELEMENT_STATE.DEFAULT)
            {
                groupBoxPigmentLoad.Enabled = checkEditEnforceConstraints.Checked;
            }
            else
            {
                Visibility.SetVisibility(groupBoxPigmentLoad, pigmentLoadVisibility);
            }
        }

        private void checkEditEnforceConstraints_CheckedChanged(object sender, EventArgs e)
        {
            // Enforcing constraints changes whether the pigment-load group is editable in
            // NO_SPECTRO mode, so the state is worked out again.
            SetPigmentLoadVisibility();
        }

        private void radioGroupRecipeRanking_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The manual weight spinners only take part in USE_NUMBERS mode, so the other modes
            // hide and disable them together.
            if (((int)radioGroupRecipeRanking.EditValue) == (int)SORT_WEIGHT_MODE.USE_NUMBERS)
            {
                panelManualRanking.Enabled = true;
                panelManualRanking.Visible = true;
            }
            else 
            {
                panelManualRanking.Enabled = false;
                panelManualRanking.Visible = false;
            }
            
        }

        private void checkEditBADeltaE_CheckedChanged(object sender, EventArgs e)
        {
            // The delta limit spinner, 0 to 20 in steps of 0.1, is editable only while the delta
            // option is checked.
            spinEditDeltaEBatchAddition.Enabled = checkEditBADeltaE.Checked;
        }

        private void checkEditBAAmount_CheckedChanged(object sender, EventArgs e)
        {
            //no change. for some reason the dropdownmenu would not stay open when selecting the radiobutton next to "Amount"
        }

        private void checkEditBAPercent_CheckedChanged(object sender, EventArgs e)
        {
            // The percent limit spinner, 1 to 200, is editable only while the percent option is
            // checked.
            spinEditLimitBatchAddition.Enabled = checkEditBAPercent.Checked;
        }

        private void radioGroupModelGravimetricVolumetric_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is the volumetric item, as added in Load. The flag is written straight into
            // the first calculation row when there is one, and the caption is refreshed in either
            // case.
            var specMeasMicroVolumetric = radioGroupModelGravimetricVolumetric.SelectedIndex == 1;
            if (TaskController.CalculationParameters.CalculationParameters.Count > 0)
            {
                TaskController.CalculationParameters.CalculationParameters[0].SetVolumetric(specMeasMicroVolumetric);
            }

            SetGroupBoxPigmentLoadLabel();
        }

        private void snapSpinEditCanSize_EditValueChanged(object sender, EventArgs e)
        {
            // Returns when there is no formulation row. When a row exists, writing the can size is
            // guarded: a failure is shown as a warning and logged, and the spinner keeps its new
            // value.
            if (TaskController.FormulationParameters == null || TaskController.FormulationParameters.FormulationParameter.Count == 0)
            {
                return;
            }

            try
            {
                TaskController.FormulationParameters.FormulationParameter[0].CanSize = snapSpinEditCanSize.DoubleValue;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.ERROR);
                Logger.Error(ex);
            }
        }

        private void checkEditKeepPigmentLoadDuringCorrection_CheckedChanged(object sender, EventArgs e)
        {
            // A null EditValue counts as unchecked. While keep-pigment-load is checked, the
            // pigment mode and all three number boxes are locked. Unchecking it opens the mode
            // group again and reruns the pigment-mode handler, so the boxes follow the selected
            // mode instead of all staying enabled.
            var enabled = !(checkEditKeepPigmentLoadDuringCorrection.EditValue as bool? ?? false);
            radioGroupPigmentLoadSettings.Enabled = enabled;
            textEditPigmentLoad.Enabled = enabled;
            textEditPigmentLoadLowerLimit.Enabled = enabled;
            textEditPigmentLoadUpperLimit.Enabled = enabled;
            if(enabled)
            {
                radioGroupPigmentLoadSettings_SelectedIndexChanged(sender, e);
            }
        }
    }
}
