/*
 * Edits the first row of a SolvoNiaConfigurationDS table through a settings panel. On Load it
 * lists the serial ports present on the machine, adds the specular and aperture choices, and shows
 * the row's stored values. Each editor's SelectedIndexChanged handler writes its EditValue
 * straight back into that row, so ConfigurationDS hands out the edited data set. A link opens a
 * dialog for the white tile spectra.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Private.Windows.UI;

namespace SolvoNia
{
	public class ConfigurationControl : ConfigurationControlBase
	{
		/// <summary>
		/// Typed data set whose Configuration[0] row every handler reads and writes; that table
		/// needs at least one row before Load runs.
		/// </summary>
		private readonly SolvoNiaConfigurationDS configuration;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl groupBoxComPort;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
		private DevExpress.XtraEditors.GroupControl groupBoxSpecularComponent;
		private DevExpress.XtraEditors.RadioGroup radioGroupSpecularComponent;
		private DevExpress.XtraEditors.GroupControl groupBoxAperture;
		private DevExpress.XtraEditors.RadioGroup radioGroupAperture;
		private System.Windows.Forms.LinkLabel linkLabelWhiteTileData;

		public ConfigurationControl()
		{
			InitializeComponent();
		}

		public ConfigurationControl(DataSet configuration)
		{
			InitializeComponent();
			// If the data set is not a SolvoNiaConfigurationDS, configuration is null and Load
			// fails; the parameterless constructor leaves it null as well.
			this.configuration = configuration as SolvoNiaConfigurationDS;
		}

		public override DataSet ConfigurationDS => configuration;

		private void ConfigurationControl_Load(object sender, EventArgs e)
		{
			// Cleared first so the port list matches the ports present at each load.
			comboBoxEditComPort.Properties.Items.Clear();
			foreach (var port in SerialPort.GetPortNames())
				comboBoxEditComPort.Properties.Items.Add(port);
			// The first argument of each RadioGroupItem is the code stored in the row, e.g. "E"
			// for excluded; the second is only the shown caption.
			radioGroupSpecularComponent.Properties.Items.AddRange(new[] { new RadioGroupItem("E", TextRes.RADIOBUTTON_SPECULAR_EXCLUDED), new RadioGroupItem("I", TextRes.RADIOBUTTON_SPECULAR_INCLUDED), });
			radioGroupAperture.Properties.Items.AddRange(new[] { new RadioGroupItem("U", TextRes.RADIOBUTTON_APERTURE_USAV), new RadioGroupItem("S", TextRes.RADIOBUTTON_APERTURE_SAV), new RadioGroupItem("N", TextRes.RADIOBUTTON_APERTURE_LAV), });
			// Items are added above before EditValue is set, so each stored code can be matched to
			// an item; setting it may raise SelectedIndexChanged, which just writes the same value
			// back.
			comboBoxEditComPort.EditValue = configuration.Configuration[0].COMPort;
			radioGroupSpecularComponent.EditValue = configuration.Configuration[0].SpecularComponent;
			radioGroupAperture.EditValue = configuration.Configuration[0].Aperture;
			groupBoxComPort.Text = TextRes.GROUP_COMPORT;
			groupBoxSpecularComponent.Text = TextRes.GROUP_SPECULAR_COMPONENT;
			groupBoxAperture.Text = TextRes.GROUP_APERTURE;
			linkLabelWhiteTileData.Text = TextRes.LINK_WHITE_TILE_DATA;
		}

		/// <summary>
		/// EditValue holds the chosen item's value, a string code such as "U", "S" or "N".
		/// </summary>
		private void radioGroupAperture_SelectedIndexChanged(object sender, EventArgs e) => configuration.Configuration[0].Aperture = (string)radioGroupAperture.EditValue;

		private void radioGroupSpecularComponent_SelectedIndexChanged(object sender, EventArgs e) => configuration.Configuration[0].SpecularComponent = (string)radioGroupSpecularComponent.EditValue;

		private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e) => configuration.Configuration[0].COMPort = (string)comboBoxEditComPort.EditValue;

		private void linkLabelWhiteTileData_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			var configurationRow = configuration.Configuration[0];
			// The dialog receives the row's current SCE and SCI arrays; 40 is passed as given.
			var form = new MelvatiaWhiteTileSpectrumForm(configurationRow.WhiteTileSCEAbsolute, configurationRow.WhiteTileSCIAbsolute, 40);
			// Only OK copies the dialog's results into the row; any other result leaves it
			// unchanged.
			if (form.ShowDialog() == DialogResult.OK)
			{
				configurationRow.WhiteTileSCEAbsolute = form.WhiteTileSceAbsolute;
				configurationRow.WhiteTileSCIAbsolute = form.WhiteTileSciAbsolute;
			}

			// Disposed only after its result properties have been read.
			form.Dispose();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxComPort = new DevExpress.XtraEditors.GroupControl();
			this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
			this.groupBoxSpecularComponent = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
			this.groupBoxAperture = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupAperture = new DevExpress.XtraEditors.RadioGroup();
			this.linkLabelWhiteTileData = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).BeginInit();
			this.groupBoxComPort.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).BeginInit();
			this.groupBoxSpecularComponent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxAperture)).BeginInit();
			this.groupBoxAperture.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxComPort
			// 
			this.groupBoxComPort.Controls.Add(this.comboBoxEditComPort);
			this.groupBoxComPort.Location = new System.Drawing.Point(13, 15);
			this.groupBoxComPort.Name = "groupBoxComPort";
			this.groupBoxComPort.Size = new System.Drawing.Size(239, 61);
			this.groupBoxComPort.TabIndex = 0;
			this.groupBoxComPort.Text = "groupBoxComPort";
			// 
			// comboBoxEditComPort
			// 
			this.comboBoxEditComPort.Location = new System.Drawing.Point(7, 25);
			this.comboBoxEditComPort.Name = "comboBoxEditComPort";
			this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEditComPort.Size = new System.Drawing.Size(226, 20);
			this.comboBoxEditComPort.TabIndex = 0;
			this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
			// 
			// groupBoxSpecularComponent
			// 
			this.groupBoxSpecularComponent.Controls.Add(this.radioGroupSpecularComponent);
			this.groupBoxSpecularComponent.Location = new System.Drawing.Point(13, 83);
			this.groupBoxSpecularComponent.Name = "groupBoxSpecularComponent";
			this.groupBoxSpecularComponent.Size = new System.Drawing.Size(239, 60);
			this.groupBoxSpecularComponent.TabIndex = 7;
			this.groupBoxSpecularComponent.Text = "groupBoxSpecularComponent";
			// 
			// radioGroupSpecularComponent
			// 
			this.radioGroupSpecularComponent.Location = new System.Drawing.Point(7, 25);
			this.radioGroupSpecularComponent.Name = "radioGroupSpecularComponent";
			this.radioGroupSpecularComponent.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioGroupSpecularComponent.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupSpecularComponent.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupSpecularComponent.Size = new System.Drawing.Size(226, 29);
			this.radioGroupSpecularComponent.TabIndex = 5;
			this.radioGroupSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.radioGroupSpecularComponent_SelectedIndexChanged);
			// 
			// groupBoxAperture
			// 
			this.groupBoxAperture.Controls.Add(this.radioGroupAperture);
			this.groupBoxAperture.Location = new System.Drawing.Point(13, 150);
			this.groupBoxAperture.Name = "groupBoxAperture";
			this.groupBoxAperture.Size = new System.Drawing.Size(239, 63);
			this.groupBoxAperture.TabIndex = 8;
			this.groupBoxAperture.Text = "groupBoxAperture";
			// 
			// radioGroupAperture
			// 
			this.radioGroupAperture.Location = new System.Drawing.Point(7, 25);
			this.radioGroupAperture.Name = "radioGroupAperture";
			this.radioGroupAperture.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioGroupAperture.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupAperture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupAperture.Size = new System.Drawing.Size(226, 32);
			this.radioGroupAperture.TabIndex = 6;
			this.radioGroupAperture.SelectedIndexChanged += new System.EventHandler(this.radioGroupAperture_SelectedIndexChanged);
			// 
			// linkLabelWhiteTileData
			// 
			this.linkLabelWhiteTileData.AutoSize = true;
			this.linkLabelWhiteTileData.Location = new System.Drawing.Point(10, 225);
			this.linkLabelWhiteTileData.Name = "linkLabelWhiteTileData";
			this.linkLabelWhiteTileData.Size = new System.Drawing.Size(114, 13);
			this.linkLabelWhiteTileData.TabIndex = 14;
			this.linkLabelWhiteTileData.TabStop = true;
			this.linkLabelWhiteTileData.Text = "linkLabelWhiteTileData";
			this.linkLabelWhiteTileData.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWhiteTileData_LinkClicked);
			// 
			// ConfigurationControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.linkLabelWhiteTileData);
			this.Controls.Add(this.groupBoxAperture);
			this.Controls.Add(this.groupBoxSpecularComponent);
			this.Controls.Add(this.groupBoxComPort);
			this.Name = "ConfigurationControl";
			this.Size = new System.Drawing.Size(272, 266);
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
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
