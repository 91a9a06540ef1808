/*
 * Lets the user adjust the ingredient set for a batch correction and then runs a correction recipe
 * calculation with it. The constructor builds a working CombinatoricsParametersBO from the task
 * controller. The Load handler fills it from the predicted recipe, or from the physical sample
 * when no prediction exists, and binds it to the recipe grid and to one ingredient-selection tab
 * per ingredient group present. Mouse handlers on the grid toggle the fix flag or take ingredients
 * out of the calculation, writing straight into that object. The correct button pushes it into the
 * controller's recipe list and target, runs the correction, and reloads the object from the new
 * predicted recipe.
 */
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword

using System;
using System.ComponentModel;
using Selratia.Controls.UI;
using Selratia.Framework.Interfaces;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Images;
using Selratia.Ui.Message.Windows;
using C5.Windows.Utils;

namespace Selratia.RecipeCalculation.PopupDialogs
{
	/// <summary>
	/// Zusammenfassung für BatchCorrectionInputForm.
	/// </summary>
	public class BatchCorrectionInputForm : Selratia.Controls.UI.RootForm2
	{
		#region Controller Pro p e r t y

        /// <summary>
        /// Result control whose StartKnightRider and StopKnightRider calls bracket the correction
        /// run in butCorrect_Click and DoneWithCalculation.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RecipeResultControl Controller { get; set; }

        /// <summary>
        /// Set from Controller in the constructor. Load, the mouse handlers and the calculation
        /// dereference it without a null check, so it must be non-null before the form loads.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RecipeCalculationController TaskController { get; set; }

		#endregion

		#region private Fields

		/// <summary>
		/// Snapshot of PredictedRecipe taken when the form loads, before any correction run changes
		/// it.
		/// </summary>
		private BusinessObject.SampleBO sampleAtBeginingCopy;

		/// <summary>
		/// Working ingredient set shared by the grid, all four selection controls and the
		/// correction call. Grid clicks edit its Ingredient rows in place.
		/// </summary>
		private Biz.Temporary.CombinatoricsParametersBO combiParams;
        /// <summary>
        /// Hit info from the last MouseDown. MouseUp acts only when the release lands on the same
        /// spot, then resets it to null, so a press dragged onto another cell does nothing.
        /// </summary>
        private GridHitInfo lastMouseDownHitInfo;

		private GridControl gridControlRecipe;
		private GridColumn colIngredient;
		private GridColumn colFix;
		private DevExpress.XtraTab.XtraTabPage tabBindersAdditives;
		private DevExpress.XtraTab.XtraTabPage tabBlackWhiteEffects;
		private DevExpress.XtraTab.XtraTabPage tabColorants;
        private DevExpress.XtraTab.XtraTabPage tabLeftovers;
        private ColorantSelectionContainerControl controlBindersAdditives;
        private ColorantSelectionContainerControl controlColorants;
        private ColorantSelectionContainerControl controlBWEffects;
        private ColorantSelectionContainerControl controlLeftovers;
        private DevExpress.XtraTab.XtraTabControl tabControlIngredientSource;
        private GridColumn colColorPreview;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditIngredient;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit doubleInputCellEditor;
        private DevExpress.XtraEditors.SimpleButton butSuggestAddPigs;
        private DevExpress.XtraEditors.SimpleButton buttonClose;
        private GridView gridViewRecipe;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControlManualRecipe;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditRemove;
        private GridColumn colRemove;
        private Selratia.Controls.UI.RepositoryItemSnapSpinEdit repositoryItemSpinEditF;
        private Selratia.Controls.UI.RepositoryItemSnapSpinEdit repositoryItemSpinEditC;
        private GridColumn colFormulationNow;
        private GridColumn colFormulationNew;
        private GridColumn colDeltaFormulation;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditFixed;
        private System.ComponentModel.Container components;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		internal Selratia.Controls.UI.SnapSpinEdit snapSpinEditMaxAdditionalAmount;
		private DevExpress.XtraEditors.SimpleButton butCorrect;
		private DevExpress.XtraEditors.GroupControl groupBoxBatchCorrection;
		private DevExpress.XtraEditors.PanelControl panelControlLimitBatchAddition;
		internal DevExpress.XtraEditors.CheckEdit checkEditBADeltaE;
		internal Selratia.Controls.UI.SnapSpinEdit spinEditDeltaEBatchAddition;
		internal DevExpress.XtraEditors.CheckEdit checkEditBAAmount;
		internal DevExpress.XtraEditors.CheckEdit checkEditBAPercent;
		internal Selratia.Controls.UI.SnapSpinEdit spinEditLimitBatchAddition;
		private DevExpress.XtraEditors.LabelControl labelControl1;
        internal DevExpress.XtraEditors.CheckEdit checkEditNoLimitBatchAddition;
        internal DevExpress.XtraEditors.RadioGroup radioGroupBatchCalculationMode;
        private GridColumn colInCalculation;
        private GridColumn colLowerLimit;
        private GridColumn gridUpperLimit;

        private static readonly IColibriLogger log = ObjectFactory?.Create<IColibriLogger>();
		#endregion

		#region ctor & Destructors

        /// <summary>
        /// Leaves Controller and TaskController null, so TaskController has to be assigned before
        /// Load runs.
        /// </summary>
        public BatchCorrectionInputForm() : this(null) { }
        public BatchCorrectionInputForm(RecipeResultControl controller)
        {
            combiParams = new Biz.Temporary.CombinatoricsParametersBO();
            this.Controller = controller;
            this.TaskController = controller?.TaskController;

            if (TaskController != null)
            {
                // Only done when a controller exists; otherwise combiParams stays a fresh, empty
                // object until Load initialises it.
                combiParams.Set(TaskController.CombinatoricsParameters);
            }

            InitializeComponent();

            ImageLoader theImageLoader = ImageLoader.Instance;
            this.Icon = theImageLoader.GetColormatchIcon();

            
        }
        #endregion

        #region Methods
        private void BatchCorrectionInputForm_Load(object sender, System.EventArgs e)
		{
			sampleAtBeginingCopy = new BusinessObject.SampleBO();
			BusinessObject.SampleBO myOriginalRecipeBO = new BusinessObject.SampleBO();
			// Taken before myOriginalRecipeBO is filled, so it reflects the prediction as it was
			// when the dialog opened.
			sampleAtBeginingCopy.Set(TaskController.PredictedRecipe);
			// Chooses the starting recipe. If the prediction has any solid rows it is used. With
			// zero rows, as when nothing has been predicted yet, the physical sample is used
			// instead.
			if (TaskController.PredictedRecipe.SolidRecipe.Count > 0)
				myOriginalRecipeBO.Set(TaskController.PredictedRecipe);
			else
				myOriginalRecipeBO.Set(TaskController.PhysicalSample);

            // The industry comes from the colorant set's Industry_OID. The volumetric flag comes
            // from the first calculation parameter set, the same index used throughout this form.
            combiParams.InitWithRecipeDs(Selratia.Domain.Constants.IndustryTypeSafe.FromGuid(TaskController.ColorantSet.Industry_OID), myOriginalRecipeBO, TaskController.CalculationParameters.CalculationParameters[0].Volumetric);

			gridControlRecipe.DataSource = combiParams.Ingredient;
			// Only rows with InCalculation true are shown. Rows removed through the remove column
			// stay in the table but disappear from the grid.
			colInCalculation.FilterInfo = new ColumnFilterInfo(ColumnFilterType.Custom, null, "[InCalculation] = true", "[InCalculation] = true");
			gridViewRecipe.ApplyColumnsFilter();

			this.controlBindersAdditives.IsManualRecipeColorantSelection = true;
			this.controlBWEffects.IsManualRecipeColorantSelection = true;
			this.controlColorants.IsManualRecipeColorantSelection = true;
			this.controlLeftovers.IsManualRecipeColorantSelection = true;

            this.controlBindersAdditives.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlBWEffects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlColorants.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlLeftovers.Dock = System.Windows.Forms.DockStyle.Fill;

            bool existBindersAdditives = false;
            bool existBWEffects = false;
            bool existColorants = false;
            bool existLeftovers = false;

            // The designer adds all four pages. They are cleared here so that only pages for
            // groups present in combiParams are re-added below.
            tabControlIngredientSource.TabPages.Clear();
            foreach (CombinatoricsParametersDS.IngredientGroupRow row in this.combiParams.IngredientGroup)
			{
				// Maps group IDs to pages: 0 and 1 to binders/additives, 2 and 4 to
				// black-white/effects, 3 to colorants, 5 to leftovers. Any other ID adds no page,
				// and repeated IDs only set the same flag again.
				switch (row.IngredientGroupID)
				{
					case 0: // ALL = 0
                    case 1: // BinderAdditive = 1
						existBindersAdditives = true;
						break;
					case 2: // BlackWhite = 2
                    case 4: // Effect = 4
						existBWEffects = true;
						break;
					case 3: // Colorants = 3
						existColorants = true;
						break;
					case 5: // Leftover = 5
						existLeftovers = true;
						break;
				}
			}

			// Pages are added in this fixed order whatever the row order. A selection control gets
			// the wizard mode and combiParams only when its page is shown.
			if (existBindersAdditives)
			{
				tabControlIngredientSource.TabPages.Add(tabBindersAdditives);
				this.controlBindersAdditives.RecipeWizardMode = TaskController.RecipeWizardMode;
                this.controlBindersAdditives.DataSource = combiParams;
			}
			if (existBWEffects)
			{
				tabControlIngredientSource.TabPages.Add(tabBlackWhiteEffects);
				this.controlBWEffects.RecipeWizardMode = TaskController.RecipeWizardMode;
				this.controlBWEffects.DataSource = combiParams;
			}
			if (existColorants)
			{
                tabControlIngredientSource.TabPages.Add(tabColorants);
				this.controlColorants.RecipeWizardMode = TaskController.RecipeWizardMode;
				this.controlColorants.DataSource = combiParams;
			}
			if (existLeftovers)
			{
                tabControlIngredientSource.TabPages.Add(tabLeftovers);
                this.controlLeftovers.RecipeWizardMode = TaskController.RecipeWizardMode;
                this.controlLeftovers.DataSource = combiParams;
			}

			// The colorants page is preselected when present; otherwise the first added page is
			// selected.
			if (existColorants)
				tabControlIngredientSource.SelectedTabPage = tabColorants;
			else
                tabControlIngredientSource.SelectedTabPageIndex = 0;

			this.gridViewRecipe.UpdateTotalSummary();

            // Writes the radio group's starting value into the formulation parameters even if the
            // user never changes it. EditValue must hold a boxed int for the cast.
            radioGroupBatchCalculationMode_SelectedIndexChanged(sender, e);
		}

		/// <summary>
		/// Only the preview column is custom-drawn; every other cell keeps default drawing.
		/// </summary>
		private void gridViewRecipe_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			if (e.Column == colColorPreview)
			{
				DevExpressHelperWin.DrawColorPreview(e);
			}
		}

		/// <summary>
		/// Treats two hits as the same when every area flag, the row handle and the column match. A
		/// null on either side gives false, so a MouseUp without a recorded MouseDown is ignored.
		/// </summary>
		public static bool Equals(GridHitInfo hitInfo1, GridHitInfo hitInfo2)
		{
			if (hitInfo1 == null || hitInfo2 == null)
				return false;
			if (hitInfo1.InColumn != hitInfo2.InColumn ||
				hitInfo1.InFilterPanel != hitInfo2.InFilterPanel ||
				hitInfo1.InGroupColumn != hitInfo2.InGroupColumn ||
				hitInfo1.InGroupPanel != hitInfo2.InGroupPanel ||
				hitInfo1.InRow != hitInfo2.InRow ||
				hitInfo1.InRowCell != hitInfo2.InRowCell ||
				hitInfo1.IsValid != hitInfo2.IsValid)
				return false;
			if (hitInfo1.RowHandle != hitInfo2.RowHandle ||
				hitInfo1.Column != hitInfo2.Column)
				return false;
			return true;
		}

		private void gridViewRecipe_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			GridView view = sender as GridView;
			lastMouseDownHitInfo = view.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
		}

		private void gridViewRecipe_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			GridView view = sender as GridView;
			GridHitInfo hitInfo = view.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));

			// Releases outside any column, such as on empty grid space, end here.
			if (sender == null || hitInfo == null || hitInfo.Column == null || hitInfo.Column.Name == null)
				return;

			if (lastMouseDownHitInfo == null
				|| Equals(lastMouseDownHitInfo, hitInfo) == false)
				return;

			// An empty grid is skipped, since the fix-header branch reads row 0.
			if (view.RowCount == 0)
				return;

			// A header click on the fix column sets every in-calculation row to the inverse of the
			// first visible row's fix value. For example, if row 0 is fixed, all rows become
			// unfixed. DataRowCount covers only rows that pass the InCalculation filter.
			if (hitInfo.InColumnPanel && hitInfo.Column == colFix)
			{
				bool allBinderAreFixed = !(view.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow).fix;
				for (int i = 0; i < view.DataRowCount; i++)
				{
					CombinatoricsParametersDS.IngredientRow myRow = view.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
					if (myRow.InCalculation)
						myRow.fix = allBinderAreFixed;
				}
			}
			// Removal is refused for the physical sample's first solid row and for any ingredient
			// in a non-deleted physical sample row. This means only ingredients added here can be
			// removed.
			if (hitInfo.InRowCell && hitInfo.Column == colRemove)
			{
				CombinatoricsParametersDS.IngredientRow row = view.GetDataRow(hitInfo.RowHandle) as CombinatoricsParametersDS.IngredientRow;
				// SolidRecipe[0] must exist for this check, so the physical sample needs at least
				// one solid row.
				if (row.Ingredient_OID == TaskController.PhysicalSample.SolidRecipe[0].Ingredient_OID)
				{
					MessageBoxHelper.Instance.Warning("REMOVE_OF_BINDER_NOT_ALLOWED");
					return;
				}
				Guid ingredient_oid = row.Ingredient_OID;
				foreach (SampleDS.SolidRecipeRow solidRecipe in TaskController.PhysicalSample.SolidRecipe)
				{
					if (solidRecipe.RowState != System.Data.DataRowState.Deleted && solidRecipe.Ingredient_OID == ingredient_oid)
					{
						MessageBoxHelper.Instance.Warning("REMOVE_INGREDIENT_NOT_ALLOWED");
						return;
					}
				}

				// Removal clears every flag and concentration and sets InCalculation false. The
				// column filter then hides the row, while the row itself stays in combiParams.
				row.fix = false;
				row.Pot1 = false;
				row.Pot2 = false;
				row.Pot3 = false;
				row.InCalculation = false;
				row.Mandatory = false;
				row.fixConc = 0;
				row.FormulationConcentration = 0;
				gridViewRecipe.ClearSelection();
				// Moves focus one row away and back so the grid re-evaluates the focused row after
				// the edit. At the first row it steps down and up; elsewhere it steps up and down.
				int delta = gridViewRecipe.IsFirstRow ? 1 : -1;
				gridViewRecipe.MoveBy(delta);
				gridViewRecipe.MoveBy(-delta);
			}
			// The fix column has AllowEdit false, so clicking its cell toggles the value here
			// instead of in an editor.
			if (hitInfo.InRowCell && hitInfo.Column == colFix)
			{
				CombinatoricsParametersDS.IngredientRow row = view.GetDataRow(hitInfo.RowHandle) as CombinatoricsParametersDS.IngredientRow;
				row.fix = !row.fix;
				gridViewRecipe.UpdateCurrentRow();
			}
			// Refreshes the footer sums after any change above, then drops the stored press so the
			// next click starts clean.
			this.gridViewRecipe.UpdateTotalSummary();
			lastMouseDownHitInfo = null;
		}

		private void butCorrect_Click(object sender, System.EventArgs e)
		{
            Controller.StartKnightRider();
            var myColormatch = ObjectFactory.Create<Selratia.BusinessLayer.I_BL_DALTELIX_API.IColormatch>();

			// The mode for the correction run is taken from the radio group.
			// Closing and reopening the form puts the radio group's value back through the Load
			// handler.
			TaskController.FormulationParameters.FormulationParameter[0].BatchCalculationMode = (int)this.radioGroupBatchCalculationMode.EditValue;
			// The same combiParams is written into both RecipeList and Target, with the same
			// formulation parameters, colorant set and volumetric flag.
			combiParams.ToSampleBo(TaskController.RecipeList, TaskController.FormulationParameters, TaskController.ColorantSet, TaskController.CalculationParameters.CalculationParameters[0].Volumetric);
			combiParams.ToSampleBo(TaskController.Target, TaskController.FormulationParameters, TaskController.ColorantSet, TaskController.CalculationParameters.CalculationParameters[0].Volumetric);

			BusinessLayer.Formulation b = new BusinessLayer.Formulation(TaskController.ColorantSet);
			// Solids for RecipeList are calculated after the ingredient set is applied and before
			// the correction call reads it.
			b.CalculateSolids(TaskController.RecipeList, TaskController.FormulationParameters, TaskController.CalculationParameters.CalculationParameters[0].Volumetric);



			myColormatch.CalculateCorrectionRecipeV3(	this.TaskController.RecipeList, 
														this.TaskController.RecipeSummary,
			                                            this.TaskController.PhysicalSample, 
														this.TaskController.PhysicalSampleBacking, 
														this.TaskController.Target, 
														this.TaskController.ColorantSet.ColorantSetDs, 
														this.TaskController.Backing, 
														this.TaskController.CalculationParameters, 
														this.TaskController.ExpertSystemParameters,
                                                        this.TaskController.FormulationParameters,
														this.combiParams);
            // Runs right after the correction call returns, so the busy indicator stops and the
            // grid shows the result in the same click.
            DoneWithCalculation();
        }

        /// <summary>
        /// Stops the busy indicator and reloads combiParams from PredictedRecipe so the grid and
        /// selection controls show the corrected recipe. Unlike Load, it has no fallback to
        /// PhysicalSample when the prediction has no solid rows.
        /// </summary>
        public void DoneWithCalculation()
        {
            Controller.StopKnightRider();
            this.combiParams.InitWithRecipeDs(Selratia.Domain.Constants.IndustryTypeSafe.FromGuid(TaskController.ColorantSet.Industry_OID), TaskController.PredictedRecipe, TaskController.CalculationParameters.CalculationParameters[0].Volumetric);
		}

		/// <summary>
		/// buttonClose is also the form's CancelButton with DialogResult Cancel, so Escape closes
		/// the form the same way.
		/// </summary>
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Called on each selection change, from Load and indirectly matched in butCorrect_Click,
		/// so FormulationParameter[0] always mirrors the radio group when a calculation starts.
		/// </summary>
		private void radioGroupBatchCalculationMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			TaskController.FormulationParameters.FormulationParameter[0].BatchCalculationMode = (int)this.radioGroupBatchCalculationMode.EditValue;
		}
		#endregion

		#region Disposer

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only managed components are released, and only when called from Dispose rather than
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
		#endregion

		#region InitializeComponent

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Code in dieser Methode muss nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchCorrectionInputForm));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            this.splitContainerControlManualRecipe = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridControlRecipe = new DevExpress.XtraGrid.GridControl();
            this.gridViewRecipe = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colColorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
            this.doubleInputCellEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colIngredient = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEditIngredient = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colFix = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEditFixed = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colLowerLimit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditF = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
            this.gridUpperLimit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFormulationNow = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFormulationNew = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDeltaFormulation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRemove = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEditRemove = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.colInCalculation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditC = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
            this.tabControlIngredientSource = new DevExpress.XtraTab.XtraTabControl();
            this.tabBindersAdditives = new DevExpress.XtraTab.XtraTabPage();
            this.controlBindersAdditives = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.tabColorants = new DevExpress.XtraTab.XtraTabPage();
            this.controlColorants = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.tabBlackWhiteEffects = new DevExpress.XtraTab.XtraTabPage();
            this.controlBWEffects = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.tabLeftovers = new DevExpress.XtraTab.XtraTabPage();
            this.controlLeftovers = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.butSuggestAddPigs = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.snapSpinEditMaxAdditionalAmount = new Selratia.Controls.UI.SnapSpinEdit();
            this.buttonClose = new DevExpress.XtraEditors.SimpleButton();
            this.butCorrect = new DevExpress.XtraEditors.SimpleButton();
            this.groupBoxBatchCorrection = new DevExpress.XtraEditors.GroupControl();
            this.panelControlLimitBatchAddition = new DevExpress.XtraEditors.PanelControl();
            this.checkEditBADeltaE = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditDeltaEBatchAddition = new Selratia.Controls.UI.SnapSpinEdit();
            this.checkEditBAAmount = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditBAPercent = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditLimitBatchAddition = new Selratia.Controls.UI.SnapSpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditNoLimitBatchAddition = new DevExpress.XtraEditors.CheckEdit();
            this.radioGroupBatchCalculationMode = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlManualRecipe)).BeginInit();
            this.splitContainerControlManualRecipe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRecipe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInputCellEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditIngredient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFixed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlIngredientSource)).BeginInit();
            this.tabControlIngredientSource.SuspendLayout();
            this.tabBindersAdditives.SuspendLayout();
            this.tabColorants.SuspendLayout();
            this.tabBlackWhiteEffects.SuspendLayout();
            this.tabLeftovers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditMaxAdditionalAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxBatchCorrection)).BeginInit();
            this.groupBoxBatchCorrection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLimitBatchAddition)).BeginInit();
            this.panelControlLimitBatchAddition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBADeltaE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDeltaEBatchAddition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBAAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBAPercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditLimitBatchAddition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditNoLimitBatchAddition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupBatchCalculationMode.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControlManualRecipe
            // 
            resources.ApplyResources(this.splitContainerControlManualRecipe, "splitContainerControlManualRecipe");
            this.splitContainerControlManualRecipe.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            this.splitContainerControlManualRecipe.Horizontal = false;
            this.splitContainerControlManualRecipe.Name = "splitContainerControlManualRecipe";
            // 
            // splitContainerControlManualRecipe.Panel1
            // 
            this.splitContainerControlManualRecipe.Panel1.Controls.Add(this.gridControlRecipe);
            resources.ApplyResources(this.splitContainerControlManualRecipe.Panel1, "splitContainerControlManualRecipe.Panel1");
            // 
            // splitContainerControlManualRecipe.Panel2
            // 
            this.splitContainerControlManualRecipe.Panel2.Controls.Add(this.tabControlIngredientSource);
            resources.ApplyResources(this.splitContainerControlManualRecipe.Panel2, "splitContainerControlManualRecipe.Panel2");
            this.splitContainerControlManualRecipe.SplitterPosition = 227;
            // 
            // gridControlRecipe
            // 
            resources.ApplyResources(this.gridControlRecipe, "gridControlRecipe");
            this.gridControlRecipe.MainView = this.gridViewRecipe;
            this.gridControlRecipe.Name = "gridControlRecipe";
            this.gridControlRecipe.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.doubleInputCellEditor,
            this.repositoryItemTextEditIngredient,
            this.repositoryItemButtonEditRemove,
            this.repositoryItemSpinEditF,
            this.repositoryItemSpinEditC,
            this.repositoryItemCheckEditFixed});
            this.gridControlRecipe.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewRecipe});
            // 
            // gridViewRecipe
            // 
            this.gridViewRecipe.Appearance.FocusedCell.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gridViewRecipe.Appearance.FocusedCell.BackColor2")));
            this.gridViewRecipe.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewRecipe.Appearance.FocusedRow.BackColor")));
            this.gridViewRecipe.Appearance.FocusedRow.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gridViewRecipe.Appearance.FocusedRow.BackColor2")));
            this.gridViewRecipe.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewRecipe.Appearance.FocusedRow.ForeColor")));
            this.gridViewRecipe.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridViewRecipe.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridViewRecipe.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewRecipe.Appearance.HideSelectionRow.BackColor")));
            this.gridViewRecipe.Appearance.HideSelectionRow.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gridViewRecipe.Appearance.HideSelectionRow.BackColor2")));
            this.gridViewRecipe.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewRecipe.Appearance.HideSelectionRow.ForeColor")));
            this.gridViewRecipe.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridViewRecipe.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridViewRecipe.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewRecipe.Appearance.SelectedRow.BackColor")));
            this.gridViewRecipe.Appearance.SelectedRow.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gridViewRecipe.Appearance.SelectedRow.BackColor2")));
            this.gridViewRecipe.Appearance.SelectedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewRecipe.Appearance.SelectedRow.ForeColor")));
            this.gridViewRecipe.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridViewRecipe.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridViewRecipe.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colColorPreview,
            this.colIngredient,
            this.colFix,
            this.colLowerLimit,
            this.gridUpperLimit,
            this.colFormulationNow,
            this.colFormulationNew,
            this.colDeltaFormulation,
            this.colRemove,
            this.colInCalculation});
            this.gridViewRecipe.GridControl = this.gridControlRecipe;
            resources.ApplyResources(this.gridViewRecipe, "gridViewRecipe");
            this.gridViewRecipe.Name = "gridViewRecipe";
            this.gridViewRecipe.OptionsCustomization.AllowFilter = false;
            this.gridViewRecipe.OptionsCustomization.AllowGroup = false;
            this.gridViewRecipe.OptionsCustomization.AllowSort = false;
            this.gridViewRecipe.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewRecipe.OptionsMenu.EnableColumnMenu = false;
            this.gridViewRecipe.OptionsMenu.EnableFooterMenu = false;
            this.gridViewRecipe.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewRecipe.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewRecipe.OptionsView.ShowFooter = true;
            this.gridViewRecipe.OptionsView.ShowGroupPanel = false;
            this.gridViewRecipe.OptionsView.ShowIndicator = false;
            this.gridViewRecipe.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewRecipe_CustomDrawCell);
            this.gridViewRecipe.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewRecipe_MouseDown);
            this.gridViewRecipe.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewRecipe_MouseUp);
            // 
            // colColorPreview
            // 
            this.colColorPreview.ColumnEdit = this.doubleInputCellEditor;
            this.colColorPreview.FieldName = "DisplayColorOverWhiteBlack";
            this.colColorPreview.Name = "colColorPreview";
            this.colColorPreview.OptionsColumn.AllowEdit = false;
            this.colColorPreview.OptionsColumn.AllowFocus = false;
            this.colColorPreview.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colColorPreview.OptionsColumn.AllowMove = false;
            this.colColorPreview.OptionsColumn.AllowSize = false;
            this.colColorPreview.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colColorPreview.OptionsColumn.FixedWidth = true;
            this.colColorPreview.OptionsColumn.ReadOnly = true;
            this.colColorPreview.OptionsColumn.ShowInCustomizationForm = false;
            this.colColorPreview.OptionsFilter.AllowFilter = false;
            this.colColorPreview.Tag = "";
            resources.ApplyResources(this.colColorPreview, "colColorPreview");
            // 
            // doubleInputCellEditor
            // 
            resources.ApplyResources(this.doubleInputCellEditor, "doubleInputCellEditor");
            this.doubleInputCellEditor.Name = "doubleInputCellEditor";
            // 
            // colIngredient
            // 
            this.colIngredient.ColumnEdit = this.repositoryItemTextEditIngredient;
            this.colIngredient.FieldName = "Name";
            this.colIngredient.MinWidth = 150;
            this.colIngredient.Name = "colIngredient";
            this.colIngredient.OptionsColumn.AllowEdit = false;
            this.colIngredient.OptionsColumn.AllowFocus = false;
            this.colIngredient.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredient.OptionsColumn.AllowMove = false;
            this.colIngredient.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredient.OptionsColumn.ReadOnly = true;
            this.colIngredient.OptionsColumn.ShowInCustomizationForm = false;
            this.colIngredient.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.colIngredient, "colIngredient");
            // 
            // repositoryItemTextEditIngredient
            // 
            this.repositoryItemTextEditIngredient.Appearance.Options.UseTextOptions = true;
            this.repositoryItemTextEditIngredient.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.repositoryItemTextEditIngredient.AppearanceDisabled.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemTextEditIngredient.AppearanceDisabled.ForeColor")));
            this.repositoryItemTextEditIngredient.AppearanceDisabled.Options.UseForeColor = true;
            this.repositoryItemTextEditIngredient.AppearanceDisabled.Options.UseTextOptions = true;
            this.repositoryItemTextEditIngredient.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.repositoryItemTextEditIngredient, "repositoryItemTextEditIngredient");
            this.repositoryItemTextEditIngredient.Name = "repositoryItemTextEditIngredient";
            // 
            // colFix
            // 
            this.colFix.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colFix.AppearanceHeader.BackColor")));
            this.colFix.AppearanceHeader.Font = ((System.Drawing.Font)(resources.GetObject("colFix.AppearanceHeader.Font")));
            this.colFix.AppearanceHeader.ForeColor = ((System.Drawing.Color)(resources.GetObject("colFix.AppearanceHeader.ForeColor")));
            this.colFix.AppearanceHeader.Options.UseBackColor = true;
            this.colFix.AppearanceHeader.Options.UseFont = true;
            this.colFix.AppearanceHeader.Options.UseForeColor = true;
            this.colFix.AppearanceHeader.Options.UseTextOptions = true;
            this.colFix.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colFix, "colFix");
            this.colFix.ColumnEdit = this.repositoryItemCheckEditFixed;
            this.colFix.FieldName = "fix";
            this.colFix.MinWidth = 40;
            this.colFix.Name = "colFix";
            this.colFix.OptionsColumn.AllowEdit = false;
            this.colFix.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colFix.OptionsColumn.AllowMove = false;
            this.colFix.OptionsColumn.AllowSize = false;
            this.colFix.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colFix.OptionsColumn.FixedWidth = true;
            this.colFix.OptionsColumn.ReadOnly = true;
            this.colFix.OptionsColumn.ShowInCustomizationForm = false;
            this.colFix.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemCheckEditFixed
            // 
            resources.ApplyResources(this.repositoryItemCheckEditFixed, "repositoryItemCheckEditFixed");
            this.repositoryItemCheckEditFixed.Name = "repositoryItemCheckEditFixed";
            this.repositoryItemCheckEditFixed.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Grayed;
            // 
            // colLowerLimit
            // 
            resources.ApplyResources(this.colLowerLimit, "colLowerLimit");
            this.colLowerLimit.ColumnEdit = this.repositoryItemSpinEditF;
            this.colLowerLimit.FieldName = "LowConcLimit";
            this.colLowerLimit.MinWidth = 80;
            this.colLowerLimit.Name = "colLowerLimit";
            this.colLowerLimit.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colLowerLimit.OptionsColumn.AllowMove = false;
            this.colLowerLimit.OptionsColumn.AllowSize = false;
            this.colLowerLimit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colLowerLimit.OptionsColumn.FixedWidth = true;
            this.colLowerLimit.OptionsColumn.ShowInCustomizationForm = false;
            this.colLowerLimit.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemSpinEditF
            // 
            resources.ApplyResources(this.repositoryItemSpinEditF, "repositoryItemSpinEditF");
            this.repositoryItemSpinEditF.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditF.Buttons"))), resources.GetString("repositoryItemSpinEditF.Buttons1"), ((int)(resources.GetObject("repositoryItemSpinEditF.Buttons2"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons3"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons4"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemSpinEditF.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemSpinEditF.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("repositoryItemSpinEditF.Buttons8"), resources.GetString("repositoryItemSpinEditF.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemSpinEditF.Buttons10"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons11"))))});
            this.repositoryItemSpinEditF.DisplayFormat.FormatString = "f5";
            this.repositoryItemSpinEditF.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditF.EditFormat.FormatString = "f5";
            this.repositoryItemSpinEditF.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditF.Increment = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.repositoryItemSpinEditF.Mask.EditMask = resources.GetString("repositoryItemSpinEditF.Mask.EditMask");
            this.repositoryItemSpinEditF.MaxValue = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.repositoryItemSpinEditF.Name = "repositoryItemSpinEditF";
            // 
            // gridUpperLimit
            // 
            resources.ApplyResources(this.gridUpperLimit, "gridUpperLimit");
            this.gridUpperLimit.ColumnEdit = this.repositoryItemSpinEditF;
            this.gridUpperLimit.FieldName = "UpperConcLimit";
            this.gridUpperLimit.MinWidth = 80;
            this.gridUpperLimit.Name = "gridUpperLimit";
            this.gridUpperLimit.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridUpperLimit.OptionsColumn.AllowMove = false;
            this.gridUpperLimit.OptionsColumn.AllowSize = false;
            this.gridUpperLimit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridUpperLimit.OptionsColumn.FixedWidth = true;
            this.gridUpperLimit.OptionsColumn.ShowInCustomizationForm = false;
            this.gridUpperLimit.OptionsFilter.AllowFilter = false;
            // 
            // colFormulationNow
            // 
            resources.ApplyResources(this.colFormulationNow, "colFormulationNow");
            this.colFormulationNow.ColumnEdit = this.repositoryItemSpinEditF;
            this.colFormulationNow.DisplayFormat.FormatString = "f5";
            this.colFormulationNow.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colFormulationNow.FieldName = "FormulationConcentration";
            this.colFormulationNow.MinWidth = 80;
            this.colFormulationNow.Name = "colFormulationNow";
            this.colFormulationNow.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colFormulationNow.OptionsColumn.AllowMove = false;
            this.colFormulationNow.OptionsColumn.AllowSize = false;
            this.colFormulationNow.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colFormulationNow.OptionsColumn.FixedWidth = true;
            this.colFormulationNow.OptionsColumn.ShowInCustomizationForm = false;
            this.colFormulationNow.OptionsFilter.AllowFilter = false;
            this.colFormulationNow.SummaryItem.DisplayFormat = resources.GetString("colFormulationNow.SummaryItem.DisplayFormat");
            this.colFormulationNow.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // colFormulationNew
            // 
            resources.ApplyResources(this.colFormulationNew, "colFormulationNew");
            this.colFormulationNew.ColumnEdit = this.repositoryItemSpinEditF;
            this.colFormulationNew.DisplayFormat.FormatString = "f5";
            this.colFormulationNew.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colFormulationNew.FieldName = "FormulationConcentration";
            this.colFormulationNew.MinWidth = 80;
            this.colFormulationNew.Name = "colFormulationNew";
            this.colFormulationNew.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colFormulationNew.OptionsColumn.AllowMove = false;
            this.colFormulationNew.OptionsColumn.AllowSize = false;
            this.colFormulationNew.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colFormulationNew.OptionsColumn.FixedWidth = true;
            this.colFormulationNew.OptionsColumn.ShowInCustomizationForm = false;
            this.colFormulationNew.OptionsFilter.AllowFilter = false;
            this.colFormulationNew.SummaryItem.DisplayFormat = resources.GetString("colFormulationNew.SummaryItem.DisplayFormat");
            this.colFormulationNew.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // colDeltaFormulation
            // 
            this.colDeltaFormulation.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colDeltaFormulation.AppearanceHeader.BackColor")));
            this.colDeltaFormulation.AppearanceHeader.Options.UseBackColor = true;
            this.colDeltaFormulation.AppearanceHeader.Options.UseTextOptions = true;
            this.colDeltaFormulation.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colDeltaFormulation, "colDeltaFormulation");
            this.colDeltaFormulation.ColumnEdit = this.repositoryItemSpinEditF;
            this.colDeltaFormulation.DisplayFormat.FormatString = "f5";
            this.colDeltaFormulation.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colDeltaFormulation.FieldName = "DeltaForumlation";
            this.colDeltaFormulation.MinWidth = 80;
            this.colDeltaFormulation.Name = "colDeltaFormulation";
            this.colDeltaFormulation.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaFormulation.OptionsColumn.AllowMove = false;
            this.colDeltaFormulation.OptionsColumn.AllowSize = false;
            this.colDeltaFormulation.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaFormulation.OptionsColumn.FixedWidth = true;
            this.colDeltaFormulation.OptionsColumn.ShowInCustomizationForm = false;
            this.colDeltaFormulation.OptionsFilter.AllowFilter = false;
            this.colDeltaFormulation.SummaryItem.DisplayFormat = resources.GetString("colDeltaFormulation.SummaryItem.DisplayFormat");
            this.colDeltaFormulation.SummaryItem.FieldName = "DeltaFormulation";
            this.colDeltaFormulation.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // colRemove
            // 
            this.colRemove.ColumnEdit = this.repositoryItemButtonEditRemove;
            this.colRemove.MinWidth = 30;
            this.colRemove.Name = "colRemove";
            this.colRemove.OptionsColumn.AllowEdit = false;
            this.colRemove.OptionsColumn.AllowFocus = false;
            this.colRemove.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colRemove.OptionsColumn.AllowMove = false;
            this.colRemove.OptionsColumn.AllowSize = false;
            this.colRemove.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colRemove.OptionsColumn.FixedWidth = true;
            this.colRemove.OptionsColumn.ReadOnly = true;
            this.colRemove.OptionsColumn.ShowInCustomizationForm = false;
            this.colRemove.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.colRemove, "colRemove");
            // 
            // repositoryItemButtonEditRemove
            // 
            resources.ApplyResources(this.repositoryItemButtonEditRemove, "repositoryItemButtonEditRemove");
            serializableAppearanceObject2.Options.UseForeColor = true;
            this.repositoryItemButtonEditRemove.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditRemove.Buttons"))), resources.GetString("repositoryItemButtonEditRemove.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditRemove.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEditRemove.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEditRemove.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("repositoryItemButtonEditRemove.Buttons8"), resources.GetObject("repositoryItemButtonEditRemove.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEditRemove.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons11"))))});
            this.repositoryItemButtonEditRemove.Name = "repositoryItemButtonEditRemove";
            this.repositoryItemButtonEditRemove.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // colInCalculation
            // 
            resources.ApplyResources(this.colInCalculation, "colInCalculation");
            this.colInCalculation.FieldName = "InCalculation";
            this.colInCalculation.Name = "colInCalculation";
            // 
            // repositoryItemSpinEditC
            // 
            this.repositoryItemSpinEditC.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditC.Buttons"))), resources.GetString("repositoryItemSpinEditC.Buttons1"), ((int)(resources.GetObject("repositoryItemSpinEditC.Buttons2"))), ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons3"))), ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons4"))), ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemSpinEditC.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemSpinEditC.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("repositoryItemSpinEditC.Buttons8"), resources.GetObject("repositoryItemSpinEditC.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemSpinEditC.Buttons10"))), ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons11"))))});
            this.repositoryItemSpinEditC.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEditC.MinValue = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.repositoryItemSpinEditC.Name = "repositoryItemSpinEditC";
            // 
            // tabControlIngredientSource
            // 
            resources.ApplyResources(this.tabControlIngredientSource, "tabControlIngredientSource");
            this.tabControlIngredientSource.Name = "tabControlIngredientSource";
            this.tabControlIngredientSource.SelectedTabPage = this.tabBindersAdditives;
            this.tabControlIngredientSource.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabBindersAdditives,
            this.tabColorants,
            this.tabBlackWhiteEffects,
            this.tabLeftovers});
            // 
            // tabBindersAdditives
            // 
            this.tabBindersAdditives.Controls.Add(this.controlBindersAdditives);
            this.tabBindersAdditives.Name = "tabBindersAdditives";
            resources.ApplyResources(this.tabBindersAdditives, "tabBindersAdditives");
            // 
            // controlBindersAdditives
            // 
            resources.ApplyResources(this.controlBindersAdditives, "controlBindersAdditives");
            this.controlBindersAdditives.DataSource = null;
            this.controlBindersAdditives.Name = "controlBindersAdditives";
            this.controlBindersAdditives.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_CONFORMANCE;
            this.controlBindersAdditives.ShowAdditives = true;
            this.controlBindersAdditives.ShowBinders = true;
            this.controlBindersAdditives.ShowBlackWhite = false;
            this.controlBindersAdditives.ShowColorants = false;
            this.controlBindersAdditives.ShowEffects = false;
            this.controlBindersAdditives.ShowLeftovers = false;
            // 
            // tabColorants
            // 
            this.tabColorants.Controls.Add(this.controlColorants);
            this.tabColorants.Name = "tabColorants";
            resources.ApplyResources(this.tabColorants, "tabColorants");
            // 
            // controlColorants
            // 
            this.controlColorants.DataSource = null;
            resources.ApplyResources(this.controlColorants, "controlColorants");
            this.controlColorants.Name = "controlColorants";
            this.controlColorants.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_CONFORMANCE;
            this.controlColorants.ShowAdditives = false;
            this.controlColorants.ShowBinders = false;
            this.controlColorants.ShowBlackWhite = false;
            this.controlColorants.ShowColorants = true;
            this.controlColorants.ShowEffects = false;
            this.controlColorants.ShowLeftovers = false;
            // 
            // tabBlackWhiteEffects
            // 
            this.tabBlackWhiteEffects.Controls.Add(this.controlBWEffects);
            this.tabBlackWhiteEffects.Name = "tabBlackWhiteEffects";
            resources.ApplyResources(this.tabBlackWhiteEffects, "tabBlackWhiteEffects");
            // 
            // controlBWEffects
            // 
            this.controlBWEffects.DataSource = null;
            resources.ApplyResources(this.controlBWEffects, "controlBWEffects");
            this.controlBWEffects.Name = "controlBWEffects";
            this.controlBWEffects.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_CONFORMANCE;
            this.controlBWEffects.ShowAdditives = false;
            this.controlBWEffects.ShowBinders = false;
            this.controlBWEffects.ShowBlackWhite = true;
            this.controlBWEffects.ShowColorants = false;
            this.controlBWEffects.ShowEffects = true;
            this.controlBWEffects.ShowLeftovers = false;
            // 
            // tabLeftovers
            // 
            this.tabLeftovers.Controls.Add(this.controlLeftovers);
            this.tabLeftovers.Name = "tabLeftovers";
            resources.ApplyResources(this.tabLeftovers, "tabLeftovers");
            // 
            // controlLeftovers
            // 
            this.controlLeftovers.DataSource = null;
            resources.ApplyResources(this.controlLeftovers, "controlLeftovers");
            this.controlLeftovers.Name = "controlLeftovers";
            this.controlLeftovers.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.RECIPE_WIZARD_MODE_CONFORMANCE;
            this.controlLeftovers.ShowAdditives = false;
            this.controlLeftovers.ShowBinders = false;
            this.controlLeftovers.ShowBlackWhite = false;
            this.controlLeftovers.ShowColorants = false;
            this.controlLeftovers.ShowEffects = false;
            this.controlLeftovers.ShowLeftovers = true;
            // 
            // butSuggestAddPigs
            // 
            resources.ApplyResources(this.butSuggestAddPigs, "butSuggestAddPigs");
            this.butSuggestAddPigs.Name = "butSuggestAddPigs";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.labelControl2);
            this.groupBox1.Controls.Add(this.snapSpinEditMaxAdditionalAmount);
            this.groupBox1.Controls.Add(this.buttonClose);
            this.groupBox1.Controls.Add(this.butCorrect);
            this.groupBox1.Controls.Add(this.groupBoxBatchCorrection);
            this.groupBox1.Controls.Add(this.butSuggestAddPigs);
            this.groupBox1.Controls.Add(this.splitContainerControlManualRecipe);
            this.groupBox1.Name = "groupBox1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // snapSpinEditMaxAdditionalAmount
            // 
            resources.ApplyResources(this.snapSpinEditMaxAdditionalAmount, "snapSpinEditMaxAdditionalAmount");
            this.snapSpinEditMaxAdditionalAmount.DoubleValue = 1D;
            this.snapSpinEditMaxAdditionalAmount.IntValue = 1;
            this.snapSpinEditMaxAdditionalAmount.Name = "snapSpinEditMaxAdditionalAmount";
            this.snapSpinEditMaxAdditionalAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditMaxAdditionalAmount.Properties.DisplayFormat.FormatString = "##0.0#";
            this.snapSpinEditMaxAdditionalAmount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditMaxAdditionalAmount.Properties.EditFormat.FormatString = "##0.0#";
            this.snapSpinEditMaxAdditionalAmount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditMaxAdditionalAmount.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.snapSpinEditMaxAdditionalAmount.Properties.MaxValue = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // butCorrect
            // 
            resources.ApplyResources(this.butCorrect, "butCorrect");
            this.butCorrect.Name = "butCorrect";
            this.butCorrect.Click += new System.EventHandler(this.butCorrect_Click);
            // 
            // groupBoxBatchCorrection
            // 
            resources.ApplyResources(this.groupBoxBatchCorrection, "groupBoxBatchCorrection");
            this.groupBoxBatchCorrection.Controls.Add(this.panelControlLimitBatchAddition);
            this.groupBoxBatchCorrection.Controls.Add(this.radioGroupBatchCalculationMode);
            this.groupBoxBatchCorrection.Name = "groupBoxBatchCorrection";
            // 
            // panelControlLimitBatchAddition
            // 
            this.panelControlLimitBatchAddition.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControlLimitBatchAddition.Appearance.BackColor")));
            this.panelControlLimitBatchAddition.Appearance.Options.UseBackColor = true;
            this.panelControlLimitBatchAddition.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.panelControlLimitBatchAddition.Controls.Add(this.checkEditBADeltaE);
            this.panelControlLimitBatchAddition.Controls.Add(this.spinEditDeltaEBatchAddition);
            this.panelControlLimitBatchAddition.Controls.Add(this.checkEditBAAmount);
            this.panelControlLimitBatchAddition.Controls.Add(this.checkEditBAPercent);
            this.panelControlLimitBatchAddition.Controls.Add(this.spinEditLimitBatchAddition);
            this.panelControlLimitBatchAddition.Controls.Add(this.labelControl1);
            this.panelControlLimitBatchAddition.Controls.Add(this.checkEditNoLimitBatchAddition);
            resources.ApplyResources(this.panelControlLimitBatchAddition, "panelControlLimitBatchAddition");
            this.panelControlLimitBatchAddition.Name = "panelControlLimitBatchAddition";
            // 
            // checkEditBADeltaE
            // 
            resources.ApplyResources(this.checkEditBADeltaE, "checkEditBADeltaE");
            this.checkEditBADeltaE.Name = "checkEditBADeltaE";
            this.checkEditBADeltaE.Properties.Caption = resources.GetString("checkEditBADeltaE.Properties.Caption");
            this.checkEditBADeltaE.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditBADeltaE.Properties.RadioGroupIndex = 4;
            this.checkEditBADeltaE.TabStop = false;
            // 
            // spinEditDeltaEBatchAddition
            // 
            this.spinEditDeltaEBatchAddition.DoubleValue = 1D;
            resources.ApplyResources(this.spinEditDeltaEBatchAddition, "spinEditDeltaEBatchAddition");
            this.spinEditDeltaEBatchAddition.IntValue = 1;
            this.spinEditDeltaEBatchAddition.Name = "spinEditDeltaEBatchAddition";
            this.spinEditDeltaEBatchAddition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditDeltaEBatchAddition.Properties.DisplayFormat.FormatString = "##0.0#";
            this.spinEditDeltaEBatchAddition.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditDeltaEBatchAddition.Properties.EditFormat.FormatString = "##0.0#";
            this.spinEditDeltaEBatchAddition.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditDeltaEBatchAddition.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinEditDeltaEBatchAddition.Properties.MaxValue = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // checkEditBAAmount
            // 
            resources.ApplyResources(this.checkEditBAAmount, "checkEditBAAmount");
            this.checkEditBAAmount.Name = "checkEditBAAmount";
            this.checkEditBAAmount.Properties.Caption = resources.GetString("checkEditBAAmount.Properties.Caption");
            this.checkEditBAAmount.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditBAAmount.Properties.RadioGroupIndex = 4;
            this.checkEditBAAmount.TabStop = false;
            // 
            // checkEditBAPercent
            // 
            resources.ApplyResources(this.checkEditBAPercent, "checkEditBAPercent");
            this.checkEditBAPercent.Name = "checkEditBAPercent";
            this.checkEditBAPercent.Properties.Caption = resources.GetString("checkEditBAPercent.Properties.Caption");
            this.checkEditBAPercent.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditBAPercent.Properties.RadioGroupIndex = 4;
            this.checkEditBAPercent.TabStop = false;
            // 
            // spinEditLimitBatchAddition
            // 
            this.spinEditLimitBatchAddition.DoubleValue = 10D;
            resources.ApplyResources(this.spinEditLimitBatchAddition, "spinEditLimitBatchAddition");
            this.spinEditLimitBatchAddition.IntValue = 10;
            this.spinEditLimitBatchAddition.Name = "spinEditLimitBatchAddition";
            this.spinEditLimitBatchAddition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditLimitBatchAddition.Properties.DisplayFormat.FormatString = "##0.##";
            this.spinEditLimitBatchAddition.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditLimitBatchAddition.Properties.EditFormat.FormatString = "##0.##";
            this.spinEditLimitBatchAddition.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditLimitBatchAddition.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.spinEditLimitBatchAddition.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // checkEditNoLimitBatchAddition
            // 
            resources.ApplyResources(this.checkEditNoLimitBatchAddition, "checkEditNoLimitBatchAddition");
            this.checkEditNoLimitBatchAddition.Name = "checkEditNoLimitBatchAddition";
            this.checkEditNoLimitBatchAddition.Properties.Caption = resources.GetString("checkEditNoLimitBatchAddition.Properties.Caption");
            this.checkEditNoLimitBatchAddition.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditNoLimitBatchAddition.Properties.RadioGroupIndex = 4;
            // 
            // radioGroupBatchCalculationMode
            // 
            resources.ApplyResources(this.radioGroupBatchCalculationMode, "radioGroupBatchCalculationMode");
            this.radioGroupBatchCalculationMode.Name = "radioGroupBatchCalculationMode";
            this.radioGroupBatchCalculationMode.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupBatchCalculationMode.Properties.Appearance.BackColor")));
            this.radioGroupBatchCalculationMode.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupBatchCalculationMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupBatchCalculationMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupBatchCalculationMode.Properties.Items"))), resources.GetString("radioGroupBatchCalculationMode.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupBatchCalculationMode.Properties.Items2"))), resources.GetString("radioGroupBatchCalculationMode.Properties.Items3"))});
            this.radioGroupBatchCalculationMode.SelectedIndexChanged += new System.EventHandler(this.radioGroupBatchCalculationMode_SelectedIndexChanged);
            // 
            // BatchCorrectionInputForm
            // 
            this.Appearance.Options.UseBackColor = true;
            this.CancelButton = this.buttonClose;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.Name = "BatchCorrectionInputForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.BatchCorrectionInputForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlManualRecipe)).EndInit();
            this.splitContainerControlManualRecipe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRecipe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInputCellEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditIngredient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFixed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlIngredientSource)).EndInit();
            this.tabControlIngredientSource.ResumeLayout(false);
            this.tabBindersAdditives.ResumeLayout(false);
            this.tabColorants.ResumeLayout(false);
            this.tabBlackWhiteEffects.ResumeLayout(false);
            this.tabLeftovers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditMaxAdditionalAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxBatchCorrection)).EndInit();
            this.groupBoxBatchCorrection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLimitBatchAddition)).EndInit();
            this.panelControlLimitBatchAddition.ResumeLayout(false);
            this.panelControlLimitBatchAddition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBADeltaE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDeltaEBatchAddition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBAAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBAPercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditLimitBatchAddition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditNoLimitBatchAddition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupBatchCalculationMode.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
