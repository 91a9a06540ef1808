using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlraLio530
{
    partial class ConfigurationControl
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ConfigurationControl));
            this.groupBoxCom = new GroupControl();
            this.comboBoxEditComPort = new ComboBoxEdit();
            this.groupBoxTrigger = new GroupControl();
            this.radioGroupTrigger = new RadioGroup();
            ((ISupportInitialize)(this.groupBoxCom)).BeginInit();
            this.groupBoxCom.SuspendLayout();
            ((ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((ISupportInitialize)(this.groupBoxTrigger)).BeginInit();
            this.groupBoxTrigger.SuspendLayout();
            ((ISupportInitialize)(this.radioGroupTrigger.Properties)).BeginInit();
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
            this.comboBoxEditComPort.SelectedIndexChanged += new EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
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
            this.radioGroupTrigger.Properties.Columns = 3;
            this.radioGroupTrigger.SelectedIndexChanged += new EventHandler(this.radioGroupTrigger_SelectedIndexChanged);
            // 
            // ConfigurationControl
            // 
            base.Controls.Add(this.groupBoxTrigger);
            base.Controls.Add(this.groupBoxCom);
            base.Name = "ConfigurationControl";
            resources.ApplyResources(this, "$this");
            base.Load += new EventHandler(this.ConfigurationControl_Load);
            ((ISupportInitialize)(this.groupBoxCom)).EndInit();
            this.groupBoxCom.ResumeLayout(false);
            ((ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((ISupportInitialize)(this.groupBoxTrigger)).EndInit();
            this.groupBoxTrigger.ResumeLayout(false);
            ((ISupportInitialize)(this.radioGroupTrigger.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private GroupControl groupBoxCom;
        private ComboBoxEdit comboBoxEditComPort;
  
        private RadioGroup radioGroupTrigger;
        private GroupControl groupBoxTrigger;
    }
}
