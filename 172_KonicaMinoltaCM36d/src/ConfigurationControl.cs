/*
 * A DevExpress settings panel that edits the first row of a Cm36dConfig dataset. On Load it asks
 * the hosting form's driver for the instrument type. It then fills each combo box with the choices
 * for that type and selects the stored value, or a default when the column is null. Selection
 * handlers write the chosen value, or its Id, straight back into the row, so the row always holds
 * the latest edit. The calibration interval goes through SetCalibrationInterval, which also
 * refreshes the calibration-required warning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors.Repository;
using KonicaMinoltaCmSdk;

namespace KonicaMinoltaCM36d {
  public class ConfigurationControl : ConfigurationControlBase {
    readonly Cm36dConfig configuration;
    InstrumentType instrumentType;

    private IContainer components;
    private DevExpress.XtraEditors.LabelControl labelSpectrumFormat;
    private DevExpress.XtraEditors.LabelControl labelMeasurementArea;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxSpectrumFormat;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxMeasurementArea;
    private DevExpress.XtraEditors.LabelControl labelCalibrationInterval;
    private DevExpress.XtraEditors.LabelControl labelControlCalibrationIntervalUnit;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
    private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
    private DevExpress.XtraEditors.LabelControl labelComPort;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
    private DevExpress.XtraEditors.LabelControl labelSpecularComponent;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxSpecularComponent;

    public ConfigurationControl(DataSet configuration) {
      InitializeComponent();
      // The `as` cast leaves this field null for any DataSet that is not a Cm36dConfig, and every
      // row access below reads through it.
      this.configuration = configuration as Cm36dConfig;
    }

    public override DataSet ConfigurationDS {
      get {
        return configuration;
      }
    }

    /// <summary>
    /// All reads and writes target row 0, so the Configuration table must already contain at least
    /// one row when the control loads.
    /// </summary>
    Cm36dConfig.ConfigurationRow ConfigurationRow {
      get {
        return configuration.Configuration[0];
      }
    }

    void ConfigurationControl_Load(object sender, EventArgs e) {
      Enabled = true;
      // The instrument type must be set before InitializeGeneralTab, because the specular,
      // spectrum-format and area lists are built from it.
      instrumentType = CurrentDriver().InstrumentType;
      InitializeGeneralTab();
    }

    void InitializeGeneralTab() {
      InitializeComPort();
      InitializeCalibrationInterval();
      InitializeSpecularComponent();
      InitializeSpectrumFormat();
      InitializeMeasurementArea();
    }

    void InitializeComPort() {
      var comPorts = ComPortService.GetComPortsAsStrings(true);
      comboBoxEditComPort.Properties.Items.Clear();
      comboBoxEditComPort.Properties.Items.AddRange(comPorts.ToArray());
      // "Auto" is inserted after the detected ports so it is always the first entry, and it is
      // also what a null ComPort column displays.
      comboBoxEditComPort.Properties.Items.Insert(0, "Auto");
      comboBoxEditComPort.EditValue = ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort;
    }

    void InitializeCalibrationInterval() {
      var calibrationInterval = CalibrationInterval.CompatibleElements();
      // A stored interval missing from the compatible list is appended so it can still be shown
      // and selected; Sort then puts it in order among the standard values.
      if (!ConfigurationRow.IsCalibrationIntervalNull() && !calibrationInterval.Contains(ConfigurationRow.CalibrationInterval)) calibrationInterval.Add(ConfigurationRow.CalibrationInterval);
      calibrationInterval.Sort();
      comboBoxCalibrationInterval.Properties.Items.AddRange(calibrationInterval);
      comboBoxCalibrationInterval.SelectedItem = ConfigurationRow.IsCalibrationIntervalNull() ? CalibrationInterval.Default() : ConfigurationRow.CalibrationInterval;
      UpdateGuiCalibrationRequired();
    }

    void InitializeSpecularComponent() {
      comboBoxSpecularComponent.Properties.Items.AddRange(MeasurementConditionScie.CompatibleElements(instrumentType));
      comboBoxSpecularComponent.SelectedItem = ConfigurationRow.IsSpecularComponentNull() ? MeasurementConditionScie.Default(instrumentType) : MeasurementConditionScie.FromIdOrDefault(ConfigurationRow.SpecularComponent, instrumentType);
      // With one choice or none there is nothing to pick, so the combo is disabled; the same rule
      // applies to spectrum format and measurement area.
      comboBoxSpecularComponent.Enabled = comboBoxSpecularComponent.Properties.Items.Count > 1;
    }

    void InitializeSpectrumFormat() {
      comboBoxSpectrumFormat.Properties.Items.AddRange(MeasurementSpectrumFormat.CompatibleElements(instrumentType));
      comboBoxSpectrumFormat.SelectedItem = ConfigurationRow.IsSpectrumFormatNull() ? MeasurementSpectrumFormat.Default(instrumentType) : MeasurementSpectrumFormat.FromIdOrDefault(ConfigurationRow.SpectrumFormat, instrumentType);
      comboBoxSpectrumFormat.Enabled = comboBoxSpectrumFormat.Properties.Items.Count > 1;
    }

    void InitializeMeasurementArea() {
      comboBoxMeasurementArea.Properties.Items.AddRange(MeasurementArea.CompatibleElements(instrumentType));
      comboBoxMeasurementArea.SelectedItem = ConfigurationRow.IsMeasurementAreaNull() ? MeasurementArea.Default(instrumentType) : MeasurementArea.FromIdOrDefault(ConfigurationRow.MeasurementArea, instrumentType);
      comboBoxMeasurementArea.Enabled = comboBoxMeasurementArea.Properties.Items.Count > 1;
    }

    KonicaMinoltaCm36dSpectroDriver CurrentDriver() {
      // Returns null when the form does not implement IHasSpectroDriverForm or its driver is not a
      // KonicaMinoltaCm36dSpectroDriver.
      return (FindForm() as IHasSpectroDriverForm)?.Driver as KonicaMinoltaCm36dSpectroDriver;
    }

    protected override void Dispose(bool disposing) {
      if (disposing) components?.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// The red label is shown only while the driver's static check reports that the current row
    /// needs calibration.
    /// </summary>
    public void UpdateGuiCalibrationRequired() {
      var calibrationRequired = KonicaMinoltaCm36dSpectroDriver.IsCalibrationRequired(ConfigurationRow);
      labelCalibrationRequired.Visible = calibrationRequired;
    }

    /// <summary>
    /// Both SelectedIndexChanged and EditValueChanged call this, so the same value can arrive
    /// twice. The equality check skips the repeated write and refresh. Empty or non-integer text is
    /// ignored, including numbers beyond the int range that TryParse rejects. A typed "-30" is
    /// stored as 30.
    /// </summary>
    void SetCalibrationInterval() {
      var text = comboBoxCalibrationInterval.EditValue?.ToString();
      if (string.IsNullOrEmpty(text)) return;
      if (!int.TryParse(text, out var parsedInterval)) return;
      var calibrationInterval = Math.Abs(parsedInterval);
      if (!ConfigurationRow.IsCalibrationIntervalNull() && calibrationInterval == ConfigurationRow.CalibrationInterval) return;
      ConfigurationRow.CalibrationInterval = calibrationInterval;
      UpdateGuiCalibrationRequired();
    }

    void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e) {
      // The displayed string is stored as is, so choosing the first entry writes "Auto" into the
      // row rather than null.
      ConfigurationRow.ComPort = comboBoxEditComPort.EditValue.ToString();
    }

    void comboBoxCalibrationInterval_SelectedIndexChanged(object sender, EventArgs e) {
      SetCalibrationInterval();
    }

    void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e) {
      SetCalibrationInterval();
    }

    private void comboBoxSpecularComponent_SelectedIndexChanged(object sender, EventArgs e) {
      // EditValue holds the list element itself, so it is cast back to its type and only its Id is
      // persisted; the two handlers below do the same.
      ConfigurationRow.SpecularComponent = ((MeasurementConditionScie) comboBoxSpecularComponent.EditValue).Id;
    }

    void ComboBoxSpectrumFormat_SelectedIndexChanged(object sender, EventArgs e) {
      ConfigurationRow.SpectrumFormat = ((MeasurementSpectrumFormat) comboBoxSpectrumFormat.EditValue).Id;
    }

    void ComboBoxMeasurementArea_SelectedIndexChanged(object sender, EventArgs e) {
      ConfigurationRow.MeasurementArea = ((MeasurementArea) comboBoxMeasurementArea.EditValue).Id;
    }

    /// <summary>
    /// Text and layout come from the localized resources. The Load handler is attached here, so the
    /// lists are filled only when the control first loads, after it has a parent form.
    /// </summary>
    void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigurationControl));
      this.labelSpectrumFormat = new DevExpress.XtraEditors.LabelControl();
      this.labelMeasurementArea = new DevExpress.XtraEditors.LabelControl();
      this.comboBoxSpectrumFormat = new DevExpress.XtraEditors.ComboBoxEdit();
      this.comboBoxMeasurementArea = new DevExpress.XtraEditors.ComboBoxEdit();
      this.labelCalibrationInterval = new DevExpress.XtraEditors.LabelControl();
      this.labelControlCalibrationIntervalUnit = new DevExpress.XtraEditors.LabelControl();
      this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
      this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
      this.labelComPort = new DevExpress.XtraEditors.LabelControl();
      this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
      this.labelSpecularComponent = new DevExpress.XtraEditors.LabelControl();
      this.comboBoxSpecularComponent = new DevExpress.XtraEditors.ComboBoxEdit();
      ((System.ComponentModel.ISupportInitialize) (this.comboBoxSpectrumFormat.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize) (this.comboBoxMeasurementArea.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize) (this.comboBoxCalibrationInterval.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize) (this.comboBoxEditComPort.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize) (this.comboBoxSpecularComponent.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // labelSpectrumFormat
      // 
      resources.ApplyResources(this.labelSpectrumFormat, "labelSpectrumFormat");
      this.labelSpectrumFormat.Appearance.Options.UseTextOptions = true;
      this.labelSpectrumFormat.Name = "labelSpectrumFormat";
      // 
      // labelMeasurementArea
      // 
      resources.ApplyResources(this.labelMeasurementArea, "labelMeasurementArea");
      this.labelMeasurementArea.Appearance.Options.UseTextOptions = true;
      this.labelMeasurementArea.Name = "labelMeasurementArea";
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
      // comboBoxMeasurementArea
      // 
      resources.ApplyResources(this.comboBoxMeasurementArea, "comboBoxMeasurementArea");
      this.comboBoxMeasurementArea.Name = "comboBoxMeasurementArea";
      this.comboBoxMeasurementArea.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxMeasurementArea.Properties.Buttons"))))});
      this.comboBoxMeasurementArea.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboBoxMeasurementArea.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMeasurementArea_SelectedIndexChanged);
      // 
      // labelCalibrationInterval
      // 
      resources.ApplyResources(this.labelCalibrationInterval, "labelCalibrationInterval");
      this.labelCalibrationInterval.Appearance.Options.UseTextOptions = true;
      this.labelCalibrationInterval.Name = "labelCalibrationInterval";
      // 
      // labelControlCalibrationIntervalUnit
      // 
      resources.ApplyResources(this.labelControlCalibrationIntervalUnit, "labelControlCalibrationIntervalUnit");
      this.labelControlCalibrationIntervalUnit.Name = "labelControlCalibrationIntervalUnit";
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
      this.comboBoxCalibrationInterval.SelectedIndexChanged += new System.EventHandler(this.comboBoxCalibrationInterval_SelectedIndexChanged);
      this.comboBoxCalibrationInterval.EditValueChanged += new System.EventHandler(this.comboBoxCalibrationInterval_EditValueChanged);
      // 
      // labelCalibrationRequired
      // 
      this.labelCalibrationRequired.Appearance.ForeColor = System.Drawing.Color.Red;
      this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
      resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
      this.labelCalibrationRequired.Name = "labelCalibrationRequired";
      // 
      // labelComPort
      // 
      this.labelComPort.Appearance.Options.UseTextOptions = true;
      resources.ApplyResources(this.labelComPort, "labelComPort");
      this.labelComPort.Name = "labelComPort";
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
      // labelSpecularComponent
      // 
      resources.ApplyResources(this.labelSpecularComponent, "labelSpecularComponent");
      this.labelSpecularComponent.Appearance.Options.UseTextOptions = true;
      this.labelSpecularComponent.Name = "labelSpecularComponent";
      // 
      // comboBoxSpecularComponent
      // 
      resources.ApplyResources(this.comboBoxSpecularComponent, "comboBoxSpecularComponent");
      this.comboBoxSpecularComponent.Name = "comboBoxSpecularComponent";
      this.comboBoxSpecularComponent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxSpecularComponent.Properties.Buttons"))))});
      this.comboBoxSpecularComponent.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboBoxSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.comboBoxSpecularComponent_SelectedIndexChanged);
      // 
      // ConfigurationControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.comboBoxSpecularComponent);
      this.Controls.Add(this.labelSpecularComponent);
      this.Controls.Add(this.labelComPort);
      this.Controls.Add(this.comboBoxEditComPort);
      this.Controls.Add(this.labelSpectrumFormat);
      this.Controls.Add(this.labelMeasurementArea);
      this.Controls.Add(this.labelCalibrationRequired);
      this.Controls.Add(this.comboBoxSpectrumFormat);
      this.Controls.Add(this.comboBoxCalibrationInterval);
      this.Controls.Add(this.comboBoxMeasurementArea);
      this.Controls.Add(this.labelControlCalibrationIntervalUnit);
      this.Controls.Add(this.labelCalibrationInterval);
      this.Name = "ConfigurationControl";
      this.Load += new System.EventHandler(this.ConfigurationControl_Load);
      ((System.ComponentModel.ISupportInitialize) (this.comboBoxSpectrumFormat.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize) (this.comboBoxMeasurementArea.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize) (this.comboBoxCalibrationInterval.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize) (this.comboBoxEditComPort.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize) (this.comboBoxSpecularComponent.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
