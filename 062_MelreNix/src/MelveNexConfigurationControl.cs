/*
 * Edits the first row of the Configuration table of a MelveNexConfigDS through the tabbed editors,
 * and shows the first DeviceInfo row on the info tab. Load copies row values into the editors and
 * fills the option lists. From then on, each editor's change handler writes straight back to the
 * shared configRow, so that field must be set before any handler runs. Some choices constrain
 * others: the 45/0 angle mode forces image mode to none, and an "off" sample curvature clears
 * autofire. The search button asks the hosting form's driver for instruments and lists them in the
 * grid.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace MelreNix {
    public partial class MelveNexConfigurationControl : ConfigurationControlBase {
        /// <summary>
        /// Row type for the search grid; its property names match the columns' DataPropertyName
        /// values, which is how the grid binds each cell.
        /// </summary>
        internal class MelveNexDeviceInfo {
            public string? Port { get; set; }
            public string? Model { get; set; }
            public string? Firmware { get; set; }
            public string? SerialNo { get; set; }
        }

        readonly MelveNexConfigDS melveNexConfigDs;
        /// <summary>
        /// Shared by every change handler; assigned in Load and reassigned in
        /// UpdateDeviceDataAsync.
        /// </summary>
        MelveNexConfigDS.ConfigurationRow configRow;
        readonly ISpectrometerColibriPermissionValidator permissionValidator;
        readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

        public MelveNexConfigurationControl(DataSet configuration, ISpectrometerColibriPermissionValidator aPermissionValidator, ISpectroMessageBoxHelper aSpectroMessageBoxHelper) {
            spectroMessageBoxHelper = aSpectroMessageBoxHelper;
            permissionValidator = aPermissionValidator;
            InitializeComponent();

            // The `as` cast leaves this null when the passed DataSet is of another type.
            melveNexConfigDs = configuration as MelveNexConfigDS;
        }

        private void ConfigurationControlLoad(object sender, System.EventArgs e) {
            // Assigned first because setting editor values below raises their change handlers,
            // which write into configRow; for example, setting the port text parses it straight
            // back into PortNumber.
            configRow = melveNexConfigDs.Configuration[0];

            textEditPortNumber.Text = configRow.PortNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            checkEditBeeper.Checked = configRow.Beeper == 1;
            checkEditBacklight.Checked = configRow.Backlight == 1;
            checkEditAutofire.Checked = configRow.Autofire;
            textEditSwitchOffTime.Text = configRow.SwitchOffTime.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Item order must match the stored SampleCurvature index, with index 0 meaning off.
            // Setting SelectedIndex runs the curvature handler after autofire was loaded above, so
            // a stored curvature of 0 unchecks autofire and stores Autofire as false.
            sampleCurvaturComboBox.Properties.Items.Add(TextRes.SAMPLECURVATUR_OFF);
            sampleCurvaturComboBox.Properties.Items.Add(TextRes.SAMPLECURVATUR_FLAT);
            sampleCurvaturComboBox.Properties.Items.Add(TextRes.SAMPLECURVATUR_LOW);
            sampleCurvaturComboBox.Properties.Items.Add(TextRes.SAMPLECURVATUR_MEDIUM);
            sampleCurvaturComboBox.Properties.Items.Add(TextRes.SAMPLECURVATUR_HIGH);
            sampleCurvaturComboBox.SelectedIndex = configRow.SampleCurvature;

            textEditCalibrationInterval.Text = configRow.CalibrationInterval.ToString(System.Globalization.CultureInfo.InvariantCulture);


            // Item values are the bools compared with Use45Only. When Use45Only is true, the angle
            // handler may already have written NoneMode.Id into configRow.ImageMode before image
            // mode is read below.
            radioGroupAngles.Properties.Items.AddRange(new[]
            {
                new RadioGroupItem(false, TextRes.RADIOBUTTON_MULTIANGLE),
                new RadioGroupItem(true, TextRes.RADIOBUTTON_45_0)
            });
            radioGroupAngles.EditValue = configRow.Use45Only;

            radioGroupImageMode.Properties.Items.AddRange(new[]
            {
                new RadioGroupItem(ImageMode.DefaultImageMode.Id, ImageMode.DefaultImageMode.Label),
                new RadioGroupItem(ImageMode.AllFourImagesMode.Id, ImageMode.AllFourImagesMode.Label),
                new RadioGroupItem(ImageMode.NoneMode.Id, ImageMode.NoneMode.Label)
            });

            radioGroupImageMode.EditValue = configRow.ImageMode;

            radioGroupCorrectionMode.Properties.Items.AddRange(new[]
            {
                new RadioGroupItem(0, TextRes.RADIOBUTTON_DEFAULT_CORRECTION_MODE),
                new RadioGroupItem(1, TextRes.RADIOBUTTON_REVERT_CORRECTION_MODE)
            });
            radioGroupCorrectionMode.EditValue = configRow.CorrectionMode;

            // Completes synchronously, because UpdateDeviceDataAsync returns Task.CompletedTask,
            // so Wait returns at once.
            UpdateDeviceDataAsync().Wait();
            // Only the calibration interval is gated by permission; the other editors stay
            // enabled.
            bool calibrationIntervalEditAllowed = permissionValidator.HasColibriPermission(Permission.EditCriticalInstrumentSettings);
            textEditCalibrationInterval.Enabled = calibrationIntervalEditAllowed;
        }

        public override DataSet ConfigurationDS => melveNexConfigDs;

        /// <summary>
        /// Each table is used only if it exists and has at least one row; otherwise the labels and
        /// port text keep their current values. Re-reading the port number also raises the port
        /// handler, which writes the same value back.
        /// </summary>
        public Task UpdateDeviceDataAsync() {
            if (melveNexConfigDs.Tables.Contains("DeviceInfo") && melveNexConfigDs.DeviceInfo.Count > 0) {
                MelveNexConfigDS.DeviceInfoRow row = melveNexConfigDs.DeviceInfo[0];

                labelControlSerialNumber.Text = row.SerialNumber;
                labelControlCatalogNumber.Text = row.CatalogNumber;
                labelControlBootVersion.Text = row.BootVersion;
                labelControlFirmwareVersion.Text = row.FirmwareVersion;
                labelControlFPGAVersion.Text = row.FPGAVersion;
                labelControlCameraVersion.Text = row.CameraVersion;
                labelControlMechanicOptic.Text = row.MechanicOptic;
                labelControlMainboard.Text = row.MainboardNumber;
                labelLastSpectroCalibration.Text = row.LastSpectroCalibration;
                labelLastCameraCalibration.Text = row.LastCameraCalibration;
                labelLastCyanCheck.Text = row.LastCyanCheck;
            }

            if (melveNexConfigDs.Tables.Contains("Configuration") && melveNexConfigDs.Configuration.Count > 0) {
                configRow = melveNexConfigDs.Configuration[0];
                textEditPortNumber.Text = configRow.PortNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return Task.CompletedTask;
        }

        private void TextEditPortNumberEditValueChanged(object sender, System.EventArgs e) {
            // Text that doesn't parse as an int stores 0: "5" stores 5, "abc" stores 0.
            configRow.PortNumber = int.TryParse(textEditPortNumber.EditValue.ToString(), out int result) ? result : 0;
        }

        private void CheckEditBeeperCheckStateChanged(object sender, System.EventArgs e) {
            // The cast stores the CheckState enum value, Unchecked as 0 and Checked as 1; Load
            // treats only 1 as checked.
            configRow.Beeper = (int)checkEditBeeper.CheckState;
        }

        private void CheckEditBacklightCheckStateChanged(object sender, System.EventArgs e) {
            configRow.Backlight = (int)checkEditBacklight.CheckState;
        }

        private void TextEditSwitchOffTimeEditValueChanged(object sender, System.EventArgs e) {
            // Unlike the port number, unparseable text keeps the previously stored time.
            if (int.TryParse(textEditSwitchOffTime.EditValue?.ToString(), out int switchOffTime)) {
                configRow.SwitchOffTime = switchOffTime;
            }
        }

        private void checkEditAutoFire_CheckedChanged(object sender, System.EventArgs e) {
            configRow.Autofire = checkEditAutofire.Checked;
        }

        private void TextEditCalibrationIntervalEditValueChanged(object sender, System.EventArgs e) {
            // Only whole-number text parses; any other text keeps the stored interval.
            if (int.TryParse(textEditCalibrationInterval.EditValue?.ToString(), out int calibrationInterval)) {
                configRow.CalibrationInterval = calibrationInterval;
            }
        }

        private void radioGroupAngles_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Choosing 45/0 stores NoneMode.Id in the row and locks the image-mode group. Going
            // back to multi-angle only unlocks it, and the image mode stays none until the user
            // changes it.
            configRow.Use45Only = (bool)radioGroupAngles.EditValue;
            if (configRow.Use45Only) {
                radioGroupImageMode.EditValue = ImageMode.NoneMode.Id;
                radioGroupImageMode.Enabled = false;
                configRow.ImageMode = ImageMode.NoneMode.Id;
            }
            else {
                radioGroupImageMode.Enabled = true;
            }
        }

        private void radioGroupImageMode_SelectedIndexChanged(object sender, System.EventArgs e) {
            // EditValue is the Id of the selected ImageMode item, unboxed as int.
            configRow.ImageMode = (int)radioGroupImageMode.EditValue;
        }

        private void radioGroupCorrectionMode_SelectedIndexChanged(object sender, System.EventArgs e) {
            configRow.CorrectionMode = (int)radioGroupCorrectionMode.EditValue;
        }

        private void sampleCurvatureComboBox_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Index 0 (off) disables and unchecks autofire; other indices re-enable it without
            // changing its check state. The index is stored as a byte, so selecting the fourth
            // item stores 3.
            checkEditAutofire.Enabled = (sampleCurvaturComboBox.SelectedIndex != 0);
            if (!checkEditAutofire.Enabled) {
                checkEditAutofire.Checked = false;
            }
            configRow.Autofire = checkEditAutofire.Checked;
            configRow.SampleCurvature = (byte)sampleCurvaturComboBox.SelectedIndex;
        }

#nullable enable
        /// <summary>
        /// Returns null when the control is not hosted in an IHasSpectroDriverForm, or when that
        /// form's driver is not an IMelreNix.
        /// </summary>
        Interfaces.IMelreNix? MelreNixDriver() {
            return (FindForm() as IHasSpectroDriverForm)?.Driver as Interfaces.IMelreNix;
        }

        /// <summary>
        /// The grid always gets a new list, which is empty when there is no driver or nothing is
        /// found. Each record is split on tabs, and only records with exactly seven fields are
        /// kept, using fields 0, 1, 4 and 5: "3\tM\ta\tb\tSN\tFW\tc" becomes Port "3", Model "M",
        /// SerialNo "SN", Firmware "FW".
        /// </summary>
        private void buttonSearch_Click(object sender, System.EventArgs e) {
            System.Windows.Forms.Cursor cursor = Cursor;
            Cursor = Cursors.WaitCursor;
            List<MelveNexDeviceInfo> instrumentsFound = [];
            Interfaces.IMelreNix? driver = MelreNixDriver();
            if (driver is not null) {
                string[] instrumentArray = driver.SearchInstruments();
                if (instrumentArray.Length == 0) {
                    spectroMessageBoxHelper.InformationWithCaption(TextRes.NoInstrumentFound, TextRes.InstrumentSearch);
                }
                foreach (string instrument in instrumentArray) {
                    string[] properties = instrument.Split('\t');
                    if (properties.Length == 7) {
                        instrumentsFound.Add(new MelveNexDeviceInfo { Port = properties[0], Model = properties[1], SerialNo = properties[4], Firmware = properties[5] });
                    }
                }
            }
            MelveNexList.DataSource = instrumentsFound;
            if (instrumentsFound.Count == 1) {
                // With exactly one instrument, its port must be numeric for int.Parse; setting
                // EditValue raises the port handler, which stores it in the row.
                textEditPortNumber.EditValue = int.Parse(instrumentsFound[0].Port!);
            }
            Cursor = cursor;
        }
#nullable restore
    }
}
