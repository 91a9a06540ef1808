/*
 * Binds the controls of a three-tab settings panel to the first row of a QuaveNorConfigDS dataset.
 * Load lists the serial ports, copies the row's values into the controls and builds the
 * calibration interval list. After that, each change handler writes its control's value back into
 * the row. SetMeasurementParameters enables, locks or forces the other groups from the selected
 * measurement type. The userSelectionChange flag stays false until Load has seeded the controls,
 * so only later changes save or restore the Old* reflectance settings.
 */
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Legacy.Abstractions;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;

namespace QuaveNor
{
    public partial class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary>
        /// Only the DataSet constructor sets this; the as-cast leaves it null when a different
        /// DataSet type is passed.
        /// </summary>
        private readonly QuaveNorConfigDS configuration;
        /// <summary>
        /// False while Load assigns the stored values, so any handler fired by that seeding neither
        /// saves to nor restores from the Old* fields.
        /// </summary>
        private bool userSelectionChange; // used to inital the variable only onece

        /// <summary>
        /// Leaves configuration null, and Load reads ConfigurationRow, so a working control needs
        /// the other constructor.
        /// </summary>
        public ConfigurationControl()
        {
            InitializeComponent();
        }

        public ConfigurationControl(System.Data.DataSet configuration)
        {
            InitializeComponent();
            this.configuration = configuration as QuaveNorConfigDS;
        }

        /// <summary>
        /// Returns the same dataset the handlers edit, so callers see every change without a
        /// separate save step.
        /// </summary>
        public override System.Data.DataSet ConfigurationDS => configuration;

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            //fill comport comboBox with currently accessible comports by getting all port names found on current system
            comboBoxEditComPort.Properties.Items.Clear();
            // Ports are listed once per Load; a port that appears later shows up only when the
            // control loads again.
            foreach (var key in SerialPort.GetPortNames())
            {
                comboBoxEditComPort.Properties.Items.Add(key);
            }

            //set defaults
            comboBoxEditComPort.EditValue = ConfigurationRow.ComPort;
            // If setting EditValue raises the matching SelectedIndexChanged handler, that handler
            // only writes the same value back, because the flag is still false.
            radioGroupLocalTrigger.EditValue = ConfigurationRow.LocalTrigger;
            radioGroupAperture.EditValue = ConfigurationRow.MeasurementArea;
            radioGroupSpecularComponent.EditValue = ConfigurationRow.SpecularType;
            radioGroupMeasurementType.EditValue = ConfigurationRow.MeasurementType;
            radioGroupWaveLengths.EditValue = ConfigurationRow.NumberOfWaveLengths;

            // Runs before the flag is set, so the restore from Old* values and the default writes
            // to the row are skipped on load.
            SetMeasurementParameters();
            userSelectionChange = true;

            // The stored interval goes in first, so it is listed at the top even when it is not 4,
            // 8 or 24.
            comboBoxCalibrationInterval.Properties.Items.Add(ConfigurationRow.CalibrationInterval);

            // add rest of items
            var intervals = new List<int> { 4, 8, 24 };
            foreach (var interval in intervals)
            {
                // Skips the stored value to avoid a duplicate: stored 12 gives 12, 4, 8, 24, and
                // stored 8 gives 8, 4, 24.
                if (interval != ConfigurationRow.CalibrationInterval)
                {
                    comboBoxCalibrationInterval.Properties.Items.Add(interval);
                }
            }
            // The value equals the row's, so SetCalibrationInterval makes no change if the event
            // fires here.
            comboBoxCalibrationInterval.EditValue = ConfigurationRow.CalibrationInterval;

            UpdateGuiCalibrationRequired();
        }

        /// <summary>
        /// Every read and write uses row 0, so the Configuration table must already hold a row.
        /// </summary>
        private QuaveNorConfigDS.ConfigurationRow ConfigurationRow => configuration.Configuration[0];

        private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigurationRow.ComPort = (string)comboBoxEditComPort.EditValue;
        }

        private void radioGroupSpecularComponent_SelectedIndexChanged(object sender, EventArgs e)
        {
            //if "all" is selected updates local trigger group to be disabled
            ConfigurationRow.SpecularType = (string)radioGroupSpecularComponent.EditValue;

            //special condition for "all" in reflectance measurements
            if (((string)radioGroupSpecularComponent.EditValue).Equals("3") && ConfigurationRow.MeasurementType.Equals("1"))
            {
                radioGroupLocalTrigger.Enabled = false;
                radioGroupLocalTrigger.EditValue = false;
            }
            else
            {
                radioGroupLocalTrigger.Enabled = true;
            }


            // user changes to settings are sotred in a differnet variable for reflectance only
            if (this.userSelectionChange)
            {
                // Only reflectance choices are kept in OldSpecularType; the other types force
                // their own values, which must not overwrite the user's choice.
                if (((string)radioGroupMeasurementType.EditValue).Equals("1"))// if selected measurement type is reflectance save user selceted setting
                {
                    ConfigurationRow.OldSpecularType = (string)radioGroupSpecularComponent.EditValue;
                }
            }

        }

        private void radioGroupAperture_SelectedIndexChanged(object sender, EventArgs e)
        {
            //sets measurematspotsize field
            ConfigurationRow.MeasurementArea = (string)radioGroupAperture.EditValue;

            // user changes to settings are sotred in a differnet variable
            if (this.userSelectionChange)
            {
                // As with the specular type, OldMeasurementArea keeps only the aperture chosen in
                // reflectance so that switching back can restore it.
                if (((string)radioGroupMeasurementType.EditValue).Equals("1"))// if selected measurement type is reflectance save user selceted setting
                {
                    ConfigurationRow.OldMeasurementArea = (string)radioGroupAperture.EditValue;
                }
            }
        }

        private void radioGroupLocalTrigger_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast assumes the item values loaded from resources are booleans.
            ConfigurationRow.LocalTrigger = (bool)radioGroupLocalTrigger.EditValue;
        }

        private void radioGroupMeasurementType_SelectedIndexChanged(object sender, EventArgs e)
        {
            //sets MeasureMode dataset field
            ConfigurationRow.MeasurementType = (string)radioGroupMeasurementType.EditValue;
            //sets defaults and ui groups depenent on radio button selection
            SetMeasurementParameters();
        }

        private void radioGroupWaveLengths_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 accepts whatever object type the resource-loaded item value has.
            ConfigurationRow.NumberOfWaveLengths = Convert.ToInt32(radioGroupWaveLengths.EditValue);
            // A count of 31 starts at 400; any other count starts at 380.
            ConfigurationRow.FirstWaveLength = 31 == ConfigurationRow.NumberOfWaveLengths ? 400 : 380;
        }

        private void SetMeasurementParameters()
        {
            //aperture radio value 20mm
            var apertureItem20mm = radioGroupAperture.Properties.Items.FirstOrDefault(i => i.Value.ToString() == "2");
            // Re-enabled on every call so the 20mm item returns after leaving irradiance; this
            // relies on an item with value "2" existing.
            apertureItem20mm.Enabled = true;

            //if "TotalRadianceFlux" or "TotalReflectance" selected show setting controls --------------------------------------
            if (((string)radioGroupMeasurementType.EditValue).Equals("1"))
            {
                radioGroupAperture.Enabled = true;
                radioGroupSpecularComponent.Enabled = true;
                radioGroupLocalTrigger.Enabled = true;

                // special condition for specular component type "all"
                if (ConfigurationRow.SpecularType.Equals("3"))
                {
                    radioGroupLocalTrigger.Enabled = false;
                    radioGroupLocalTrigger.EditValue = false;
                    ConfigurationRow.LocalTrigger = false;
                }
                else
                {
                    radioGroupLocalTrigger.Enabled = true;
                }


                // get user settings from local variables and display in user interface
                if (this.userSelectionChange)
                {

                    // Restoring the saved reflectance choices also writes them back to the row
                    // through the aperture and specular handlers.
                    radioGroupAperture.EditValue = ConfigurationRow.OldMeasurementArea;
                    radioGroupSpecularComponent.EditValue = ConfigurationRow.OldSpecularType;

                }
            }
            //if "Irradiance" selected show setting controls --------------------------------------
            else if (((string)radioGroupMeasurementType.EditValue).Equals("3"))
            {
                // Irradiance ("3") disables the 20mm choice, and an aperture left at "2" drops to
                // "1".
                apertureItem20mm.Enabled = false;
                // radio group aperture back to default state if user last used 20mm aperture in Reflecance
                if (((string)radioGroupAperture.EditValue).Equals("2"))
                {
                    radioGroupAperture.EditValue = "1";
                }

                radioGroupAperture.Enabled = true;

                radioGroupSpecularComponent.Enabled = false;
                // Specular type is locked at "2" while irradiance is selected.
                radioGroupSpecularComponent.EditValue = "2";
                radioGroupLocalTrigger.Enabled = true;

                if (this.userSelectionChange)
                {
                    // Writes the forced values into the row directly, alongside whatever the
                    // handlers wrote.
                    ConfigurationRow.MeasurementArea = "1";
                    ConfigurationRow.SpecularType = "2";

                }

            }
            //if "Luminance" or "Chromaticity XyzY" selected show setting controls --------------------------------------
            else if (((string)radioGroupMeasurementType.EditValue).Equals("2") || ((string)radioGroupMeasurementType.EditValue).Equals("4") || ((string)radioGroupMeasurementType.EditValue).Equals("5"))
            {
                // Types "2", "4" and "5" lock aperture and specular type at "1"; type "5" also
                // forces local trigger off.
                radioGroupAperture.Enabled = false;
                radioGroupAperture.EditValue = "1";

                radioGroupSpecularComponent.Enabled = false;
                radioGroupSpecularComponent.EditValue = "1";

                if (((string)radioGroupMeasurementType.EditValue).Equals("5"))
                {
                    radioGroupLocalTrigger.Enabled = false;
                    radioGroupLocalTrigger.EditValue = false;
                }
                else
                {
                    radioGroupLocalTrigger.Enabled = true;
                }


                if (this.userSelectionChange)
                {
                    ConfigurationRow.MeasurementArea = "1";
                    ConfigurationRow.SpecularType = "1";
                    if (((string)radioGroupMeasurementType.EditValue).Equals("5"))
                    {
                        ConfigurationRow.LocalTrigger = false;
                    }

                }
            }
        }

        private void UpdateGuiCalibrationRequired()
        {
            // The label's visibility comes from the driver's check on the whole dataset, so it is
            // re-evaluated whenever the interval or the connection changes.
            labelCalibrationRequired.Visible = QuaveNorSpectroDriver.IsCalibrationRequired(configuration);
        }

        /// <summary>
        /// Lets the caller refresh the calibration warning after a connection check.
        /// </summary>
        internal void PostCheckConnection()
        {
            UpdateGuiCalibrationRequired();
        }

        private void ComboBoxCalibrationInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCalibrationInterval();
        }

        private void SetCalibrationInterval()
        {
            // Blank or non-numeric text leaves the interval unchanged.
            if (int.TryParse(comboBoxCalibrationInterval.EditValue?.ToString(), out var newValue) && newValue != ConfigurationRow.CalibrationInterval)
            {
                // The sign is dropped after the comparison, so -8 is stored as 8.
                newValue = Math.Abs(newValue);
                ConfigurationRow.CalibrationInterval = newValue;
                UpdateGuiCalibrationRequired();
            }
        }

        private void ExternalCalibrationTileMeasureBtn_Click(object sender, EventArgs e)
        {
            // Does nothing when no matching driver is found.
            CurrentDriver()?.ReadAndSetExternalCalibrationPetriTile();
        }

        private QuaveNorSpectroDriver CurrentDriver()
        {
            // Null when the control is not on a form implementing IHasSpectroDriverForm, or when
            // that form's driver is not a QuaveNorSpectroDriver.
            return (FindForm() as IHasSpectroDriverForm)?.Driver as QuaveNorSpectroDriver;
        }
    }
}
