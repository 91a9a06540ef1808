/*
 * Builds the action menu of the recipe result step and routes application-state change
 * notifications to the control's refresh handlers. AddButtons fills two drop-down buttons with the
 * same items. Each item depends on the user's permissions, the wizard mode and the button states
 * from the colormatch template. It then restores each button's default item from user settings,
 * and later changes are written back. State_StateChanged maps a state key to a handler and moves
 * the call to the UI thread when needed. When this step becomes the selected view,
 * OnSelectedViewChanged checks the earlier steps, collects parameters for the current wizard mode
 * and recalculates. In correction mode, UpdateIt chooses between a full correction recalculation
 * and a plain formulation refresh, and FinishedUpdate then redraws the target, sample and
 * predicted recipe.
 */
#region Default Using Directives
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Biz.Datasets;
using Selratia.Biz.Recipe;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.Controls;
using Selratia.Controls.UI;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using Selratia.Ui.Commands;

#endregion

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public partial class RecipeResultControl : BaseControl, IRecipeWizardStep, ISupportInitialize
    {
        /// <summary>
        /// Adds the same items to both drop-down buttons. Each item has a fixed Guid id, and these
        /// ids are the values saved as ActionButton1 and ActionButton2, so a saved default only
        /// matches an item while its id stays the same.
        /// </summary>
        private void AddButtons()
        {
            // In the two remake modes this method adds no items and subscribes no handlers.
            if (this.TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RemakeFormula
                || this.TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RemakeUsed)
            {
                return;
            }
            // In the designer the method returns before it touches TaskController, the user state
            // or the settings.
            if (this.DesignMode)
            {
                return;
            }

            // The template supplies the state of each item, and several items share one state: all
            // report items reuse PrintButtonState, and the three push items reuse
            // LeftoverButtonState.
            ColormatchTemplateBO colormatchTemplate = TaskController.ColormatchTemplate;
            // Read once. Where a check below is OR-ed with this flag, the item is added even
            // without the matching permission. Print, the report items, copy and quick correction
            // do not take the flag into account.
            bool isCheatVisibility = Visibility.IsCheatVisibility();

            // The principal is fetched once and used by every permission check in this method.
            var claimsPrincipal = ObjectFactory.Create<IUserState>().Principal;
            if (claimsPrincipal.HasColibriPermission(Permission.PrintRecipe))
            {
                // Print depends only on the PrintRecipe permission.
                this.AddMenuItemToDropDownButton1And2(new Guid("03CD7BD5-97B1-461C-A514-49225F6B237F"),
                    literals["PRINT"],
                    colormatchTemplate.PrintButtonState,
                    this.buttonPrint_Click);
            }
            
            // Either of the two report permissions is enough.
            if ((claimsPrincipal.HasColibriPermission(Permission.RecipeReport)) ||
                (claimsPrincipal.HasColibriPermission(Permission.AdvancedRecipeReport)))
            {
                this.AddMenuItemToDropDownButton1And2(new Guid("B1B9A748-59F6-468E-B85A-1E1584B24521"),
                    literals["REPORT"],
                    colormatchTemplate.PrintButtonState,
                    this.buttonReport_Click);
            }

            // Report from template needs the template permission and also one of the two report
            // permissions. The nested check requires both.
            if (claimsPrincipal.HasColibriPermission(Permission.ReportTemplateViewUse))
            {
                if ((claimsPrincipal.HasColibriPermission(Permission.RecipeReport)) ||
                    (claimsPrincipal.HasColibriPermission(Permission.AdvancedRecipeReport)))
                    this.AddMenuItemToDropDownButton1And2(new Guid("1ABC376F-2450-42F3-BE26-87C512F2A829"),
                        literals["REPORT_FROM_TEMPLATE"],
                        colormatchTemplate.PrintButtonState,
                        this.buttonReportFromTemplate_Click);
            }

            if ((claimsPrincipal.HasColibriPermission(Permission.RecipeReport)) ||
                (claimsPrincipal.HasColibriPermission(Permission.AdvancedRecipeReport)))
            {
                // The user-defined report options are read for the current database connection
                // string. An option is added only when it exists and is Active, and its caption is
                // the option's own Name, not a localized literal.
                PrintSettings option1 = UserSettings.Instance.GetPrintSettingsRecipeReportOption1(
                    this.GetColibriPersistenceManager().ConnectionString);
                if ((option1 != null) && option1.Active)
                {
                    this.AddMenuItemToDropDownButton1And2(new Guid("B932E0CF-DCC4-4EEA-83D5-C8AABB20BFC5"),
                        option1.Name,
                        colormatchTemplate.PrintButtonState,
                        this.buttonReportUser1_Click);
                }

                PrintSettings option2 = UserSettings.Instance.GetPrintSettingsRecipeReportOption2(
                    this.GetColibriPersistenceManager().ConnectionString);
                if ((option2 != null) && option2.Active)
                {
                    this.AddMenuItemToDropDownButton1And2(new Guid("F4FEC5F5-896E-4D31-8259-C70EC1B78592"),
                        option2.Name,
                        colormatchTemplate.PrintButtonState,
                        this.buttonReportUser2_Click);
                }
            }

            // Copy to clipboard is added with no condition, so its id is kept here to serve as the
            // fallback default for both buttons below.
            var id_CopyToClipboard = new Guid("BC6420F3-C4E0-4367-91C8-F9E76682A7B8");
            this.AddMenuItemToDropDownButton1And2(id_CopyToClipboard,
                literals["COPY_TO_CLIPBOARD"],
                colormatchTemplate.CopyButtonState,
                this.buttonCopyToClipboard_Click);

            // Save as leftover needs the leftover-write permission or the flag.
            if ((claimsPrincipal.HasColibriPermission(Permission.AllowLeftoverWrite)) || isCheatVisibility)
            {
                this.AddMenuItemToDropDownButton1And2(new Guid("1B964AFE-16C6-4023-A66D-00546111C9C6"),
                    literals["SAVE_AS_LEFTOVER"],
                    colormatchTemplate.LeftoverButtonState,
                    this.buttonSaveAsLeftover_Click);
            }

            // The save-as-standard item also requires CORRECT_RECIPE mode. Its caption is the
            // SaveAs0 pattern with the customized Standard term filled in.
            if ((claimsPrincipal.HasColibriPermission(Permission.StandardRw)) || isCheatVisibility)
            {
                if (this.TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.CORRECT_RECIPE)
                {
                    this.AddMenuItemToDropDownButton1And2(
                        new Guid("9A11ED37-6276-4619-8DE5-029F0D078DF1"),
                        string.Format(LiteralsResx.SaveAs0, CustomizedLiterals.Standard),
                        colormatchTemplate.SaveAsStandardButtonState,
                        this.buttonSaveAsStandard_Click);
                }
            }

            // The push items take their captions from LiteralsResx instead of the literals lookup.
            if ((claimsPrincipal.HasColibriPermission(Permission.ColorHubRecipePushAllowed)) || isCheatVisibility)
            {
                this.AddMenuItemToDropDownButton1And2(new Guid("6537eefe-e02f-4f24-8035-8d3981c287b3"),
                    LiteralsResx.PushRecipeToColorManager,
                    colormatchTemplate.LeftoverButtonState,
                    this.buttonPushRecipeToColorManager_Click);
            }

            if ((claimsPrincipal.HasColibriPermission(Permission.ColorHubRecipeAndShadeSamplePushAndForwardAllowed)) ||
                isCheatVisibility)
            {
                this.AddMenuItemToDropDownButton1And2(
                    new Guid("63499485-dd5f-4e37-8d2c-05fb7f7f8e69"),
                    LiteralsResx.PushAndForwardRecipeAndShadePhysical,
                    colormatchTemplate.LeftoverButtonState,
                    this.buttonPushAndForwardRecipeAndShadePhysical_Click);
            }

            if ((claimsPrincipal.HasColibriPermission(Permission.ColorHubRecipeAndShadeStandardPushAndForwardAllowed)) ||
                isCheatVisibility)
            {
                this.AddMenuItemToDropDownButton1And2(
                    new Guid("8b0fcfee-5662-4933-9840-366bae0b1c74"),
                    LiteralsResx.PushAndForwardRecipeAndShadeStandard,
                    colormatchTemplate.LeftoverButtonState,
                    this.buttonPushAndForwardRecipeAndShadeStandard_Click);
            }

            if ((claimsPrincipal.HasColibriPermission(Permission.EnterpriseExport)) || isCheatVisibility)
            {
                // Export and dispense are offered only in correction or standard-entry mode, even
                // when the user has the permission.
                if ((this.TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.CORRECT_RECIPE)
                    || (this.TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RecipeStandardEntry))
                {
                    this.AddMenuItemToDropDownButton1And2(new Guid("44DCBA2B-B68D-4D56-99A8-886F01C665DE"),
                        literals["EXPORT"],
                        colormatchTemplate.ExportButtonState,
                        this.buttonEnterpriseExport_Click);
                }
            }

            if ((claimsPrincipal.HasColibriPermission(Permission.TintingAllowed)) || isCheatVisibility)
            {
                if ((this.TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.CORRECT_RECIPE)
                    || (this.TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RecipeStandardEntry))
                {
                    this.AddMenuItemToDropDownButton1And2(new Guid("3253944A-14AD-4d70-BA30-8689775E35AD"),
                        literals["DISPENSE"],
                        colormatchTemplate.DispenseButtonState,
                        this.buttonDispense_Click);
                }
            }

            // The recipe id is nullable; null means no recipe, and no result query is made.
            var recipeOid = this.TaskController.GetRecipeOid();

            // Quick correction needs the permissions the command itself reports, a recipe id, and
            // at least one stored result for that recipe. Its state is always ENABLED, not a
            // template state.
            var permissions = this.quickColorQualityCorrectionJobCommand.GetPermissions().ToArray();
            if (claimsPrincipal.HasColibriPermissions(permissions) && recipeOid is not null)
            {
                var dummyGuid = Guid.Empty;
                // An empty Guid is treated like a missing id, so the repository is not queried.
                if (recipeOid.Value != dummyGuid)
                {
                    Selratia.Domain.EntitySearchParameters.ResultFilterSet recipeOidSetWithValue =
                        new([recipeOid.Value]);
                    // Counts stored results for a filter holding only this recipe id, with no
                    // cancellation. For example, a count of 0 means the item is not added. This
                    // query runs every time AddButtons runs.
                    var resultCount = this.resultRepository.Count(recipeOidSetWithValue, CancellationToken.None);
                    if (resultCount > 0)
                    {
                        this.AddMenuItemToDropDownButton1And2(new Guid("ad318b90-adf1-4a77-9962-eda6d2d7559c"),
                            this.quickColorQualityCorrectionJobCommand.DisplayName,
                            GUI_ELEMENT_STATE.ENABLED,
                            this.quickColorQualityCorrection_Click);
                    }
                }
            }

            UserSettings settings2 = UserSettings.Instance;

            // An empty saved id means no default has been chosen yet, so copy to clipboard is
            // used. A saved id is assigned as it is, even when this user did not get that item.
            this.dropDownButton1.DefaultMenuItemId = settings2.ActionButton1 == Guid.Empty
                ? id_CopyToClipboard
                : settings2.ActionButton1;
            this.dropDownButton2.DefaultMenuItemId = settings2.ActionButton2 == Guid.Empty
                ? id_CopyToClipboard
                : settings2.ActionButton2;

            // The handlers are subscribed only after the defaults are assigned, so those initial
            // assignments cannot reach the handler and rewrite the settings.
            this.dropDownButton1.DefaultMenuItemChanged += this.dropDownButton_DefaultMenuItemChanged;
            this.dropDownButton2.DefaultMenuItemChanged += this.dropDownButton_DefaultMenuItemChanged;
        }

        /// <summary>
        /// Saves a button's new default item to user settings, so the next AddButtons call restores
        /// it. Both buttons share this handler and are told apart by reference comparison of the
        /// sender.
        /// </summary>
        private void dropDownButton_DefaultMenuItemChanged(object sender, DefaultMenuItemChangedEventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }

            UserSettings settings = UserSettings.Instance;
            if (sender == this.dropDownButton1)
            {
                settings.ActionButton1 = this.dropDownButton1.DefaultMenuItemId;
            }

            if (sender == this.dropDownButton2)
            {
                settings.ActionButton2 = this.dropDownButton2.DefaultMenuItemId;
            }
        }


        /// <summary>
        /// Adds one item to both buttons with the same id, caption, state and click handler. This
        /// keeps the two menus identical, and a click on either button runs the same handler.
        /// </summary>
        private void AddMenuItemToDropDownButton1And2(
            Guid menuId,
            string caption,
            GUI_ELEMENT_STATE visibility,
            SimpleDropDownButton.ButtonPressedEventHandler eventHandler)
        {
            this.dropDownButton1.AddMenuItem(
                menuId,
                caption,
                visibility,
                eventHandler);

            this.dropDownButton2.AddMenuItem(
                menuId,
                caption,
                visibility,
                eventHandler);
        }

        #region IEventMessages member

        /// <summary>
        /// Sent by SL repository IEventMessages. State_InitState/State_StateChanged in the form is subscribed to SLO events.
        /// </summary>
        public void State_StateChanged(object sender, StateChangedEventArgs e)
        {
            // Packs sender and args as the argument list that BeginInvoke passes to the
            // EventHandler delegate.
            var args = new[] { sender, (EventArgs)e };

            // Keys are Guid strings in braces, compared by exact, case-sensitive string equality;
            // any other key is ignored. Every case follows the same pattern: from another thread
            // the handler is queued with BeginInvoke and this method returns at once, and on the
            // UI thread it runs synchronously.
            switch (e.Key)
            {
                case "{6B512E6D-A78C-41e3-A02F-0DC06708F0BD}": //"RecipeList"
                    // Queued handlers run later on the UI thread, after whatever the state source
                    // does next.
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new EventHandler(this.OnRecipeListChanged), args);
                    }
                    else
                    {
                        this.OnRecipeListChanged(sender, e);
                    }

                    break;
                case "{5ADD12F5-1175-45ed-A7DA-727BD4F634F3}": //"Backing"
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new EventHandler(this.OnBackingChanged), args);
                    }
                    else
                    {
                        this.OnBackingChanged(sender, e);
                    }

                    break;
                case "{ABCD4287-F090-430f-B3EF-B4F138FA59BF}": //"Target"
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new EventHandler(this.OnTargetChanged), args);
                    }
                    else
                    {
                        this.OnTargetChanged(sender, e);
                    }

                    break;
                case "{F343EB8B-F463-4769-9198-43D152525423}": //"Standard"
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new EventHandler(this.OnStandardChanged), args);
                    }
                    else
                    {
                        this.OnStandardChanged(sender, e);
                    }

                    break;
                case "{85171D6D-FF4E-45d8-8AB4-0B3B5D5289BA}": //"PredictedRecipe" 
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new EventHandler(this.OnPredictedRecipeChanged), args);
                    }
                    else
                    {
                        this.OnPredictedRecipeChanged(sender, e);
                    }

                    break;
                case "{E627E0E2-945B-444e-8794-63C3E4FB0188}": //"SeException"
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new EventHandler(this.OnSeExceptionChanged), args);
                    }
                    else
                    {
                        this.OnSeExceptionChanged(sender, e);
                    }

                    break;
                case "{480C455E-B1D1-4228-8676-14A4C4659F9D}": //"PhysicalSample" 
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new EventHandler(this.OnPhysicalSampleChanged), args);
                    }
                    else
                    {
                        this.OnPhysicalSampleChanged(sender, e);
                    }

                    break;
                case "{F4072220-932D-43e1-8D79-C693E7BCAD72}": //"SelectedResultRow"
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new EventHandler(this.OnSelectedResultRowChanged), args);
                    }
                    else
                    {
                        this.OnSelectedResultRowChanged(sender, e);
                    }

                    break;
                case "{855B565A-14E4-4e21-8728-404BEB1EDF4C}": //"SelectedView"
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new EventHandler(this.OnSelectedViewChanged), args);
                    }
                    else
                    {
                        this.OnSelectedViewChanged(sender, e);
                    }

                    break;
                case "{1983B2C3-2871-4fd1-8004-F425E5BF2CC5}": //"ColorantSet"
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new EventHandler(this.OnColorantSetChanged), args);
                    }
                    else
                    {
                        this.OnColorantSetChanged(sender, e);
                    }

                    break;
            }
        }

        /// <summary>
        /// Copies colorant-set fields into both the physical sample and the predicted recipe before
        /// redrawing them, so both views show the new set. If ColorantSet is not a ColorantSetDS,
        /// the casts throw.
        /// </summary>
        private void OnColorantSetChanged(object sender, EventArgs e)
        {
            this.TaskController.PhysicalSample.CopySomeFieldsToSolidRecipe(
                (ColorantSetDS)this.TaskController.ColorantSet);
            this.TaskController.PredictedRecipe.CopySomeFieldsToSolidRecipe(
                (ColorantSetDS)this.TaskController.ColorantSet);

            this.OnPhysicalSampleChanged(sender, e);
            this.OnPredictedRecipeChanged(sender, e);
        }

        private void OnSelectedViewChanged(object sender, EventArgs e)
        {
            Log?.Debug("Enter RecipeResultControl.OnSelectedViewChanged");
            // Runs only when the newly selected view is this step. The standard is checked before
            // the formulation, so an invalid standard sends the user there even if the formulation
            // is also invalid.
            if (this.TaskController.SelectedView.Equals(this.GetNavigationValue()))
            {
                //the view only displays an expired calculation against a standard, if the standard if valid we go further to the formulation selection

                if (!this.TaskController.StandardSelectionControl.IsValid())
                {
                    //if the standard is not valid we switch to the standard selection
                    this.TaskController.ToStandardSelection();
                    return;
                }

                if (!this.TaskController.FormulationControl.IsValid())
                {
                    //if the formulation parameters are not selected switch to the formulation selection
                    this.TaskController.ToFormulation();
                    return;
                }

                // Standard entry collects every parameter group from the target and the UI before
                // CalculateFormulation, so the calculation uses the current input. Then it sets
                // the exposed-column captions and redraws the target, sample and predicted recipe.
                if (this.TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RecipeStandardEntry)
                {
                    this.TaskController.CollectContrastThicknessTiter(this.TaskController.Target);
                    this.TaskController.CollectLabChOffsetAndCorrection(this.TaskController.Target);
                    this.TaskController.CollectSumConstraintsParameters();
                    this.TaskController.CollectFormulationParameters();
                    this.TaskController.CollectCalculationParameters();
                    this.TaskController.CollectExpertSystemParameters();

                    this.SetExposedColorantSetProperties();

                    this.TaskController.CalculateFormulation();
                    this.OnTargetChanged(sender, e);
                    this.OnPhysicalSampleChanged(sender, e);
                    this.OnPredictedRecipeChanged(sender, e);
                }
                else if (this.TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.CORRECT_RECIPE)
                {
                    // Correction mode hands over to UpdateIt, which may start a correction
                    // recalculation.
                    this.UpdateIt();
                }
                else if (this.TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RemakeUsed ||
                         this.TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RemakeFormula)
                {
                    // The remake modes only collect the expert-system parameters and relabel the
                    // exposed columns; no calculation is started here.
                    this.TaskController.CollectExpertSystemParameters();
                    this.SetExposedColorantSetProperties();
                }

                // Reached in every mode unless one of the validity checks above redirected and
                // returned.
                this.TaskController.CollectProperties();
            }
            else
            {
                //the first page was active and is jumped from restore metamaric from a dataset button
                //the best result is selected
                this.SelectResultRowWithHighestSequence(false);
            }
        }

        /// <summary>
        /// Labels and binds the exposed colorant-set columns from the first rows of the
        /// expert-system and calculation parameters, either of which may be missing. For example,
        /// with no calculation row and no alias, the first caption becomes the DeltaE literal
        /// followed by the ExposedColorantSet1 literal.
        /// </summary>
        private void SetExposedColorantSetProperties()
        {
            ExpertSystemParametersDS.ExposedRow expertSystemParameters =
                this.TaskController.ExpertSystemParameters?.Exposed
                    ?.FirstOrDefault();
            CalculationParametersDS.CalculationParametersRow calculationParameters =
                this.TaskController.CalculationParameters?.CalculationParameters
                    ?.FirstOrDefault();
            // Without a calculation parameters row, CIEDE2000 is used, which maps to the generic
            // DeltaE literal.
            DELTA_TYPE deltaType = calculationParameters?.GetDeltaType() ?? DELTA_TYPE.DELTAE_CIEDE2000;
            string firstExposedColorantSetName =
                expertSystemParameters?.GetColorantSetAlias1() ?? LiteralsResx.ExposedColorantSet1;
            string secondExposedColorantSetName =
                expertSystemParameters?.GetColorantSetAlias2() ?? LiteralsResx.ExposedColorantSet2;
            // Throws for any delta type that GetSpecificDeltaELiteral does not map, before any
            // caption is changed.
            string deltaTypeLiteral = GetSpecificDeltaELiteral(deltaType);

            this.DeltaEExposed1.Caption = $"{deltaTypeLiteral} {firstExposedColorantSetName}";
            this.DeltaEExposed2.Caption = $"{deltaTypeLiteral} {secondExposedColorantSetName}";
            // The field names use nameof, so they follow renames of the RecipeSummaryRow
            // properties.
            this.DeltaEExposed1.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaEExposed1);
            this.DeltaEExposed2.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaEExposed2);

            this.GreyScaleExposed1.Caption = $"{LiteralsResx.GreyScaleAbbreviation} {firstExposedColorantSetName}";
            this.GreyScaleExposed2.Caption = $"{LiteralsResx.GreyScaleAbbreviation} {secondExposedColorantSetName}";
            this.GreyScaleExposed1.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.GreyScaleExposed1);
            this.GreyScaleExposed2.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.GreyScaleExposed2);

            this.DeltaLExposed1.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaLExposed1);
            this.DeltaAExposed1.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaAExposed1);
            this.DeltaBExposed1.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaBExposed1);
            this.DeltaCExposed1.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaCExposed1);
            this.DeltaHExposed1.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaHExposed1);

            this.DeltaLExposed2.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaLExposed2);
            this.DeltaAExposed2.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaAExposed2);
            this.DeltaBExposed2.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaBExposed2);
            this.DeltaCExposed2.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaCExposed2);
            this.DeltaHExposed2.FieldName = nameof(RecipeSummaryDS.RecipeSummaryRow.DeltaHExposed2);

            // The grey-scale columns get captions and bindings but stay hidden.
            this.GreyScaleExposed1.Visible = false;
            this.GreyScaleExposed2.Visible = false;
        }

        /// <summary>
        /// Maps a <see cref="DELTA_TYPE"/> to its display literal.
        /// </summary>
        /// <param name="deltaType">The delta color difference type.</param>
        /// <returns>The localized display literal.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when <paramref name="deltaType"/> is not a supported delta type.
        /// </exception>
        private static string GetSpecificDeltaELiteral(DELTA_TYPE deltaType)
        {
            // Three types share the generic DeltaE literal. Any value without its own arm throws.
            return deltaType switch
            {
                DELTA_TYPE.DELTAE_CIEDE2000
                    or DELTA_TYPE.DELTAE_CIE2000_125_1
                    or DELTA_TYPE.CIELab
                    => LiteralsResx.DeltaE,
                DELTA_TYPE.CMC => LiteralsResx.CMC,
                DELTA_TYPE.E94 => LiteralsResx.Delta_E94,
                DELTA_TYPE.E2000 => LiteralsResx.Delta_E00,
                DELTA_TYPE.FMC2 => LiteralsResx.FMC2,
                DELTA_TYPE.Hunter => LiteralsResx.Delta_dE_Hunter,
                _ => throw new ArgumentOutOfRangeException(nameof(deltaType), deltaType,
                    "Not supported DeltaE type for exposed prediction.")
            };
        }

        /// <summary>
        /// Wraps the current formulation and combinatorics parameters before the Collect calls so
        /// they can be compared with the newly collected ones. A recalculation runs only if batch
        /// calculation mode or pigment-load optimization changed, the selected row is not sequence
        /// 1, and the row is not locked.
        /// </summary>
        private void UpdateIt()
        {
            FormulationParametersBO oldTaskControllerFormulationParameters = new((FormulationParametersDS)this
                .TaskController.FormulationParameters);
            CombinatoricsParametersBO oldTaskControllerCombinatorics = new((CombinatoricsParametersDS)this
                .TaskController.CombinatoricsParameters);
            // These calls must come after the wrapping and before the comparison. The comparison
            // uses the formulation digit count from the first calculation parameters row, and
            // First throws if there is no such row.
            this.TaskController.CollectFormulationParameters();
            this.TaskController.CollectCalculationParameters();

            //did the user changed batch or live/theoretical...?
            bool calculationCritParametersDiffer =
                ((FormulationParametersDS)this.TaskController.FormulationParameters).BatchCalculationModeDiffer(
                    oldTaskControllerFormulationParameters,
                    this.TaskController.CalculationParameters.CalculationParameters.First().GetNumDigitsFormulation())
                | this.TaskController.CombinatoricsParameters.PigmentLoadOptimizationDiffer(
                    oldTaskControllerCombinatorics);

            ResultDS.ResultRow selectedResultRow = this.TaskController.SelectedResultRow;
            // With no selected row the method returns without FinishedUpdate, so the views are not
            // redrawn.
            if (selectedResultRow == null)
            {
                return;
            }

            // A row with Sequence 1 never triggers a recalculation. For example, if the parameters
            // differ and Sequence is 1, the flag becomes false and only CalculateFormulation runs.
            var dummy = selectedResultRow.Sequence != 1;
            calculationCritParametersDiffer = calculationCritParametersDiffer && dummy;

            if (calculationCritParametersDiffer)
            {
                // A locked row cannot be recalculated, so the user is warned and the views are
                // redrawn without recalculating.
                if (selectedResultRow.IsLocked)
                {
                    MessageBoxHelper.Instance.Warning("RECALC_CORRECTION_NEEDED_BUT_ROW_LOCKED");
                    this.FinishedUpdate(null);
                    return;
                }

                // Assumes the control sits in a RecipeCalculationForm; otherwise the cast throws.
                RecipeCalculationForm recipeCalculationForm = (RecipeCalculationForm)this.ParentForm;
                // Turns on the calculation look. FinishedUpdate, passed as the callback, turns it
                // off again.
                recipeCalculationForm.InCalculationLook(true);

                this.TaskController.CalculateCorrectionRecipe(this.FinishedUpdate);
            }
            else
            {
                //this would be done if the CalculateCorrectionRecipe was executed also
                this.TaskController.CalculateFormulation();
                // Called directly so the redraw and warning update happen just as after a
                // recalculation.
                this.FinishedUpdate(null);
            }
        }

        /// <summary>
        /// A RecipeCalculationErrorException is stored on the controller, and the views are still
        /// redrawn. Any other exception is rethrown after the calculation look is switched off, and
        /// the redraw is skipped.
        /// </summary>
        private void FinishedUpdate(Exception exp)
        {
            RecipeCalculationForm recipeCalculationForm = (RecipeCalculationForm)this.ParentForm;
            recipeCalculationForm.InCalculationLook(false);

            if (exp != null)
            {
                if (exp is RecipeCalculationErrorException exception)
                {
                    this.TaskController.RecipeCalcException = exception;
                    //result will display the detailed results and the used instead of an exception
                }
                else
                {
                    throw exp;
                }
            }

            // The three redraws run between BeginInit and EndInit of combiShadeView. Null sender
            // and args are passed because no event triggered them.
            this.combiShadeView.BeginInit();

            this.OnTargetChanged(null, null);
            this.OnPhysicalSampleChanged(null, null);
            this.OnPredictedRecipeChanged(null, null);

            this.combiShadeView.EndInit();

            // The warning information is updated after the views are redrawn.
            this.UpdateWarningInfo();
        }

        /// <summary>
        /// Loads the controller's data from the newly selected row, checks the target and
        /// recalculates the formulation. Only the predicted recipe is redrawn here; the target and
        /// sample views are not.
        /// </summary>
        private void OnSelectedResultRowChanged(object sender, EventArgs e)
        {
            Log?.Debug("Enter RecipeResultControl.OnSelectedResultRowChanged");
            // Runs before the controller's data is updated from the selected row.
            this.CalculateVolumetricContent();
            this.TaskController.UpdateDataFromResultRow(this.TaskController.SelectedResultRow);
            this.TaskController.UpdateColorimetricData();
            this.TaskController.UpdateFormulationData();
            this.VerifyTarget();

            // Runs after the target check so that the formulation uses the data loaded from the
            // selected row.
            this.TaskController.CalculateFormulation();

            this.OnPredictedRecipeChanged(sender, e);
        }
        #endregion
    }
}
