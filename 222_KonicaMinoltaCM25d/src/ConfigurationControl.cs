/*
 * Binds a set of DevExpress editors to the first row of a Cm25dConfig data set, so that editing
 * the control edits the configuration in place. On Load the specular component, COM port, three
 * limit checkboxes and calibration interval are filled from that row, and only then are the
 * checkbox handlers attached. Each change handler writes its value straight back into the row.
 * Changes to the specular component or calibration interval re-run the driver's
 * calibration-required check, which shows or hides a warning label. The two delete buttons reach
 * the driver through the hosting form and report the outcome in a message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;

namespace KonicaMinoltaCM25d
{
	/// <summary>
	/// This is a configuration class
	/// </summary>
	public class ConfigurationControl : Selratia.Spectrometer.Windows.OnTheWayOut.UI.ConfigurationControlBase
	{
		/// <summary>
		/// Set through an `as` cast, so it is null when the supplied DataSet is of another type or
		/// when the parameterless constructor was used; ConfigurationRow and every handler depend
		/// on it.
		/// </summary>
		private readonly Cm25dConfig configuration;
		private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
		private DevExpress.XtraEditors.SimpleButton buttonDeleteStandards;
		private DevExpress.XtraEditors.SimpleButton simpleButtonDeleteSamples;
		private DevExpress.XtraEditors.GroupControl groupBoxCalibInterval;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
		private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.GroupControl groupBoxComPort;
		private DevExpress.XtraEditors.GroupControl groupControlLimits;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.CheckEdit checkEditUploadLimits;
		private DevExpress.XtraEditors.CheckEdit checkEditDownloadLimits;
		private DevExpress.XtraEditors.CheckEdit checkEditShowInactiveGroups;
		private DevExpress.XtraEditors.GroupControl groupBox2;
		private DevExpress.XtraEditors.RadioGroup radioGroupSpecularComponent;

		public ConfigurationControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Used at run time; the parameterless constructor leaves both the configuration and the
		/// message box helper unset.
		/// </summary>
		public ConfigurationControl(DataSet configuration, ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
		{
			spectroMessageBoxHelper = aSpectroMessageBoxHelper;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.configuration = configuration as Cm25dConfig;
		}

		public override DataSet ConfigurationDS { get { return configuration; } }

		/// <summary>
		/// Returns the driver only when the hosting form implements the driver-form interface and
		/// its Driver is of this driver type; otherwise null, which the delete handlers report as a
		/// failure.
		/// </summary>
		private KonicaMinoltaCm25dSpectroDriver GetDriver()
		{
			var driverForm = FindForm() as Selratia.Spectrometer.Legacy.Abstractions.IHasSpectroDriverForm;
			if (driverForm is not null)
			{
				return driverForm.Driver as KonicaMinoltaCm25dSpectroDriver;
			}

			return null;
		}

		private void ConfigurationControl_Load(object sender, EventArgs e)
		{
			radioGroupSpecularComponent.Properties.BeginUpdate();
			radioGroupSpecularComponent.Properties.Items.AddRange(new[]
			{
				new DevExpress.XtraEditors.Controls.RadioGroupItem(0, TextRes.RADIOBUTTON_SCI),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(1, TextRes.RADIOBUTTON_SCE),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(2, TextRes.RADIOBUTTON_SCISCE)
			});
			// Item values 0, 1 and 2 are the integers stored in SpecularComponent; a null value in
			// the row selects item 0.
			radioGroupSpecularComponent.EditValue = ConfigurationRow.IsSpecularComponentNull() ? 0 : ConfigurationRow.SpecularComponent;
			radioGroupSpecularComponent.Properties.EndUpdate();

			string[] comPorts = ComPortService.GetComPortsAsStrings(false);
			comboBoxEditComPort.Properties.Items.Clear();
			comboBoxEditComPort.Properties.Items.AddRange(comPorts.ToArray<object>());
			// "Auto" is inserted ahead of the detected ports, and a null ComPort in the row
			// displays it.
			comboBoxEditComPort.Properties.Items.Insert(0, "Auto");
			comboBoxEditComPort.EditValue = ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort;

			checkEditDownloadLimits.Checked = ConfigurationRow.DownloadLimitsEnabled;
			checkEditUploadLimits.Checked = ConfigurationRow.UploadLimitsEnabled;
			checkEditShowInactiveGroups.Checked = ConfigurationRow.ShowInactiveGroups;

			// Attached only after the initial Checked values are set, so loading the row neither
			// writes back nor pops up the performance warning.
			checkEditDownloadLimits.CheckedChanged += OnCheckEditDownloadLimitsCheckedChanged;
			checkEditUploadLimits.CheckedChanged += OnCheckEditUploadLimitsCheckedChanged;
			checkEditShowInactiveGroups.CheckedChanged += OnCheckEditShowInactiveGroupsCheckedChanged;

			// The row's current interval is listed first, then 4, 8 and 24 hours without
			// duplicates: a current value of 8 gives 8, 4, 24, while 12 gives 12, 4, 8, 24.
			comboBoxCalibrationInterval.Properties.Items.Add(ConfigurationRow.CalibrationInterval);
			var preferredCalibrationIntervalHours = new List<int> {4, 8, 24};
			foreach (int calibrationIntervalHours in preferredCalibrationIntervalHours)
			{
				if (calibrationIntervalHours != ConfigurationRow.CalibrationInterval)
				{
					comboBoxCalibrationInterval.Properties.Items.Add(calibrationIntervalHours);
				}
			}

			comboBoxCalibrationInterval.EditValue = ConfigurationRow.CalibrationInterval;

			UpdateGuiCalibrationRequired();
		}

		/// <summary>
		/// Always row 0 of the Configuration table, which must therefore hold at least one row.
		/// </summary>
		private Cm25dConfig.ConfigurationRow ConfigurationRow => configuration.Configuration[0];

		private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The "Auto" entry is stored as that literal string, like any port name.
			ConfigurationRow.ComPort = comboBoxEditComPort.EditValue.ToString();
		}

		private void radioGroupSpecularComponent_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The unboxing cast relies on the item values added in Load being ints.
			configuration.Configuration[0].SpecularComponent = (int)radioGroupSpecularComponent.EditValue;
			UpdateGuiCalibrationRequired();
		}

		private void buttonDeleteStandards_Click(object sender, EventArgs e)
		{
			KonicaMinoltaCm25dSpectroDriver driver = GetDriver();
			// Short-circuits, so with no driver the delete is never attempted and the error
			// message is shown.
			if (driver is not null && driver.DeleteStandards())
			{
				spectroMessageBoxHelper.InformationWithCaption(TextRes.DeleteStandardsComplete,
					Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.Information);
			}
			else
			{
				spectroMessageBoxHelper.ErrorWithCaption(TextRes.DeleteStandardsFailed,
					Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
			}
		}

		private void simpleButtonDeleteSamples_Click(object sender, EventArgs e)
		{
			KonicaMinoltaCm25dSpectroDriver driver = GetDriver();
			if (driver is not null && driver.DeleteSamples())
			{
				spectroMessageBoxHelper.InformationWithCaption(TextRes.DeleteSamplesComplete,
					Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.Information);
			}
			else
			{
				spectroMessageBoxHelper.ErrorWithCaption(TextRes.DeleteSamplesFailed,
					Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
			}
		}

		/// <summary>
		/// The flag is written on both check and uncheck, but the warning appears only when
		/// enabling.
		/// </summary>
		private void OnCheckEditDownloadLimitsCheckedChanged(object sender, EventArgs e)
		{
			ConfigurationRow.DownloadLimitsEnabled = checkEditDownloadLimits.Checked;
			if (checkEditDownloadLimits.Checked)
			{
				spectroMessageBoxHelper.InformationWithCaption(TextRes.PerformanceWarninigDownloadUploadLimits, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.Information);
			}
		}

		private void OnCheckEditUploadLimitsCheckedChanged(object sender, EventArgs e)
		{
			ConfigurationRow.UploadLimitsEnabled = checkEditUploadLimits.Checked;
			if (checkEditUploadLimits.Checked)
			{
				spectroMessageBoxHelper.InformationWithCaption(TextRes.PerformanceWarninigDownloadUploadLimits, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.Information);
			}
		}

		/// <summary>
		/// Shows the same download/upload limits warning text as the two limit checkboxes.
		/// </summary>
		private void OnCheckEditShowInactiveGroupsCheckedChanged(object sender, EventArgs e)
		{
			ConfigurationRow.ShowInactiveGroups = checkEditShowInactiveGroups.Checked;
			if (checkEditShowInactiveGroups.Checked)
			{
				spectroMessageBoxHelper.InformationWithCaption(TextRes.PerformanceWarninigDownloadUploadLimits, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.Information);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Removes the handlers that Load attached; the null checks cover disposal before
				// InitializeComponent created the editors.
				if (checkEditDownloadLimits is not null)
                    checkEditDownloadLimits.CheckedChanged -= OnCheckEditDownloadLimitsCheckedChanged;
                if (checkEditUploadLimits is not null)
                    checkEditUploadLimits.CheckedChanged -= OnCheckEditUploadLimitsCheckedChanged;
                if (checkEditShowInactiveGroups is not null)
                    checkEditShowInactiveGroups.CheckedChanged -= OnCheckEditShowInactiveGroupsCheckedChanged;

                components?.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Display calibration required message if calibration data is out-dated or required configs are changed
		/// </summary>
		private void UpdateGuiCalibrationRequired()
        {
			// The result depends only on the row's values, so it must be rechecked after any
			// setting that feeds it changes.
			bool calibRequired = KonicaMinoltaCm25dSpectroDriver.IsCalibrationRequired(ConfigurationRow);
			labelCalibrationRequired.Visible = calibRequired;
		}

		/// <summary>
		/// Just update the GUI display for calibration required
		/// </summary>
		internal void PostCheckConnection()
        {
			// Lets the owner refresh the label after a connection check without touching any
			// setting.
			UpdateGuiCalibrationRequired();
		}

		/// <summary>
		/// Both this and the EditValueChanged handler route to the same setter; a repeat call with
		/// an unchanged value returns early.
		/// </summary>
		private void comboBoxCalibrationInterval_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetCalibrationInterval();
		}

		private void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e)
		{
			SetCalibrationInterval();
		}

		private void SetCalibrationInterval()
		{
			string editText = comboBoxCalibrationInterval.EditValue?.ToString();
			// Empty or non-integer text is ignored. int.MinValue is rejected because Math.Abs
			// would throw OverflowException for it.
			if (!string.IsNullOrEmpty(editText) && int.TryParse(editText, out int parsedValue) && parsedValue != int.MinValue)
			{
				// Negative input is stored as its magnitude, so "-8" becomes 8.
				int selectedValue = Math.Abs(parsedValue);
				// Skipping an unchanged value avoids rewriting the row and recomputing the label
				// when both events fire for one edit.
				if (selectedValue == ConfigurationRow.CalibrationInterval)
				{
					return;
				}

				ConfigurationRow.CalibrationInterval = selectedValue;
				UpdateGuiCalibrationRequired();
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
			this.buttonDeleteStandards = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonDeleteSamples = new DevExpress.XtraEditors.SimpleButton();
			this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
			this.groupBoxCalibInterval = new DevExpress.XtraEditors.GroupControl();
			this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.groupBoxComPort = new DevExpress.XtraEditors.GroupControl();
			this.groupControlLimits = new DevExpress.XtraEditors.GroupControl();
			this.checkEditShowInactiveGroups = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditUploadLimits = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditDownloadLimits = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).BeginInit();
			this.groupBoxCalibInterval.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).BeginInit();
			this.groupBoxComPort.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControlLimits)).BeginInit();
			this.groupControlLimits.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowInactiveGroups.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditUploadLimits.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditDownloadLimits.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
			this.SuspendLayout();
			//
			// buttonDeleteStandards
			//
			resources.ApplyResources(this.buttonDeleteStandards, "buttonDeleteStandards");
			this.buttonDeleteStandards.Name = "buttonDeleteStandards";
			this.buttonDeleteStandards.Click += new System.EventHandler(this.buttonDeleteStandards_Click);
			//
			// simpleButtonDeleteSamples
			//
			resources.ApplyResources(this.simpleButtonDeleteSamples, "simpleButtonDeleteSamples");
			this.simpleButtonDeleteSamples.Name = "simpleButtonDeleteSamples";
			this.simpleButtonDeleteSamples.Click += new System.EventHandler(this.simpleButtonDeleteSamples_Click);
			//
			// comboBoxEditComPort
			//
			resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
			this.comboBoxEditComPort.Name = "comboBoxEditComPort";
			this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
			this.comboBoxEditComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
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
			this.comboBoxCalibrationInterval.SelectedIndexChanged += new System.EventHandler(this.comboBoxCalibrationInterval_SelectedIndexChanged);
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
			// groupBoxComPort
			//
			this.groupBoxComPort.Controls.Add(this.comboBoxEditComPort);
			resources.ApplyResources(this.groupBoxComPort, "groupBoxComPort");
			this.groupBoxComPort.Name = "groupBoxComPort";
			//
			// groupControlLimits
			//
			resources.ApplyResources(this.groupControlLimits, "groupControlLimits");
			this.groupControlLimits.Controls.Add(this.checkEditShowInactiveGroups);
			this.groupControlLimits.Controls.Add(this.checkEditUploadLimits);
			this.groupControlLimits.Controls.Add(this.checkEditDownloadLimits);
			this.groupControlLimits.Controls.Add(this.labelControl1);
			this.groupControlLimits.Name = "groupControlLimits";
			//
			// checkEditShowInactiveGroups
			//
			resources.ApplyResources(this.checkEditShowInactiveGroups, "checkEditShowInactiveGroups");
			this.checkEditShowInactiveGroups.Name = "checkEditShowInactiveGroups";
			this.checkEditShowInactiveGroups.Properties.Caption = resources.GetString("checkEditShowInactiveGroups.Properties.Caption");
			//
			// checkEditUploadLimits
			//
			resources.ApplyResources(this.checkEditUploadLimits, "checkEditUploadLimits");
			this.checkEditUploadLimits.Name = "checkEditUploadLimits";
			this.checkEditUploadLimits.Properties.Caption = resources.GetString("checkEditUploadLimits.Properties.Caption");
			//
			// checkEditDownloadLimits
			//
			resources.ApplyResources(this.checkEditDownloadLimits, "checkEditDownloadLimits");
			this.checkEditDownloadLimits.Name = "checkEditDownloadLimits";
			this.checkEditDownloadLimits.Properties.Caption = resources.GetString("checkEditDownloadLimits.Properties.Caption");
			//
			// labelControl1
			//
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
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
			this.radioGroupSpecularComponent.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupSpecularComponent.Properties.Appearance.BackColor")));
			this.radioGroupSpecularComponent.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupSpecularComponent.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.radioGroupSpecularComponent_SelectedIndexChanged);
			//
			// ConfigurationControl
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupControlLimits);
			this.Controls.Add(this.groupBoxCalibInterval);
			this.Controls.Add(this.groupBoxComPort);
			this.Controls.Add(this.simpleButtonDeleteSamples);
			this.Controls.Add(this.buttonDeleteStandards);
			this.Name = "ConfigurationControl";
			this.Load += new System.EventHandler(this.ConfigurationControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).EndInit();
			this.groupBoxCalibInterval.ResumeLayout(false);
			this.groupBoxCalibInterval.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).EndInit();
			this.groupBoxComPort.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControlLimits)).EndInit();
			this.groupControlLimits.ResumeLayout(false);
			this.groupControlLimits.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowInactiveGroups.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditUploadLimits.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditDownloadLimits.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
