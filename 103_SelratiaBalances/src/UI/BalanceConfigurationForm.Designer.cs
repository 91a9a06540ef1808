using ComponentResourceManager = System.ComponentModel.ComponentResourceManager;
using SimpleButton = DevExpress.XtraEditors.SimpleButton;

namespace Selratia.Balances.UI;

partial class BalanceConfigurationForm
{
    private System.ComponentModel.IContainer components;

    #region Vom Windows Form-Designer generierter Code

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(BalanceConfigurationForm));
        buttonCancel = new SimpleButton();
        buttonOK = new SimpleButton();
        balanceConfigControl = new Sartorius.SartoriusConfigControl();
        panelConfig = new DevExpress.XtraEditors.PanelControl();
        labelBalanceType = new DevExpress.XtraEditors.LabelControl();
        groupControlBalanceType = new DevExpress.XtraEditors.GroupControl();
        ((System.ComponentModel.ISupportInitialize)panelConfig).BeginInit();
        panelConfig.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)groupControlBalanceType).BeginInit();
        groupControlBalanceType.SuspendLayout();
        SuspendLayout();
        // 
        // buttonCancel
        // 
        resources.ApplyResources(buttonCancel, "buttonCancel");
        buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Click += buttonCancel_Click;
        // 
        // buttonOK
        // 
        resources.ApplyResources(buttonOK, "buttonOK");
        buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
        buttonOK.Name = "buttonOK";
        buttonOK.Click += buttonOK_Click;
        // 
        // balanceConfigControl
        // 
        resources.ApplyResources(balanceConfigControl, "balanceConfigControl");
        balanceConfigControl.Name = "balanceConfigControl";
        // 
        // panelConfig
        // 
        panelConfig.Controls.Add(balanceConfigControl);
        resources.ApplyResources(panelConfig, "panelConfig");
        panelConfig.Name = "panelConfig";
        // 
        // labelBalanceType
        // 
        resources.ApplyResources(labelBalanceType, "labelBalanceType");
        labelBalanceType.Name = "labelBalanceType";
        // 
        // groupControlBalanceType
        // 
        groupControlBalanceType.Controls.Add(labelBalanceType);
        resources.ApplyResources(groupControlBalanceType, "groupControlBalanceType");
        groupControlBalanceType.Name = "groupControlBalanceType";
        // 
        // BalanceConfigurationForm
        // 
        AcceptButton = buttonOK;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton = buttonCancel;
        Controls.Add(groupControlBalanceType);
        Controls.Add(panelConfig);
        Controls.Add(buttonOK);
        Controls.Add(buttonCancel);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "BalanceConfigurationForm";
        SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        ((System.ComponentModel.ISupportInitialize)panelConfig).EndInit();
        panelConfig.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)groupControlBalanceType).EndInit();
        groupControlBalanceType.ResumeLayout(false);
        groupControlBalanceType.PerformLayout();
        ResumeLayout(false);
    }

    private SimpleButton buttonCancel;
    private SimpleButton buttonOK;
    private Sartorius.SartoriusConfigControl balanceConfigControl;
    private DevExpress.XtraEditors.PanelControl panelConfig;
    private DevExpress.XtraEditors.LabelControl labelBalanceType;
    private DevExpress.XtraEditors.GroupControl groupControlBalanceType;

    #endregion
}
