 /*
  * Edits a ColorQuest XE configuration dataset through four editors: a COM port list, a
  * reflectance/transmission choice, a specular choice and an aperture choice. On Load it fills the
  * port list and the radio items, then shows the values of the dataset's first Configuration row.
  * Each editor's SelectedIndexChanged handler writes its value straight back into that same row,
  * so ConfigurationDS always holds the user's latest choice. Choosing the mode also recomputes
  * Geometry and enables or disables the specular and aperture groups.
  */
 using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
 using System.Linq;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Framework;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;

namespace SelreRelColorQuestXE
{
	/// <summary>
	/// Represents the configuration control for SelreRel ColorQuest XE spectrophotometers.
	/// </summary>
	public class ConfigurationControl : ConfigurationControlBase
	{
		/// <summary>
		/// Holds the dataset passed to the constructor itself, and every handler edits its first
		/// Configuration row in place.
		/// </summary>
		readonly ColorQuestXEConfigDS configuration;

		ToolTipController toolTipController1;

		GroupControl groupBoxSpecular;
		RadioGroup radioGroupSpecular;
		GroupControl groupBoxAperture;
		RadioGroup radioGroupAperture;
		GroupControl groupBoxMode;
		RadioGroup radioGroupMode;
		GroupControl groupBoxCom;
		ComboBoxEdit comboBoxEditComPort;
		IContainer components;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationControl"/> class with the specified configuration.
		/// </summary>
		/// <param name="configuration">The configuration dataset containing driver settings.</param>
		public ConfigurationControl(DataSet configuration)
		{
			InitializeComponent();
			// The dataset must be a ColorQuestXEConfigDS; any other type leaves the field null,
			// and Load would then throw when it reads Configuration[0].
			this.configuration = configuration as ColorQuestXEConfigDS;
		}

		/// <summary>
		/// Gets the configuration dataset that backs this control.
		/// </summary>
		public override DataSet ConfigurationDS => configuration;

		private void ConfigurationControl_Load(object sender, EventArgs e)
		{
			// Port names are read only here, so a port that appears later is listed only after the
			// control is loaded again.
			string[] portNames = ComPortService.GetComPortsAsStrings(false);
			this.comboBoxEditComPort.Properties.Items.Clear();
			this.comboBoxEditComPort.Properties.Items.AddRange(portNames.ToArray());

			// Item values use the row's own types (bool for mode and specular, string codes for
			// aperture), so EditValue can be assigned from the row and cast back directly; the
			// items must exist before EditValue is set below.
			radioGroupMode.Properties.Items.AddRange(new RadioGroupItem[]{
							  new RadioGroupItem(true, TextRes.RADIOBUTTON_REFL),
							  new RadioGroupItem(false, TextRes.RADIOBUTTON_TRANS)});

			radioGroupSpecular.Properties.Items.AddRange(new RadioGroupItem[]{
							  new RadioGroupItem(true, TextRes.RADIOBUTTON_SCI),
							  new RadioGroupItem(false, TextRes.RADIOBUTTON_SCE)});

			radioGroupAperture.Properties.Items.AddRange(new RadioGroupItem[]{
					 new RadioGroupItem("LAV", TextRes.RADIOBUTTON_LAV),
					 new RadioGroupItem("SAV", TextRes.RADIOBUTTON_SAV)});

			ColorQuestXEConfigDS.ConfigurationRow configurationRow = configuration.Configuration[0];

			comboBoxEditComPort.EditValue = configurationRow.ComPort;
			radioGroupMode.EditValue = configurationRow.Reflectance;
			radioGroupSpecular.EditValue = configurationRow.SPIN;
			radioGroupAperture.EditValue = configurationRow.Aperture;


			radioGroupMode.Enabled = true;
			radioGroupSpecular.Enabled = true;
			// Reflectance maps to the D8 geometry code and transmission to the transmission code,
			// so the stored geometry matches the loaded mode.
			configurationRow.Geometry = configurationRow.Reflectance ? 
				GeometryType.GEOMETRY_D8.Code : GeometryType.GEOMETRY_TRANSMISSION.Code;
		}

		private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The cast assumes EditValue is a string, which holds for the port names added in
			// Load.
			configuration.Configuration[0].ComPort = (string)comboBoxEditComPort.EditValue;
		}

		private void radioGroupMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			ColorQuestXEConfigDS.ConfigurationRow configurationRow = configuration.Configuration[0];
			configurationRow.Reflectance = (bool) radioGroupMode.EditValue;
			// This repeats the Load mapping so that Geometry changes together with every mode
			// change.
			configurationRow.Geometry = configurationRow.Reflectance ? 
				GeometryType.GEOMETRY_D8.Code : GeometryType.GEOMETRY_TRANSMISSION.Code;
			// Specular and aperture settings apply only to reflectance, so in transmission mode
			// both groups are disabled.
			groupBoxSpecular.Enabled = configurationRow.Reflectance;
			groupBoxAperture.Enabled = configurationRow.Reflectance;
		}

		private void radioGroupSpecular_SelectedIndexChanged(object sender, EventArgs e)
		{
			configuration.Configuration[0].SPIN = (bool) radioGroupSpecular.EditValue;
		}

		private void radioGroupAperture_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Stores "LAV" or "SAV"; the driver later turns "LAV" into aperture "25" and any other
			// code into "9.5".
			configuration.Configuration[0].Aperture = (string) radioGroupAperture.EditValue;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();
			var resources = new ComponentResourceManager(typeof(ConfigurationControl));
			this.toolTipController1 = new ToolTipController(this.components);
			this.groupBoxSpecular = new GroupControl();
			this.radioGroupSpecular = new RadioGroup();
			this.groupBoxAperture = new GroupControl();
			this.radioGroupAperture = new RadioGroup();
			this.groupBoxMode = new GroupControl();
			this.radioGroupMode = new RadioGroup();
			this.groupBoxCom = new GroupControl();
			this.comboBoxEditComPort = new ComboBoxEdit();
			((System.ComponentModel.ISupportInitialize) (this.groupBoxSpecular)).BeginInit();
			this.groupBoxSpecular.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.radioGroupSpecular.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.groupBoxAperture)).BeginInit();
			this.groupBoxAperture.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.radioGroupAperture.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.groupBoxMode)).BeginInit();
			this.groupBoxMode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.radioGroupMode.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.groupBoxCom)).BeginInit();
			this.groupBoxCom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.comboBoxEditComPort.Properties)).BeginInit();
			this.SuspendLayout();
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
			this.radioGroupSpecular.Properties.Appearance.BackColor = Color.Transparent;
			this.radioGroupSpecular.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupSpecular.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupSpecular.ToolTipController = this.toolTipController1;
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
			this.radioGroupAperture.Properties.Appearance.BackColor = Color.Transparent;
			this.radioGroupAperture.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupAperture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupAperture.ToolTipController = this.toolTipController1;
			this.radioGroupAperture.SelectedIndexChanged += new System.EventHandler(this.radioGroupAperture_SelectedIndexChanged);
			// 
			// groupBoxMode
			// 
			resources.ApplyResources(this.groupBoxMode, "groupBoxMode");
			this.groupBoxMode.Controls.Add(this.radioGroupMode);
			this.groupBoxMode.Name = "groupBoxMode";
			// 
			// radioGroupMode
			// 
			resources.ApplyResources(this.radioGroupMode, "radioGroupMode");
			this.radioGroupMode.Name = "radioGroupMode";
			this.radioGroupMode.Properties.Appearance.BackColor = Color.Transparent;
			this.radioGroupMode.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupMode.Properties.Columns = 3;
			this.radioGroupMode.ToolTipController = this.toolTipController1;
			this.radioGroupMode.SelectedIndexChanged += new System.EventHandler(this.radioGroupMode_SelectedIndexChanged);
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
						new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("comboBoxEditComPort.Properties.Buttons"))});
			this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
			// 
			// ConfigurationControl
			// 
			this.Controls.Add(this.groupBoxSpecular);
			this.Controls.Add(this.groupBoxAperture);
			this.Controls.Add(this.groupBoxMode);
			this.Controls.Add(this.groupBoxCom);
			this.Name = "ConfigurationControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.ConfigurationControl_Load);
			((System.ComponentModel.ISupportInitialize) (this.groupBoxSpecular)).EndInit();
			this.groupBoxSpecular.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.radioGroupSpecular.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.groupBoxAperture)).EndInit();
			this.groupBoxAperture.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.radioGroupAperture.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.groupBoxMode)).EndInit();
			this.groupBoxMode.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.radioGroupMode.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.groupBoxCom)).EndInit();
			this.groupBoxCom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.comboBoxEditComPort.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Releases the resources used by this control.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) 
		{
			// Disposing the container also disposes the tooltip controller that was created inside
			// it.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
