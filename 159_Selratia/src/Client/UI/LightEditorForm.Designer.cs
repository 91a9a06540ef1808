namespace Selratia.Client.UI
{
    partial class LightEditorForm
    {
        private System.ComponentModel.IContainer components;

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
            DevExpress.XtraEditors.LabelControl labelControl1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LightEditorForm));
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlLights = new DevExpress.XtraGrid.GridControl();
            this.gridViewLights = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnLight = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnActive = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repoItemCheckEditActive = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColumnUp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repoItemButtonUp = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.buttonUserLight1 = new DevExpress.XtraEditors.SimpleButton();
            this.buttonUserLight2 = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxDefaultIlluminant = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupControlDefaultIlluObs = new DevExpress.XtraEditors.GroupControl();
            this.checkEditObserver10 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditObserver2 = new DevExpress.XtraEditors.CheckEdit();
            this.groupControlActiveIlluminants = new DevExpress.XtraEditors.GroupControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.colibriGroupControlChangeLog = new DevExpress.XtraEditors.GroupControl();
            this.checkEditChangeLogEnabled = new DevExpress.XtraEditors.CheckEdit();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLights)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLights)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemCheckEditActive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemButtonUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxDefaultIlluminant.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDefaultIlluObs)).BeginInit();
            this.groupControlDefaultIlluObs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditObserver10.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditObserver2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlActiveIlluminants)).BeginInit();
            this.groupControlActiveIlluminants.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlChangeLog)).BeginInit();
            this.colibriGroupControlChangeLog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditChangeLogEnabled.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl1.Appearance.ForeColor")));
            labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            labelControl1.Name = "labelControl1";
            // 
            // simpleButtonOk
            // 
            resources.ApplyResources(this.simpleButtonOk, "simpleButtonOk");
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // gridControlLights
            // 
            resources.ApplyResources(this.gridControlLights, "gridControlLights");
            this.gridControlLights.MainView = this.gridViewLights;
            this.gridControlLights.Name = "gridControlLights";
            this.gridControlLights.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repoItemCheckEditActive,
            this.repoItemButtonUp});
            this.gridControlLights.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewLights});
            this.gridControlLights.DoubleClick += new System.EventHandler(this.gridControlLights_DoubleClick);
            // 
            // gridViewLights
            // 
            this.gridViewLights.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnIndex,
            this.gridColumnLight,
            this.gridColumnActive,
            this.gridColumnUp});
            this.gridViewLights.GridControl = this.gridControlLights;
            this.gridViewLights.Name = "gridViewLights";
            this.gridViewLights.OptionsCustomization.AllowFilter = false;
            this.gridViewLights.OptionsCustomization.AllowGroup = false;
            this.gridViewLights.OptionsCustomization.AllowSort = false;
            this.gridViewLights.OptionsView.ShowGroupPanel = false;
            this.gridViewLights.OptionsView.ShowIndicator = false;
            this.gridViewLights.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnIndex, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewLights.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.FocusedRowChanged);
            // 
            // gridColumnIndex
            // 
            resources.ApplyResources(this.gridColumnIndex, "gridColumnIndex");
            this.gridColumnIndex.FieldName = "Index";
            this.gridColumnIndex.Name = "gridColumnIndex";
            this.gridColumnIndex.OptionsColumn.AllowEdit = false;
            this.gridColumnIndex.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnIndex.OptionsColumn.AllowMove = false;
            this.gridColumnIndex.OptionsColumn.ReadOnly = true;
            this.gridColumnIndex.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnIndex.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // gridColumnLight
            // 
            resources.ApplyResources(this.gridColumnLight, "gridColumnLight");
            this.gridColumnLight.FieldName = "Illuminant";
            this.gridColumnLight.Name = "gridColumnLight";
            this.gridColumnLight.OptionsColumn.AllowEdit = false;
            this.gridColumnLight.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnLight.OptionsColumn.AllowMove = false;
            this.gridColumnLight.OptionsColumn.ReadOnly = true;
            this.gridColumnLight.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gridColumnActive
            // 
            resources.ApplyResources(this.gridColumnActive, "gridColumnActive");
            this.gridColumnActive.ColumnEdit = this.repoItemCheckEditActive;
            this.gridColumnActive.FieldName = "Active";
            this.gridColumnActive.MaxWidth = 100;
            this.gridColumnActive.MinWidth = 30;
            this.gridColumnActive.Name = "gridColumnActive";
            this.gridColumnActive.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnActive.OptionsColumn.AllowMove = false;
            this.gridColumnActive.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repoItemCheckEditActive
            // 
            resources.ApplyResources(this.repoItemCheckEditActive, "repoItemCheckEditActive");
            this.repoItemCheckEditActive.Name = "repoItemCheckEditActive";
            this.repoItemCheckEditActive.CheckedChanged += new System.EventHandler(this.repoItemCheckEditActive_CheckedChanged);
            // 
            // gridColumnUp
            // 
            resources.ApplyResources(this.gridColumnUp, "gridColumnUp");
            this.gridColumnUp.ColumnEdit = this.repoItemButtonUp;
            this.gridColumnUp.Name = "gridColumnUp";
            this.gridColumnUp.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnUp.OptionsColumn.AllowMove = false;
            this.gridColumnUp.OptionsColumn.AllowSize = false;
            this.gridColumnUp.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repoItemButtonUp
            // 
            resources.ApplyResources(this.repoItemButtonUp, "repoItemButtonUp");
            this.repoItemButtonUp.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repoItemButtonUp.Buttons"))))});
            this.repoItemButtonUp.Name = "repoItemButtonUp";
            this.repoItemButtonUp.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repoItemButtonUp.Click += new System.EventHandler(this.repoItemButtonUp_Click);
            // 
            // buttonUserLight1
            // 
            resources.ApplyResources(this.buttonUserLight1, "buttonUserLight1");
            this.buttonUserLight1.Name = "buttonUserLight1";
            this.buttonUserLight1.Click += new System.EventHandler(this.buttonUserLight1_Click);
            // 
            // buttonUserLight2
            // 
            resources.ApplyResources(this.buttonUserLight2, "buttonUserLight2");
            this.buttonUserLight2.Name = "buttonUserLight2";
            this.buttonUserLight2.Click += new System.EventHandler(this.buttonUserLight2_Click);
            // 
            // comboBoxDefaultIlluminant
            // 
            resources.ApplyResources(this.comboBoxDefaultIlluminant, "comboBoxDefaultIlluminant");
            this.comboBoxDefaultIlluminant.Name = "comboBoxDefaultIlluminant";
            this.comboBoxDefaultIlluminant.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxDefaultIlluminant.Properties.Buttons"))))});
            this.comboBoxDefaultIlluminant.Properties.DropDownRows = 14;
            this.comboBoxDefaultIlluminant.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxDefaultIlluminant.SelectedIndexChanged += new System.EventHandler(this.FocusedRowChanged);
            // 
            // groupControlDefaultIlluObs
            // 
            resources.ApplyResources(this.groupControlDefaultIlluObs, "groupControlDefaultIlluObs");
            this.groupControlDefaultIlluObs.Controls.Add(this.checkEditObserver10);
            this.groupControlDefaultIlluObs.Controls.Add(this.checkEditObserver2);
            this.groupControlDefaultIlluObs.Controls.Add(this.comboBoxDefaultIlluminant);
            this.groupControlDefaultIlluObs.Name = "groupControlDefaultIlluObs";
            // 
            // checkEditObserver10
            // 
            resources.ApplyResources(this.checkEditObserver10, "checkEditObserver10");
            this.checkEditObserver10.Name = "checkEditObserver10";
            this.checkEditObserver10.Properties.Caption = resources.GetString("checkEditObserver10.Properties.Caption");
            this.checkEditObserver10.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditObserver10.Properties.RadioGroupIndex = 12;
            // 
            // checkEditObserver2
            // 
            resources.ApplyResources(this.checkEditObserver2, "checkEditObserver2");
            this.checkEditObserver2.Name = "checkEditObserver2";
            this.checkEditObserver2.Properties.Caption = resources.GetString("checkEditObserver2.Properties.Caption");
            this.checkEditObserver2.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditObserver2.Properties.RadioGroupIndex = 12;
            this.checkEditObserver2.TabStop = false;
            // 
            // groupControlActiveIlluminants
            // 
            resources.ApplyResources(this.groupControlActiveIlluminants, "groupControlActiveIlluminants");
            this.groupControlActiveIlluminants.Controls.Add(this.labelControl2);
            this.groupControlActiveIlluminants.Controls.Add(this.gridControlLights);
            this.groupControlActiveIlluminants.Controls.Add(labelControl1);
            this.groupControlActiveIlluminants.Controls.Add(this.buttonUserLight1);
            this.groupControlActiveIlluminants.Controls.Add(this.buttonUserLight2);
            this.groupControlActiveIlluminants.Name = "groupControlActiveIlluminants";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // colibriGroupControlChangeLog
            // 
            resources.ApplyResources(this.colibriGroupControlChangeLog, "colibriGroupControlChangeLog");
            this.colibriGroupControlChangeLog.Controls.Add(this.checkEditChangeLogEnabled);
            this.colibriGroupControlChangeLog.Name = "colibriGroupControlChangeLog";
            // 
            // checkEditChangeLogEnabled
            // 
            resources.ApplyResources(this.checkEditChangeLogEnabled, "checkEditChangeLogEnabled");
            this.checkEditChangeLogEnabled.Name = "checkEditChangeLogEnabled";
            this.checkEditChangeLogEnabled.Properties.Caption = resources.GetString("checkEditChangeLogEnabled.Properties.Caption");
            // 
            // LightEditorForm
            // 
            this.AcceptButton = this.simpleButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.Controls.Add(this.colibriGroupControlChangeLog);
            this.Controls.Add(this.groupControlActiveIlluminants);
            this.Controls.Add(this.groupControlDefaultIlluObs);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LightEditorForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLights)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLights)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemCheckEditActive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemButtonUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxDefaultIlluminant.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDefaultIlluObs)).EndInit();
            this.groupControlDefaultIlluObs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditObserver10.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditObserver2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlActiveIlluminants)).EndInit();
            this.groupControlActiveIlluminants.ResumeLayout(false);
            this.groupControlActiveIlluminants.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlChangeLog)).EndInit();
            this.colibriGroupControlChangeLog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditChangeLogEnabled.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraGrid.GridControl gridControlLights;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewLights;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLight;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnActive;
        private DevExpress.XtraEditors.SimpleButton buttonUserLight1;
        private DevExpress.XtraEditors.SimpleButton buttonUserLight2;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repoItemCheckEditActive;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnUp;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repoItemButtonUp;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnIndex;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxDefaultIlluminant;
        private DevExpress.XtraEditors.GroupControl groupControlDefaultIlluObs;
        private DevExpress.XtraEditors.CheckEdit checkEditObserver10;
        private DevExpress.XtraEditors.CheckEdit checkEditObserver2;
        private DevExpress.XtraEditors.GroupControl groupControlActiveIlluminants;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlChangeLog;
        private DevExpress.XtraEditors.CheckEdit checkEditChangeLogEnabled;
    }
}
