/*
 * A DevExpress WinForms user control that edits the first row of a Cm25cGConfig dataset. On Load
 * it fills the spectrum format, COM port, limit checkboxes and calibration interval editors from
 * that row, and only then attaches the checkbox handlers. After that, the editor handlers write
 * the user's choices back into the same row. The two delete buttons get the driver from the
 * hosting form and report success or failure through the message box helper. The
 * calibration-required label is recalculated from the row after load, after gloss or interval
 * changes, and from PostCheckConnection, and Dispose detaches the handlers attached in Load.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace KonicaMinoltaCM25cG
{

  /// <summary>
  /// Configuration page of the spectrometer driver.
  /// </summary>
  public class ConfigurationControl : ConfigurationControlBase
  {
    #region fields

    /// <summary>
    /// component designer config. Required for design time support
    /// </summary>
    private IContainer components;
    /// <summary>
    /// constraint the type of configuration object
    /// </summary>
    private readonly Cm25cGConfig configuration;
    /// <summary>
    /// constraint the type of message box helper object
    /// </summary>
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

    private DevExpress.XtraEditors.GroupControl groupControlSpectrumFormat;
    private DevExpress.XtraEditors.RadioGroup radioGroupSpectrumFormat;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
    private DevExpress.XtraEditors.SimpleButton buttonDeleteStandards;
    private DevExpress.XtraEditors.SimpleButton simpleButtonDeleteSamples;
    private DevExpress.XtraEditors.GroupControl groupBoxCalibInterval;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
    private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.GroupControl groupBoxComPort;
    private DevExpress.XtraEditors.GroupControl groupControlLimits;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.CheckEdit checkEditUploadLimits;
    private DevExpress.XtraEditors.CheckEdit checkEditDownloadLimits;
    private DevExpress.XtraEditors.CheckEdit checkEditShowInactiveGroups;
    private DevExpress.XtraEditors.CheckEdit glossMeasurementCheckBox;

    #endregion

    #region constructors

    /// <summary>
    /// Ctor
    /// </summary>
    public ConfigurationControl()
    {
      // With this constructor, configuration and the message box helper stay null, so
      // ConfigurationRow and the handlers only work on an instance built with the two-argument
      // constructor.
      InitializeComponent();
    }

    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="configuration">configuration object</param>
    /// <param name="aSpectroMessageBoxHelper"></param>
    public ConfigurationControl(DataSet configuration, ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
    {
      spectroMessageBoxHelper = aSpectroMessageBoxHelper;
      InitializeComponent();
      // The `as` cast gives null when the dataset is not a Cm25cGConfig, and ConfigurationDS then
      // returns null.
      this.configuration = configuration as Cm25cGConfig;
    }

    #endregion

    #region properties

    /// <summary>
    /// configuration dataset
    /// </summary>
    public override DataSet ConfigurationDS
    {
      get { return configuration; }
    }

    #endregion

    #region private methods

    private void ConfigurationControl_Load(object sender, EventArgs e)
    {

      //Fill the spectrum format list based on the available values
      radioGroupSpectrumFormat.Properties.BeginUpdate();
      // Each item's value is the SpectrumFormat object itself, so the selected-index handler can
      // pattern-match EditValue back to a format and read its ValuesCount.
      radioGroupSpectrumFormat.Properties.Items.AddRange(new[]
      {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(SpectrumFormat.R3801036, SpectrumFormat.R3801036.ToString()),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(SpectrumFormat.R4001031, SpectrumFormat.R4001031.ToString())
      });
      // A null ValuesCount defaults to R3801036; otherwise the format is looked up from the stored
      // count.
      radioGroupSpectrumFormat.EditValue = ConfigurationRow.IsValuesCountNull() ? SpectrumFormat.R3801036 : SpectrumFormat.GetSpectrumFormatByValuesCount(ConfigurationRow.ValuesCount);
      radioGroupSpectrumFormat.Properties.EndUpdate();

      // Fill the com ports
      var comPorts = ComPortService.GetComPortsAsStrings(false);
      // Clearing first keeps a second Load from duplicating the port list.
      comboBoxEditComPort.Properties.Items.Clear();
      comboBoxEditComPort.Properties.Items.AddRange(comPorts.ToArray<object>());
      // "Auto" is inserted after the port names so it ends up first in the list.
      comboBoxEditComPort.Properties.Items.Insert(0, "Auto");

      // A null stored port shows "Auto"; choosing it later stores the literal string "Auto",
      // because the handler writes EditValue.ToString().
      comboBoxEditComPort.EditValue = ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort;

      // Checkboxes
      checkEditDownloadLimits.Checked = ConfigurationRow.DownloadLimitsEnabled;
      checkEditUploadLimits.Checked = ConfigurationRow.UploadLimitsEnabled;
      checkEditShowInactiveGroups.Checked = ConfigurationRow.ShowInactiveGroups;
      glossMeasurementCheckBox.Checked = ConfigurationRow.GlossMeasurementEnabled;

      // The handlers are attached only after Checked has been set from the row, so loading neither
      // writes the row back nor pops up the performance warning.
      checkEditDownloadLimits.CheckedChanged += OnCheckEditDownloadLimitsCheckedChanged;
      checkEditUploadLimits.CheckedChanged += OnCheckEditUploadLimitsCheckedChanged;
      checkEditShowInactiveGroups.CheckedChanged += OnCheckEditShowInactiveGroupsCheckedChanged;
      glossMeasurementCheckBox.CheckedChanged += OnCheckEditGlossMeasurementCheckBox;

      // Calibration intervals
      comboBoxCalibrationInterval.Properties.Items.Add(ConfigurationRow.CalibrationInterval);

      // The stored interval is listed first, followed by any of 4, 8 and 24 that differ from it: a
      // stored 12 gives 12, 4, 8, 24, and a stored 8 gives 8, 4, 24.
      foreach (int num in new int[] { 4, 8, 24 })
      {
        if (num != ConfigurationRow.CalibrationInterval)
        {
          comboBoxCalibrationInterval.Properties.Items.Add(num);
        }
      }

      // Setting EditValue raises EditValueChanged; SetCalibrationInterval then finds the same
      // value already stored and returns without changes.
      comboBoxCalibrationInterval.EditValue = ConfigurationRow.CalibrationInterval;

      UpdateGuiCalibrationRequired();
    }

    /// <summary>
    /// Every read and write in this control goes to row 0 of the Configuration table, so that table
    /// must hold at least one row.
    /// </summary>
    private Cm25cGConfig.ConfigurationRow ConfigurationRow => configuration.Configuration[0];

    #endregion private methods

    private KonicaMinoltaCm25cGSpectroDriver CurrentDriver()
    {
      // FindForm gives null when the control is not on a form; that, a form without
      // IHasSpectroDriverForm, or a driver of another type all lead to null.
      if (FindForm() is Selratia.Spectrometer.Legacy.Abstractions.IHasSpectroDriverForm hasSpectroDriver)
      {
        return hasSpectroDriver.Driver as KonicaMinoltaCm25cGSpectroDriver;
      }
      return null;
    }

    private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
    {
      ConfigurationRow.ComPort = comboBoxEditComPort.EditValue.ToString();
    }

    private void radioGroupSpectrumFormat_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Only a selected spectrum format changes the row value
      if (radioGroupSpectrumFormat.EditValue is SpectrumFormat sf)
      {
        ConfigurationRow.ValuesCount = sf.ValuesCount;
      }
    }

    private void buttonDeleteStandards_Click(object sender, EventArgs e)
    {
      var driver = CurrentDriver();
      // A null driver counts as a failure: DeleteStandards is not called and the error message is
      // shown.
      var success = driver is not null && driver.DeleteStandards();
      if (success)
      {
        spectroMessageBoxHelper.InformationWithCaption(TextRes.DeleteStandardsComplete, SpectroLiteralsResx.Information);
      }
      else
      {
        spectroMessageBoxHelper.ErrorWithCaption(TextRes.DeleteStandardsFailed, SpectroLiteralsResx.ERROR);
      }
    }

    private void simpleButtonDeleteSamples_Click(object sender, EventArgs e)
    {
      var driver = CurrentDriver();
      // Same short-circuit as for standards: with no driver, the failure message is shown.
      var success = driver is not null && driver.DeleteSamples();
      if (success)
      {
        spectroMessageBoxHelper.InformationWithCaption(TextRes.DeleteSamplesComplete, SpectroLiteralsResx.Information);
      }
      else
      {
        spectroMessageBoxHelper.ErrorWithCaption(TextRes.DeleteSamplesFailed, SpectroLiteralsResx.ERROR);
      }
    }

    private void OnCheckEditDownloadLimitsCheckedChanged(object sender, EventArgs e)
    {
      // The row is updated before the message, and the warning appears only when the box is being
      // checked, not unchecked.
      ConfigurationRow.DownloadLimitsEnabled = checkEditDownloadLimits.Checked;

      if (checkEditDownloadLimits.Checked)
      {
        spectroMessageBoxHelper.InformationWithCaption(TextRes.PerformanceWarningDownloadUploadLimits, SpectroLiteralsResx.Information);
      }
    }

    private void OnCheckEditUploadLimitsCheckedChanged(object sender, EventArgs e)
    {
      ConfigurationRow.UploadLimitsEnabled = checkEditUploadLimits.Checked;

      if (checkEditUploadLimits.Checked)
      {
        spectroMessageBoxHelper.InformationWithCaption(TextRes.PerformanceWarningDownloadUploadLimits, SpectroLiteralsResx.Information);
      }
    }

    private void OnCheckEditShowInactiveGroupsCheckedChanged(object sender, EventArgs e)
    {
      ConfigurationRow.ShowInactiveGroups = checkEditShowInactiveGroups.Checked;

      if (checkEditShowInactiveGroups.Checked)
      {
        // This option reuses the download/upload limits performance warning text.
        spectroMessageBoxHelper.InformationWithCaption(TextRes.PerformanceWarningDownloadUploadLimits, SpectroLiteralsResx.Information);
      }
    }


    private void OnCheckEditGlossMeasurementCheckBox(object sender, EventArgs e)
    {
      ConfigurationRow.GlossMeasurementEnabled = glossMeasurementCheckBox.Checked;
      // The row has changed, so the calibration-required label is recomputed from it.
      UpdateGuiCalibrationRequired();
    }

    /// <summary>
    /// When overriding <see cref="Dispose"/> in a derived class, ensure that all resources owned by the class
    /// are released and call base.Dispose(disposing).
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The handlers attached in Load are detached here; the null checks skip any control field
        // that was never assigned.
        if (checkEditDownloadLimits is not null)
        {
          checkEditDownloadLimits.CheckedChanged -= OnCheckEditDownloadLimitsCheckedChanged;
        }
        if (checkEditUploadLimits is not null)
        {
          checkEditUploadLimits.CheckedChanged -= OnCheckEditUploadLimitsCheckedChanged;
        }
        if (checkEditShowInactiveGroups is not null)
        {
          checkEditShowInactiveGroups.CheckedChanged -= OnCheckEditShowInactiveGroupsCheckedChanged;
        }
        if (glossMeasurementCheckBox is not null)
        {
          glossMeasurementCheckBox.CheckedChanged -= OnCheckEditGlossMeasurementCheckBox;
        }

        components?.Dispose();
      }

      // The base class is disposed after this control's own cleanup.
      base.Dispose(disposing);
    }

    private void UpdateGuiCalibrationRequired()
    {
      // The label is visible exactly when the driver's static check returns true for the current
      // row.
      var isCalibrationRequired = KonicaMinoltaCm25cGSpectroDriver.IsCalibrationRequired(ConfigurationRow);
      labelCalibrationRequired.Visible = isCalibrationRequired;
    }

    internal void PostCheckConnection(bool success)
    {
      // The label is recomputed from the configuration row only, whatever the value of success.
      UpdateGuiCalibrationRequired();
    }

    private void comboBoxCalibrationInterval_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Both SelectedIndexChanged and EditValueChanged route here, so one user change can call
      // SetCalibrationInterval twice; the equality check in it makes the second call a no-op.
      SetCalibrationInterval();
    }

    private void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e)
    {
      SetCalibrationInterval();
    }

    private void SetCalibrationInterval()
    {
      // A null EditValue becomes a null string, and the method returns early.
      var value = comboBoxCalibrationInterval.EditValue?.ToString();
      if (string.IsNullOrEmpty(value))
      {
        return;
      }

      // int.MinValue is rejected because Math.Abs would throw OverflowException for it; any other
      // integer is accepted, so "-8" parses to -8 and is stored as 8.
      if (!int.TryParse(value, out var parsedHours) || parsedHours == int.MinValue)
      {
        return;
      }

      // Ensure value is positive
      var intervalHours = Math.Abs(parsedHours);

      // Skipping an unchanged value avoids rewriting the row and refreshing the label, for example
      // when Load sets the stored value or both events fire for one change.
      if (intervalHours == ConfigurationRow.CalibrationInterval)
      {
        return;
      }

      ConfigurationRow.CalibrationInterval = intervalHours;
      UpdateGuiCalibrationRequired();
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.groupControlSpectrumFormat = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupSpectrumFormat = new DevExpress.XtraEditors.RadioGroup();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.buttonDeleteStandards = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonDeleteSamples = new DevExpress.XtraEditors.SimpleButton();
            this.groupBoxCalibInterval = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.groupBoxComPort = new DevExpress.XtraEditors.GroupControl();
            this.groupControlLimits = new DevExpress.XtraEditors.GroupControl();
            this.checkEditShowInactiveGroups = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUploadLimits = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditDownloadLimits = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.glossMeasurementCheckBox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSpectrumFormat)).BeginInit();
            this.groupControlSpectrumFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpectrumFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).BeginInit();
            this.groupBoxCalibInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).BeginInit();
            this.groupBoxComPort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlLimits)).BeginInit();
            this.groupControlLimits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowInactiveGroups.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUploadLimits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDownloadLimits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.glossMeasurementCheckBox.Properties)).BeginInit();
            this.SuspendLayout();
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
            this.radioGroupSpectrumFormat.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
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
            this.labelCalibrationRequired.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
            this.labelCalibrationRequired.Name = "labelCalibrationRequired";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // groupBoxComPort
            // 
            resources.ApplyResources(this.groupBoxComPort, "groupBoxComPort");
            this.groupBoxComPort.Controls.Add(this.comboBoxEditComPort);
            this.groupBoxComPort.Name = "groupBoxComPort";
            // 
            // groupControlLimits
            // 
            resources.ApplyResources(this.groupControlLimits, "groupControlLimits");
            this.groupControlLimits.Controls.Add(this.checkEditShowInactiveGroups);
            this.groupControlLimits.Controls.Add(this.checkEditUploadLimits);
            this.groupControlLimits.Controls.Add(this.checkEditDownloadLimits);
            this.groupControlLimits.Controls.Add(this.labelControl1);
            this.groupControlLimits.Name = "groupControlLimits";
            // 
            // checkEditShowInactiveGroups
            // 
            resources.ApplyResources(this.checkEditShowInactiveGroups, "checkEditShowInactiveGroups");
            this.checkEditShowInactiveGroups.Name = "checkEditShowInactiveGroups";
            this.checkEditShowInactiveGroups.Properties.Caption = resources.GetString("checkEditShowInactiveGroups.Properties.Caption");
            // 
            // checkEditUploadLimits
            // 
            resources.ApplyResources(this.checkEditUploadLimits, "checkEditUploadLimits");
            this.checkEditUploadLimits.Name = "checkEditUploadLimits";
            this.checkEditUploadLimits.Properties.Caption = resources.GetString("checkEditUploadLimits.Properties.Caption");
            // 
            // checkEditDownloadLimits
            // 
            resources.ApplyResources(this.checkEditDownloadLimits, "checkEditDownloadLimits");
            this.checkEditDownloadLimits.Name = "checkEditDownloadLimits";
            this.checkEditDownloadLimits.Properties.Caption = resources.GetString("checkEditDownloadLimits.Properties.Caption");
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // glossMeasurementCheckBox
            // 
            resources.ApplyResources(this.glossMeasurementCheckBox, "glossMeasurementCheckBox");
            this.glossMeasurementCheckBox.Name = "glossMeasurementCheckBox";
            this.glossMeasurementCheckBox.Properties.Caption = resources.GetString("glossMeasurementCheckBox.Properties.Caption");
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.glossMeasurementCheckBox);
            this.Controls.Add(this.groupControlLimits);
            this.Controls.Add(this.groupBoxCalibInterval);
            this.Controls.Add(this.groupBoxComPort);
            this.Controls.Add(this.simpleButtonDeleteSamples);
            this.Controls.Add(this.buttonDeleteStandards);
            this.Controls.Add(this.groupControlSpectrumFormat);
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSpectrumFormat)).EndInit();
            this.groupControlSpectrumFormat.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpectrumFormat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).EndInit();
            this.groupBoxCalibInterval.ResumeLayout(false);
            this.groupBoxCalibInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).EndInit();
            this.groupBoxComPort.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlLimits)).EndInit();
            this.groupControlLimits.ResumeLayout(false);
            this.groupControlLimits.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowInactiveGroups.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUploadLimits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDownloadLimits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.glossMeasurementCheckBox.Properties)).EndInit();
            this.ResumeLayout(false);

    }
    #endregion
  }
}
