namespace Selratia.XtraGrid
{
	partial class SampleGrid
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleGrid));
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			this.grid = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colorPreviewColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.nameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.idColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.creationDateColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.dateColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.removeRowColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			resources.ApplyResources(this.grid, "grid");
			this.grid.MainView = this.gridView;
			this.grid.Name = "grid";
			this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemButtonEdit1});
			this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView});
			// 
			// gridView
			// 
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colorPreviewColumn,
			this.nameColumn,
			this.idColumn,
			this.creationDateColumn,
			this.dateColumn,
			this.removeRowColumn});
			this.gridView.GridControl = this.grid;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.Editable = false;
			this.gridView.OptionsCustomization.AllowFilter = false;
			this.gridView.OptionsCustomization.AllowGroup = false;
			this.gridView.OptionsMenu.EnableColumnMenu = false;
			this.gridView.OptionsMenu.EnableFooterMenu = false;
			this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridView.OptionsView.ShowDetailButtons = false;
			this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
			this.gridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridView1_MouseUp);
			// 
			// colorPreviewColumn
			// 
			this.colorPreviewColumn.FieldName = "ColorPreview";
			this.colorPreviewColumn.Name = "colorPreviewColumn";
			this.colorPreviewColumn.OptionsColumn.AllowEdit = false;
			this.colorPreviewColumn.OptionsColumn.AllowFocus = false;
			this.colorPreviewColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colorPreviewColumn.OptionsColumn.AllowIncrementalSearch = false;
			this.colorPreviewColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			this.colorPreviewColumn.OptionsColumn.AllowMove = false;
			this.colorPreviewColumn.OptionsColumn.AllowSize = false;
			this.colorPreviewColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colorPreviewColumn.OptionsColumn.FixedWidth = true;
			this.colorPreviewColumn.OptionsColumn.ReadOnly = true;
			this.colorPreviewColumn.OptionsColumn.ShowCaption = false;
			this.colorPreviewColumn.OptionsColumn.ShowInCustomizationForm = false;
			resources.ApplyResources(this.colorPreviewColumn, "colorPreviewColumn");
			// 
			// nameColumn
			// 
			resources.ApplyResources(this.nameColumn, "nameColumn");
			this.nameColumn.FieldName = "Name";
			this.nameColumn.Name = "nameColumn";
			this.nameColumn.OptionsColumn.AllowEdit = false;
			this.nameColumn.OptionsColumn.AllowFocus = false;
			this.nameColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.nameColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			this.nameColumn.OptionsColumn.AllowMove = false;
			this.nameColumn.OptionsColumn.ReadOnly = true;
			this.nameColumn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// idColumn
			// 
			resources.ApplyResources(this.idColumn, "idColumn");
			this.idColumn.FieldName = "ID";
			this.idColumn.Name = "idColumn";
			this.idColumn.OptionsColumn.AllowEdit = false;
			this.idColumn.OptionsColumn.AllowFocus = false;
			this.idColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.idColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			this.idColumn.OptionsColumn.AllowMove = false;
			this.idColumn.OptionsColumn.ReadOnly = true;
			this.idColumn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// creationDateColumn
			// 
			resources.ApplyResources(this.creationDateColumn, "creationDateColumn");
			this.creationDateColumn.FieldName = "CreationDateAsString";
			this.creationDateColumn.Name = "creationDateColumn";
			this.creationDateColumn.OptionsColumn.AllowEdit = false;
			this.creationDateColumn.OptionsColumn.AllowFocus = false;
			this.creationDateColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.creationDateColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			this.creationDateColumn.OptionsColumn.AllowMove = false;
			this.creationDateColumn.OptionsColumn.ReadOnly = true;
			this.creationDateColumn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// dateColumn
			// 
			resources.ApplyResources(this.dateColumn, "dateColumn");
			this.dateColumn.FieldName = "ModificationDateAsString";
			this.dateColumn.Name = "dateColumn";
			this.dateColumn.OptionsColumn.AllowEdit = false;
			this.dateColumn.OptionsColumn.AllowFocus = false;
			this.dateColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.dateColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			this.dateColumn.OptionsColumn.AllowMove = false;
			this.dateColumn.OptionsColumn.ReadOnly = true;
			this.dateColumn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// removeRowColumn
			// 
			this.removeRowColumn.ColumnEdit = this.repositoryItemButtonEdit1;
			this.removeRowColumn.MinWidth = 30;
			this.removeRowColumn.Name = "removeRowColumn";
			this.removeRowColumn.OptionsColumn.AllowEdit = false;
			this.removeRowColumn.OptionsColumn.AllowFocus = false;
			this.removeRowColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.removeRowColumn.OptionsColumn.AllowMove = false;
			this.removeRowColumn.OptionsColumn.AllowSize = false;
			this.removeRowColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.removeRowColumn.OptionsColumn.FixedWidth = true;
			this.removeRowColumn.OptionsColumn.ReadOnly = true;
			this.removeRowColumn.OptionsColumn.ShowCaption = false;
			this.removeRowColumn.OptionsColumn.ShowInCustomizationForm = false;
			this.removeRowColumn.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
			resources.ApplyResources(this.removeRowColumn, "removeRowColumn");
			// 
			// repositoryItemButtonEdit1
			// 
			resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
			this.repositoryItemButtonEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(serializableAppearanceObject1, "serializableAppearanceObject1");
			serializableAppearanceObject1.Options.UseForeColor = true;
			this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(
				((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEdit1.Buttons"))),
				resources.GetString("repositoryItemButtonEdit1.Buttons1"),
				((int)(resources.GetObject("repositoryItemButtonEdit1.Buttons2"))),
				((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons3"))),
				((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons4"))),
				((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons5"))),
				((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEdit1.Buttons6"))),
				((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEdit1.Buttons7"))),
				new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None),
				serializableAppearanceObject1,
				resources.GetString("repositoryItemButtonEdit1.Buttons8"),
				resources.GetObject("repositoryItemButtonEdit1.Buttons9"),
				((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEdit1.Buttons10"))),
				((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons11"))))});
			this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
			this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// SampleGrid
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.grid);
			this.Name = "SampleGrid";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
			this.ResumeLayout(false);
		}

		private DevExpress.XtraGrid.GridControl grid;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.Columns.GridColumn nameColumn;
		private DevExpress.XtraGrid.Columns.GridColumn dateColumn;
		private DevExpress.XtraGrid.Columns.GridColumn idColumn;
		private DevExpress.XtraGrid.Columns.GridColumn colorPreviewColumn;
		private DevExpress.XtraGrid.Columns.GridColumn removeRowColumn;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn creationDateColumn;
	}
}
