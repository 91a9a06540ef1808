namespace Selratia.Ui.CustomProperties
{
    partial class CustomPropertyTypesControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomPropertyTypesControl));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            this.selratiaGroupControlPropertyTypes = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonAddPropertyType = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlPropertyTypes = new DevExpress.XtraGrid.GridControl();
            this.gridViewPropertyTypes = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnPropertyTypeId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnTableName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDataType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMinValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMaxValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRegEx = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDefaultLabel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSortOrder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPrivate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMandatory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDefaultValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnEdit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEditEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridColumnRemove = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEditRemove = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            ((System.ComponentModel.ISupportInitialize)(this.selratiaGroupControlPropertyTypes)).BeginInit();
            this.selratiaGroupControlPropertyTypes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlPropertyTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPropertyTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).BeginInit();
            this.SuspendLayout();
            // 
            // selratiaGroupControlPropertyTypes
            // 
            this.selratiaGroupControlPropertyTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selratiaGroupControlPropertyTypes.Controls.Add(this.simpleButtonAddPropertyType);
            this.selratiaGroupControlPropertyTypes.Controls.Add(this.gridControlPropertyTypes);
            this.selratiaGroupControlPropertyTypes.Location = new System.Drawing.Point(3, 3);
            this.selratiaGroupControlPropertyTypes.Name = "selratiaGroupControlPropertyTypes";
            this.selratiaGroupControlPropertyTypes.Size = new System.Drawing.Size(563, 306);
            this.selratiaGroupControlPropertyTypes.TabIndex = 6;
            this.selratiaGroupControlPropertyTypes.Text = "Property Types";
            // 
            // simpleButtonAddPropertyType
            // 
            this.simpleButtonAddPropertyType.Location = new System.Drawing.Point(5, 24);
            this.simpleButtonAddPropertyType.Name = "simpleButtonAddPropertyType";
            this.simpleButtonAddPropertyType.Size = new System.Drawing.Size(117, 23);
            this.simpleButtonAddPropertyType.TabIndex = 4;
            this.simpleButtonAddPropertyType.Text = "Add";
            this.simpleButtonAddPropertyType.Click += new System.EventHandler(this.simpleButtonAddPropertyType_Click);
            // 
            // gridControlPropertyTypes
            // 
            this.gridControlPropertyTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlPropertyTypes.Location = new System.Drawing.Point(5, 53);
            this.gridControlPropertyTypes.MainView = this.gridViewPropertyTypes;
            this.gridControlPropertyTypes.Name = "gridControlPropertyTypes";
            this.gridControlPropertyTypes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonEditRemove,
            this.repositoryItemButtonEditEdit});
            this.gridControlPropertyTypes.Size = new System.Drawing.Size(553, 248);
            this.gridControlPropertyTypes.TabIndex = 3;
            this.gridControlPropertyTypes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewPropertyTypes});
            // 
            // gridViewPropertyTypes
            // 
            this.gridViewPropertyTypes.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnPropertyTypeId,
            this.gridColumnTableName,
            this.gridColumnDataType,
            this.gridColumnMinValue,
            this.gridColumnMaxValue,
            this.gridColumnRegEx,
            this.gridColumnDefaultLabel,
            this.gridColumnSortOrder,
            this.gridColumnPrivate,
            this.gridColumnMandatory,
            this.gridColumnDefaultValue,
            this.gridColumnEdit,
            this.gridColumnRemove});
            this.gridViewPropertyTypes.GridControl = this.gridControlPropertyTypes;
            this.gridViewPropertyTypes.Name = "gridViewPropertyTypes";
            this.gridViewPropertyTypes.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewPropertyTypes.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewPropertyTypes.OptionsBehavior.ReadOnly = true;
            this.gridViewPropertyTypes.OptionsCustomization.AllowGroup = false;
            this.gridViewPropertyTypes.OptionsMenu.EnableFooterMenu = false;
            this.gridViewPropertyTypes.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewPropertyTypes.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewPropertyTypes.OptionsView.ShowGroupPanel = false;
            this.gridViewPropertyTypes.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewPropertyTypes_FocusedRowChanged);
            // 
            // gridColumnPropertyTypeId
            // 
            this.gridColumnPropertyTypeId.Caption = "Property Type ID";
            this.gridColumnPropertyTypeId.FieldName = "ID";
            this.gridColumnPropertyTypeId.Name = "gridColumnPropertyTypeId";
            this.gridColumnPropertyTypeId.OptionsColumn.AllowEdit = false;
            this.gridColumnPropertyTypeId.OptionsColumn.AllowFocus = false;
            this.gridColumnPropertyTypeId.Visible = true;
            this.gridColumnPropertyTypeId.VisibleIndex = 0;
            this.gridColumnPropertyTypeId.Width = 40;
            // 
            // gridColumnTableName
            // 
            this.gridColumnTableName.Caption = "Table Name";
            this.gridColumnTableName.FieldName = "TableName";
            this.gridColumnTableName.Name = "gridColumnTableName";
            this.gridColumnTableName.OptionsColumn.AllowEdit = false;
            this.gridColumnTableName.OptionsColumn.AllowFocus = false;
            this.gridColumnTableName.Visible = true;
            this.gridColumnTableName.VisibleIndex = 1;
            this.gridColumnTableName.Width = 40;
            // 
            // gridColumnDataType
            // 
            this.gridColumnDataType.Caption = "Data Type";
            this.gridColumnDataType.FieldName = "DataType";
            this.gridColumnDataType.Name = "gridColumnDataType";
            this.gridColumnDataType.OptionsColumn.AllowEdit = false;
            this.gridColumnDataType.OptionsColumn.AllowFocus = false;
            this.gridColumnDataType.Visible = true;
            this.gridColumnDataType.VisibleIndex = 3;
            this.gridColumnDataType.Width = 40;
            // 
            // gridColumnMinValue
            // 
            this.gridColumnMinValue.Caption = "Min Value";
            this.gridColumnMinValue.FieldName = "MinValue";
            this.gridColumnMinValue.Name = "gridColumnMinValue";
            this.gridColumnMinValue.OptionsColumn.AllowEdit = false;
            this.gridColumnMinValue.OptionsColumn.AllowFocus = false;
            this.gridColumnMinValue.Visible = true;
            this.gridColumnMinValue.VisibleIndex = 4;
            this.gridColumnMinValue.Width = 40;
            // 
            // gridColumnMaxValue
            // 
            this.gridColumnMaxValue.Caption = "Max Value";
            this.gridColumnMaxValue.FieldName = "MaxValue";
            this.gridColumnMaxValue.Name = "gridColumnMaxValue";
            this.gridColumnMaxValue.OptionsColumn.AllowEdit = false;
            this.gridColumnMaxValue.OptionsColumn.AllowFocus = false;
            this.gridColumnMaxValue.Visible = true;
            this.gridColumnMaxValue.VisibleIndex = 5;
            this.gridColumnMaxValue.Width = 40;
            // 
            // gridColumnRegEx
            // 
            this.gridColumnRegEx.Caption = "RegEx";
            this.gridColumnRegEx.FieldName = "RegEx";
            this.gridColumnRegEx.Name = "gridColumnRegEx";
            this.gridColumnRegEx.OptionsColumn.AllowEdit = false;
            this.gridColumnRegEx.OptionsColumn.AllowFocus = false;
            this.gridColumnRegEx.Visible = true;
            this.gridColumnRegEx.VisibleIndex = 6;
            this.gridColumnRegEx.Width = 40;
            // 
            // gridColumnDefaultLabel
            // 
            this.gridColumnDefaultLabel.Caption = "Default Label";
            this.gridColumnDefaultLabel.FieldName = "Label";
            this.gridColumnDefaultLabel.Name = "gridColumnDefaultLabel";
            this.gridColumnDefaultLabel.OptionsColumn.AllowEdit = false;
            this.gridColumnDefaultLabel.OptionsColumn.AllowFocus = false;
            this.gridColumnDefaultLabel.Visible = true;
            this.gridColumnDefaultLabel.VisibleIndex = 2;
            this.gridColumnDefaultLabel.Width = 40;
            // 
            // gridColumnSortOrder
            // 
            this.gridColumnSortOrder.Caption = "Sort Order";
            this.gridColumnSortOrder.FieldName = "PropertyTypeSortOrder";
            this.gridColumnSortOrder.Name = "gridColumnSortOrder";
            this.gridColumnSortOrder.OptionsColumn.AllowEdit = false;
            this.gridColumnSortOrder.OptionsColumn.AllowFocus = false;
            this.gridColumnSortOrder.Visible = true;
            this.gridColumnSortOrder.VisibleIndex = 7;
            this.gridColumnSortOrder.Width = 40;
            // 
            // gridColumnPrivate
            // 
            this.gridColumnPrivate.Caption = "Private";
            this.gridColumnPrivate.FieldName = "Private";
            this.gridColumnPrivate.Name = "gridColumnPrivate";
            this.gridColumnPrivate.OptionsColumn.AllowEdit = false;
            this.gridColumnPrivate.OptionsColumn.AllowFocus = false;
            this.gridColumnPrivate.Visible = true;
            this.gridColumnPrivate.VisibleIndex = 8;
            this.gridColumnPrivate.Width = 40;
            // 
            // gridColumnMandatory
            // 
            this.gridColumnMandatory.Caption = "Mandatory";
            this.gridColumnMandatory.FieldName = "Mandatory";
            this.gridColumnMandatory.Name = "gridColumnMandatory";
            this.gridColumnMandatory.OptionsColumn.AllowEdit = false;
            this.gridColumnMandatory.OptionsColumn.AllowFocus = false;
            this.gridColumnMandatory.Visible = true;
            this.gridColumnMandatory.VisibleIndex = 9;
            this.gridColumnMandatory.Width = 40;
            // 
            // gridColumnDefaultValue
            // 
            this.gridColumnDefaultValue.Caption = "Default Value";
            this.gridColumnDefaultValue.FieldName = "DefaultValue";
            this.gridColumnDefaultValue.Name = "gridColumnDefaultValue";
            this.gridColumnDefaultValue.OptionsColumn.AllowEdit = false;
            this.gridColumnDefaultValue.OptionsColumn.AllowFocus = false;
            this.gridColumnDefaultValue.Visible = true;
            this.gridColumnDefaultValue.VisibleIndex = 10;
            this.gridColumnDefaultValue.Width = 65;
            // 
            // gridColumnEdit
            // 
            this.gridColumnEdit.ColumnEdit = this.repositoryItemButtonEditEdit;
            this.gridColumnEdit.Name = "gridColumnEdit";
            this.gridColumnEdit.OptionsColumn.AllowMove = false;
            this.gridColumnEdit.OptionsColumn.AllowSize = false;
            this.gridColumnEdit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnEdit.OptionsColumn.FixedWidth = true;
            this.gridColumnEdit.OptionsColumn.ReadOnly = true;
            this.gridColumnEdit.Visible = true;
            this.gridColumnEdit.VisibleIndex = 11;
            this.gridColumnEdit.Width = 30;
            // 
            // repositoryItemButtonEditEdit
            // 
            this.repositoryItemButtonEditEdit.AutoHeight = false;
            this.repositoryItemButtonEditEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleLeft, ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEditEdit.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, true)});
            this.repositoryItemButtonEditEdit.Name = "repositoryItemButtonEditEdit";
            this.repositoryItemButtonEditEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemButtonEditEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonEditEdit_ButtonClick);
            // 
            // gridColumnRemove
            // 
            this.gridColumnRemove.ColumnEdit = this.repositoryItemButtonEditRemove;
            this.gridColumnRemove.Name = "gridColumnRemove";
            this.gridColumnRemove.OptionsColumn.AllowMove = false;
            this.gridColumnRemove.OptionsColumn.AllowSize = false;
            this.gridColumnRemove.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnRemove.OptionsColumn.FixedWidth = true;
            this.gridColumnRemove.OptionsColumn.ReadOnly = true;
            this.gridColumnRemove.Visible = true;
            this.gridColumnRemove.VisibleIndex = 12;
            this.gridColumnRemove.Width = 30;
            // 
            // repositoryItemButtonEditRemove
            // 
            this.repositoryItemButtonEditRemove.AutoHeight = false;
            this.repositoryItemButtonEditRemove.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleLeft, ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEditRemove.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", null, null, true)});
            this.repositoryItemButtonEditRemove.Name = "repositoryItemButtonEditRemove";
            this.repositoryItemButtonEditRemove.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemButtonEditRemove.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonEditRemove_ButtonClick);
            // 
            // CustomPropertyTypesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.selratiaGroupControlPropertyTypes);
            this.Name = "CustomPropertyTypesControl";
            this.Size = new System.Drawing.Size(569, 312);
            ((System.ComponentModel.ISupportInitialize)(this.selratiaGroupControlPropertyTypes)).EndInit();
            this.selratiaGroupControlPropertyTypes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlPropertyTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPropertyTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.GroupControl selratiaGroupControlPropertyTypes;
        private DevExpress.XtraGrid.GridControl gridControlPropertyTypes;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewPropertyTypes;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditRemove;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPropertyTypeId;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnTableName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDataType;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnMinValue;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnMaxValue;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnRegEx;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDefaultLabel;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSortOrder;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPrivate;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnMandatory;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDefaultValue;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnRemove;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditEdit;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAddPropertyType;
    }
}
