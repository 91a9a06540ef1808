namespace ExternalRecipe.Talmevia.UI {
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using Selratia.Controls.UI;
    using SnapSpinEdit = Selratia.Controls.UI.SnapSpinEdit;
    using RepositoryItemSnapSpinEdit = Selratia.Controls.UI.RepositoryItemSnapSpinEdit;
    using System.Drawing;
    using System.Windows.Forms;

    partial class ExternalRecipeTalmeviaBatchSplitForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::ExternalRecipe.Talmevia.UI.ExternalRecipeTalmeviaBatchSplitForm));
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions4 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            this.InsertSplitButton = new DevExpress.XtraEditors.SimpleButton();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.batchSplitGridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnBatchDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnAmountPercent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSnapSpinEditAmountPercent = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
            this.gridColumnAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSnapSpinEditAmount = new Selratia.Controls.UI.RepositoryItemSnapSpinEdit();
            this.gridColumnPreviousAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDeltaAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDeltaAmountPercent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDelete = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonDelete = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemTextEditAmount = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.batchSplitGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSnapSpinEditAmountPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSnapSpinEditAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditAmount)).BeginInit();
            this.SuspendLayout();
            // 
            // InsertSplitButton
            // 
            resources.ApplyResources(this.InsertSplitButton, "InsertSplitButton");
            this.InsertSplitButton.Name = "InsertSplitButton";
            this.InsertSplitButton.Click += new System.EventHandler(this.InsertSplitButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // batchSplitGridControl
            // 
            resources.ApplyResources(this.batchSplitGridControl, "batchSplitGridControl");
            this.batchSplitGridControl.MainView = this.gridView;
            this.batchSplitGridControl.Name = "batchSplitGridControl";
            this.batchSplitGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonDelete,
            this.repositoryItemTextEditAmount,
            this.repositoryItemSnapSpinEditAmountPercent,
            this.repositoryItemSnapSpinEditAmount});
            this.batchSplitGridControl.Tag = "NoStateRestauration";
            this.batchSplitGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnName,
            this.gridColumnBatchDesc,
            this.gridColumnAmountPercent,
            this.gridColumnAmount,
            this.gridColumnPreviousAmount,
            this.gridColumnDeltaAmount,
            this.gridColumnDeltaAmountPercent,
            this.gridColumnDelete});
            this.gridView.GridControl = this.batchSplitGridControl;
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
            this.gridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView_CustomUnboundColumnData);
            // 
            // gridColumnName
            // 
            resources.ApplyResources(this.gridColumnName, "gridColumnName");
            this.gridColumnName.FieldName = "Name";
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
            // gridColumnAmountPercent
            // 
            resources.ApplyResources(this.gridColumnAmountPercent, "gridColumnAmountPercent");
            this.gridColumnAmountPercent.ColumnEdit = this.repositoryItemSnapSpinEditAmountPercent;
            this.gridColumnAmountPercent.DisplayFormat.FormatString = "{0:f4}";
            this.gridColumnAmountPercent.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnAmountPercent.FieldName = "AmountPercent";
            this.gridColumnAmountPercent.Name = "gridColumnAmountPercent";
            this.gridColumnAmountPercent.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("gridColumnAmountPercent.Summary"))), resources.GetString("gridColumnAmountPercent.Summary1"), resources.GetString("gridColumnAmountPercent.Summary2"))});
            // 
            // repositoryItemSnapSpinEditAmountPercent
            // 
            resources.ApplyResources(this.repositoryItemSnapSpinEditAmountPercent, "repositoryItemSnapSpinEditAmountPercent");
            this.repositoryItemSnapSpinEditAmountPercent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSnapSpinEditAmountPercent.Buttons"))))});
            this.repositoryItemSnapSpinEditAmountPercent.DisplayFormat.FormatString = "{0:f4}";
            this.repositoryItemSnapSpinEditAmountPercent.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSnapSpinEditAmountPercent.EditFormat.FormatString = "{0:f4}";
            this.repositoryItemSnapSpinEditAmountPercent.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSnapSpinEditAmountPercent.Name = "repositoryItemSnapSpinEditAmountPercent";
            this.repositoryItemSnapSpinEditAmountPercent.Leave += new System.EventHandler(this.repositoryItemSnapSpinEditAmountPercent_Leave);
            // 
            // gridColumnAmount
            // 
            resources.ApplyResources(this.gridColumnAmount, "gridColumnAmount");
            this.gridColumnAmount.ColumnEdit = this.repositoryItemSnapSpinEditAmount;
            this.gridColumnAmount.DisplayFormat.FormatString = "{0:f4}";
            this.gridColumnAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnAmount.FieldName = "Amount";
            this.gridColumnAmount.Name = "gridColumnAmount";
            this.gridColumnAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("gridColumnAmount.Summary"))), resources.GetString("gridColumnAmount.Summary1"), resources.GetString("gridColumnAmount.Summary2"))});
            // 
            // repositoryItemSnapSpinEditAmount
            // 
            resources.ApplyResources(this.repositoryItemSnapSpinEditAmount, "repositoryItemSnapSpinEditAmount");
            this.repositoryItemSnapSpinEditAmount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSnapSpinEditAmount.Buttons"))))});
            this.repositoryItemSnapSpinEditAmount.EditFormat.FormatString = "{0:f4}";
            this.repositoryItemSnapSpinEditAmount.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSnapSpinEditAmount.Name = "repositoryItemSnapSpinEditAmount";
            this.repositoryItemSnapSpinEditAmount.Leave += new System.EventHandler(this.repositoryItemSnapSpinEditAmount_Leave);
            // 
            // gridColumnPreviousAmount
            // 
            resources.ApplyResources(this.gridColumnPreviousAmount, "gridColumnPreviousAmount");
            this.gridColumnPreviousAmount.DisplayFormat.FormatString = "{0:f4}";
            this.gridColumnPreviousAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnPreviousAmount.FieldName = "PreviousAmount";
            this.gridColumnPreviousAmount.Name = "gridColumnPreviousAmount";
            this.gridColumnPreviousAmount.OptionsColumn.AllowEdit = false;
            this.gridColumnPreviousAmount.OptionsColumn.AllowFocus = false;
            this.gridColumnPreviousAmount.OptionsColumn.ReadOnly = true;
            this.gridColumnPreviousAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("gridColumnPreviousAmount.Summary"))), resources.GetString("gridColumnPreviousAmount.Summary1"), resources.GetString("gridColumnPreviousAmount.Summary2"))});
            // 
            // gridColumnDeltaAmount
            // 
            resources.ApplyResources(this.gridColumnDeltaAmount, "gridColumnDeltaAmount");
            this.gridColumnDeltaAmount.DisplayFormat.FormatString = "{0:f4}";
            this.gridColumnDeltaAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDeltaAmount.FieldName = "DeltaAmount";
            this.gridColumnDeltaAmount.Name = "gridColumnDeltaAmount";
            this.gridColumnDeltaAmount.OptionsColumn.AllowEdit = false;
            this.gridColumnDeltaAmount.OptionsColumn.AllowFocus = false;
            this.gridColumnDeltaAmount.OptionsColumn.ReadOnly = true;
            this.gridColumnDeltaAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("gridColumnDeltaAmount.Summary"))), resources.GetString("gridColumnDeltaAmount.Summary1"), resources.GetString("gridColumnDeltaAmount.Summary2"))});
            // 
            // gridColumnDeltaAmountPercent
            // 
            resources.ApplyResources(this.gridColumnDeltaAmountPercent, "gridColumnDeltaAmountPercent");
            this.gridColumnDeltaAmountPercent.DisplayFormat.FormatString = "{0:f4}";
            this.gridColumnDeltaAmountPercent.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDeltaAmountPercent.FieldName = "DeltaAmountPercent";
            this.gridColumnDeltaAmountPercent.Name = "gridColumnDeltaAmountPercent";
            this.gridColumnDeltaAmountPercent.OptionsColumn.AllowEdit = false;
            this.gridColumnDeltaAmountPercent.OptionsColumn.AllowFocus = false;
            this.gridColumnDeltaAmountPercent.OptionsColumn.ReadOnly = true;
            this.gridColumnDeltaAmountPercent.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("gridColumnDeltaAmountPercent.Summary"))), resources.GetString("gridColumnDeltaAmountPercent.Summary1"), resources.GetString("gridColumnDeltaAmountPercent.Summary2"))});
            // 
            // gridColumnDelete
            // 
            resources.ApplyResources(this.gridColumnDelete, "gridColumnDelete");
            this.gridColumnDelete.ColumnEdit = this.repositoryItemButtonDelete;
            this.gridColumnDelete.Name = "gridColumnDelete";
            this.gridColumnDelete.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnDelete.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemButtonDelete
            // 
            resources.ApplyResources(this.repositoryItemButtonDelete, "repositoryItemButtonDelete");
            this.repositoryItemButtonDelete.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonDelete.Buttons"))), resources.GetString("repositoryItemButtonDelete.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonDelete.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonDelete.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonDelete.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonDelete.Buttons5"))), editorButtonImageOptions4, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, resources.GetString("repositoryItemButtonDelete.Buttons6"), resources.GetObject("repositoryItemButtonDelete.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonDelete.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("repositoryItemButtonDelete.Buttons9"))))});
            this.repositoryItemButtonDelete.Name = "repositoryItemButtonDelete";
            this.repositoryItemButtonDelete.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repositoryItemButtonDelete.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonDelete_ButtonClick);
            // 
            // repositoryItemTextEditAmount
            // 
            resources.ApplyResources(this.repositoryItemTextEditAmount, "repositoryItemTextEditAmount");
            this.repositoryItemTextEditAmount.EditFormat.FormatString = "{0:f4}";
            this.repositoryItemTextEditAmount.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEditAmount.Name = "repositoryItemTextEditAmount";
            this.repositoryItemTextEditAmount.EditValueChanged += new System.EventHandler(this.repositoryItemTextEditAmount_EditValueChanged);
            // 
            // $this
            // 
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.batchSplitGridControl);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.InsertSplitButton);
            this.Name = "ExternalRecipeTalmeviaBatchSplitForm";
            ((System.ComponentModel.ISupportInitialize)(this.batchSplitGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSnapSpinEditAmountPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSnapSpinEditAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditAmount)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private SimpleButton InsertSplitButton;
        private SimpleButton okButton;
        private SimpleButton cancelButton;
        private GridControl batchSplitGridControl;
        private GridColumn gridColumnName;
        private GridColumn gridColumnBatchDesc;
        private GridColumn gridColumnAmountPercent;
        private GridColumn gridColumnAmount;
        private GridColumn gridColumnDelete;
        private RepositoryItemButtonEdit repositoryItemButtonDelete;
        private RepositoryItemTextEdit repositoryItemTextEditAmount;
        private GridView gridView;
        private RepositoryItemSnapSpinEdit repositoryItemSnapSpinEditAmountPercent;
        private RepositoryItemSnapSpinEdit repositoryItemSnapSpinEditAmount;
        private GridColumn gridColumnDeltaAmount;
        private GridColumn gridColumnPreviousAmount;
        private GridColumn gridColumnDeltaAmountPercent;
    }
}
