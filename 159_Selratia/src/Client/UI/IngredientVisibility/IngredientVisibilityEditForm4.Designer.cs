using Selratia.Domain.Constants;

namespace Selratia.Client.UI.IngredientVisibility
{
	partial class IngredientVisibilityEditForm4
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
            DevExpress.XtraEditors.LabelControl labelUserGroup;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IngredientVisibilityEditForm4));
            DevExpress.XtraEditors.LabelControl labelColorantSet;
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition2 = new DevExpress.XtraGrid.StyleFormatCondition();
            this.colorantSetLookup = new ColorantSetLookup();
            this.userGroupLookup = new UserGroupLookup();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnColorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIngredientType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnColorGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIngredientName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnProductCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnApproved = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnVisibility = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnUserGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnColorantSetName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.checkEditShowAllGroups = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditSelectAllColorantSets = new DevExpress.XtraEditors.CheckEdit();
            this.lookUpEditDefaultVisibility = new DevExpress.XtraEditors.LookUpEdit();
            this.checkEditSelectAllGroups = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlDefaultVisibility = new DevExpress.XtraEditors.LabelControl();
            labelUserGroup = new DevExpress.XtraEditors.LabelControl();
            labelColorantSet = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.colorantSetLookup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userGroupLookup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowAllGroups.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSelectAllColorantSets.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditDefaultVisibility.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSelectAllGroups.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelUserGroup
            // 
            resources.ApplyResources(labelUserGroup, "labelUserGroup");
            labelUserGroup.Name = "labelUserGroup";
            // 
            // labelColorantSet
            // 
            resources.ApplyResources(labelColorantSet, "labelColorantSet");
            labelColorantSet.Name = "labelColorantSet";
            // 
            // labelControlDefaultVisibility
            // 
            resources.ApplyResources(this.labelControlDefaultVisibility, "labelControlDefaultVisibility");
            this.labelControlDefaultVisibility.Name = "labelControlDefaultVisibility";
            // 
            // colorantSetLookup
            // 
            this.colorantSetLookup.AutoColorantsetId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.colorantSetLookup.AutoSelectEntry = true;
            resources.ApplyResources(this.colorantSetLookup, "colorantSetLookup");
            this.colorantSetLookup.Name = "colorantSetLookup";
            this.colorantSetLookup.Properties.AccessibleDescription = resources.GetString("colorantSetLookup.Properties.AccessibleDescription");
            this.colorantSetLookup.Properties.AccessibleName = resources.GetString("colorantSetLookup.Properties.AccessibleName");
            this.colorantSetLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("colorantSetLookup.Properties.Buttons"))))});
            this.colorantSetLookup.Properties.DropDownRows = 10;
            this.colorantSetLookup.Properties.PopupWidth = 300;
            this.colorantSetLookup.EditValueChanged += new System.EventHandler(this.colorantSetLookup_EditValueChanged);
            // 
            // userGroupLookup
            // 
            resources.ApplyResources(this.userGroupLookup, "userGroupLookup");
            this.userGroupLookup.Name = "userGroupLookup";
            this.userGroupLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("userGroupLookup.Properties.Buttons"))))});
            this.userGroupLookup.EditValueChanged += new System.EventHandler(this.userGroupLookup_EditValueChanged);
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnColorPreview,
            this.gridColumnIngredientType,
            this.gridColumnColorGroup,
            this.gridColumnIngredientName,
            this.gridColumnProductCode,
            this.gridColumnApproved,
            this.gridColumnVisibility,
            this.gridColumnUserGroup,
            this.gridColumnColorantSetName});
            styleFormatCondition1.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("resource.ForeColor")));
            styleFormatCondition1.Appearance.Options.UseForeColor = true;
            styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.NotBetween;
            styleFormatCondition1.Value1 = "90";
            styleFormatCondition1.Value2 = "111";
            styleFormatCondition2.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("resource.ForeColor1")));
            styleFormatCondition2.Appearance.Options.UseForeColor = true;
            styleFormatCondition2.Condition = DevExpress.XtraGrid.FormatConditionEnum.NotBetween;
            styleFormatCondition2.Value1 = "50";
            styleFormatCondition2.Value2 = "200";
            this.gridView.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1,
            styleFormatCondition2});
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsDetail.AllowZoomDetail = false;
            this.gridView.OptionsDetail.EnableMasterViewMode = false;
            this.gridView.OptionsDetail.ShowDetailTabs = false;
            this.gridView.OptionsDetail.SmartDetailExpand = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnIngredientType, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnIngredientName, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView_CustomUnboundColumnData);
            this.gridView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridView_PopupMenuShowing);
            // 
            // gridColumnColorPreview
            // 
            this.gridColumnColorPreview.FieldName = "ColorPreview";
            this.gridColumnColorPreview.Name = "gridColumnColorPreview";
            this.gridColumnColorPreview.OptionsColumn.AllowEdit = false;
            this.gridColumnColorPreview.OptionsColumn.AllowSize = false;
            this.gridColumnColorPreview.OptionsColumn.FixedWidth = true;
            this.gridColumnColorPreview.OptionsColumn.ReadOnly = true;
            this.gridColumnColorPreview.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this.gridColumnColorPreview.Tag = "RestoreVisibility";
            resources.ApplyResources(this.gridColumnColorPreview, "gridColumnColorPreview");
            // 
            // gridColumnIngredientType
            // 
            this.gridColumnIngredientType.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridColumnIngredientType.AppearanceCell.ForeColor")));
            this.gridColumnIngredientType.AppearanceCell.Options.UseForeColor = true;
            resources.ApplyResources(this.gridColumnIngredientType, "gridColumnIngredientType");
            this.gridColumnIngredientType.FieldName = "IngredientTypeName";
            this.gridColumnIngredientType.Name = "gridColumnIngredientType";
            this.gridColumnIngredientType.OptionsColumn.AllowEdit = false;
            this.gridColumnIngredientType.OptionsColumn.ReadOnly = true;
            this.gridColumnIngredientType.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this.gridColumnIngredientType.Tag = "RestoreVisibility";
            // 
            // gridColumnColorGroup
            // 
            this.gridColumnColorGroup.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridColumnColorGroup.AppearanceCell.ForeColor")));
            this.gridColumnColorGroup.AppearanceCell.Options.UseForeColor = true;
            resources.ApplyResources(this.gridColumnColorGroup, "gridColumnColorGroup");
            this.gridColumnColorGroup.FieldName = "ColorGroupName";
            this.gridColumnColorGroup.Name = "gridColumnColorGroup";
            this.gridColumnColorGroup.OptionsColumn.AllowEdit = false;
            this.gridColumnColorGroup.OptionsColumn.ReadOnly = true;
            this.gridColumnColorGroup.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this.gridColumnColorGroup.Tag = "RestoreVisibility";
            // 
            // gridColumnIngredientName
            // 
            this.gridColumnIngredientName.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridColumnIngredientName.AppearanceCell.ForeColor")));
            this.gridColumnIngredientName.AppearanceCell.Options.UseForeColor = true;
            resources.ApplyResources(this.gridColumnIngredientName, "gridColumnIngredientName");
            this.gridColumnIngredientName.FieldName = "IngredientName";
            this.gridColumnIngredientName.Name = "gridColumnIngredientName";
            this.gridColumnIngredientName.OptionsColumn.AllowEdit = false;
            this.gridColumnIngredientName.OptionsColumn.ReadOnly = true;
            this.gridColumnIngredientName.Tag = "RestoreVisibility";
            this.gridColumnIngredientName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // gridColumnProductCode
            // 
            this.gridColumnProductCode.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridColumnProductCode.AppearanceCell.ForeColor")));
            this.gridColumnProductCode.AppearanceCell.Options.UseForeColor = true;
            resources.ApplyResources(this.gridColumnProductCode, "gridColumnProductCode");
            this.gridColumnProductCode.FieldName = "ProductCode";
            this.gridColumnProductCode.Name = "gridColumnProductCode";
            // 
            // gridColumnApproved
            // 
            resources.ApplyResources(this.gridColumnApproved, "gridColumnApproved");
            this.gridColumnApproved.DisplayFormat.FormatString = "n4";
            this.gridColumnApproved.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnApproved.FieldName = "Approved";
            this.gridColumnApproved.Name = "gridColumnApproved";
            this.gridColumnApproved.OptionsColumn.AllowEdit = false;
            this.gridColumnApproved.OptionsColumn.ReadOnly = true;
            this.gridColumnApproved.Tag = "";
            // 
            // gridColumnVisibility
            // 
            resources.ApplyResources(this.gridColumnVisibility, "gridColumnVisibility");
            this.gridColumnVisibility.FieldName = "Visibility";
            this.gridColumnVisibility.Name = "gridColumnVisibility";
            this.gridColumnVisibility.Tag = "";
            // 
            // gridColumnUserGroup
            // 
            this.gridColumnUserGroup.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridColumnUserGroup.AppearanceCell.ForeColor")));
            this.gridColumnUserGroup.AppearanceCell.Options.UseForeColor = true;
            resources.ApplyResources(this.gridColumnUserGroup, "gridColumnUserGroup");
            this.gridColumnUserGroup.FieldName = "UserGroupName";
            this.gridColumnUserGroup.Name = "gridColumnUserGroup";
            // 
            // gridColumnColorantSetName
            // 
            this.gridColumnColorantSetName.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridColumnColorantSetName.AppearanceCell.ForeColor")));
            this.gridColumnColorantSetName.AppearanceCell.Options.UseForeColor = true;
            resources.ApplyResources(this.gridColumnColorantSetName, "gridColumnColorantSetName");
            this.gridColumnColorantSetName.FieldName = "ColorantSetName";
            this.gridColumnColorantSetName.Name = "gridColumnColorantSetName";
            // 
            // checkEditShowAllGroups
            // 
            resources.ApplyResources(this.checkEditShowAllGroups, "checkEditShowAllGroups");
            this.checkEditShowAllGroups.Name = "checkEditShowAllGroups";
            this.checkEditShowAllGroups.Properties.Caption = resources.GetString("checkEditShowAllGroups.Properties.Caption");
            this.checkEditShowAllGroups.CheckedChanged += new System.EventHandler(this.checkEditAllGroups_CheckedChanged);
            // 
            // checkEditSelectAllColorantSets
            // 
            resources.ApplyResources(this.checkEditSelectAllColorantSets, "checkEditSelectAllColorantSets");
            this.checkEditSelectAllColorantSets.Name = "checkEditSelectAllColorantSets";
            this.checkEditSelectAllColorantSets.Properties.Caption = resources.GetString("checkEditSelectAllColorantSets.Properties.Caption");
            this.checkEditSelectAllColorantSets.CheckedChanged += new System.EventHandler(this.checkEditSelectAllColorantSets_CheckedChanged);
            // 
            // lookUpEditDefaultVisibility
            // 
            resources.ApplyResources(this.lookUpEditDefaultVisibility, "lookUpEditDefaultVisibility");
            this.lookUpEditDefaultVisibility.Name = "lookUpEditDefaultVisibility";
            this.lookUpEditDefaultVisibility.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditDefaultVisibility.Properties.Buttons"))))});
            this.lookUpEditDefaultVisibility.Properties.DropDownRows = 3;
            this.lookUpEditDefaultVisibility.EditValueChanged += new System.EventHandler(this.lookUpEditDefaultVisibility_EditValueChanged);
            // 
            // checkEditSelectAllGroups
            // 
            resources.ApplyResources(this.checkEditSelectAllGroups, "checkEditSelectAllGroups");
            this.checkEditSelectAllGroups.Name = "checkEditSelectAllGroups";
            this.checkEditSelectAllGroups.Properties.Caption = resources.GetString("checkEditSelectAllGroups.Properties.Caption");
            this.checkEditSelectAllGroups.CheckedChanged += new System.EventHandler(this.checkEditSelectAllGroups_CheckedChanged);
            // 
            // IngredientVisibilityEditForm4
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkEditSelectAllGroups);
            this.Controls.Add(this.labelControlDefaultVisibility);
            this.Controls.Add(this.lookUpEditDefaultVisibility);
            this.Controls.Add(this.checkEditSelectAllColorantSets);
            this.Controls.Add(this.checkEditShowAllGroups);
            this.Controls.Add(this.userGroupLookup);
            this.Controls.Add(this.gridControl);
            this.Controls.Add(labelColorantSet);
            this.Controls.Add(this.colorantSetLookup);
            this.Controls.Add(labelUserGroup);
            this.Name = "IngredientVisibilityEditForm4";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.IngredientVisibilityEditForm4_Load);
            ((System.ComponentModel.ISupportInitialize)(this.colorantSetLookup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userGroupLookup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowAllGroups.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSelectAllColorantSets.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditDefaultVisibility.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSelectAllGroups.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private ColorantSetLookup colorantSetLookup;
		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorPreview;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnIngredientName;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnApproved;
		private UserGroupLookup userGroupLookup;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnIngredientType;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorGroup;
		private DevExpress.XtraEditors.CheckEdit checkEditShowAllGroups;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnProductCode;
		private DevExpress.XtraEditors.CheckEdit checkEditSelectAllColorantSets;
		private DevExpress.XtraEditors.LookUpEdit lookUpEditDefaultVisibility;
		private DevExpress.XtraEditors.CheckEdit checkEditSelectAllGroups;

		public DevExpress.XtraGrid.Columns.GridColumn gridColumnVisibility;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnUserGroup;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorantSetName;
		private DevExpress.XtraEditors.LabelControl labelControlDefaultVisibility;
	}
}
