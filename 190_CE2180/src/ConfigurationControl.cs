/*
 * Settings editor for the driver's configuration set. It reads and writes row 0 of that set
 * directly. On Load it fills the combo box with the serial ports and shows the stored port and
 * specular setting. Each selection change is written straight back to the row. The constructor
 * swaps the designer's radio items for items whose values are true and false, so the radio handler
 * can cast EditValue to bool.
 */
#region Using

using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Data;
using System.Linq;
using System.Windows.Forms;

#endregion

namespace CE2180
{
    public class ConfigurationControl : ConfigurationControlBase
    {
        private readonly CE2180ConfigDS configuration;
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.groupBoxCom = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).BeginInit();
            this.groupBoxCom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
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
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.radioGroupSpecularComponent);
            this.groupBox2.Name = "groupBox2";
            // 
            // radioGroupSpecularComponent
            // 
            resources.ApplyResources(this.radioGroupSpecularComponent, "radioGroupSpecularComponent");
            this.radioGroupSpecularComponent.Name = "radioGroupSpecularComponent";
            this.radioGroupSpecularComponent.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroupSpecularComponent.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupSpecularComponent.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupSpecularComponent.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupSpecularComponent.Properties.Items"), resources.GetString("radioGroupSpecularComponent.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupSpecularComponent.Properties.Items2"), resources.GetString("radioGroupSpecularComponent.Properties.Items3"))});
            this.radioGroupSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.radioGroupSpecularComponent_SelectedIndexChanged);
            // 
            // ConfigurationControl
            // 
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBoxCom);
            this.Name = "ConfigurationControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).EndInit();
            this.groupBoxCom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        private GroupControl groupBoxCom;
        private ComboBoxEdit comboBoxEditComPort;
        private GroupControl groupBox2;
        private RadioGroup radioGroupSpecularComponent;

        #region Constructor

        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();
            radioGroupSpecularComponent.Properties.Items.Clear();
            radioGroupSpecularComponent.Properties.Items.AddRange(new[]
            {
                new RadioGroupItem(true, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.SPECULAR_INCLUDED),    
                new RadioGroupItem(false, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.SPECULAR_EXCLUDED)   
            });
            // If the set passed in is not a CE2180ConfigDS, configuration becomes null, and Load
            // and both handlers throw on row access.
            this.configuration = configuration as CE2180ConfigDS;
        }

        public override DataSet ConfigurationDS => configuration;

        #endregion
        #region Private Methods
        private void ConfigurationControl_Load(object sender, System.EventArgs e)
        {
            // The port list is rebuilt on each Load, so ports attached since the last display are
            // listed.
            var comPorts = ComPortService.GetComPortsAsStrings();
            comboBoxEditComPort.Properties.Items.Clear();
            comboBoxEditComPort.Properties.Items.AddRange(comPorts.ToArray());
            comboBoxEditComPort.EditValue = configuration.Configuration[0].ComPort;
            radioGroupSpecularComponent.EditValue = configuration.Configuration[0].SPIN;
        }

        private void comboBoxEditComPort_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The string is written immediately, with no separate apply step. The driver reads the
            // same row through its ConfigurationDS.
            configuration.Configuration[0].ComPort = (string)comboBoxEditComPort.EditValue;
        }

        private void radioGroupSpecularComponent_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            configuration.Configuration[0].SPIN = (bool)radioGroupSpecularComponent.EditValue;
        }
        #endregion
    }
}
