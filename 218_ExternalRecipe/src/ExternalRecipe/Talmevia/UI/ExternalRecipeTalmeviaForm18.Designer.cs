namespace ExternalRecipe.Talmevia.UI
{
    partial class ExternalRecipeTalmeviaForm18
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalRecipeTalmeviaForm18));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            this.repositoryItemButtonEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.FetchRecipeButton = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlSelectedRecipe = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnProductCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnBatchDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnAmountPercentage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonDelete = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemTextEditAmount = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.groupBoxFA = new System.Windows.Forms.GroupBox();
            this.labelControlWarningTab1 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditBusinessCenter = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlProdBatch = new DevExpress.XtraEditors.LabelControl();
            this.textEditProdBatch = new DevExpress.XtraEditors.TextEdit();
            this.labelControlBusinessCenter = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonSelectFetched = new DevExpress.XtraEditors.SimpleButton();
            this.labelValueFaNumber = new DevExpress.XtraEditors.LabelControl();
            this.labelValueMaterialName = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlMaterialName = new DevExpress.XtraEditors.LabelControl();
            this.labelValueBatchNumber = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelValueMaterialCode = new DevExpress.XtraEditors.LabelControl();
            this.labelValueRecipeName = new DevExpress.XtraEditors.LabelControl();
            this.labelControlMatCode = new DevExpress.XtraEditors.LabelControl();
            this.labelControlRecipe = new DevExpress.XtraEditors.LabelControl();
            this.labelControlFaNumber = new DevExpress.XtraEditors.LabelControl();
            this.textEditFA = new DevExpress.XtraEditors.TextEdit();
            this.gridControlColorimetrySelectedRecipe = new ExternalColorimetryControl();
            this.repositoryItemButtonEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.groupBoxTop5 = new System.Windows.Forms.GroupBox();
            this.gridControlTop5 = new DevExpress.XtraGrid.GridControl();
            this.gridViewTop5 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn21 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn22 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn23 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn24 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn25 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSelectTop5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonSelectTop5 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemTextEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageRecipeSelection = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPageRecipeDetail = new DevExpress.XtraTab.XtraTabPage();
            this.labelControlWarningTab2 = new DevExpress.XtraEditors.LabelControl();
            this.labelValueSequenceT2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlSequence = new DevExpress.XtraEditors.LabelControl();
            this.gridControlColorDelta2 = new ExternalColorimetryControl();
            this.labelValueFaNumberT2 = new DevExpress.XtraEditors.LabelControl();
            this.labelValueMaterialNameT2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelValueBatchNumberT2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelValueMaterialCodeT2 = new DevExpress.XtraEditors.LabelControl();
            this.labelValueRecipeNameT2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonReloadRecipe = new DevExpress.XtraEditors.SimpleButton();
            this.gridRecipeTab2 = new DevExpress.XtraGrid.GridControl();
            this.gridViewRecipeTab2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn11 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn13 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn14 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDelta = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.btnEditChargeSplit = new DevExpress.XtraEditors.SimpleButton();
            this.lStatus = new DevExpress.XtraEditors.LabelControl();
            this.btnEditRecipe = new DevExpress.XtraEditors.SimpleButton();
            this.btnProduceRecipe = new DevExpress.XtraEditors.SimpleButton();
            this.pictureBoxStatus = new System.Windows.Forms.PictureBox();
            this.btnCompleteRecipe = new DevExpress.XtraEditors.SimpleButton();
            this.btnPrintReport = new DevExpress.XtraEditors.SimpleButton();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSelectedRecipe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditAmount)).BeginInit();
            this.groupBoxFA.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditBusinessCenter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProdBatch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFA.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            this.groupBoxTop5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTop5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTop5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonSelectTop5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.xtraTabPageRecipeSelection.SuspendLayout();
            this.xtraTabPageRecipeDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRecipeTab2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipeTab2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // repositoryItemButtonEdit4
            // 
            this.repositoryItemButtonEdit4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit4.Name = "repositoryItemButtonEdit4";
            // 
            // FetchRecipeButton
            // 
            resources.ApplyResources(this.FetchRecipeButton, "FetchRecipeButton");
            this.FetchRecipeButton.Name = "FetchRecipeButton";
            this.FetchRecipeButton.Click += new System.EventHandler(this.FetchRecipeButton_Click);
            // 
            // gridControlSelectedRecipe
            // 
            resources.ApplyResources(this.gridControlSelectedRecipe, "gridControlSelectedRecipe");
            this.gridControlSelectedRecipe.MainView = this.gridView;
            this.gridControlSelectedRecipe.Name = "gridControlSelectedRecipe";
            this.gridControlSelectedRecipe.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonDelete,
            this.repositoryItemTextEditAmount});
            this.gridControlSelectedRecipe.Tag = "NoStateRestauration";
            this.gridControlSelectedRecipe.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnProductCode,
            this.gridColumnName,
            this.gridColumnBatchDesc,
            this.gridColumnAmountPercentage,
            this.gridColumnAmount});
            this.gridView.GridControl = this.gridControlSelectedRecipe;
            this.gridView.Name = "gridView";
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gridView.OptionsDetail.EnableMasterViewMode = false;
            this.gridView.OptionsDetail.ShowDetailTabs = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridView.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridView.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridView.OptionsView.ShowDetailButtons = false;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowFooter = true;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.RowUpdated);
            // 
            // gridColumnProductCode
            // 
            resources.ApplyResources(this.gridColumnProductCode, "gridColumnProductCode");
            this.gridColumnProductCode.FieldName = "IngredientProductCode";
            this.gridColumnProductCode.Name = "gridColumnProductCode";
            // 
            // gridColumnName
            // 
            resources.ApplyResources(this.gridColumnName, "gridColumnName");
            this.gridColumnName.FieldName = "IngredientName";
            this.gridColumnName.Name = "gridColumnName";
            this.gridColumnName.OptionsColumn.AllowEdit = false;
            this.gridColumnName.OptionsColumn.AllowFocus = false;
            this.gridColumnName.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnBatchDesc
            // 
            resources.ApplyResources(this.gridColumnBatchDesc, "gridColumnBatchDesc");
            this.gridColumnBatchDesc.FieldName = "BatchDesc";
            this.gridColumnBatchDesc.Name = "gridColumnBatchDesc";
            // 
            // gridColumnAmountPercentage
            // 
            resources.ApplyResources(this.gridColumnAmountPercentage, "gridColumnAmountPercentage");
            this.gridColumnAmountPercentage.DisplayFormat.FormatString = "{0:f4}";
            this.gridColumnAmountPercentage.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnAmountPercentage.FieldName = "QuantityPercent";
            this.gridColumnAmountPercentage.Name = "gridColumnAmountPercentage";
            this.gridColumnAmountPercentage.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem((DevExpress.Data.SummaryItemType)(resources.GetObject("gridColumnAmountPercentage.Summary")), resources.GetString("gridColumnAmountPercentage.Summary1"), resources.GetString("gridColumnAmountPercentage.Summary2"))});
            // 
            // gridColumnAmount
            // 
            resources.ApplyResources(this.gridColumnAmount, "gridColumnAmount");
            this.gridColumnAmount.DisplayFormat.FormatString = "{0:f4}";
            this.gridColumnAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnAmount.FieldName = "QuantityGram";
            this.gridColumnAmount.Name = "gridColumnAmount";
            this.gridColumnAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem((DevExpress.Data.SummaryItemType)(resources.GetObject("gridColumnAmount.Summary")), resources.GetString("gridColumnAmount.Summary1"), resources.GetString("gridColumnAmount.Summary2"))});
            // 
            // repositoryItemButtonDelete
            // 
            resources.ApplyResources(this.repositoryItemButtonDelete, "repositoryItemButtonDelete");
            this.repositoryItemButtonDelete.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonDelete.Buttons"))), resources.GetString("repositoryItemButtonDelete.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonDelete.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonDelete.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonDelete.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonDelete.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonDelete.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonDelete.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("repositoryItemButtonDelete.Buttons8"), resources.GetObject("repositoryItemButtonDelete.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonDelete.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonDelete.Buttons11")))),
            });
            this.repositoryItemButtonDelete.Name = "repositoryItemButtonDelete";
            this.repositoryItemButtonDelete.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // repositoryItemTextEditAmount
            // 
            resources.ApplyResources(this.repositoryItemTextEditAmount, "repositoryItemTextEditAmount");
            this.repositoryItemTextEditAmount.EditFormat.FormatString = "{0:f4}";
            this.repositoryItemTextEditAmount.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEditAmount.Name = "repositoryItemTextEditAmount";
            this.repositoryItemTextEditAmount.EditValueChanged += new System.EventHandler(this.repositoryItemTextEditAmount_EditValueChanged);
            // 
            // groupBoxFA
            // 
            resources.ApplyResources(this.groupBoxFA, "groupBoxFA");
            this.groupBoxFA.Controls.Add(this.labelControlWarningTab1);
            this.groupBoxFA.Controls.Add(this.comboBoxEditBusinessCenter);
            this.groupBoxFA.Controls.Add(this.labelControlProdBatch);
            this.groupBoxFA.Controls.Add(this.textEditProdBatch);
            this.groupBoxFA.Controls.Add(this.labelControlBusinessCenter);
            this.groupBoxFA.Controls.Add(this.simpleButtonSelectFetched);
            this.groupBoxFA.Controls.Add(this.labelValueFaNumber);
            this.groupBoxFA.Controls.Add(this.labelValueMaterialName);
            this.groupBoxFA.Controls.Add(this.labelControl11);
            this.groupBoxFA.Controls.Add(this.labelControlMaterialName);
            this.groupBoxFA.Controls.Add(this.labelValueBatchNumber);
            this.groupBoxFA.Controls.Add(this.labelControl8);
            this.groupBoxFA.Controls.Add(this.labelValueMaterialCode);
            this.groupBoxFA.Controls.Add(this.labelValueRecipeName);
            this.groupBoxFA.Controls.Add(this.labelControlMatCode);
            this.groupBoxFA.Controls.Add(this.labelControlRecipe);
            this.groupBoxFA.Controls.Add(this.labelControlFaNumber);
            this.groupBoxFA.Controls.Add(this.textEditFA);
            this.groupBoxFA.Controls.Add(this.FetchRecipeButton);
            this.groupBoxFA.Name = "groupBoxFA";
            this.groupBoxFA.TabStop = false;
            // 
            // labelControlWarningTab1
            // 
            resources.ApplyResources(this.labelControlWarningTab1, "labelControlWarningTab1");
            this.labelControlWarningTab1.Name = "labelControlWarningTab1";
            // 
            // comboBoxEditBusinessCenter
            // 
            resources.ApplyResources(this.comboBoxEditBusinessCenter, "comboBoxEditBusinessCenter");
            this.comboBoxEditBusinessCenter.Name = "comboBoxEditBusinessCenter";
            this.comboBoxEditBusinessCenter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditBusinessCenter.Properties.Buttons"))))});
            // 
            // labelControlProdBatch
            // 
            resources.ApplyResources(this.labelControlProdBatch, "labelControlProdBatch");
            this.labelControlProdBatch.Name = "labelControlProdBatch";
            // 
            // textEditProdBatch
            // 
            resources.ApplyResources(this.textEditProdBatch, "textEditProdBatch");
            this.textEditProdBatch.Name = "textEditProdBatch";
            // 
            // labelControlBusinessCenter
            // 
            resources.ApplyResources(this.labelControlBusinessCenter, "labelControlBusinessCenter");
            this.labelControlBusinessCenter.Name = "labelControlBusinessCenter";
            // 
            // simpleButtonSelectFetched
            // 
            resources.ApplyResources(this.simpleButtonSelectFetched, "simpleButtonSelectFetched");
            this.simpleButtonSelectFetched.Name = "simpleButtonSelectFetched";
            this.simpleButtonSelectFetched.Click += new System.EventHandler(this.simpleButtonSelectFetched_Click);
            // 
            // labelValueFaNumber
            // 
            resources.ApplyResources(this.labelValueFaNumber, "labelValueFaNumber");
            this.labelValueFaNumber.Name = "labelValueFaNumber";
            // 
            // labelValueMaterialName
            // 
            resources.ApplyResources(this.labelValueMaterialName, "labelValueMaterialName");
            this.labelValueMaterialName.Name = "labelValueMaterialName";
            // 
            // labelControl11
            // 
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            // 
            // labelControlMaterialName
            // 
            resources.ApplyResources(this.labelControlMaterialName, "labelControlMaterialName");
            this.labelControlMaterialName.Name = "labelControlMaterialName";
            // 
            // labelValueBatchNumber
            // 
            resources.ApplyResources(this.labelValueBatchNumber, "labelValueBatchNumber");
            this.labelValueBatchNumber.Name = "labelValueBatchNumber";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labelValueMaterialCode
            // 
            resources.ApplyResources(this.labelValueMaterialCode, "labelValueMaterialCode");
            this.labelValueMaterialCode.Name = "labelValueMaterialCode";
            // 
            // labelValueRecipeName
            // 
            resources.ApplyResources(this.labelValueRecipeName, "labelValueRecipeName");
            this.labelValueRecipeName.Name = "labelValueRecipeName";
            // 
            // labelControlMatCode
            // 
            resources.ApplyResources(this.labelControlMatCode, "labelControlMatCode");
            this.labelControlMatCode.Name = "labelControlMatCode";
            // 
            // labelControlRecipe
            // 
            resources.ApplyResources(this.labelControlRecipe, "labelControlRecipe");
            this.labelControlRecipe.Name = "labelControlRecipe";
            // 
            // labelControlFaNumber
            // 
            resources.ApplyResources(this.labelControlFaNumber, "labelControlFaNumber");
            this.labelControlFaNumber.Name = "labelControlFaNumber";
            // 
            // textEditFA
            // 
            resources.ApplyResources(this.textEditFA, "textEditFA");
            this.textEditFA.Name = "textEditFA";
            // 
            // gridControlColorimetrySelectedRecipe
            // 
            resources.ApplyResources(this.gridControlColorimetrySelectedRecipe, "gridControlColorimetrySelectedRecipe");
            this.gridControlColorimetrySelectedRecipe.Decimals = 0;
            this.gridControlColorimetrySelectedRecipe.DeltaSampleImpl = null;
            this.gridControlColorimetrySelectedRecipe.Name = "gridControlColorimetrySelectedRecipe";
            this.gridControlColorimetrySelectedRecipe.Tag = "NoStateRestauration";
            // 
            // repositoryItemButtonEdit2
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit2, "repositoryItemButtonEdit2");
            this.repositoryItemButtonEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEdit2.Buttons"))), resources.GetString("repositoryItemButtonEdit2.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEdit2.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEdit2.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEdit2.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEdit2.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEdit2.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEdit2.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("repositoryItemButtonEdit2.Buttons8"), resources.GetObject("repositoryItemButtonEdit2.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEdit2.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonEdit2.Buttons11")))),
            });
            this.repositoryItemButtonEdit2.Name = "repositoryItemButtonEdit2";
            this.repositoryItemButtonEdit2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.EditFormat.FormatString = "{0:f4}";
            this.repositoryItemTextEdit2.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // groupBoxTop5
            // 
            resources.ApplyResources(this.groupBoxTop5, "groupBoxTop5");
            this.groupBoxTop5.Controls.Add(this.gridControlTop5);
            this.groupBoxTop5.Name = "groupBoxTop5";
            this.groupBoxTop5.TabStop = false;
            // 
            // gridControlTop5
            // 
            resources.ApplyResources(this.gridControlTop5, "gridControlTop5");
            this.gridControlTop5.MainView = this.gridViewTop5;
            this.gridControlTop5.Name = "gridControlTop5";
            this.gridControlTop5.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonSelectTop5,
            this.repositoryItemTextEdit5});
            this.gridControlTop5.Tag = "NoStateRestauration";
            this.gridControlTop5.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewTop5});
            // 
            // gridViewTop5
            // 
            this.gridViewTop5.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn21,
            this.gridColumn22,
            this.gridColumn23,
            this.gridColumn24,
            this.gridColumn25,
            this.gridColumnSelectTop5});
            this.gridViewTop5.GridControl = this.gridControlTop5;
            this.gridViewTop5.Name = "gridViewTop5";
            this.gridViewTop5.OptionsCustomization.AllowFilter = false;
            this.gridViewTop5.OptionsCustomization.AllowGroup = false;
            this.gridViewTop5.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewTop5.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gridViewTop5.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewTop5.OptionsDetail.ShowDetailTabs = false;
            this.gridViewTop5.OptionsMenu.EnableColumnMenu = false;
            this.gridViewTop5.OptionsMenu.EnableFooterMenu = false;
            this.gridViewTop5.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewTop5.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridViewTop5.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridViewTop5.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewTop5.OptionsView.ShowDetailButtons = false;
            this.gridViewTop5.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewTop5.OptionsView.ShowGroupPanel = false;
            this.gridViewTop5.OptionsView.ShowIndicator = false;
            this.gridViewTop5.Click += new System.EventHandler(this.gridViewTop5_Click);
            // 
            // gridColumn21
            // 
            resources.ApplyResources(this.gridColumn21, "gridColumn21");
            this.gridColumn21.FieldName = "RecipeName";
            this.gridColumn21.Name = "gridColumn21";
            this.gridColumn21.OptionsColumn.AllowEdit = false;
            this.gridColumn21.OptionsColumn.AllowFocus = false;
            this.gridColumn21.OptionsColumn.ReadOnly = true;
            // 
            // gridColumn22
            // 
            resources.ApplyResources(this.gridColumn22, "gridColumn22");
            this.gridColumn22.FieldName = "FaNumber";
            this.gridColumn22.Name = "gridColumn22";
            this.gridColumn22.OptionsColumn.AllowEdit = false;
            this.gridColumn22.OptionsColumn.AllowFocus = false;
            this.gridColumn22.OptionsColumn.ReadOnly = true;
            // 
            // gridColumn23
            // 
            resources.ApplyResources(this.gridColumn23, "gridColumn23");
            this.gridColumn23.FieldName = "RecipeBatch";
            this.gridColumn23.Name = "gridColumn23";
            this.gridColumn23.OptionsColumn.AllowEdit = false;
            this.gridColumn23.OptionsColumn.AllowFocus = false;
            this.gridColumn23.OptionsColumn.ReadOnly = true;
            // 
            // gridColumn24
            // 
            resources.ApplyResources(this.gridColumn24, "gridColumn24");
            this.gridColumn24.FieldName = "StandardProductCode";
            this.gridColumn24.Name = "gridColumn24";
            this.gridColumn24.OptionsColumn.AllowEdit = false;
            this.gridColumn24.OptionsColumn.AllowFocus = false;
            this.gridColumn24.OptionsColumn.ReadOnly = true;
            // 
            // gridColumn25
            // 
            resources.ApplyResources(this.gridColumn25, "gridColumn25");
            this.gridColumn25.FieldName = "StandardName";
            this.gridColumn25.Name = "gridColumn25";
            this.gridColumn25.OptionsColumn.AllowEdit = false;
            this.gridColumn25.OptionsColumn.AllowFocus = false;
            this.gridColumn25.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnSelectTop5
            // 
            this.gridColumnSelectTop5.ColumnEdit = this.repositoryItemButtonSelectTop5;
            this.gridColumnSelectTop5.Name = "gridColumnSelectTop5";
            this.gridColumnSelectTop5.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnSelectTop5.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.gridColumnSelectTop5, "gridColumnSelectTop5");
            // 
            // repositoryItemButtonSelectTop5
            // 
            resources.ApplyResources(this.repositoryItemButtonSelectTop5, "repositoryItemButtonSelectTop5");
            this.repositoryItemButtonSelectTop5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonSelectTop5.Buttons"))), resources.GetString("repositoryItemButtonSelectTop5.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonSelectTop5.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonSelectTop5.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonSelectTop5.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonSelectTop5.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonSelectTop5.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonSelectTop5.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("repositoryItemButtonSelectTop5.Buttons8"), resources.GetObject("repositoryItemButtonSelectTop5.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonSelectTop5.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonSelectTop5.Buttons11")))),
            });
            this.repositoryItemButtonSelectTop5.Name = "repositoryItemButtonSelectTop5";
            this.repositoryItemButtonSelectTop5.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemButtonSelectTop5.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonSelectTop5_ButtonClick);
            // 
            // repositoryItemTextEdit5
            // 
            resources.ApplyResources(this.repositoryItemTextEdit5, "repositoryItemTextEdit5");
            this.repositoryItemTextEdit5.EditFormat.FormatString = "{0:f4}";
            this.repositoryItemTextEdit5.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEdit5.Name = "repositoryItemTextEdit5";
            // 
            // xtraTabControl
            // 
            resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.SelectedTabPage = this.xtraTabPageRecipeSelection;
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageRecipeSelection,
            this.xtraTabPageRecipeDetail});
            // 
            // xtraTabPageRecipeSelection
            // 
            this.xtraTabPageRecipeSelection.Controls.Add(this.groupBoxFA);
            this.xtraTabPageRecipeSelection.Controls.Add(this.gridControlColorimetrySelectedRecipe);
            this.xtraTabPageRecipeSelection.Controls.Add(this.groupBoxTop5);
            this.xtraTabPageRecipeSelection.Controls.Add(this.gridControlSelectedRecipe);
            this.xtraTabPageRecipeSelection.Name = "xtraTabPageRecipeSelection";
            resources.ApplyResources(this.xtraTabPageRecipeSelection, "xtraTabPageRecipeSelection");
            // 
            // xtraTabPageRecipeDetail
            // 
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelControlWarningTab2);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelValueSequenceT2);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelControlSequence);
            this.xtraTabPageRecipeDetail.Controls.Add(this.gridControlColorDelta2);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelValueFaNumberT2);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelValueMaterialNameT2);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelControl4);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelControl5);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelValueBatchNumberT2);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelControl7);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelValueMaterialCodeT2);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelValueRecipeNameT2);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelControl12);
            this.xtraTabPageRecipeDetail.Controls.Add(this.labelControl13);
            this.xtraTabPageRecipeDetail.Controls.Add(this.simpleButtonReloadRecipe);
            this.xtraTabPageRecipeDetail.Controls.Add(this.gridRecipeTab2);
            this.xtraTabPageRecipeDetail.Controls.Add(this.btnEditChargeSplit);
            this.xtraTabPageRecipeDetail.Controls.Add(this.lStatus);
            this.xtraTabPageRecipeDetail.Controls.Add(this.btnEditRecipe);
            this.xtraTabPageRecipeDetail.Controls.Add(this.btnProduceRecipe);
            this.xtraTabPageRecipeDetail.Controls.Add(this.pictureBoxStatus);
            this.xtraTabPageRecipeDetail.Controls.Add(this.btnCompleteRecipe);
            this.xtraTabPageRecipeDetail.Controls.Add(this.btnPrintReport);
            this.xtraTabPageRecipeDetail.Name = "xtraTabPageRecipeDetail";
            resources.ApplyResources(this.xtraTabPageRecipeDetail, "xtraTabPageRecipeDetail");
            // 
            // labelControlWarningTab2
            // 
            resources.ApplyResources(this.labelControlWarningTab2, "labelControlWarningTab2");
            this.labelControlWarningTab2.Name = "labelControlWarningTab2";
            // 
            // labelValueSequenceT2
            // 
            resources.ApplyResources(this.labelValueSequenceT2, "labelValueSequenceT2");
            this.labelValueSequenceT2.Name = "labelValueSequenceT2";
            // 
            // labelControlSequence
            // 
            resources.ApplyResources(this.labelControlSequence, "labelControlSequence");
            this.labelControlSequence.Name = "labelControlSequence";
            // 
            // gridControlColorDelta2
            // 
            resources.ApplyResources(this.gridControlColorDelta2, "gridControlColorDelta2");
            this.gridControlColorDelta2.Decimals = 0;
            this.gridControlColorDelta2.DeltaSampleImpl = null;
            this.gridControlColorDelta2.Name = "gridControlColorDelta2";
            this.gridControlColorDelta2.Tag = "NoStateRestauration";
            // 
            // labelValueFaNumberT2
            // 
            resources.ApplyResources(this.labelValueFaNumberT2, "labelValueFaNumberT2");
            this.labelValueFaNumberT2.Name = "labelValueFaNumberT2";
            // 
            // labelValueMaterialNameT2
            // 
            resources.ApplyResources(this.labelValueMaterialNameT2, "labelValueMaterialNameT2");
            this.labelValueMaterialNameT2.Name = "labelValueMaterialNameT2";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelValueBatchNumberT2
            // 
            resources.ApplyResources(this.labelValueBatchNumberT2, "labelValueBatchNumberT2");
            this.labelValueBatchNumberT2.Name = "labelValueBatchNumberT2";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelValueMaterialCodeT2
            // 
            resources.ApplyResources(this.labelValueMaterialCodeT2, "labelValueMaterialCodeT2");
            this.labelValueMaterialCodeT2.Name = "labelValueMaterialCodeT2";
            // 
            // labelValueRecipeNameT2
            // 
            resources.ApplyResources(this.labelValueRecipeNameT2, "labelValueRecipeNameT2");
            this.labelValueRecipeNameT2.Name = "labelValueRecipeNameT2";
            // 
            // labelControl12
            // 
            resources.ApplyResources(this.labelControl12, "labelControl12");
            this.labelControl12.Name = "labelControl12";
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // simpleButtonReloadRecipe
            // 
            resources.ApplyResources(this.simpleButtonReloadRecipe, "simpleButtonReloadRecipe");
            this.simpleButtonReloadRecipe.Name = "simpleButtonReloadRecipe";
            this.simpleButtonReloadRecipe.Click += new System.EventHandler(this.simpleButtonReloadRecipe_Click);
            // 
            // gridRecipeTab2
            // 
            resources.ApplyResources(this.gridRecipeTab2, "gridRecipeTab2");
            this.gridRecipeTab2.MainView = this.gridViewRecipeTab2;
            this.gridRecipeTab2.Name = "gridRecipeTab2";
            this.gridRecipeTab2.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonEdit3,
            this.repositoryItemTextEdit3});
            this.gridRecipeTab2.Tag = "NoStateRestauration";
            this.gridRecipeTab2.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewRecipeTab2});
            // 
            // gridViewRecipeTab2
            // 
            this.gridViewRecipeTab2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn6,
            this.gridColumn11,
            this.gridColumn12,
            this.gridColumn13,
            this.gridColumn14,
            this.gridColumnDelta});
            this.gridViewRecipeTab2.GridControl = this.gridRecipeTab2;
            this.gridViewRecipeTab2.Name = "gridViewRecipeTab2";
            this.gridViewRecipeTab2.OptionsBehavior.Editable = false;
            this.gridViewRecipeTab2.OptionsCustomization.AllowFilter = false;
            this.gridViewRecipeTab2.OptionsCustomization.AllowGroup = false;
            this.gridViewRecipeTab2.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewRecipeTab2.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gridViewRecipeTab2.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewRecipeTab2.OptionsDetail.ShowDetailTabs = false;
            this.gridViewRecipeTab2.OptionsMenu.EnableColumnMenu = false;
            this.gridViewRecipeTab2.OptionsMenu.EnableFooterMenu = false;
            this.gridViewRecipeTab2.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewRecipeTab2.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridViewRecipeTab2.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridViewRecipeTab2.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewRecipeTab2.OptionsView.ShowDetailButtons = false;
            this.gridViewRecipeTab2.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewRecipeTab2.OptionsView.ShowFooter = true;
            this.gridViewRecipeTab2.OptionsView.ShowGroupPanel = false;
            this.gridViewRecipeTab2.OptionsView.ShowIndicator = false;
            // 
            // gridColumn6
            // 
            resources.ApplyResources(this.gridColumn6, "gridColumn6");
            this.gridColumn6.FieldName = "IngredientProductCode";
            this.gridColumn6.Name = "gridColumn6";
            // 
            // gridColumn11
            // 
            resources.ApplyResources(this.gridColumn11, "gridColumn11");
            this.gridColumn11.FieldName = "IngredientName";
            this.gridColumn11.Name = "gridColumn11";
            this.gridColumn11.OptionsColumn.AllowEdit = false;
            this.gridColumn11.OptionsColumn.AllowFocus = false;
            this.gridColumn11.OptionsColumn.ReadOnly = true;
            // 
            // gridColumn12
            // 
            resources.ApplyResources(this.gridColumn12, "gridColumn12");
            this.gridColumn12.FieldName = "BatchDesc";
            this.gridColumn12.Name = "gridColumn12";
            this.gridColumn12.OptionsColumn.AllowEdit = false;
            // 
            // gridColumn13
            // 
            resources.ApplyResources(this.gridColumn13, "gridColumn13");
            this.gridColumn13.DisplayFormat.FormatString = "{0:f4}";
            this.gridColumn13.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn13.FieldName = "QuantityPercent";
            this.gridColumn13.Name = "gridColumn13";
            this.gridColumn13.OptionsColumn.AllowEdit = false;
            this.gridColumn13.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem((DevExpress.Data.SummaryItemType)(resources.GetObject("gridColumn13.Summary")), resources.GetString("gridColumn13.Summary1"), resources.GetString("gridColumn13.Summary2"))});
            // 
            // gridColumn14
            // 
            resources.ApplyResources(this.gridColumn14, "gridColumn14");
            this.gridColumn14.DisplayFormat.FormatString = "{0:f4}";
            this.gridColumn14.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn14.FieldName = "QuantityGram";
            this.gridColumn14.Name = "gridColumn14";
            this.gridColumn14.OptionsColumn.AllowEdit = false;
            this.gridColumn14.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem((DevExpress.Data.SummaryItemType)(resources.GetObject("gridColumn14.Summary")), resources.GetString("gridColumn14.Summary1"), resources.GetString("gridColumn14.Summary2"))});
            // 
            // gridColumnDelta
            // 
            resources.ApplyResources(this.gridColumnDelta, "gridColumnDelta");
            this.gridColumnDelta.DisplayFormat.FormatString = "{0:f4}";
            this.gridColumnDelta.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDelta.FieldName = "DeltaQuantityGram";
            this.gridColumnDelta.Name = "gridColumnDelta";
            this.gridColumnDelta.OptionsColumn.AllowEdit = false;
            // 
            // repositoryItemButtonEdit3
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit3, "repositoryItemButtonEdit3");
            this.repositoryItemButtonEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEdit3.Buttons"))), resources.GetString("repositoryItemButtonEdit3.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEdit3.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEdit3.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEdit3.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEdit3.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEdit3.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEdit3.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, resources.GetString("repositoryItemButtonEdit3.Buttons8"), resources.GetObject("repositoryItemButtonEdit3.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEdit3.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonEdit3.Buttons11")))),
            });
            this.repositoryItemButtonEdit3.Name = "repositoryItemButtonEdit3";
            this.repositoryItemButtonEdit3.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // repositoryItemTextEdit3
            // 
            resources.ApplyResources(this.repositoryItemTextEdit3, "repositoryItemTextEdit3");
            this.repositoryItemTextEdit3.EditFormat.FormatString = "{0:f4}";
            this.repositoryItemTextEdit3.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            // 
            // btnEditChargeSplit
            // 
            resources.ApplyResources(this.btnEditChargeSplit, "btnEditChargeSplit");
            this.btnEditChargeSplit.Name = "btnEditChargeSplit";
            this.btnEditChargeSplit.Click += new System.EventHandler(this.btnEditChargeSplit_Click);
            // 
            // lStatus
            // 
            resources.ApplyResources(this.lStatus, "lStatus");
            this.lStatus.Name = "lStatus";
            // 
            // btnEditRecipe
            // 
            resources.ApplyResources(this.btnEditRecipe, "btnEditRecipe");
            this.btnEditRecipe.Name = "btnEditRecipe";
            this.btnEditRecipe.Click += new System.EventHandler(this.btnEditRecipe_Click);
            // 
            // btnProduceRecipe
            // 
            resources.ApplyResources(this.btnProduceRecipe, "btnProduceRecipe");
            this.btnProduceRecipe.Name = "btnProduceRecipe";
            this.btnProduceRecipe.Click += new System.EventHandler(this.btnProduceRecipe_Click);
            // 
            // pictureBoxStatus
            // 
            resources.ApplyResources(this.pictureBoxStatus, "pictureBoxStatus");
            this.pictureBoxStatus.Name = "pictureBoxStatus";
            this.pictureBoxStatus.TabStop = false;
            // 
            // btnCompleteRecipe
            // 
            resources.ApplyResources(this.btnCompleteRecipe, "btnCompleteRecipe");
            this.btnCompleteRecipe.Name = "btnCompleteRecipe";
            this.btnCompleteRecipe.Click += new System.EventHandler(this.btnCompleteRecipe_Click);
            // 
            // btnPrintReport
            // 
            resources.ApplyResources(this.btnPrintReport, "btnPrintReport");
            this.btnPrintReport.Name = "btnPrintReport";
            this.btnPrintReport.Click += new System.EventHandler(this.btnPrintReport_Click);
            // 
            // repositoryItemButtonEdit1
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEdit1.Buttons"))), resources.GetString("repositoryItemButtonEdit1.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEdit1.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEdit1.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEdit1.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, resources.GetString("repositoryItemButtonEdit1.Buttons8"), resources.GetObject("repositoryItemButtonEdit1.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEdit1.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons11")))),
            });
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.EditFormat.FormatString = "{0:f4}";
            this.repositoryItemTextEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // ExternalRecipeTalmeviaForm18
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl);
            this.Name = "ExternalRecipeTalmeviaForm18";
            this.Load += new System.EventHandler(this.externalRecipeTalmeviaForm18_Load);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSelectedRecipe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditAmount)).EndInit();
            this.groupBoxFA.ResumeLayout(false);
            this.groupBoxFA.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditBusinessCenter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProdBatch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFA.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            this.groupBoxTop5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTop5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTop5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonSelectTop5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.xtraTabPageRecipeSelection.ResumeLayout(false);
            this.xtraTabPageRecipeDetail.ResumeLayout(false);
            this.xtraTabPageRecipeDetail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRecipeTab2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipeTab2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton FetchRecipeButton;
        private DevExpress.XtraGrid.GridControl gridControlSelectedRecipe;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonDelete;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditAmount;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnBatchDesc;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnAmountPercentage;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnAmount;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private System.Windows.Forms.GroupBox groupBoxFA;
        private DevExpress.XtraEditors.TextEdit textEditFA;
        private DevExpress.XtraEditors.LabelControl labelControlFaNumber;
        private ExternalColorimetryControl gridControlColorimetrySelectedRecipe;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private System.Windows.Forms.GroupBox groupBoxTop5;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageRecipeSelection;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageRecipeDetail;
        private DevExpress.XtraGrid.GridControl gridRecipeTab2;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewRecipeTab2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn12;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn13;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn14;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit3;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSelectFetched;
        private DevExpress.XtraEditors.LabelControl labelValueFaNumber;
        private DevExpress.XtraEditors.LabelControl labelValueMaterialName;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControlMaterialName;
        private DevExpress.XtraEditors.LabelControl labelValueBatchNumber;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelValueMaterialCode;
        private DevExpress.XtraEditors.LabelControl labelValueRecipeName;
        private DevExpress.XtraEditors.LabelControl labelControlMatCode;
        private DevExpress.XtraEditors.LabelControl labelControlRecipe;
        private DevExpress.XtraGrid.GridControl gridControlTop5;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewTop5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn21;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn22;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn23;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn24;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn25;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSelectTop5;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonSelectTop5;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit5;
        private DevExpress.XtraEditors.SimpleButton simpleButtonReloadRecipe;
        private DevExpress.XtraEditors.SimpleButton btnEditChargeSplit;
        private DevExpress.XtraEditors.LabelControl lStatus;
        private DevExpress.XtraEditors.SimpleButton btnEditRecipe;
        private DevExpress.XtraEditors.SimpleButton btnProduceRecipe;
        private System.Windows.Forms.PictureBox pictureBoxStatus;
        private DevExpress.XtraEditors.SimpleButton btnCompleteRecipe;
        private DevExpress.XtraEditors.SimpleButton btnPrintReport;
        private DevExpress.XtraEditors.LabelControl labelValueFaNumberT2;
        private DevExpress.XtraEditors.LabelControl labelValueMaterialNameT2;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelValueBatchNumberT2;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelValueMaterialCodeT2;
        private DevExpress.XtraEditors.LabelControl labelValueRecipeNameT2;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnProductCode;
        private ExternalColorimetryControl gridControlColorDelta2;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDelta;
        private DevExpress.XtraEditors.LabelControl labelValueSequenceT2;
        private DevExpress.XtraEditors.LabelControl labelControlSequence;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit4;
        private DevExpress.XtraEditors.LabelControl labelControlProdBatch;
        private DevExpress.XtraEditors.TextEdit textEditProdBatch;
        private DevExpress.XtraEditors.LabelControl labelControlBusinessCenter;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditBusinessCenter;
        private DevExpress.XtraEditors.LabelControl labelControlWarningTab1;
        private DevExpress.XtraEditors.LabelControl labelControlWarningTab2;
    }
}
