namespace Selratia.Database;

partial class ctrlDatabaseRestore
{
    private DevExpress.XtraEditors.LabelControl labelProgressInfo;
    private DevExpress.XtraEditors.SimpleButton btnRestoreCancel;
    private DevExpress.XtraEditors.ProgressBarControl progressBarRestore;
    private DevExpress.XtraEditors.SimpleButton btnRestore;

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlDatabaseRestore));
        this.btnRestoreCancel = new DevExpress.XtraEditors.SimpleButton();
        this.progressBarRestore = new DevExpress.XtraEditors.ProgressBarControl();
        this.btnRestore = new DevExpress.XtraEditors.SimpleButton();
        this.labelProgressInfo = new DevExpress.XtraEditors.LabelControl();
        ((System.ComponentModel.ISupportInitialize)(this.progressBarRestore.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // btnRestoreCancel
        // 
        resources.ApplyResources(this.btnRestoreCancel, "btnRestoreCancel");
        this.btnRestoreCancel.Name = "btnRestoreCancel";
        this.btnRestoreCancel.Click += new System.EventHandler(this.btnRestoreCancel_Click_1);
        // 
        // progressBarRestore
        // 
        resources.ApplyResources(this.progressBarRestore, "progressBarRestore");
        this.progressBarRestore.Name = "progressBarRestore";
        this.progressBarRestore.Properties.AccessibleDescription = resources.GetString("progressBarRestore.Properties.AccessibleDescription");
        this.progressBarRestore.Properties.AccessibleName = resources.GetString("progressBarRestore.Properties.AccessibleName");
        this.progressBarRestore.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
        // 
        // btnRestore
        // 
        resources.ApplyResources(this.btnRestore, "btnRestore");
        this.btnRestore.Name = "btnRestore";
        this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
        // 
        // labelProgressInfo
        // 
        resources.ApplyResources(this.labelProgressInfo, "labelProgressInfo");
        this.labelProgressInfo.Name = "labelProgressInfo";
        // 
        // ctrlDatabaseRestore
        // 
        this.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.Appearance.Options.UseBackColor = true;
        this.Controls.Add(this.labelProgressInfo);
        this.Controls.Add(this.btnRestoreCancel);
        this.Controls.Add(this.progressBarRestore);
        this.Controls.Add(this.btnRestore);
        this.Name = "ctrlDatabaseRestore";
        resources.ApplyResources(this, "$this");
        ((System.ComponentModel.ISupportInitialize)(this.progressBarRestore.Properties)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
