/*
 * Shows a settings panel for a spectrometer and edits its settings in place on the first
 * Configuration row of the DataSet passed to the constructor. The Load handler fills the editors'
 * choices from the port list, fixed option values and the stored row, and applies the permission
 * and instrument checks. Each editor's change handler then writes its value back to that row and
 * calls UpdateGuiCalibrationRequired, which shows or hides the calibration-required label. The
 * clear-configuration link deletes calibration files on disk and strips the related data from the
 * DataSet. The handlers index Configuration[0], so the DataSet must hold at least one
 * Configuration row before the control loads.
 */
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Private.Services;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Permissions;

namespace PelvaVan
{
	/// <summary>
	/// Settings panel bound to the first Configuration row of a JalnevoCM3600ConfigDS. Each editor
	/// handler writes its value into that row and then refreshes the calibration-required label.
	/// </summary>
	public class ConfigurationControl : ConfigurationControlBase
	{
		/// <summary>
		/// Null when the DataSet given to the constructor is not a JalnevoCM3600ConfigDS. Otherwise
		/// it is the same instance the host passed in, so every handler edit lands directly in the
		/// caller's DataSet.
		/// </summary>
		private readonly JalnevoCM3600ConfigDS configuration;
		private readonly ISpectrometerPathService spectrometerPathService;
		private readonly ISpectrometerColibriPermissionValidator permissionValidator;
		private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
		/// <summary>
		/// Static, so all instances share it: the high-port warning appears at most once per
		/// process, however many panels are opened.
		/// </summary>
		private static bool port16WarningShown;
		private DevExpress.XtraEditors.GroupControl groupBoxAperture;
		private DevExpress.XtraEditors.RadioGroup radioGroupAperture;
		private DevExpress.XtraEditors.GroupControl groupBoxCom;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
		private DevExpress.XtraEditors.GroupControl groupBoxSpecularComponent;
		private DevExpress.XtraEditors.RadioGroup radioGroupSpecularComponent;
		private DevExpress.XtraEditors.GroupControl groupBoxMode;
		private DevExpress.XtraEditors.RadioGroup radioGroupMode;
		private DevExpress.XtraEditors.GroupControl groupBoxUVCutOff;
		private DevExpress.XtraEditors.RadioGroup radioGroupUVCutoff;
		private DevExpress.XtraEditors.HyperLinkEdit hyperLinkClearConfiguration;
		private DevExpress.XtraEditors.GroupControl groupBoxWavelengths;
		private DevExpress.XtraEditors.RadioGroup radioGroupWavelengths;
		private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
		private DevExpress.XtraEditors.GroupControl groupBoxCalibInterval;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
		private DevExpress.XtraEditors.LabelControl labelControl2;

		public ConfigurationControl(System.Data.DataSet configuration, ISpectrometerPathService aSpectrometerPathService,
			ISpectrometerColibriPermissionValidator aPermissionValidator, ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
		{
			spectrometerPathService = aSpectrometerPathService;
			permissionValidator = aPermissionValidator;
			spectroMessageBoxHelper = aSpectroMessageBoxHelper;
			InitializeComponent();
			this.configuration = configuration as JalnevoCM3600ConfigDS;
			if (this.configuration is not null)
			{
				// Exempt from UI DataSet rule: This DataSet is temporarily created to copy configuration values
				// to the GUI, allowing the user to cancel changes. The original DataSet is kept unchanged until
				// the user confirms the changes.
				JalnevoCM3600ConfigDS tempConfiguration = new JalnevoCM3600ConfigDS();
				JalnevoCM3600ConfigDS.ConfigurationRow conf = this.configuration.Configuration[0];
				tempConfiguration.Configuration.AddConfigurationRow(conf.ComPort, conf.SpecularComponent, conf.Aperture, conf.InstrumentSerialNo, conf.Reflectance, conf.CalibrationDataPath, conf.UVCutoff, conf.Wavelengths, conf.CalibrationInterval, conf.LastCalTrans, conf.LastCalReflMAV_NoFilter, conf.LastCalReflMAV_UV400, conf.LastCalReflMAV_UV420, conf.LastCalReflLAV_NoFilter, conf.LastCalReflLAV_UV400, conf.LastCalReflLAV_UV420, conf.LastCalReflSAV_NoFilter, conf.LastCalReflSAV_UV400, conf.LastCalReflSAV_UV420);
			}
		}

		/// <summary>
		/// Returns the DataSet the handlers edit, so the host reads back the edited values through
		/// this property.
		/// </summary>
		public override DataSet ConfigurationDS
		{
			get
			{
				return configuration;
			}
		}

		/// <summary>
		/// Returns null when the control has no parent form yet, when the form is not an
		/// IHasSpectroDriverForm, or when its driver is not a PelvaVanSpectroDriver.
		/// </summary>
		private PelvaVanSpectroDriver GetDriver()
		{
			IHasSpectroDriverForm host = FindForm() as IHasSpectroDriverForm;
			if (host is not null)
			{
				return host.Driver as PelvaVanSpectroDriver;
			}

			return null;
		}

		private void ConfigurationControl_Load(object sender, EventArgs e)
		{
			string[] listComPorts = ComPortService.GetComPortsAsStrings(false);
			comboBoxEditComPort.Properties.Items.Clear();
			comboBoxEditComPort.Properties.Items.AddRange(listComPorts.ToArray());
			// The item values fix the EditValue types that the change handlers cast to: bool for
			// mode, int for the specular component and wavelengths, and string for the aperture
			// and UV cutoff. Changing a value's type here breaks the matching cast.
			radioGroupMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {new DevExpress.XtraEditors.Controls.RadioGroupItem(true, TextRes.RADIOBUTTON_REFL), new DevExpress.XtraEditors.Controls.RadioGroupItem(false, TextRes.RADIOBUTTON_TRANS)});
			radioGroupSpecularComponent.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {new DevExpress.XtraEditors.Controls.RadioGroupItem(0, TextRes.RADIOBUTTON_SCI), new DevExpress.XtraEditors.Controls.RadioGroupItem(1, TextRes.RADIOBUTTON_SCE), new DevExpress.XtraEditors.Controls.RadioGroupItem(2, TextRes.RADIOBUTTON_SCISCE)});
			radioGroupAperture.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {new DevExpress.XtraEditors.Controls.RadioGroupItem("LAV", TextRes.RADIOBUTTON_LAV), new DevExpress.XtraEditors.Controls.RadioGroupItem("MAV", TextRes.RADIOBUTTON_MAV), new DevExpress.XtraEditors.Controls.RadioGroupItem("SAV", TextRes.RADIOBUTTON_SAV)});
			radioGroupUVCutoff.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {new DevExpress.XtraEditors.Controls.RadioGroupItem("999", TextRes.RADIOBUTTON_NO_CUTOFF), new DevExpress.XtraEditors.Controls.RadioGroupItem("040", TextRes.RADIOBUTTON_400NM_CUTOFF), new DevExpress.XtraEditors.Controls.RadioGroupItem("042", TextRes.RADIOBUTTON_420NM_CUTOFF)});
			radioGroupWavelengths.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {new DevExpress.XtraEditors.Controls.RadioGroupItem(31, TextRes.RADIOBUTTON_WAVELENGTH_31), new DevExpress.XtraEditors.Controls.RadioGroupItem(36, TextRes.RADIOBUTTON_WAVELENGTH_36)});

			JalnevoCM3600ConfigDS.ConfigurationRow config = configuration.Configuration[0];
			// The stored interval goes in first, and the loop below adds 4, 8 and 24 without
			// repeating it. A stored 8 gives items 8, 4, 24, and a stored 12 gives 12, 4, 8, 24.
			comboBoxCalibrationInterval.Properties.Items.Add(config.CalibrationInterval);

			int[] calibrationIntervals = new int[] { 4, 8, 24 };
			foreach (int interval in calibrationIntervals)
			{
				if (interval != config.CalibrationInterval)
				{
					comboBoxCalibrationInterval.Properties.Items.Add(interval);
				}
			}

			radioGroupUVCutoff.ToolTip = TextRes.RADIOBUTTON_GROUP_TOOLTIP;

			// Keeps the stored port when it is in the list or when no ports were found, which also
			// avoids indexing an empty array. With ports {COM1, COM3} and a stored COM5, COM1 is
			// selected.
			if ((listComPorts.Length == 0) || Array.IndexOf(listComPorts, config.ComPort) != -1)
			{
				comboBoxEditComPort.EditValue = config.ComPort;
			}
			else
			{
				comboBoxEditComPort.EditValue = listComPorts[0];
			}

			radioGroupMode.EditValue = config.Reflectance;
			radioGroupSpecularComponent.EditValue = config.SpecularComponent;
			radioGroupAperture.EditValue = config.Aperture;
			radioGroupUVCutoff.EditValue = config.UVCutoff;
			radioGroupWavelengths.EditValue = config.Wavelengths;
			comboBoxCalibrationInterval.EditValue = config.CalibrationInterval;

			UpdateGuiCalibrationRequired();

			hyperLinkClearConfiguration.ToolTip = TextRes.HYPERLINK_CLEAR_CONFIGURATION_TOOLTIP1;
			hyperLinkClearConfiguration.ToolTip += "\n";
			hyperLinkClearConfiguration.ToolTip += TextRes.HYPERLINK_CLEAR_CONFIGURATION_TOOLTIP2;
			hyperLinkClearConfiguration.Properties.Caption = TextRes.HYPERLINK_CLEAR_CONFIGURATION;
			// Without the critical-settings permission, the calibration interval and wavelength
			// editors are shown but disabled.
			bool isEditable = this.permissionValidator.HasColibriPermission(Permission.EditCriticalInstrumentSettings);
			groupBoxCalibInterval.Enabled = isEditable;
			radioGroupWavelengths.Enabled = isEditable;

			PelvaVanSpectroDriver driver = GetDriver();
			// Relabels the UV group only for the one instrument id checked here. With no driver,
			// the resource caption stays.
			if (driver != null && driver.InstrumentDriverId.Equals(Selratia.Spectrometer.Abstractions.Constants.InstrumentType.KONICA_MINOLTA_CM_3600A_3610A.InstrumentId))
			{
				groupBoxUVCutOff.Text = Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.UVFilter;
			}
		}

		private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
		{
			configuration.Configuration[0].ComPort = (string)comboBoxEditComPort.EditValue;
			// Warns when the number taken from the port name is above 16, so a port numbered 16
			// gets no warning. The label refresh after the if-block runs either way.
			if (StringService.ExtractDigits(configuration.Configuration[0].ComPort) > 16)
			{
				if (!port16WarningShown)
				{
					this.spectroMessageBoxHelper.WarningWithCaption("COM16_WARNING", Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.WARNING);
					port16WarningShown = true;
				}
			}
			UpdateGuiCalibrationRequired();
		}

		private void radioGroupSpecularComponent_SelectedIndexChanged(object sender, EventArgs e)
		{
			configuration.Configuration[0].SpecularComponent = (int)radioGroupSpecularComponent.EditValue;
			UpdateGuiCalibrationRequired();
		}

		private void radioGroupAperture_SelectedIndexChanged(object sender, EventArgs e)
		{
			configuration.Configuration[0].Aperture = (string)radioGroupAperture.EditValue;
			UpdateGuiCalibrationRequired();
		}

		private void radioGroupMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			configuration.Configuration[0].Reflectance = (bool)radioGroupMode.EditValue;
			UpdateGuiCalibrationRequired();
			// Transmission mode hides the aperture, specular component and UV cutoff groups. Their
			// row values remain in the DataSet unchanged.
			if (configuration.Configuration[0].Reflectance == true)
			{
				groupBoxAperture.Visible = true;
				groupBoxSpecularComponent.Visible = true;
				groupBoxUVCutOff.Visible = true;
			}
			else
			{
				groupBoxAperture.Visible = false;
				groupBoxSpecularComponent.Visible = false;
				groupBoxUVCutOff.Visible = false;
			}
		}

		private void radioGroupUVCutoff_SelectedIndexChanged(object sender, EventArgs e)
		{
			configuration.Configuration[0].UVCutoff = (string)radioGroupUVCutoff.EditValue;
			UpdateGuiCalibrationRequired();
		}

		/// <summary>
		/// This handler and the EditValueChanged handler below can both fire for one change.
		/// SetCalibrationInterval writes only when the value differs, so the second call does
		/// nothing.
		/// </summary>
		private void comboBoxCalibrationInterval_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetCalibrationInterval();
		}

		private void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e)
		{
			SetCalibrationInterval();
		}

		/// <summary>
		/// The success flag is not read. The label is refreshed either way.
		/// </summary>
		public void PostCheckConnection(bool success)
		{
			UpdateGuiCalibrationRequired();
		}

		private void SetCalibrationInterval()
		{
			// EditValue can be null or typed text. ToString on null is skipped by the
			// null-conditional, and TryParse then returns false, leaving the row untouched.
			if (int.TryParse(comboBoxCalibrationInterval.EditValue?.ToString(), out int parsedVal))
			{
				// Math.Abs turns a typed "-8" into 8. Text that is not a whole number is ignored.
				int newVal = Math.Abs(parsedVal);
				if (newVal != configuration.Configuration[0].CalibrationInterval)
				{
					configuration.Configuration[0].CalibrationInterval = newVal;
					UpdateGuiCalibrationRequired();
				}
			}
		}

		private void hyperLinkClearConfiguration_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
		{
			string msg = TextRes.HYPERLINK_CLEAR_CONFIGURATION_MESSAGE1;
			msg += "\n";
			msg += TextRes.HYPERLINK_CLEAR_CONFIGURATION_MESSAGE2;
			// Nothing is deleted unless the dialog returns Yes.
			if (SpectroMessageBoxHelperDialogResult.Yes == this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(msg, TextRes.HYPERLINK_CLEAR_CONFIGURATION))
			{
				string calDataDir = spectrometerPathService.GetConfigurationPath() + @"\";
				string cm3600DllFullPath = calDataDir + Cm3600Constants.Cm3600DllName;
				string cm3600CalDataDir = calDataDir + Cm3600Constants.Cm3600SubDir;
				string cm3600ConfigFileFullFileName = spectrometerPathService.GetConfigFileFullFileName("CM-3600d");

				// Each delete sits in its own try so that a missing or locked item does not stop
				// the remaining deletions. Exceptions are discarded, and the DataSet is cleared
				// even if every deletion failed.
				try
				{
					File.Delete(cm3600DllFullPath);
				}
				catch
				{
				}
				try
				{
					Directory.Delete(cm3600CalDataDir, true);
				}
				catch
				{
				}
				try
				{
					File.Delete(cm3600ConfigFileFullFileName);
				}
				catch
				{
				}

				configuration.Configuration[0].CalibrationDataPath = string.Empty;
				// AcceptChanges after each Delete takes the deleted row out of the table. That
				// makes Count fall and lets index 0 reach the next row, so the loop ends.
				while (configuration.SerialNumber.Count > 0)
				{
					configuration.SerialNumber[0].Delete();
					configuration.AcceptChanges();
				}
				// Commits the emptied CalibrationDataPath as well, so it is not left as a pending
				// row change.
				configuration.AcceptChanges();
			}
		}

		private void radioGroupWavelengths_SelectedIndexChanged(object sender, EventArgs e)
		{
			configuration.Configuration[0].Wavelengths = (int)radioGroupWavelengths.EditValue;
			UpdateGuiCalibrationRequired();
		}

		/// <summary>
		/// Every editor handler calls this after writing the row, so the label always reflects the
		/// row's current values. The decision rests entirely with
		/// Cm36XDriverBase.IsCalibrationRequired.
		/// </summary>
		private void UpdateGuiCalibrationRequired()
		{
			bool isRequired = Cm36XDriverBase.IsCalibrationRequired(configuration.Configuration[0]);
			labelCalibrationRequired.Visible = isRequired;
		}

		/// <summary>
		/// Builds the controls, applies layout and text from the resource file, and connects each
		/// editor's change event and the Load event to the handlers above. Without these
		/// subscriptions, edits would never reach the row.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
			this.groupBoxAperture = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupAperture = new DevExpress.XtraEditors.RadioGroup();
			this.groupBoxCom = new DevExpress.XtraEditors.GroupControl();
			this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
			this.groupBoxSpecularComponent = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
			this.groupBoxMode = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupMode = new DevExpress.XtraEditors.RadioGroup();
			this.groupBoxUVCutOff = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupUVCutoff = new DevExpress.XtraEditors.RadioGroup();
			this.hyperLinkClearConfiguration = new DevExpress.XtraEditors.HyperLinkEdit();
			this.groupBoxWavelengths = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupWavelengths = new DevExpress.XtraEditors.RadioGroup();
			this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
			this.groupBoxCalibInterval = new DevExpress.XtraEditors.GroupControl();
			this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxAperture)).BeginInit();
			this.groupBoxAperture.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).BeginInit();
			this.groupBoxCom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).BeginInit();
			this.groupBoxSpecularComponent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxMode)).BeginInit();
			this.groupBoxMode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupMode.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxUVCutOff)).BeginInit();
			this.groupBoxUVCutOff.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupUVCutoff.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.hyperLinkClearConfiguration.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxWavelengths)).BeginInit();
			this.groupBoxWavelengths.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).BeginInit();
			this.groupBoxCalibInterval.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
			this.SuspendLayout();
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
			this.radioGroupAperture.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioGroupAperture.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupAperture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupAperture.SelectedIndexChanged += new System.EventHandler(this.radioGroupAperture_SelectedIndexChanged);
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
			// groupBoxSpecularComponent
			//
			resources.ApplyResources(this.groupBoxSpecularComponent, "groupBoxSpecularComponent");
			this.groupBoxSpecularComponent.Controls.Add(this.radioGroupSpecularComponent);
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
			this.radioGroupMode.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioGroupMode.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupMode.Properties.Columns = 3;
			this.radioGroupMode.SelectedIndexChanged += new System.EventHandler(this.radioGroupMode_SelectedIndexChanged);
			//
			// groupBoxUVCutOff
			//
			this.groupBoxUVCutOff.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			resources.ApplyResources(this.groupBoxUVCutOff, "groupBoxUVCutOff");
			this.groupBoxUVCutOff.Controls.Add(this.radioGroupUVCutoff);
			this.groupBoxUVCutOff.Name = "groupBoxUVCutOff";
			//
			// radioGroupUVCutoff
			//
			resources.ApplyResources(this.radioGroupUVCutoff, "radioGroupUVCutoff");
			this.radioGroupUVCutoff.Name = "radioGroupUVCutoff";
			this.radioGroupUVCutoff.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioGroupUVCutoff.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupUVCutoff.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupUVCutoff.SelectedIndexChanged += new System.EventHandler(this.radioGroupUVCutoff_SelectedIndexChanged);
			//
			// hyperLinkClearConfiguration
			//
			resources.ApplyResources(this.hyperLinkClearConfiguration, "hyperLinkClearConfiguration");
			this.hyperLinkClearConfiguration.Name = "hyperLinkClearConfiguration";
			this.hyperLinkClearConfiguration.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.hyperLinkClearConfiguration.Properties.Appearance.Options.UseBackColor = true;
			this.hyperLinkClearConfiguration.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.hyperLinkClearConfiguration.Properties.Caption = resources.GetString("hyperLinkClearConfiguration.Properties.Caption");
			this.hyperLinkClearConfiguration.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.hyperLinkClearConfiguration_OpenLink);
			//
			// groupBoxWavelengths
			//
			resources.ApplyResources(this.groupBoxWavelengths, "groupBoxWavelengths");
			this.groupBoxWavelengths.Controls.Add(this.radioGroupWavelengths);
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
			// labelCalibrationRequired
			//
			this.labelCalibrationRequired.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelCalibrationRequired.Appearance.ForeColor = System.Drawing.Color.Red;
			this.labelCalibrationRequired.Appearance.Options.UseFont = true;
			this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
			resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
			this.labelCalibrationRequired.Name = "labelCalibrationRequired";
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
			this.comboBoxCalibrationInterval.SelectedIndexChanged += new System.EventHandler(this.comboBoxCalibrationInterval_SelectedIndexChanged);
			//
			// labelControl2
			//
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			//
			// ConfigurationControl
			//
			this.Controls.Add(this.groupBoxCalibInterval);
			this.Controls.Add(this.groupBoxWavelengths);
			this.Controls.Add(this.hyperLinkClearConfiguration);
			this.Controls.Add(this.groupBoxUVCutOff);
			this.Controls.Add(this.groupBoxMode);
			this.Controls.Add(this.groupBoxCom);
			this.Controls.Add(this.groupBoxSpecularComponent);
			this.Controls.Add(this.groupBoxAperture);
			this.Name = "ConfigurationControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.ConfigurationControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.groupBoxAperture)).EndInit();
			this.groupBoxAperture.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).EndInit();
			this.groupBoxCom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).EndInit();
			this.groupBoxSpecularComponent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxMode)).EndInit();
			this.groupBoxMode.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radioGroupMode.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxUVCutOff)).EndInit();
			this.groupBoxUVCutOff.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radioGroupUVCutoff.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.hyperLinkClearConfiguration.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxWavelengths)).EndInit();
			this.groupBoxWavelengths.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).EndInit();
			this.groupBoxCalibInterval.ResumeLayout(false);
			this.groupBoxCalibInterval.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
