namespace AlraLioCi7510
{
  using System.ComponentModel;
  using System.Windows.Forms;

  partial class ConfigurationControl
  {
    private DevExpress.XtraEditors.CheckEdit checkGreenTileVerificationActive;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxAperture;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxFlashModes;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxLensPosition;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxMeasurementMode;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxNetProfilerMode;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxSpectrumFormat;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxUvFilter;
    private DevExpress.XtraEditors.LabelControl labelAperture;
    private DevExpress.XtraEditors.LabelControl labelCalibrationInterval;
    private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
    private DevExpress.XtraEditors.LabelControl labelControlCalibrationIntervalUnit;
    private DevExpress.XtraEditors.LabelControl labelControlPermission;
    private DevExpress.XtraEditors.LabelControl labelCustomReference;
    private DevExpress.XtraEditors.LabelControl labelDeltaEMax;
    private DevExpress.XtraEditors.LabelControl labelFlashMode;
    private DevExpress.XtraEditors.LabelControl labelGreenCalibration;
    private DevExpress.XtraEditors.LabelControl labelLensPosition;
    private DevExpress.XtraEditors.LabelControl labelMeasurementMode;
    private DevExpress.XtraEditors.LabelControl labelNetProfilerMode;
    private DevExpress.XtraEditors.LabelControl labelSpectrumFormat;
    private DevExpress.XtraEditors.LabelControl labelUvCalibration;
    private DevExpress.XtraEditors.LabelControl labelUvFilter;
    private DevExpress.XtraEditors.SimpleButton simpleButtonCalibrateUv;
    private DevExpress.XtraEditors.SimpleButton simpleButtonClearAllCustomReferences;
    private DevExpress.XtraEditors.SimpleButton simpleButtonCreateCustomReference;
    private DevExpress.XtraEditors.SpinEdit spinEditDeltaEMax;
    private DevExpress.XtraTab.XtraTabControl xtraTabControl;
    private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
    private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
    private GroupBox groupBoxUVAmount;
    private DevExpress.XtraEditors.LabelControl label1;
    private DevExpress.XtraEditors.LabelControl label2;
    private TextBox textBoxUVAmount;
    private TrackBar trackBarUVAmount;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
      this.labelMeasurementMode = new DevExpress.XtraEditors.LabelControl();
      this.labelSpectrumFormat = new DevExpress.XtraEditors.LabelControl();
      this.labelAperture = new DevExpress.XtraEditors.LabelControl();
      this.labelLensPosition = new DevExpress.XtraEditors.LabelControl();
      this.labelCalibrationInterval = new DevExpress.XtraEditors.LabelControl();
      this.labelControlCalibrationIntervalUnit = new DevExpress.XtraEditors.LabelControl();
      this.labelUvFilter = new DevExpress.XtraEditors.LabelControl();
      this.labelFlashMode = new DevExpress.XtraEditors.LabelControl();
      this.labelCustomReference = new DevExpress.XtraEditors.LabelControl();
      this.labelUvCalibration = new DevExpress.XtraEditors.LabelControl();
      this.labelNetProfilerMode = new DevExpress.XtraEditors.LabelControl();
      this.labelDeltaEMax = new DevExpress.XtraEditors.LabelControl();
      this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
      this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
      this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
      this.comboBoxNetProfilerMode = new DevExpress.XtraEditors.ComboBoxEdit();
      this.comboBoxLensPosition = new DevExpress.XtraEditors.ComboBoxEdit();
      this.comboBoxFlashModes = new DevExpress.XtraEditors.ComboBoxEdit();
      this.comboBoxMeasurementMode = new DevExpress.XtraEditors.ComboBoxEdit();
      this.comboBoxUvFilter = new DevExpress.XtraEditors.ComboBoxEdit();
      this.comboBoxAperture = new DevExpress.XtraEditors.ComboBoxEdit();
      this.comboBoxSpectrumFormat = new DevExpress.XtraEditors.ComboBoxEdit();
      this.groupBoxUVAmount = new System.Windows.Forms.GroupBox();
      this.label1 = new DevExpress.XtraEditors.LabelControl();
      this.label2 = new DevExpress.XtraEditors.LabelControl();
      this.textBoxUVAmount = new System.Windows.Forms.TextBox();
      this.trackBarUVAmount = new System.Windows.Forms.TrackBar();
      this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
      this.simpleButtonClearAllCustomReferences = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonCreateCustomReference = new DevExpress.XtraEditors.SimpleButton();
      this.checkGreenTileVerificationActive = new DevExpress.XtraEditors.CheckEdit();
      this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
      this.simpleButtonCalibrateUv = new DevExpress.XtraEditors.SimpleButton();
      this.labelGreenCalibration = new DevExpress.XtraEditors.LabelControl();
      this.spinEditDeltaEMax = new DevExpress.XtraEditors.SpinEdit();
      this.labelControlPermission = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
      this.xtraTabControl.SuspendLayout();
      this.xtraTabPage1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxNetProfilerMode.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxLensPosition.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxFlashModes.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementMode.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxUvFilter.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxAperture.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxSpectrumFormat.Properties)).BeginInit();
      this.groupBoxUVAmount.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarUVAmount)).BeginInit();
      this.xtraTabPage2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.checkGreenTileVerificationActive.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinEditDeltaEMax.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // labelMeasurementMode
      // 
      resources.ApplyResources(this.labelMeasurementMode, "labelMeasurementMode");
      this.labelMeasurementMode.Name = "labelMeasurementMode";
      // 
      // labelSpectrumFormat
      // 
      resources.ApplyResources(this.labelSpectrumFormat, "labelSpectrumFormat");
      this.labelSpectrumFormat.Name = "labelSpectrumFormat";
      // 
      // labelAperture
      // 
      resources.ApplyResources(this.labelAperture, "labelAperture");
      this.labelAperture.Name = "labelAperture";
      // 
      // labelLensPosition
      // 
      resources.ApplyResources(this.labelLensPosition, "labelLensPosition");
      this.labelLensPosition.Name = "labelLensPosition";
      // 
      // labelCalibrationInterval
      // 
      resources.ApplyResources(this.labelCalibrationInterval, "labelCalibrationInterval");
      this.labelCalibrationInterval.Name = "labelCalibrationInterval";
      // 
      // labelControlCalibrationIntervalUnit
      // 
      resources.ApplyResources(this.labelControlCalibrationIntervalUnit, "labelControlCalibrationIntervalUnit");
      this.labelControlCalibrationIntervalUnit.Name = "labelControlCalibrationIntervalUnit";
      // 
      // labelUvFilter
      // 
      resources.ApplyResources(this.labelUvFilter, "labelUvFilter");
      this.labelUvFilter.Name = "labelUvFilter";
      // 
      // labelFlashMode
      // 
      resources.ApplyResources(this.labelFlashMode, "labelFlashMode");
      this.labelFlashMode.Name = "labelFlashMode";
      // 
      // labelCustomReference
      //
      resources.ApplyResources(this.labelCustomReference, "labelCustomReference");
      this.labelCustomReference.Name = "labelCustomReference";
      // 
      // labelUvCalibration
      //
      resources.ApplyResources(this.labelUvCalibration, "labelUvCalibration");
      this.labelUvCalibration.Name = "labelUvCalibration";
      // 
      // labelNetProfilerMode
      // 
      resources.ApplyResources(this.labelNetProfilerMode, "labelNetProfilerMode");
      this.labelNetProfilerMode.Name = "labelNetProfilerMode";
      // 
      // labelDeltaEMax
      // 
      resources.ApplyResources(this.labelDeltaEMax, "labelDeltaEMax");
      this.labelDeltaEMax.Name = "labelDeltaEMax";
      // 
      // labelCalibrationRequired
      // 
      this.labelCalibrationRequired.Appearance.ForeColor = System.Drawing.Color.Red;
      this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
      resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
      this.labelCalibrationRequired.Name = "labelCalibrationRequired";
      // 
      // xtraTabControl
      // 
      resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
      this.xtraTabControl.Appearance.Options.UseBackColor = true;
      this.xtraTabControl.Name = "xtraTabControl";
      this.xtraTabControl.SelectedTabPage = this.xtraTabPage1;
      this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
      this.xtraTabPage1,
      this.xtraTabPage2});
      // 
      // xtraTabPage1
      // 
      this.xtraTabPage1.Controls.Add(this.comboBoxNetProfilerMode);
      this.xtraTabPage1.Controls.Add(this.labelNetProfilerMode);
      this.xtraTabPage1.Controls.Add(this.comboBoxLensPosition);
      this.xtraTabPage1.Controls.Add(this.comboBoxFlashModes);
      this.xtraTabPage1.Controls.Add(this.comboBoxMeasurementMode);
      this.xtraTabPage1.Controls.Add(this.comboBoxUvFilter);
      this.xtraTabPage1.Controls.Add(this.comboBoxAperture);
      this.xtraTabPage1.Controls.Add(this.comboBoxSpectrumFormat);
      this.xtraTabPage1.Controls.Add(this.labelFlashMode);
      this.xtraTabPage1.Controls.Add(this.labelUvFilter);
      this.xtraTabPage1.Controls.Add(this.labelLensPosition);
      this.xtraTabPage1.Controls.Add(this.labelAperture);
      this.xtraTabPage1.Controls.Add(this.labelSpectrumFormat);
      this.xtraTabPage1.Controls.Add(this.labelMeasurementMode);
      this.xtraTabPage1.Controls.Add(this.groupBoxUVAmount);
      this.xtraTabPage1.Name = "xtraTabPage1";
      resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
      // 
      // comboBoxNetProfilerMode
      // 
      resources.ApplyResources(this.comboBoxNetProfilerMode, "comboBoxNetProfilerMode");
      this.comboBoxNetProfilerMode.Name = "comboBoxNetProfilerMode";
      this.comboBoxNetProfilerMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxNetProfilerMode.Properties.Buttons"))))});
      this.comboBoxNetProfilerMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboBoxNetProfilerMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxNetProfilerMode_SelectedIndexChanged);
      // 
      // comboBoxLensPosition
      // 
      resources.ApplyResources(this.comboBoxLensPosition, "comboBoxLensPosition");
      this.comboBoxLensPosition.Name = "comboBoxLensPosition";
      this.comboBoxLensPosition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxLensPosition.Properties.Buttons"))))});
      this.comboBoxLensPosition.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboBoxLensPosition.SelectedIndexChanged += new System.EventHandler(this.ComboBoxLensPosition_SelectedIndexChanged);
      // 
      // comboBoxFlashModes
      // 
      resources.ApplyResources(this.comboBoxFlashModes, "comboBoxFlashModes");
      this.comboBoxFlashModes.Name = "comboBoxFlashModes";
      this.comboBoxFlashModes.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxFlashModes.Properties.Buttons"))))});
      this.comboBoxFlashModes.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboBoxFlashModes.SelectedIndexChanged += new System.EventHandler(this.ComboBoxFlashModes_SelectedIndexChanged);
      // 
      // comboBoxMeasurementMode
      // 
      resources.ApplyResources(this.comboBoxMeasurementMode, "comboBoxMeasurementMode");
      this.comboBoxMeasurementMode.Name = "comboBoxMeasurementMode";
      this.comboBoxMeasurementMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxMeasurementMode.Properties.Buttons"))))});
      this.comboBoxMeasurementMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboBoxMeasurementMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMeasurementMode_SelectedIndexChanged);
      // 
      // comboBoxUvFilter
      // 
      resources.ApplyResources(this.comboBoxUvFilter, "comboBoxUvFilter");
      this.comboBoxUvFilter.Name = "comboBoxUvFilter";
      this.comboBoxUvFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxUvFilter.Properties.Buttons"))))});
      this.comboBoxUvFilter.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboBoxUvFilter.SelectedIndexChanged += new System.EventHandler(this.ComboUvFilter_SelectedIndexChanged);
      // 
      // comboBoxAperture
      // 
      resources.ApplyResources(this.comboBoxAperture, "comboBoxAperture");
      this.comboBoxAperture.Name = "comboBoxAperture";
      this.comboBoxAperture.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxAperture.Properties.Buttons"))))});
      this.comboBoxAperture.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboBoxAperture.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAperture_SelectedIndexChanged);
      // 
      // comboBoxSpectrumFormat
      // 
      resources.ApplyResources(this.comboBoxSpectrumFormat, "comboBoxSpectrumFormat");
      this.comboBoxSpectrumFormat.Name = "comboBoxSpectrumFormat";
      this.comboBoxSpectrumFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxSpectrumFormat.Properties.Buttons"))))});
      this.comboBoxSpectrumFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboBoxSpectrumFormat.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSpectrumFormat_SelectedIndexChanged);
      // 
      // groupBoxUVAmount
      // 
      resources.ApplyResources(this.groupBoxUVAmount, "groupBoxUVAmount");
      this.groupBoxUVAmount.BackColor = System.Drawing.Color.Transparent;
      this.groupBoxUVAmount.Controls.Add(this.label1);
      this.groupBoxUVAmount.Controls.Add(this.label2);
      this.groupBoxUVAmount.Controls.Add(this.textBoxUVAmount);
      this.groupBoxUVAmount.Controls.Add(this.trackBarUVAmount);
      this.groupBoxUVAmount.Name = "groupBoxUVAmount";
      this.groupBoxUVAmount.TabStop = false;
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // textBoxUVAmount
      // 
      resources.ApplyResources(this.textBoxUVAmount, "textBoxUVAmount");
      this.textBoxUVAmount.Name = "textBoxUVAmount";
      this.textBoxUVAmount.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxUVAmount_KeyUp);
      // 
      // trackBarUVAmount
      // 
      resources.ApplyResources(this.trackBarUVAmount, "trackBarUVAmount");
      this.trackBarUVAmount.LargeChange = 20;
      this.trackBarUVAmount.Maximum = 999;
      this.trackBarUVAmount.Name = "trackBarUVAmount";
      this.trackBarUVAmount.TickFrequency = 100;
      this.trackBarUVAmount.Scroll += new System.EventHandler(this.trackBarUVAmount_Scroll);
      // 
      // xtraTabPage2
      // 
      this.xtraTabPage2.Controls.Add(this.labelUvCalibration);
      this.xtraTabPage2.Controls.Add(this.labelCustomReference);
      this.xtraTabPage2.Controls.Add(this.simpleButtonClearAllCustomReferences);
      this.xtraTabPage2.Controls.Add(this.simpleButtonCreateCustomReference);
      this.xtraTabPage2.Controls.Add(this.checkGreenTileVerificationActive);
      this.xtraTabPage2.Controls.Add(this.comboBoxCalibrationInterval);
      this.xtraTabPage2.Controls.Add(this.labelDeltaEMax);
      this.xtraTabPage2.Controls.Add(this.simpleButtonCalibrateUv);
      this.xtraTabPage2.Controls.Add(this.labelGreenCalibration);
      this.xtraTabPage2.Controls.Add(this.spinEditDeltaEMax);
      this.xtraTabPage2.Controls.Add(this.labelControlCalibrationIntervalUnit);
      this.xtraTabPage2.Controls.Add(this.labelCalibrationInterval);
      this.xtraTabPage2.Name = "xtraTabPage2";
      resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
      // 
      // simpleButtonClearAllCustomReferences
      // 
      resources.ApplyResources(this.simpleButtonClearAllCustomReferences, "simpleButtonClearAllCustomReferences");
      this.simpleButtonClearAllCustomReferences.Name = "simpleButtonClearAllCustomReferences";
      this.simpleButtonClearAllCustomReferences.Click += new System.EventHandler(this.ClearAllCustomReferences_Click);
      // 
      // simpleButtonCreateCustomReference
      // 
      resources.ApplyResources(this.simpleButtonCreateCustomReference, "simpleButtonCreateCustomReference");
      this.simpleButtonCreateCustomReference.Name = "simpleButtonCreateCustomReference";
      this.simpleButtonCreateCustomReference.Click += new System.EventHandler(this.CreateCustomReferenceButton_Click);
      // 
      // checkGreenTileVerificationActive
      // 
      resources.ApplyResources(this.checkGreenTileVerificationActive, "checkGreenTileVerificationActive");
      this.checkGreenTileVerificationActive.Name = "checkGreenTileVerificationActive";
      this.checkGreenTileVerificationActive.Properties.Caption = resources.GetString("checkGreenTileVerificationActive.Properties.Caption");
      this.checkGreenTileVerificationActive.CheckedChanged += new System.EventHandler(this.CheckGreenTileVerificationActive_CheckedChanged);
      // 
      // comboBoxCalibrationInterval
      // 
      resources.ApplyResources(this.comboBoxCalibrationInterval, "comboBoxCalibrationInterval");
      this.comboBoxCalibrationInterval.Name = "comboBoxCalibrationInterval";
      this.comboBoxCalibrationInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxCalibrationInterval.Properties.Buttons"))))});
      this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatString = "##0";
      this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.comboBoxCalibrationInterval.Properties.EditFormat.FormatString = "##0";
      this.comboBoxCalibrationInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.comboBoxCalibrationInterval.SelectedIndexChanged += new System.EventHandler(this.ComboBoxCalibrationInterval_SelectedIndexChanged);
      this.comboBoxCalibrationInterval.EditValueChanged += new System.EventHandler(this.ComboBoxCalibrationInterval_EditValueChanged);
      // 
      // simpleButtonCalibrateUv
      // 
      resources.ApplyResources(this.simpleButtonCalibrateUv, "simpleButtonCalibrateUv");
      this.simpleButtonCalibrateUv.Name = "simpleButtonCalibrateUv";
      this.simpleButtonCalibrateUv.Click += new System.EventHandler(this.SimpleButtonCalibrateUv_Click);
      // 
      // labelGreenCalibration
      // 
      this.labelGreenCalibration.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelGreenCalibration.Appearance.Font")));
      this.labelGreenCalibration.Appearance.Options.UseFont = true;
      resources.ApplyResources(this.labelGreenCalibration, "labelGreenCalibration");
      this.labelGreenCalibration.Name = "labelGreenCalibration";
      // 
      // spinEditDeltaEMax
      // 
      resources.ApplyResources(this.spinEditDeltaEMax, "spinEditDeltaEMax");
      this.spinEditDeltaEMax.Name = "spinEditDeltaEMax";
      this.spinEditDeltaEMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton()});
      this.spinEditDeltaEMax.Properties.DisplayFormat.FormatString = "0.#";
      this.spinEditDeltaEMax.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.spinEditDeltaEMax.Properties.EditFormat.FormatString = "0.#";
      this.spinEditDeltaEMax.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.spinEditDeltaEMax.Properties.Increment = new decimal(new int[] {
      1,
      0,
      0,
      65536});
      this.spinEditDeltaEMax.Properties.MaxValue = new decimal(new int[] {
      1,
      0,
      0,
      0});
      this.spinEditDeltaEMax.Properties.MinValue = new decimal(new int[] {
      1,
      0,
      0,
      65536});
      this.spinEditDeltaEMax.EditValueChanged += new System.EventHandler(this.SpinEditDeltaEMax_EditValueChanged);
      // 
      // labelControlPermission
      // 
      resources.ApplyResources(this.labelControlPermission, "labelControlPermission");
      this.labelControlPermission.Appearance.ForeColor = System.Drawing.Color.Red;
      this.labelControlPermission.Appearance.Options.UseForeColor = true;
      this.labelControlPermission.Appearance.Options.UseTextOptions = true;
      this.labelControlPermission.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this.labelControlPermission.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this.labelControlPermission.Name = "labelControlPermission";
      // 
      // ConfigurationControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.labelControlPermission);
      this.Controls.Add(this.labelCalibrationRequired);
      this.Controls.Add(this.xtraTabControl);
      this.Name = "ConfigurationControl";
      this.Load += new System.EventHandler(this.ConfigurationControl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
      this.xtraTabControl.ResumeLayout(false);
      this.xtraTabPage1.ResumeLayout(false);
      this.xtraTabPage1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxNetProfilerMode.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxLensPosition.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxFlashModes.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementMode.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxUvFilter.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxAperture.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxSpectrumFormat.Properties)).EndInit();
      this.groupBoxUVAmount.ResumeLayout(false);
      this.groupBoxUVAmount.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarUVAmount)).EndInit();
      this.xtraTabPage2.ResumeLayout(false);
      this.xtraTabPage2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.checkGreenTileVerificationActive.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinEditDeltaEMax.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
} // namespace AlraLioCi7510
