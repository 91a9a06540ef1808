namespace Selratia.Balances.Sartorius;

partial class SartoriusConfigControl
{
    private System.ComponentModel.IContainer components;

    #region Vom Komponenten-Designer generierter Code

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(SartoriusConfigControl));
        groupBoxCom = new DevExpress.XtraEditors.GroupControl();
        comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
        ((System.ComponentModel.ISupportInitialize)groupBoxCom).BeginInit();
        ((System.ComponentModel.ISupportInitialize)comboBoxEditComPort.Properties).BeginInit();
        SuspendLayout();
        // 
        // groupBoxCom
        // 
        groupBoxCom.Controls.Add(comboBoxEditComPort);
        resources.ApplyResources(groupBoxCom, "groupBoxCom");
        groupBoxCom.Name = "groupBoxCom";
        // 
        // comboBoxEditComPort
        // 
        resources.ApplyResources(comboBoxEditComPort, "comboBoxEditComPort");
        comboBoxEditComPort.Name = "comboBoxEditComPort";
        comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxEditComPort.Properties.Buttons")) });
        comboBoxEditComPort.SelectedIndexChanged += comboBoxEditComPort_SelectedIndexChanged;
        // 
        // SartoriusConfigControl
        // 
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        Controls.Add(groupBoxCom);
        Name = "SartoriusConfigControl";
        resources.ApplyResources(this, "$this");
        Load += SartoriusConfigControl_Load;
        ((System.ComponentModel.ISupportInitialize)groupBoxCom).EndInit();
        ((System.ComponentModel.ISupportInitialize)comboBoxEditComPort.Properties).EndInit();
        ResumeLayout(false);
    }

    #endregion

    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
    private DevExpress.XtraEditors.GroupControl groupBoxCom;
}
