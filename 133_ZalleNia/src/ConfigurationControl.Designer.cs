namespace ZalleNia;

partial class ConfigurationControl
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

    #region Component Designer generated code
    private System.Windows.Forms.GroupBox groupBoxComPort;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
    private System.Windows.Forms.GroupBox groupBoxLocalTrigger;
    private DevExpress.XtraEditors.RadioGroup radioGroupLocalTrigger;
    private System.Windows.Forms.GroupBox groupBoxAperture;
    private DevExpress.XtraEditors.RadioGroup radioGroupAperture;
    private System.Windows.Forms.GroupBox groupBoxSpecularComponent;
    private DevExpress.XtraEditors.RadioGroup radioGroupSpecularComponent;
    private System.Windows.Forms.GroupBox groupBoxDatapoints;
    private System.Windows.Forms.RadioButton radioButtonR400_10_31;
    private System.Windows.Forms.RadioButton radioButtonR380_10_36;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
        this.groupBoxComPort = new System.Windows.Forms.GroupBox();
        this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
        this.groupBoxLocalTrigger = new System.Windows.Forms.GroupBox();
        this.radioGroupLocalTrigger = new DevExpress.XtraEditors.RadioGroup();
        this.groupBoxAperture = new System.Windows.Forms.GroupBox();
        this.radioGroupAperture = new DevExpress.XtraEditors.RadioGroup();
        this.groupBoxSpecularComponent = new System.Windows.Forms.GroupBox();
        this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
        this.groupBoxDatapoints = new System.Windows.Forms.GroupBox();
        this.radioButtonR400_10_31 = new System.Windows.Forms.RadioButton();
        this.radioButtonR380_10_36 = new System.Windows.Forms.RadioButton();
        this.groupBoxComPort.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
        this.groupBoxLocalTrigger.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupLocalTrigger.Properties)).BeginInit();
        this.groupBoxAperture.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).BeginInit();
        this.groupBoxSpecularComponent.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
        this.groupBoxDatapoints.SuspendLayout();
        this.SuspendLayout();

        // 
        // groupBoxComPort
        // 
        this.groupBoxComPort.Controls.Add(this.comboBoxEditComPort);
        resources.ApplyResources(this.groupBoxComPort, "groupBoxComPort");
        this.groupBoxComPort.Name = "groupBoxComPort";
        this.groupBoxComPort.TabStop = false;

        // 
        // comboBoxEditComPort
        // 
        resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
        this.comboBoxEditComPort.Name = "comboBoxEditComPort";
        this.comboBoxEditComPort.Properties.Buttons.AddRange([
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))
        ]);
        this.comboBoxEditComPort.SelectedIndexChanged += comboBoxEditComPort_SelectedIndexChanged;

        // 
        // groupBoxLocalTrigger
        // 
        this.groupBoxLocalTrigger.Controls.Add(this.radioGroupLocalTrigger);
        resources.ApplyResources(this.groupBoxLocalTrigger, "groupBoxLocalTrigger");
        this.groupBoxLocalTrigger.Name = "groupBoxLocalTrigger";
        this.groupBoxLocalTrigger.TabStop = false;

        // 
        // radioGroupLocalTrigger
        // 
        resources.ApplyResources(this.radioGroupLocalTrigger, "radioGroupLocalTrigger");
        this.radioGroupLocalTrigger.Name = "radioGroupLocalTrigger";
        this.radioGroupLocalTrigger.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.radioGroupLocalTrigger.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupLocalTrigger.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupLocalTrigger.SelectedIndexChanged += radioGroupLocalTrigger_SelectedIndexChanged;

        // 
        // groupBoxAperture
        // 
        this.groupBoxAperture.Controls.Add(this.radioGroupAperture);
        resources.ApplyResources(this.groupBoxAperture, "groupBoxAperture");
        this.groupBoxAperture.Name = "groupBoxAperture";
        this.groupBoxAperture.TabStop = false;

        // 
        // radioGroupAperture
        // 
        resources.ApplyResources(this.radioGroupAperture, "radioGroupAperture");
        this.radioGroupAperture.Name = "radioGroupAperture";
        this.radioGroupAperture.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.radioGroupAperture.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupAperture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupAperture.SelectedIndexChanged += radioGroupAperture_SelectedIndexChanged;

        // 
        // groupBoxSpecularComponent
        // 
        this.groupBoxSpecularComponent.Controls.Add(this.radioGroupSpecularComponent);
        resources.ApplyResources(this.groupBoxSpecularComponent, "groupBoxSpecularComponent");
        this.groupBoxSpecularComponent.Name = "groupBoxSpecularComponent";
        this.groupBoxSpecularComponent.TabStop = false;

        // 
        // radioGroupSpecularComponent
        // 
        resources.ApplyResources(this.radioGroupSpecularComponent, "radioGroupSpecularComponent");
        this.radioGroupSpecularComponent.Name = "radioGroupSpecularComponent";
        this.radioGroupSpecularComponent.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.radioGroupSpecularComponent.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupSpecularComponent.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupSpecularComponent.SelectedIndexChanged += radioGroupSpecularComponent_SelectedIndexChanged;

        // 
        // groupBoxDatapoints
        // 
        this.groupBoxDatapoints.Controls.Add(this.radioButtonR400_10_31);
        this.groupBoxDatapoints.Controls.Add(this.radioButtonR380_10_36);
        resources.ApplyResources(this.groupBoxDatapoints, "groupBoxDatapoints");
        this.groupBoxDatapoints.Name = "groupBoxDatapoints";
        this.groupBoxDatapoints.TabStop = false;

        // 
        // radioButtonR400_10_31
        // 
        this.radioButtonR400_10_31.Checked = true;
        resources.ApplyResources(this.radioButtonR400_10_31, "radioButtonR400_10_31");
        this.radioButtonR400_10_31.Name = "radioButtonR400_10_31";
        this.radioButtonR400_10_31.TabStop = true;
        this.radioButtonR400_10_31.CheckedChanged += radioButtonR400_10_31_CheckedChanged;

        // 
        // radioButtonR380_10_36
        // 
        resources.ApplyResources(this.radioButtonR380_10_36, "radioButtonR380_10_36");
        this.radioButtonR380_10_36.Name = "radioButtonR380_10_36";
        this.radioButtonR380_10_36.CheckedChanged += radioButtonR380_10_36_CheckedChanged;

        // 
        // ConfigurationControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.groupBoxDatapoints);
        this.Controls.Add(this.groupBoxLocalTrigger);
        this.Controls.Add(this.groupBoxAperture);
        this.Controls.Add(this.groupBoxSpecularComponent);
        this.Controls.Add(this.groupBoxComPort);
        this.Name = "ConfigurationControl";
        this.Load += ConfigurationControl_Load;
        this.groupBoxComPort.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
        this.groupBoxLocalTrigger.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupLocalTrigger.Properties)).EndInit();
        this.groupBoxAperture.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).EndInit();
        this.groupBoxSpecularComponent.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).EndInit();
        this.groupBoxDatapoints.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion
}
