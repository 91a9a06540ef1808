namespace Selratia.RecipeCalculation.PopupDialogs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Selratia.Biz;
    using Selratia.Controls.UI;
    using Selratia.Domain;
    using Selratia.Domain.Constants;
    using Selratia.RecipeCalculation.RecipeWizardSteps;
    using Selratia.Ui.Validators;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Mask;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraTab;

    public partial class ManualRecipeInputForm : RootForm2
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualRecipeInputForm));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.LabelControl labelControl1;
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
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
            this.colDeltaConc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditDeltaC = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
            this.colFixFormulationConcentration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEditFixFormulationConcentration = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colFormulationConcentration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditF = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
            this.colDeltaFormulation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditDeltaF = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
            this.colHeavyInkAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPasteInkAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPRInkAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRemove = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEditRemove = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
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
            this.spinEditFormulationConcentrationSummary = new DevExpress.XtraEditors.SpinEdit();
            this.checkEditFixFormulationConcentrationSummary = new DevExpress.XtraEditors.CheckEdit();
            this.buttonCalculate = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.checkEditAutoScale = new DevExpress.XtraEditors.CheckEdit();
            this.buttonScale = new DevExpress.XtraEditors.SimpleButton();
            this.groupBoxInputType = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupRecipeInputType = new DevExpress.XtraEditors.RadioGroup();
            this.panelFormulation = new DevExpress.XtraEditors.PanelControl();
            this.labelFormulation = new DevExpress.XtraEditors.LabelControl();
            this.spinEditAmount = new Selratia.Controls.UI.SnapSpinEdit();
            this.panelThickness = new DevExpress.XtraEditors.PanelControl();
            this.textEditThickness = new DevExpress.XtraEditors.TextEdit();
            this.labelThicknessUnit = new DevExpress.XtraEditors.LabelControl();
            this.checkAutoRecalculate = new DevExpress.XtraEditors.CheckEdit();
            this.buttonReset = new DevExpress.XtraEditors.SimpleButton();
            this.buttonPredict = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCalculateThickness = new DevExpress.XtraEditors.SimpleButton();
            this.shadePreview1 = new Selratia.Controls.UI.ShadePreview();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.containerValidatorManuelRecipeInputForm = new Selratia.Ui.Validators.ContainerValidator();
            this.customValidatorBinderRequired = new Selratia.Ui.Validators.CustomValidator();
            this.customValidatorSumOfPigmentsMustBe100 = new Selratia.Ui.Validators.CustomValidator();
            this.customValidatorSumOfFormulationConcentration = new Selratia.Ui.Validators.CustomValidator();
            this.groupBoxSubstrate = new DevExpress.XtraEditors.GroupControl();
            this.labelBackingName = new DevExpress.XtraEditors.LabelControl();
            this.noNegativValuesValidator = new Selratia.Ui.Validators.CustomValidator();
            this.customValidatorBinderNoChange = new Selratia.Ui.Validators.CustomValidator();
            this.labelControlWarnings = new DevExpress.XtraEditors.LabelControl();
            this.validatorThickness = new Selratia.Ui.Validators.RangeValidator();
            this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
            this.customValidatorAreEnteredValuesFeasible = new Selratia.Ui.Validators.CustomValidator();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlManualRecipe)).BeginInit();
            this.splitContainerControlManualRecipe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRecipe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInputCellEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditIngredient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFixed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeltaC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFixFormulationConcentration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeltaF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlIngredientSource)).BeginInit();
            this.tabControlIngredientSource.SuspendLayout();
            this.tabBindersAdditives.SuspendLayout();
            this.tabColorants.SuspendLayout();
            this.tabBlackWhiteEffects.SuspendLayout();
            this.tabLeftovers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditFormulationConcentrationSummary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFixFormulationConcentrationSummary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoScale.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxInputType)).BeginInit();
            this.groupBoxInputType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupRecipeInputType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelFormulation)).BeginInit();
            this.panelFormulation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelThickness)).BeginInit();
            this.panelThickness.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditThickness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoRecalculate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.shadePreview1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorBinderRequired)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorSumOfPigmentsMustBe100)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorSumOfFormulationConcentration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSubstrate)).BeginInit();
            this.groupBoxSubstrate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.noNegativValuesValidator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorBinderNoChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.validatorThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorAreEnteredValuesFeasible)).BeginInit();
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
            this.splitContainerControlManualRecipe.Panel1.Controls.Add(this.gridControlRecipe);
            resources.ApplyResources(this.splitContainerControlManualRecipe.Panel1, "splitContainerControlManualRecipe.Panel1");
            this.splitContainerControlManualRecipe.Panel2.Controls.Add(this.tabControlIngredientSource);
            resources.ApplyResources(this.splitContainerControlManualRecipe.Panel2, "splitContainerControlManualRecipe.Panel2");
            this.splitContainerControlManualRecipe.SplitterPosition = 235;
            // 
            // gridControlRecipe
            // 
            this.gridControlRecipe.CausesValidation = false;
            resources.ApplyResources(this.gridControlRecipe, "gridControlRecipe");
            this.gridControlRecipe.MainView = this.gridViewRecipe;
            this.gridControlRecipe.Name = "gridControlRecipe";
            this.gridControlRecipe.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.doubleInputCellEditor,
            this.repositoryItemTextEditIngredient,
            this.repositoryItemButtonEditRemove,
            this.repositoryItemSpinEditF,
            this.repositoryItemSpinEditC,
            this.repositoryItemCheckEditFixed,
            this.repositoryItemCheckEditFixFormulationConcentration,
            this.repositoryItemSpinEditDeltaC,
            this.repositoryItemSpinEditDeltaF});
            this.gridControlRecipe.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewRecipe});
            // 
            // gridViewRecipe
            // 
            this.gridViewRecipe.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridViewRecipe.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridViewRecipe.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridViewRecipe.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridViewRecipe.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDisplayColor,
            this.colIngredient,
            this.colFix,
            this.colConcentration,
            this.colDeltaConc,
            this.colFixFormulationConcentration,
            this.colFormulationConcentration,
            this.colDeltaFormulation,
            this.colHeavyInkAmount,
            this.colPasteInkAmount,
            this.colPRInkAmount,
            this.colRemove,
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
            this.gridViewRecipe.CustomDrawCell += gridViewRecipe_CustomDrawCell;
            this.gridViewRecipe.CustomDrawFooterCell += this.gridViewRecipe_CustomDrawFooterCell;
            this.gridViewRecipe.ShowingEditor += this.gridViewRecipe_ShowingEditor;
            this.gridViewRecipe.MouseDown += gridViewRecipe_MouseDown;
            this.gridViewRecipe.MouseUp += gridViewRecipe_MouseUp;
            this.gridViewRecipe.LostFocus += this.gridViewRecipe_LostFocus;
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
            this.colFix.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colFix.OptionsColumn.AllowMove = false;
            this.colFix.OptionsColumn.AllowSize = false;
            this.colFix.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colFix.OptionsColumn.FixedWidth = true;
            this.colFix.OptionsColumn.ShowInCustomizationForm = false;
            this.colFix.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemCheckEditFixed
            // 
            resources.ApplyResources(this.repositoryItemCheckEditFixed, "repositoryItemCheckEditFixed");
            this.repositoryItemCheckEditFixed.Name = "repositoryItemCheckEditFixed";
            this.repositoryItemCheckEditFixed.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            this.repositoryItemCheckEditFixed.CheckedChanged += this.repositoryItemCheckEditFixed_CheckedChanged;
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
            this.repositoryItemSpinEditC.DisplayFormat.FormatString = "f5";
            this.repositoryItemSpinEditC.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditC.EditFormat.FormatString = "f5";
            this.repositoryItemSpinEditC.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditC.EditValueChangedDelay = 3000;
            this.repositoryItemSpinEditC.Mask.EditMask = resources.GetString("repositoryItemSpinEditC.Mask.EditMask");
            this.repositoryItemSpinEditC.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEditC.Name = "repositoryItemSpinEditC";
            this.repositoryItemSpinEditC.EditValueChanged += this.repositoryItemSpinEditC_EditValueChanged;
            this.repositoryItemSpinEditC.Leave += this.repositoryItemSpinEditC_Leave;
            // 
            // colDeltaConc
            // 
            this.colDeltaConc.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colDeltaConc.AppearanceHeader.BackColor")));
            this.colDeltaConc.AppearanceHeader.Options.UseBackColor = true;
            this.colDeltaConc.AppearanceHeader.Options.UseTextOptions = true;
            this.colDeltaConc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colDeltaConc, "colDeltaConc");
            this.colDeltaConc.ColumnEdit = this.repositoryItemSpinEditDeltaC;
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
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colDeltaConc.Summary"))), resources.GetString("colDeltaConc.Summary1"), resources.GetString("colDeltaConc.Summary2"))});
            // 
            // repositoryItemSpinEditDeltaC
            // 
            this.repositoryItemSpinEditDeltaC.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditDeltaC.Buttons"))), resources.GetString("repositoryItemSpinEditDeltaC.Buttons1"), ((int)(resources.GetObject("repositoryItemSpinEditDeltaC.Buttons2"))), ((bool)(resources.GetObject("repositoryItemSpinEditDeltaC.Buttons3"))), ((bool)(resources.GetObject("repositoryItemSpinEditDeltaC.Buttons4"))), ((bool)(resources.GetObject("repositoryItemSpinEditDeltaC.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemSpinEditDeltaC.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemSpinEditDeltaC.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("repositoryItemSpinEditDeltaC.Buttons8"), resources.GetObject("repositoryItemSpinEditDeltaC.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemSpinEditDeltaC.Buttons10"))), ((bool)(resources.GetObject("repositoryItemSpinEditDeltaC.Buttons11"))))});
            this.repositoryItemSpinEditDeltaC.DisplayFormat.FormatString = "f5";
            this.repositoryItemSpinEditDeltaC.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditDeltaC.EditFormat.FormatString = "f5";
            this.repositoryItemSpinEditDeltaC.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditDeltaC.EditValueChangedDelay = 3000;
            this.repositoryItemSpinEditDeltaC.Mask.EditMask = resources.GetString("repositoryItemSpinEditDeltaC.Mask.EditMask");
            this.repositoryItemSpinEditDeltaC.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEditDeltaC.MinValue = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.repositoryItemSpinEditDeltaC.Name = "repositoryItemSpinEditDeltaC";
            this.repositoryItemSpinEditDeltaC.EditValueChanged += this.repositoryItemSpinEditDeltaC_EditValueChanged;
            this.repositoryItemSpinEditDeltaC.Enter += this.repositoryItemSpinEditDeltaC_Enter;
            this.repositoryItemSpinEditDeltaC.Leave += this.repositoryItemSpinEditDeltaC_Leave;
            // 
            // colFixFormulationConcentration
            // 
            this.colFixFormulationConcentration.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colFixFormulationConcentration.AppearanceHeader.BackColor")));
            this.colFixFormulationConcentration.AppearanceHeader.Font = ((System.Drawing.Font)(resources.GetObject("colFixFormulationConcentration.AppearanceHeader.Font")));
            this.colFixFormulationConcentration.AppearanceHeader.ForeColor = ((System.Drawing.Color)(resources.GetObject("colFixFormulationConcentration.AppearanceHeader.ForeColor")));
            this.colFixFormulationConcentration.AppearanceHeader.Options.UseBackColor = true;
            this.colFixFormulationConcentration.AppearanceHeader.Options.UseFont = true;
            this.colFixFormulationConcentration.AppearanceHeader.Options.UseForeColor = true;
            this.colFixFormulationConcentration.AppearanceHeader.Options.UseTextOptions = true;
            this.colFixFormulationConcentration.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colFixFormulationConcentration, "colFixFormulationConcentration");
            this.colFixFormulationConcentration.ColumnEdit = this.repositoryItemCheckEditFixFormulationConcentration;
            this.colFixFormulationConcentration.FieldName = "FixFormulationConcentration";
            this.colFixFormulationConcentration.MinWidth = 40;
            this.colFixFormulationConcentration.Name = "colFixFormulationConcentration";
            this.colFixFormulationConcentration.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colFixFormulationConcentration.OptionsColumn.AllowMove = false;
            this.colFixFormulationConcentration.OptionsColumn.AllowSize = false;
            this.colFixFormulationConcentration.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colFixFormulationConcentration.OptionsColumn.FixedWidth = true;
            this.colFixFormulationConcentration.OptionsColumn.ShowInCustomizationForm = false;
            this.colFixFormulationConcentration.OptionsFilter.AllowFilter = false;
            this.colFixFormulationConcentration.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colFixFormulationConcentration.Summary"))))});
            // 
            // repositoryItemCheckEditFixFormulationConcentration
            // 
            resources.ApplyResources(this.repositoryItemCheckEditFixFormulationConcentration, "repositoryItemCheckEditFixFormulationConcentration");
            this.repositoryItemCheckEditFixFormulationConcentration.Name = "repositoryItemCheckEditFixFormulationConcentration";
            this.repositoryItemCheckEditFixFormulationConcentration.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            this.repositoryItemCheckEditFixFormulationConcentration.CheckedChanged += this.repositoryItemCheckEditFixFormulationConcentration_CheckedChanged;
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
            this.colFormulationConcentration.OptionsColumn.ReadOnly = true;
            this.colFormulationConcentration.OptionsColumn.ShowInCustomizationForm = false;
            this.colFormulationConcentration.OptionsFilter.AllowFilter = false;
            this.colFormulationConcentration.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colFormulationConcentration.Summary"))), resources.GetString("colFormulationConcentration.Summary1"), resources.GetString("colFormulationConcentration.Summary2"))});
            // 
            // repositoryItemSpinEditF
            // 
            resources.ApplyResources(this.repositoryItemSpinEditF, "repositoryItemSpinEditF");
            this.repositoryItemSpinEditF.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditF.Buttons"))), resources.GetString("repositoryItemSpinEditF.Buttons1"), ((int)(resources.GetObject("repositoryItemSpinEditF.Buttons2"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons3"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons4"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemSpinEditF.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemSpinEditF.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("repositoryItemSpinEditF.Buttons8"), resources.GetString("repositoryItemSpinEditF.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemSpinEditF.Buttons10"))), ((bool)(resources.GetObject("repositoryItemSpinEditF.Buttons11"))))});
            this.repositoryItemSpinEditF.DisplayFormat.FormatString = "f5";
            this.repositoryItemSpinEditF.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditF.EditFormat.FormatString = "f5";
            this.repositoryItemSpinEditF.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditF.EditValueChangedDelay = 3000;
            this.repositoryItemSpinEditF.Mask.EditMask = resources.GetString("repositoryItemSpinEditF.Mask.EditMask");
            this.repositoryItemSpinEditF.MaxValue = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.repositoryItemSpinEditF.Name = "repositoryItemSpinEditF";
            this.repositoryItemSpinEditF.EditValueChanged += this.repositoryItemSpinEditF_EditValueChanged;
            this.repositoryItemSpinEditF.Enter += this.repositoryItemSpinEditF_Enter;
            this.repositoryItemSpinEditF.Leave += this.repositoryItemSpinEditF_Leave;
            // 
            // colDeltaFormulation
            // 
            this.colDeltaFormulation.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colDeltaFormulation.AppearanceHeader.BackColor")));
            this.colDeltaFormulation.AppearanceHeader.Options.UseBackColor = true;
            this.colDeltaFormulation.AppearanceHeader.Options.UseTextOptions = true;
            this.colDeltaFormulation.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colDeltaFormulation, "colDeltaFormulation");
            this.colDeltaFormulation.ColumnEdit = this.repositoryItemSpinEditDeltaF;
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
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colDeltaFormulation.Summary"))), resources.GetString("colDeltaFormulation.Summary1"), resources.GetString("colDeltaFormulation.Summary2"))});
            // 
            // repositoryItemSpinEditDeltaF
            // 
            resources.ApplyResources(this.repositoryItemSpinEditDeltaF, "repositoryItemSpinEditDeltaF");
            this.repositoryItemSpinEditDeltaF.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditDeltaF.Buttons"))), resources.GetString("repositoryItemSpinEditDeltaF.Buttons1"), ((int)(resources.GetObject("repositoryItemSpinEditDeltaF.Buttons2"))), ((bool)(resources.GetObject("repositoryItemSpinEditDeltaF.Buttons3"))), ((bool)(resources.GetObject("repositoryItemSpinEditDeltaF.Buttons4"))), ((bool)(resources.GetObject("repositoryItemSpinEditDeltaF.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemSpinEditDeltaF.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemSpinEditDeltaF.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, resources.GetString("repositoryItemSpinEditDeltaF.Buttons8"), resources.GetObject("repositoryItemSpinEditDeltaF.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemSpinEditDeltaF.Buttons10"))), ((bool)(resources.GetObject("repositoryItemSpinEditDeltaF.Buttons11"))))});
            this.repositoryItemSpinEditDeltaF.DisplayFormat.FormatString = "f5";
            this.repositoryItemSpinEditDeltaF.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditDeltaF.EditFormat.FormatString = "f5";
            this.repositoryItemSpinEditDeltaF.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditDeltaF.EditValueChangedDelay = 3000;
            this.repositoryItemSpinEditDeltaF.Mask.EditMask = resources.GetString("repositoryItemSpinEditDeltaF.Mask.EditMask");
            this.repositoryItemSpinEditDeltaF.MaxValue = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.repositoryItemSpinEditDeltaF.Name = "repositoryItemSpinEditDeltaF";
            this.repositoryItemSpinEditDeltaF.EditValueChanged += this.repositoryItemSpinEditDeltaF_EditValueChanged;
            this.repositoryItemSpinEditDeltaF.Enter += this.repositoryItemSpinEditDeltaF_Enter;
            this.repositoryItemSpinEditDeltaF.Leave += this.repositoryItemSpinEditDeltaF_Leave;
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
            resources.ApplyResources(serializableAppearanceObject5, "serializableAppearanceObject5");
            serializableAppearanceObject5.Options.UseForeColor = true;
            this.repositoryItemButtonEditRemove.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditRemove.Buttons"))), resources.GetString("repositoryItemButtonEditRemove.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditRemove.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEditRemove.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEditRemove.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, resources.GetString("repositoryItemButtonEditRemove.Buttons8"), resources.GetObject("repositoryItemButtonEditRemove.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEditRemove.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons11"))))});
            this.repositoryItemButtonEditRemove.Name = "repositoryItemButtonEditRemove";
            this.repositoryItemButtonEditRemove.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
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
            resources.ApplyResources(this.controlBindersAdditives, "controlBindersAdditives");
            this.controlBindersAdditives.Name = "controlBindersAdditives";
            this.controlBindersAdditives.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.NONE;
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
            this.controlColorants.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.NONE;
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
            this.controlBWEffects.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.NONE;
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
            this.controlLeftovers.RecipeWizardMode = Selratia.Domain.Constants.RECIPE_WIZARD_MODE.NONE;
            this.controlLeftovers.ShowAdditives = false;
            this.controlLeftovers.ShowBinders = false;
            this.controlLeftovers.ShowBlackWhite = false;
            this.controlLeftovers.ShowColorants = false;
            this.controlLeftovers.ShowEffects = false;
            this.controlLeftovers.ShowLeftovers = true;
            // 
            // spinEditFormulationConcentrationSummary
            // 
            resources.ApplyResources(this.spinEditFormulationConcentrationSummary, "spinEditFormulationConcentrationSummary");
            this.spinEditFormulationConcentrationSummary.Name = "spinEditFormulationConcentrationSummary";
            this.spinEditFormulationConcentrationSummary.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("spinEditFormulationConcentrationSummary.Properties.Appearance.BackColor")));
            this.spinEditFormulationConcentrationSummary.Properties.Appearance.BackColor2 = ((System.Drawing.Color)(resources.GetObject("spinEditFormulationConcentrationSummary.Properties.Appearance.BackColor2")));
            this.spinEditFormulationConcentrationSummary.Properties.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("spinEditFormulationConcentrationSummary.Properties.Appearance.BorderColor")));
            this.spinEditFormulationConcentrationSummary.Properties.Appearance.Options.UseBackColor = true;
            this.spinEditFormulationConcentrationSummary.Properties.Appearance.Options.UseBorderColor = true;
            this.spinEditFormulationConcentrationSummary.Properties.Appearance.Options.UseTextOptions = true;
            this.spinEditFormulationConcentrationSummary.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.spinEditFormulationConcentrationSummary.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.spinEditFormulationConcentrationSummary.Properties.AutoHeight = ((bool)(resources.GetObject("spinEditFormulationConcentrationSummary.Properties.AutoHeight")));
            this.spinEditFormulationConcentrationSummary.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditFormulationConcentrationSummary.Properties.EditFormat.FormatString = "n2";
            this.spinEditFormulationConcentrationSummary.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditFormulationConcentrationSummary.ValueChanged += this.spinEditFormulationConcentrationSummary_ValueChanged;
            // 
            // checkEditFixFormulationConcentrationSummary
            // 
            resources.ApplyResources(this.checkEditFixFormulationConcentrationSummary, "checkEditFixFormulationConcentrationSummary");
            this.checkEditFixFormulationConcentrationSummary.Name = "checkEditFixFormulationConcentrationSummary";
            this.checkEditFixFormulationConcentrationSummary.Properties.Caption = resources.GetString("checkEditFixFormulationConcentrationSummary.Properties.Caption");
            this.checkEditFixFormulationConcentrationSummary.CheckedChanged += this.checkEditFixFormulationConcentrationSummary_CheckedChanged;
            // 
            // buttonCalculate
            // 
            resources.ApplyResources(this.buttonCalculate, "buttonCalculate");
            this.buttonCalculate.Name = "buttonCalculate";
            this.buttonCalculate.Click += new System.EventHandler(buttonCalculateRecipe_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.checkEditAutoScale);
            this.groupBox1.Controls.Add(this.buttonScale);
            this.groupBox1.Controls.Add(this.groupBoxInputType);
            this.groupBox1.Controls.Add(this.panelFormulation);
            this.groupBox1.Controls.Add(this.panelThickness);
            this.groupBox1.Controls.Add(this.checkAutoRecalculate);
            this.groupBox1.Controls.Add(this.buttonReset);
            this.groupBox1.Controls.Add(this.buttonPredict);
            this.groupBox1.Controls.Add(this.buttonCalculate);
            this.groupBox1.Controls.Add(this.splitContainerControlManualRecipe);
            this.groupBox1.Controls.Add(this.buttonCalculateThickness);
            this.groupBox1.Controls.Add(this.shadePreview1);
            this.groupBox1.Name = "groupBox1";
            // 
            // checkEditAutoScale
            // 
            resources.ApplyResources(this.checkEditAutoScale, "checkEditAutoScale");
            this.checkEditAutoScale.Name = "checkEditAutoScale";
            this.checkEditAutoScale.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditAutoScale.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.checkEditAutoScale.Properties.Caption = resources.GetString("checkEditAutoScale.Properties.Caption");
            this.checkEditAutoScale.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkEditAutoScale.Properties.GlyphAlignment")));
            this.checkEditAutoScale.CheckedChanged += this.checkEditAutoScale_CheckedChanged;
            // 
            // buttonScale
            // 
            resources.ApplyResources(this.buttonScale, "buttonScale");
            this.buttonScale.Name = "buttonScale";
            this.buttonScale.Click += new System.EventHandler(this.buttonScale_Click);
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
            this.radioGroupRecipeInputType.Properties.Columns = 2;
            this.radioGroupRecipeInputType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupRecipeInputType.Properties.Items"))), resources.GetString("radioGroupRecipeInputType.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupRecipeInputType.Properties.Items2"))), resources.GetString("radioGroupRecipeInputType.Properties.Items3"))});
            this.radioGroupRecipeInputType.EditValueChanged += this.radioGroupRecipeInputType_EditValueChanged;
            this.radioGroupRecipeInputType.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.radioGroupRecipeInputType_EditValueChanging);
            // 
            // panelFormulation
            // 
            resources.ApplyResources(this.panelFormulation, "panelFormulation");
            this.panelFormulation.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelFormulation.Controls.Add(this.labelFormulation);
            this.panelFormulation.Controls.Add(this.spinEditAmount);
            this.panelFormulation.Name = "panelFormulation";
            // 
            // labelFormulation
            // 
            this.labelFormulation.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelFormulation.AutoEllipsis = true;
            resources.ApplyResources(this.labelFormulation, "labelFormulation");
            this.labelFormulation.Name = "labelFormulation";
            // 
            // spinEditAmount
            // 
            this.spinEditAmount.DoubleValue = 0.01D;
            resources.ApplyResources(this.spinEditAmount, "spinEditAmount");
            this.spinEditAmount.Name = "spinEditAmount";
            this.spinEditAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditAmount.Properties.DisplayFormat.FormatString = "n2";
            this.spinEditAmount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditAmount.Properties.EditFormat.FormatString = "n2";
            this.spinEditAmount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditAmount.Properties.MaxValue = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.spinEditAmount.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.spinEditAmount.EditValueChanged += this.spinEditAmount_EditValueChanged;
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
            this.labelThicknessUnit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelThicknessUnit, "labelThicknessUnit");
            this.labelThicknessUnit.Name = "labelThicknessUnit";
            // 
            // checkAutoRecalculate
            // 
            resources.ApplyResources(this.checkAutoRecalculate, "checkAutoRecalculate");
            this.checkAutoRecalculate.Name = "checkAutoRecalculate";
            this.checkAutoRecalculate.Properties.Appearance.Options.UseTextOptions = true;
            this.checkAutoRecalculate.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.checkAutoRecalculate.Properties.Caption = resources.GetString("checkAutoRecalculate.Properties.Caption");
            this.checkAutoRecalculate.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkAutoRecalculate.Properties.GlyphAlignment")));
            this.checkAutoRecalculate.CheckedChanged += this.checkAutoRecalculate_CheckedChanged;
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonPredict
            // 
            resources.ApplyResources(this.buttonPredict, "buttonPredict");
            this.buttonPredict.Name = "buttonPredict";
            this.buttonPredict.Click += new System.EventHandler(this.buttonPredict_Click);
            // 
            // buttonCalculateThickness
            // 
            resources.ApplyResources(this.buttonCalculateThickness, "buttonCalculateThickness");
            this.buttonCalculateThickness.Name = "buttonCalculateThickness";
            this.buttonCalculateThickness.Click += new System.EventHandler(this.buttonCalculateThickness_Click);
            // 
            // shadePreview1
            // 
            resources.ApplyResources(this.shadePreview1, "shadePreview1");
            this.shadePreview1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("shadePreview1.Appearance.BackColor")));
            this.shadePreview1.Appearance.Options.UseBackColor = true;
            this.shadePreview1.Name = "shadePreview1";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += this.buttonCancel_Click;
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
            // customValidatorSumOfPigmentsMustBe100
            // 
            this.customValidatorSumOfPigmentsMustBe100.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.customValidatorSumOfPigmentsMustBe100, "customValidatorSumOfPigmentsMustBe100");
            this.customValidatorSumOfPigmentsMustBe100.Icon = ((System.Drawing.Icon)(resources.GetObject("customValidatorSumOfPigmentsMustBe100.Icon")));
            this.customValidatorSumOfPigmentsMustBe100.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorSumOfPigmentsMustBe100_Validating);
            // 
            // customValidatorSumOfFormulationConcentration
            // 
            this.customValidatorSumOfFormulationConcentration.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.customValidatorSumOfFormulationConcentration, "customValidatorSumOfFormulationConcentration");
            this.customValidatorSumOfFormulationConcentration.Icon = ((System.Drawing.Icon)(resources.GetObject("customValidatorSumOfFormulationConcentration.Icon")));
            this.customValidatorSumOfFormulationConcentration.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorSumOfFormulationConcentration_Validating);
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
            // noNegativValuesValidator
            // 
            this.noNegativValuesValidator.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.noNegativValuesValidator, "noNegativValuesValidator");
            this.noNegativValuesValidator.Icon = ((System.Drawing.Icon)(resources.GetObject("noNegativValuesValidator.Icon")));
            this.noNegativValuesValidator.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorNoNegativValuesValidator_Validating);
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
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += this.buttonOk_Click;
            // 
            // customValidatorAreEnteredValuesFeasible
            // 
            this.customValidatorAreEnteredValuesFeasible.ControlToValidate = this.gridControlRecipe;
            resources.ApplyResources(this.customValidatorAreEnteredValuesFeasible, "customValidatorAreEnteredValuesFeasible");
            this.customValidatorAreEnteredValuesFeasible.Icon = ((System.Drawing.Icon)(resources.GetObject("customValidatorAreEnteredValuesFeasible.Icon")));
            this.customValidatorAreEnteredValuesFeasible.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.customValidatorAreEnteredValuesFeasible_Validating);
            // 
            // ManualRecipeInputForm
            // 
            this.Appearance.Options.UseBackColor = true;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxSubstrate);
            this.Controls.Add(this.labelControlWarnings);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonOk);
            this.MaximizeBox = false;
            this.Name = "ManualRecipeInputForm";
            this.ShowInTaskbar = false;
            this.FormClosing += this.ManualRecipeInputForm_FormClosing;
            this.Load += this.ManualRecipeInputForm_Load;
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlManualRecipe)).EndInit();
            this.splitContainerControlManualRecipe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRecipe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInputCellEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditIngredient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFixed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeltaC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditFixFormulationConcentration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeltaF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlIngredientSource)).EndInit();
            this.tabControlIngredientSource.ResumeLayout(false);
            this.tabBindersAdditives.ResumeLayout(false);
            this.tabColorants.ResumeLayout(false);
            this.tabBlackWhiteEffects.ResumeLayout(false);
            this.tabLeftovers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinEditFormulationConcentrationSummary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFixFormulationConcentrationSummary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoScale.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxInputType)).EndInit();
            this.groupBoxInputType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupRecipeInputType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelFormulation)).EndInit();
            this.panelFormulation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinEditAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelThickness)).EndInit();
            this.panelThickness.ResumeLayout(false);
            this.panelThickness.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditThickness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoRecalculate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.shadePreview1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorBinderRequired)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorSumOfPigmentsMustBe100)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorSumOfFormulationConcentration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSubstrate)).EndInit();
            this.groupBoxSubstrate.ResumeLayout(false);
            this.groupBoxSubstrate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.noNegativValuesValidator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorBinderNoChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.validatorThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customValidatorAreEnteredValuesFeasible)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
