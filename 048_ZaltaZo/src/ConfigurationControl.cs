/*
 * Lets a user edit one configuration record of a typed DataSet through DevExpress editors: serial
 * port, reflectance or transmission mode, specular setting, aperture, and the UV cut-off filter
 * type and position. The Load handler fills each editor's choices and then copies the values of
 * row 0 of the Configuration table into them. From then on, each editor's change handler writes
 * its value straight back to that same row. The row is the only shared state, so it must exist
 * before the control loads.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Label = System.Windows.Forms.Label;

namespace ZaltaZo
{
    public class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary>
        /// Holds the same DataSet instance passed to the constructor, so edits made here are
        /// visible to whoever owns it.
        /// </summary>
        private readonly UltraScanPROConfigDS configuration;

        private System.ComponentModel.IContainer components;



        ///  <summary>
        ///          Clean up any resources being used.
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

       
        ///  <summary>
        ///          Required method for Designer support - do not modify
        ///          the contents of this method with the code editor.
        ///  </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.groupBoxCom = new DevExpress.XtraEditors.GroupControl();

            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupBoxSpecular = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupSpecular = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxAperture = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupAperture = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxMode = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupMode = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxUvCutOff = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupUv = new DevExpress.XtraEditors.RadioGroup();
            this.labelSelectedPercent = new System.Windows.Forms.Label();
            this.trackBarUv = new DevExpress.XtraEditors.TrackBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).BeginInit();
            this.groupBoxCom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecular)).BeginInit();
            this.groupBoxSpecular.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecular.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxAperture)).BeginInit();
            this.groupBoxAperture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxMode)).BeginInit();
            this.groupBoxMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxUvCutOff)).BeginInit();
            this.groupBoxUvCutOff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupUv.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarUv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarUv.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxCom
            // 
            resources.ApplyResources(this.groupBoxCom, "groupBoxCom");
            this.groupBoxCom.Controls.Add(this.comboBoxEditComPort);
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
            // groupBoxSpecular
            // 
            resources.ApplyResources(this.groupBoxSpecular, "groupBoxSpecular");
            this.groupBoxSpecular.Controls.Add(this.radioGroupSpecular);
            this.groupBoxSpecular.Name = "groupBoxSpecular";
            // 
            // radioGroupSpecular
            // 
            resources.ApplyResources(this.radioGroupSpecular, "radioGroupSpecular");
            this.radioGroupSpecular.Name = "radioGroupSpecular";
            this.radioGroupSpecular.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupSpecular.Properties.Appearance.BackColor")));
            this.radioGroupSpecular.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupSpecular.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupSpecular.Properties.Columns = 1;
            this.radioGroupSpecular.SelectedIndexChanged += new System.EventHandler(this.radioGroupSpecular_SelectedIndexChanged);
            // 
            // groupBoxAperture
            // 
            resources.ApplyResources(this.groupBoxAperture, "groupBoxAperture");
            this.groupBoxAperture.Controls.Add(this.radioGroupAperture);
            this.groupBoxAperture.Name = "groupBoxAperture";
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
            // groupBoxMode
            // 
            this.groupBoxMode.Controls.Add(this.radioGroupMode);
            resources.ApplyResources(this.groupBoxMode, "groupBoxMode");
            this.groupBoxMode.Name = "groupBoxMode";
            // 
            // radioGroupMode
            // 
            resources.ApplyResources(this.radioGroupMode, "radioGroupMode");
            this.radioGroupMode.Name = "radioGroupMode";
            this.radioGroupMode.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupMode.Properties.Appearance.BackColor")));
            this.radioGroupMode.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupMode.Properties.Columns = 1;
            this.radioGroupMode.SelectedIndexChanged += new System.EventHandler(this.radioGroupMode_SelectedIndexChanged);
            // 
            // groupBoxUvCutOff
            // 
            resources.ApplyResources(this.groupBoxUvCutOff, "groupBoxUvCutOff");
            this.groupBoxUvCutOff.Controls.Add(this.radioGroupUv);
            this.groupBoxUvCutOff.Controls.Add(this.labelSelectedPercent);
            this.groupBoxUvCutOff.Controls.Add(this.trackBarUv);
            this.groupBoxUvCutOff.Name = "groupBoxUvCutOff";
            // 
            // radioGroupUv
            // 
            resources.ApplyResources(this.radioGroupUv, "radioGroupUv");
            this.radioGroupUv.Name = "radioGroupUv";
            this.radioGroupUv.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupUv.Properties.Appearance.BackColor")));
            this.radioGroupUv.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupUv.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupUv.SelectedIndexChanged += new System.EventHandler(this.radioGroupUV_SelectedIndexChanged);
            // 
            // labelSelectedPercent
            // 
            resources.ApplyResources(this.labelSelectedPercent, "labelSelectedPercent");
            this.labelSelectedPercent.Name = "labelSelectedPercent";
            // 
            // trackBarUV
            // 
            resources.ApplyResources(this.trackBarUv, "trackBarUv");
            this.trackBarUv.Name = "trackBarUv";
            this.trackBarUv.Properties.Maximum = 100;
            this.trackBarUv.Properties.TickFrequency = 10;
            this.trackBarUv.ValueChanged += new System.EventHandler(this.trackBarUV_ValueChanged);
            // 
            // ConfigurationControl
            // 
            this.Controls.Add(this.groupBoxUvCutOff);
            this.Controls.Add(this.groupBoxSpecular);
            this.Controls.Add(this.groupBoxAperture);
            this.Controls.Add(this.groupBoxMode);
            this.Controls.Add(this.groupBoxCom);
            this.Name = "ConfigurationControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).EndInit();
            this.groupBoxCom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecular)).EndInit();
            this.groupBoxSpecular.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecular.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxAperture)).EndInit();
            this.groupBoxAperture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxMode)).EndInit();
            this.groupBoxMode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxUvCutOff)).EndInit();
            this.groupBoxUvCutOff.ResumeLayout(false);
            this.groupBoxUvCutOff.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupUv.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarUv.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarUv)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.GroupControl groupBoxCom;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private DevExpress.XtraEditors.GroupControl groupBoxSpecular;
        private DevExpress.XtraEditors.RadioGroup radioGroupSpecular;
        private DevExpress.XtraEditors.GroupControl groupBoxAperture;
        private DevExpress.XtraEditors.RadioGroup radioGroupAperture;
        private DevExpress.XtraEditors.GroupControl groupBoxMode;
        private DevExpress.XtraEditors.RadioGroup radioGroupMode;
        private DevExpress.XtraEditors.GroupControl groupBoxUvCutOff;
        private DevExpress.XtraEditors.TrackBarControl trackBarUv;
        private Label labelSelectedPercent;
        private DevExpress.XtraEditors.RadioGroup radioGroupUv;

        /// <summary>
        /// The `as` cast gives null for any DataSet that is not an UltraScanPROConfigDS, and Load
        /// then fails when it reads row 0. Callers must pass that type with at least one
        /// Configuration row.
        /// </summary>
        public ConfigurationControl(DataSet configuration)
        {
            this.InitializeComponent();

            this.configuration = configuration as UltraScanPROConfigDS;
        }

        /// <summary>
        /// Returns the edited dataset itself rather than a copy, reflecting every change the
        /// handlers have written so far.
        /// </summary>
        public override DataSet ConfigurationDS
        {
            get { return this.configuration; }
        }

        /// <summary>
        /// Clears the port list before refilling it, so loading again does not duplicate entries.
        /// The list holds only the ports the system reports now, so a stored port that is absent
        /// from it still becomes the EditValue.
        /// </summary>
        private void ConfigurationControl_Load(object sender, System.EventArgs e)
        {
            this.comboBoxEditComPort.Properties.Items.Clear();

            foreach (var port in SerialPort.GetPortNames())
            {
                this.comboBoxEditComPort.Properties.Items.Add(port);
            }

            // Each radio item's value is what the handlers cast and store: bool for mode and
            // specular, string for aperture, and int for the UV filter type.
            this.radioGroupMode.Properties.Items.AddRange(
                new RadioGroupItem[]
                    {
                            new RadioGroupItem(true, TextRes.RADIOBUTTON_REFL),
                            new RadioGroupItem(false, TextRes.RADIOBUTTON_TRANS)
                    });

            this.radioGroupSpecular.Properties.Items.AddRange(
                new RadioGroupItem[]
                    {
                            new RadioGroupItem(true, TextRes.RADIOBUTTON_SCI),
                            new RadioGroupItem(false, TextRes.RADIOBUTTON_SCE)
                    });

            this.radioGroupAperture.Properties.Items.AddRange(
                new RadioGroupItem[]
                    {
                            new RadioGroupItem("LAV", TextRes.RADIOBUTTON_LAV),
                            new RadioGroupItem("MAV", TextRes.RADIOBUTTON_MAV),
                            new RadioGroupItem("SAV", TextRes.RADIOBUTTON_SAV),
                    });

            this.radioGroupUv.Properties.Items.AddRange(
                new RadioGroupItem[]
                    {
                            new RadioGroupItem(0, TextRes.RADIOBUTTON_CUTOFF_NONE),
                            new RadioGroupItem(1, TextRes.RADIOBUTTON_CUTOFF_NOMINAL),
                            new RadioGroupItem(4, TextRes.RADIOBUTTON_CUTOFF_IN),
                            new RadioGroupItem(3, TextRes.RADIOBUTTON_CUTOFF_CUSTOM),
                    });

            // The control only ever reads and writes the first row; any further rows are ignored.
            UltraScanPROConfigDS.ConfigurationRow conf = this.configuration.Configuration[0];
            this.comboBoxEditComPort.EditValue = conf.ComPort;
            this.radioGroupMode.EditValue = conf.Reflectance;
            this.radioGroupSpecular.EditValue = conf.SPIN;
            this.radioGroupAperture.EditValue = conf.Aperture;
            this.radioGroupUv.EditValue = conf.CutoffFilterType;
            // The slider starts disabled and is enabled only for the custom type (3). For type 1,
            // Load sets neither the slider nor the label, so the label stays empty until the type
            // is changed.
            this.trackBarUv.Enabled = false;
            this.labelSelectedPercent.Text = "";

            if (conf.CutoffFilterType == 0)
            {
                this.trackBarUv.Value = 0;
                this.labelSelectedPercent.Text = "0 %";
            }

            if (conf.CutoffFilterType == 4)
            {
                //IN - In - 100
                this.trackBarUv.Value = 100;
                this.labelSelectedPercent.Text = "100 %";
            }

            if (conf.CutoffFilterType == 3)
            {
                //Custom
                if (conf.CutoffFilterPosition > 100)
                {
                    conf.CutoffFilterPosition = 100;
                }

                if (conf.CutoffFilterPosition < 0)
                {
                    conf.CutoffFilterPosition = 0;
                }

                this.trackBarUv.Enabled = true;
                this.trackBarUv.Value = conf.CutoffFilterPosition;
                var val = this.trackBarUv.Value;
                this.labelSelectedPercent.Text = val + " %";
            }
        }

        /// <summary>
        /// EditValue is cast to string, so the row receives whatever text is selected or typed.
        /// </summary>
        private void comboBoxEditComPort_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.configuration.Configuration[0].ComPort = (string)this.comboBoxEditComPort.EditValue;
        }

        /// <summary>
        /// Transmission (false) disables the specular, aperture and UV groups, because those
        /// settings apply only in reflectance mode.
        /// </summary>
        private void radioGroupMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UltraScanPROConfigDS.ConfigurationRow row = this.configuration.Configuration[0];
            row.Reflectance = (bool)this.radioGroupMode.EditValue;
            this.groupBoxSpecular.Enabled = row.Reflectance;
            this.groupBoxAperture.Enabled = row.Reflectance;
            this.groupBoxUvCutOff.Enabled = row.Reflectance;
        }

        private void radioGroupSpecular_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.configuration.Configuration[0].SPIN = (bool)this.radioGroupSpecular.EditValue;
        }

        private void radioGroupAperture_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.configuration.Configuration[0].Aperture = (string)this.radioGroupAperture.EditValue;
        }

        /// <summary>
        /// Always refreshes the percentage label, but stores the position only when the filter type
        /// is custom (3). Fixed types keep their preset slider value out of the row.
        /// </summary>
        private void trackBarUV_ValueChanged(object sender, System.EventArgs e)
        {
            var val = this.trackBarUv.Value;
            this.labelSelectedPercent.Text = val + " %";
            if (this.configuration.Configuration[0].CutoffFilterType == 3)
            {
                this.configuration.Configuration[0].CutoffFilterPosition = val;
            }
        }

        /// <summary>
        /// Stores the new filter type first, so the type checks below and the slider handler see
        /// the updated value.
        /// </summary>
        private void radioGroupUV_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.configuration.Configuration[0].CutoffFilterType = (int)this.radioGroupUv.EditValue;
            this.trackBarUv.Enabled = false;

            if (this.configuration.Configuration[0].CutoffFilterType == 0)
            {
                this.trackBarUv.Value = 0;
                this.labelSelectedPercent.Text = "0 %";
            }

            if (this.configuration.Configuration[0].CutoffFilterType == 1)
            {
                // Nominal shows the slider at 25 while it stays disabled. The position field in
                // the row is left unchanged.
                this.trackBarUv.Value = 25;

                // Setting the label after the slider value means this text replaces any percentage
                // the slider's change handler writes.
                this.labelSelectedPercent.Text = "Nominal";
            }

            if (this.configuration.Configuration[0].CutoffFilterType == 4)
            {
                //IN - In - 100
                this.trackBarUv.Value = 100;
                this.labelSelectedPercent.Text = "100 %";
            }

            if (this.configuration.Configuration[0].CutoffFilterType == 3)
            {
                // Applies the same 0–100 clamp as Load, so switching to custom always restores a
                // valid stored position.
                if (this.configuration.Configuration[0].CutoffFilterPosition > 100)
                {
                    this.configuration.Configuration[0].CutoffFilterPosition = 100;
                }

                if (this.configuration.Configuration[0].CutoffFilterPosition < 0)
                {
                    this.configuration.Configuration[0].CutoffFilterPosition = 0;
                }

                this.trackBarUv.Enabled = true;
                this.trackBarUv.Value = this.configuration.Configuration[0].CutoffFilterPosition;


                var val = this.trackBarUv.Value;
                this.labelSelectedPercent.Text = val + " %";
            }
        }
    }
}
