/*
 * Edits the first Configuration row of a spectrometer settings DataSet through DevExpress and
 * WinForms editors: COM port, reflectance or transmission mode, specular component, measurement
 * spot, wavelength count, UV amount and calibration interval. The constructor keeps the DataSet
 * and a permission validator. Load fills the choice lists, copies the row into the editors and
 * enables the calibration-interval and wavelength editors only for users with the
 * critical-settings permission. Each change handler writes straight back to row 0, and most then
 * call UpdateGuiCalibrationRequired, which asks TortaViaSpectroDriver whether a calibration is
 * needed and refreshes the warning label and the read-only aperture display.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using System;
using System.Linq;
using System.Windows.Forms;
using TrackBar = System.Windows.Forms.TrackBar;
using System.Diagnostics.CodeAnalysis;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Permissions;

namespace TortaVia
{
  [SuppressMessage("ReSharper", "InconsistentlySynchronizedField", Justification = "<Pending>")]
  public class ConfigurationControl : Selratia.Spectrometer.Windows.OnTheWayOut.UI.ConfigurationControlBase
  {
    /// <summary>
    /// Set by an as-cast, so it must be a TortaViaConfigDS holding at least one Configuration row.
    /// Every handler reads and writes row 0 and no other row.
    /// </summary>
    private readonly TortaViaConfigDS configuration;
    private readonly ISpectrometerColibriPermissionValidator permissionValidator;

    #region +++ constructor +++

    public ConfigurationControl(System.Data.DataSet configuration, ISpectrometerColibriPermissionValidator aPermissionValidator)
    {
      permissionValidator = aPermissionValidator;
      this.InitializeComponent();
      this.configuration = configuration as TortaViaConfigDS;
    }

    /// <summary>
    /// Returns the same instance the handlers edit, so callers see each change as soon as it is
    /// made, with no separate save step here.
    /// </summary>
    public override System.Data.DataSet ConfigurationDS
    {
      get { return this.configuration; }
    }

    #endregion

    #region +++ events handling +++

    /// <summary>
    /// Item lists are filled before any EditValue is assigned further down, so each stored value
    /// can match an existing item.
    /// </summary>
    private void ConfigurationControl_Load(object sender, EventArgs e)
    {
      //fill port combobox with hardware-available com ports
      string[] lComPorts = ComPortService.GetComPortsAsStrings(false);
      this.comboBoxComPort.Properties.Items.Clear();
      this.comboBoxComPort.Properties.Items.AddRange(lComPorts.ToArray());

      //measurement mode
      this.radioGroupMeasurementMode.Properties.Items.AddRange(new RadioGroupItem[] {
        new RadioGroupItem(true, TextRes.RADIOBUTTON_REFL),
        new RadioGroupItem(false, TextRes.RADIOBUTTON_TRANS),
      });

      //specular component include
      this.radioGroupSpecularComponent.Properties.Items.AddRange(new RadioGroupItem[] {
        new RadioGroupItem(0, TextRes.RADIOBUTTON_SCI),
        new RadioGroupItem(1, TextRes.RADIOBUTTON_SCE),
      });

      //aperture setting
      this.radioGroupAperture.Properties.Items.AddRange(new RadioGroupItem[] {
        new RadioGroupItem("LAV", TextRes.RADIOBUTTON_LAV),
        new RadioGroupItem("MAV", TextRes.RADIOBUTTON_MAV),
        new RadioGroupItem("SAV", TextRes.RADIOBUTTON_SAV),
      });
      // Display only: no change handler is wired for this group. Its value is refreshed from the
      // row by UpdateGuiCalibrationRequired.
      this.radioGroupAperture.Enabled = false;

      //measurement spot setting
      this.radioGroupMeasurementSpot.Properties.Items.AddRange(new RadioGroupItem[] {
        new RadioGroupItem("LAV", TextRes.RADIOBUTTON_LAV),
        new RadioGroupItem("MAV", TextRes.RADIOBUTTON_MAV),
        new RadioGroupItem("SAV", TextRes.RADIOBUTTON_SAV),
      });

      //Wavelength
      this.radioGroupWavelengths.Properties.Items.AddRange(new RadioGroupItem[] {
        new RadioGroupItem(31, TextRes.RADIOBUTTON_WAVELENGTH_31),
        new RadioGroupItem(36, TextRes.RADIOBUTTON_WAVELENGTH_36),
      });

      //calibration interval
      TortaViaConfigDS.ConfigurationRow lConfigRow = this.configuration.Configuration[0];
      // The stored interval is listed first, then 4, 8 and 24 without a duplicate. For example,
      // stored 8 gives 8, 4, 24, and stored 12 gives 12, 4, 8, 24.
      this.comboBoxCalibrationInterval.Properties.Items.Add(lConfigRow.CalibrationInterval);
      foreach (int value in new[] { 4, 8, 24 })
      {
        if (value != lConfigRow.CalibrationInterval)
        {
          this.comboBoxCalibrationInterval.Properties.Items.Add(value);
        }
      }

      //bind controls to configuration values
      this.trackBarUVAmount.Value = lConfigRow.UVAmount;
      // The row and slider hold 0–999, and integer division turns that into a percent, so 555
      // shows as "55". 999 would show "99", which is why the next check shows "100" instead.
      this.textBoxUVAmount.Text = Convert.ToString(lConfigRow.UVAmount / 10);
      if (999 == lConfigRow.UVAmount)
      {
        this.textBoxUVAmount.Text = "100";
      }
      // Keeps the stored port if no ports were found or if it is among them. Otherwise the first
      // available port is selected, for example stored "COM7" with ports {"COM3","COM4"} selects
      // "COM3".
      if (lComPorts.Length == 0 || Array.IndexOf(lComPorts, lConfigRow.ComPort) != -1)
      {
        this.comboBoxComPort.EditValue = lConfigRow.ComPort;
      }
      else
      {
        this.comboBoxComPort.EditValue = lComPorts[0];
      }

      this.radioGroupMeasurementMode.EditValue = lConfigRow.isReflectance;
      this.radioGroupSpecularComponent.EditValue = lConfigRow.SpecularComponent;
      this.radioGroupAperture.EditValue = lConfigRow.Aperture;
      this.radioGroupMeasurementSpot.EditValue = lConfigRow.MeasurementSpot;
      this.radioGroupWavelengths.EditValue = lConfigRow.Wavelengths;
      this.comboBoxCalibrationInterval.EditValue = lConfigRow.CalibrationInterval;

      // Calibration is performed on selected measurement area which is fully configurable
      // therefore only measurement aperture is displayed here
      UpdateGuiCalibrationRequired();

      // Only the calibration-interval group and the wavelength choice are gated. The other editors
      // stay enabled whatever the permission.
      bool lEnableEdit = this.permissionValidator.HasColibriPermission(Permission.EditCriticalInstrumentSettings);
      this.groupBoxCalibInterval.Enabled = lEnableEdit;
      this.radioGroupWavelengths.Enabled = lEnableEdit;
    }

    private void comboBoxComPort_SelectedValueChanged(object sender, EventArgs e)
    {
      // Reads Text rather than EditValue. Typing is disabled on this combo, so the text always
      // comes from the list or from the value set in Load.
      this.configuration.Configuration[0].ComPort = this.comboBoxComPort.Text;
    }

    private void radioGroupSpecularComponent_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.configuration.Configuration[0].SpecularComponent = (int)this.radioGroupSpecularComponent.EditValue;
      this.UpdateGuiCalibrationRequired();
    }

    private void radioGroupMeasurementSpot_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.configuration.Configuration[0].MeasurementSpot = (string)this.radioGroupMeasurementSpot.EditValue;
      this.UpdateGuiCalibrationRequired();
    }

    private void radioGroupMeasurementMode_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The row is updated before EnableDisableControls runs, because that method reads
      // isReflectance from the row and not from the editor.
      this.configuration.Configuration[0].isReflectance = (bool)this.radioGroupMeasurementMode.EditValue;
      this.UpdateGuiCalibrationRequired();
      EnableDisableControls();
    }

    private void radioGroupWavelengths_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.configuration.Configuration[0].Wavelengths = (int)this.radioGroupWavelengths.EditValue;
      this.UpdateGuiCalibrationRequired();
    }

    private void trackBarUVAmount_Scroll(object sender, EventArgs e)
    {
      configuration.Configuration[0].UVAmount = this.trackBarUVAmount.Value;
      // Uses the same 0–999 to percent mapping as Load, so slider and text stay consistent.
      this.textBoxUVAmount.Text = Convert.ToString(this.trackBarUVAmount.Value / 10);
      if (999 == this.trackBarUVAmount.Value)
      {
        this.textBoxUVAmount.Text = "100";
      }
    }

    /// <summary>
    /// Clamps the typed percent to 0–100 and rewrites the text, then scales it back to the slider
    /// range. For example, "150" becomes 100 and then 1000, which is capped to 999. Unparsable text
    /// such as "abc" leaves lPercent at 0, so the text, slider and row all become 0.
    /// </summary>
    private void textBoxUVAmount_KeyUp(object sender, KeyEventArgs e)
    {
      int lPercent;
      if (int.TryParse(this.textBoxUVAmount.Text, out lPercent))
      {
        if (lPercent >= 100)
        {
          lPercent = 100;
        }
        if (lPercent < 0)
        {
          lPercent = 0;
        }
        this.textBoxUVAmount.Text = Convert.ToString(lPercent);
      }
      else
      {
        this.textBoxUVAmount.Text = "0";
      }

      // Rewriting Text moves the caret, so it is put back at the end to let typing continue.
      this.textBoxUVAmount.SelectionStart = this.textBoxUVAmount.Text.Length;

      // The cap is needed because the slider Maximum is 999 and 100 × 10 would be out of range.
      lPercent = lPercent * 10;
      if (lPercent > 999)
      {
        lPercent = 999;
      }

      this.trackBarUVAmount.Value = lPercent;
      this.configuration.Configuration[0].UVAmount = lPercent;
    }

    /// <summary>
    /// The measurement area, specular and UV amount groups apply only to reflectance, so they are
    /// disabled in transmission mode.
    /// </summary>
    private void EnableDisableControls()
    {
      // enable such controls which are necessary for reflection measurements
      this.groupBoxMeasurementArea.Enabled = configuration.Configuration[0].isReflectance;
      this.groupBoxSpecular.Enabled = configuration.Configuration[0].isReflectance;
      this.groupBoxUVAmount.Enabled = configuration.Configuration[0].isReflectance;
    }

    /// <summary>
    /// Calibration need is decided by the driver from the whole row. This is why every handler that
    /// changes a setting calls this method after writing to the row.
    /// </summary>
    private void UpdateGuiCalibrationRequired()
    {
      TortaViaConfigDS.ConfigurationRow config = configuration.Configuration[0];

      bool lIsCalRequired = TortaViaSpectroDriver.IsCalibrationRequired(config);
      this.labelCalibrationRequired.Visible = lIsCalRequired;
      // Aperture is re-read from the row on each refresh, so the disabled display follows whatever
      // value the row holds.
      this.radioGroupAperture.EditValue = config.Aperture;
    }

    /// <summary>
    /// The success flag is not used. Any connection check just triggers a refresh of the
    /// calibration state.
    /// </summary>
    internal void PostCheckConnection(bool success)
    {
      this.UpdateGuiCalibrationRequired();
    }

    private void comboBoxCalibrationInterval_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.SetCalibrationInterval();
    }

    private void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e)
    {
      this.SetCalibrationInterval();
    }

    /// <summary>
    /// Both the SelectedIndexChanged and EditValueChanged handlers call this method, so it can run
    /// twice for one change. The equality check means the row is written and the display refreshed
    /// only once.
    /// </summary>
    private void SetCalibrationInterval()
    {
      // EditValue can be a boxed int from the list or typed text, and Convert.ToString handles
      // both. A null EditValue gives an empty string, which is ignored.
      string lText = Convert.ToString(this.comboBoxCalibrationInterval.EditValue);
      int lInterval;
      if (!string.IsNullOrEmpty(lText) && int.TryParse(lText, out lInterval))
      {
        if (lInterval != this.configuration.Configuration[0].CalibrationInterval)
        {
          // The sign is removed after the comparison. So typed "-8" against a stored 8 counts as a
          // change and stores 8 again, which is harmless.
          lInterval = Math.Abs(lInterval);
          this.configuration.Configuration[0].CalibrationInterval = lInterval;
          this.UpdateGuiCalibrationRequired();
        }
      }
    }

    #endregion

    #region Windows Form Designer generated code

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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
      this.groupBoxComPort = new DevExpress.XtraEditors.GroupControl();
      this.comboBoxComPort = new DevExpress.XtraEditors.ComboBoxEdit();
      this.groupBoxSpecular = new DevExpress.XtraEditors.GroupControl();
      this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
      this.groupBoxMeasurementArea = new DevExpress.XtraEditors.GroupControl();
      this.radioGroupAperture = new DevExpress.XtraEditors.RadioGroup();
      this.radioGroupMeasurementSpot = new DevExpress.XtraEditors.RadioGroup();
      this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.groupBoxUVAmount = new DevExpress.XtraEditors.GroupControl();
      this.label2 = new DevExpress.XtraEditors.LabelControl();
      this.label1 = new DevExpress.XtraEditors.LabelControl();
      this.textBoxUVAmount = new System.Windows.Forms.TextBox();
      this.trackBarUVAmount = new System.Windows.Forms.TrackBar();
      this.groupBoxMeasurementMode = new DevExpress.XtraEditors.GroupControl();
      this.radioGroupMeasurementMode = new DevExpress.XtraEditors.RadioGroup();
      this.groupBoxCalibInterval = new DevExpress.XtraEditors.GroupControl();
      this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
      this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.groupBoxWavelengths = new DevExpress.XtraEditors.GroupControl();
      this.radioGroupWavelengths = new DevExpress.XtraEditors.RadioGroup();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxComPort.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecular)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxMeasurementArea)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupMeasurementSpot.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxUVAmount)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarUVAmount)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxMeasurementMode)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupMeasurementMode.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxWavelengths)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBoxComPort
      // 
      resources.ApplyResources(this.groupBoxComPort, "groupBoxComPort");
      this.groupBoxComPort.Controls.Add(this.comboBoxComPort);
      this.groupBoxComPort.Name = "groupBoxComPort";
      // 
      // comboBoxComPort
      // 
      resources.ApplyResources(this.comboBoxComPort, "comboBoxComPort");
      this.comboBoxComPort.Name = "comboBoxComPort";
      this.comboBoxComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxComPort.Properties.Buttons"))))});
      this.comboBoxComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboBoxComPort.SelectedValueChanged += new System.EventHandler(this.comboBoxComPort_SelectedValueChanged);
      // 
      // groupBoxSpecular
      // 
      resources.ApplyResources(this.groupBoxSpecular, "groupBoxSpecular");
      this.groupBoxSpecular.Controls.Add(this.radioGroupSpecularComponent);
      this.groupBoxSpecular.Name = "groupBoxSpecular";
      // 
      // radioGroupSpecularComponent
      // 
      resources.ApplyResources(this.radioGroupSpecularComponent, "radioGroupSpecularComponent");
      this.radioGroupSpecularComponent.Name = "radioGroupSpecularComponent";
      this.radioGroupSpecularComponent.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupSpecularComponent.Properties.Appearance.BackColor")));
      this.radioGroupSpecularComponent.Properties.Appearance.Options.UseBackColor = true;
      this.radioGroupSpecularComponent.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.radioGroupSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.radioGroupSpecularComponent_SelectedIndexChanged);
      // 
      // groupBoxMeasurementArea
      // 
      resources.ApplyResources(this.groupBoxMeasurementArea, "groupBoxMeasurementArea");
      this.groupBoxMeasurementArea.Controls.Add(this.radioGroupAperture);
      this.groupBoxMeasurementArea.Controls.Add(this.radioGroupMeasurementSpot);
      this.groupBoxMeasurementArea.Controls.Add(this.labelControl3);
      this.groupBoxMeasurementArea.Controls.Add(this.labelControl1);
      this.groupBoxMeasurementArea.Name = "groupBoxMeasurementArea";
      // 
      // radioGroupAperture
      // 
      resources.ApplyResources(this.radioGroupAperture, "radioGroupAperture");
      this.radioGroupAperture.Name = "radioGroupAperture";
      this.radioGroupAperture.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupAperture.Properties.Appearance.BackColor")));
      this.radioGroupAperture.Properties.Appearance.Options.UseBackColor = true;
      this.radioGroupAperture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      // 
      // radioGroupMeasurementSpot
      // 
      resources.ApplyResources(this.radioGroupMeasurementSpot, "radioGroupMeasurementSpot");
      this.radioGroupMeasurementSpot.Name = "radioGroupMeasurementSpot";
      this.radioGroupMeasurementSpot.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupMeasurementSpot.Properties.Appearance.BackColor")));
      this.radioGroupMeasurementSpot.Properties.Appearance.Options.UseBackColor = true;
      this.radioGroupMeasurementSpot.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.radioGroupMeasurementSpot.SelectedIndexChanged += new System.EventHandler(this.radioGroupMeasurementSpot_SelectedIndexChanged);
      // 
      // labelControl3
      // 
      resources.ApplyResources(this.labelControl3, "labelControl3");
      this.labelControl3.Name = "labelControl3";
      // 
      // labelControl1
      // 
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // groupBoxUVAmount
      // 
      resources.ApplyResources(this.groupBoxUVAmount, "groupBoxUVAmount");
      this.groupBoxUVAmount.Controls.Add(this.label2);
      this.groupBoxUVAmount.Controls.Add(this.label1);
      this.groupBoxUVAmount.Controls.Add(this.textBoxUVAmount);
      this.groupBoxUVAmount.Controls.Add(this.trackBarUVAmount);
      this.groupBoxUVAmount.Name = "groupBoxUVAmount";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // textBoxUVAmount
      // 
      resources.ApplyResources(this.textBoxUVAmount, "textBoxUVAmount");
      this.textBoxUVAmount.Name = "textBoxUVAmount";
      this.textBoxUVAmount.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxUVAmount_KeyUp);
      // 
      // trackBarUVAmount
      // 
      this.trackBarUVAmount.LargeChange = 20;
      resources.ApplyResources(this.trackBarUVAmount, "trackBarUVAmount");
      this.trackBarUVAmount.Maximum = 999;
      this.trackBarUVAmount.Name = "trackBarUVAmount";
      this.trackBarUVAmount.TickFrequency = 100;
      this.trackBarUVAmount.Scroll += new System.EventHandler(this.trackBarUVAmount_Scroll);
      // 
      // groupBoxMeasurementMode
      // 
      resources.ApplyResources(this.groupBoxMeasurementMode, "groupBoxMeasurementMode");
      this.groupBoxMeasurementMode.Controls.Add(this.radioGroupMeasurementMode);
      this.groupBoxMeasurementMode.Name = "groupBoxMeasurementMode";
      // 
      // radioGroupMeasurementMode
      // 
      resources.ApplyResources(this.radioGroupMeasurementMode, "radioGroupMeasurementMode");
      this.radioGroupMeasurementMode.Name = "radioGroupMeasurementMode";
      this.radioGroupMeasurementMode.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupMeasurementMode.Properties.Appearance.BackColor")));
      this.radioGroupMeasurementMode.Properties.Appearance.Options.UseBackColor = true;
      this.radioGroupMeasurementMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.radioGroupMeasurementMode.SelectedIndexChanged += new System.EventHandler(this.radioGroupMeasurementMode_SelectedIndexChanged);
      // 
      // groupBoxCalibInterval
      // 
      resources.ApplyResources(this.groupBoxCalibInterval, "groupBoxCalibInterval");
      this.groupBoxCalibInterval.Controls.Add(this.comboBoxCalibrationInterval);
      this.groupBoxCalibInterval.Controls.Add(this.labelCalibrationRequired);
      this.groupBoxCalibInterval.Controls.Add(this.labelControl2);
      this.groupBoxCalibInterval.Name = "groupBoxCalibInterval";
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
      this.labelCalibrationRequired.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelCalibrationRequired.Appearance.ForeColor")));
      this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
      resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
      this.labelCalibrationRequired.Name = "labelCalibrationRequired";
      // 
      // labelControl2
      // 
      resources.ApplyResources(this.labelControl2, "labelControl2");
      this.labelControl2.Name = "labelControl2";
      // 
      // groupBoxWavelengths
      // 
      resources.ApplyResources(this.groupBoxWavelengths, "groupBoxWavelengths");
      this.groupBoxWavelengths.Controls.Add(this.radioGroupWavelengths);
      this.groupBoxWavelengths.Name = "groupBoxWavelengths";
      // 
      // radioGroupWavelengths
      // 
      resources.ApplyResources(this.radioGroupWavelengths, "radioGroupWavelengths");
      this.radioGroupWavelengths.Name = "radioGroupWavelengths";
      this.radioGroupWavelengths.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupWavelengths.Properties.Appearance.BackColor")));
      this.radioGroupWavelengths.Properties.Appearance.Options.UseBackColor = true;
      this.radioGroupWavelengths.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.radioGroupWavelengths.SelectedIndexChanged += new System.EventHandler(this.radioGroupWavelengths_SelectedIndexChanged);
      // 
      // ConfigurationControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.groupBoxWavelengths);
      this.Controls.Add(this.groupBoxCalibInterval);
      this.Controls.Add(this.groupBoxMeasurementMode);
      this.Controls.Add(this.groupBoxMeasurementArea);
      this.Controls.Add(this.groupBoxUVAmount);
      this.Controls.Add(this.groupBoxComPort);
      this.Controls.Add(this.groupBoxSpecular);
      this.Name = "ConfigurationControl";
      this.Load += new System.EventHandler(this.ConfigurationControl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxComPort.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecular)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxMeasurementArea)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupMeasurementSpot.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxUVAmount)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarUVAmount)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxMeasurementMode)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupMeasurementMode.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxWavelengths)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxComPort;
    private DevExpress.XtraEditors.GroupControl groupBoxCalibInterval;
    private DevExpress.XtraEditors.GroupControl groupBoxComPort;
    private DevExpress.XtraEditors.GroupControl groupBoxMeasurementArea;
    private DevExpress.XtraEditors.GroupControl groupBoxMeasurementMode;
    private DevExpress.XtraEditors.GroupControl groupBoxSpecular;
    private DevExpress.XtraEditors.GroupControl groupBoxUVAmount;
    private DevExpress.XtraEditors.GroupControl groupBoxWavelengths;
    private DevExpress.XtraEditors.LabelControl label1;
    private DevExpress.XtraEditors.LabelControl label2;
    private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.LabelControl labelControl3;
    private DevExpress.XtraEditors.RadioGroup radioGroupAperture;
    private DevExpress.XtraEditors.RadioGroup radioGroupMeasurementMode;
    private DevExpress.XtraEditors.RadioGroup radioGroupMeasurementSpot;
    private DevExpress.XtraEditors.RadioGroup radioGroupSpecularComponent;
    private DevExpress.XtraEditors.RadioGroup radioGroupWavelengths;
    private System.Windows.Forms.TextBox textBoxUVAmount;
    /// <summary>
    /// A plain WinForms TrackBar, chosen by the alias at the top. Its Maximum of 999 sets the range
    /// that the UV handlers scale to and cap at.
    /// </summary>
    private TrackBar trackBarUVAmount;
  }
}
