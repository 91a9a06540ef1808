using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Controls;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Validators;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Recipe;
using Selratia.Biz.Temporary;
using DevExpress.XtraTab;
using Selratia.Ui.Message.Windows;
using System.Collections.Generic;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public class ColorantSelectionControl : BaseControl, IRecipeWizardStep
    {
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        
        private bool isInitializingTemplate;

        #region variables

        private ContainerValidator containerValidator;
        private CustomValidator combinationsValidator;

        private SampleBO loBackingBo;
        private SampleBO loTargetSettingsBo;
        private CombinatoricsParametersBO loCombinatoricsParametersBo;
        private CalculationParametersBO loCalculationParametersBo;

        #endregion

        #region controls

        private readonly Container components = null;
        internal XtraTabControl tabControlIngredientSelection;
        internal XtraTabPage tabPageBindersAdditives;
        private XtraTabPage tabPageBlackWhiteEffects;
        private XtraTabPage tabPageColorants;
        internal XtraTabPage tabPageLeftover;
        private ColorantSelectionContainerControl controlColorants;
        private ColorantSelectionContainerControl controlBindersAdditives;
        private ColorantSelectionContainerControl controlBWEffects;
        private ColorantSelectionContainerControl controlLeftovers;
        private RadioGroup radioGroupAdvancedCombinatorics;
        private SimpleButton buttonMeasureLeftover;
        private PictureEdit pictureEditLock;
        private CustomValidator binderMissingValidator;
        private GroupControl groupControlLeftoverTemplate;
        private CheckEdit checkEditUseCurrentSettings;
        private SimpleButton buttonSelectLeftoverTemplate;
        private LabelControl labelLeftoverTemplate;
        private LabelControl labelTemplate;
        private SimpleButton buttonSelectLeftover;
        internal SimpleLookup lookupMinMaxUnit;
        private LabelControl labelControl1;
        private PanelControl panelLimitsUnit;
        private SimpleButton buttonMeasAuxBinder;
        private PanelControl panelControlExcludeList;
        private LabelControl labelControlExcludeList;
        internal SimpleLookup simpleLookupExcludeList;
        private PanelControl panelControlMinMaxFixMode;
        private LabelControl labelControlMinMaxFixMode;
        internal SimpleLookup simpleLookupMinMaxFixMode;
        private CustomValidator minMaxFixModeValidator;
        private SimpleButton buttonSelectAuxBinder;

        #endregion

        #region Constructor

        public ColorantSelectionControl()
        {
            InitializeComponent();
            panelLimitsUnit.Visible = false;
            var literals = Literals.Instance;
            foreach (MIN_MAX_UNIT myEnum in Enum.GetValues(typeof(MIN_MAX_UNIT)))
            {
                lookupMinMaxUnit.Add(literals[myEnum.ToString()], myEnum);
            }

            controlLeftovers.AdvancedReMeasureLeftoverRepositoryItem.Click += ReMeasureLeftoverRepositoryItem_Click;
            controlLeftovers.SimpleReMeasureLeftoverRepositoryItem.Click += ReMeasureLeftoverRepositoryItem_Click;
        }

        #endregion
        
        #region private method

        private void ReMeasureLeftoverRepositoryItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AllowLeftoverWrite))
                {
                    Log?.Info("No permission to edit leftover. Stop.");
                    return;
                }

                Cursor = Cursors.WaitCursor;
                if (TaskController.IsValid())
                {
                    var buttonEdit = sender as DevExpress.XtraEditors.ButtonEdit;
                    var view = buttonEdit?.Parent is DevExpress.XtraGrid.GridControl gridControl
                        ? gridControl.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView
                        : null;

                    var eventArgs = e as MouseEventArgs;
                    if (view == null || eventArgs == null)
                    {
                        Log?.Debug("Could not get the correct event info to find the leftover ingredient. Stop.");
                        return;
                    }

                    var hitPoint = new Point(
                        buttonEdit.Location.X,
                        buttonEdit.Location.Y);

                    var hitInfo = view.CalcHitInfo(hitPoint);
                    var oid = view.GetDataRow(hitInfo.RowHandle) is CombinatoricsParametersDS.IngredientRow ingredientRow
                        ? ingredientRow.Ingredient_OID
                        : Guid.Empty;

                    var isGravimetric = PrepareForNewLeftover();
                    TaskController.ReMeasureExistingLeftover(isGravimetric, oid);
                }

                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.Error(ex.ToString());
            }
        }

        private void ColorantSelectionControl_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            controlBindersAdditives.Dock = DockStyle.Fill;
            controlBWEffects.Dock = DockStyle.Fill;
            controlColorants.Dock = DockStyle.Fill;
            controlLeftovers.Dock = DockStyle.Fill;

            var literals = Literals.Instance;
            radioGroupAdvancedCombinatorics.Properties.Items.Clear();
            radioGroupAdvancedCombinatorics.Properties.Items.AddRange(new[]
            {
                new RadioGroupItem(0, LiteralsResx.DEFAULT), 
                new RadioGroupItem(1, literals.GetLiteral("ADVANCED"))
            });

            pictureEditLock.Image = ImageLoader.Instance.GetLockImage();

            tabControlIngredientSelection_SelectedPageChanged(
                null,
                new TabPageChangedEventArgs(null, tabControlIngredientSelection.SelectedTabPage));

            UpdateLeftoverTemplateState();
            UpdateExcludeList();
            UpdateMinMaxFixMode();
        }
        #endregion

        #region State event handling

        private void State_StateChanged(object sender, Microsoft.ApplicationBlocks.UIProcess.StateChangedEventArgs e)
        {
            object[] args = { sender, e };

            switch (e.Key)
            {
                case "{69CC2911-7C69-4cc9-BE7A-90DF74DC9EF3}":  // CombinatoricsParametersBO changed
                    if (InvokeRequired)
                    {
                        BeginInvoke(new EventHandler(OnCombinatoricsChanged), args);
                    }
                    else
                    {
                        OnCombinatoricsChanged(sender, e);
                    }
                    break;
                case "{1983B2C3-2871-4fd1-8004-F425E5BF2CC5}":  // ColorantSetBO changed
                    if (InvokeRequired)
                    {
                        BeginInvoke(new EventHandler(OnColorantSetChanged), args);
                    }
                    else
                    {
                        OnColorantSetChanged(sender, e);
                    }
                    break;
                case "{445E0D6A-20B1-4515-B468-40B3EF7D0E86}":  // ColormatchTemplate changed
                    if (InvokeRequired)
                    {
                        BeginInvoke(new EventHandler(OnColormatchTemplateChanged), args);
                    }
                    else
                    {
                        OnColormatchTemplateChanged(sender, e);
                    }
                    break;
                
                // Leftover spectrum changed in the TaskController
                case "{0BE5F178-CB0E-43FC-8C1C-4A28245E5434}":  // over-white spectrum
                case "{535B258A-7DA7-493F-8EA2-38A9E87480CF}":  // over-black spectrum
                    if (InvokeRequired)
                    {
                        BeginInvoke(new EventHandler(OnLeftoverSpectrumChanged), args);
                    }
                    else
                    {
                        OnLeftoverSpectrumChanged(sender, e);
                    }
                    break;
                case "{005AFAE7-498E-4D1D-B3BD-5A07247D3875}":  // over-white spectrum
                case "{A9E5BBB2-7FE2-49CF-92A0-C81EDEDAAE43}":  // over-black spectrum
                    if (InvokeRequired)
                    {
                        BeginInvoke(new EventHandler(OnLeftoverOverrideSpectrumChanged), args);
                    }
                    else
                    {
                        OnLeftoverOverrideSpectrumChanged(sender, e);
                    }
                    break;
                case "{855B565A-14E4-4e21-8728-404BEB1EDF4C}": // View in TaskController.RecipeWizard changed
                    if (InvokeRequired)
                    {
                        BeginInvoke(new EventHandler(OnSelectedViewChanged), args);
                    }
                    else
                    {
                        OnSelectedViewChanged(sender, e);
                    }
                    break;
            }
        }

        private void OnColormatchTemplateChanged(object sender, EventArgs e)
        {
            isInitializingTemplate = true;

            var controlState = ((ColormatchTemplateDS)TaskController.ColormatchTemplate).ColorantsControlState[0];
            radioGroupAdvancedCombinatorics.EditValue = controlState.IsIsAdvancedCombinatoricsEnabledNull()
                ? 0
                : controlState.IsAdvancedCombinatoricsEnabled ? 1 : 0;
            UpdateLeftoverTemplateState();

            isInitializingTemplate = false;
        }

        private void OnColorantSetChanged(object sender, EventArgs e)
        {
            if (((ColorantSetDS)TaskController.ColorantSet)?.Ingredient != null)
            {
                var ingredients = ((ColorantSetDS)TaskController.ColorantSet).Ingredient;
                controlBindersAdditives.IngredientDataTable = ingredients;
                controlBWEffects.IngredientDataTable = ingredients;
                controlColorants.IngredientDataTable = ingredients;
                controlLeftovers.IngredientDataTable = ingredients;
            }

            UpdateLeftoverTemplateState();
        }

        private void OnCombinatoricsChanged(object sender, EventArgs e)
        {
            bool hasBinders = false;
            bool hasBWEffects = false;
            bool hasColorants = false;

            foreach (CombinatoricsParametersDS.IngredientGroupRow aIngredientGroup in
                                                                      ((CombinatoricsParametersDS)
                                                                          TaskController.CombinatoricsParameters)
                                                                      .IngredientGroup)
            {
                switch (aIngredientGroup.IngredientGroupID)
                {
                    case 0:
                    case 1:
                        hasBinders = true;
                        break;
                    case 2:
                    case 4:
                        hasBWEffects = true;
                        break;
                    case 3:
                        hasColorants = true;
                        break;
                }
            }

            tabControlIngredientSelection.Controls.Clear();

            if (hasBinders)
            {
                tabControlIngredientSelection.Controls.Add(tabPageBindersAdditives);
                controlBindersAdditives.RecipeWizardMode = TaskController.RecipeWizardMode;
                controlBindersAdditives.ColorantSetPreview = GetBindersColorantSetPreview;
                controlBindersAdditives.DataSource = TaskController.CombinatoricsParameters;
            }

            if (hasBWEffects)
            {
                tabControlIngredientSelection.Controls.Add(tabPageBlackWhiteEffects);
                controlBWEffects.RecipeWizardMode = TaskController.RecipeWizardMode;
                controlBWEffects.ColorantSetPreview = GetBWEffectsColorantSetPreview;
                controlBWEffects.DataSource = TaskController.CombinatoricsParameters;
            }

            if (hasColorants)
            {
                tabControlIngredientSelection.Controls.Add(tabPageColorants);
                controlColorants.RecipeWizardMode = TaskController.RecipeWizardMode;
                controlColorants.ColorantSetPreview = GetColorantsColorantSetPreview;
                controlColorants.DataSource = TaskController.CombinatoricsParameters;

                tabControlIngredientSelection.SelectedTabPage = tabPageColorants;
            }

            tabControlIngredientSelection.Controls.Add(tabPageLeftover);
            controlLeftovers.RecipeWizardMode = TaskController.RecipeWizardMode;
            controlLeftovers.ColorantSetPreview = GetLeftoversColorantSetPreview;
            controlLeftovers.DataSource = TaskController.CombinatoricsParameters;

            MakeGridAsBigAsPossible();

            var sumLimitRow = TaskController.CombinatoricsParameters.SumLimit;
            lookupMinMaxUnit.Value = (MIN_MAX_UNIT) (sumLimitRow.IsMinMaxUnitNull()
                ? 0
                : sumLimitRow.MinMaxUnit);
            LookupMinMaxUnitSelectedIndexChanged(this, null);
        }

        private void OnSelectedViewChanged(object sender, EventArgs e)
        {
            if (TaskController.SelectedView.Equals(GetNavigationValue()))
            {
                if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.PERFORM_RECIPE_CHECK
                    && TaskController.SelectedResultRow != null && TaskController.SelectedResultRow.IsLocked)
                {
                    controlBindersAdditives.Enabled = false;
                    controlBWEffects.Enabled = false;
                    controlColorants.Enabled = false;
                    controlLeftovers.Enabled = false;
                    pictureEditLock.Visible = true;

                    ShowHideExcludeList(false);
                    ShowHideMinMaxFixMode(false);
                }
                else
                {
                    controlBindersAdditives.Enabled = true;
                    controlBWEffects.Enabled = true;
                    controlColorants.Enabled = true;
                    controlLeftovers.Enabled = true;
                    pictureEditLock.Visible = false;

                    ShowHideExcludeList(true);
                    ShowHideMinMaxFixMode(true);
                    UpdateMinMaxFixMode();
                }
                var calculationParameters = ((CalculationParametersDS) TaskController.CalculationParameters).CalculationParameters;
                SetMinMaxFixedUnit(calculationParameters[0].Volumetric,
                    ((FormulationParametersDS) TaskController.FormulationParameters).FormulationParameter[0].MinMaxFixMode);
                MakeGridAsBigAsPossible();
            }
        }

        private void radioGroupAdvancedCombinatorics_EditValueChanged(object sender, EventArgs e)
        {
            var isAdvanced = ((int)radioGroupAdvancedCombinatorics.EditValue) == 1;
            controlBindersAdditives.IsAdvancedCombinatoricsMode = isAdvanced;
            controlBWEffects.IsAdvancedCombinatoricsMode = isAdvanced;
            controlColorants.IsAdvancedCombinatoricsMode = isAdvanced;
            controlLeftovers.IsAdvancedCombinatoricsMode = isAdvanced;

            // Store the new state in the ColormatchTemplate. This overrides values from a Calibration Definition
            // or a stored recipe, just like it already is done for the visibility of the tabs in this control.
            // (See above.)
            ((ColormatchTemplateDS)TaskController.ColormatchTemplate).ColorantsControlState[0]
                .IsAdvancedCombinatoricsEnabled = isAdvanced;

            // To avoid the messagebox fired by SetColorantSet
            // and which routes back to this method (causing an endless error state), we don't
            // clear the values as usual at this point if this method has been called during initialization.
            //
            if (!isInitializingTemplate)
            {
                TaskController.CombinatoricsParameters.SetColorantSet(
                    TaskController.ColorantSet);
            }

            MakeGridAsBigAsPossible();
        }
        #endregion

        #region IRecipeWizardStep Members

        public void InitWithDefaults()
        {
            radioGroupAdvancedCombinatorics.SelectedIndex = 0;

            TaskController.State.StateChanged += new Microsoft.ApplicationBlocks.UIProcess.State.StateChangedEventHandler(State_StateChanged);
            OnCombinatoricsChanged(this, new EventArgs());
        }

        public void InitWithWizardMode()
        {
            switch (TaskController.RecipeWizardMode)
            {
                case RECIPE_WIZARD_MODE.DEFAULT:
                    radioGroupAdvancedCombinatorics.Visible = false;
                    break;
                case RECIPE_WIZARD_MODE.PERFORM_RECIPE_CHECK:
                    radioGroupAdvancedCombinatorics.Visible = false;
                    groupControlLeftoverTemplate.Visible = false;
                    buttonMeasureLeftover.Visible = false;
                    buttonSelectLeftover.Visible = false;
                    ShowHideExcludeList(false);
                    ShowHideMinMaxFixMode(false);
                    buttonMeasAuxBinder.Visible = false;
                    buttonSelectAuxBinder.Visible = false;
                    panelLimitsUnit.Visible = false;
                    break;
            }
        }

        public void InitVisibilityWithTemplate()
        {
            UpdateVisibility();
            Visibility.SetVisibility(panelLimitsUnit, GUI_ELEMENT_STATE.ACTIVATED);
        }

        private void UpdateVisibility()
        {
            var controlState = ((ColormatchTemplateDS) TaskController.ColormatchTemplate).ColorantsControlState[0];
            var measureLeftoverButtonState = controlState.IsMeasureLeftoverButtonStateNull()
                ? GUI_ELEMENT_STATE.ACTIVATED
                : (GUI_ELEMENT_STATE) controlState.MeasureLeftoverButtonState;
            var configureLeftoverButtonState = controlState.IsConfigureLeftoverButtonStateNull()
                ? GUI_ELEMENT_STATE.ACTIVATED
                : (GUI_ELEMENT_STATE) controlState.ConfigureLeftoverButtonState;
            var minMaxFixedButtonState = GUI_ELEMENT_STATE.ENABLED;

            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.PERFORM_RECIPE_CHECK)
            {
                measureLeftoverButtonState = GUI_ELEMENT_STATE.ACTIVATED;
                configureLeftoverButtonState = GUI_ELEMENT_STATE.ACTIVATED;
            }
            if (TaskController.RecipeWizardMode != RECIPE_WIZARD_MODE.DEFAULT)
            {
                measureLeftoverButtonState = GUI_ELEMENT_STATE.ACTIVATED;
            }
            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RECIPE_TRAINER || TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RECIPE_TMATCH)
            {
                configureLeftoverButtonState = GUI_ELEMENT_STATE.ENABLED;
            }
            if (tabControlIngredientSelection.SelectedTabPage != tabPageLeftover)
            {
                measureLeftoverButtonState = GUI_ELEMENT_STATE.ACTIVATED;
                configureLeftoverButtonState = GUI_ELEMENT_STATE.ACTIVATED;
            }
            if (tabControlIngredientSelection.SelectedTabPage != tabPageBindersAdditives)
            {
                minMaxFixedButtonState = GUI_ELEMENT_STATE.ACTIVATED;
            }
            var claimsPrincipal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
            if (!claimsPrincipal.HasColibriPermission(Permission.RecipeColorantsetAuxbinder))
            {
                minMaxFixedButtonState = GUI_ELEMENT_STATE.ACTIVATED;
            }
            // always switch off editing foir the leftover tab, if no permission is available
            var backupMeasState = measureLeftoverButtonState;
            if (!claimsPrincipal.HasColibriPermission(Permission.AllowLeftoverWrite))
            {
                backupMeasState = GUI_ELEMENT_STATE.ACTIVATED;
                measureLeftoverButtonState = GUI_ELEMENT_STATE.ACTIVATED;
                configureLeftoverButtonState = GUI_ELEMENT_STATE.ACTIVATED;
            }
            Visibility.SetVisibility(buttonMeasureLeftover, backupMeasState);
            Visibility.SetVisibility(buttonSelectLeftover, measureLeftoverButtonState);
            Visibility.SetVisibility(groupControlLeftoverTemplate, configureLeftoverButtonState);
            Visibility.SetVisibility(buttonMeasAuxBinder, minMaxFixedButtonState);
            Visibility.SetVisibility(buttonSelectAuxBinder, minMaxFixedButtonState);

            var bindersPageState = controlState.IsBindersAdditivesStateNull()
                ? GUI_ELEMENT_STATE.ACTIVATED
                : (GUI_ELEMENT_STATE)controlState.BindersAdditivesState;
            var blackWhitePageState = controlState.IsBlackWhiteEffectsStateNull()
                ? GUI_ELEMENT_STATE.ACTIVATED
                : (GUI_ELEMENT_STATE)controlState.BlackWhiteEffectsState;
            var colorantsPageState = controlState.IsColorantsStateNull()
                ? GUI_ELEMENT_STATE.ACTIVATED
                : (GUI_ELEMENT_STATE)controlState.ColorantsState;
            var leftoverPageState = controlState.IsLeftoverStateNull()
                ? GUI_ELEMENT_STATE.ACTIVATED
                : (GUI_ELEMENT_STATE)controlState.LeftoverState;

            Visibility.SetVisibility(tabPageBindersAdditives, bindersPageState);
            Visibility.SetVisibility(tabPageBlackWhiteEffects, blackWhitePageState);
            Visibility.SetVisibility(tabPageColorants, colorantsPageState);
            Visibility.SetVisibility(tabPageLeftover, leftoverPageState);

            Visibility.SetVisibility(panelControlExcludeList, GUI_ELEMENT_STATE.ENABLED);
            Visibility.SetVisibility(panelControlMinMaxFixMode, GUI_ELEMENT_STATE.ENABLED);
        }

        public void InitWithPermissions()
        {
        }

        public string GetNavigationValue()
        {
            return "colorantSelectionControl";
        }

        public bool IsVisible()
        {
            bool isStepVisible = false;

            switch (TaskController.RecipeWizardMode)
            {
                case RECIPE_WIZARD_MODE.RECIPE_TRAINER:
                case RECIPE_WIZARD_MODE.RECIPE_TMATCH:
                    isStepVisible = true;
                    break;
                case RECIPE_WIZARD_MODE.DEFAULT:
                case RECIPE_WIZARD_MODE.PERFORM_RECIPE_CHECK:
                    isStepVisible = !((ColormatchTemplateDS) TaskController.ColormatchTemplate).ColorantsControlState[0]
                                                .IsIsColorantControlEnabledNull() &&
                                    ((ColormatchTemplateDS) TaskController.ColormatchTemplate).ColorantsControlState[0]
                                    .IsColorantControlEnabled;
                    break;
            }

            return isStepVisible || Visibility.IsCheatVisibility();
        }

        public bool IsValid()
        {
            bool isValid = false;
            containerValidator.HostingForm = ParentForm;

            ValidatorCollection.BaseValidatorCollectionEnumerator enumerator =
                containerValidator.GetValidators().GetEnumerator();
            enumerator.Reset();

            while (enumerator.MoveNext())
            {
                enumerator.Current.Validate();

                isValid = enumerator.Current.IsValid;

                if (isValid == false)
                {
                    break;
                }
            }

            return isValid;
        }

        #endregion
        
        private void buttonMeasureLeftover_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            if (TaskController.IsValid())
            {
                var isGravimetric = PrepareForNewLeftover();
                TaskController.MeasureAndAddLeftover(isGravimetric);
            }

            Cursor = Cursors.Default;
        }

        private bool PrepareForNewLeftover()
        {
            TaskController.CollectDataForRecipe();

            loBackingBo = TaskController.Backing;
            loTargetSettingsBo = TaskController.Target;
            loCombinatoricsParametersBo = TaskController.CombinatoricsParameters;
            loCalculationParametersBo = TaskController.CalculationParameters;

            if (((CalculationParametersDS)TaskController.CalculationParameters).LeftoverTemplate.Count > 0 && 
                !((CalculationParametersDS)TaskController.CalculationParameters).LeftoverTemplate[0].UseCurrentSettings)
            {
                ResultDO resultDO = new ResultDO();
                Selratia.Biz.Datasets.ResultDS resultDS = new Selratia.Biz.Datasets.ResultDS();
                resultDO.GetResult(resultDS, ((CalculationParametersDS)TaskController.CalculationParameters).LeftoverTemplate[0].Template_OID);

                Selratia.Biz.Datasets.ResultDS.ResultRow resultRow = resultDS.Result[resultDS.Result.Count - 1];
                InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultCombinatoricsParameters);
                InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
                loTargetSettingsBo = TaskController.GetCachedSample(resultRow.Target_Sample_OID);
                loBackingBo = TaskController.GetCachedSample(loTargetSettingsBo.Sample[loTargetSettingsBo.Sample.Count - 1].Backing_Sample_OID);

                loCombinatoricsParametersBo = new CombinatoricsParametersBO(resultRow.CombinatoricsParameters);
                loCalculationParametersBo = new CalculationParametersBO(resultRow.CalculationParameters);
            }

            var isGravimetric = !((CalculationParametersDS) loCalculationParametersBo).CalculationParameters[0]
                .DisableContrastOptimization;
            return isGravimetric;
        }

        private void OnLeftoverSpectrumChanged(object sender, EventArgs e)
        {
            var waBo = TaskController.State["{0BE5F178-CB0E-43FC-8C1C-4A28245E5434}"] as SpectrumBO;
            var sbBo = TaskController.State["{535B258A-7DA7-493F-8EA2-38A9E87480CF}"] as SpectrumBO;
            var isGravimetricMode = !((CalculationParametersDS) loCalculationParametersBo)
                .CalculationParameters[0].DisableContrastOptimization;
            if (waBo != null && waBo.Spectrum.Count > 0)
            {
                if (!isGravimetricMode || (sbBo != null && sbBo.Spectrum.Count > 0))
                {
                    // Just in case
                    var form = FindForm();
                    if (form != null) form.Cursor = Cursors.WaitCursor;

                    AddNewLeftover(waBo, sbBo);

                    TaskController.State.Remove("{0BE5F178-CB0E-43FC-8C1C-4A28245E5434}");
                    TaskController.State.Remove("{535B258A-7DA7-493F-8EA2-38A9E87480CF}");

                    form = FindForm();
                    if (form != null) form.Cursor = Cursors.Default;
                }
            }
        }

        private void OnLeftoverOverrideSpectrumChanged(object sender, EventArgs e)
        {
            try
            {
                var waBo = TaskController.State["{005AFAE7-498E-4D1D-B3BD-5A07247D3875}"] as SpectrumBO;
                var sbBo = TaskController.State["{A9E5BBB2-7FE2-49CF-92A0-C81EDEDAAE43}"] as SpectrumBO;
                var oid = TaskController.State["{08B566B8-47C7-4DEC-A621-D62161F4733E}"] as Guid? ?? Guid.Empty;
                var isGravimetricMode = !((CalculationParametersDS) loCalculationParametersBo)
                    .CalculationParameters[0].DisableContrastOptimization;
                if (waBo == null || waBo.Spectrum.Count <= 0)
                {
                    Log?.Warn("No spectra available in OnLeftoverOverrideSpectrumChanged");
                }
                else if (isGravimetricMode && (sbBo == null || sbBo.Spectrum.Count == 0))
                {
                    Log?.Warn("No over black spectra available in OnLeftoverOverrideSpectrumChanged");
                }
                else if (oid == Guid.Empty)
                {
                    Log?.Warn("No ingredient specified in OnLeftoverOverrideSpectrumChanged");
                }
                else
                {
                    // Just in case
                    var form = FindForm();
                    if (form != null) form.Cursor = Cursors.WaitCursor;

                    ReplaceLeftoverSpectrum(waBo, sbBo, oid);

                    TaskController.State.Remove("{005AFAE7-498E-4D1D-B3BD-5A07247D3875}");
                    TaskController.State.Remove("{A9E5BBB2-7FE2-49CF-92A0-C81EDEDAAE43}");
                    TaskController.State.Remove("{08B566B8-47C7-4DEC-A621-D62161F4733E}");
                }
            }
            finally
            {
                var form = FindForm();
                if (form != null) form.Cursor = Cursors.Default;
            }
        }

        private void AddNewLeftover(SpectrumBO spectrumWhiteBo, SpectrumBO spectrumBlackBo)
        {
            var colormatch = ServiceLocator.ObjectFactory.Create<IColormatch>();
            ColorantSetDS.IngredientRow leftoverRow = colormatch.RecyclingCompound(
                spectrumWhiteBo, spectrumBlackBo, loTargetSettingsBo,
                TaskController.ColorantSet, loBackingBo,
                loCombinatoricsParametersBo, loCalculationParametersBo,
                 out var sampleId);

            TaskController.AddLeftoverIngredient(leftoverRow, sampleId);
        }

        private void ReplaceLeftoverSpectrum(SpectrumBO spectrumWhiteBo, SpectrumBO spectrumBlackBo, Guid ingredientOid)
        {
            var colormatch = ServiceLocator.ObjectFactory.Create<IColormatch>();
            var colorantSetBo = new ColorantSetBO((ColorantSetDS)TaskController.ColorantSet);
            ColorantSetDS.IngredientRow leftoverRow = colormatch.RecyclingCompound(
                spectrumWhiteBo, spectrumBlackBo, loTargetSettingsBo,
                colorantSetBo, loBackingBo,
                loCombinatoricsParametersBo, loCalculationParametersBo,
                out var sampleId);

            TaskController.EditLeftoverIngredient(leftoverRow, ingredientOid, sampleId);
        }

        private void combinationsValidator_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;
            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.PERFORM_RECIPE_CHECK)
            {
                // Do not edit: we just need these values for calculations but we do not want to
                // store them, so always valid in this scenario. 
                //
                return;
            }

            var atLeastOnePot1Used = false;
            var atLeastOnePot2Used = false;
            var atLeastOnePot3Used = false;

            var atMost = 0;

            foreach (var ingredient in ((CombinatoricsParametersDS)TaskController.CombinatoricsParameters).Ingredient)
            {
                if (ingredient.RowState != DataRowState.Deleted)
                {
                    ingredient.InCalculation = ingredient.Mandatory || ingredient.Pot1 || ingredient.Pot2 || ingredient.Pot3;
                    if (ingredient.InCalculation && !ingredient.Mandatory)
                    {
                        atMost++;
                        if (ingredient.Pot1)
                        {
                            atLeastOnePot1Used = true;
                        }
                        if (ingredient.Pot2)
                        {
                            atLeastOnePot2Used = true;
                        }
                        if (ingredient.Pot3)
                        {
                            atLeastOnePot3Used = true;
                        }
                    }
                }
            }

            // How many conditions are true?
            var trueCount = 0;
            if (atLeastOnePot1Used)
            {
                trueCount++;
            }
            if (atLeastOnePot2Used)
            {
                trueCount++;
            }
            if (atLeastOnePot3Used)
            {
                trueCount++;
            }

            // Valid if and only if the count of selected pots <= max--atMost--number of selected ingredients.
            //
            if (trueCount > atMost)
            {
                e.Valid = false;
            }
        }

        private void binderMissingValidator_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RECIPE_TRAINER
                || TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.RECIPE_TMATCH
                || TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.PERFORM_RECIPE_CHECK)
            {
                // Skip the binder missing check for the trainer, the TMATCH and the perform check mode.
                e.Valid = true;
                return;
            }

            e.Valid = ((CombinatoricsParametersDS) TaskController.CombinatoricsParameters).HasBinderOrLeftoverInCalculation();
        }

        private void tabControlIngredientSelection_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            UpdateVisibility();

            MakeGridAsBigAsPossible();
        }

        private void MakeGridAsBigAsPossible()
        {
            var bottom = Bottom - 5;
            if (buttonMeasAuxBinder.Visible)
            {
                bottom = Math.Min(bottom, buttonMeasAuxBinder.Top);
            }
            if (groupControlLeftoverTemplate.Visible)
            {
                bottom = Math.Min(bottom, groupControlLeftoverTemplate.Top);
            }
            if (panelControlExcludeList.Visible)
            {
                bottom = Math.Min(bottom, panelControlExcludeList.Top);
            }
            if (panelControlMinMaxFixMode.Visible)
            {
                bottom = Math.Min(bottom, panelControlMinMaxFixMode.Top);
            }
            if (buttonMeasureLeftover.Visible)
            {
                bottom = Math.Min(bottom, buttonMeasureLeftover.Top);
            }
            if (pictureEditLock.Visible)
            {
                bottom = Math.Min(bottom, pictureEditLock.Top);
            }
            if (radioGroupAdvancedCombinatorics.Visible)
            {
                bottom = Math.Min(bottom, radioGroupAdvancedCombinatorics.Top);
            }
            if (panelLimitsUnit.Visible)
            {
                bottom = Math.Min(bottom, panelLimitsUnit.Top);
            }

            tabControlIngredientSelection.Height = bottom - tabControlIngredientSelection.Top;
        }

        private void buttonSelectLeftoverTemplate_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            TaskController.ToLeftoverTemplateSelection();
            UpdateLeftoverTemplateState();

            Cursor = Cursors.Default;
        }

        private void checkEditUseCurrentSettings_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkEditUseCurrentSettings.Checked && 
                ((CalculationParametersDS)TaskController.CalculationParameters).LeftoverTemplate[0].Template_OID == Guid.Empty)
            {
                checkEditUseCurrentSettings.Checked = true;
                return;
            }
            ((CalculationParametersDS)TaskController.CalculationParameters).LeftoverTemplate[0].UseCurrentSettings = checkEditUseCurrentSettings.Checked;
            UpdateLeftoverTemplateState();
        }

        private void UpdateLeftoverTemplateState()
        {
            if (((CalculationParametersDS)TaskController.CalculationParameters).LeftoverTemplate.Count == 0)
            {
                ((CalculationParametersDS)TaskController.CalculationParameters).LeftoverTemplate.AddLeftoverTemplateRow(Guid.Empty, "", true);
            }
            var row = ((CalculationParametersDS)TaskController.CalculationParameters).LeftoverTemplate[0];
            checkEditUseCurrentSettings.Checked = row.UseCurrentSettings;
            checkEditUseCurrentSettings.Enabled = row.Template_OID != Guid.Empty;
            labelLeftoverTemplate.Enabled = !row.UseCurrentSettings;
            labelTemplate.Enabled = !row.UseCurrentSettings;

            labelLeftoverTemplate.Text = row.TemplateName;
        }

        private void buttonSelectLeftover_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            if (TaskController.IsValid())
            {
                PrepareForNewLeftover();

                var selectionForm = new CatalogShadeSelectionForm();
                var scanBo = new SampleBO();
                selectionForm.SampleBO = scanBo;
                if (DialogResult.OK == selectionForm.ShowDialog())
                {
                    var spectrumWhiteBo = scanBo.OverWhiteSpectrum;
                    var spectrumBlackBo = scanBo.OverBlackSpectrum;

                    AddNewLeftover(spectrumWhiteBo, spectrumBlackBo);
                }

                selectionForm.Dispose();
            }

            Cursor = Cursors.Default;
        }

        private void LookupMinMaxUnitSelectedIndexChanged(object sender, EventArgs e)
        {
            var myEnum = (MIN_MAX_UNIT) lookupMinMaxUnit.Value;

            var calculationParameters = ((CalculationParametersDS) TaskController.CalculationParameters).CalculationParameters;
            SetMinMaxFixedUnit(calculationParameters[0].Volumetric,
                ((FormulationParametersDS) TaskController.FormulationParameters).FormulationParameter[0].MinMaxFixMode);

            TaskController.CombinatoricsParameters.SumLimit.MinMaxUnit = (int) myEnum;
        }

        private void SetMinMaxFixedUnit(bool volumetric, MinMaxFixMode minMaxFixMode)
        {
            controlBindersAdditives.SetMinMaxFixedUnit(volumetric, minMaxFixMode);
            controlBWEffects.SetMinMaxFixedUnit(volumetric, minMaxFixMode);
            controlColorants.SetMinMaxFixedUnit(volumetric, minMaxFixMode);
            controlLeftovers.SetMinMaxFixedUnit(volumetric, minMaxFixMode);
        }

        private void buttonMeasAuxBinder_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            TaskController.MeasureAndAddAuxBinder(false);

            Cursor = Cursors.Default;
        }

        private void buttonSelectAuxBinder_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            TaskController.SelectAndAddAuxBinder(false);

            Cursor = Cursors.Default;
        }

        private void simpleLookupExcludeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.IngredientCombiExcludeListViewUse))
            {
                // Skip, user is not permitted, do not update.
                //
                return;
            }
            
            var value = simpleLookupExcludeList.Value as Guid?;
            if (!value.HasValue)
            {
                Log?.Warn("simpleLookupExcludeList.Value is null!");
                ((CombinatoricsParametersDS) TaskController.CombinatoricsParameters).IngredientCombiList
                    .ExcludeListOid
                    = Guid.Empty; // Save no ingredient combination constraint in the target recipe
                return;
            }

            var excludeListOid = value.Value;
            if (((CombinatoricsParametersDS) TaskController.CombinatoricsParameters).IngredientCombiList.ExcludeListOid !=
                excludeListOid)
            {
                ((CombinatoricsParametersDS) TaskController.CombinatoricsParameters).IngredientCombiList.ExcludeListOid =
                    excludeListOid;
                Log?.DebugFormat("Updated TaskController.CombinatoricsParameters.IngredientCombiList.ExcludeListOid to {0}.", excludeListOid);
            }
        }

        private void UpdateExcludeList()
        {
            if (TaskController.ColorantSet == null)
            {
                return;
            }

            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.IngredientCombiExcludeListViewUse))
            {
                // Skip, user is not permitted, do not update.
                //
                return;
            }
            UpdateAvailableExcludeListsInUi();
            UpdateExcludeListInUi();
        }

        private void UpdateAvailableExcludeListsInUi()
        {
            IList<IngredientCombiList> availableExcludeLists = TaskController.IngredientCombiLists;

            simpleLookupExcludeList.BeginInit();
            simpleLookupExcludeList.Add("---", Guid.Empty);
            foreach (var excludeList in availableExcludeLists)
            {
                simpleLookupExcludeList.Add(excludeList.Name, ((ModelBase)excludeList).Oid);
            }

            simpleLookupExcludeList.EndInit();
            Log?.Debug("Added available IngredientCombiLists to the user-interface.");
        }
        
        private void UpdateExcludeListInUi()
        {
            var values = TaskController.CombinatoricsParameters;
            if (values == null)
            {
                Log?.Debug("TaskController.CombinatoricsParameters == null");
                return;
            }

            simpleLookupExcludeList.Value = ((CombinatoricsParametersDS) values).IngredientCombiList.ExcludeListOid;
        }

        private void ShowHideExcludeList(bool show)
        {
            simpleLookupExcludeList.Enabled = simpleLookupExcludeList.Visible = show;
            panelControlExcludeList.Enabled = panelControlExcludeList.Visible = show;
            labelControlExcludeList.Enabled = labelControlExcludeList.Visible = show;
        }

        private void UpdateMinMaxFixMode()
        {
            UpdateAvailableMinMaxFixModesInUi();
            UpdateSelectedMinMaxFixModeInUi();
        }

        private void UpdateSelectedMinMaxFixModeInUi()
        {
            if (((FormulationParametersDS)TaskController.FormulationParameters).FormulationParameter.Count == 0)
            {
                return; // In recipe trainer not available.
            }

            var minMaxFixMode = ((FormulationParametersDS)TaskController.FormulationParameters).FormulationParameter[0].MinMaxFixMode;
            simpleLookupMinMaxFixMode.Value = minMaxFixMode.Enum;
        }

        private void UpdateAvailableMinMaxFixModesInUi()
        {
            if (((FormulationParametersDS) TaskController.FormulationParameters).FormulationParameter.Count == 0)
            {
                Log?.Debug("No FormulationParameters.");
                return; // In recipe trainer not available.
            }

            simpleLookupMinMaxFixMode.BeginInit();
            simpleLookupMinMaxFixMode.Clear();
            foreach (var mode in MinMaxFixMode.GetAllModes())
            {
                simpleLookupMinMaxFixMode.Add(mode.DisplayString, mode.Enum);
            }
            simpleLookupMinMaxFixMode.EndInit();
            Log?.Debug("Added available MinMaxFixMode to the user-interface.");
        }

        private void ShowHideMinMaxFixMode(bool show)
        {
            simpleLookupMinMaxFixMode.Enabled = simpleLookupMinMaxFixMode.Visible = show;
            panelControlMinMaxFixMode.Enabled = panelControlMinMaxFixMode.Visible = show;
            labelControlMinMaxFixMode.Enabled = labelControlMinMaxFixMode.Visible = show;
        }

        private void simpleLookupMinMaxFixMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            var value = simpleLookupMinMaxFixMode.Value as MinMaxFixMode.MinMaxFixModeEnum?;
            if (!value.HasValue)
            {
                Log?.Debug("simpleLookupMinMaxFixMode.Value is null.");
                return;
            }

            var minMaxFixMode = MinMaxFixMode.FromEnum(value.Value);
            if (((FormulationParametersDS)TaskController.FormulationParameters).FormulationParameter.Count == 0)
            {
                Log?.Debug("No FormulationParameters available.");
                return;
            }

            if (((FormulationParametersDS)TaskController.FormulationParameters).FormulationParameter[0].MinMaxFixMode !=
                minMaxFixMode)
            {
                ((FormulationParametersDS)TaskController.FormulationParameters).FormulationParameter[0].MinMaxFixMode =
                    minMaxFixMode;
            }
            SetMinMaxFixedUnit(((CalculationParametersDS)TaskController.CalculationParameters).CalculationParameters[0].Volumetric, 
                ((FormulationParametersDS)TaskController.FormulationParameters).FormulationParameter[0].MinMaxFixMode);
        }

        private void minMaxFixModeValidator_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            if (((FormulationParametersDS)TaskController.FormulationParameters).FormulationParameter.Count == 0)
            {
                return; // TrainerMode --> Valid.
            }

            TaskController.CollectFormulationParameters();
            var hasMinMaxFixModePossible =
                ((FormulationParametersDS) TaskController.FormulationParameters).FormulationParameter[0]
                .IsMinMaxFixModePossible(
                    ((CalculationParametersDS) TaskController.CalculationParameters).CalculationParameters[0]
                    .Volumetric);
            if (!hasMinMaxFixModePossible)
            {
                Log?.Info("MinMaxFixMode is only possible with 'Weight of Total' for gravimetric and 'Volume of Total' for volumetric calculation.");
            }

            bool hasAbsoluteAndPigmentLoadConstraint = true;
            if (((FormulationParametersDS) TaskController.FormulationParameters).FormulationParameter[0]
                .GetMinMaxFixModeEnum() == MinMaxFixMode.MinMaxFixModeEnum.Absolute)
            {
                var pigmentOptimizationMode =
                    (PIGMENT_OPTIMIZATION_MODE) TaskController.FormulationControl.radioGroupPigmentLoadSettings
                                                              .EditValue;
                if (pigmentOptimizationMode == PIGMENT_OPTIMIZATION_MODE.RELATIVE ||
                    pigmentOptimizationMode == PIGMENT_OPTIMIZATION_MODE.ABSOLUTE)
                {
                    Log?.Info("MinMaxFixMode 'Absolute' is only possible if there is no pigment load constraint defined. The pigment load constraint wins, we ignore the absolute ingredient limit.");
                    hasAbsoluteAndPigmentLoadConstraint = false;
                }
            }
            e.Valid = hasMinMaxFixModePossible && hasAbsoluteAndPigmentLoadConstraint;
        }

        #region provide colorant set preview for the different tabs

        private ICommonColorantSetPreview GetBindersColorantSetPreview()
        {
            return GetColorantSetPreview();
        }

        private ICommonColorantSetPreview GetBWEffectsColorantSetPreview()
        {
            return GetColorantSetPreview();
        }

        private ICommonColorantSetPreview GetColorantsColorantSetPreview()
        {
            return GetColorantSetPreview();
        }

        private ICommonColorantSetPreview GetLeftoversColorantSetPreview()
        {
            return GetColorantSetPreview();
        }

        private ICommonColorantSetPreview GetColorantSetPreview()
        {
            ColorantSetBO colorantSetBO = TaskController.ColorantSet;
            if (colorantSetBO?.ColorantSet != null)
            {
                return colorantSetBO.ColorantSet.FirstOrDefault();
            }

            return null;
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ColorantSelectionControl));
            tabControlIngredientSelection = new XtraTabControl();
            tabPageLeftover = new XtraTabPage();
            controlLeftovers = new ColorantSelectionContainerControl();
            tabPageBindersAdditives = new XtraTabPage();
            controlBindersAdditives = new ColorantSelectionContainerControl();
            tabPageBlackWhiteEffects = new XtraTabPage();
            controlBWEffects = new ColorantSelectionContainerControl();
            tabPageColorants = new XtraTabPage();
            controlColorants = new ColorantSelectionContainerControl();
            radioGroupAdvancedCombinatorics = new RadioGroup();
            buttonMeasureLeftover = new SimpleButton();
            containerValidator = new ContainerValidator();
            combinationsValidator = new CustomValidator();
            pictureEditLock = new PictureEdit();
            binderMissingValidator = new CustomValidator();
            groupControlLeftoverTemplate = new GroupControl();
            buttonSelectLeftoverTemplate = new SimpleButton();
            labelLeftoverTemplate = new LabelControl();
            labelTemplate = new LabelControl();
            checkEditUseCurrentSettings = new CheckEdit();
            buttonSelectLeftover = new SimpleButton();
            labelControl1 = new LabelControl();
            lookupMinMaxUnit = new SimpleLookup();
            panelLimitsUnit = new PanelControl();
            buttonMeasAuxBinder = new SimpleButton();
            panelControlExcludeList = new PanelControl();
            labelControlExcludeList = new LabelControl();
            simpleLookupExcludeList = new SimpleLookup();
            panelControlMinMaxFixMode = new PanelControl();
            labelControlMinMaxFixMode = new LabelControl();
            simpleLookupMinMaxFixMode = new SimpleLookup();
            minMaxFixModeValidator = new CustomValidator();
            buttonSelectAuxBinder = new SimpleButton();
            ((ISupportInitialize)tabControlIngredientSelection).BeginInit();
            tabControlIngredientSelection.SuspendLayout();
            tabPageLeftover.SuspendLayout();
            tabPageBindersAdditives.SuspendLayout();
            tabPageBlackWhiteEffects.SuspendLayout();
            tabPageColorants.SuspendLayout();
            ((ISupportInitialize)radioGroupAdvancedCombinatorics.Properties).BeginInit();
            ((ISupportInitialize)combinationsValidator).BeginInit();
            ((ISupportInitialize)pictureEditLock.Properties).BeginInit();
            ((ISupportInitialize)binderMissingValidator).BeginInit();
            ((ISupportInitialize)groupControlLeftoverTemplate).BeginInit();
            groupControlLeftoverTemplate.SuspendLayout();
            ((ISupportInitialize)checkEditUseCurrentSettings.Properties).BeginInit();
            ((ISupportInitialize)lookupMinMaxUnit).BeginInit();
            ((ISupportInitialize)panelLimitsUnit).BeginInit();
            panelLimitsUnit.SuspendLayout();
            ((ISupportInitialize)panelControlExcludeList).BeginInit();
            panelControlExcludeList.SuspendLayout();
            ((ISupportInitialize)simpleLookupExcludeList).BeginInit();
            ((ISupportInitialize)panelControlMinMaxFixMode).BeginInit();
            panelControlMinMaxFixMode.SuspendLayout();
            ((ISupportInitialize)simpleLookupMinMaxFixMode).BeginInit();
            ((ISupportInitialize)minMaxFixModeValidator).BeginInit();
            SuspendLayout();
            // 
            // tabControlIngredientSelection
            // 
            resources.ApplyResources(tabControlIngredientSelection, "tabControlIngredientSelection");
            tabControlIngredientSelection.Name = "tabControlIngredientSelection";
            tabControlIngredientSelection.SelectedTabPage = tabPageLeftover;
            tabControlIngredientSelection.TabPages.AddRange(new XtraTabPage[]
            {
                tabPageBindersAdditives,
                tabPageBlackWhiteEffects,
                tabPageColorants,
                tabPageLeftover
            });
            tabControlIngredientSelection.SelectedPageChanged += new TabPageChangedEventHandler(tabControlIngredientSelection_SelectedPageChanged);
            // 
            // tabPageLeftover
            // 
            tabPageLeftover.Controls.Add(controlLeftovers);
            tabPageLeftover.Name = "tabPageLeftover";
            resources.ApplyResources(tabPageLeftover, "tabPageLeftover");
            // 
            // controlLeftovers
            // 
            controlLeftovers.DataSource = null;
            controlLeftovers.IngredientDataTable = null;
            resources.ApplyResources(controlLeftovers, "controlLeftovers");
            controlLeftovers.Name = "controlLeftovers";
            controlLeftovers.RecipeWizardMode = RECIPE_WIZARD_MODE.DEFAULT;
            controlLeftovers.ShowAdditives = false;
            controlLeftovers.ShowBinders = false;
            controlLeftovers.ShowBlackWhite = false;
            controlLeftovers.ShowColorants = false;
            controlLeftovers.ShowEffects = false;
            controlLeftovers.ShowLeftovers = true;
            // 
            // tabPageBindersAdditives
            // 
            tabPageBindersAdditives.Controls.Add(controlBindersAdditives);
            tabPageBindersAdditives.Name = "tabPageBindersAdditives";
            resources.ApplyResources(tabPageBindersAdditives, "tabPageBindersAdditives");
            // 
            // controlBindersAdditives
            // 
            controlBindersAdditives.DataSource = null;
            controlBindersAdditives.IngredientDataTable = null;
            resources.ApplyResources(controlBindersAdditives, "controlBindersAdditives");
            controlBindersAdditives.Name = "controlBindersAdditives";
            controlBindersAdditives.RecipeWizardMode = RECIPE_WIZARD_MODE.DEFAULT;
            controlBindersAdditives.ShowAdditives = true;
            controlBindersAdditives.ShowBinders = true;
            controlBindersAdditives.ShowBlackWhite = false;
            controlBindersAdditives.ShowColorants = false;
            controlBindersAdditives.ShowEffects = false;
            controlBindersAdditives.ShowLeftovers = false;
            // 
            // tabPageBlackWhiteEffects
            // 
            tabPageBlackWhiteEffects.Controls.Add(controlBWEffects);
            tabPageBlackWhiteEffects.Name = "tabPageBlackWhiteEffects";
            resources.ApplyResources(tabPageBlackWhiteEffects, "tabPageBlackWhiteEffects");
            // 
            // controlBWEffects
            // 
            controlBWEffects.DataSource = null;
            controlBWEffects.IngredientDataTable = null;
            resources.ApplyResources(controlBWEffects, "controlBWEffects");
            controlBWEffects.Name = "controlBWEffects";
            controlBWEffects.RecipeWizardMode = RECIPE_WIZARD_MODE.DEFAULT;
            controlBWEffects.ShowAdditives = false;
            controlBWEffects.ShowBinders = false;
            controlBWEffects.ShowBlackWhite = true;
            controlBWEffects.ShowColorants = false;
            controlBWEffects.ShowEffects = true;
            controlBWEffects.ShowLeftovers = false;
            // 
            // tabPageColorants
            // 
            tabPageColorants.Controls.Add(controlColorants);
            tabPageColorants.Name = "tabPageColorants";
            resources.ApplyResources(tabPageColorants, "tabPageColorants");
            // 
            // controlColorants
            // 
            controlColorants.DataSource = null;
            controlColorants.IngredientDataTable = null;
            resources.ApplyResources(controlColorants, "controlColorants");
            controlColorants.Name = "controlColorants";
            controlColorants.RecipeWizardMode = RECIPE_WIZARD_MODE.DEFAULT;
            controlColorants.ShowAdditives = false;
            controlColorants.ShowBinders = false;
            controlColorants.ShowBlackWhite = false;
            controlColorants.ShowColorants = true;
            controlColorants.ShowEffects = false;
            controlColorants.ShowLeftovers = false;
            // 
            // radioGroupAdvancedCombinatorics
            // 
            resources.ApplyResources(radioGroupAdvancedCombinatorics, "radioGroupAdvancedCombinatorics");
            radioGroupAdvancedCombinatorics.Name = "radioGroupAdvancedCombinatorics";
            radioGroupAdvancedCombinatorics.Properties.Appearance.BackColor = (Color)resources.GetObject("radioGroupAdvancedCombinatorics.Properties.Appearance.BackColor");
            radioGroupAdvancedCombinatorics.Properties.Appearance.Options.UseBackColor = true;
            radioGroupAdvancedCombinatorics.Properties.BorderStyle = BorderStyles.NoBorder;
            radioGroupAdvancedCombinatorics.Properties.Columns = 2;
            radioGroupAdvancedCombinatorics.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem(resources.GetObject("radioGroupAdvancedCombinatorics.Properties.Items"), resources.GetString("radioGroupAdvancedCombinatorics.Properties.Items1")),
                new RadioGroupItem(resources.GetObject("radioGroupAdvancedCombinatorics.Properties.Items2"), resources.GetString("radioGroupAdvancedCombinatorics.Properties.Items3"))
            });
            radioGroupAdvancedCombinatorics.EditValueChanged += new EventHandler(radioGroupAdvancedCombinatorics_EditValueChanged);
            // 
            // buttonMeasureLeftover
            // 
            resources.ApplyResources(buttonMeasureLeftover, "buttonMeasureLeftover");
            buttonMeasureLeftover.Name = "buttonMeasureLeftover";
            buttonMeasureLeftover.Click += new EventHandler(buttonMeasureLeftover_Click);
            // 
            // containerValidator
            // 
            containerValidator.ContainerToValidate = this;
            // 
            // combinationsValidator
            // 
            combinationsValidator.ControlToValidate = this;
            resources.ApplyResources(combinationsValidator, "combinationsValidator");
            combinationsValidator.Icon = (Icon)resources.GetObject("combinationsValidator.Icon");
            combinationsValidator.Validating += new CustomValidator.ValidatingEventHandler(combinationsValidator_Validating);
            // 
            // pictureEditLock
            // 
            resources.ApplyResources(pictureEditLock, "pictureEditLock");
            pictureEditLock.Name = "pictureEditLock";
            pictureEditLock.Properties.AllowFocused = false;
            pictureEditLock.Properties.Appearance.BackColor = (Color)resources.GetObject("pictureEditLock.Properties.Appearance.BackColor");
            pictureEditLock.Properties.Appearance.Options.UseBackColor = true;
            pictureEditLock.Properties.BorderStyle = BorderStyles.NoBorder;
            pictureEditLock.Properties.ReadOnly = true;
            pictureEditLock.Properties.ShowMenu = false;
            // 
            // binderMissingValidator
            // 
            binderMissingValidator.ControlToValidate = this;
            resources.ApplyResources(binderMissingValidator, "binderMissingValidator");
            binderMissingValidator.Icon = (Icon)resources.GetObject("binderMissingValidator.Icon");
            binderMissingValidator.Validating += new CustomValidator.ValidatingEventHandler(binderMissingValidator_Validating);
            // 
            // groupControlLeftoverTemplate
            // 
            resources.ApplyResources(groupControlLeftoverTemplate, "groupControlLeftoverTemplate");
            groupControlLeftoverTemplate.Controls.Add(buttonSelectLeftoverTemplate);
            groupControlLeftoverTemplate.Controls.Add(labelLeftoverTemplate);
            groupControlLeftoverTemplate.Controls.Add(labelTemplate);
            groupControlLeftoverTemplate.Controls.Add(checkEditUseCurrentSettings);
            groupControlLeftoverTemplate.Name = "groupControlLeftoverTemplate";
            // 
            // buttonSelectLeftoverTemplate
            // 
            resources.ApplyResources(buttonSelectLeftoverTemplate, "buttonSelectLeftoverTemplate");
            buttonSelectLeftoverTemplate.Name = "buttonSelectLeftoverTemplate";
            buttonSelectLeftoverTemplate.Click += new EventHandler(buttonSelectLeftoverTemplate_Click);
            // 
            // labelLeftoverTemplate
            // 
            resources.ApplyResources(labelLeftoverTemplate, "labelLeftoverTemplate");
            labelLeftoverTemplate.Name = "labelLeftoverTemplate";
            // 
            // labelTemplate
            // 
            resources.ApplyResources(labelTemplate, "labelTemplate");
            labelTemplate.Name = "labelTemplate";
            // 
            // checkEditUseCurrentSettings
            // 
            resources.ApplyResources(checkEditUseCurrentSettings, "checkEditUseCurrentSettings");
            checkEditUseCurrentSettings.Name = "checkEditUseCurrentSettings";
            checkEditUseCurrentSettings.Properties.Caption = resources.GetString("checkEditUseCurrentSettings.Properties.Caption");
            checkEditUseCurrentSettings.CheckedChanged += new EventHandler(checkEditUseCurrentSettings_CheckedChanged);
            // 
            // buttonSelectLeftover
            // 
            resources.ApplyResources(buttonSelectLeftover, "buttonSelectLeftover");
            buttonSelectLeftover.Name = "buttonSelectLeftover";
            buttonSelectLeftover.Click += new EventHandler(buttonSelectLeftover_Click);
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // lookupMinMaxUnit
            // 
            resources.ApplyResources(lookupMinMaxUnit, "lookupMinMaxUnit");
            lookupMinMaxUnit.Name = "lookupMinMaxUnit";
            lookupMinMaxUnit.SelectedIndexChanged += new EventHandler(LookupMinMaxUnitSelectedIndexChanged);
            // 
            // panelLimitsUnit
            // 
            resources.ApplyResources(panelLimitsUnit, "panelLimitsUnit");
            panelLimitsUnit.Appearance.BackColor = (Color)resources.GetObject("panelLimitsUnit.Appearance.BackColor");
            panelLimitsUnit.Appearance.Options.UseBackColor = true;
            panelLimitsUnit.BorderStyle = BorderStyles.NoBorder;
            panelLimitsUnit.Controls.Add(labelControl1);
            panelLimitsUnit.Controls.Add(lookupMinMaxUnit);
            panelLimitsUnit.Name = "panelLimitsUnit";
            // 
            // buttonMeasAuxBinder
            // 
            resources.ApplyResources(buttonMeasAuxBinder, "buttonMeasAuxBinder");
            buttonMeasAuxBinder.Name = "buttonMeasAuxBinder";
            buttonMeasAuxBinder.Click += new EventHandler(buttonMeasAuxBinder_Click);
            // 
            // panelControlExcludeList
            // 
            resources.ApplyResources(panelControlExcludeList, "panelControlExcludeList");
            panelControlExcludeList.Appearance.BackColor = (Color)resources.GetObject("panelControlExcludeList.Appearance.BackColor");
            panelControlExcludeList.Appearance.Options.UseBackColor = true;
            panelControlExcludeList.BorderStyle = BorderStyles.NoBorder;
            panelControlExcludeList.Controls.Add(labelControlExcludeList);
            panelControlExcludeList.Controls.Add(simpleLookupExcludeList);
            panelControlExcludeList.Name = "panelControlExcludeList";
            // 
            // labelControlExcludeList
            // 
            resources.ApplyResources(labelControlExcludeList, "labelControlExcludeList");
            labelControlExcludeList.Name = "labelControlExcludeList";
            // 
            // simpleLookupExcludeList
            // 
            resources.ApplyResources(simpleLookupExcludeList, "simpleLookupExcludeList");
            simpleLookupExcludeList.Name = "simpleLookupExcludeList";
            simpleLookupExcludeList.SelectedIndexChanged += new EventHandler(simpleLookupExcludeList_SelectedIndexChanged);
            // 
            // panelControlMinMaxFixMode
            // 
            resources.ApplyResources(panelControlMinMaxFixMode, "panelControlMinMaxFixMode");
            panelControlMinMaxFixMode.Appearance.BackColor = (Color)resources.GetObject("panelControlMinMaxFixMode.Appearance.BackColor");
            panelControlMinMaxFixMode.Appearance.Options.UseBackColor = true;
            panelControlMinMaxFixMode.BorderStyle = BorderStyles.NoBorder;
            panelControlMinMaxFixMode.Controls.Add(labelControlMinMaxFixMode);
            panelControlMinMaxFixMode.Controls.Add(simpleLookupMinMaxFixMode);
            panelControlMinMaxFixMode.Name = "panelControlMinMaxFixMode";
            // 
            // labelControlMinMaxFixMode
            // 
            resources.ApplyResources(labelControlMinMaxFixMode, "labelControlMinMaxFixMode");
            labelControlMinMaxFixMode.Name = "labelControlMinMaxFixMode";
            // 
            // simpleLookupMinMaxFixMode
            // 
            resources.ApplyResources(simpleLookupMinMaxFixMode, "simpleLookupMinMaxFixMode");
            simpleLookupMinMaxFixMode.Name = "simpleLookupMinMaxFixMode";
            simpleLookupMinMaxFixMode.SelectedIndexChanged += new EventHandler(simpleLookupMinMaxFixMode_SelectedIndexChanged);
            // 
            // minMaxFixModeValidator
            // 
            minMaxFixModeValidator.ControlToValidate = this;
            resources.ApplyResources(minMaxFixModeValidator, "minMaxFixModeValidator");
            minMaxFixModeValidator.Icon = (Icon)resources.GetObject("minMaxFixModeValidator.Icon");
            minMaxFixModeValidator.Validating += new CustomValidator.ValidatingEventHandler(minMaxFixModeValidator_Validating);
            // 
            // buttonSelectAuxBinder
            // 
            resources.ApplyResources(buttonSelectAuxBinder, "buttonSelectAuxBinder");
            buttonSelectAuxBinder.Name = "buttonSelectAuxBinder";
            buttonSelectAuxBinder.Click += new EventHandler(buttonSelectAuxBinder_Click);
            // 
            // ColorantSelectionControl
            // 
            Controls.Add(panelControlMinMaxFixMode);
            Controls.Add(panelControlExcludeList);
            Controls.Add(buttonSelectAuxBinder);
            Controls.Add(buttonMeasAuxBinder);
            Controls.Add(panelLimitsUnit);
            Controls.Add(buttonSelectLeftover);
            Controls.Add(groupControlLeftoverTemplate);
            Controls.Add(pictureEditLock);
            Controls.Add(radioGroupAdvancedCombinatorics);
            Controls.Add(tabControlIngredientSelection);
            Controls.Add(buttonMeasureLeftover);
            Name = "ColorantSelectionControl";
            resources.ApplyResources(this, "$this");
            Load += new EventHandler(ColorantSelectionControl_Load);
            ((ISupportInitialize)tabControlIngredientSelection).EndInit();
            tabControlIngredientSelection.ResumeLayout(false);
            tabPageLeftover.ResumeLayout(false);
            tabPageBindersAdditives.ResumeLayout(false);
            tabPageBlackWhiteEffects.ResumeLayout(false);
            tabPageColorants.ResumeLayout(false);
            ((ISupportInitialize)radioGroupAdvancedCombinatorics.Properties).EndInit();
            ((ISupportInitialize)combinationsValidator).EndInit();
            ((ISupportInitialize)pictureEditLock.Properties).EndInit();
            ((ISupportInitialize)binderMissingValidator).EndInit();
            ((ISupportInitialize)groupControlLeftoverTemplate).EndInit();
            groupControlLeftoverTemplate.ResumeLayout(false);
            groupControlLeftoverTemplate.PerformLayout();
            ((ISupportInitialize)checkEditUseCurrentSettings.Properties).EndInit();
            ((ISupportInitialize)lookupMinMaxUnit).EndInit();
            ((ISupportInitialize)panelLimitsUnit).EndInit();
            panelLimitsUnit.ResumeLayout(false);
            panelLimitsUnit.PerformLayout();
            ((ISupportInitialize)panelControlExcludeList).EndInit();
            panelControlExcludeList.ResumeLayout(false);
            panelControlExcludeList.PerformLayout();
            ((ISupportInitialize)simpleLookupExcludeList).EndInit();
            ((ISupportInitialize)panelControlMinMaxFixMode).EndInit();
            panelControlMinMaxFixMode.ResumeLayout(false);
            panelControlMinMaxFixMode.PerformLayout();
            ((ISupportInitialize)simpleLookupMinMaxFixMode).EndInit();
            ((ISupportInitialize)minMaxFixModeValidator).EndInit();
            ResumeLayout(false);
        }

        #endregion

    }
}
