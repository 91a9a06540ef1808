namespace KonicaMinoltaCmM6;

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
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            DevExpress.XtraEditors.LabelControl labelControlComPort;
            this.groupControlSpectrumFormat = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupSpectrumFormat = new DevExpress.XtraEditors.RadioGroup();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.buttonDeleteStandards = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonDeleteSamples = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlIlluminationDirection = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupIlluminationDirection = new DevExpress.XtraEditors.RadioGroup();
            labelControlComPort = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSpectrumFormat)).BeginInit();
            this.groupControlSpectrumFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpectrumFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlIlluminationDirection)).BeginInit();
            this.groupControlIlluminationDirection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupIlluminationDirection.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControlComPort
            // 
            resources.ApplyResources(labelControlComPort, "labelControlComPort");
            labelControlComPort.Name = "labelControlComPort";
            // 
            // groupControlSpectrumFormat
            // 
            resources.ApplyResources(this.groupControlSpectrumFormat, "groupControlSpectrumFormat");
            this.groupControlSpectrumFormat.Controls.Add(this.radioGroupSpectrumFormat);
            this.groupControlSpectrumFormat.Name = "groupControlSpectrumFormat";
            // 
            // radioGroupSpectrumFormat
            // 
            resources.ApplyResources(this.radioGroupSpectrumFormat, "radioGroupSpectrumFormat");
            this.radioGroupSpectrumFormat.Name = "radioGroupSpectrumFormat";
            this.radioGroupSpectrumFormat.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupSpectrumFormat.Properties.Appearance.BackColor")));
            this.radioGroupSpectrumFormat.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupSpectrumFormat.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupSpectrumFormat.SelectedIndexChanged += new System.EventHandler(this.radioGroupSpectrumFormat_SelectedIndexChanged);
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
            this.comboBoxEditComPort.Name = "comboBoxEditComPort";
            this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
            this.comboBoxEditComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
            // 
            // buttonDeleteStandards
            // 
            resources.ApplyResources(this.buttonDeleteStandards, "buttonDeleteStandards");
            this.buttonDeleteStandards.Name = "buttonDeleteStandards";
            this.buttonDeleteStandards.Click += new System.EventHandler(this.buttonDeleteStandards_Click);
            // 
            // simpleButtonDeleteSamples
            // 
            resources.ApplyResources(this.simpleButtonDeleteSamples, "simpleButtonDeleteSamples");
            this.simpleButtonDeleteSamples.Name = "simpleButtonDeleteSamples";
            this.simpleButtonDeleteSamples.Click += new System.EventHandler(this.simpleButtonDeleteSamples_Click);
            // 
            // groupControlIlluminationDirection
            // 
            resources.ApplyResources(this.groupControlIlluminationDirection, "groupControlIlluminationDirection");
            this.groupControlIlluminationDirection.Controls.Add(this.radioGroupIlluminationDirection);
            this.groupControlIlluminationDirection.Name = "groupControlIlluminationDirection";
            // 
            // radioGroupIlluminationDirection
            // 
            resources.ApplyResources(this.radioGroupIlluminationDirection, "radioGroupIlluminationDirection");
            this.radioGroupIlluminationDirection.Name = "radioGroupIlluminationDirection";
            this.radioGroupIlluminationDirection.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroup1.Properties.Appearance.BackColor")));
            this.radioGroupIlluminationDirection.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupIlluminationDirection.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupIlluminationDirection.SelectedIndexChanged += new System.EventHandler(this.radioGroupIlluminationDirection_SelectedIndexChanged);
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControlIlluminationDirection);
            this.Controls.Add(this.simpleButtonDeleteSamples);
            this.Controls.Add(this.buttonDeleteStandards);
            this.Controls.Add(this.comboBoxEditComPort);
            this.Controls.Add(labelControlComPort);
            this.Controls.Add(this.groupControlSpectrumFormat);
            this.Name = "ConfigurationControl";
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSpectrumFormat)).EndInit();
            this.groupControlSpectrumFormat.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpectrumFormat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlIlluminationDirection)).EndInit();
            this.groupControlIlluminationDirection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupIlluminationDirection.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    private DevExpress.XtraEditors.GroupControl groupControlSpectrumFormat;
    private DevExpress.XtraEditors.RadioGroup radioGroupSpectrumFormat;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
    private DevExpress.XtraEditors.SimpleButton buttonDeleteStandards;
    private DevExpress.XtraEditors.SimpleButton simpleButtonDeleteSamples;
    private DevExpress.XtraEditors.GroupControl groupControlIlluminationDirection;
    private DevExpress.XtraEditors.RadioGroup radioGroupIlluminationDirection;
}
