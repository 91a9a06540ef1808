using System.ComponentModel;
using Selratia.XtraGrid;

namespace Selratia.Spectrometer.Legacy.UI;

partial class SpectrumGridControl
{
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer? components = null;

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region
	/// <summary>
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectrumGridControl));
		DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
		this.gridControl = new SelratiaGridControl();
		this.gridView = new SelratiaGridView();
		this.colorPreviewColumn = new ColibriGridColumn();
		this.repositoryItemRemoveButton1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
		this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemRemoveButton1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
		this.SuspendLayout();
		// 
		// gridControl
		// 
		resources.ApplyResources(this.gridControl, "gridControl");
		this.gridControl.MainView = this.gridView;
		this.gridControl.Name = "gridControl";
		this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemRemoveButton1,
            this.repositoryItemTextEdit1});
		this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
		this.gridControl.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.gridControl_GiveFeedback);
		// 
		// gridView
		// 
		this.gridView.AllowColumnDropping = false;
		this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colorPreviewColumn});
		this.gridView.DetailHeight = 400;
		this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		this.gridView.GridControl = this.gridControl;
		this.gridView.Name = "gridView";
		this.gridView.OptionsCustomization.AllowFilter = false;
		this.gridView.OptionsCustomization.AllowGroup = false;
		this.gridView.OptionsCustomization.AllowSort = false;
		this.gridView.OptionsSelection.MultiSelect = true;
		this.gridView.OptionsView.ShowGroupPanel = false;
		this.gridView.RowHeight = 19;
		// 
		// colorPreviewColumn
		// 
		resources.ApplyResources(this.colorPreviewColumn, "colorPreviewColumn");
		this.colorPreviewColumn.FieldName = "ColorPreview";
		this.colorPreviewColumn.Name = "colorPreviewColumn";
		this.colorPreviewColumn.OptionsColumn.AllowEdit = false;
		this.colorPreviewColumn.OptionsColumn.AllowFocus = false;
		this.colorPreviewColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colorPreviewColumn.OptionsColumn.AllowIncrementalSearch = false;
		this.colorPreviewColumn.OptionsColumn.AllowSize = false;
		this.colorPreviewColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		this.colorPreviewColumn.OptionsColumn.FixedWidth = true;
		this.colorPreviewColumn.OptionsColumn.ReadOnly = true;
		this.colorPreviewColumn.OptionsColumn.ShowCaption = false;
		this.colorPreviewColumn.OptionsFilter.AllowFilter = false;
		// 
		// repositoryItemRemoveButton1
		// 
		serializableAppearanceObject4.ForeColor = System.Drawing.Color.Red;
		serializableAppearanceObject4.Options.UseForeColor = true;
		this.repositoryItemRemoveButton1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemRemoveButton1.Buttons"))), resources.GetString("repositoryItemRemoveButton1.Buttons1"), ((int)(resources.GetObject("repositoryItemRemoveButton1.Buttons2"))), ((bool)(resources.GetObject("repositoryItemRemoveButton1.Buttons3"))), ((bool)(resources.GetObject("repositoryItemRemoveButton1.Buttons4"))), ((bool)(resources.GetObject("repositoryItemRemoveButton1.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemRemoveButton1.Buttons6"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, resources.GetString("repositoryItemRemoveButton1.Buttons7"), null, null, ((bool)(resources.GetObject("repositoryItemRemoveButton1.Buttons8"))))});
		this.repositoryItemRemoveButton1.Name = "repositoryItemRemoveButton1";
		// 
		// repositoryItemTextEdit1
		// 
		resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
		this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
		// 
		// SpectrumGridControl
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.gridControl);
		this.Name = "SpectrumGridControl";
		resources.ApplyResources(this, "$this");
		this.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.gridControl_GiveFeedback);
		((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemRemoveButton1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
		this.ResumeLayout(false);

	}

	#endregion

	private SelratiaGridControl gridControl;
	private SelratiaGridView gridView;
	private ColibriGridColumn colorPreviewColumn;
	private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemRemoveButton1;
	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
}
