namespace Selratia.RecipeCalculation.PopupDialogs
{
    using DevExpress.XtraEditors;

    public partial class InkPhysicalSampleEditor : Selratia.Controls.UI.RootForm2
    {
        private void InitializeComponent()
        {
            LabelControl labelControl1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.RecipeCalculation.PopupDialogs.InkPhysicalSampleEditor));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            this.splitContainerControlManualRecipe = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridControlRecipe = new DevExpress.XtraGrid.GridControl();
            this.gridViewRecipe = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colDisplayColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.doubleInputCellEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colIngredient = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEditIngredient = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colFix = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEditFixed = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colConcentration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditC = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
            this.colFormulationConcentration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditF = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
            this.colHeavyInkAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPasteInkAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPRInkAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRemove = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEditRemove = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.colDeltaConc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDeltaFormulation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSequence = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPasteConc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInCalculation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tabControlIngredientSource = new DevExpress.XtraTab.XtraTabControl();
            this.tabBindersAdditives = new DevExpress.XtraTab.XtraTabPage();
            this.controlBindersAdditives = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.tabColorants = new DevExpress.XtraTab.XtraTabPage();
            this.controlColorants = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.tabBlackWhiteEffects = new DevExpress.XtraTab.XtraTabPage();
            this.controlBWEffects = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.tabLeftovers = new DevExpress.XtraTab.XtraTabPage();
            this.controlLeftovers = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl();
            this.spinEditSummary = new DevExpress.XtraEditors.SpinEdit();
            this.checkEditFixSummary = new DevExpress.XtraEditors.CheckEdit();
            this.labelInstrumentCorrection = new DevExpress.XtraEditors.LabelControl();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.panelControlTotalAmount = new DevExpress.XtraEditors.PanelControl();
            this.labelControlTotalAmount = new DevExpress.XtraEditors.LabelControl();
            this.snapSpinEditTotalAmount = new Selratia.Controls.UI.SnapSpinEdit();
            this.panelControlWithdrawalAmount = new DevExpress.XtraEditors.PanelControl();
            this.labelControlWithDrawalAmount = new DevExpress.XtraEditors.LabelControl();
            this.snapSpinEditWithdrawalAmount = new Selratia.Controls.UI.SnapSpinEdit();
            this.groupBoxInputType = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupRecipeInputType = new DevExpress.XtraEditors.RadioGroup();
            this.panelName = new DevExpress.XtraEditors.PanelControl();
            this.textEditName = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.panelFormulation = new DevExpress.XtraEditors.PanelControl();
            this.textEditBatchAmount = new DevExpress.XtraEditors.TextEdit();
            this.labelControlBatchAmount = new DevExpress.XtraEditors.LabelControl();
            this.panelThickness = new DevExpress.XtraEditors.PanelControl();
            this.textEditThickness = new DevExpress.XtraEditors.TextEdit();
            this.labelThicknessUnit = new DevExpress.XtraEditors.LabelControl();
            this.spinEditInstrumentOffset = new Selratia.Controls.UI.SnapSpinEdit();
            this.labelInstrumentOffset = new DevExpress.XtraEditors.LabelControl();
            this.checkAutoRecalculate = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditInstrumentCorrection = new Selratia.Controls.UI.SnapSpinEdit();
            this.buttonCopyFrom = new DevExpress.XtraEditors.SimpleButton();
            this.buttonManual = new DevExpress.XtraEditors.SimpleButton();
            this.shadePreview1 = new Selratia.Controls.UI.ShadePreview();
            this.buttonMeasure = new DevExpress.XtraEditors.SimpleButton();
            this.buttonClose = new DevExpress.XtraEditors.SimpleButton();
            this.containerValidatorManuelRecipeInputForm = new Selratia.Ui.Validators.ContainerValidator();
            this.customValidatorBinderRequired = new Selratia.Ui.Validators.CustomValidator();
            this.customValidatorSumOfPigments = new Selratia.Ui.Validators.CustomValidator();
            this.customValidatorSumOfPigmentsMustBe100 = new Selratia.Ui.Validators.CustomValidator();
            this.PhysicalSampleSpectrumValidator = new Selratia.Ui.Validators.CustomValidator();
            this.groupBoxSubstrate = new DevExpress.XtraEditors.GroupControl();
            this.labelBackingName = new DevExpress.XtraEditors.LabelControl();
            this.buttonSavePhysicalSample = new DevExpress.XtraEditors.SimpleButton();
            this.noNegativValuesValidator = new Selratia.Ui.Validators.CustomValidator();
            this.customValidatorBinderNoChange = new Selratia.Ui.Validators.CustomValidator();
            this.labelControlWarnings = new DevExpress.XtraEditors.LabelControl();
            this.validatorThickness = new Selratia.Ui.Validators.RangeValidator();
            this.customValidatorWithdrawal = new Selratia.Ui.Validators.CustomValidator();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlManualRecipe)).BeginInit();
            this.splitContainerControlManualRecipe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRecipe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInputCellEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditIngredient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFixed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlIngredientSource)).BeginInit();
            this.tabControlIngredientSource.SuspendLayout();
            this.tabBindersAdditives.SuspendLayout();
            this.tabColorants.SuspendLayout();
            this.tabBlackWhiteEffects.SuspendLayout();
            this.tabLeftovers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSummary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFixSummary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTotalAmount)).BeginInit();
            this.panelControlTotalAmount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditTotalAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlWithdrawalAmount)).BeginInit();
            this.panelControlWithdrawalAmount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditWithdrawalAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxInputType)).BeginInit();
            this.groupBoxInputType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupRecipeInputType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelName)).BeginInit();
            this.panelName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelFormulation)).BeginInit();
            this.panelFormulation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBatchAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelThickness)).BeginInit();
            this.panelThickness.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditThickness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoRecalculate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentCorrection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.shadePreview1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorBinderRequired)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorSumOfPigments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorSumOfPigmentsMustBe100)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PhysicalSampleSpectrumValidator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSubstrate)).BeginInit();
            this.groupBoxSubstrate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.noNegativValuesValidator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorBinderNoChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.validatorThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorWithdrawal)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(labelControl1, "label2");
            labelControl1.Name = "label2";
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
            this.splitContainerControlManualRecipe.SplitterPosition = 259;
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
            this.colDisplayColor,
            this.colIngredient,
            this.colFix,
            this.colConcentration,
            this.colFormulationConcentration,
            this.colHeavyInkAmount,
            this.colPasteInkAmount,
            this.colPRInkAmount,
            this.colRemove,
            this.colDeltaConc,
            this.colDeltaFormulation,
            this.colSequence,
            this.colPasteConc,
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
            this.gridViewRecipe.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSequence, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewRecipe.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewRecipe_CustomDrawCell);
            this.gridViewRecipe.CustomDrawFooterCell += new DevExpress.XtraGrid.Views.Grid.FooterCellCustomDrawEventHandler(this.gridViewRecipe_CustomDrawFooterCell);
            this.gridViewRecipe.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridViewRecipe_ShowingEditor);
            this.gridViewRecipe.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewRecipe_FocusedRowChanged);
            this.gridViewRecipe.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.gridViewRecipe_FocusedColumnChanged);
            this.gridViewRecipe.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView_CustomCellValueChanged);
            this.gridViewRecipe.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewRecipe_MouseDown);
            this.gridViewRecipe.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewRecipe_MouseUp);
            this.gridViewRecipe.LostFocus += new System.EventHandler(this.gridViewRecipe_LostFocus);
            // 
            // colDisplayColor
            // 
            this.colDisplayColor.ColumnEdit = this.doubleInputCellEditor;
            this.colDisplayColor.FieldName = "DisplayColorOverWhiteBlack";
            this.colDisplayColor.Name = "colDisplayColor";
            this.colDisplayColor.OptionsColumn.AllowEdit = false;
            this.colDisplayColor.OptionsColumn.AllowFocus = false;
            this.colDisplayColor.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDisplayColor.OptionsColumn.AllowMove = false;
            this.colDisplayColor.OptionsColumn.AllowSize = false;
            this.colDisplayColor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDisplayColor.OptionsColumn.FixedWidth = true;
            this.colDisplayColor.OptionsColumn.ReadOnly = true;
            this.colDisplayColor.OptionsColumn.ShowInCustomizationForm = false;
            this.colDisplayColor.OptionsFilter.AllowFilter = false;
            this.colDisplayColor.Tag = "";
            resources.ApplyResources(this.colDisplayColor, "colDisplayColor");
            // 
            // doubleInputCellEditor
            // 
            resources.ApplyResources(this.doubleInputCellEditor, "doubleInputCellEditor");
            this.doubleInputCellEditor.DisplayFormat.FormatString = "f4";
            this.doubleInputCellEditor.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.doubleInputCellEditor.EditFormat.FormatString = "f6";
            this.doubleInputCellEditor.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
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
            this.colFix.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colFix.Summary"))))});
            // 
            // repositoryItemCheckEditFixed
            // 
            resources.ApplyResources(this.repositoryItemCheckEditFixed, "repositoryItemCheckEditFixed");
            this.repositoryItemCheckEditFixed.Name = "repositoryItemCheckEditFixed";
            this.repositoryItemCheckEditFixed.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Grayed;
            // 
            // colConcentration
            // 
            this.colConcentration.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colConcentration.AppearanceHeader.BackColor")));
            this.colConcentration.AppearanceHeader.Options.UseBackColor = true;
            this.colConcentration.AppearanceHeader.Options.UseTextOptions = true;
            this.colConcentration.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colConcentration, "colConcentration");
            this.colConcentration.ColumnEdit = this.repositoryItemSpinEditC;
            this.colConcentration.DisplayFormat.FormatString = "f4";
            this.colConcentration.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colConcentration.FieldName = "fixConc";
            this.colConcentration.MinWidth = 80;
            this.colConcentration.Name = "colConcentration";
            this.colConcentration.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colConcentration.OptionsColumn.AllowMove = false;
            this.colConcentration.OptionsColumn.AllowSize = false;
            this.colConcentration.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colConcentration.OptionsColumn.FixedWidth = true;
            this.colConcentration.OptionsColumn.ShowInCustomizationForm = false;
            this.colConcentration.OptionsFilter.AllowFilter = false;
            this.colConcentration.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colConcentration.Summary"))), resources.GetString("colConcentration.Summary1"), resources.GetString("colConcentration.Summary2"))});
            // 
            // repositoryItemSpinEditC
            // 
            this.repositoryItemSpinEditC.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditC.Buttons"))), resources.GetString("repositoryItemSpinEditC.Buttons1"), ((int)(resources.GetObject("repositoryItemSpinEditC.Buttons2"))), ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons3"))), ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons4"))), ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemSpinEditC.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemSpinEditC.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("repositoryItemSpinEditC.Buttons8"), resources.GetObject("repositoryItemSpinEditC.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemSpinEditC.Buttons10"))), ((bool)(resources.GetObject("repositoryItemSpinEditC.Buttons11"))))});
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
            this.repositoryItemSpinEditC.Enter += new System.EventHandler(this.repositoryItemSpinEditC_Enter);
            this.repositoryItemSpinEditC.Leave += new System.EventHandler(this.repositoryItemSpinEdit_Leave);
            // 
            // colFormulationConcentration
            // 
            this.colFormulationConcentration.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colFormulationConcentration.AppearanceHeader.BackColor")));
            this.colFormulationConcentration.AppearanceHeader.Options.UseBackColor = true;
            this.colFormulationConcentration.AppearanceHeader.Options.UseTextOptions = true;
            this.colFormulationConcentration.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colFormulationConcentration, "colFormulationConcentration");
            this.colFormulationConcentration.ColumnEdit = this.repositoryItemSpinEditF;
            this.colFormulationConcentration.DisplayFormat.FormatString = "f5";
            this.colFormulationConcentration.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colFormulationConcentration.FieldName = "FormulationConcentration";
            this.colFormulationConcentration.MinWidth = 80;
            this.colFormulationConcentration.Name = "colFormulationConcentration";
            this.colFormulationConcentration.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colFormulationConcentration.OptionsColumn.AllowMove = false;
            this.colFormulationConcentration.OptionsColumn.AllowSize = false;
            this.colFormulationConcentration.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colFormulationConcentration.OptionsColumn.FixedWidth = true;
            this.colFormulationConcentration.OptionsColumn.ShowInCustomizationForm = false;
            this.colFormulationConcentration.OptionsFilter.AllowFilter = false;
            this.colFormulationConcentration.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colFormulationConcentration.Summary"))), resources.GetString("colFormulationConcentration.Summary1"), resources.GetString("colFormulationConcentration.Summary2"))});
            // 
            // repositoryItemSpinEditF
            // 
            resources.ApplyResources(this.repositoryItemSpinEditF, "repositoryItemSpinEditF");
            this.repositoryItemSpinEditF.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditF.Buttons"))), resources.GetString("repositoryItemSpinEditF.Buttons1"), ((int)(resources.GetObject("repositoryItemSpinEditF.Buttons2"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons3"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons4"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemSpinEditF.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemSpinEditF.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("repositoryItemSpinEditF.Buttons8"), resources.GetString("repositoryItemSpinEditF.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemSpinEditF.Buttons10"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons11"))))});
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
            this.repositoryItemSpinEditF.Leave += new System.EventHandler(this.repositoryItemSpinEdit_Leave);
            // 
            // colHeavyInkAmount
            // 
            this.colHeavyInkAmount.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colHeavyInkAmount.AppearanceHeader.BackColor")));
            this.colHeavyInkAmount.AppearanceHeader.Options.UseBackColor = true;
            this.colHeavyInkAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colHeavyInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colHeavyInkAmount, "colHeavyInkAmount");
            this.colHeavyInkAmount.ColumnEdit = this.repositoryItemSpinEditF;
            this.colHeavyInkAmount.DisplayFormat.FormatString = "f4";
            this.colHeavyInkAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colHeavyInkAmount.FieldName = "HeavyInkAmount";
            this.colHeavyInkAmount.MinWidth = 80;
            this.colHeavyInkAmount.Name = "colHeavyInkAmount";
            this.colHeavyInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colHeavyInkAmount.OptionsColumn.AllowMove = false;
            this.colHeavyInkAmount.OptionsColumn.AllowSize = false;
            this.colHeavyInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colHeavyInkAmount.OptionsColumn.FixedWidth = true;
            this.colHeavyInkAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colHeavyInkAmount.OptionsFilter.AllowFilter = false;
            this.colHeavyInkAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colHeavyInkAmount.Summary"))), resources.GetString("colHeavyInkAmount.Summary1"), resources.GetString("colHeavyInkAmount.Summary2"))});
            // 
            // colPasteInkAmount
            // 
            this.colPasteInkAmount.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colPasteInkAmount.AppearanceHeader.BackColor")));
            this.colPasteInkAmount.AppearanceHeader.Options.UseBackColor = true;
            this.colPasteInkAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colPasteInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colPasteInkAmount, "colPasteInkAmount");
            this.colPasteInkAmount.ColumnEdit = this.repositoryItemSpinEditF;
            this.colPasteInkAmount.DisplayFormat.FormatString = "f4";
            this.colPasteInkAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPasteInkAmount.FieldName = "PasteInkAmount";
            this.colPasteInkAmount.MinWidth = 80;
            this.colPasteInkAmount.Name = "colPasteInkAmount";
            this.colPasteInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPasteInkAmount.OptionsColumn.AllowMove = false;
            this.colPasteInkAmount.OptionsColumn.AllowSize = false;
            this.colPasteInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPasteInkAmount.OptionsColumn.FixedWidth = true;
            this.colPasteInkAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colPasteInkAmount.OptionsFilter.AllowFilter = false;
            this.colPasteInkAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPasteInkAmount.Summary"))), resources.GetString("colPasteInkAmount.Summary1"), resources.GetString("colPasteInkAmount.Summary2"))});
            // 
            // colPRInkAmount
            // 
            this.colPRInkAmount.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colPRInkAmount.AppearanceHeader.BackColor")));
            this.colPRInkAmount.AppearanceHeader.Options.UseBackColor = true;
            this.colPRInkAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colPRInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colPRInkAmount, "colPRInkAmount");
            this.colPRInkAmount.ColumnEdit = this.repositoryItemSpinEditF;
            this.colPRInkAmount.DisplayFormat.FormatString = "f4";
            this.colPRInkAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPRInkAmount.FieldName = "PRInkAmount";
            this.colPRInkAmount.MinWidth = 80;
            this.colPRInkAmount.Name = "colPRInkAmount";
            this.colPRInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPRInkAmount.OptionsColumn.AllowMove = false;
            this.colPRInkAmount.OptionsColumn.AllowSize = false;
            this.colPRInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPRInkAmount.OptionsColumn.FixedWidth = true;
            this.colPRInkAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colPRInkAmount.OptionsFilter.AllowFilter = false;
            this.colPRInkAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPRInkAmount.Summary"))), resources.GetString("colPRInkAmount.Summary1"), resources.GetString("colPRInkAmount.Summary2"))});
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
            resources.ApplyResources(serializableAppearanceObject3, "serializableAppearanceObject3");
            serializableAppearanceObject3.Options.UseForeColor = true;
            this.repositoryItemButtonEditRemove.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditRemove.Buttons"))), resources.GetString("repositoryItemButtonEditRemove.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditRemove.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEditRemove.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEditRemove.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("repositoryItemButtonEditRemove.Buttons8"), resources.GetObject("repositoryItemButtonEditRemove.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEditRemove.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons11"))))});
            this.repositoryItemButtonEditRemove.Name = "repositoryItemButtonEditRemove";
            this.repositoryItemButtonEditRemove.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // colDeltaConc
            // 
            this.colDeltaConc.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colDeltaConc.AppearanceHeader.BackColor")));
            this.colDeltaConc.AppearanceHeader.Options.UseBackColor = true;
            this.colDeltaConc.AppearanceHeader.Options.UseTextOptions = true;
            this.colDeltaConc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colDeltaConc, "colDeltaConc");
            this.colDeltaConc.ColumnEdit = this.repositoryItemSpinEditC;
            this.colDeltaConc.DisplayFormat.FormatString = "f5";
            this.colDeltaConc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colDeltaConc.FieldName = "DeltaConc";
            this.colDeltaConc.MinWidth = 80;
            this.colDeltaConc.Name = "colDeltaConc";
            this.colDeltaConc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaConc.OptionsColumn.AllowMove = false;
            this.colDeltaConc.OptionsColumn.AllowSize = false;
            this.colDeltaConc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaConc.OptionsColumn.FixedWidth = true;
            this.colDeltaConc.OptionsColumn.ShowInCustomizationForm = false;
            this.colDeltaConc.OptionsFilter.AllowFilter = false;
            this.colDeltaConc.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colDeltaConc.Summary"))))});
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
            this.colDeltaFormulation.FieldName = "DeltaFormulation";
            this.colDeltaFormulation.MinWidth = 80;
            this.colDeltaFormulation.Name = "colDeltaFormulation";
            this.colDeltaFormulation.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaFormulation.OptionsColumn.AllowMove = false;
            this.colDeltaFormulation.OptionsColumn.AllowSize = false;
            this.colDeltaFormulation.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaFormulation.OptionsColumn.FixedWidth = true;
            this.colDeltaFormulation.OptionsColumn.ShowInCustomizationForm = false;
            this.colDeltaFormulation.OptionsFilter.AllowFilter = false;
            this.colDeltaFormulation.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colDeltaFormulation.Summary"))))});
            // 
            // colSequence
            // 
            resources.ApplyResources(this.colSequence, "colSequence");
            this.colSequence.FieldName = "Sequence";
            this.colSequence.Name = "colSequence";
            // 
            // colPasteConc
            // 
            this.colPasteConc.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colPasteConc.AppearanceHeader.BackColor")));
            this.colPasteConc.AppearanceHeader.Options.UseBackColor = true;
            this.colPasteConc.AppearanceHeader.Options.UseTextOptions = true;
            this.colPasteConc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colPasteConc, "colPasteConc");
            this.colPasteConc.DisplayFormat.FormatString = "F4";
            this.colPasteConc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPasteConc.FieldName = "PasteConcentration";
            this.colPasteConc.Name = "colPasteConc";
            this.colPasteConc.OptionsColumn.AllowEdit = false;
            this.colPasteConc.OptionsColumn.AllowFocus = false;
            this.colPasteConc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPasteConc.OptionsColumn.AllowMove = false;
            this.colPasteConc.OptionsColumn.AllowSize = false;
            this.colPasteConc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPasteConc.OptionsColumn.FixedWidth = true;
            this.colPasteConc.OptionsColumn.ReadOnly = true;
            this.colPasteConc.OptionsColumn.ShowInCustomizationForm = false;
            this.colPasteConc.OptionsFilter.AllowFilter = false;
            // 
            // colInCalculation
            // 
            resources.ApplyResources(this.colInCalculation, "colInCalculation");
            this.colInCalculation.FieldName = "InCalculation";
            this.colInCalculation.Name = "colInCalculation";
            this.colInCalculation.OptionsColumn.AllowEdit = false;
            this.colInCalculation.OptionsColumn.AllowFocus = false;
            this.colInCalculation.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colInCalculation.OptionsColumn.AllowMove = false;
            this.colInCalculation.OptionsColumn.AllowSize = false;
            this.colInCalculation.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colInCalculation.OptionsColumn.FixedWidth = true;
            this.colInCalculation.OptionsColumn.ReadOnly = true;
            this.colInCalculation.OptionsColumn.ShowInCustomizationForm = false;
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
            this.tabControlIngredientSource.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabControlIngredientSource_SelectedPageChanged);
            // 
            // tabBindersAdditives
            // 
            this.tabBindersAdditives.Controls.Add(this.controlBindersAdditives);
            this.tabBindersAdditives.Name = "tabBindersAdditives";
            resources.ApplyResources(this.tabBindersAdditives, "tabBindersAdditives");
            // 
            // controlBindersAdditives
            // 
            this.controlBindersAdditives.DataSource = null;
            this.controlBindersAdditives.IngredientDataTable = null;
            resources.ApplyResources(this.controlBindersAdditives, "controlBindersAdditives");
            this.controlBindersAdditives.Name = "controlBindersAdditives";
            this.controlBindersAdditives.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.CONTAINER_RECIPE_CALCULATION;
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
            this.controlColorants.IngredientDataTable = null;
            resources.ApplyResources(this.controlColorants, "controlColorants");
            this.controlColorants.Name = "controlColorants";
            this.controlColorants.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.CONTAINER_RECIPE_CALCULATION;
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
            this.controlBWEffects.IngredientDataTable = null;
            resources.ApplyResources(this.controlBWEffects, "controlBWEffects");
            this.controlBWEffects.Name = "controlBWEffects";
            this.controlBWEffects.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.CONTAINER_RECIPE_CALCULATION;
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
            this.controlLeftovers.IngredientDataTable = null;
            resources.ApplyResources(this.controlLeftovers, "controlLeftovers");
            this.controlLeftovers.Name = "controlLeftovers";
            this.controlLeftovers.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.CONTAINER_RECIPE_CALCULATION;
            this.controlLeftovers.ShowAdditives = false;
            this.controlLeftovers.ShowBinders = false;
            this.controlLeftovers.ShowBlackWhite = false;
            this.controlLeftovers.ShowColorants = false;
            this.controlLeftovers.ShowEffects = false;
            this.controlLeftovers.ShowLeftovers = true;
            // 
            // spinEditSummary
            // 
            resources.ApplyResources(this.spinEditSummary, "spinEditSummary");
            this.spinEditSummary.Name = "spinEditSummary";
            this.spinEditSummary.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("spinEditSummary.Properties.Appearance.BackColor")));
            this.spinEditSummary.Properties.Appearance.BackColor2 = ((System.Drawing.Color)(resources.GetObject("spinEditSummary.Properties.Appearance.BackColor2")));
            this.spinEditSummary.Properties.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("spinEditSummary.Properties.Appearance.BorderColor")));
            this.spinEditSummary.Properties.Appearance.Options.UseBackColor = true;
            this.spinEditSummary.Properties.Appearance.Options.UseBorderColor = true;
            this.spinEditSummary.Properties.Appearance.Options.UseTextOptions = true;
            this.spinEditSummary.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.spinEditSummary.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.spinEditSummary.Properties.AutoHeight = ((bool)(resources.GetObject("spinEditSummary.Properties.AutoHeight")));
            this.spinEditSummary.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditSummary.Properties.EditFormat.FormatString = "n2";
            this.spinEditSummary.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // checkEditFixSummary
            // 
            resources.ApplyResources(this.checkEditFixSummary, "checkEditFixSummary");
            this.checkEditFixSummary.Name = "checkEditFixSummary";
            this.checkEditFixSummary.Properties.Caption = resources.GetString("checkEditFixSummary.Properties.Caption");
            this.checkEditFixSummary.CheckedChanged += new System.EventHandler(this.checkEditFixSummary_CheckedChanged);
            // 
            // labelInstrumentCorrection
            // 
            resources.ApplyResources(this.labelInstrumentCorrection, "labelInstrumentCorrection");
            this.labelInstrumentCorrection.Name = "labelInstrumentCorrection";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.panelControlTotalAmount);
            this.groupBox1.Controls.Add(this.panelControlWithdrawalAmount);
            this.groupBox1.Controls.Add(this.groupBoxInputType);
            this.groupBox1.Controls.Add(this.panelName);
            this.groupBox1.Controls.Add(this.panelFormulation);
            this.groupBox1.Controls.Add(this.panelThickness);
            this.groupBox1.Controls.Add(this.spinEditInstrumentOffset);
            this.groupBox1.Controls.Add(this.labelInstrumentOffset);
            this.groupBox1.Controls.Add(this.checkAutoRecalculate);
            this.groupBox1.Controls.Add(this.spinEditInstrumentCorrection);
            this.groupBox1.Controls.Add(this.labelInstrumentCorrection);
            this.groupBox1.Controls.Add(this.buttonCopyFrom);
            this.groupBox1.Controls.Add(this.buttonManual);
            this.groupBox1.Controls.Add(this.splitContainerControlManualRecipe);
            this.groupBox1.Controls.Add(this.shadePreview1);
            this.groupBox1.Controls.Add(this.buttonMeasure);
            this.groupBox1.Name = "groupBox1";
            // 
            // panelControlTotalAmount
            // 
            resources.ApplyResources(this.panelControlTotalAmount, "panelControlTotalAmount");
            this.panelControlTotalAmount.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlTotalAmount.Controls.Add(this.labelControlTotalAmount);
            this.panelControlTotalAmount.Controls.Add(this.snapSpinEditTotalAmount);
            this.panelControlTotalAmount.Name = "panelControlTotalAmount";
            // 
            // labelControlTotalAmount
            // 
            resources.ApplyResources(this.labelControlTotalAmount, "labelControlTotalAmount");
            this.labelControlTotalAmount.Name = "labelControlTotalAmount";
            // 
            // snapSpinEditTotalAmount
            // 
            this.snapSpinEditTotalAmount.DoubleValue = 0.01D;
            resources.ApplyResources(this.snapSpinEditTotalAmount, "snapSpinEditTotalAmount");
            this.snapSpinEditTotalAmount.Name = "snapSpinEditTotalAmount";
            this.snapSpinEditTotalAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditTotalAmount.Properties.DisplayFormat.FormatString = "n2";
            this.snapSpinEditTotalAmount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditTotalAmount.Properties.EditFormat.FormatString = "n2";
            this.snapSpinEditTotalAmount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditTotalAmount.Properties.MaxValue = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.snapSpinEditTotalAmount.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.snapSpinEditTotalAmount.EditValueChanged += new System.EventHandler(this.snapSpinEditTotalAmount_EditValueChanged);
            // 
            // panelControlWithdrawalAmount
            // 
            resources.ApplyResources(this.panelControlWithdrawalAmount, "panelControlWithdrawalAmount");
            this.panelControlWithdrawalAmount.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlWithdrawalAmount.Controls.Add(this.labelControlWithDrawalAmount);
            this.panelControlWithdrawalAmount.Controls.Add(this.snapSpinEditWithdrawalAmount);
            this.panelControlWithdrawalAmount.Name = "panelControlWithdrawalAmount";
            // 
            // labelControlWithDrawalAmount
            // 
            resources.ApplyResources(this.labelControlWithDrawalAmount, "labelControlWithDrawalAmount");
            this.labelControlWithDrawalAmount.Name = "labelControlWithDrawalAmount";
            // 
            // snapSpinEditWithdrawalAmount
            // 
            this.snapSpinEditWithdrawalAmount.DoubleValue = 0D;
            resources.ApplyResources(this.snapSpinEditWithdrawalAmount, "snapSpinEditWithdrawalAmount");
            this.snapSpinEditWithdrawalAmount.Name = "snapSpinEditWithdrawalAmount";
            this.snapSpinEditWithdrawalAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditWithdrawalAmount.Properties.DisplayFormat.FormatString = "n2";
            this.snapSpinEditWithdrawalAmount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditWithdrawalAmount.Properties.EditFormat.FormatString = "n2";
            this.snapSpinEditWithdrawalAmount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditWithdrawalAmount.Properties.MaxValue = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.snapSpinEditWithdrawalAmount.EditValueChanged += new System.EventHandler(this.WithdrawalValueChanged);
            // 
            // groupBoxInputType
            // 
            resources.ApplyResources(this.groupBoxInputType, "groupBoxInputType");
            this.groupBoxInputType.Controls.Add(this.radioGroupRecipeInputType);
            this.groupBoxInputType.Name = "groupBoxInputType";
            // 
            // radioGroupRecipeInputType
            // 
            resources.ApplyResources(this.radioGroupRecipeInputType, "radioGroupRecipeInputType");
            this.radioGroupRecipeInputType.Name = "radioGroupRecipeInputType";
            this.radioGroupRecipeInputType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupRecipeInputType.Properties.Columns = 1;
            this.radioGroupRecipeInputType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupRecipeInputType.Properties.Items"), resources.GetString("radioGroupRecipeInputType.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupRecipeInputType.Properties.Items2"), resources.GetString("radioGroupRecipeInputType.Properties.Items3"))});
            this.radioGroupRecipeInputType.SelectedIndexChanged += new System.EventHandler(this.radioGroupRecipeInputType_SelectedIndexChanged);
            // 
            // panelName
            // 
            resources.ApplyResources(this.panelName, "panelName");
            this.panelName.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelName.Controls.Add(this.textEditName);
            this.panelName.Controls.Add(this.label1);
            this.panelName.Name = "panelName";
            // 
            // textEditName
            // 
            resources.ApplyResources(this.textEditName, "textEditName");
            this.textEditName.Name = "textEditName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelFormulation
            // 
            resources.ApplyResources(this.panelFormulation, "panelFormulation");
            this.panelFormulation.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelFormulation.Controls.Add(this.textEditBatchAmount);
            this.panelFormulation.Controls.Add(this.labelControlBatchAmount);
            this.panelFormulation.Name = "panelFormulation";
            // 
            // textEditBatchAmount
            // 
            resources.ApplyResources(this.textEditBatchAmount, "textEditBatchAmount");
            this.textEditBatchAmount.Name = "textEditBatchAmount";
            this.textEditBatchAmount.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditBatchAmount.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.textEditBatchAmount.Properties.ReadOnly = true;
            // 
            // labelControlBatchAmount
            // 
            resources.ApplyResources(this.labelControlBatchAmount, "labelControlBatchAmount");
            this.labelControlBatchAmount.Name = "labelControlBatchAmount";
            // 
            // panelThickness
            // 
            resources.ApplyResources(this.panelThickness, "panelThickness");
            this.panelThickness.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelThickness.Controls.Add(labelControl1);
            this.panelThickness.Controls.Add(this.textEditThickness);
            this.panelThickness.Controls.Add(this.labelThicknessUnit);
            this.panelThickness.Name = "panelThickness";
            // 
            // textEditThickness
            // 
            resources.ApplyResources(this.textEditThickness, "textEditThickness");
            this.textEditThickness.Name = "textEditThickness";
            this.textEditThickness.Properties.DisplayFormat.FormatString = "########0.####";
            this.textEditThickness.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditThickness.Properties.EditFormat.FormatString = "########0.####";
            this.textEditThickness.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditThickness.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditThickness.Properties.Mask.MaskType")));
            // 
            // labelThicknessUnit
            // 
            resources.ApplyResources(this.labelThicknessUnit, "labelThicknessUnit");
            this.labelThicknessUnit.Name = "labelThicknessUnit";
            // 
            // spinEditInstrumentOffset
            // 
            resources.ApplyResources(this.spinEditInstrumentOffset, "spinEditInstrumentOffset");
            this.spinEditInstrumentOffset.DoubleValue = 0D;
            this.spinEditInstrumentOffset.Name = "spinEditInstrumentOffset";
            this.spinEditInstrumentOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditInstrumentOffset.Properties.DisplayFormat.FormatString = "n1";
            this.spinEditInstrumentOffset.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentOffset.Properties.EditFormat.FormatString = "n1";
            this.spinEditInstrumentOffset.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentOffset.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.spinEditInstrumentOffset.Properties.MaxValue = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinEditInstrumentOffset.Properties.MinValue = new decimal(new int[] {
            50,
            0,
            0,
            -2147483648});
            // 
            // labelInstrumentOffset
            // 
            resources.ApplyResources(this.labelInstrumentOffset, "labelInstrumentOffset");
            this.labelInstrumentOffset.Name = "labelInstrumentOffset";
            // 
            // checkAutoRecalculate
            // 
            resources.ApplyResources(this.checkAutoRecalculate, "checkAutoRecalculate");
            this.checkAutoRecalculate.Name = "checkAutoRecalculate";
            this.checkAutoRecalculate.Properties.Caption = resources.GetString("checkAutoRecalculate.Properties.Caption");
            this.checkAutoRecalculate.CheckedChanged += new System.EventHandler(this.checkAutoRecalculate_CheckedChanged);
            // 
            // spinEditInstrumentCorrection
            // 
            resources.ApplyResources(this.spinEditInstrumentCorrection, "spinEditInstrumentCorrection");
            this.spinEditInstrumentCorrection.DoubleValue = 1D;
            this.spinEditInstrumentCorrection.IntValue = 1;
            this.spinEditInstrumentCorrection.Name = "spinEditInstrumentCorrection";
            this.spinEditInstrumentCorrection.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditInstrumentCorrection.Properties.DisplayFormat.FormatString = "f3";
            this.spinEditInstrumentCorrection.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentCorrection.Properties.EditFormat.FormatString = "f3";
            this.spinEditInstrumentCorrection.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentCorrection.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            196608});
            this.spinEditInstrumentCorrection.Properties.MaxValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spinEditInstrumentCorrection.Properties.MinValue = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // buttonCopyFrom
            // 
            resources.ApplyResources(this.buttonCopyFrom, "buttonCopyFrom");
            this.buttonCopyFrom.Name = "buttonCopyFrom";
            this.buttonCopyFrom.Click += new System.EventHandler(this.buttonCopyFrom_Click);
            // 
            // buttonManual
            // 
            resources.ApplyResources(this.buttonManual, "buttonManual");
            this.buttonManual.Name = "buttonManual";
            this.buttonManual.Click += new System.EventHandler(this.buttonManual_Click);
            // 
            // shadePreview1
            // 
            resources.ApplyResources(this.shadePreview1, "shadePreview1");
            this.shadePreview1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("shadePreview1.Appearance.BackColor")));
            this.shadePreview1.Appearance.Options.UseBackColor = true;
            this.shadePreview1.Name = "shadePreview1";
            // 
            // buttonMeasure
            // 
            resources.ApplyResources(this.buttonMeasure, "buttonMeasure");
            this.buttonMeasure.Name = "buttonMeasure";
            this.buttonMeasure.Click += new System.EventHandler(this.buttonMeasure_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // containerValidatorManuelRecipeInputForm
            // 
            this.containerValidatorManuelRecipeInputForm.ContainerToValidate = this;
            this.containerValidatorManuelRecipeInputForm.HostingForm = this;
            // 
            // customValidatorBinderRequired
            // 
            this.customValidatorBinderRequired.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.customValidatorBinderRequired, "customValidatorBinderRequired");
            this.customValidatorBinderRequired.Icon = ((System.Drawing.Icon)(resources.GetObject("customValidatorBinderRequired.Icon")));
            this.customValidatorBinderRequired.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorBinderOrLeftOverRequired_Validating);
            // 
            // customValidatorSumOfPigments
            // 
            this.customValidatorSumOfPigments.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.customValidatorSumOfPigments, "customValidatorSumOfPigments");
            this.customValidatorSumOfPigments.Icon = ((System.Drawing.Icon)(resources.GetObject("customValidatorSumOfPigments.Icon")));
            this.customValidatorSumOfPigments.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorSumOfPigments_Validating);
            // 
            // customValidatorSumOfPigmentsMustBe100
            // 
            this.customValidatorSumOfPigmentsMustBe100.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.customValidatorSumOfPigmentsMustBe100, "customValidatorSumOfPigmentsMustBe100");
            this.customValidatorSumOfPigmentsMustBe100.Icon = ((System.Drawing.Icon)(resources.GetObject("customValidatorSumOfPigmentsMustBe100.Icon")));
            this.customValidatorSumOfPigmentsMustBe100.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorSumOfPigmentsMustBe100_Validating);
            // 
            // PhysicalSampleSpectrumValidator
            // 
            this.PhysicalSampleSpectrumValidator.ControlToValidate = this.shadePreview1;
            resources.ApplyResources(this.PhysicalSampleSpectrumValidator, "PhysicalSampleSpectrumValidator");
            this.PhysicalSampleSpectrumValidator.Icon = ((System.Drawing.Icon)(resources.GetObject("PhysicalSampleSpectrumValidator.Icon")));
            this.PhysicalSampleSpectrumValidator.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.PhysicalSampleSpectrumValidator_Validating);
            // 
            // groupBoxSubstrate
            // 
            resources.ApplyResources(this.groupBoxSubstrate, "groupBoxSubstrate");
            this.groupBoxSubstrate.Controls.Add(this.labelBackingName);
            this.groupBoxSubstrate.Name = "groupBoxSubstrate";
            // 
            // labelBackingName
            // 
            resources.ApplyResources(this.labelBackingName, "labelBackingName");
            this.labelBackingName.Name = "labelBackingName";
            // 
            // buttonSavePhysicalSample
            // 
            resources.ApplyResources(this.buttonSavePhysicalSample, "buttonSavePhysicalSample");
            this.buttonSavePhysicalSample.Name = "buttonSavePhysicalSample";
            this.buttonSavePhysicalSample.Click += new System.EventHandler(this.ButtonSaveSample_Click);
            // 
            // noNegativValuesValidator
            // 
            this.noNegativValuesValidator.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.noNegativValuesValidator, "noNegativValuesValidator");
            this.noNegativValuesValidator.Icon = ((System.Drawing.Icon)(resources.GetObject("noNegativValuesValidator.Icon")));
            this.noNegativValuesValidator.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.noNegativValuesValidator_Validating);
            // 
            // customValidatorBinderNoChange
            // 
            this.customValidatorBinderNoChange.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.customValidatorBinderNoChange, "customValidatorBinderNoChange");
            this.customValidatorBinderNoChange.Icon = ((System.Drawing.Icon)(resources.GetObject("customValidatorBinderNoChange.Icon")));
            this.customValidatorBinderNoChange.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorBinderNoChange_Validating);
            // 
            // labelControlWarnings
            // 
            resources.ApplyResources(this.labelControlWarnings, "labelControlWarnings");
            this.labelControlWarnings.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControlWarnings.Appearance.ForeColor")));
            this.labelControlWarnings.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.labelControlWarnings.Name = "labelControlWarnings";
            // 
            // validatorThickness
            // 
            this.validatorThickness.ControlToValidate = this.textEditThickness;
            this.validatorThickness.Icon = null;
            this.validatorThickness.MaximumValue = "10000";
            this.validatorThickness.MinimumValue = "0.00001";
            this.validatorThickness.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // customValidatorWithdrawal
            // 
            resources.ApplyResources(this.customValidatorWithdrawal, "customValidatorWithdrawal");
            this.customValidatorWithdrawal.Icon = ((System.Drawing.Icon)(resources.GetObject("customValidatorWithdrawal.Icon")));
            this.customValidatorWithdrawal.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorWithdrawal_Validating);
            // 
            // InkPhysicalSampleEditor
            // 
            this.AcceptButton = this.buttonSavePhysicalSample;
            this.Appearance.Options.UseBackColor = true;
            this.CancelButton = this.buttonClose;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxSubstrate);
            this.Controls.Add(this.labelControlWarnings);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonSavePhysicalSample);
            this.MaximizeBox = false;
            this.Name = "InkPhysicalSampleEditor";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InkPhysicalSampleEditor_Closing);
            this.Load += new System.EventHandler(this.InkPhysicalSampleEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlManualRecipe)).EndInit();
            this.splitContainerControlManualRecipe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRecipe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInputCellEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditIngredient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFixed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlIngredientSource)).EndInit();
            this.tabControlIngredientSource.ResumeLayout(false);
            this.tabBindersAdditives.ResumeLayout(false);
            this.tabColorants.ResumeLayout(false);
            this.tabBlackWhiteEffects.ResumeLayout(false);
            this.tabLeftovers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSummary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFixSummary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTotalAmount)).EndInit();
            this.panelControlTotalAmount.ResumeLayout(false);
            this.panelControlTotalAmount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditTotalAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlWithdrawalAmount)).EndInit();
            this.panelControlWithdrawalAmount.ResumeLayout(false);
            this.panelControlWithdrawalAmount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditWithdrawalAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxInputType)).EndInit();
            this.groupBoxInputType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupRecipeInputType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelName)).EndInit();
            this.panelName.ResumeLayout(false);
            this.panelName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelFormulation)).EndInit();
            this.panelFormulation.ResumeLayout(false);
            this.panelFormulation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBatchAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelThickness)).EndInit();
            this.panelThickness.ResumeLayout(false);
            this.panelThickness.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditThickness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoRecalculate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentCorrection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.shadePreview1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorBinderRequired)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorSumOfPigments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorSumOfPigmentsMustBe100)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PhysicalSampleSpectrumValidator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSubstrate)).EndInit();
            this.groupBoxSubstrate.ResumeLayout(false);
            this.groupBoxSubstrate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.noNegativValuesValidator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorBinderNoChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.validatorThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorWithdrawal)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
