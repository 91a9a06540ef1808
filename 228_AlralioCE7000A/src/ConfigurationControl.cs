/*
 * A settings panel that edits the first row of an AlralioCE7000AConfigDS in place. The constructor
 * keeps the data set it is given. The Load handler fills the port list, radio groups and interval
 * list, then copies the row's values into them. Each change handler writes its new value straight
 * back into row 0 and most rerun the calibration check that shows or hides the red label. The Set
 * Configuration button reaches the driver through the hosting form and reports the result in a
 * message box. Most handlers index row 0 directly, so the data set must be of this type and hold
 * at least one row.
 */
using Selratia.Permissions;
using DevExpress.XtraEditors.Controls;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Private.Services;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace AlralioCE7000A
{
  public partial class ConfigurationControl : ConfigurationControlBase
  {
    private readonly AlralioCE7000AConfigDS configuration;
    private readonly ISpectrometerColibriPermissionValidator permissionValidator;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

    /// <summary>
    /// Static, so the flag is shared by every instance of this control for the life of the process:
    /// once one panel has shown the high port warning, later panels stay silent.
    /// </summary>
    private static bool port16WarningShown = false;

    public ConfigurationControl(DataSet configuration, ISpectrometerColibriPermissionValidator aPermissionValidator, ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
    {
      this.permissionValidator = aPermissionValidator;
      this.spectroMessageBoxHelper = aSpectroMessageBoxHelper;

      InitializeComponent();

      // The as cast gives null when the caller passes any other DataSet type; the branch below
      // then only reports it through Debug.Fail, which has no effect in release builds.
      this.configuration = configuration as AlralioCE7000AConfigDS;

      var tempCfg = new AlralioCE7000AConfigDS();
      if (this.configuration != null)
      {
        var row = this.configuration.Configuration[0];
        // 12 columns - pristine new row has two extra optional columns
        tempCfg.Configuration.AddConfigurationRow(row.ComPort, row.SpecularComponent, row.SerialNumber, row.ReflTransMode, row.Filter,
                                                    row.Wavelengths, row.CalibrationInterval, row.Door, row.Lens, null, null,
                                                    row.SetUvFilterOnEveryMeasurement);
      }
      else
      {
        Debug.Fail("Failed to create config");
      }
    }

    public override DataSet ConfigurationDS
    {
      get { return configuration; }
    }

    /// <summary>
    /// Returns the driver only when the form hosting this control implements IHasSpectroDriverForm
    /// and its driver is this device's type; otherwise null, for example while the control is not
    /// yet on a form.
    /// </summary>
    private AlralioCE7000ASpectroDriver GetDriver()
    {
      if (this.FindForm() is IHasSpectroDriverForm frm)
        return frm.Driver as AlralioCE7000ASpectroDriver;

      return null;
    }

    private void ConfigurationControl_Load(object sender, EventArgs e)
    {
      var coms = ComPortService.GetComPortsAsStrings(false);

      comboBoxEditComPort.Properties.Items.Clear();
      comboBoxEditComPort.Properties.Items.AddRange(coms.ToArray());

      radioGroupMode.Properties.Items.AddRange(new[]
                                              {
                                                new RadioGroupItem((int) ConfigurationValues.MeasModeType.Reflection, TextRes.RADIOBUTTON_REFL),
                                                new RadioGroupItem((int) ConfigurationValues.MeasModeType.Transmission, TextRes.RADIOBUTTON_TRANS)
                                              });

      radioGroupSpecularComponent.Properties.Items.AddRange(new[]
                                                  {
                                                    new RadioGroupItem((int) ConfigurationValues.SpecularComponentType.Sci, TextRes.RADIOBUTTON_SCI),
                                                    new RadioGroupItem((int) ConfigurationValues.SpecularComponentType.Sce, TextRes.RADIOBUTTON_SCE)
                                                  });

      radioGroupUVCutoff.Properties.Items.AddRange(new[]
                                                  {
                                                    new RadioGroupItem((int)ConfigurationValues.UvFilterType.Excluded, TextRes.RADIOBUTTON_UVEXCLUDED),
                                                    new RadioGroupItem((int)ConfigurationValues.UvFilterType.Uvd65, TextRes.RADIOBUTTON_UVD65),
                                                    new RadioGroupItem((int)ConfigurationValues.UvFilterType.Uvm01, TextRes.RADIOBUTTON_UVM01),
                                                    new RadioGroupItem((int)ConfigurationValues.UvFilterType.Uvm02, TextRes.RADIOBUTTON_UVM02)
                                                  });

      radioGroupWavelengths.Properties.Items.AddRange(new[]
                                            {
                                                new RadioGroupItem((int)ConfigurationValues.Wavelengths.Wl31, TextRes.RADIOBUTTON_WAVELENGTH_31),
                                                new RadioGroupItem((int)ConfigurationValues.Wavelengths.Wl36, TextRes.RADIOBUTTON_WAVELENGTH_36)
                                            });

      var row = configuration.Configuration[0];

      // The stored interval goes first, and the loop adds only the presets that differ from it.
      // For example, a stored 8 gives the list 8, 4, 24, and a stored 12 gives 12, 4, 8, 24.
      comboBoxCalibrationInterval.Properties.Items.Add(row.CalibrationInterval);

      foreach (int time in new[] {4, 8, 24})
      {
        if (time != row.CalibrationInterval)
          comboBoxCalibrationInterval.Properties.Items.Add(time);
      }

      // The stored port is kept when no ports were found or when it is among them; otherwise the
      // first detected port is selected, e.g. stored COM3 with COM1 and COM5 present selects COM1.
      // The else branch runs only when coms is non-empty, so coms[0] always exists there.
      if (coms.Length == 0 || Array.IndexOf(coms, row.ComPort) != -1)
      {
        comboBoxEditComPort.EditValue = row.ComPort;
      }
      else
      {
        comboBoxEditComPort.EditValue = coms[0];
      }

      radioGroupMode.EditValue = row.ReflTransMode;
      radioGroupSpecularComponent.EditValue = row.SpecularComponent;
      radioGroupUVCutoff.EditValue = row.Filter;
      radioGroupWavelengths.EditValue = row.Wavelengths;
      comboBoxCalibrationInterval.EditValue = row.CalibrationInterval;
      UpdateGuiCalibrationRequired();

      // Only the interval group and wavelength choice depend on this permission; the other
      // settings stay editable for every user.
      bool hasEditCriticalInstrSettingsLicense = permissionValidator.HasColibriPermission(Permission.EditCriticalInstrumentSettings);
      this.groupBoxCalibInterval.Enabled = hasEditCriticalInstrSettingsLicense;
      this.radioGroupWavelengths.Enabled = hasEditCriticalInstrSettingsLicense;
      checkSetUvFilterPositionOnEveryMeasurement.Checked = this.ConfigurationRow.SetUvFilterOnEveryMeasurement;
    }

    private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
    {
      configuration.Configuration[0].ComPort = comboBoxEditComPort.EditValue as string;
      //Only show the warning once
      if (StringService.ExtractDigits(configuration.Configuration[0].ComPort) > 16 && !port16WarningShown)
      {
        // Runs when the number taken from the port name is above 16 and no panel has warned yet.
        spectroMessageBoxHelper.WarningWithCaption("COM16_WARNING", SpectroLiteralsResx.WARNING);
        port16WarningShown = true;
      }

      UpdateGuiCalibrationRequired();
    }

    private void radioGroupSpecularComponent_SelectedIndexChanged(object sender, EventArgs e)
    {
      configuration.Configuration[0].SpecularComponent = (int) this.radioGroupSpecularComponent.EditValue;
      UpdateGuiCalibrationRequired();
    }

    private void radioGroupMode_SelectedIndexChanged(object sender, EventArgs e)
    {
      configuration.Configuration[0].ReflTransMode = (int)radioGroupMode.EditValue;
      // The label is refreshed before the SCI/SCE group is hidden or shown, so it reflects the new
      // mode straight away.
      UpdateGuiCalibrationRequired();
      //Only show integrating sphere components (SCI/SCE) in reflection mode
      groupBoxSpecularComponent.Visible = configuration.Configuration[0].ReflTransMode == (int) ConfigurationValues.MeasModeType.Reflection;
    }

    private void radioGroupUVCutoff_SelectedIndexChanged(object sender, EventArgs e)
    {
      configuration.Configuration[0].Filter = (int) radioGroupUVCutoff.EditValue;
      UpdateGuiCalibrationRequired();
    }

    private void comboBoxCalibrationInterval_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Picking from the list can raise both this event and EditValueChanged; the equality check
      // in SetCalibrationInterval turns the second call into a no-op.
      SetCalibrationInterval();
    }

    private void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e)
    {
      SetCalibrationInterval();
    }

    /// <summary>
    /// The success flag is not used; any connection check simply re-evaluates the calibration
    /// label.
    /// </summary>
    internal void PostCheckConnection(bool success)
    {
      UpdateGuiCalibrationRequired();
    }

    private void SetCalibrationInterval()
    {
      // Convert.ToString turns a null edit value into an empty string, which is skipped like any
      // unparsable text, leaving the stored interval unchanged.
      string intervalText = Convert.ToString(comboBoxCalibrationInterval.EditValue);
      if (!string.IsNullOrEmpty(intervalText) && int.TryParse(intervalText, out int parsedInterval))
      {
        // Negative input is stored as its magnitude, e.g. typing -8 stores 8.
        int interval = Math.Abs(parsedInterval);
        if (interval == configuration.Configuration[0].CalibrationInterval)
          return;

        configuration.Configuration[0].CalibrationInterval = interval;
        UpdateGuiCalibrationRequired();
      }
    }

    private void radioGroupWavelengths_SelectedIndexChanged(object sender, EventArgs e)
    {
      configuration.Configuration[0].Wavelengths = (int) this.radioGroupWavelengths.EditValue;
      UpdateGuiCalibrationRequired();
    }

    private void UpdateGuiCalibrationRequired()
    {
      // The decision comes from the driver's static check over the whole data set, so the label
      // follows every edited field, not only the one just changed.
      bool isCalibrationRequired = AlralioCE7000ASpectroDriver.IsCalibrationRequired(configuration);
      this.labelCalibrationRequired.Visible = isCalibrationRequired;
    }

    private void ButtonSetConfiguration_Click(object sender, EventArgs e)
    {
      string msg = string.Empty;
      var driver = GetDriver();
      // When no driver is found the call is skipped and msg stays empty, so the error box shows
      // only the generic failure text.
      if (driver != null && driver.SetConfiguration(out msg))
      {
        spectroMessageBoxHelper.InformationWithCaption(TextRes.SetConfigurationComplete, SpectroLiteralsResx.Information);
      }
      else
      {
        spectroMessageBoxHelper.ErrorWithCaption(TextRes.SetConfigurationFailed + "\r\n" + msg, SpectroLiteralsResx.ERROR);
      }
    }

    private void CheckSetUvFilterPositionOnEveryMeasurement_CheckedChanged(object sender, EventArgs e)
    {
      // Unlike the other handlers, this one does not refresh the calibration label.
      ConfigurationRow.SetUvFilterOnEveryMeasurement = this.checkSetUvFilterPositionOnEveryMeasurement.Checked;
    }

    /// <summary>
    /// Shorthand for row 0 of the same data set the other handlers edit; read in Load and written
    /// by the checkbox handler.
    /// </summary>
    private AlralioCE7000AConfigDS.ConfigurationRow ConfigurationRow
    {
        get { return configuration.Configuration[0]; }
    }
  }
}
