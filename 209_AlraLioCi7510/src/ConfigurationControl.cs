/*
 * Edits the first row of a typed configuration DataSet for one instrument family through two tabs
 * of editors. On load, the control first asks the driver from its hosting form whether use is
 * allowed. If it is, each combo box is filled from its compatible-element list and set to the
 * stored value, or to a default when the stored value is null. From then on, every change handler
 * writes the chosen item's Id straight back into the row. The lens positions offered depend on the
 * measurement mode, the UV amount is kept in step between a 0–999 track bar and a 0–100 text box,
 * and the buttons forward calls to the driver.
 */
namespace AlraLioCi7510
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;

  using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
  using Selratia.Spectrometer.Legacy.Abstractions;
  using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

  public partial class ConfigurationControl : ConfigurationControlBase
  {
    /// <summary>
    /// Set by an as-cast in the constructor, so it is null when the DataSet passed in is of another
    /// type.
    /// </summary>
    private readonly Ci7510Configuration configuration;
    private readonly ISpectrometerColibriPermissionValidator permissionValidator;

    /// <summary>
    /// InitializeComponent only builds and wires the editors; no row data is read until Load, so
    /// the cast may come after it.
    /// </summary>
    public ConfigurationControl(System.Data.DataSet configuration, ISpectrometerColibriPermissionValidator aPermissionValidator)
    {
      this.permissionValidator = aPermissionValidator;
      this.InitializeComponent();
      this.configuration = configuration as Ci7510Configuration;
    }

    public override System.Data.DataSet ConfigurationDS
    {
      get
      {
        return this.configuration;
      }
    }

    /// <summary>
    /// Every read and write targets row 0 of the Configuration table, so that table must already
    /// hold a row before Load runs.
    /// </summary>
    private Ci7510Configuration.ConfigurationRow ConfigurationRow
    {
      get
      {
        return this.configuration.Configuration[0];
      }
    }

    /// <summary>
    /// Runs when the control loads, once a hosting form can be found for CurrentDriver.
    /// </summary>
    private void ConfigurationControl_Load(object sender, EventArgs e)
    {
      // When the driver forbids use, the tabs are never filled, so all combos stay empty and the
      // control stays disabled with only the permission notice shown.
      if (!this.CurrentDriver().IsUsageAllowed())
      {
        this.Enabled = false;
        this.labelControlPermission.Visible = true;
        this.labelCalibrationRequired.Visible = false;
        return;
      }

      this.Enabled = true;
      this.labelControlPermission.Visible = false;
      this.InitializeModeTab();
      this.InitializeCalibrationTab();
    }

    /// <summary>
    /// Order matters: the measurement mode combo must have its selection before the lens position
    /// step, which reads it.
    /// </summary>
    private void InitializeModeTab()
    {
      this.InitializeMeasurementMode();
      this.InitializeSpectrumFormat();
      this.InitializeUvFilterCombo();
      this.InitializeAperture();
      this.InitializeLensPosition();
      this.InitializeComboBoxFlashModes();
      this.InitializeComboBoxNetProfilerMode();
      this.InitializeUvFilter();
    }

    /// <summary>
    /// Change handlers are already wired, so setting SelectedItem here can raise
    /// SelectedIndexChanged and write the chosen (possibly default) Id back into the row.
    /// </summary>
    private void InitializeMeasurementMode()
    {
      this.comboBoxMeasurementMode.Properties.Items.AddRange(AlraLioCi7xxxBase.MeasurementMode.CompatibleElements(AlraLioCi7510SpectroDriver.MasterInstrumentType));
      this.comboBoxMeasurementMode.SelectedItem = this.ConfigurationRow.IsMeasurementModeNull() ? AlraLioCi7xxxBase.MeasurementMode.Default(AlraLioCi7510SpectroDriver.MasterInstrumentType) : AlraLioCi7xxxBase.MeasurementMode.FromIdOrDefault(this.ConfigurationRow.MeasurementMode, AlraLioCi7510SpectroDriver.MasterInstrumentType);
      // A list with a single choice is shown but locked; the same rule is used for every combo in
      // this file.
      this.comboBoxMeasurementMode.Enabled = this.comboBoxMeasurementMode.Properties.Items.Count > 1;
    }

    private void InitializeSpectrumFormat()
    {
      this.comboBoxSpectrumFormat.Properties.Items.AddRange(AlraLioCi7xxxBase.Wavelength.CompatibleElements());
      this.comboBoxSpectrumFormat.SelectedItem = this.ConfigurationRow.IsSpectrumFormatNull() ? AlraLioCi7xxxBase.Wavelength.Default() : AlraLioCi7xxxBase.Wavelength.FromIdOrDefault(this.ConfigurationRow.SpectrumFormat);
      this.comboBoxSpectrumFormat.Enabled = this.comboBoxSpectrumFormat.Properties.Items.Count > 1;
    }

    private void InitializeUvFilterCombo()
    {
      this.comboBoxUvFilter.Properties.Items.AddRange(AlraLioCi7xxxBase.UvFilter.CompatibleElements(AlraLioCi7510SpectroDriver.MasterInstrumentType));
      this.comboBoxUvFilter.SelectedItem = this.ConfigurationRow.IsUvFilterNull() ? AlraLioCi7xxxBase.UvFilter.Default(AlraLioCi7510SpectroDriver.MasterInstrumentType) : AlraLioCi7xxxBase.UvFilter.FromIdOrDefault(this.ConfigurationRow.UvFilter, AlraLioCi7510SpectroDriver.MasterInstrumentType);
      this.comboBoxUvFilter.Enabled = this.comboBoxUvFilter.Properties.Items.Count > 1;
    }

    /// <summary>
    /// UVAmount is stored on the track bar's 0–999 scale and shown as a whole percentage by integer
    /// division, e.g. 455 shows as 45.
    /// </summary>
    private void InitializeUvFilter()
    {
      this.trackBarUVAmount.Value = this.ConfigurationRow.UVAmount;
      this.textBoxUVAmount.Text = Convert.ToString(this.ConfigurationRow.UVAmount / 10);
      // 999 / 10 gives 99, so the maximum is shown as 100 explicitly.
      if (999 == this.ConfigurationRow.UVAmount)
      {
        this.textBoxUVAmount.Text = "100";
      }

      // The UV amount group can only be edited while the stored UV filter is the Included one.
      this.groupBoxUVAmount.Enabled = this.ConfigurationRow.UvFilter == AlraLioCi7xxxBase.UvFilter.Included.Id;
    }

    private void InitializeAperture()
    {
      this.comboBoxAperture.Properties.Items.AddRange(AlraLioCi7xxxBase.AperturePlate.CompatibleElements(AlraLioCi7510SpectroDriver.MasterInstrumentType));
      this.comboBoxAperture.SelectedItem = this.ConfigurationRow.IsApertureNull() ? AlraLioCi7xxxBase.AperturePlate.Default(AlraLioCi7510SpectroDriver.MasterInstrumentType) : AlraLioCi7xxxBase.AperturePlate.FromIdOrDefault(this.ConfigurationRow.Aperture, AlraLioCi7510SpectroDriver.MasterInstrumentType);
      this.comboBoxAperture.Enabled = this.comboBoxAperture.Properties.Items.Count > 1;
    }

    private void InitializeLensPosition()
    {
      this.UpdateLensPosition();
    }

    /// <summary>
    /// Called both at load and after every measurement mode change, which is why the item list is
    /// cleared before it is refilled.
    /// </summary>
    private void UpdateLensPosition()
    {
      var measurementMode = (AlraLioCi7xxxBase.MeasurementMode)this.comboBoxMeasurementMode.SelectedItem;
      var compatibleElements = AlraLioCi7xxxBase.LensPosition.CompatibleElements(AlraLioCi7510SpectroDriver.MasterInstrumentType, measurementMode);
      // Starts from the stored row value, not from the combo's current selection.
      AlraLioCi7xxxBase.LensPosition selectedItem = this.ConfigurationRow.IsLensPositionNull()
        ? AlraLioCi7xxxBase.LensPosition.Default(AlraLioCi7510SpectroDriver.MasterInstrumentType)
        : AlraLioCi7xxxBase.LensPosition.FromIdOrDefault(this.ConfigurationRow.LensPosition, AlraLioCi7510SpectroDriver.MasterInstrumentType);
      // A stored position that the current measurement mode does not allow is replaced by the
      // instrument default.
      if (!compatibleElements.Contains(selectedItem))
      {
        selectedItem = AlraLioCi7xxxBase.LensPosition.Default(AlraLioCi7510SpectroDriver.MasterInstrumentType);
      }

      this.comboBoxLensPosition.Properties.Items.Clear();
      this.comboBoxLensPosition.Properties.Items.AddRange(compatibleElements);
      this.comboBoxLensPosition.SelectedItem = selectedItem;
      this.comboBoxLensPosition.Enabled = this.comboBoxLensPosition.Properties.Items.Count > 1;
    }

    private void InitializeComboBoxFlashModes()
    {
      this.comboBoxFlashModes.Properties.Items.AddRange(AlraLioCi7xxxBase.FlashesPerMeasurementMode.CompatibleElements());
      this.comboBoxFlashModes.SelectedItem = this.ConfigurationRow.IsFlashModeNull() ? AlraLioCi7xxxBase.FlashesPerMeasurementMode.Default() : AlraLioCi7xxxBase.FlashesPerMeasurementMode.FromIdOrDefault(this.ConfigurationRow.FlashMode);
      this.comboBoxFlashModes.Enabled = this.comboBoxFlashModes.Properties.Items.Count > 1;
    }

    private void InitializeComboBoxNetProfilerMode()
    {
      this.comboBoxNetProfilerMode.Properties.Items.AddRange(AlraLioCi7xxxBase.NetProfilerMode.CompatibleElements(AlraLioCi7510SpectroDriver.MasterInstrumentType));
      this.comboBoxNetProfilerMode.SelectedItem = this.ConfigurationRow.IsNetProfilerModeNull() ? AlraLioCi7xxxBase.NetProfilerMode.Default() : AlraLioCi7xxxBase.NetProfilerMode.FromIdOrDefault(this.ConfigurationRow.NetProfilerMode);
      this.comboBoxNetProfilerMode.Enabled = this.comboBoxNetProfilerMode.Properties.Items.Count > 1;
    }

    private void InitializeCalibrationTab()
    {
      this.InitializeCalibrationInterval();
      this.InitializeGreenTileVerification();
    }

    /// <summary>
    /// Builds the interval list from the standard choices plus any stored custom value, so a
    /// non-standard interval can still be shown and selected.
    /// </summary>
    private void InitializeCalibrationInterval()
    {
      List<int> items = AlraLioCi7xxxBase.CalibrationInterval.CompatibleElements();

      if (!this.ConfigurationRow.IsCalibrationIntervalNull() && !items.Contains(this.ConfigurationRow.CalibrationInterval))
      {
        // For example, a stored 45 that is missing from the list is appended here, and the sort
        // below puts it in order.
        items.Add(this.ConfigurationRow.CalibrationInterval);
      }

      items.Sort();

      this.comboBoxCalibrationInterval.Properties.Items.AddRange(items);
      this.comboBoxCalibrationInterval.SelectedItem = this.ConfigurationRow.IsCalibrationIntervalNull() ? AlraLioCi7xxxBase.CalibrationInterval.Default() : this.ConfigurationRow.CalibrationInterval;

      this.UpdateGuiCalibrationRequired();
    }

    /// <summary>
    /// Without the critical-settings permission, the green tile editors and the custom reference
    /// buttons are hidden and their values are never loaded from the row.
    /// </summary>
    private void InitializeGreenTileVerification()
    {
      if (!this.permissionValidator.HasColibriPermission(Selratia.Permissions.Permission.EditCriticalInstrumentSettings))
      {
        this.SetGreenTileVerificationElementVisibility(false);
      }
      else
      {
        this.SetGreenTileVerificationElementVisibility(true);
        // The check state is set first because the enable refresh below reads it.
        this.checkGreenTileVerificationActive.Checked = this.ConfigurationRow.IsGreenTileVerificationActiveNull() ? AlraLioCi7xxxBase.GreenTileVerification.DefaultActiveState() : this.ConfigurationRow.GreenTileVerificationActive;
        this.spinEditDeltaEMax.EditValue = this.ConfigurationRow.IsGreenTileVerificationMaxDeltaENull() ? AlraLioCi7xxxBase.GreenTileVerification.DefaultMaxDeltaE() : this.ConfigurationRow.GreenTileVerificationMaxDeltaE;
        this.RefreshGreenTileVerificationElementEnableState();
      }
    }

    /// <summary>
    /// Returns null when the control is not on a form that exposes a driver, or when that driver is
    /// of another type. The button handlers call through ?. and so do nothing in that case.
    /// </summary>
    private AlraLioCi7510SpectroDriver CurrentDriver()
    {
      if (this.FindForm() is IHasSpectroDriverForm form)
      {
        return form.Driver as AlraLioCi7510SpectroDriver;
      }

      return null;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.components?.Dispose();
      }

      base.Dispose(disposing);
    }

    private void SetGreenTileVerificationElementVisibility(bool visible)
    {
      this.labelGreenCalibration.Visible = visible;
      this.checkGreenTileVerificationActive.Visible = visible;
      this.labelDeltaEMax.Visible = visible;
      this.spinEditDeltaEMax.Visible = visible;
      this.simpleButtonCreateCustomReference.Visible = visible;
      this.simpleButtonClearAllCustomReferences.Visible = visible;
    }

    /// <summary>
    /// The max delta E editor and both custom reference buttons are only usable while verification
    /// is switched on.
    /// </summary>
    private void RefreshGreenTileVerificationElementEnableState()
    {
      this.spinEditDeltaEMax.Enabled = this.checkGreenTileVerificationActive.Checked;
      this.simpleButtonCreateCustomReference.Enabled = this.checkGreenTileVerificationActive.Checked;
      this.simpleButtonClearAllCustomReferences.Enabled = this.checkGreenTileVerificationActive.Checked;
    }

    /// <summary>
    /// This always hides the label, whatever the interval or calibration state.
    /// </summary>
    public void UpdateGuiCalibrationRequired() => this.labelCalibrationRequired.Visible = false;

    private void SetCalibrationInterval()
    {
      // Edits arrive as free text; blank or non-numeric text leaves the stored interval unchanged.
      if (!int.TryParse(this.comboBoxCalibrationInterval.EditValue?.ToString(), out var parsedInterval))
      {
        return;
      }

      // The sign is dropped, so -30 is stored as 30.
      var calibrationInterval = Math.Abs(parsedInterval);

      // A null stored interval skips this check, so the first valid entry is always written.
      if (!this.ConfigurationRow.IsCalibrationIntervalNull() && calibrationInterval == this.ConfigurationRow.CalibrationInterval)
      {
        // Manually changing calibration interval triggers ComboBoxCalibrationInterval_EditValueChanged and
        // ComboBoxCalibrationInterval_SelectedIndexChanged which call this method twice.
        return;
      }

      this.ConfigurationRow.CalibrationInterval = calibrationInterval;
      this.UpdateGuiCalibrationRequired();
    }

    /// <summary>
    /// Writes the new mode and then rebuilds the lens list, which may reset the lens position to
    /// its default if the old one is not allowed.
    /// </summary>
    private void ComboBoxMeasurementMode_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.ConfigurationRow.MeasurementMode = ((AlraLioCi7xxxBase.MeasurementMode)this.comboBoxMeasurementMode.EditValue).Id;
      this.UpdateLensPosition();
    }

    private void ComboBoxSpectrumFormat_SelectedIndexChanged(object sender, EventArgs e) => this.ConfigurationRow.SpectrumFormat = ((AlraLioCi7xxxBase.Wavelength)this.comboBoxSpectrumFormat.EditValue).Id;

    private void ComboUvFilter_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.ConfigurationRow.UvFilter = ((AlraLioCi7xxxBase.UvFilter)this.comboBoxUvFilter.EditValue).Id;
      // Keeps the UV amount group's enabled state in step with the new filter choice, using the
      // same rule as InitializeUvFilter.
      this.groupBoxUVAmount.Enabled = this.ConfigurationRow.UvFilter == AlraLioCi7xxxBase.UvFilter.Included.Id;
    }

    private void ComboBoxAperture_SelectedIndexChanged(object sender, EventArgs e) => this.ConfigurationRow.Aperture = ((AlraLioCi7xxxBase.AperturePlate)this.comboBoxAperture.EditValue).Id;

    private void ComboBoxLensPosition_SelectedIndexChanged(object sender, EventArgs e) => this.ConfigurationRow.LensPosition = ((AlraLioCi7xxxBase.LensPosition)this.comboBoxLensPosition.EditValue).Id;

    private void ComboBoxFlashModes_SelectedIndexChanged(object sender, EventArgs e) => this.ConfigurationRow.FlashMode = ((AlraLioCi7xxxBase.FlashesPerMeasurementMode)this.comboBoxFlashModes.EditValue).Id;

    /// <summary>
    /// Has no effect when no driver can be found.
    /// </summary>
    private void SimpleButtonCalibrateUv_Click(object sender, EventArgs e) => this.CurrentDriver()?.CalibrateUv();

    private void ComboBoxCalibrationInterval_SelectedIndexChanged(object sender, EventArgs e) => this.SetCalibrationInterval();

    private void ComboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e) => this.SetCalibrationInterval();

    /// <summary>
    /// The spin editor's decimal value is converted to the row's double column; the editor allows
    /// 0.1 to 1 in steps of 0.1.
    /// </summary>
    private void SpinEditDeltaEMax_EditValueChanged(object sender, EventArgs e) => this.ConfigurationRow.GreenTileVerificationMaxDeltaE = (double)this.spinEditDeltaEMax.Value;

    private void CheckGreenTileVerificationActive_CheckedChanged(object sender, EventArgs e)
    {
      this.ConfigurationRow.GreenTileVerificationActive = this.checkGreenTileVerificationActive.Checked;
      this.RefreshGreenTileVerificationElementEnableState();
    }

    private void CreateCustomReferenceButton_Click(object sender, EventArgs e)
    {
      this.CurrentDriver()?.CreateCustomGreenTileReference();
    }

    private void ClearAllCustomReferences_Click(object sender, EventArgs e)
    {
      this.CurrentDriver()?.ClearAllCustomGreenTileReferences();
    }

    private void ComboBoxNetProfilerMode_SelectedIndexChanged(object sender, EventArgs e) => this.ConfigurationRow.NetProfilerMode = ((AlraLioCi7xxxBase.NetProfilerMode)this.comboBoxNetProfilerMode.EditValue).Id;

    /// <summary>
    /// Stores the raw track bar value (0–999) and shows it divided by 10, e.g. 730 shows as 73,
    /// with 999 shown as 100.
    /// </summary>
    private void trackBarUVAmount_Scroll(object sender, EventArgs e)
    {
      this.configuration.Configuration[0].UVAmount = this.trackBarUVAmount.Value;
      this.textBoxUVAmount.Text = Convert.ToString(this.trackBarUVAmount.Value / 10);
      if (999 == this.trackBarUVAmount.Value)
      {
        this.textBoxUVAmount.Text = "100";
      }
    }

    /// <summary>
    /// Runs after every key press: the text is parsed and clamped to 0–100, then scaled by 10 onto
    /// the track bar and into the row.
    /// </summary>
    private void textBoxUVAmount_KeyUp(object sender, KeyEventArgs e)
    {
      int currentTextBoxVal;

      if (int.TryParse(this.textBoxUVAmount.Text, out currentTextBoxVal))
      {
        if (currentTextBoxVal >= 100)
        {
          currentTextBoxVal = 100;
        }

        if (currentTextBoxVal < 0)
        {
          currentTextBoxVal = 0;
        }

        this.textBoxUVAmount.Text = Convert.ToString(currentTextBoxVal);
      }
      else
      {
        this.textBoxUVAmount.Text = "0";
      }

      // Rewriting Text moves the caret, so it is put back at the end to let typing continue.
      this.textBoxUVAmount.SelectionStart = this.textBoxUVAmount.Text.Length;
      // For example, 45 becomes 450, and 100 becomes 1000, which is capped to the track bar
      // maximum of 999.
      currentTextBoxVal *= 10;
      if (currentTextBoxVal > 999)
      {
        currentTextBoxVal = 999;
      }

      this.trackBarUVAmount.Value = currentTextBoxVal;
      // The row is written on every key press, not only when the text box loses focus.
      this.configuration.Configuration[0].UVAmount = currentTextBoxVal;
    }
  }
}
