/*
 * Edits the settings of one instrument driver, held in the first row of a typed configuration
 * DataSet that the host reads back through ConfigurationDS. On Load the control gets the driver
 * from its hosting form, then fills a general tab and a download/upload tab from that row,
 * offering only the options that fit the driver's instrument type. From then on, each editor's
 * change handler writes its value straight into the row, and measurement-related changes refresh a
 * red calibration-required label. Two buttons ask the driver to delete stored standards or samples
 * and report the outcome through the message box helper.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

using KonicaMinoltaCmSdk;

namespace KonicaMinoltaCM26dG
{
    public class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary>
        /// Builds the two tab pages from localized resources. The combo boxes and the gloss
        /// checkbox get their change handlers here, so those handlers are already attached when
        /// Load later assigns their initial values. The BeginInit/SuspendLayout calls must stay
        /// paired with the EndInit/ResumeLayout calls at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            comboBoxSpecularComponent = new DevExpress.XtraEditors.ComboBoxEdit();
            labelSpecularComponent = new DevExpress.XtraEditors.LabelControl();
            comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            glossMeasurementCheckBox = new System.Windows.Forms.CheckBox();
            labelGlossMeasurement = new DevExpress.XtraEditors.LabelControl();
            labelComPort = new DevExpress.XtraEditors.LabelControl();
            labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
            comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            labelControlCalibrationIntervalUnit = new DevExpress.XtraEditors.LabelControl();
            labelCalibrationInterval = new DevExpress.XtraEditors.LabelControl();
            comboBoxUvFilter = new DevExpress.XtraEditors.ComboBoxEdit();
            comboBoxSpectrumFormat = new DevExpress.XtraEditors.ComboBoxEdit();
            labelUvFilter = new DevExpress.XtraEditors.LabelControl();
            labelSpectrumFormat = new DevExpress.XtraEditors.LabelControl();
            simpleButtonDeleteSamples = new DevExpress.XtraEditors.SimpleButton();
            buttonDeleteStandards = new DevExpress.XtraEditors.SimpleButton();
            labelDownLoadLimits = new DevExpress.XtraEditors.LabelControl();
            labelUpLoadLimits = new DevExpress.XtraEditors.LabelControl();
            labelShowInactiveGroups = new DevExpress.XtraEditors.LabelControl();
            xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            labelNetProfilerMode = new DevExpress.XtraEditors.LabelControl();
            labelFlashMode = new DevExpress.XtraEditors.LabelControl();
            labelLensPosition = new DevExpress.XtraEditors.LabelControl();
            xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            showInactiveGroupsCheckBox = new System.Windows.Forms.CheckBox();
            uploadLimitsCheckBox = new System.Windows.Forms.CheckBox();
            downloadLimitsCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)comboBoxSpecularComponent.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxEditComPort.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxCalibrationInterval.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxUvFilter.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxSpectrumFormat.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)xtraTabControl).BeginInit();
            xtraTabControl.SuspendLayout();
            xtraTabPage1.SuspendLayout();
            xtraTabPage2.SuspendLayout();
            SuspendLayout();
            // 
            // comboBoxSpecularComponent
            // 
            resources.ApplyResources(comboBoxSpecularComponent, "comboBoxSpecularComponent");
            comboBoxSpecularComponent.Name = "comboBoxSpecularComponent";
            comboBoxSpecularComponent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxSpecularComponent.Properties.Buttons")) });
            comboBoxSpecularComponent.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            comboBoxSpecularComponent.SelectedIndexChanged += OnComboBoxSpecularComponentSelectedIndexChanged;
            // 
            // labelSpecularComponent
            // 
            resources.ApplyResources(labelSpecularComponent, "labelSpecularComponent");
            labelSpecularComponent.Name = "labelSpecularComponent";
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(comboBoxEditComPort, "comboBoxEditComPort");
            comboBoxEditComPort.Name = "comboBoxEditComPort";
            comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxEditComPort.Properties.Buttons")) });
            comboBoxEditComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            comboBoxEditComPort.SelectedIndexChanged += OnComboBoxEditComPortSelectedIndexChanged;
            // 
            // glossMeasurementCheckBox
            // 
            resources.ApplyResources(glossMeasurementCheckBox, "glossMeasurementCheckBox");
            glossMeasurementCheckBox.Name = "glossMeasurementCheckBox";
            glossMeasurementCheckBox.UseVisualStyleBackColor = true;
            glossMeasurementCheckBox.CheckedChanged += OnGlossMeasurementCheckBoxCheckedChanged;
            // 
            // labelGlossMeasurement
            // 
            resources.ApplyResources(labelGlossMeasurement, "labelGlossMeasurement");
            labelGlossMeasurement.Name = "labelGlossMeasurement";
            // 
            // labelComPort
            // 
            resources.ApplyResources(labelComPort, "labelComPort");
            labelComPort.Name = "labelComPort";
            // 
            // labelCalibrationRequired
            // 
            labelCalibrationRequired.Appearance.ForeColor = Color.Red;
            labelCalibrationRequired.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(labelCalibrationRequired, "labelCalibrationRequired");
            labelCalibrationRequired.Name = "labelCalibrationRequired";
            // 
            // comboBoxCalibrationInterval
            // 
            resources.ApplyResources(comboBoxCalibrationInterval, "comboBoxCalibrationInterval");
            comboBoxCalibrationInterval.Name = "comboBoxCalibrationInterval";
            comboBoxCalibrationInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxCalibrationInterval.Properties.Buttons")) });
            comboBoxCalibrationInterval.Properties.DisplayFormat.FormatString = "##0";
            comboBoxCalibrationInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            comboBoxCalibrationInterval.Properties.EditFormat.FormatString = "##0";
            comboBoxCalibrationInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            comboBoxCalibrationInterval.SelectedIndexChanged += OnComboBoxCalibrationIntervalSelectedIndexChanged;
            comboBoxCalibrationInterval.SelectedValueChanged += OnComboBoxCalibrationIntervalEditValueChanged;
            // 
            // labelControlCalibrationIntervalUnit
            // 
            resources.ApplyResources(labelControlCalibrationIntervalUnit, "labelControlCalibrationIntervalUnit");
            labelControlCalibrationIntervalUnit.Name = "labelControlCalibrationIntervalUnit";
            // 
            // labelCalibrationInterval
            // 
            resources.ApplyResources(labelCalibrationInterval, "labelCalibrationInterval");
            labelCalibrationInterval.Name = "labelCalibrationInterval";
            // 
            // comboBoxUvFilter
            // 
            resources.ApplyResources(comboBoxUvFilter, "comboBoxUvFilter");
            comboBoxUvFilter.Name = "comboBoxUvFilter";
            comboBoxUvFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxUvFilter.Properties.Buttons")) });
            comboBoxUvFilter.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            comboBoxUvFilter.SelectedIndexChanged += OnComboBoxUvFilterSelectedIndexChanged;
            // 
            // comboBoxSpectrumFormat
            // 
            resources.ApplyResources(comboBoxSpectrumFormat, "comboBoxSpectrumFormat");
            comboBoxSpectrumFormat.Name = "comboBoxSpectrumFormat";
            comboBoxSpectrumFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxSpectrumFormat.Properties.Buttons")) });
            comboBoxSpectrumFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            comboBoxSpectrumFormat.SelectedIndexChanged += OnComboBoxSpectrumFormatSelectedIndexChanged;
            // 
            // labelUvFilter
            // 
            resources.ApplyResources(labelUvFilter, "labelUvFilter");
            labelUvFilter.Name = "labelUvFilter";
            // 
            // labelSpectrumFormat
            // 
            resources.ApplyResources(labelSpectrumFormat, "labelSpectrumFormat");
            labelSpectrumFormat.Name = "labelSpectrumFormat";
            // 
            // simpleButtonDeleteSamples
            // 
            resources.ApplyResources(simpleButtonDeleteSamples, "simpleButtonDeleteSamples");
            simpleButtonDeleteSamples.Name = "simpleButtonDeleteSamples";
            simpleButtonDeleteSamples.Click += OnSimpleButtonDeleteSamplesClick;
            // 
            // buttonDeleteStandards
            // 
            resources.ApplyResources(buttonDeleteStandards, "buttonDeleteStandards");
            buttonDeleteStandards.Name = "buttonDeleteStandards";
            buttonDeleteStandards.Click += OnSimpleButtonDeleteStandardsClick;
            // 
            // labelDownLoadLimits
            // 
            resources.ApplyResources(labelDownLoadLimits, "labelDownLoadLimits");
            labelDownLoadLimits.Name = "labelDownLoadLimits";
            // 
            // labelUpLoadLimits
            // 
            resources.ApplyResources(labelUpLoadLimits, "labelUpLoadLimits");
            labelUpLoadLimits.Name = "labelUpLoadLimits";
            // 
            // labelShowInactiveGroups
            // 
            resources.ApplyResources(labelShowInactiveGroups, "labelShowInactiveGroups");
            labelShowInactiveGroups.Name = "labelShowInactiveGroups";
            // 
            // xtraTabControl
            // 
            resources.ApplyResources(xtraTabControl, "xtraTabControl");
            xtraTabControl.Appearance.BackColor = Color.Transparent;
            xtraTabControl.Appearance.Options.UseBackColor = true;
            xtraTabControl.Name = "xtraTabControl";
            xtraTabControl.SelectedTabPage = xtraTabPage1;
            xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { xtraTabPage1, xtraTabPage2 });
            // 
            // xtraTabPage1
            // 
            xtraTabPage1.Controls.Add(labelNetProfilerMode);
            xtraTabPage1.Controls.Add(labelFlashMode);
            xtraTabPage1.Controls.Add(labelLensPosition);
            xtraTabPage1.Controls.Add(labelCalibrationRequired);
            xtraTabPage1.Controls.Add(labelControlCalibrationIntervalUnit);
            xtraTabPage1.Controls.Add(labelComPort);
            xtraTabPage1.Controls.Add(labelSpectrumFormat);
            xtraTabPage1.Controls.Add(comboBoxSpecularComponent);
            xtraTabPage1.Controls.Add(labelUvFilter);
            xtraTabPage1.Controls.Add(labelSpecularComponent);
            xtraTabPage1.Controls.Add(comboBoxSpectrumFormat);
            xtraTabPage1.Controls.Add(comboBoxEditComPort);
            xtraTabPage1.Controls.Add(comboBoxUvFilter);
            xtraTabPage1.Controls.Add(glossMeasurementCheckBox);
            xtraTabPage1.Controls.Add(labelCalibrationInterval);
            xtraTabPage1.Controls.Add(labelGlossMeasurement);
            xtraTabPage1.Controls.Add(comboBoxCalibrationInterval);
            xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(xtraTabPage1, "xtraTabPage1");
            // 
            // labelNetProfilerMode
            // 
            resources.ApplyResources(labelNetProfilerMode, "labelNetProfilerMode");
            labelNetProfilerMode.Name = "labelNetProfilerMode";
            // 
            // labelFlashMode
            // 
            resources.ApplyResources(labelFlashMode, "labelFlashMode");
            labelFlashMode.Name = "labelFlashMode";
            // 
            // labelLensPosition
            // 
            resources.ApplyResources(labelLensPosition, "labelLensPosition");
            labelLensPosition.Name = "labelLensPosition";
            // 
            // xtraTabPage2
            // 
            xtraTabPage2.Controls.Add(labelControl1);
            xtraTabPage2.Controls.Add(showInactiveGroupsCheckBox);
            xtraTabPage2.Controls.Add(uploadLimitsCheckBox);
            xtraTabPage2.Controls.Add(downloadLimitsCheckBox);
            xtraTabPage2.Controls.Add(buttonDeleteStandards);
            xtraTabPage2.Controls.Add(labelDownLoadLimits);
            xtraTabPage2.Controls.Add(labelShowInactiveGroups);
            xtraTabPage2.Controls.Add(simpleButtonDeleteSamples);
            xtraTabPage2.Controls.Add(labelUpLoadLimits);
            xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(xtraTabPage2, "xtraTabPage2");
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // showInactiveGroupsCheckBox
            // 
            resources.ApplyResources(showInactiveGroupsCheckBox, "showInactiveGroupsCheckBox");
            showInactiveGroupsCheckBox.Name = "showInactiveGroupsCheckBox";
            showInactiveGroupsCheckBox.UseVisualStyleBackColor = true;
            // 
            // uploadLimitsCheckBox
            // 
            resources.ApplyResources(uploadLimitsCheckBox, "uploadLimitsCheckBox");
            uploadLimitsCheckBox.Name = "uploadLimitsCheckBox";
            uploadLimitsCheckBox.UseVisualStyleBackColor = true;
            // 
            // downloadLimitsCheckBox
            // 
            resources.ApplyResources(downloadLimitsCheckBox, "downloadLimitsCheckBox");
            downloadLimitsCheckBox.Name = "downloadLimitsCheckBox";
            downloadLimitsCheckBox.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(xtraTabControl);
            Name = "ConfigurationControl";
            Load += ConfigurationControl_Load;
            ((System.ComponentModel.ISupportInitialize)comboBoxSpecularComponent.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxEditComPort.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxCalibrationInterval.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxUvFilter.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxSpectrumFormat.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)xtraTabControl).EndInit();
            xtraTabControl.ResumeLayout(false);
            xtraTabPage1.ResumeLayout(false);
            xtraTabPage1.PerformLayout();
            xtraTabPage2.ResumeLayout(false);
            xtraTabPage2.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Typed view of the DataSet passed to the constructor. It is null when that DataSet is not
        /// a Cm26dGConfig, and every later access to ConfigurationRow then fails.
        /// </summary>
        private readonly Cm26dGConfig configuration;
        /// <summary>
        /// Read from the driver on Load, before any general-tab editor is filled, because the
        /// specular, spectrum-format and UV option lists all depend on it.
        /// </summary>
        private InstrumentType instrumentType;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxSpecularComponent;
        private DevExpress.XtraEditors.LabelControl labelSpecularComponent;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private CheckBox glossMeasurementCheckBox;
        private DevExpress.XtraEditors.LabelControl labelGlossMeasurement;
        private DevExpress.XtraEditors.LabelControl labelComPort;
        private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
        private DevExpress.XtraEditors.LabelControl labelControlCalibrationIntervalUnit;
        private DevExpress.XtraEditors.LabelControl labelCalibrationInterval;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxUvFilter;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxSpectrumFormat;
        private DevExpress.XtraEditors.LabelControl labelUvFilter;
        private DevExpress.XtraEditors.LabelControl labelSpectrumFormat;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDeleteSamples;
        private DevExpress.XtraEditors.SimpleButton buttonDeleteStandards;
        private DevExpress.XtraEditors.LabelControl labelDownLoadLimits;
        private DevExpress.XtraEditors.LabelControl labelUpLoadLimits;
        private DevExpress.XtraEditors.LabelControl labelShowInactiveGroups;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraEditors.LabelControl labelNetProfilerMode;
        private DevExpress.XtraEditors.LabelControl labelFlashMode;
        private DevExpress.XtraEditors.LabelControl labelLensPosition;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private CheckBox showInactiveGroupsCheckBox;
        private CheckBox uploadLimitsCheckBox;
        private CheckBox downloadLimitsCheckBox;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        /// <summary>
        /// The designer layout is built before the configuration is stored, but no handler reads
        /// the row until Load assigns values, so this order is enough.
        /// </summary>
        public ConfigurationControl(DataSet configuration, ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
        {
            spectroMessageBoxHelper = aSpectroMessageBoxHelper;
            InitializeComponent();
            this.configuration = configuration as Cm26dGConfig;
        }

        public override DataSet ConfigurationDS
        {
            get { return configuration; }
        }

        /// <summary>
        /// Always row 0 of the Configuration table, so the DataSet must hold at least one row
        /// before the control loads.
        /// </summary>
        private Cm26dGConfig.ConfigurationRow ConfigurationRow
        {
            get { return configuration.Configuration[0]; }
        }

        /// <summary>
        /// The control must sit on a form that implements IHasSpectroDriverForm with a
        /// KonicaMinoltaCm26dGSpectroDriver; otherwise CurrentDriver returns null and reading
        /// InstrumentType throws. The general tab is filled before the download/upload tab.
        /// </summary>
        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            Enabled = true;
            instrumentType = CurrentDriver().InstrumentType;
            InitializeGeneralTab();
            InitializeDownloadUploadTab();
        }

        private void InitializeGeneralTab()
        {
            InitializeComPort();
            InitializeCalibrationInterval();
            InitializeSpecularComponent();
            InitializeSpectrumFormat();
            InitializeUvFilter();
            InitializeGlossMeasurementCheckBox();
        }

        private void InitializeComPort()
        {
            // The live port list is cleared and refilled, then "Auto" is put at index 0. A null
            // ComPort shows "Auto", and the index-change handler then writes that same text into
            // the row.
            string[] serialPorts = ComPortService.GetComPortsAsStrings(true);
            comboBoxEditComPort.Properties.Items.Clear();
            comboBoxEditComPort.Properties.Items.AddRange(serialPorts.ToArray<object>());
            comboBoxEditComPort.Properties.Items.Insert(0, "Auto");
            comboBoxEditComPort.EditValue = ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort;
        }

        private void InitializeCalibrationInterval()
        {
            // The stored interval is added when it is missing from the compatible list, so a saved
            // custom value can still be shown. Sorting then puts it in order; for example, a
            // stored 7 lands between its smaller and larger neighbours.
            var items = CalibrationInterval.CompatibleElements();
            if (!ConfigurationRow.IsCalibrationIntervalNull() && !items.Contains(ConfigurationRow.CalibrationInterval))
            {
                items.Add(ConfigurationRow.CalibrationInterval);
            }
            items.Sort();
            comboBoxCalibrationInterval.Properties.Items.AddRange(items);
            // A null interval selects the default. Both handlers attached in the designer can fire
            // from this assignment and write the value into the row through
            // SetCalibrationInterval.
            comboBoxCalibrationInterval.SelectedItem = ConfigurationRow.IsCalibrationIntervalNull() ? CalibrationInterval.Default() : ConfigurationRow.CalibrationInterval;
            UpdateGuiCalibrationRequired();
        }

        private void InitializeSpecularComponent()
        {
            comboBoxSpecularComponent.Properties.Items.AddRange(MeasurementConditionScie.CompatibleElements(instrumentType));
            // Assigning SelectedItem raises the index-change handler, so a null or unknown
            // SpecularComponent ends up replaced in the row by the Id of the default chosen here.
            comboBoxSpecularComponent.SelectedItem = ConfigurationRow.IsSpecularComponentNull() ? MeasurementConditionScie.Default(instrumentType) : MeasurementConditionScie.FromIdOrDefault(ConfigurationRow.SpecularComponent, instrumentType);
            // With only one compatible option the box is shown but disabled, since there is
            // nothing to choose.
            comboBoxSpecularComponent.Enabled = comboBoxSpecularComponent.Properties.Items.Count > 1;
        }

        private void InitializeSpectrumFormat()
        {
            comboBoxSpectrumFormat.Properties.Items.AddRange(MeasurementSpectrumFormat.CompatibleElements(instrumentType));
            // The stored ValuesCount is mapped back to a format. As with the specular box, the
            // handler then writes the chosen format's count back into the row.
            comboBoxSpectrumFormat.SelectedItem = ConfigurationRow.IsValuesCountNull() ? MeasurementSpectrumFormat.Default(instrumentType) : MeasurementSpectrumFormat.FromValueCountOrDefault(ConfigurationRow.ValuesCount, instrumentType);
            comboBoxSpectrumFormat.Enabled = comboBoxSpectrumFormat.Properties.Items.Count > 1;
        }

        private void InitializeUvFilter()
        {
            comboBoxUvFilter.Properties.Items.AddRange(MeasurementConditionUv.CompatibleElements(instrumentType));
            comboBoxUvFilter.SelectedItem = ConfigurationRow.IsUVCutoffNull() ? MeasurementConditionUv.Default(instrumentType) : MeasurementConditionUv.FromIdOrDefault(ConfigurationRow.UVCutoff, instrumentType);
            // Disabled when the instrument type offers a single UV option.
            comboBoxUvFilter.Enabled = comboBoxUvFilter.Properties.Items.Count > 1;
        }

        private void InitializeGlossMeasurementCheckBox()
        {
            // The handler is already attached, so a change in Checked here also writes the row and
            // refreshes the calibration label.
            glossMeasurementCheckBox.Checked = ConfigurationRow.GlossMeasurementEnabled;
        }

        private void InitializeDownloadUploadTab()
        {
            InitializeDownLoadLimitsCheckBox();
            InitializeUpLoadLimitsCheckBox();
            InitializeShowInactiveGroupsCheckBox();
        }

        private void InitializeDownLoadLimitsCheckBox()
        {
            // Checked is set before the handler is attached, so loading a true value does not show
            // the performance message; each of the three checkboxes on this tab follows this
            // order.
            downloadLimitsCheckBox.Checked = ConfigurationRow.DownloadLimitsEnabled;
            downloadLimitsCheckBox.CheckedChanged += OnDownloadLimitsCheckBoxCheckedChanged;
        }

        private void InitializeUpLoadLimitsCheckBox()
        {
            uploadLimitsCheckBox.Checked = ConfigurationRow.UploadLimitsEnabled;
            uploadLimitsCheckBox.CheckedChanged += OnUploadLimitsCheckBoxCheckedChanged;
        }

        private void InitializeShowInactiveGroupsCheckBox()
        {
            showInactiveGroupsCheckBox.Checked = ConfigurationRow.ShowInactiveGroups;
            showInactiveGroupsCheckBox.CheckedChanged += OnShowInactiveGroupsCheckBoxCheckedChanged;
        }

        private KonicaMinoltaCm26dGSpectroDriver CurrentDriver()
        {
            // Returns null when the control has no form, the form lacks the interface, or its
            // driver is of another type. Callers must handle null.
            return (FindForm() as IHasSpectroDriverForm)?.Driver as KonicaMinoltaCm26dGSpectroDriver;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the three handlers attached in code are removed here; the handlers attached in
            // the designer are left to the controls' own disposal.
            if (disposing)
            {
                if (downloadLimitsCheckBox != null)
                {
                    downloadLimitsCheckBox.CheckedChanged -= OnDownloadLimitsCheckBoxCheckedChanged;
                }
                if (uploadLimitsCheckBox != null)
                {
                    uploadLimitsCheckBox.CheckedChanged -= OnUploadLimitsCheckBoxCheckedChanged;
                }
                if (showInactiveGroupsCheckBox != null)
                {
                    showInactiveGroupsCheckBox.CheckedChanged -= OnShowInactiveGroupsCheckBoxCheckedChanged;
                }
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        public void UpdateGuiCalibrationRequired()
        {
            // The decision comes entirely from the driver's static check on the current row, so it
            // must run after every row change that could affect calibration.
            labelCalibrationRequired.Visible = KonicaMinoltaCm26dGSpectroDriver.IsCalibrationRequired(ConfigurationRow);
        }

        private void SetCalibrationInterval()
        {
            // Both the index-change and value-change events call this, so one selection can run it
            // twice. The equality check below makes the second call return early without writing
            // or refreshing.
            var calibrationIntervalString = comboBoxCalibrationInterval.EditValue.ToString();
            if (String.IsNullOrEmpty(calibrationIntervalString)) return;
            // Text that does not parse is ignored and leaves the row unchanged. A negative entry
            // is stored as its absolute value, so "-30" becomes 30.
            if (!int.TryParse(calibrationIntervalString, out var parsedCalibrationInterval)) return;
            var calibrationInterval = Math.Abs(parsedCalibrationInterval);
            // An unchanged value returns early. A null stored interval always falls through, so
            // the first valid value is written.
            if (!ConfigurationRow.IsCalibrationIntervalNull() && calibrationInterval == ConfigurationRow.CalibrationInterval) return;
            ConfigurationRow.CalibrationInterval = calibrationInterval;
            UpdateGuiCalibrationRequired();
        }

        private void OnComboBoxEditComPortSelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the shown text, which may be "Auto" rather than a port name.
            ConfigurationRow.ComPort = comboBoxEditComPort.EditValue.ToString();
        }

        private void OnComboBoxCalibrationIntervalSelectedIndexChanged(object sender, EventArgs e)
        {
            SetCalibrationInterval();
        }

        private void OnComboBoxCalibrationIntervalEditValueChanged(object sender, EventArgs e)
        {
            SetCalibrationInterval();
        }

        private void OnComboBoxSpecularComponentSelectedIndexChanged(object sender, EventArgs e)
        {
            // EditValue holds the MeasurementConditionScie object placed in the item list, and
            // only its Id is stored in the row.
            ConfigurationRow.SpecularComponent = ((MeasurementConditionScie)comboBoxSpecularComponent.EditValue).Id;
            UpdateGuiCalibrationRequired();
        }

        private void OnComboBoxSpectrumFormatSelectedIndexChanged(object sender, EventArgs e)
        {
            // The row keeps the format's value count, which InitializeSpectrumFormat maps back to
            // a format when the control loads.
            ConfigurationRow.ValuesCount = ((MeasurementSpectrumFormat)comboBoxSpectrumFormat.EditValue).ValuesCount;
            UpdateGuiCalibrationRequired();
        }

        private void OnComboBoxUvFilterSelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigurationRow.UVCutoff = ((MeasurementConditionUv)comboBoxUvFilter.EditValue).Id;
            UpdateGuiCalibrationRequired();
        }

        private void OnGlossMeasurementCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            ConfigurationRow.GlossMeasurementEnabled = glossMeasurementCheckBox.Checked;
            UpdateGuiCalibrationRequired();
        }

        private void OnDownloadLimitsCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // The row is updated before the message appears, so the setting holds whatever the
            // user does with the message. The message shows only when the box becomes checked.
            ConfigurationRow.DownloadLimitsEnabled = downloadLimitsCheckBox.Checked;
            if (downloadLimitsCheckBox.Checked)
            {
                spectroMessageBoxHelper.InformationWithCaption(TextRes.PerformanceWarningDownloadUploadLimits, SpectroLiteralsResx.Information);
            }
        }

        private void OnUploadLimitsCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // The row is written first, and the performance message shows only when the box
            // becomes checked.
            ConfigurationRow.UploadLimitsEnabled = uploadLimitsCheckBox.Checked;
            if (uploadLimitsCheckBox.Checked)
            {
                spectroMessageBoxHelper.InformationWithCaption(TextRes.PerformanceWarningDownloadUploadLimits, SpectroLiteralsResx.Information);
            }
        }

        private void OnShowInactiveGroupsCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // The row is written first, and the message shows only when the box becomes checked,
            // in the same way as the two limits checkboxes.
            ConfigurationRow.ShowInactiveGroups = showInactiveGroupsCheckBox.Checked;
            if (showInactiveGroupsCheckBox.Checked)
            {
                spectroMessageBoxHelper.InformationWithCaption(TextRes.PerformanceWarningDownloadUploadLimits, SpectroLiteralsResx.Information);
            }
        }

        private void OnSimpleButtonDeleteStandardsClick(object sender, EventArgs e)
        {
            var driver = CurrentDriver();
            // A missing driver and a failed deletion lead to the same error message, so the user
            // cannot tell them apart.
            if (driver != null && driver.DeleteStandards())
            {
                spectroMessageBoxHelper.InformationWithCaption(TextRes.DeleteStandardsComplete, SpectroLiteralsResx.Information);
            }
            else
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.DeleteStandardsFailed, SpectroLiteralsResx.ERROR);
            }
        }

        private void OnSimpleButtonDeleteSamplesClick(object sender, EventArgs e)
        {
            var driver = CurrentDriver();
            // As with standards, a null driver is reported as a failed deletion; on success the
            // completion message is shown.
            if (driver != null && driver.DeleteSamples())
            {
                spectroMessageBoxHelper.InformationWithCaption(TextRes.DeleteSamplesComplete, SpectroLiteralsResx.Information);
            }
            else
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.DeleteSamplesFailed, SpectroLiteralsResx.ERROR);
            }
        }
    }
}
