/*
 * A settings panel for a spectrometer driver that reads and writes every option through the first
 * row of a Cm3700APlusConfig DataSet. The constructor only keeps or creates that DataSet, and
 * nothing else happens until the control is loaded. On Load it looks up the driver through the
 * hosting form. If there is no driver, or the driver refuses use, the control is disabled and the
 * permission label is shown. Otherwise each editor is filled with the choices the SDK allows for
 * the instrument type, and the stored value or a default is selected. From then on, each change
 * handler writes its value straight back into the row.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace KonicaMinoltaCM3700APlus
{
    public partial class ConfigurationControl : ConfigurationControlBase
    {
        #region Private fields
        /// <summary>
        /// The DataSet exposed through ConfigurationDS; every handler edits its first Configuration
        /// row in place.
        /// </summary>
        readonly Cm3700APlusConfig configuration;
        /// <summary>
        /// Set only in Load, once the driver has allowed use; the Initialize methods read it to
        /// pick compatible choices and defaults.
        /// </summary>
        InstrumentType instrumentType;
        #endregion

        #region Constructor
        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();

            // A null DataSet, or one of another type, is replaced by a new empty
            // Cm3700APlusConfig, so the caller must read edits back through ConfigurationDS rather
            // than from the object it passed in.
            this.configuration = (configuration as Cm3700APlusConfig) ?? new Cm3700APlusConfig();
        }
        #endregion

        #region Public properties
        public override DataSet ConfigurationDS
        {
            get
            {
                return configuration;
            }
        }
        #endregion

        #region Private properties
        Cm3700APlusConfig.ConfigurationRow ConfigurationRow
        {
            get
            {
                // Assumes the Configuration table already holds at least one row; every
                // initializer and handler goes through this property.
                return configuration.Configuration[0];
            }
        }
        #endregion


        #region Private control evt. handlers
        void ConfigurationControl_Load(object sender, EventArgs e)
        {
            // The lookup is done here rather than in the constructor because FindForm needs the
            // control to be parented to a form.
            KonicaMinoltaCm3700APlusSpectroDriver driver = CurrentDriver();

            if (driver == null || !driver.IsUsageAllowed())
            {
                Enabled = false;
                labelControlPermission.Visible = true;

                // Returning early leaves every editor empty and instrumentType unset.
                return;
            }

            Enabled = true;
            labelControlPermission.Visible = false;

            instrumentType = driver.InstrumentType;

            // instrumentType must be assigned before this call, since all the compatible-element
            // lists and defaults depend on it.
            InitializeGeneralTab();
        }
        #endregion

        #region Private methods
        void InitializeGeneralTab()
        {
            InitializeComPort();
            InitializeCalibrationInterval();

            var measurementType = InitializeMeasurementType();

            InitializeSpecularComponent();
            InitializeSpectrumFormat();
            InitializeUvFilter();
            InitializeMeasurementArea();

            // This runs after all the initializers so its Enabled settings override the item-count
            // rules each initializer applied.
            UpdateParametersLinkedToMeasurementType(measurementType);
        }
        void InitializeComPort()
        {
            string[] comPorts = ComPortService.GetComPortsAsStrings(true);

            comboBoxEditComPort.Properties.Items.Clear();
            comboBoxEditComPort.Properties.Items.AddRange(comPorts.ToArray());
            // "Auto" is put at index 0 so it comes first; a null ComPort shows it, and choosing it
            // stores the literal text "Auto".
            comboBoxEditComPort.Properties.Items.Insert(0, "Auto");

            comboBoxEditComPort.EditValue = (ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort);
        }
        void InitializeCalibrationInterval()
        {
            var compatibleElements = KonicaMinoltaCmSdk.CalibrationInterval.CompatibleElements();

            // A stored interval missing from the compatible list is added so it can still be
            // selected; for example, if the list is 1, 8, 24 and the row holds 12, the items
            // become 1, 8, 12, 24 after sorting.
            if (!ConfigurationRow.IsCalibrationIntervalNull() &&
                !compatibleElements.Contains(ConfigurationRow.CalibrationInterval))
            {
                compatibleElements.Add(ConfigurationRow.CalibrationInterval);
            }
            compatibleElements.Sort();

            comboBoxCalibrationInterval.Properties.Items.AddRange(compatibleElements);
            comboBoxCalibrationInterval.SelectedItem = ConfigurationRow.IsCalibrationIntervalNull() ?
                                                            KonicaMinoltaCmSdk.CalibrationInterval.Default() :
                                                            ConfigurationRow.CalibrationInterval;

            // Shows or hides the red warning for the interval just loaded.
            UpdateGuiCalibrationRequired();
        }
        KonicaMinoltaCmSdk.MeasurementType InitializeMeasurementType()
        {
            comboBoxMeasurementType.Properties.Items.AddRange(KonicaMinoltaCmSdk.MeasurementType.CompatibleElements(instrumentType));

            // FromIdOrDefault falls back to the instrument's default when the stored id doesn't
            // fit this instrument type.
            var measurementType = ConfigurationRow.IsMeasurementTypeNull() ?
                                                    KonicaMinoltaCmSdk.MeasurementType.Default(instrumentType) :
                                                    KonicaMinoltaCmSdk.MeasurementType.FromIdOrDefault(ConfigurationRow.MeasurementType, instrumentType);

            comboBoxMeasurementType.SelectedItem = measurementType;
            // With a single choice there is nothing to pick, so the editor is disabled.
            comboBoxMeasurementType.Enabled = comboBoxMeasurementType.Properties.Items.Count > 1;

            return measurementType;
        }
        void InitializeSpecularComponent()
        {
            comboBoxSpecularComponent.Properties.Items.AddRange(KonicaMinoltaCmSdk.MeasurementConditionScie.CompatibleElements(instrumentType));
            comboBoxSpecularComponent.SelectedItem = ConfigurationRow.IsSpecularComponentNull() ?
                                                        KonicaMinoltaCmSdk.MeasurementConditionScie.Default(instrumentType) :
                                                        KonicaMinoltaCmSdk.MeasurementConditionScie.FromIdOrDefault(ConfigurationRow.SpecularComponent, instrumentType);
            comboBoxSpecularComponent.Enabled = comboBoxSpecularComponent.Properties.Items.Count > 1;
        }
        void InitializeSpectrumFormat()
        {
            comboBoxSpectrumFormat.Properties.Items.AddRange(KonicaMinoltaCmSdk.MeasurementSpectrumFormat.CompatibleElements(instrumentType));
            comboBoxSpectrumFormat.SelectedItem = ConfigurationRow.IsSpectrumFormatNull() ?
                                                        KonicaMinoltaCmSdk.MeasurementSpectrumFormat.Default(instrumentType) :
                                                        KonicaMinoltaCmSdk.MeasurementSpectrumFormat.FromIdOrDefault(ConfigurationRow.SpectrumFormat, instrumentType);
            comboBoxSpectrumFormat.Enabled = comboBoxSpectrumFormat.Properties.Items.Count > 1;
        }
        void InitializeUvFilter()
        {
            // A null value starts the filter at 0. A stored value outside 0–100 would make the
            // TrackBar.Value assignment throw ArgumentOutOfRangeException.
            int uvFilter = ConfigurationRow.IsUvFilterNull() ? 0 : ConfigurationRow.UvFilter;

            trackBarUvFilter.Minimum = 0;
            trackBarUvFilter.Maximum = 100;
            trackBarUvFilter.Value = uvFilter;

            textBoxUvFilter.Text = uvFilter.ToString();
        }
        void InitializeMeasurementArea()
        {
            comboBoxMeasurementArea.Properties.Items.AddRange(KonicaMinoltaCmSdk.MeasurementArea.CompatibleElements(instrumentType));
            comboBoxMeasurementArea.SelectedItem = ConfigurationRow.IsMeasurementAreaNull() ?
                                                        KonicaMinoltaCmSdk.MeasurementArea.Default(instrumentType) :
                                                        KonicaMinoltaCmSdk.MeasurementArea.FromIdOrDefault(ConfigurationRow.MeasurementArea, instrumentType);
            comboBoxMeasurementArea.Enabled = comboBoxMeasurementArea.Properties.Items.Count > 1;
        }

        KonicaMinoltaCm3700APlusSpectroDriver CurrentDriver()
        {
            // Returns null when the control isn't on a form implementing IHasSpectroDriverForm, or
            // when that form's driver is of another type.
            var form = FindForm() as IHasSpectroDriverForm;

            return form?.Driver as KonicaMinoltaCm3700APlusSpectroDriver;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Private methods
        void UpdateParametersLinkedToMeasurementType(KonicaMinoltaCmSdk.MeasurementType measurementType)
        {
            // Specular choice is allowed only for reflectance types; the count checked here is the
            // measurement-type editor's.
            comboBoxSpecularComponent.Enabled = measurementType.IsAReflectanceType() && comboBoxMeasurementType.Properties.Items.Count > 1;

            bool isATransmittanceType = measurementType.IsATransmittanceType();

            // Transmittance types disable the UV filter controls and the area editor. Any other
            // type enables the area editor even if it has only one item.
            trackBarUvFilter.Enabled = !isATransmittanceType;
            textBoxUvFilter.Enabled = !isATransmittanceType;
            labelUvFilter0Pct.Enabled = !isATransmittanceType;
            labelUvFilter100Pct.Enabled = !isATransmittanceType;
            comboBoxMeasurementArea.Enabled = !isATransmittanceType;
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Updates the GUI parts related to the CalibrationRequired value.
        /// </summary>
        public void UpdateGuiCalibrationRequired()
        {
            // The decision comes from the driver's static rule applied to the current row, so the
            // warning shows whatever state the row holds.
            bool calibrationRequired = KonicaMinoltaCm3700APlusSpectroDriver.IsCalibrationRequired(ConfigurationRow);

            labelCalibrationRequired.Visible = calibrationRequired;
        }
        void SetCalibrationInterval()
        {
            // A cleared editor changes nothing, which leaves the stored interval as it was.
            if (String.IsNullOrEmpty(comboBoxCalibrationInterval.EditValue?.ToString()))
            {
                return;
            }

            // Text that is not a number falls back to the SDK default, and a negative entry
            // becomes positive, so "-12" is stored as 12.
            int calibrationInterval = Math.Abs(Int32.TryParse(comboBoxCalibrationInterval.EditValue.ToString(), out var parsedValue) ? parsedValue :
                                                                                                                                       KonicaMinoltaCmSdk.CalibrationInterval.Default());

            // Both change events call this method, so the second call for the same edit finds the
            // value unchanged and returns without refreshing the label again.
            if (!ConfigurationRow.IsCalibrationIntervalNull() &&
                (calibrationInterval == ConfigurationRow.CalibrationInterval))
            {
                return;
            }

            ConfigurationRow.CalibrationInterval = calibrationInterval;

            UpdateGuiCalibrationRequired();
        }
        #endregion

        #region Private events
        void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The displayed text, including "Auto", is stored as the port.
            ConfigurationRow.ComPort = comboBoxEditComPort.EditValue.ToString();
        }
        void comboBoxCalibrationInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCalibrationInterval();
        }
        void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e)
        {
            SetCalibrationInterval();
        }
        void comboBoxSpecularComponent_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The editor holds SDK objects, and only their Id is persisted.
            ConfigurationRow.SpecularComponent =
                ((KonicaMinoltaCmSdk.MeasurementConditionScie)comboBoxSpecularComponent.EditValue).Id;
        }
        void ComboBoxMeasurementType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The new type is saved and then re-applied to the dependent controls, so switching to
            // transmittance disables them at once.
            KonicaMinoltaCmSdk.MeasurementType measurementType = (KonicaMinoltaCmSdk.MeasurementType)comboBoxMeasurementType.EditValue;

            ConfigurationRow.MeasurementType = measurementType.Id;

            UpdateParametersLinkedToMeasurementType(measurementType);
        }
        void TrackBarUvFilter_Scroll(object sender, EventArgs e)
        {
            // Keeps the text box in step with the slider; the row gets the same value.
            ConfigurationRow.UvFilter = trackBarUvFilter.Value;

            textBoxUvFilter.Text = trackBarUvFilter.Value.ToString();
        }
        void TextBoxUvFilter_KeyUp(object sender, KeyEventArgs e)
        {
            int value = 0;

            // Input is clamped: "150" becomes 100, "-5" becomes 0, and empty or non-numeric text
            // such as "abc" becomes 0.
            if (Int32.TryParse(textBoxUvFilter.Text, out value))
            {
                // Prohibit truncated and check maximum and minimum
                value = Math.Max(0, Math.Min(100, value));
            }
            else
            {
                value = 0;
            }

            textBoxUvFilter.Text = value.ToString();
            // Rewriting Text would move the caret, so it is put back at the end to let typing
            // continue.
            textBoxUvFilter.SelectionStart = textBoxUvFilter.Text.Length;
            trackBarUvFilter.Value = value;

            // Unlike the slider path, every key release writes the row, even when the value did
            // not change.
            ConfigurationRow.UvFilter = value;
        }
        void ComboBoxSpectrumFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigurationRow.SpectrumFormat =
                ((KonicaMinoltaCmSdk.MeasurementSpectrumFormat)comboBoxSpectrumFormat.EditValue).Id;
        }
        void ComboBoxMeasurementArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores only the Id of the chosen area, as the other SDK-backed editors do.
            ConfigurationRow.MeasurementArea =
                ((KonicaMinoltaCmSdk.MeasurementArea)comboBoxMeasurementArea.EditValue).Id;
        }
        #endregion
    }
}
