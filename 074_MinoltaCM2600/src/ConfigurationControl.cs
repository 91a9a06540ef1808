/*
 * Builds the control's layout: six DevExpress group boxes, each holding one radio group or the COM
 * port combo box, with text and positions taken from the localized resources. It attaches every
 * SelectedIndexChanged event and the Load event to the handlers in the other part of the class.
 * The BeginInit and SuspendLayout calls are matched by EndInit and ResumeLayout once all
 * properties are set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace MinoltaCM2600
{
	/// <summary>
	/// 分光測色計の設定用のコントロール
	/// </summary>
	public partial class ConfigurationControl
	{
		private DevExpress.XtraEditors.GroupControl groupBoxRemote;
		private DevExpress.XtraEditors.GroupControl groupBoxCom;
		private DevExpress.XtraEditors.RadioGroup radioGroupSpecularComponent;
        private DevExpress.XtraEditors.RadioGroup radioGroupAperture;
		/// <summary>
		/// groupBox1 holds the aperture radio group and groupBox2 holds the specular component
		/// radio group.
		/// </summary>
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.GroupControl groupBox2;
		private DevExpress.XtraEditors.RadioGroup radioGroupTrigger;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private DevExpress.XtraEditors.GroupControl groupBoxCutoff;
		private DevExpress.XtraEditors.GroupControl groupBoxWavelengths;
		private DevExpress.XtraEditors.RadioGroup radioGroupCutoff;
		private DevExpress.XtraEditors.RadioGroup radioGroupWavelengths;

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容をコード エディタで変
        /// 更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.groupBoxRemote = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupTrigger = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxCom = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
            this.radioGroupAperture = new DevExpress.XtraEditors.RadioGroup();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            this.groupBoxCutoff = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupCutoff = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxWavelengths = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupWavelengths = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxRemote)).BeginInit();
            this.groupBoxRemote.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupTrigger.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).BeginInit();
            this.groupBoxCom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCutoff)).BeginInit();
            this.groupBoxCutoff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupCutoff.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxWavelengths)).BeginInit();
            this.groupBoxWavelengths.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxRemote
            // 
            resources.ApplyResources(this.groupBoxRemote, "groupBoxRemote");
            this.groupBoxRemote.Controls.Add(this.radioGroupTrigger);
            this.groupBoxRemote.Name = "groupBoxRemote";
            // 
            // radioGroupTrigger
            // 
            resources.ApplyResources(this.radioGroupTrigger, "radioGroupTrigger");
            this.radioGroupTrigger.Name = "radioGroupTrigger";
            this.radioGroupTrigger.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroupTrigger.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupTrigger.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupTrigger.SelectedIndexChanged += new System.EventHandler(this.radioGroupTrigger_SelectedIndexChanged);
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
            // radioGroupSpecularComponent
            // 
            resources.ApplyResources(this.radioGroupSpecularComponent, "radioGroupSpecularComponent");
            this.radioGroupSpecularComponent.Name = "radioGroupSpecularComponent";
            this.radioGroupSpecularComponent.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroupSpecularComponent.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupSpecularComponent.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.radioGroupSpecularComponent_SelectedIndexChanged);
            // 
            // radioGroupAperture
            // 
            resources.ApplyResources(this.radioGroupAperture, "radioGroupAperture");
            this.radioGroupAperture.Name = "radioGroupAperture";
            this.radioGroupAperture.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroupAperture.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupAperture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupAperture.SelectedIndexChanged += new System.EventHandler(this.radioGroupAperture_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.radioGroupAperture);
            this.groupBox1.Name = "groupBox1";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.radioGroupSpecularComponent);
            this.groupBox2.Name = "groupBox2";
            // 
            // groupBoxCutoff
            // 
            this.groupBoxCutoff.Controls.Add(this.radioGroupCutoff);
            resources.ApplyResources(this.groupBoxCutoff, "groupBoxCutoff");
            this.groupBoxCutoff.Name = "groupBoxCutoff";
            // 
            // radioGroupCutoff
            // 
            resources.ApplyResources(this.radioGroupCutoff, "radioGroupCutoff");
            this.radioGroupCutoff.Name = "radioGroupCutoff";
            this.radioGroupCutoff.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroupCutoff.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupCutoff.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupCutoff.SelectedIndexChanged += new System.EventHandler(this.radioGroupCutoff_SelectedIndexChanged);
            // 
            // groupBoxWavelengths
            // 
            this.groupBoxWavelengths.Controls.Add(this.radioGroupWavelengths);
            resources.ApplyResources(this.groupBoxWavelengths, "groupBoxWavelengths");
            this.groupBoxWavelengths.Name = "groupBoxWavelengths";
            // 
            // radioGroupWavelengths
            // 
            resources.ApplyResources(this.radioGroupWavelengths, "radioGroupWavelengths");
            this.radioGroupWavelengths.Name = "radioGroupWavelengths";
            this.radioGroupWavelengths.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroupWavelengths.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupWavelengths.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupWavelengths.SelectedIndexChanged += new System.EventHandler(this.radioGroupWavelengths_SelectedIndexChanged);
            // 
            // ConfigurationControl
            // 
            this.Controls.Add(this.groupBoxWavelengths);
            this.Controls.Add(this.groupBoxCutoff);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxRemote);
            this.Controls.Add(this.groupBoxCom);
            this.Controls.Add(this.groupBox2);
            this.Name = "ConfigurationControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxRemote)).EndInit();
            this.groupBoxRemote.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupTrigger.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).EndInit();
            this.groupBoxCom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCutoff)).EndInit();
            this.groupBoxCutoff.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupCutoff.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxWavelengths)).EndInit();
            this.groupBoxWavelengths.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
