/*
 * A WinForms settings panel that edits the first Configuration row of the device's typed DataSet.
 * On load it fills a COM port list and two two-choice radio groups, then shows the row's current
 * port, trigger and SPIN values. Each selection change writes straight back to that row, and
 * ConfigurationDS returns the same DataSet.
 */
using System;
using System.Data;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors.Controls;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;

namespace AlraLioSP68
{
    public class ConfigurationControl : ConfigurationControlBase
    {
        AlraLioSP68ConfigDS configuration;

        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();
            // Callers must pass an AlraLioSP68ConfigDS with at least one Configuration row,
            // because `as` yields null for any other DataSet.
            this.configuration = configuration as AlraLioSP68ConfigDS;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.groupBoxCom = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupBoxSpecular = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupSpecular = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxTrigger = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupTrigger = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).BeginInit();
            this.groupBoxCom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecular)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecular.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxTrigger)).BeginInit();
            this.groupBoxTrigger.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupTrigger.Properties)).BeginInit();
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
            this.groupBoxSpecular.Name = "groupBoxSpecular";
            // 
            // radioGroupSpecular
            // 
            resources.ApplyResources(this.radioGroupSpecular, "radioGroupSpecular");
            this.radioGroupSpecular.Name = "radioGroupSpecular";
            this.radioGroupSpecular.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupSpecular.SelectedIndexChanged += new System.EventHandler(this.radioGroupSpecular_SelectedIndexChanged);
            // 
            // groupBoxTrigger
            // 
            resources.ApplyResources(this.groupBoxTrigger, "groupBoxTrigger");
            this.groupBoxTrigger.Controls.Add(this.radioGroupTrigger);
            this.groupBoxTrigger.Name = "groupBoxTrigger";
            // 
            // radioGroupTrigger
            // 
            resources.ApplyResources(this.radioGroupTrigger, "radioGroupTrigger");
            this.radioGroupTrigger.Name = "radioGroupTrigger";
            this.radioGroupTrigger.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupTrigger.SelectedIndexChanged += new System.EventHandler(this.radioGroupTrigger_SelectedIndexChanged);
            // 
            // ConfigurationControl
            // 
            this.Controls.Add(this.groupBoxTrigger);
            this.Controls.Add(this.groupBoxCom);
            this.Controls.Add(this.radioGroupSpecular);
            this.Controls.Add(this.groupBoxSpecular);
            this.Name = "ConfigurationControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).EndInit();
            this.groupBoxCom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecular)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecular.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxTrigger)).EndInit();
            this.groupBoxTrigger.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupTrigger.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #region Private methods

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            ResourceManager rm = new ResourceManager(
                "AlraLioSP68.TextRes",
                System.Reflection.Assembly.GetExecutingAssembly()
            );
            string[] ports = ComPortService.GetComPortsAsStrings(false);
            comboBoxEditComPort.Properties.Items.Clear();
            comboBoxEditComPort.Properties.Items.AddRange(ports.ToArray());
            // Item values are booleans, so EditValue maps directly onto LocalTrigger: Remote is
            // false and Local is true.
            radioGroupTrigger.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem(false, rm.GetString("RADIOBUTTON_REMOTE")),
                new RadioGroupItem(true, rm.GetString("RADIOBUTTON_LOCAL")),
            });
            // SCI stores true in SPIN and SCE stores false.
            radioGroupSpecular.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem(true, rm.GetString("RADIOBUTTON_SCI")),
                new RadioGroupItem(false, rm.GetString("RADIOBUTTON_SCE")),
            });

            // The items are added first so that each stored value can match an existing item.
            comboBoxEditComPort.EditValue = configuration.Configuration[0].ComPort;
            radioGroupTrigger.EditValue = configuration.Configuration[0].LocalTrigger;
            radioGroupSpecular.EditValue = configuration.Configuration[0].SPIN;
        }

        private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast to string relies on the items being the port-name strings loaded above.
            configuration.Configuration[0].ComPort = (string)comboBoxEditComPort.EditValue;
        }

        #endregion

        private void radioGroupSpecular_SelectedIndexChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].SPIN = (bool)radioGroupSpecular.EditValue;
        }

        private void radioGroupTrigger_SelectedIndexChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].LocalTrigger = (bool)radioGroupTrigger.EditValue;
        }

        /// <summary>
        /// This is the instance the handlers edit in place, so no separate step copies control
        /// values into it.
        /// </summary>
        public override DataSet ConfigurationDS
        {
            get { return configuration; }
        }

        private DevExpress.XtraEditors.GroupControl groupBoxCom;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private DevExpress.XtraEditors.GroupControl groupBoxSpecular;
        private DevExpress.XtraEditors.RadioGroup radioGroupSpecular;
        private DevExpress.XtraEditors.RadioGroup radioGroupTrigger;
        private DevExpress.XtraEditors.GroupControl groupBoxTrigger;
    }
}
