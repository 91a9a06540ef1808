using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace GalreNo
{
	partial class ConfigurationControl
	{
		GroupControl groupBoxComPort;
		ComboBoxEdit comboBoxEditComPort;
		GroupControl groupBoxSpecularComponent;
		RadioGroup radioGroupSpecularComponent;
		GroupControl groupBoxAperture;
		RadioGroup radioGroupAperture;
		GroupControl groupBoxLocalTrigger;
		RadioGroup radioGroupLocalTrigger;
		DevExpress.XtraTab.XtraTabControl tabControl;
		DevExpress.XtraTab.XtraTabPage General;
		DevExpress.XtraTab.XtraTabPage Standards;
		DevExpress.XtraEditors.SimpleButton buttonDeleteStandards;
		private DevExpress.XtraEditors.GroupControl groupBoxCalibInterval;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
		private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
		private DevExpress.XtraEditors.LabelControl labelControl2;



		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(ConfigurationControl));
			this.groupBoxComPort = new DevExpress.XtraEditors.GroupControl();
			this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
			this.groupBoxSpecularComponent = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
			this.groupBoxAperture = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupAperture = new DevExpress.XtraEditors.RadioGroup();
			this.groupBoxLocalTrigger = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupLocalTrigger = new DevExpress.XtraEditors.RadioGroup();
			this.tabControl = new DevExpress.XtraTab.XtraTabControl();
			this.General = new DevExpress.XtraTab.XtraTabPage();
			this.groupBoxCalibInterval = new DevExpress.XtraEditors.GroupControl();
			this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.Standards = new DevExpress.XtraTab.XtraTabPage();
			this.buttonDeleteStandards = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).BeginInit();
			this.groupBoxComPort.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).BeginInit();
			this.groupBoxSpecularComponent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxAperture)).BeginInit();
			this.groupBoxAperture.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxLocalTrigger)).BeginInit();
			this.groupBoxLocalTrigger.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupLocalTrigger.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
			this.tabControl.SuspendLayout();
			this.General.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).BeginInit();
			this.groupBoxCalibInterval.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
			this.Standards.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxComPort
			// 
			this.groupBoxComPort.Controls.Add(this.comboBoxEditComPort);
			resources.ApplyResources(this.groupBoxComPort, "groupBoxComPort");
			this.groupBoxComPort.Name = "groupBoxComPort";
			// 
			// comboBoxEditComPort
			// 
			resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
			this.comboBoxEditComPort.Name = "comboBoxEditComPort";
			this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
						  new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
			this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
			// 
			// groupBoxSpecularComponent
			// 
			this.groupBoxSpecularComponent.Controls.Add(this.radioGroupSpecularComponent);
			resources.ApplyResources(this.groupBoxSpecularComponent, "groupBoxSpecularComponent");
			this.groupBoxSpecularComponent.Name = "groupBoxSpecularComponent";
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
			// groupBoxAperture
			// 
			this.groupBoxAperture.Controls.Add(this.radioGroupAperture);
			resources.ApplyResources(this.groupBoxAperture, "groupBoxAperture");
			this.groupBoxAperture.Name = "groupBoxAperture";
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
			// groupBoxLocalTrigger
			// 
			this.groupBoxLocalTrigger.Controls.Add(this.radioGroupLocalTrigger);
			resources.ApplyResources(this.groupBoxLocalTrigger, "groupBoxLocalTrigger");
			this.groupBoxLocalTrigger.Name = "groupBoxLocalTrigger";
			// 
			// radioGroupLocalTrigger
			// 
			resources.ApplyResources(this.radioGroupLocalTrigger, "radioGroupLocalTrigger");
			this.radioGroupLocalTrigger.Name = "radioGroupLocalTrigger";
			this.radioGroupLocalTrigger.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioGroupLocalTrigger.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupLocalTrigger.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupLocalTrigger.SelectedIndexChanged += new System.EventHandler(this.radioGroupLocalTrigger_SelectedIndexChanged);
			// 
			// tabControl
			// 
			this.tabControl.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
			this.tabControl.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedTabPage = this.General;
			this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
				this.General,
				this.Standards});
			// 
			// General
			// 
			this.General.Appearance.PageClient.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
			this.General.Appearance.PageClient.Options.UseBackColor = true;
			this.General.Controls.Add(this.groupBoxCalibInterval);
			this.General.Controls.Add(this.groupBoxComPort);
			this.General.Controls.Add(this.groupBoxLocalTrigger);
			this.General.Controls.Add(this.groupBoxSpecularComponent);
			this.General.Controls.Add(this.groupBoxAperture);
			this.General.Name = "General";
			resources.ApplyResources(this.General, "General");
			// 
			// groupBoxCalibInterval
			// 
			this.groupBoxCalibInterval.Controls.Add(this.comboBoxCalibrationInterval);
			this.groupBoxCalibInterval.Controls.Add(this.labelCalibrationRequired);
			this.groupBoxCalibInterval.Controls.Add(this.labelControl2);
			resources.ApplyResources(this.groupBoxCalibInterval, "groupBoxCalibInterval");
			this.groupBoxCalibInterval.Name = "groupBoxCalibInterval";
			// 
			// comboBoxCalibrationInterval
			// 
			resources.ApplyResources(this.comboBoxCalibrationInterval, "comboBoxCalibrationInterval");
			this.comboBoxCalibrationInterval.Name = "comboBoxCalibrationInterval";
			this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatString = "##0";
			this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.comboBoxCalibrationInterval.Properties.EditFormat.FormatString = "##0";
			this.comboBoxCalibrationInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.comboBoxCalibrationInterval.SelectedIndexChanged += new System.EventHandler(this.comboBoxCalibrationInterval_SelectedIndexChanged);
			this.comboBoxCalibrationInterval.EditValueChanged += new System.EventHandler(this.comboBoxCalibrationInterval_EditValueChanged);
			// 
			// labelCalibrationRequired
			// 
			this.labelCalibrationRequired.Appearance.ForeColor = System.Drawing.Color.Red;
			this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
			resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
			this.labelCalibrationRequired.Name = "labelCalibrationRequired";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// Standards
			// 
			this.Standards.Appearance.PageClient.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
			this.Standards.Appearance.PageClient.Options.UseBackColor = true;
			this.Standards.Controls.Add(this.buttonDeleteStandards);
			this.Standards.Name = "Standards";
			resources.ApplyResources(this.Standards, "Standards");
			// 
			// buttonDeleteStandards
			// 
			resources.ApplyResources(this.buttonDeleteStandards, "buttonDeleteStandards");
			this.buttonDeleteStandards.Name = "buttonDeleteStandards";
			this.buttonDeleteStandards.Click += new System.EventHandler(this.buttonDeleteStandards_Click);
			// 
			// ConfigurationControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl);
			this.Name = "ConfigurationControl";
			this.Load += new System.EventHandler(this.ConfigurationControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).EndInit();
			this.groupBoxComPort.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).EndInit();
			this.groupBoxSpecularComponent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxAperture)).EndInit();
			this.groupBoxAperture.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxLocalTrigger)).EndInit();
			this.groupBoxLocalTrigger.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radioGroupLocalTrigger.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.General.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).EndInit();
			this.groupBoxCalibInterval.ResumeLayout(false);
			this.groupBoxCalibInterval.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
			this.Standards.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
