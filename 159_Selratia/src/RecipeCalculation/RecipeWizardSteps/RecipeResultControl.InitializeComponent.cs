/*
 * Creates the step's panels, buttons and grids, wires their click and drawing handlers, then hands
 * the remaining setup to three follow-on methods.
 */
namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
	public partial class RecipeResultControl : BaseControl, IRecipeWizardStep, System.ComponentModel.ISupportInitialize
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeResultControl));
			this.splitterUpperRight = new DevExpress.XtraEditors.SplitContainerControl();
			this.synchronizedTabPage = new Selratia.Controls.UI.SynchronizedTabPage();
			this.panelButtons = new DevExpress.XtraEditors.PanelControl();
			this.groupBoxCorrection = new DevExpress.XtraEditors.GroupControl();
			this.buttonManualCorrection = new DevExpress.XtraEditors.SimpleButton();
			this.buttonSaveCorrection = new DevExpress.XtraEditors.SimpleButton();
			this.buttonCorrection = new DevExpress.XtraEditors.SimpleButton();
			this.buttonPhysicalSample = new DevExpress.XtraEditors.SimpleButton();
			this.groupBoxNewRecipe = new DevExpress.XtraEditors.GroupControl();
			this.buttonCorrectNewRecipe = new DevExpress.XtraEditors.SimpleButton();
			this.buttonManual = new DevExpress.XtraEditors.SimpleButton();
			this.buttonSave = new DevExpress.XtraEditors.SimpleButton();
			this.panelButtons2 = new DevExpress.XtraEditors.PanelControl();
			this.dropDownButton2 = new Selratia.Controls.UI.SimpleDropDownButton();
			this.dropDownButton1 = new Selratia.Controls.UI.SimpleDropDownButton();
			this.panelRecipe = new DevExpress.XtraEditors.PanelControl();
			this.pictureBoxManuallyChanged = new System.Windows.Forms.PictureBox();
			this.warningIcon = new System.Windows.Forms.PictureBox();
			this.gridControlRecipe = new Selratia.XtraGrid.SelratiaGridControl();
			this.gridViewRecipe = new Selratia.XtraGrid.SelratiaGridView();
			this.colSortOrder = new Selratia.XtraGrid.ColibriGridColumn();
			this.colExpertRating = new Selratia.XtraGrid.ColibriGridColumn();
			this.colColorPreview = new Selratia.XtraGrid.ColibriGridColumn();
			this.colIsFixed = new Selratia.XtraGrid.ColibriGridColumn();
			this.repositoryItemCheckEditIsFixed = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colIngredientName = new Selratia.XtraGrid.ColibriGridColumn();
			this.colProductCode = new Selratia.XtraGrid.ColibriGridColumn();
			this.colDisplayAsSolids = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPhysicalSampleConc = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPhysicalSampleConcVolumetric = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPhysicalSampleAmount = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPhysicalSampleAmountInUnits = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPhysicalSamplePasteInkAmount = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPhysicalSampleHeavyInkAmount = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPhysicalSamplePRInkAmount = new Selratia.XtraGrid.ColibriGridColumn();
			this.colIngredientBinderConc = new Selratia.XtraGrid.ColibriGridColumn();
			this.colIngredientConc = new Selratia.XtraGrid.ColibriGridColumn();
			this.colIngredientCost = new Selratia.XtraGrid.ColibriGridColumn();
			this.colIngredientAbsoluteCost = new Selratia.XtraGrid.ColibriGridColumn();
			this.colIngredientNormalizedAbsoluteCost = new Selratia.XtraGrid.ColibriGridColumn();
			this.colMinMaxFix = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedConc = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedConcVolumetric = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedAmount = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedSampleAmountInUnits = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedPasteInkAmount = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedHeavyInkAmount = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedPRInkAmount = new Selratia.XtraGrid.ColibriGridColumn();
			this.colSolventAmount = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedAddition = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedAdditionInUnits = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedPasteInkAddition = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedHeavyInkAddition = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedPRInkAddition = new Selratia.XtraGrid.ColibriGridColumn();
			this.linkInfo = new System.Windows.Forms.LinkLabel();
			this.labelFormulation = new DevExpress.XtraEditors.LabelControl();
			this.combiShadeView = new Selratia.Controls.ColormatchCombiShadeView();
			this.panelRecipeList = new DevExpress.XtraEditors.PanelControl();
			this.gridControlRecipeSummary = new Selratia.XtraGrid.SelratiaGridControl();
			this.gridViewRecipeSummary = new Selratia.XtraGrid.SelratiaGridView();
			this.colIndex = new Selratia.XtraGrid.ColibriGridColumn();
			this.colWarning = new Selratia.XtraGrid.ColibriGridColumn();
			this.repositoryItemCheckEditWarning = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colSaved = new Selratia.XtraGrid.ColibriGridColumn();
			this.repositoryItemCheckEditSaved = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colExpertRating_Recipe = new Selratia.XtraGrid.ColibriGridColumn();
			this.col1stIlluminant = new Selratia.XtraGrid.ColibriGridColumn();
			this.col2ndIlluminant = new Selratia.XtraGrid.ColibriGridColumn();
			this.col3rdIlluminant = new Selratia.XtraGrid.ColibriGridColumn();
			this.col4thIlluminant = new Selratia.XtraGrid.ColibriGridColumn();
			this.colContrast = new Selratia.XtraGrid.ColibriGridColumn();
			this.colOpacity = new Selratia.XtraGrid.ColibriGridColumn();
			this.colFlop = new Selratia.XtraGrid.ColibriGridColumn();
			this.colRelativePrice = new Selratia.XtraGrid.ColibriGridColumn();
			this.colAbsolutePrice = new Selratia.XtraGrid.ColibriGridColumn();
			this.colNormalizedAbsolutePrice = new Selratia.XtraGrid.ColibriGridColumn();
			this.colColorPreviews = new Selratia.XtraGrid.ColibriGridColumn();
			this.colColorant0 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colConc0 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colComposition = new Selratia.XtraGrid.ColibriGridColumn();
			this.colColorant1 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colConc1 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colColorant2 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colConc2 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colColorant3 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colConc3 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colColorant4 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colConc4 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colColorant5 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colConc5 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaEExposed1 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaEExposed2 = new Selratia.XtraGrid.ColibriGridColumn();
			this.GreyScaleExposed1 = new Selratia.XtraGrid.ColibriGridColumn();
			this.GreyScaleExposed2 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaLExposed1 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaAExposed1 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaBExposed1 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaCExposed1 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaHExposed1 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaLExposed2 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaAExposed2 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaBExposed2 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaCExposed2 = new Selratia.XtraGrid.ColibriGridColumn();
			this.DeltaHExposed2 = new Selratia.XtraGrid.ColibriGridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.gridControlResult = new Selratia.XtraGrid.SelratiaGridControl();
			this.gridViewResult = new Selratia.XtraGrid.SelratiaGridView();
			this.colSequence = new Selratia.XtraGrid.ColibriGridColumn();
			this.colRecipeType = new Selratia.XtraGrid.ColibriGridColumn();
			this.repositoryItemImageComboBoxRecipeType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.colIsLocked = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPhysicalName = new Selratia.XtraGrid.ColibriGridColumn();
			this.colTargetColor = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPhysicalSampleColor = new Selratia.XtraGrid.ColibriGridColumn();
			this.colPredictedColor = new Selratia.XtraGrid.ColibriGridColumn();
			this.colUseForCorrection = new Selratia.XtraGrid.ColibriGridColumn();
			this.repositoryItemCheckEditUseForCorrection = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colCIE00 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colCIE94 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colDeltaE = new Selratia.XtraGrid.ColibriGridColumn();
			this.colCMC = new Selratia.XtraGrid.ColibriGridColumn();
			this.colFMC2 = new Selratia.XtraGrid.ColibriGridColumn();
			this.colHunter = new Selratia.XtraGrid.ColibriGridColumn();
			this.colDateTime = new Selratia.XtraGrid.ColibriGridColumn();
			this.colUser = new Selratia.XtraGrid.ColibriGridColumn();
			this.colCostRelative = new Selratia.XtraGrid.ColibriGridColumn();
			this.colCostAbsolute = new Selratia.XtraGrid.ColibriGridColumn();
			this.colCostAbsoluteNormalized = new Selratia.XtraGrid.ColibriGridColumn();
			this.colInstrumentCorrection = new Selratia.XtraGrid.ColibriGridColumn();
			this.repositoryItemSpinEditInstrCorr = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
			this.colInstrumentOffset = new Selratia.XtraGrid.ColibriGridColumn();
			this.repositoryItemSpinEditInstrOffset = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
			this.colDeltaL = new Selratia.XtraGrid.ColibriGridColumn();
			this.colDeltaa = new Selratia.XtraGrid.ColibriGridColumn();
			this.colDeltab = new Selratia.XtraGrid.ColibriGridColumn();
			this.colDeltaC = new Selratia.XtraGrid.ColibriGridColumn();
			this.colDeltah = new Selratia.XtraGrid.ColibriGridColumn();
			this.hyperLinkPhysicalSample = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.repositoryItemHyperLinkEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.repositoryItemHyperLinkEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.richTextSEMessage = new System.Windows.Forms.RichTextBox();
			this.labelRecipeList = new DevExpress.XtraEditors.LabelControl();
			this.panelRightSide = new DevExpress.XtraEditors.PanelControl();
			this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
			this.splitterControlHorizontal = new DevExpress.XtraEditors.SplitterControl();
			this.panelUpper = new DevExpress.XtraEditors.PanelControl();
			this.splitterControlVertical = new DevExpress.XtraEditors.SplitterControl();
			this.panelRight = new DevExpress.XtraEditors.PanelControl();
			this.physicalSampleValidator = new Selratia.Ui.Validators.CustomValidator();
			this.containerValidator = new Selratia.Ui.Validators.ContainerValidator();
			((System.ComponentModel.ISupportInitialize)(this.splitterUpperRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterUpperRight.Panel1)).BeginInit();
			this.splitterUpperRight.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitterUpperRight.Panel2)).BeginInit();
			this.splitterUpperRight.Panel2.SuspendLayout();
			this.splitterUpperRight.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.synchronizedTabPage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelButtons)).BeginInit();
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxCorrection)).BeginInit();
			this.groupBoxCorrection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxNewRecipe)).BeginInit();
			this.groupBoxNewRecipe.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelButtons2)).BeginInit();
			this.panelButtons2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelRecipe)).BeginInit();
			this.panelRecipe.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxManuallyChanged)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.warningIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlRecipe)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewRecipe)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditIsFixed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.combiShadeView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelRecipeList)).BeginInit();
			this.panelRecipeList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlRecipeSummary)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewRecipeSummary)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditWarning)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditSaved)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlResult)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewResult)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxRecipeType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditUseForCorrection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditInstrCorr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditInstrOffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.hyperLinkPhysicalSample)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelRightSide)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelUpper)).BeginInit();
			this.panelUpper.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelRight)).BeginInit();
			this.panelRight.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.physicalSampleValidator)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.splitterUpperRight, "splitterUpperRight");
			this.splitterUpperRight.Horizontal = false;
			this.splitterUpperRight.Name = "splitterUpperRight";
			// 
			// splitterUpperRight.Panel1
			// 
			this.splitterUpperRight.Panel1.Controls.Add(this.synchronizedTabPage);
			this.splitterUpperRight.Panel1.Controls.Add(this.panelButtons);
			this.splitterUpperRight.Panel1.Controls.Add(this.panelButtons2);
			this.splitterUpperRight.Panel1.MinSize = 219;
			resources.ApplyResources(this.splitterUpperRight.Panel1, "splitterUpperRight.Panel1");
			// 
			// splitterUpperRight.Panel2
			// 
			this.splitterUpperRight.Panel2.Controls.Add(this.panelRecipe);
			this.splitterUpperRight.Panel2.MinSize = 100;
			resources.ApplyResources(this.splitterUpperRight.Panel2, "splitterUpperRight.Panel2");
			this.splitterUpperRight.SplitterPosition = 230;
			// 
			// synchronizedTabPage
			// 
			resources.ApplyResources(this.synchronizedTabPage, "synchronizedTabPage");
			this.synchronizedTabPage.Name = "synchronizedTabPage";
			// 
			// panelButtons
			// 
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelButtons.Controls.Add(this.groupBoxCorrection);
			this.panelButtons.Controls.Add(this.groupBoxNewRecipe);
			this.panelButtons.Name = "panelButtons";
			// 
			// groupBoxCorrection
			// 
			resources.ApplyResources(this.groupBoxCorrection, "groupBoxCorrection");
			this.groupBoxCorrection.Controls.Add(this.buttonManualCorrection);
			this.groupBoxCorrection.Controls.Add(this.buttonSaveCorrection);
			this.groupBoxCorrection.Controls.Add(this.buttonCorrection);
			this.groupBoxCorrection.Controls.Add(this.buttonPhysicalSample);
			this.groupBoxCorrection.Name = "groupBoxCorrection";
			// 
			// buttonManualCorrection
			// 
			resources.ApplyResources(this.buttonManualCorrection, "buttonManualCorrection");
			this.buttonManualCorrection.Name = "buttonManualCorrection";
			this.buttonManualCorrection.Click += new System.EventHandler(this.buttonManualCorrection_Click);
			// 
			// buttonSaveCorrection
			// 
			resources.ApplyResources(this.buttonSaveCorrection, "buttonSaveCorrection");
			this.buttonSaveCorrection.Name = "buttonSaveCorrection";
			this.buttonSaveCorrection.Click += new System.EventHandler(this.buttonSaveCorrection_Click);
			// 
			// buttonCorrection
			// 
			resources.ApplyResources(this.buttonCorrection, "buttonCorrection");
			this.buttonCorrection.Name = "buttonCorrection";
			this.buttonCorrection.Click += new System.EventHandler(this.buttonCorrection_Click);
			// 
			// buttonPhysicalSample
			// 
			resources.ApplyResources(this.buttonPhysicalSample, "buttonPhysicalSample");
			this.buttonPhysicalSample.Name = "buttonPhysicalSample";
			this.buttonPhysicalSample.Click += new System.EventHandler(this.buttonPhysicalSample_Click);
			// 
			// groupBoxNewRecipe
			// 
			resources.ApplyResources(this.groupBoxNewRecipe, "groupBoxNewRecipe");
			this.groupBoxNewRecipe.Controls.Add(this.buttonCorrectNewRecipe);
			this.groupBoxNewRecipe.Controls.Add(this.buttonManual);
			this.groupBoxNewRecipe.Controls.Add(this.buttonSave);
			this.groupBoxNewRecipe.Name = "groupBoxNewRecipe";
			// 
			// buttonCorrectNewRecipe
			// 
			resources.ApplyResources(this.buttonCorrectNewRecipe, "buttonCorrectNewRecipe");
			this.buttonCorrectNewRecipe.Name = "buttonCorrectNewRecipe";
			this.buttonCorrectNewRecipe.Click += new System.EventHandler(this.buttonCorrectNewRecipe_Click);
			// 
			// buttonManual
			// 
			resources.ApplyResources(this.buttonManual, "buttonManual");
			this.buttonManual.Name = "buttonManual";
			this.buttonManual.Click += new System.EventHandler(this.buttonManual_Click);
			// 
			// buttonSave
			// 
			resources.ApplyResources(this.buttonSave, "buttonSave");
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// panelButtons2
			// 
			resources.ApplyResources(this.panelButtons2, "panelButtons2");
			this.panelButtons2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelButtons2.Controls.Add(this.dropDownButton2);
			this.panelButtons2.Controls.Add(this.dropDownButton1);
			this.panelButtons2.Name = "panelButtons2";
			// 
			// dropDownButton2
			// 
			resources.ApplyResources(this.dropDownButton2, "dropDownButton2");
			this.dropDownButton2.DefaultMenuItemId = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.dropDownButton2.Name = "dropDownButton2";
			// 
			// dropDownButton1
			// 
			resources.ApplyResources(this.dropDownButton1, "dropDownButton1");
			this.dropDownButton1.DefaultMenuItemId = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.dropDownButton1.Name = "dropDownButton1";
			// 
			// panelRecipe
			// 
			resources.ApplyResources(this.panelRecipe, "panelRecipe");
			this.panelRecipe.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelRecipe.Controls.Add(this.pictureBoxManuallyChanged);
			this.panelRecipe.Controls.Add(this.warningIcon);
			this.panelRecipe.Controls.Add(this.gridControlRecipe);
			this.panelRecipe.Controls.Add(this.linkInfo);
			this.panelRecipe.Controls.Add(this.labelFormulation);
			this.panelRecipe.Name = "panelRecipe";
			// 
			// pictureBoxManuallyChanged
			// 
			resources.ApplyResources(this.pictureBoxManuallyChanged, "pictureBoxManuallyChanged");
			this.pictureBoxManuallyChanged.Name = "pictureBoxManuallyChanged";
			this.pictureBoxManuallyChanged.TabStop = false;
			this.pictureBoxManuallyChanged.Click += new System.EventHandler(this.pictureBoxManuallyChanged_Click);
			// 
			// warningIcon
			// 
			resources.ApplyResources(this.warningIcon, "warningIcon");
			this.warningIcon.Name = "warningIcon";
			this.warningIcon.TabStop = false;
			this.toolTipController1.SetToolTip(this.warningIcon, resources.GetString("warningIcon.ToolTip"));
			// 
			// gridControlRecipe
			// 
			resources.ApplyResources(this.gridControlRecipe, "gridControlRecipe");
			this.gridControlRecipe.MainView = this.gridViewRecipe;
			this.gridControlRecipe.Name = "gridControlRecipe";
			this.gridControlRecipe.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEditIsFixed});
			this.gridControlRecipe.Tag = "NoStateRestauration";
			this.gridControlRecipe.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewRecipe});
			// 
			// gridViewRecipe
			// 
			this.gridViewRecipe.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.gridViewRecipe.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSortOrder,
            this.colExpertRating,
            this.colColorPreview,
            this.colIsFixed,
            this.colIngredientName,
            this.colProductCode,
            this.colDisplayAsSolids,
            this.colPhysicalSampleConc,
            this.colPhysicalSampleConcVolumetric,
            this.colPhysicalSampleAmount,
            this.colPhysicalSampleAmountInUnits,
            this.colPhysicalSamplePasteInkAmount,
            this.colPhysicalSampleHeavyInkAmount,
            this.colPhysicalSamplePRInkAmount,
            this.colIngredientBinderConc,
            this.colIngredientConc,
            this.colIngredientCost,
            this.colIngredientAbsoluteCost,
            this.colIngredientNormalizedAbsoluteCost,
            this.colMinMaxFix,
            this.colPredictedConc,
            this.colPredictedConcVolumetric,
            this.colPredictedAmount,
            this.colPredictedSampleAmountInUnits,
            this.colPredictedPasteInkAmount,
            this.colPredictedHeavyInkAmount,
            this.colPredictedPRInkAmount,
            this.colSolventAmount,
            this.colPredictedAddition,
            this.colPredictedAdditionInUnits,
            this.colPredictedPasteInkAddition,
            this.colPredictedHeavyInkAddition,
            this.colPredictedPRInkAddition});
			this.gridViewRecipe.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridViewRecipe.GridControl = this.gridControlRecipe;
			resources.ApplyResources(this.gridViewRecipe, "gridViewRecipe");
			this.gridViewRecipe.Name = "gridViewRecipe";
			this.gridViewRecipe.OptionsBehavior.Editable = false;
			this.gridViewRecipe.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewRecipe.OptionsCustomization.AllowFilter = false;
			this.gridViewRecipe.OptionsCustomization.AllowGroup = false;
			this.gridViewRecipe.OptionsMenu.EnableColumnMenu = false;
			this.gridViewRecipe.OptionsMenu.EnableFooterMenu = false;
			this.gridViewRecipe.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewRecipe.OptionsNavigation.AutoMoveRowFocus = false;
			this.gridViewRecipe.OptionsNavigation.UseTabKey = false;
			this.gridViewRecipe.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridViewRecipe.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gridViewRecipe.OptionsSelection.EnableAppearanceHideSelection = false;
			this.gridViewRecipe.OptionsSelection.UseIndicatorForSelection = false;
			this.gridViewRecipe.OptionsView.ShowDetailButtons = false;
			this.gridViewRecipe.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridViewRecipe.OptionsView.ShowFooter = true;
			this.gridViewRecipe.OptionsView.ShowGroupPanel = false;
			this.gridViewRecipe.OptionsView.ShowIndicator = false;
			this.gridViewRecipe.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSortOrder, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gridViewRecipe.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewRecipe_CustomDrawCell);
			this.gridViewRecipe.CustomSummaryCalculate += new DevExpress.Data.CustomSummaryEventHandler(this.gridViewRecipe_CustomSummaryCalculate);
			// 
			// colSortOrder
			// 
			resources.ApplyResources(this.colSortOrder, "colSortOrder");
			this.colSortOrder.FieldName = "Sequence";
			this.colSortOrder.Name = "colSortOrder";
			this.colSortOrder.OptionsColumn.AllowEdit = false;
			this.colSortOrder.OptionsColumn.AllowFocus = false;
			this.colSortOrder.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colSortOrder.OptionsColumn.ReadOnly = true;
			this.colSortOrder.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// colExpertRating
			// 
			this.colExpertRating.FieldName = "ExpertRating";
			this.colExpertRating.MinWidth = 15;
			this.colExpertRating.Name = "colExpertRating";
			this.colExpertRating.OptionsColumn.AllowEdit = false;
			this.colExpertRating.OptionsColumn.AllowFocus = false;
			this.colExpertRating.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colExpertRating.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colExpertRating.OptionsColumn.ReadOnly = true;
			this.colExpertRating.OptionsColumn.ShowInCustomizationForm = false;
			this.colExpertRating.OptionsFilter.AllowFilter = false;
			resources.ApplyResources(this.colExpertRating, "colExpertRating");
			// 
			// colColorPreview
			// 
			this.colColorPreview.FieldName = "ColorPreview";
			this.colColorPreview.Name = "colColorPreview";
			this.colColorPreview.OptionsColumn.AllowEdit = false;
			this.colColorPreview.OptionsColumn.AllowFocus = false;
			this.colColorPreview.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colColorPreview.OptionsColumn.AllowSize = false;
			this.colColorPreview.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colColorPreview.OptionsColumn.FixedWidth = true;
			this.colColorPreview.OptionsColumn.ReadOnly = true;
			this.colColorPreview.OptionsColumn.ShowCaption = false;
			this.colColorPreview.OptionsColumn.ShowInCustomizationForm = false;
			resources.ApplyResources(this.colColorPreview, "colColorPreview");
			// 
			// colIsFixed
			// 
			this.colIsFixed.ColumnEdit = this.repositoryItemCheckEditIsFixed;
			this.colIsFixed.FieldName = "IsFixed";
			this.colIsFixed.MinWidth = 18;
			this.colIsFixed.Name = "colIsFixed";
			this.colIsFixed.OptionsColumn.AllowEdit = false;
			this.colIsFixed.OptionsColumn.AllowFocus = false;
			this.colIsFixed.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colIsFixed.OptionsColumn.AllowSize = false;
			this.colIsFixed.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colIsFixed.OptionsColumn.FixedWidth = true;
			this.colIsFixed.OptionsColumn.ReadOnly = true;
			this.colIsFixed.OptionsColumn.ShowCaption = false;
			this.colIsFixed.OptionsColumn.ShowInCustomizationForm = false;
			this.colIsFixed.OptionsFilter.AllowFilter = false;
			resources.ApplyResources(this.colIsFixed, "colIsFixed");
			// 
			// repositoryItemCheckEditIsFixed
			// 
			this.repositoryItemCheckEditIsFixed.AllowFocused = false;
			resources.ApplyResources(this.repositoryItemCheckEditIsFixed, "repositoryItemCheckEditIsFixed");
			this.repositoryItemCheckEditIsFixed.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.repositoryItemCheckEditIsFixed.Name = "repositoryItemCheckEditIsFixed";
			// 
			// colIngredientName
			// 
			this.colIngredientName.FieldName = "Name";
			this.colIngredientName.MinWidth = 80;
			this.colIngredientName.Name = "colIngredientName";
			this.colIngredientName.OptionsColumn.AllowEdit = false;
			this.colIngredientName.OptionsColumn.AllowFocus = false;
			this.colIngredientName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colIngredientName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colIngredientName.OptionsColumn.ReadOnly = true;
			this.colIngredientName.OptionsColumn.ShowInCustomizationForm = false;
			this.colIngredientName.OptionsFilter.AllowFilter = false;
			resources.ApplyResources(this.colIngredientName, "colIngredientName");
			// 
			// colProductCode
			// 
			resources.ApplyResources(this.colProductCode, "colProductCode");
			this.colProductCode.FieldName = "ProductCode";
			this.colProductCode.MinWidth = 40;
			this.colProductCode.Name = "colProductCode";
			this.colProductCode.OptionsColumn.AllowEdit = false;
			this.colProductCode.OptionsColumn.AllowFocus = false;
			this.colProductCode.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colProductCode.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colProductCode.OptionsColumn.ReadOnly = true;
			this.colProductCode.OptionsColumn.ShowInCustomizationForm = false;
			this.colProductCode.OptionsFilter.AllowAutoFilter = false;
			this.colProductCode.OptionsFilter.AllowFilter = false;
			// 
			// colDisplayAsSolids
			// 
			resources.ApplyResources(this.colDisplayAsSolids, "colDisplayAsSolids");
			this.colDisplayAsSolids.FieldName = "DisplayAmountsAsSolids";
			this.colDisplayAsSolids.Name = "colDisplayAsSolids";
			this.colDisplayAsSolids.OptionsColumn.AllowEdit = false;
			this.colDisplayAsSolids.OptionsColumn.AllowFocus = false;
			this.colDisplayAsSolids.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colDisplayAsSolids.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colDisplayAsSolids.OptionsColumn.ReadOnly = true;
			this.colDisplayAsSolids.OptionsColumn.ShowInCustomizationForm = false;
			this.colDisplayAsSolids.OptionsFilter.AllowFilter = false;
			// 
			// colPhysicalSampleConc
			// 
			this.colPhysicalSampleConc.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.colPhysicalSampleConc.AppearanceCell.Options.UseBackColor = true;
			this.colPhysicalSampleConc.AppearanceCell.Options.UseTextOptions = true;
			this.colPhysicalSampleConc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colPhysicalSampleConc.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
			this.colPhysicalSampleConc.AppearanceHeader.Options.UseBackColor = true;
			this.colPhysicalSampleConc.AppearanceHeader.Options.UseTextOptions = true;
			this.colPhysicalSampleConc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colPhysicalSampleConc.FieldName = "PhysicalSampleConc";
			this.colPhysicalSampleConc.MinWidth = 30;
			this.colPhysicalSampleConc.Name = "colPhysicalSampleConc";
			this.colPhysicalSampleConc.OptionsColumn.AllowEdit = false;
			this.colPhysicalSampleConc.OptionsColumn.AllowFocus = false;
			this.colPhysicalSampleConc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSampleConc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSampleConc.OptionsColumn.ReadOnly = true;
			this.colPhysicalSampleConc.OptionsColumn.ShowInCustomizationForm = false;
			this.colPhysicalSampleConc.OptionsFilter.AllowFilter = false;
			this.colPhysicalSampleConc.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPhysicalSampleConc.Summary"))), resources.GetString("colPhysicalSampleConc.Summary1"), resources.GetString("colPhysicalSampleConc.Summary2"))});
			resources.ApplyResources(this.colPhysicalSampleConc, "colPhysicalSampleConc");
			// 
			// colPhysicalSampleConcVolumetric
			// 
			this.colPhysicalSampleConcVolumetric.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.colPhysicalSampleConcVolumetric.AppearanceCell.Options.UseBackColor = true;
			this.colPhysicalSampleConcVolumetric.AppearanceCell.Options.UseTextOptions = true;
			this.colPhysicalSampleConcVolumetric.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colPhysicalSampleConcVolumetric.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
			this.colPhysicalSampleConcVolumetric.AppearanceHeader.Options.UseBackColor = true;
			this.colPhysicalSampleConcVolumetric.AppearanceHeader.Options.UseTextOptions = true;
			this.colPhysicalSampleConcVolumetric.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.colPhysicalSampleConcVolumetric, "colPhysicalSampleConcVolumetric");
			this.colPhysicalSampleConcVolumetric.FieldName = "PhysicalSampleConcVolumetric";
			this.colPhysicalSampleConcVolumetric.MinWidth = 30;
			this.colPhysicalSampleConcVolumetric.Name = "colPhysicalSampleConcVolumetric";
			this.colPhysicalSampleConcVolumetric.OptionsColumn.AllowEdit = false;
			this.colPhysicalSampleConcVolumetric.OptionsColumn.AllowFocus = false;
			this.colPhysicalSampleConcVolumetric.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSampleConcVolumetric.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSampleConcVolumetric.OptionsColumn.ReadOnly = true;
			this.colPhysicalSampleConcVolumetric.OptionsFilter.AllowFilter = false;
			this.colPhysicalSampleConcVolumetric.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPhysicalSampleConcVolumetric.Summary"))), resources.GetString("colPhysicalSampleConcVolumetric.Summary1"), resources.GetString("colPhysicalSampleConcVolumetric.Summary2"))});
			// 
			// colPhysicalSampleAmount
			// 
			this.colPhysicalSampleAmount.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.colPhysicalSampleAmount.AppearanceCell.Options.UseBackColor = true;
			this.colPhysicalSampleAmount.AppearanceCell.Options.UseTextOptions = true;
			this.colPhysicalSampleAmount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colPhysicalSampleAmount.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
			this.colPhysicalSampleAmount.AppearanceHeader.Options.UseBackColor = true;
			this.colPhysicalSampleAmount.AppearanceHeader.Options.UseTextOptions = true;
			this.colPhysicalSampleAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colPhysicalSampleAmount.FieldName = "PhysicalSampleAmount";
			this.colPhysicalSampleAmount.MinWidth = 30;
			this.colPhysicalSampleAmount.Name = "colPhysicalSampleAmount";
			this.colPhysicalSampleAmount.OptionsColumn.AllowEdit = false;
			this.colPhysicalSampleAmount.OptionsColumn.AllowFocus = false;
			this.colPhysicalSampleAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSampleAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSampleAmount.OptionsColumn.ReadOnly = true;
			this.colPhysicalSampleAmount.OptionsColumn.ShowInCustomizationForm = false;
			this.colPhysicalSampleAmount.OptionsFilter.AllowFilter = false;
			this.colPhysicalSampleAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPhysicalSampleAmount.Summary"))), resources.GetString("colPhysicalSampleAmount.Summary1"), resources.GetString("colPhysicalSampleAmount.Summary2"))});
			resources.ApplyResources(this.colPhysicalSampleAmount, "colPhysicalSampleAmount");
			// 
			// colPhysicalSampleAmountInUnits
			// 
			this.colPhysicalSampleAmountInUnits.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.colPhysicalSampleAmountInUnits.AppearanceCell.Options.UseBackColor = true;
			this.colPhysicalSampleAmountInUnits.AppearanceCell.Options.UseTextOptions = true;
			this.colPhysicalSampleAmountInUnits.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colPhysicalSampleAmountInUnits.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
			this.colPhysicalSampleAmountInUnits.AppearanceHeader.Options.UseBackColor = true;
			this.colPhysicalSampleAmountInUnits.AppearanceHeader.Options.UseTextOptions = true;
			this.colPhysicalSampleAmountInUnits.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.colPhysicalSampleAmountInUnits, "colPhysicalSampleAmountInUnits");
			this.colPhysicalSampleAmountInUnits.FieldName = "PhysicalSampleAmountInUnits";
			this.colPhysicalSampleAmountInUnits.MinWidth = 30;
			this.colPhysicalSampleAmountInUnits.Name = "colPhysicalSampleAmountInUnits";
			this.colPhysicalSampleAmountInUnits.OptionsColumn.AllowEdit = false;
			this.colPhysicalSampleAmountInUnits.OptionsColumn.AllowFocus = false;
			this.colPhysicalSampleAmountInUnits.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSampleAmountInUnits.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSampleAmountInUnits.OptionsColumn.ReadOnly = true;
			this.colPhysicalSampleAmountInUnits.OptionsColumn.ShowInCustomizationForm = false;
			this.colPhysicalSampleAmountInUnits.OptionsFilter.AllowFilter = false;
			this.colPhysicalSampleAmountInUnits.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPhysicalSampleAmountInUnits.Summary"))), resources.GetString("colPhysicalSampleAmountInUnits.Summary1"), resources.GetString("colPhysicalSampleAmountInUnits.Summary2"), resources.GetString("colPhysicalSampleAmountInUnits.Summary3"))});
			// 
			// colPhysicalSamplePasteInkAmount
			// 
			this.colPhysicalSamplePasteInkAmount.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.colPhysicalSamplePasteInkAmount.AppearanceCell.Options.UseBackColor = true;
			this.colPhysicalSamplePasteInkAmount.AppearanceCell.Options.UseTextOptions = true;
			this.colPhysicalSamplePasteInkAmount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colPhysicalSamplePasteInkAmount.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
			this.colPhysicalSamplePasteInkAmount.AppearanceHeader.Options.UseBackColor = true;
			this.colPhysicalSamplePasteInkAmount.AppearanceHeader.Options.UseTextOptions = true;
			this.colPhysicalSamplePasteInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.colPhysicalSamplePasteInkAmount, "colPhysicalSamplePasteInkAmount");
			this.colPhysicalSamplePasteInkAmount.FieldName = "PhysicalSamplePasteInkAmount";
			this.colPhysicalSamplePasteInkAmount.MinWidth = 30;
			this.colPhysicalSamplePasteInkAmount.Name = "colPhysicalSamplePasteInkAmount";
			this.colPhysicalSamplePasteInkAmount.OptionsColumn.AllowEdit = false;
			this.colPhysicalSamplePasteInkAmount.OptionsColumn.AllowFocus = false;
			this.colPhysicalSamplePasteInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSamplePasteInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSamplePasteInkAmount.OptionsColumn.ReadOnly = true;
			this.colPhysicalSamplePasteInkAmount.OptionsColumn.ShowInCustomizationForm = false;
			this.colPhysicalSamplePasteInkAmount.OptionsFilter.AllowFilter = false;
			this.colPhysicalSamplePasteInkAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPhysicalSamplePasteInkAmount.Summary"))), resources.GetString("colPhysicalSamplePasteInkAmount.Summary1"), resources.GetString("colPhysicalSamplePasteInkAmount.Summary2"))});
			// 
			// colPhysicalSampleHeavyInkAmount
			// 
			this.colPhysicalSampleHeavyInkAmount.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.colPhysicalSampleHeavyInkAmount.AppearanceCell.Options.UseBackColor = true;
			this.colPhysicalSampleHeavyInkAmount.AppearanceCell.Options.UseTextOptions = true;
			this.colPhysicalSampleHeavyInkAmount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colPhysicalSampleHeavyInkAmount.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
			this.colPhysicalSampleHeavyInkAmount.AppearanceHeader.Options.UseBackColor = true;
			this.colPhysicalSampleHeavyInkAmount.AppearanceHeader.Options.UseTextOptions = true;
			this.colPhysicalSampleHeavyInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.colPhysicalSampleHeavyInkAmount, "colPhysicalSampleHeavyInkAmount");
			this.colPhysicalSampleHeavyInkAmount.FieldName = "PhysicalSampleHeavyInkAmount";
			this.colPhysicalSampleHeavyInkAmount.MinWidth = 30;
			this.colPhysicalSampleHeavyInkAmount.Name = "colPhysicalSampleHeavyInkAmount";
			this.colPhysicalSampleHeavyInkAmount.OptionsColumn.AllowEdit = false;
			this.colPhysicalSampleHeavyInkAmount.OptionsColumn.AllowFocus = false;
			this.colPhysicalSampleHeavyInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSampleHeavyInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colPhysicalSampleHeavyInkAmount.OptionsColumn.ReadOnly = true;
			this.colPhysicalSampleHeavyInkAmount.OptionsColumn.ShowInCustomizationForm = false;
			this.colPhysicalSampleHeavyInkAmount.OptionsFilter.AllowFilter = false;
			this.colPhysicalSampleHeavyInkAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPhysicalSampleHeavyInkAmount.Summary"))), resources.GetString("colPhysicalSampleHeavyInkAmount.Summary1"), resources.GetString("colPhysicalSampleHeavyInkAmount.Summary2"))});
			// 
			// colPhysicalSamplePRInkAmount
			// 
			this.colPhysicalSamplePRInkAmount.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.colPhysicalSamplePRInkAmount.AppearanceCell.Options.UseBackColor = true;
			this.colPhysicalSamplePRInkAmount.AppearanceCell.Options.UseTextOptions = true;
			this.colPhysicalSamplePRInkAmount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colPhysicalSamplePRInkAmount.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
			this.colPhysicalSamplePRInkAmount.AppearanceHeader.Options.UseBackColor = true;
			this.InitializeComponentPart2();
			this.InitializeComponentPart3();
			this.InitializeComponentPart4();
		}
	}
}
