/*
 * Shows the result step of the recipe wizard: three grids list the recipe summary, the calculated
 * or corrected results and the formulation, all bound to tables held by TaskController. On first
 * load the control refreshes its state through the change handlers, binds the grids, and picks the
 * correction layout or the new-recipe layout from the wizard mode. It then links its tab control
 * to the shade view's tab control and restores the saved tab. An illuminant change in the light
 * booth is written back into the calculation parameters before the shade view is redrawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessObject;
using Selratia.ColorHub;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Localization;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Ui.Validators;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Properties;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui;
using Selratia.Ui.Commands;
using Selratia.Ui.Message;
using Selratia.XtraGrid;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public partial class RecipeResultControl : BaseControl, IRecipeWizardStep, ISupportInitialize
    {
        private const int ExpertRatingIndicatorSize = 8;

        private readonly Literals literals = Literals.Instance;

        /// <summary>
        /// Predicted costs keyed by Guid; starts empty for each control instance.
        /// </summary>
        private readonly IDictionary<Guid, PredictedCost> predictedSampleCostCache = new Dictionary<Guid, PredictedCost>();

        /// <summary>
        /// Each service is resolved through the null-conditional operator, so when
        /// ServiceLocator.ObjectFactory is null these fields stay null instead of throwing during
        /// construction.
        /// </summary>
        private readonly IQuickColorQualityCorrectionJobCommand quickColorQualityCorrectionJobCommand =
            ServiceLocator.ObjectFactory?.Create<IQuickColorQualityCorrectionJobCommand>();

        private readonly IMainFormFactory mainFormFactory = ServiceLocator.ObjectFactory?.Create<IMainFormFactory>();

        private readonly IResultRepository resultRepository = ServiceLocator.ObjectFactory?.Create<IResultRepository>();
        private CustomValidator physicalSampleValidator;
        private ContainerValidator containerValidator;

        private SampleImpl target;
        /// <summary>
        /// Readonly, so it can be set only here or in the constructor, which assigns the shared
        /// InplaceBlobber instance.
        /// </summary>
        private readonly InplaceBlobber inplaceBlobber;
        private ImageCollection images;
        private ImageComboBoxItem imageComboBoxItemRecipeTypeDevelopment;
        private ImageComboBoxItem imageComboBoxItemRecipeTypeProduced;
        private ImageComboBoxItem imageComboBoxItemRecipeTypeMaster;
        private ImageComboBoxItem imageComboBoxItemRecipeTypeInProduction;
        private bool preventFocusChange;

        internal SelratiaGridControl gridControlRecipeSummary;
        internal SelratiaGridControl gridControlRecipe;
        internal SelratiaGridView gridViewRecipeSummary;
        internal ColibriGridColumn col1stIlluminant;
        internal ColibriGridColumn col2ndIlluminant;
        internal ColibriGridColumn col3rdIlluminant;
        private ColibriGridColumn colColorant1;
        private ColibriGridColumn colColorant2;
        private ColibriGridColumn colColorant3;
        private ColibriGridColumn colColorant4;
        private ColibriGridColumn colContrast;
        internal LabelControl labelFormulation;
        private PanelControl panelRecipe;
        private SimpleButton buttonSave;
        private SimpleButton buttonManual;
        internal SelratiaGridView gridViewRecipe;
        private ColibriGridColumn colExpertRating_Recipe;
        private RichTextBox richTextSEMessage;
        private PanelControl panelRightSide;
        private ColibriGridColumn colDateTime;
        private ColibriGridColumn colPhysicalName;
        private RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit2;
        private RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit3;
        private RepositoryItemHyperLinkEdit hyperLinkPhysicalSample;
        private LinkLabel linkInfo;
        private ToolTipController toolTipController1;
        private SimpleButton buttonPhysicalSample;
        private SimpleButton buttonCorrection;
        private ColibriGridColumn colConc1;
        private ColibriGridColumn colConc2;
        private ColibriGridColumn colConc3;
        private ColibriGridColumn colConc4;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        internal ColibriGridColumn colIsLocked;
        internal ColibriGridColumn colTargetColor;
        internal ColibriGridColumn colPhysicalSampleColor;
        private ColibriGridColumn colCMC;
        internal ColibriGridColumn colPredictedColor;
        private ColibriGridColumn colCIE00;
        private RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private ColibriGridColumn colCIE94;
        private ColibriGridColumn colFMC2;
        private ColibriGridColumn colDeltaE;
        internal ColibriGridColumn colExpertRating;
        internal ColibriGridColumn colIngredientName;
        internal ColibriGridColumn colPredictedConc;
        internal ColibriGridColumn colPredictedAmount;
        internal ColibriGridColumn colPredictedAddition;
        internal ColibriGridColumn colDisplayAsSolids;
        internal ColibriGridColumn colIsFixed;
        private RepositoryItemCheckEdit repositoryItemCheckEditIsFixed;
        internal ColibriGridColumn colSortOrder;
        internal ColibriGridColumn colSolventAmount;
        private ColibriGridColumn colIndex;
        internal ColibriGridColumn colPhysicalSamplePRInkAmount;
        internal ColibriGridColumn colPredictedPRInkAmount;
        internal ColibriGridColumn colPredictedPRInkAddition;
        internal ColibriGridColumn colPhysicalSampleConc;
        internal ColibriGridColumn colPhysicalSampleAmount;
        internal ColibriGridColumn colPhysicalSampleHeavyInkAmount;
        internal ColibriGridColumn colPhysicalSamplePasteInkAmount;
        internal ColibriGridColumn colPredictedPasteInkAmount;
        internal ColibriGridColumn colPredictedHeavyInkAmount;
        internal ColibriGridColumn colPredictedHeavyInkAddition;
        internal ColibriGridColumn colPredictedPasteInkAddition;
        private SimpleButton buttonSaveCorrection;
        private SimpleButton buttonManualCorrection;
        private GroupControl groupBoxCorrection;
        private GroupControl groupBoxNewRecipe;
        private LabelControl labelRecipeList;
        private PanelControl panelButtons;
        private PanelControl panelRecipeList;
        private PictureBox warningIcon;
        private ColibriGridColumn colSaved;
        private RepositoryItemCheckEdit repositoryItemCheckEditSaved;
        private ColibriGridColumn colFlop;
        internal ColibriGridColumn colColorPreview;
        private ColibriGridColumn colHunter;
        internal SimpleButton buttonCorrectNewRecipe;
        private RepositoryItemSnapSpinEdit repositoryItemSpinEditInstrCorr;
        private RepositoryItemSnapSpinEdit repositoryItemSpinEditInstrOffset;
        private ColibriGridColumn colDeltaL;
        private ColibriGridColumn colDeltaa;
        private ColibriGridColumn colDeltab;
        private ColibriGridColumn colDeltaC;
        private ColibriGridColumn colDeltah;
        private PanelControl panelButtons2;
        private PanelControl panelUpper;
        private SplitterControl splitterControlHorizontal;
        private PanelControl panelRight;
        private SplitterControl splitterControlVertical;
        internal ColibriGridColumn colIngredientCost;
        internal ColibriGridColumn colIngredientBinderConc;
        private PictureBox pictureBoxManuallyChanged;
        private ColibriGridColumn colUseForCorrection;
        private RepositoryItemCheckEdit repositoryItemCheckEditUseForCorrection;
        private ColibriGridColumn colColorant0;
        private ColibriGridColumn colColorant5;
        private ColibriGridColumn colConc0;
        private ColibriGridColumn colConc5;
        private ColibriGridColumn colColorPreviews;
        private ColibriGridColumn colComposition;
        internal ColibriGridColumn col4thIlluminant;
        private SplitContainerControl splitterUpperRight;
        private ColibriGridColumn colWarning;
        private RepositoryItemCheckEdit repositoryItemCheckEditWarning;
        private ColibriGridColumn colRecipeType;
        internal ColibriGridColumn colProductCode;
        internal ColibriGridColumn colMinMaxFix;
        internal ColibriGridColumn colIngredientAbsoluteCost;
        internal ColibriGridColumn colIngredientConc;
        internal ColibriGridColumn colAbsolutePrice;
        internal ColibriGridColumn colRelativePrice;
        internal ColibriGridColumn colCostAbsolute;
        internal ColibriGridColumn colCostRelative;
        internal ColibriGridColumn colNormalizedAbsolutePrice;
        internal ColibriGridColumn colCostAbsoluteNormalized;
        internal ColibriGridColumn colIngredientNormalizedAbsoluteCost;
        internal ColibriGridColumn colPhysicalSampleConcVolumetric;
        internal ColibriGridColumn colPredictedConcVolumetric;
        private ColibriGridColumn colUser;
        private ColibriGridColumn colOpacity;
        private ColibriGridColumn DeltaEExposed1;
        private ColibriGridColumn DeltaEExposed2;
        private ColibriGridColumn GreyScaleExposed1;
        private ColibriGridColumn GreyScaleExposed2;
        private ColibriGridColumn DeltaLExposed1;
        private ColibriGridColumn DeltaAExposed1;
        private ColibriGridColumn DeltaBExposed1;
        private ColibriGridColumn DeltaCExposed1;
        private ColibriGridColumn DeltaHExposed1;
        private ColibriGridColumn DeltaLExposed2;
        private ColibriGridColumn DeltaAExposed2;
        private ColibriGridColumn DeltaBExposed2;
        private ColibriGridColumn DeltaCExposed2;
        private ColibriGridColumn DeltaHExposed2;

        /// <summary>
        /// Creates the control and sets the images for the checked state of its check columns.
        /// </summary>
        public RecipeResultControl()
        {
            // Must run first, because the lines below use the repository items, the picture box
            // and combiShadeView, which it creates.
            InitializeComponent();

            // The Saved and Warning check columns show these images when the cell value is
            // checked.
            repositoryItemCheckEditSaved.PictureChecked = ImageLoader.Instance.GetSavedRecipeImage();
            repositoryItemCheckEditWarning.PictureChecked = Resources.warning_16;
            pictureBoxManuallyChanged.Image = ImageLoader.Instance.GetHandImage();

            // An illuminant picked in the light booth is fed back into the calculation parameters
            // by the handler below.
            combiShadeView.MultiLightBoothControl.IlluminantObserverChanged += MultiLightBoothControl_IlluminantObserverChanged;

            inplaceBlobber = InplaceBlobber.Instance;
        }

        /// <summary>
        /// Copies the newly chosen illuminant into the matching row of the Light table, then
        /// redraws the shade view.
        /// </summary>
        private void MultiLightBoothControl_IlluminantObserverChanged(object sender, IlluminantObserverEventArgs e)
        {
            CalculationParametersDS.LightDataTable table = TaskController.CalculationParameters.Light;

            // Event indexes beyond the table are ignored: with two Light rows, Index 2 changes
            // nothing and skips the redraw.
            if (table.Count > e.Index)
            {
                table[e.Index].Illuminant = e.NewIlluminantObserver.Illuminant;
                // The property is assigned to itself so that its setter runs again with the edited
                // table before the view is refreshed.
                TaskController.CalculationParameters = TaskController.CalculationParameters;
                UpdateCombiShadeView();
            }
        }

        /// <summary>
        /// Stores the selected right-hand tab, so the next load can restore it through the same
        /// UserSettings value.
        /// </summary>
        private void SynchronizedTabPage_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            UserSettings.Instance.TabPageIndexRight = synchronizedTabPage.SelectedTabPageIndex;
        }

        /// <summary>
        /// Runs the one-time setup of the step; outside design mode it refreshes the UI from the
        /// current task state and then binds the data.
        /// </summary>
        private void RecipeResultControl_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                richTextSEMessage.Clear();
                richTextSEMessage.Visible = false;

                richTextSEMessage.Dock = DockStyle.Bottom;
                gridControlResult.Dock = DockStyle.Fill;
                gridControlRecipeSummary.Dock = DockStyle.Fill;
                // Each change handler is called with an empty EventArgs so that the controls
                // reflect the current backing, target, recipe list, predicted recipe and physical
                // sample before the grids are bound.
                OnBackingChanged(this, new EventArgs());
                OnTargetChanged(this, new EventArgs());
                OnRecipeListChanged(this, new EventArgs());
                OnPredictedRecipeChanged(this, new EventArgs());
                OnPhysicalSampleChanged(this, new EventArgs());
                // All three grids use TaskController tables directly, so edits in the grids change
                // the task data itself.
                gridControlRecipeSummary.DataSource = TaskController.RecipeSummary.RecipeSummary;
                gridControlResult.DataSource = TaskController.Result.Result;
                gridControlRecipe.DataSource = TaskController.FormulationData.Formulation;

                // Correction mode fills the step with the correction group and titles the list as
                // a history. Every other mode shows the new-recipe group.
                if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.CORRECT_RECIPE)
                {
                    groupBoxCorrection.Dock = DockStyle.Fill;
                    groupBoxCorrection.Visible = true;
                    groupBoxNewRecipe.Visible = false;
                    labelRecipeList.Text = literals.GetLiteral("CORRECTION_HISTORY");
                }
                else
                {
                    groupBoxCorrection.Visible = false;
                    groupBoxNewRecipe.Dock = DockStyle.Fill;
                    groupBoxNewRecipe.Visible = true;
                    labelRecipeList.Text = literals.GetLiteral("LIST_OF_CALCULATED_RECIPES");
                }
                // Setting MaxWidth to the current width stops the preview columns from being
                // widened beyond their first size.
                colColorPreview.MaxWidth = colColorPreview.Width;
                colColorPreviews.MaxWidth = colColorPreviews.Width;

                AddButtons();

                // The saved tab index is restored before the handler is attached, so this restore
                // does not fire SelectedPageChanged.
                synchronizedTabPage.OtherTabControl = combiShadeView.TabControl;
                synchronizedTabPage.SelectedTabPageIndex = UserSettings.Instance.TabPageIndexRight;
                synchronizedTabPage.SelectedPageChanged += SynchronizedTabPage_SelectedPageChanged;
                // Header changes in the shade view are passed on to the synchronized tab page.
                combiShadeView.HeaderChangedEvent += combiShadeView_HeaderChangedEvent;

                // This runs only in correction mode: each result row is checked and may lose its
                // use-in-correction flag.
                if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.CORRECT_RECIPE)
                {
                    foreach (ResultDS.ResultRow row in TaskController.Result.Result)
                    {
                        SetInCorrectionToFalseIfRequired(row);
                    }
                }

                InitRepositoryItemImageComboBoxRecipeType();
                InitSavePhysicalAsStandardMenu();
            }

            // The handler removes itself even in design mode, so a later Load event does not
            // repeat the setup or add the event subscriptions a second time.
            Load -= RecipeResultControl_Load;
        }

        /// <summary>
        /// Clears UsePhysSampleInCorrection on a row when all four conditions hold. The row is
        /// flagged, the last result row is not deleted, the row is not that last row (compared by
        /// Sequence), and its predicted or physical sample has an ingredient that does not exist.
        /// For rows with Sequence 1, 2 and 3, a flagged row 1 with a missing ingredient is cleared,
        /// while row 3 always keeps its flag.
        /// </summary>
        private void SetInCorrectionToFalseIfRequired(ResultDS.ResultRow row)
        {
            // The RowState test comes before Sequence is read, because ADO.NET throws when a field
            // of a deleted row is read. The && chain also means the ingredient lookup runs only
            // for rows that pass the cheaper tests. Count - 1 is safe here because the caller only
            // passes rows of this same table, so it is never empty.
            if (row.UsePhysSampleInCorrection &&
                TaskController.Result.Result[TaskController.Result.Result.Count - 1].RowState != DataRowState.Deleted &&
                row.Sequence != TaskController.Result.Result[TaskController.Result.Result.Count - 1].Sequence &&
                !DoesPredictedOrPhysicalSampleContainOnlyExistingIngredients(row))
            {
                row.UsePhysSampleInCorrection = false;
            }
        }

        /// <summary>
        /// Keeps the tab headers of the two tab controls in step.
        /// </summary>
        private void combiShadeView_HeaderChangedEvent(object sender, TabPageChangedEventArgs eventArgs)
        {
            synchronizedTabPage.HeaderChangedEvent(sender, eventArgs);
        }

        /// <summary>
        /// Adds a context-menu entry for saving the physical sample as a standard, but only for
        /// users who hold the StandardCreate permission.
        /// </summary>
        private void InitSavePhysicalAsStandardMenu()
        {
            if (DesignMode)
            {
                return;
            }

            if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.StandardCreate))
            {
                // The menu item and its Click handler are created only once, so repeated calls
                // reuse the same item.
                if (savePhysicalAsStandardDxMenuItem == null)
                {
                    // The caption is built from a format string with the customized name for a
                    // standard.
                    savePhysicalAsStandardDxMenuItem = new DXMenuItem(string.Format(LiteralsResx.SaveAs0, CustomizedLiterals.Standard));
                    savePhysicalAsStandardDxMenuItem.Click += SavePhysicalAsStandardDxMenuItem_Click;
                }
                // The item is added to the result grid's popup menu through this event.
                gridViewResult.PopupMenuShowing += GridViewResult_PopupMenuShowing;
            }
        }

        /// <summary>
        /// Fills the recipe-type image combo box, then attaches its Enter and EditValueChanged
        /// handlers.
        /// </summary>
        private void InitRepositoryItemImageComboBoxRecipeType()
        {
            InitRepositoryItemImageComboBoxRecipeTypeItems();
            repositoryItemImageComboBoxRecipeType.Enter += RepositoryItemImageComboBoxRecipeType_Enter;
            repositoryItemImageComboBoxRecipeType.EditValueChanged += RepositoryItemImageComboBoxRecipeType_EditValueChanged;
        }

        /// <summary>
        /// Sets up the four recipe-type entries of the image combo box. Each entry maps a
        /// RECIPE_TYPE value to an image index in the order the images are added: Development 0,
        /// Produced 1, Master 2, In production 3.
        /// </summary>
        private void InitRepositoryItemImageComboBoxRecipeTypeItems()
        {
            // A list that already holds four items counts as set up, so the method returns at once
            // and the images and items are not rebuilt.
            if (repositoryItemImageComboBoxRecipeType.Items.Count == 4)
            {
                return;
            }

            // The image collection is built only once; its order must match the image indexes
            // given to the items below.
            if (images == null)
            {
                ImageLoader imageLoader = ImageLoader.Instance;
                images = new ImageCollection();
                images.AddImage(imageLoader.GetRecipeTypeDevelopment());
                images.AddImage(imageLoader.GetRecipeTypeProduced());
                images.AddImage(imageLoader.GetRecipeTypeMaster());
                images.AddImage(imageLoader.GetRecipeTypeInProduction());
            }

            if (imageComboBoxItemRecipeTypeDevelopment == null)
            {
                // The description is empty, so the cell shows only the glyph.
                imageComboBoxItemRecipeTypeDevelopment = new ImageComboBoxItem((int) RECIPE_TYPE.DEVELOPMENT, 0) { Description = string.Empty };
            }

            if (imageComboBoxItemRecipeTypeProduced == null)
            {
                imageComboBoxItemRecipeTypeProduced = new ImageComboBoxItem((int) RECIPE_TYPE.PRODUCED, 1) { Description = string.Empty };
            }

            if (imageComboBoxItemRecipeTypeMaster == null)
            {
                imageComboBoxItemRecipeTypeMaster = new ImageComboBoxItem((int) RECIPE_TYPE.MASTER, 2) { Description = string.Empty };
            }

            if (imageComboBoxItemRecipeTypeInProduction == null)
            {
                imageComboBoxItemRecipeTypeInProduction = new ImageComboBoxItem((int) RECIPE_TYPE.INPRODUCTION, 3) { Description = string.Empty };
            }


            // Glyphs are centered because the items have no text beside them.
            repositoryItemImageComboBoxRecipeType.GlyphAlignment = HorzAlignment.Center;
            repositoryItemImageComboBoxRecipeType.SmallImages = images;

            // Clearing first means a partly filled list (any count other than 4) is replaced, not
            // appended to, so no entry appears twice.
            repositoryItemImageComboBoxRecipeType.Items.Clear();

            repositoryItemImageComboBoxRecipeType.Items.Add(imageComboBoxItemRecipeTypeDevelopment);

            repositoryItemImageComboBoxRecipeType.Items.Add(imageComboBoxItemRecipeTypeProduced);

            repositoryItemImageComboBoxRecipeType.Items.Add(imageComboBoxItemRecipeTypeMaster);

            repositoryItemImageComboBoxRecipeType.Items.Add(imageComboBoxItemRecipeTypeInProduction);
        }
    }
}
