namespace TelvaVan;

partial class ConfigurationControl
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
        DevExpress.XtraEditors.LabelControl labelControl12;
        DevExpress.XtraEditors.LabelControl labelControl9;
        DevExpress.XtraEditors.LabelControl labelControl13;
        DevExpress.XtraEditors.LabelControl labelControl8;
        DevExpress.XtraEditors.LabelControl labelControl10;
        DevExpress.XtraEditors.LabelControl labelControl6;
        DevExpress.XtraEditors.LabelControl labelControl7;
        DevExpress.XtraEditors.LabelControl labelControl3;
        DevExpress.XtraEditors.LabelControl labelControl11;
        DevExpress.XtraEditors.LabelControl labelControl4;
        this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
        this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
        this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
        this.simpleLookupWavelengths = new DevExpress.XtraEditors.ComboBoxEdit();
        this.simpleLookupAperture = new DevExpress.XtraEditors.ComboBoxEdit();
        this.simpleLookupFilter = new DevExpress.XtraEditors.ComboBoxEdit();
        this.simpleLookupSpecularComponent = new DevExpress.XtraEditors.ComboBoxEdit();
        this.simpleLookupMode = new DevExpress.XtraEditors.ComboBoxEdit();
        this.labelInstrumentType = new DevExpress.XtraEditors.LabelControl();
        this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
        this.spinEditAdj2 = new DevExpress.XtraEditors.SpinEdit();
        this.spinEditAdj1 = new DevExpress.XtraEditors.SpinEdit();
        this.checkEditLocalTrigger = new DevExpress.XtraEditors.CheckEdit();
        this.labelSerialNumber = new DevExpress.XtraEditors.LabelControl(); 
        this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
        this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
        this.spinEditNumberOfFlashes = new DevExpress.XtraEditors.SpinEdit();
        this.spinEditCalibInterval = new DevExpress.XtraEditors.SpinEdit();
        this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
        this.labelLastCalibration = new DevExpress.XtraEditors.LabelControl();
        labelControl12 = new DevExpress.XtraEditors.LabelControl();
        labelControl9 = new DevExpress.XtraEditors.LabelControl();
        labelControl13 = new DevExpress.XtraEditors.LabelControl();
        labelControl8 = new DevExpress.XtraEditors.LabelControl();
        labelControl10 = new DevExpress.XtraEditors.LabelControl();
        labelControl6 = new DevExpress.XtraEditors.LabelControl();
        labelControl7 = new DevExpress.XtraEditors.LabelControl();
        labelControl3 = new DevExpress.XtraEditors.LabelControl();
        labelControl11 = new DevExpress.XtraEditors.LabelControl();
        labelControl4 = new DevExpress.XtraEditors.LabelControl();
        ((System.ComponentModel.ISupportInitialize) (this.xtraTabControl)).BeginInit();
        this.xtraTabControl.SuspendLayout();
        this.xtraTabPage1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize) (this.simpleLookupWavelengths.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize) (this.simpleLookupAperture.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize) (this.simpleLookupFilter.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize) (this.simpleLookupSpecularComponent.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize) (this.simpleLookupMode.Properties)).BeginInit();
        this.xtraTabPage2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize) (this.spinEditAdj2.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize) (this.spinEditAdj1.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize) (this.checkEditLocalTrigger.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize) (this.comboBoxEditComPort.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize) (this.spinEditNumberOfFlashes.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize) (this.spinEditCalibInterval.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // labelControl12
        // 
        resources.ApplyResources(labelControl12, "labelControl12");
        labelControl12.Name = "labelControl12";
        // 
        // labelControl9
        // 
        resources.ApplyResources(labelControl9, "labelControl9");
        labelControl9.Name = "labelControl9";
        // 
        // labelControl13
        // 
        resources.ApplyResources(labelControl13, "labelControl13");
        labelControl13.Name = "labelControl13";
        // 
        // labelControl8
        // 
        resources.ApplyResources(labelControl8, "labelControl8");
        labelControl8.Name = "labelControl8";
        // 
        // labelControl10
        // 
        resources.ApplyResources(labelControl10, "labelControl10");
        labelControl10.Name = "labelControl10";
        // 
        // labelControl6
        // 
        resources.ApplyResources(labelControl6, "labelControl6");
        labelControl6.Name = "labelControl6";
        // 
        // labelControl7
        // 
        resources.ApplyResources(labelControl7, "labelControl7");
        labelControl7.Name = "labelControl7";
        // 
        // labelControl3
        // 
        resources.ApplyResources(labelControl3, "labelControl3");
        labelControl3.Name = "labelControl3";
        // 
        // labelControl11
        // 
        resources.ApplyResources(labelControl11, "labelControl11");
        labelControl11.Name = "labelControl11";
        // 
        // labelControl4
        // 
        resources.ApplyResources(labelControl4, "labelControl4");
        labelControl4.Name = "labelControl4";
        // 
        // labelControl2
        // 
        resources.ApplyResources(this.labelControl2, "labelControl2");
        this.labelControl2.Name = "labelControl2";
        // 
        // xtraTabControl
        // 
        resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
        this.xtraTabControl.Name = "xtraTabControl";
        this.xtraTabControl.SelectedTabPage = this.xtraTabPage1;
        this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[]
        {
            this.xtraTabPage1,
            this.xtraTabPage2
        });
        // 
        // xtraTabPage1
        // 
        this.xtraTabPage1.Controls.Add(this.simpleLookupWavelengths);
        this.xtraTabPage1.Controls.Add(this.simpleLookupAperture);
        this.xtraTabPage1.Controls.Add(this.simpleLookupFilter);
        this.xtraTabPage1.Controls.Add(this.simpleLookupSpecularComponent);
        this.xtraTabPage1.Controls.Add(this.simpleLookupMode);
        this.xtraTabPage1.Controls.Add(labelControl11);
        this.xtraTabPage1.Controls.Add(labelControl9);
        this.xtraTabPage1.Controls.Add(labelControl10);
        this.xtraTabPage1.Controls.Add(labelControl8);
        this.xtraTabPage1.Controls.Add(labelControl6);
        this.xtraTabPage1.Controls.Add(this.labelInstrumentType);
        this.xtraTabPage1.Name = "xtraTabPage1";
        resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
        // 
        // simpleLookupWavelengths
        // 
        resources.ApplyResources(this.simpleLookupWavelengths, "simpleLookupWavelengths");
        this.simpleLookupWavelengths.Name = "simpleLookupWavelengths";
        this.simpleLookupWavelengths.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton(
                ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                    "simpleLookupWavelengths.Properties.Buttons"))))
        });
        this.simpleLookupWavelengths.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles
            .DisableTextEditor;
        this.simpleLookupWavelengths.SelectedIndexChanged +=
            new System.EventHandler(this.simpleLookupWavelengths_SelectedIndexChanged);
        // 
        // simpleLookupAperture
        // 
        resources.ApplyResources(this.simpleLookupAperture, "simpleLookupAperture");
        this.simpleLookupAperture.Name = "simpleLookupAperture";
        this.simpleLookupAperture.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton(
                ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                    "simpleLookupAperture.Properties.Buttons"))))
        });
        this.simpleLookupAperture.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles
            .DisableTextEditor;
        this.simpleLookupAperture.SelectedIndexChanged +=
            new System.EventHandler(this.simpleLookupAperture_SelectedIndexChanged);
        // 
        // simpleLookupFilter
        // 
        resources.ApplyResources(this.simpleLookupFilter, "simpleLookupFilter");
        this.simpleLookupFilter.Name = "simpleLookupFilter";
        this.simpleLookupFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton(
                ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                    "simpleLookupFilter.Properties.Buttons"))))
        });
        this.simpleLookupFilter.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles
            .DisableTextEditor;
        this.simpleLookupFilter.SelectedIndexChanged +=
            new System.EventHandler(this.simpleLookupFilter_SelectedIndexChanged);
        // 
        // simpleLookupSpecularComponent
        // 
        resources.ApplyResources(this.simpleLookupSpecularComponent, "simpleLookupSpecularComponent");
        this.simpleLookupSpecularComponent.Name = "simpleLookupSpecularComponent";
        this.simpleLookupSpecularComponent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton(
                ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                    "simpleLookupSpecularComponent.Properties.Buttons"))))
        });
        this.simpleLookupSpecularComponent.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles
            .DisableTextEditor;
        this.simpleLookupSpecularComponent.SelectedIndexChanged +=
            new System.EventHandler(this.simpleLookupSpecularComponent_SelectedIndexChanged);
        // 
        // simpleLookupMode
        // 
        resources.ApplyResources(this.simpleLookupMode, "simpleLookupMode");
        this.simpleLookupMode.Name = "simpleLookupMode";
        this.simpleLookupMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton(
                ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                    "simpleLookupMode.Properties.Buttons"))))
        });
        this.simpleLookupMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles
            .DisableTextEditor;
        this.simpleLookupMode.SelectedIndexChanged += new System.EventHandler(this.simpleLookupMode_SelectedIndexChanged);
        // 
        // labelInstrumentType
        // 
        this.labelInstrumentType.Appearance.Font =
            ((System.Drawing.Font) (resources.GetObject("labelInstrumentType.Appearance.Font")));
        this.labelInstrumentType.Appearance.Options.UseFont = true;
        resources.ApplyResources(this.labelInstrumentType, "labelInstrumentType");
        this.labelInstrumentType.Name = "labelInstrumentType";
        // 
        // xtraTabPage2
        // 
        this.xtraTabPage2.Controls.Add(this.spinEditAdj2);
        this.xtraTabPage2.Controls.Add(labelControl4);
        this.xtraTabPage2.Controls.Add(this.spinEditAdj1);
        this.xtraTabPage2.Controls.Add(labelControl3);
        this.xtraTabPage2.Controls.Add(this.checkEditLocalTrigger);
        this.xtraTabPage2.Controls.Add(this.labelSerialNumber);
        this.xtraTabPage2.Controls.Add(this.comboBoxEditComPort);
        this.xtraTabPage2.Controls.Add(labelControl7);
        this.xtraTabPage2.Controls.Add(labelControl13);
        this.xtraTabPage2.Controls.Add(this.labelControl1);
        this.xtraTabPage2.Controls.Add(this.spinEditNumberOfFlashes);
        this.xtraTabPage2.Controls.Add(this.spinEditCalibInterval);
        this.xtraTabPage2.Controls.Add(labelControl12);
        this.xtraTabPage2.Controls.Add(this.labelControl5);
        this.xtraTabPage2.Name = "xtraTabPage2";
        resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
        // 
        // spinEditAdj2
        // 
        resources.ApplyResources(this.spinEditAdj2, "spinEditAdj2");
        this.spinEditAdj2.Name = "spinEditAdj2";
        this.spinEditAdj2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton()
        });
        this.spinEditAdj2.Properties.DisplayFormat.FormatString = "N0";
        this.spinEditAdj2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditAdj2.Properties.EditFormat.FormatString = "N0";
        this.spinEditAdj2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditAdj2.Properties.IsFloatValue = false;
        this.spinEditAdj2.Properties.MaxValue = new decimal(new int[] { 2100, 0, 0, 0 });
        this.spinEditAdj2.EditValueChanged += new System.EventHandler(this.spinEditAdj2_EditValueChanged);
        // 
        // spinEditAdj1
        // 
        resources.ApplyResources(this.spinEditAdj1, "spinEditAdj1");
        this.spinEditAdj1.Name = "spinEditAdj1";
        this.spinEditAdj1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton()
        });
        this.spinEditAdj1.Properties.DisplayFormat.FormatString = "N0";
        this.spinEditAdj1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditAdj1.Properties.EditFormat.FormatString = "N0";
        this.spinEditAdj1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditAdj1.Properties.IsFloatValue = false;
        this.spinEditAdj1.Properties.MaxValue = new decimal(new int[] { 2100, 0, 0, 0 });
        this.spinEditAdj1.EditValueChanged += new System.EventHandler(this.spinEditAdj1_EditValueChanged);
        // 
        // checkEditLocalTrigger
        // 
        resources.ApplyResources(this.checkEditLocalTrigger, "checkEditLocalTrigger");
        this.checkEditLocalTrigger.Name = "checkEditLocalTrigger";
        this.checkEditLocalTrigger.Properties.Caption = resources.GetString("checkEditLocalTrigger.Properties.Caption");
        this.checkEditLocalTrigger.Properties.GlyphAlignment =
            ((DevExpress.Utils.HorzAlignment) (resources.GetObject("checkEditLocalTrigger.Properties.GlyphAlignment")));
        this.checkEditLocalTrigger.CheckedChanged +=
            new System.EventHandler(this.checkEditLocalTrigger_CheckedChanged);
        // 
        // labelSerialNumber
        // 
        resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
        this.labelSerialNumber.Name = "labelSerialNumber";
        // 
        // comboBoxEditComPort
        // 
        resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
        this.comboBoxEditComPort.Name = "comboBoxEditComPort";
        this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton(
                ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                    "comboBoxEditComPort.Properties.Buttons"))))
        });
        this.comboBoxEditComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles
            .DisableTextEditor;
        this.comboBoxEditComPort.SelectedIndexChanged +=
            new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
        // 
        // labelControl1
        // 
        resources.ApplyResources(this.labelControl1, "labelControl1");
        this.labelControl1.Name = "labelControl1";
        // 
        // spinEditNumberOfFlashes
        // 
        resources.ApplyResources(this.spinEditNumberOfFlashes, "spinEditNumberOfFlashes");
        this.spinEditNumberOfFlashes.Name = "spinEditNumberOfFlashes";
        this.spinEditNumberOfFlashes.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton()
        });
        this.spinEditNumberOfFlashes.Properties.DisplayFormat.FormatString = "N0";
        this.spinEditNumberOfFlashes.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditNumberOfFlashes.Properties.EditFormat.FormatString = "N0";
        this.spinEditNumberOfFlashes.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditNumberOfFlashes.Properties.IsFloatValue = false;
        this.spinEditNumberOfFlashes.Properties.MaxValue = new decimal(new int[] { 9, 0, 0, 0 });
        this.spinEditNumberOfFlashes.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
        this.spinEditNumberOfFlashes.EditValueChanged +=
            new System.EventHandler(this.spinEditNumberOfFlashes_EditValueChanged);
        // 
        // spinEditCalibInterval
        // 
        resources.ApplyResources(this.spinEditCalibInterval, "spinEditCalibInterval");
        this.spinEditCalibInterval.Name = "spinEditCalibInterval";
        this.spinEditCalibInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton()
        });
        this.spinEditCalibInterval.Properties.DisplayFormat.FormatString = "N000";
        this.spinEditCalibInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditCalibInterval.Properties.EditFormat.FormatString = "N000";
        this.spinEditCalibInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditCalibInterval.Properties.IsFloatValue = false;
        this.spinEditCalibInterval.Properties.MaxValue = new decimal(new int[] { 999, 0, 0, 0 });
        this.spinEditCalibInterval.EditValueChanged +=
            new System.EventHandler(this.spinEditCalibInterval_EditValueChanged);
        // 
        // labelControl5
        // 
        resources.ApplyResources(this.labelControl5, "labelControl5");
        this.labelControl5.Name = "labelControl5";
        // 
        // labelLastCalibration
        // 
        resources.ApplyResources(this.labelLastCalibration, "labelLastCalibration");
        this.labelLastCalibration.Name = "labelLastCalibration";
        // 
        // ConfigurationControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.labelLastCalibration);
        this.Controls.Add(this.labelControl2);
        this.Controls.Add(this.xtraTabControl);
        this.Name = "ConfigurationControl";
        this.Load += new System.EventHandler(this.ConfigurationControl_Load);
        ((System.ComponentModel.ISupportInitialize) (this.xtraTabControl)).EndInit();
        this.xtraTabControl.ResumeLayout(false);
        this.xtraTabPage1.ResumeLayout(false);
        this.xtraTabPage1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize) (this.simpleLookupWavelengths.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize) (this.simpleLookupAperture.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize) (this.simpleLookupFilter.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize) (this.simpleLookupSpecularComponent.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize) (this.simpleLookupMode.Properties)).EndInit();
        this.xtraTabPage2.ResumeLayout(false);
        this.xtraTabPage2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize) (this.spinEditAdj2.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize) (this.spinEditAdj1.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize) (this.checkEditLocalTrigger.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize) (this.comboBoxEditComPort.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize) (this.spinEditNumberOfFlashes.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize) (this.spinEditCalibInterval.Properties)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private DevExpress.XtraTab.XtraTabControl xtraTabControl;
    private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
    private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.SpinEdit spinEditCalibInterval;
    private DevExpress.XtraEditors.LabelControl labelLastCalibration;
    private DevExpress.XtraEditors.SpinEdit spinEditNumberOfFlashes;
    private DevExpress.XtraEditors.LabelControl labelInstrumentType;
    private DevExpress.XtraEditors.LabelControl labelControl5;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.LabelControl labelSerialNumber;
    private DevExpress.XtraEditors.CheckEdit checkEditLocalTrigger;
    private DevExpress.XtraEditors.SpinEdit spinEditAdj1;
    private DevExpress.XtraEditors.SpinEdit spinEditAdj2;
    private DevExpress.XtraEditors.ComboBoxEdit simpleLookupWavelengths;
    private DevExpress.XtraEditors.ComboBoxEdit simpleLookupAperture;
    private DevExpress.XtraEditors.ComboBoxEdit simpleLookupFilter;
    private DevExpress.XtraEditors.ComboBoxEdit simpleLookupSpecularComponent;
    private DevExpress.XtraEditors.ComboBoxEdit simpleLookupMode;
}
