using System.ComponentModel;

namespace Selratia.StandardCloud
{
    partial class StandardSampleGrid
    {
    	private System.ComponentModel.IContainer components;
	    private DevExpress.XtraGrid.GridControl gridControl1;
    	private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    	private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
    	private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorPreview;
    	private DevExpress.XtraGrid.Columns.GridColumn gridColumnCounter;
    	private DevExpress.XtraGrid.Columns.GridColumn gridColumnChecked;
    	private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit standardItemCheckEdit1;
    	private DevExpress.XtraGrid.Columns.GridColumn gridColumnDeltaE;
    	private DevExpress.XtraGrid.Columns.GridColumn gridColumnL;
    	private DevExpress.XtraGrid.Columns.GridColumn gridColumnA;
    	private DevExpress.XtraGrid.Columns.GridColumn gridColumnB;

    	protected override void Dispose(bool disposing)
    	{
    		if (disposing && components != null)
    		{
    			components.Dispose();
    		}
    		base.Dispose(disposing);
    	}

    	private void InitializeComponent()
    	{
    var resources = new ComponentResourceManager(typeof(StandardSampleGrid));
    		this.gridControl1 = new DevExpress.XtraGrid.GridControl();
    		this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
    		this.gridColumnColorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
    		this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
    		this.gridColumnCounter = new DevExpress.XtraGrid.Columns.GridColumn();
    		this.gridColumnChecked = new DevExpress.XtraGrid.Columns.GridColumn();
    		this.standardItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
    		this.gridColumnDeltaE = new DevExpress.XtraGrid.Columns.GridColumn();
    		this.gridColumnL = new DevExpress.XtraGrid.Columns.GridColumn();
    		this.gridColumnA = new DevExpress.XtraGrid.Columns.GridColumn();
    		this.gridColumnB = new DevExpress.XtraGrid.Columns.GridColumn();
    	((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.standardItemCheckEdit1)).BeginInit();
    	this.SuspendLayout();
    	// 
    	// gridControl1
    	// 
    	resources.ApplyResources(gridControl1, "gridControl1");
    	((System.Windows.Forms.Control)gridControl1.EmbeddedNavigator).Name = "";
    	((DevExpress.XtraEditors.Container.EditorContainer)gridControl1).LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
    	((DevExpress.XtraEditors.Container.EditorContainer)gridControl1).LookAndFeel.UseDefaultLookAndFeel = true;
    	gridControl1.MainView = gridView1;
    	((System.Windows.Forms.Control)gridControl1).Name = "gridControl1";
    	((DevExpress.XtraEditors.Container.EditorContainer)gridControl1).RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
    	this.standardItemCheckEdit1});
    	gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
    	gridView1});
    	// 
    	// gridView1
    	// 
    	gridView1.Appearance.HeaderPanel.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
    	((DevExpress.XtraGrid.Views.Base.ColumnView)gridView1).Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
    	this.gridColumnColorPreview,
    	this.gridColumnName,
    	this.gridColumnCounter,
    	this.gridColumnChecked,
    	this.gridColumnDeltaE,
    	this.gridColumnL,
    	this.gridColumnA,
    	this.gridColumnB});
    	((DevExpress.XtraGrid.Views.Base.BaseView)gridView1).GridControl = gridControl1;
    	((DevExpress.XtraGrid.Views.Base.BaseView)gridView1).Name = "gridView1";
    	gridView1.OptionsCustomization.AllowColumnMoving = false;
    	gridView1.OptionsCustomization.AllowFilter = false;
    	gridView1.OptionsCustomization.AllowGroup = false;
    	gridView1.OptionsDetail.AllowZoomDetail = false;
    	gridView1.OptionsDetail.EnableMasterViewMode = false;
    	gridView1.OptionsMenu.EnableFooterMenu = false;
    	gridView1.OptionsMenu.EnableGroupPanelMenu = false;
    	gridView1.OptionsView.ShowDetailButtons = false;
    	gridView1.OptionsView.ShowGroupPanel = false;
    	((DevExpress.XtraGrid.Views.Base.ColumnView)gridView1).SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
    	new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnCounter, DevExpress.Data.ColumnSortOrder.Ascending)});
    	((DevExpress.XtraGrid.Views.Base.ColumnView)gridView1).FocusedRowChanged += this.gridView1_FocusedRowChanged;
    	// 
    	// gridColumnColorPreview
    	// 
    	resources.ApplyResources(gridColumnColorPreview, "gridColumnColorPreview");
    	gridColumnColorPreview.FieldName = "ColorPreview";
    	gridColumnColorPreview.MinWidth = 40;
    	gridColumnColorPreview.Name = "gridColumnColorPreview";
    	gridColumnColorPreview.OptionsColumn.AllowEdit = false;
    	gridColumnColorPreview.OptionsColumn.AllowMove = false;
    	gridColumnColorPreview.OptionsColumn.AllowSize = false;
    	gridColumnColorPreview.OptionsColumn.FixedWidth = true;
    	gridColumnColorPreview.OptionsColumn.ShowCaption = false;
    	gridColumnColorPreview.OptionsFilter.AllowAutoFilter = false;
    	gridColumnColorPreview.OptionsFilter.AllowFilter = false;
    	// 
    	// gridColumnName
    	// 
    	resources.ApplyResources(gridColumnName, "gridColumnName");
    	gridColumnName.FieldName = "Name";
    	gridColumnName.Name = "gridColumnName";
    	gridColumnName.OptionsColumn.AllowEdit = false;
    	gridColumnName.OptionsFilter.AllowAutoFilter = false;
    	gridColumnName.OptionsFilter.AllowFilter = false;
    	// 
    	// gridColumnCounter
    	// 
    	resources.ApplyResources(gridColumnCounter, "gridColumnCounter");
    	gridColumnCounter.FieldName = "Index";
    	gridColumnCounter.MinWidth = 15;
    	gridColumnCounter.Name = "gridColumnCounter";
    	gridColumnCounter.OptionsColumn.AllowEdit = false;
    	gridColumnCounter.OptionsColumn.FixedWidth = true;
    	gridColumnCounter.OptionsFilter.AllowAutoFilter = false;
    	gridColumnCounter.OptionsFilter.AllowFilter = false;
    	// 
    	// gridColumnChecked
    	// 
    	resources.ApplyResources(gridColumnChecked, "gridColumnChecked");
    	gridColumnChecked.ColumnEdit = this.standardItemCheckEdit1;
    	gridColumnChecked.FieldName = "Checked";
    	gridColumnChecked.MinWidth = 60;
    	gridColumnChecked.Name = "gridColumnChecked";
    	gridColumnChecked.OptionsColumn.AllowSize = false;
    	gridColumnChecked.OptionsColumn.FixedWidth = true;
    	gridColumnChecked.OptionsFilter.AllowAutoFilter = false;
    	gridColumnChecked.OptionsFilter.AllowFilter = false;
    	// 
    	// standardItemCheckEdit1
    	// 
    	resources.ApplyResources(standardItemCheckEdit1, "standardItemCheckEdit1");
    	((DevExpress.XtraEditors.Repository.RepositoryItem)standardItemCheckEdit1).Name = "standardItemCheckEdit1";
    	standardItemCheckEdit1.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
    	// 
    	// gridColumnDeltaE
    	// 
    	resources.ApplyResources(gridColumnDeltaE, "gridColumnDeltaE");
    	gridColumnDeltaE.DisplayFormat.FormatString = "##0.0#";
    	gridColumnDeltaE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
    	gridColumnDeltaE.FieldName = "DeltaE";
    	gridColumnDeltaE.MinWidth = 40;
    	gridColumnDeltaE.Name = "gridColumnDeltaE";
    	gridColumnDeltaE.OptionsColumn.AllowEdit = false;
    	gridColumnDeltaE.OptionsColumn.ReadOnly = true;
    	gridColumnDeltaE.OptionsFilter.AllowAutoFilter = false;
    	gridColumnDeltaE.OptionsFilter.AllowFilter = false;
    	gridColumnDeltaE.OptionsFilter.ImmediateUpdateAutoFilter = false;
    	// 
    	// gridColumnL
    	// 
    	resources.ApplyResources(gridColumnL, "gridColumnL");
    	gridColumnL.DisplayFormat.FormatString = "##0.0#";
    	gridColumnL.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
    	gridColumnL.FieldName = "L";
    	gridColumnL.MinWidth = 40;
    	gridColumnL.Name = "gridColumnL";
    	gridColumnL.OptionsColumn.AllowEdit = false;
    	gridColumnL.OptionsColumn.ReadOnly = true;
    	gridColumnL.OptionsFilter.AllowAutoFilter = false;
    	gridColumnL.OptionsFilter.AllowFilter = false;
    	gridColumnL.OptionsFilter.ImmediateUpdateAutoFilter = false;
    	// 
    	// gridColumnA
    	// 
    	resources.ApplyResources(gridColumnA, "gridColumnA");
    	gridColumnA.DisplayFormat.FormatString = "##0.0#";
    	gridColumnA.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
    	gridColumnA.FieldName = "A";
    	gridColumnA.MinWidth = 40;
    	gridColumnA.Name = "gridColumnA";
    	gridColumnA.OptionsColumn.AllowEdit = false;
    	gridColumnA.OptionsColumn.ReadOnly = true;
    	gridColumnA.OptionsFilter.AllowAutoFilter = false;
    	gridColumnA.OptionsFilter.AllowFilter = false;
    	gridColumnA.OptionsFilter.ImmediateUpdateAutoFilter = false;
    	// 
    	// gridColumnB
    	// 
    	resources.ApplyResources(gridColumnB, "gridColumnB");
    	gridColumnB.DisplayFormat.FormatString = "##0.0#";
    	gridColumnB.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
    	gridColumnB.FieldName = "B";
    	gridColumnB.MinWidth = 40;
    	gridColumnB.Name = "gridColumnB";
    	gridColumnB.OptionsColumn.AllowEdit = false;
    	gridColumnB.OptionsColumn.ReadOnly = true;
    	gridColumnB.OptionsFilter.AllowAutoFilter = false;
    	gridColumnB.OptionsFilter.AllowFilter = false;
    	gridColumnB.OptionsFilter.ImmediateUpdateAutoFilter = false;
    	// 
    	// StandardSampleGrid
    	// 
    	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
    	this.Controls.Add(this.gridControl1);
    	this.Name = "StandardSampleGrid";
    	resources.ApplyResources(this, "$this");
    	this.VisibleChanged += new System.EventHandler(this.StandardSampleGrid_VisibleChanged);
    	((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.standardItemCheckEdit1)).EndInit();
    	this.ResumeLayout(false);
    	}
    }
}
