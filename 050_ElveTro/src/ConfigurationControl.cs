/*
 * A settings panel that shows one configuration row of a typed DataSet in DevExpress editors and
 * writes each edit straight back into that row. On load it fills the port list, radio groups and
 * interval choices, copies the row's values into the editors, and enables the hardware-critical
 * editors only when the permission validator grants it. The change handlers store the new value in
 * row 0 and, for settings that matter to it, recompute the calibration-required label through the
 * driver's static check. The upload button opens a driver, checks the connection and then uploads
 * calibration data. Row 0 must exist before Load fires, because every change handler indexes
 * Configuration[0].
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using Selratia.Permissions;
using DevExpress.XtraEditors.Controls;

namespace ElveTro
{
    public class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary>
        /// Typed DataSet whose first Configuration row holds every setting edited here;
        /// ConfigurationDS hands this same object back to the caller.
        /// </summary>
        private readonly ElveTroConfigDS configuration;
        /// <summary>
        /// Passed to each driver created for the calibration upload.
        /// </summary>
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Consulted once, on Load, to decide which hardware-critical editors stay enabled.
        /// </summary>
        private readonly ISpectrometerColibriPermissionValidator permissionValidator;
        private DevExpress.XtraEditors.GroupControl groupBoxReflectionTransmission;
        private DevExpress.XtraEditors.GroupControl groupBoxCom;
        private DevExpress.XtraEditors.RadioGroup radioGroupSpecularComponent;
        private DevExpress.XtraEditors.RadioGroup radioGroupAperture;
        private DevExpress.XtraEditors.GroupControl groupBoxAperture;
        private DevExpress.XtraEditors.GroupControl groupBoxSpecularComponent;
        private DevExpress.XtraEditors.RadioGroup radioGroupReflectionTransmission;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private DevExpress.XtraEditors.GroupControl groupBoxWavelengths;
        private DevExpress.XtraEditors.RadioGroup radioGroupWavelengths;
        private DevExpress.XtraEditors.GroupControl groupBoxCalibInterval;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
        private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton simpleButtonUploadCalibrationData;
        private DevExpress.XtraEditors.LabelControl labelControl1;

        public ConfigurationControl(DataSet configuration, IObjectFactory anObjectFactory, ISpectrometerColibriPermissionValidator aPermissionValidator)
        {
            this.objectFactory = anObjectFactory;
            this.permissionValidator = aPermissionValidator;
            // Builds the controls and wires all event handlers, including Load. None of them run
            // until the control loads, so assigning configuration afterwards is in time.
            InitializeComponent();
            // The as cast yields null for any other DataSet type, and ConfigurationDS then returns
            // null.
            this.configuration = configuration as ElveTroConfigDS;
        }

        public override DataSet ConfigurationDS
        {
            get
            {
                return configuration;
            }
        }

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {          
            string[] portNames = ComPortService.GetComPortsAsStrings(false);

            comboBoxEditComPort.Properties.Items.Clear();
            comboBoxEditComPort.Properties.Items.AddRange(portNames.ToArray<object>());

            //reflectance or transmission button
            radioGroupReflectionTransmission.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem(true, TextRes.RADIOBUTTON_REFLECTION),
                new RadioGroupItem(false, TextRes.RADIOBUTTON_TRANSMISSION)
            });

            //specular component radiobuttons
            radioGroupSpecularComponent.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem(0, "SCI"),
                new RadioGroupItem(1, "SCE")
            });

            //aperture radiobuttons
            radioGroupAperture.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem("SAV", TextRes.RADIOBUTTON_SAV),
                new RadioGroupItem("MAV", TextRes.RADIOBUTTON_MAV),
                new RadioGroupItem("LAV", TextRes.RADIOBUTTON_LAV),
                new RadioGroupItem("PETRIDISH", TextRes.RADIOBUTTON_PETRIDISH)
            });

            //Wavelengths
            radioGroupWavelengths.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem(31, "31 (400-700)"),
                new RadioGroupItem(36, "36 (380-730)*")
            });

            // All later reads and writes in this control go through this same first row.
            ElveTroConfigDS.ConfigurationRow row = this.configuration.Configuration[0];
            // The stored interval is added first so it is listed even when it is not 4, 8 or 24,
            // and the loop skips it to avoid a duplicate. For example, 8 gives items 8, 4, 24 and
            // 12 gives 12, 4, 8, 24.
            comboBoxCalibrationInterval.Properties.Items.Add(row.CalibrationInterval);
            foreach (int calibrationInterval in new int[] { 4, 8, 24 })
            {
                if(calibrationInterval != row.CalibrationInterval)
                {
                    comboBoxCalibrationInterval.Properties.Items.Add(calibrationInterval);
                }
            }

            // Keeps the stored port when no ports were found or the port is in the list; otherwise
            // the first listed port is selected. For example, a stored port missing from two found
            // ports gives the first of those two.
            if ((portNames.Length == 0) || (Array.IndexOf(portNames, row.ComPort) != -1)) //dont set to values that does not exist
            {
                comboBoxEditComPort.EditValue = row.ComPort;
            }
            else
            {
                comboBoxEditComPort.EditValue = portNames[0];
            }

            //reflectance or transmission
            radioGroupReflectionTransmission.EditValue = row.Reflectance;

            //SCI or SCE
            radioGroupSpecularComponent.EditValue = row.SpecularComponent;

            //aperture
            radioGroupAperture.EditValue = row.Aperture;

            //wavelengths
            radioGroupWavelengths.EditValue = row.Wavelengths;

            //Calibration Interval
            comboBoxCalibrationInterval.EditValue = row.CalibrationInterval;

            // Makes the label match the freshly loaded row.
            UpdateGuiCalibrationRequired();
            
            comboBoxEditComPort.Text = row.ComPort;

            radioGroupSpecularComponent.EditValue = row.SpecularComponent;

            radioGroupAperture.EditValue = row.Aperture;

            radioGroupWavelengths.EditValue = row.Wavelengths;

            // Only interval, wavelengths and upload are gated; port, mode, aperture and specular
            // editors remain enabled for everyone.
            bool isChangeHardwareSettingsGrantedByColibri = permissionValidator.HasColibriPermission(Permission.EditCriticalInstrumentSettings);
            this.comboBoxCalibrationInterval.Enabled = isChangeHardwareSettingsGrantedByColibri;
            this.radioGroupWavelengths.Enabled = isChangeHardwareSettingsGrantedByColibri;
            this.simpleButtonUploadCalibrationData.Enabled = isChangeHardwareSettingsGrantedByColibri;
        }

        private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo holds port name strings, so the cast matches the items added on Load.
            this.configuration.Configuration[0].ComPort = (string)comboBoxEditComPort.EditValue;
        }

        private void radioGroupSpecularComponent_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The item values are 0 and 1, so EditValue unboxes as int.
            this.configuration.Configuration[0].SpecularComponent = (int)radioGroupSpecularComponent.EditValue;
            UpdateGuiCalibrationRequired();
        }

        private void radioGroupAperture_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The item values are the aperture codes added on Load, stored as strings.
            this.configuration.Configuration[0].Aperture = (string)radioGroupAperture.EditValue;
            UpdateGuiCalibrationRequired();
        }

        private void radioGroupWavelengths_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unlike the other radio groups, this handler does not refresh the calibration label.
            this.configuration.Configuration[0].Wavelengths = (int)radioGroupWavelengths.EditValue;
        }

        private void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e)
        {
            // EditValueChanged also fires for typed text, so parsing is left to
            // SetCalibrationInterval.
            SetCalibrationInterval();
        }

        private void radioGroupReflectionTransmission_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Item values are true and false, matching the bool column. Hiding the aperture and
            // specular groups in transmission mode leaves their stored values untouched in the
            // row.
            this.configuration.Configuration[0].Reflectance = (bool)radioGroupReflectionTransmission.EditValue;
            UpdateGuiCalibrationRequired();

            if (this.configuration.Configuration[0].Reflectance)
            {
                groupBoxAperture.Visible = true;
                groupBoxSpecularComponent.Visible = true;
            }
            else
            {
                groupBoxAperture.Visible = false;
                groupBoxSpecularComponent.Visible = false;
            }
            
            UpdateGuiCalibrationRequired();
        }

        /// <summary>
        /// Refreshes the label after a connection check, for either outcome.
        /// </summary>
        internal void PostCheckConnection(bool success)
        {
            UpdateGuiCalibrationRequired();
        }

        private void SetCalibrationInterval()
        {
            // Empty or non-numeric text, as the user types it, is ignored and leaves the row
            // unchanged.
            if (int.TryParse(comboBoxCalibrationInterval.EditValue?.ToString(), out int calibrationInterval))
            {
                // The comparison happens before Math.Abs. With 8 stored, typing -12 stores 12,
                // while typing -8 passes the check and stores 8 again, which is harmless.
                if (calibrationInterval != this.configuration.Configuration[0].CalibrationInterval)
                {
                    calibrationInterval = Math.Abs(calibrationInterval);
                    this.configuration.Configuration[0].CalibrationInterval = calibrationInterval;
                    UpdateGuiCalibrationRequired();
                }
            }
        }

        private void UpdateGuiCalibrationRequired()
        {
            // Visibility is decided only by the driver's static check on the current row.
            bool isCalibrationRequired = ElveTroSpectroDriver.IsCalibrationRequired(this.configuration.Configuration[0]);
            this.labelCalibrationRequired.Visible = isCalibrationRequired;
        }

        private void simpleButtonUploadCalibrationData_Click(object sender, EventArgs e)
        {
            // A fresh driver is built from the factory for each click.
            using (ElveTroSpectroDriver driver = new ElveTroSpectroDriver(this.objectFactory))
            {
                // The driver is disposed on every path; when the connection check fails the
                // upload is skipped.
                if (driver.CheckConnection(out _, false))
                {
                    driver.UploadCalibrationData();
                }
            }
        }

        /// <summary>
        /// Designer layout: resources supply localized text, sizes and colours. Both combo editors
        /// use the numeric format ##0 for display and edit.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.groupBoxReflectionTransmission = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupReflectionTransmission = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxCom = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
            this.radioGroupAperture = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxAperture = new DevExpress.XtraEditors.GroupControl();
            this.groupBoxSpecularComponent = new DevExpress.XtraEditors.GroupControl();
            this.groupBoxWavelengths = new DevExpress.XtraEditors.GroupControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.radioGroupWavelengths = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxCalibInterval = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonUploadCalibrationData = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxReflectionTransmission)).BeginInit();
            this.groupBoxReflectionTransmission.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupReflectionTransmission.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).BeginInit();
            this.groupBoxCom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxAperture)).BeginInit();
            this.groupBoxAperture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).BeginInit();
            this.groupBoxSpecularComponent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxWavelengths)).BeginInit();
            this.groupBoxWavelengths.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).BeginInit();
            this.groupBoxCalibInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxReflectionTransmission
            // 
            resources.ApplyResources(this.groupBoxReflectionTransmission, "groupBoxReflectionTransmission");
            this.groupBoxReflectionTransmission.Controls.Add(this.radioGroupReflectionTransmission);
            this.groupBoxReflectionTransmission.Name = "groupBoxReflectionTransmission";
            // 
            // radioGroupReflectionTransmission
            // 
            resources.ApplyResources(this.radioGroupReflectionTransmission, "radioGroupReflectionTransmission");
            this.radioGroupReflectionTransmission.Name = "radioGroupReflectionTransmission";
            this.radioGroupReflectionTransmission.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupReflectionTransmission.Properties.Appearance.BackColor")));
            this.radioGroupReflectionTransmission.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupReflectionTransmission.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupReflectionTransmission.SelectedIndexChanged += new System.EventHandler(this.radioGroupReflectionTransmission_SelectedIndexChanged);
            // 
            // groupBoxCom
            // 
            this.groupBoxCom.Controls.Add(this.comboBoxEditComPort);
            resources.ApplyResources(this.groupBoxCom, "groupBoxCom");
            this.groupBoxCom.Name = "groupBoxCom";
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
            this.comboBoxEditComPort.Name = "comboBoxEditComPort";
            this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
            this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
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
            // radioGroupAperture
            // 
            resources.ApplyResources(this.radioGroupAperture, "radioGroupAperture");
            this.radioGroupAperture.Name = "radioGroupAperture";
            this.radioGroupAperture.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupAperture.Properties.Appearance.BackColor")));
            this.radioGroupAperture.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupAperture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupAperture.SelectedIndexChanged += new System.EventHandler(this.radioGroupAperture_SelectedIndexChanged);
            // 
            // groupBoxAperture
            // 
            resources.ApplyResources(this.groupBoxAperture, "groupBoxAperture");
            this.groupBoxAperture.Controls.Add(this.radioGroupAperture);
            this.groupBoxAperture.Name = "groupBoxAperture";
            // 
            // groupBoxSpecularComponent
            // 
            resources.ApplyResources(this.groupBoxSpecularComponent, "groupBoxSpecularComponent");
            this.groupBoxSpecularComponent.Controls.Add(this.radioGroupSpecularComponent);
            this.groupBoxSpecularComponent.Name = "groupBoxSpecularComponent";
            // 
            // groupBoxWavelengths
            // 
            resources.ApplyResources(this.groupBoxWavelengths, "groupBoxWavelengths");
            this.groupBoxWavelengths.Controls.Add(this.labelControl1);
            this.groupBoxWavelengths.Controls.Add(this.radioGroupWavelengths);
            this.groupBoxWavelengths.Name = "groupBoxWavelengths";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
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
            this.comboBoxCalibrationInterval.EditValueChanged += new System.EventHandler(this.comboBoxCalibrationInterval_EditValueChanged);
            // 
            // labelCalibrationRequired
            // 
            this.labelCalibrationRequired.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelCalibrationRequired.Appearance.ForeColor")));
            resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
            this.labelCalibrationRequired.Name = "labelCalibrationRequired";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // simpleButtonUploadCalibrationData
            // 
            resources.ApplyResources(this.simpleButtonUploadCalibrationData, "simpleButtonUploadCalibrationData");
            this.simpleButtonUploadCalibrationData.Name = "simpleButtonUploadCalibrationData";
            this.simpleButtonUploadCalibrationData.Click += new System.EventHandler(this.simpleButtonUploadCalibrationData_Click);
            // 
            // ConfigurationControl
            // 
            this.Controls.Add(this.simpleButtonUploadCalibrationData);
            this.Controls.Add(this.groupBoxCalibInterval);
            this.Controls.Add(this.groupBoxWavelengths);
            this.Controls.Add(this.groupBoxAperture);
            this.Controls.Add(this.groupBoxReflectionTransmission);
            this.Controls.Add(this.groupBoxCom);
            this.Controls.Add(this.groupBoxSpecularComponent);
            this.Name = "ConfigurationControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxReflectionTransmission)).EndInit();
            this.groupBoxReflectionTransmission.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupReflectionTransmission.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).EndInit();
            this.groupBoxCom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxAperture)).EndInit();
            this.groupBoxAperture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).EndInit();
            this.groupBoxSpecularComponent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxWavelengths)).EndInit();
            this.groupBoxWavelengths.ResumeLayout(false);
            this.groupBoxWavelengths.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).EndInit();
            this.groupBoxCalibInterval.ResumeLayout(false);
            this.groupBoxCalibInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
