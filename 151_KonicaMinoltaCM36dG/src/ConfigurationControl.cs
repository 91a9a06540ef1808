/*
 * Edits the single configuration row of a Cm36dGConfig dataset through a DevExpress user control
 * for the CM-36dG spectrometer. On Load it reads the instrument type from the hosting form's
 * driver. It then fills each combo box with the elements compatible with that type and selects the
 * stored value, or the type's default when the column is null. Every selection handler writes an
 * Id or value straight back into the same row, so ConfigurationDS reflects the UI without a
 * separate save step. Changing the measurement type re-evaluates which dependent controls are
 * enabled, and calibration interval edits refresh the calibration-required label.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors;
using KonicaMinoltaCM36dG;
using KonicaMinoltaCmSdk;
using Math = System.Math;

namespace KonicaMinoltaCM36dG
{
    public class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary>
        /// Set with "as", so it is null when the constructor receives any DataSet other than a
        /// Cm36dGConfig, and every ConfigurationRow access would then throw.
        /// </summary>
        private readonly Cm36dGConfig configuration;

        /// <summary>
        /// Assigned only in the Load handler; all initializers and the gloss handler pass it on to
        /// pick compatible elements and defaults.
        /// </summary>
        private InstrumentType instrumentType;

        private IContainer components = null;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxMeasurementArea;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxMeasurementType;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxSpectrumFormat;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxUvFilter;
        private DevExpress.XtraEditors.LabelControl labelMeasurementArea;
        private DevExpress.XtraEditors.LabelControl labelMeasurementType;
        private DevExpress.XtraEditors.LabelControl labelSpectrumFormat;
        private DevExpress.XtraEditors.LabelControl labelUvFilter;
        private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
        private DevExpress.XtraEditors.LabelControl labelControlCalibrationIntervalUnit;
        private DevExpress.XtraEditors.LabelControl labelCalibrationInterval;
        private DevExpress.XtraEditors.LabelControl labelComPort;
        private DevExpress.XtraEditors.LabelControl labelGlossMeasurement;
        private CheckBox glossMeasurementCheckBox;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxSpecularComponent;
        private DevExpress.XtraEditors.LabelControl labelSpecularComponent;

        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();
            this.configuration = configuration as Cm36dGConfig;
        }

        public override DataSet ConfigurationDS
        {
            get { return configuration; }
        }

        /// <summary>
        /// Always the first row of the Configuration table; the table must hold at least one row or
        /// the indexer throws.
        /// </summary>
        private Cm36dGConfig.ConfigurationRow ConfigurationRow
        {
            get
            {
                return configuration.Configuration[0];
            }
        }

        /// <summary>
        /// CurrentDriver returns null unless the control sits in a form implementing
        /// IHasSpectroDriverForm whose Driver is a KonicaMinoltaCm36dGSpectroDriver, in which case
        /// reading InstrumentType throws.
        /// </summary>
        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            Enabled = true;

            instrumentType = CurrentDriver().InstrumentType;

            InitializeGeneralTab();
        }

        #region initialize functions

        private void InitializeGeneralTab()
        {
            InitializeComPort();
            InitializeCalibrationInterval();
            MeasurementType measurementType = InitializeMeasurementType();
            InitializeSpecularComponent();
            InitializeSpectrumFormat();
            InitializeUvFilter();
            InitializeMeasurementArea();
            InitializeGlossMeasurementCheckBox();

            // Runs after every initializer so its Enabled rules override the item-count rules set
            // by the specular, UV filter and area initializers.
            UpdateParametersLinkedToMeasurementType(measurementType);
        }

        private void InitializeComPort()
        {
            string[] comports = ComPortService.GetComPortsAsStrings(true);
            comboBoxEditComPort.Properties.Items.Clear();
            comboBoxEditComPort.Properties.Items.AddRange(comports.ToArray());
            // "Auto" goes at index 0 and is selected when the row's ComPort is null; picking it
            // later stores the string "Auto" in the row rather than null.
            comboBoxEditComPort.Properties.Items.Insert(0, "Auto");
            comboBoxEditComPort.EditValue = ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort;
        }

        /// <summary>
        /// A stored interval outside the compatible list is added and the list re-sorted so it can
        /// still be selected. For example, a list of 1 and 24 with a stored 8 becomes 1, 8, 24.
        /// </summary>
        private void InitializeCalibrationInterval()
        {
            var calibrationIntervals = CalibrationInterval.CompatibleElements();
            if ( !ConfigurationRow.IsCalibrationIntervalNull() &&
                 !calibrationIntervals.Contains( ConfigurationRow.CalibrationInterval ) )
            {
                calibrationIntervals.Add( ConfigurationRow.CalibrationInterval );
            }
            calibrationIntervals.Sort();
            comboBoxCalibrationInterval.Properties.Items.AddRange(calibrationIntervals);
            comboBoxCalibrationInterval.SelectedItem = ConfigurationRow.IsCalibrationIntervalNull()
                ? CalibrationInterval.Default()
                : ConfigurationRow.CalibrationInterval;
            // Must follow the selection so the label reflects the row's current interval.
            UpdateGuiCalibrationRequired();
        }

        /// <summary>
        /// Returns the resolved type so InitializeGeneralTab can apply the dependent enabling once
        /// all combos are filled.
        /// </summary>
        private MeasurementType InitializeMeasurementType()
        {
            comboBoxMeasurementType.Properties.Items.AddRange(MeasurementType.CompatibleElements(instrumentType));

            MeasurementType measurementType = ConfigurationRow.IsMeasurementTypeNull()
                ? MeasurementType.Default(instrumentType)
                : MeasurementType.FromIdOrDefault(ConfigurationRow.MeasurementType, instrumentType);

            comboBoxMeasurementType.SelectedItem = measurementType;

            // A combo with a single compatible choice is shown but locked.
            comboBoxMeasurementType.Enabled = comboBoxMeasurementType.Properties.Items.Count > 1;

            return measurementType;
        }

        /// <summary>
        /// Same pattern as the other initializers: compatible items, the stored Id resolved through
        /// FromIdOrDefault or the default, and disabled when there is only one choice.
        /// </summary>
        private void InitializeSpecularComponent()
        {
            comboBoxSpecularComponent.Properties.Items.AddRange(
                MeasurementConditionScie.CompatibleElements(instrumentType));

            comboBoxSpecularComponent.SelectedItem =
                ConfigurationRow.IsSpecularComponentNull() ? MeasurementConditionScie.Default(instrumentType) 
                    : MeasurementConditionScie.FromIdOrDefault(ConfigurationRow.SpecularComponent, instrumentType);

            comboBoxSpecularComponent.Enabled = comboBoxSpecularComponent.Properties.Items.Count > 1;
        }

        private void InitializeSpectrumFormat()
        {
            comboBoxSpectrumFormat.Properties.Items.AddRange(
                MeasurementSpectrumFormat.CompatibleElements(instrumentType));

            comboBoxSpectrumFormat.SelectedItem = ConfigurationRow.IsSpectrumFormatNull()
                ? MeasurementSpectrumFormat.Default(instrumentType)
                : MeasurementSpectrumFormat.FromIdOrDefault(ConfigurationRow.SpectrumFormat, instrumentType);

            comboBoxSpectrumFormat.Enabled = comboBoxSpectrumFormat.Properties.Items.Count > 1;
        }

        private void InitializeUvFilter()
        {
            comboBoxUvFilter.Properties.Items.AddRange(MeasurementConditionUv.CompatibleElements(instrumentType));

            comboBoxUvFilter.SelectedItem = ConfigurationRow.IsUvFilterNull()
                ? MeasurementConditionUv.Default(instrumentType)
                : MeasurementConditionUv.FromIdOrDefault(ConfigurationRow.UvFilter, instrumentType);

            comboBoxUvFilter.Enabled = comboBoxUvFilter.Properties.Items.Count > 1;
        }

        private void InitializeMeasurementArea()
        {
            comboBoxMeasurementArea.Properties.Items.AddRange(
                MeasurementArea.CompatibleElements(instrumentType));

            comboBoxMeasurementArea.SelectedItem = ConfigurationRow.IsMeasurementAreaNull()
                ? MeasurementArea.Default(instrumentType)
                : MeasurementArea.FromIdOrDefault(ConfigurationRow.MeasurementArea, instrumentType);

            comboBoxMeasurementArea.Enabled = comboBoxMeasurementArea.Properties.Items.Count > 1;
        }

        /// <summary>
        /// The checkbox only reflects whether the resolved mode includes gloss; the handler writes
        /// back a default mode for that gloss state, not the exact stored mode.
        /// </summary>
        private void InitializeGlossMeasurementCheckBox()
        {
            MeasurementConditionMode measurementConditionMode =
                ConfigurationRow.IsMeasurementModeNull()
                ? MeasurementConditionMode.Default( instrumentType )
                : MeasurementConditionMode.FromIdOrDefault(ConfigurationRow.MeasurementMode, instrumentType);

            glossMeasurementCheckBox.Checked = measurementConditionMode.IncludeAGlossMeasurement();
        }
        
        /// <summary>
        /// FindForm walks up to the containing form, so this returns null before the control is
        /// parented or when the form or its driver has another type.
        /// </summary>
        private KonicaMinoltaCm36dGSpectroDriver CurrentDriver()
        {
            if (this.FindForm() is IHasSpectroDriverForm spectroDriverForm)
            {
                return spectroDriverForm.Driver as KonicaMinoltaCm36dGSpectroDriver;
            }

            return null;
        }

        #endregion

        protected override void Dispose( bool disposing )
        {
            // InitializeComponent never assigns components, so the null-conditional covers the
            // null it keeps.
            if ( disposing ) components?.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Specular enabling depends on the measurement type combo's item count, not the specular
        /// combo's. For a non-transmittance type, UV filter, area and gloss become enabled even
        /// when their combo holds a single item.
        /// </summary>
        private void UpdateParametersLinkedToMeasurementType(MeasurementType measurementType)
        {
            comboBoxSpecularComponent.Enabled =
                measurementType.IsAReflectanceType() && comboBoxMeasurementType.Properties.Items.Count > 1;

            var isATransmittance = measurementType.IsATransmittanceType();
            comboBoxUvFilter.Enabled = !isATransmittance;
            comboBoxMeasurementArea.Enabled = !isATransmittance;
            glossMeasurementCheckBox.Enabled = !isATransmittance;
            // Setting Checked to false raises CheckedChanged, which writes the non-gloss mode into
            // the row.
            if (isATransmittance && glossMeasurementCheckBox.Checked)
            {
                // Unchecked to make the difference between measurement made with and without the ASDM gloss obtained,
                // while managing the fact that this function must be enabled at the back to load the configuration.
                glossMeasurementCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// Reads the row, not the combo, so it must run after the row is updated.
        /// </summary>
        public void UpdateGuiCalibrationRequired()
        {
            bool calibrationRequired = KonicaMinoltaCm36dGSpectroDriver.IsCalibrationRequired(ConfigurationRow);
            labelCalibrationRequired.Visible = calibrationRequired;
        }

        /// <summary>
        /// Both the SelectedIndexChanged and EditValueChanged handlers call this, so the second
        /// call usually stops at the equality check. Empty or non-integer text is ignored, and a
        /// negative entry is stored as its absolute value: "-12" becomes 12.
        /// </summary>
        private void SetCalibrationInterval()
        {
            string editText = comboBoxCalibrationInterval.EditValue?.ToString();
            if (string.IsNullOrEmpty(editText))
            {
                return;
            }

            if (!int.TryParse(editText, out int parsedValue))
            {
                return;
            }

            // Math.Abs throws OverflowException for int.MinValue, so typing -2147483648 fails
            // here.
            int newValue = Math.Abs(parsedValue);
            // The null check comes first because a typed DataSet getter throws on a null column.
            if (!this.ConfigurationRow.IsCalibrationIntervalNull() && newValue == this.ConfigurationRow.CalibrationInterval)
            {
                return;
            }

            ConfigurationRow.CalibrationInterval = newValue;
            UpdateGuiCalibrationRequired();
        }

        #region event handler

        private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
                // Stores the shown string, "Auto" included.
                ConfigurationRow.ComPort = comboBoxEditComPort.EditValue.ToString();
        }

        private void comboBoxCalibrationInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCalibrationInterval();
        }

        private void comboBoxCalibrationInterval_EditValueChanged( object sender, EventArgs e )
        {
            SetCalibrationInterval();
        }

        private void ComboBoxMeasurementType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The items are element objects, so EditValue casts directly, and only the Id is
            // persisted.
            var measurementType = (MeasurementType)comboBoxMeasurementType.EditValue;
            ConfigurationRow.MeasurementType = measurementType.Id;

            UpdateParametersLinkedToMeasurementType(measurementType);
        }

        private void comboBoxSpecularComponent_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigurationRow.SpecularComponent =  ((MeasurementConditionScie)comboBoxSpecularComponent.EditValue).Id;
        }

        private void ComboBoxSpectrumFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigurationRow.SpectrumFormat = ((MeasurementSpectrumFormat)comboBoxSpectrumFormat.EditValue).Id;
        }

        private void ComboUvFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigurationRow.UvFilter = ((MeasurementConditionUv)comboBoxUvFilter.EditValue).Id;
        }

        private void ComboBoxMeasurementArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigurationRow.MeasurementArea = ((MeasurementArea)comboBoxMeasurementArea.EditValue).Id;
        }

        private void glossMeasurementCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Replaces the row's mode with the instrument's default for the chosen gloss state.
            ConfigurationRow.MeasurementMode =
                MeasurementConditionMode.DefaultAccordingToGlossEnabledState(instrumentType, glossMeasurementCheckBox.Checked).Id;
        }
        #endregion

        #region Designer Generated Code

        /// <summary>
        /// Designer layout: text and positions come from resources, and the event hookups here are
        /// what connect each combo and the checkbox to the handlers above. The calibration interval
        /// combo is the only one without HideTextEditor, so free-typed text reaches
        /// SetCalibrationInterval through EditValueChanged. Its "##0" formats show whole numbers.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.labelMeasurementType = new DevExpress.XtraEditors.LabelControl();
            this.labelSpectrumFormat = new DevExpress.XtraEditors.LabelControl();
            this.labelMeasurementArea = new DevExpress.XtraEditors.LabelControl();
            this.labelUvFilter = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxSpecularComponent = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelSpecularComponent = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.glossMeasurementCheckBox = new System.Windows.Forms.CheckBox();
            this.labelGlossMeasurement = new DevExpress.XtraEditors.LabelControl();
            this.labelComPort = new DevExpress.XtraEditors.LabelControl();
            this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlCalibrationIntervalUnit = new DevExpress.XtraEditors.LabelControl();
            this.labelCalibrationInterval = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxMeasurementType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxUvFilter = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxMeasurementArea = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxSpectrumFormat = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSpecularComponent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxUvFilter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementArea.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSpectrumFormat.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMeasurementType
            // 
            resources.ApplyResources(this.labelMeasurementType, "labelMeasurementType");
            this.labelMeasurementType.Appearance.Options.UseTextOptions = true;
            this.labelMeasurementType.Name = "labelMeasurementType";
            // 
            // labelSpectrumFormat
            // 
            resources.ApplyResources(this.labelSpectrumFormat, "labelSpectrumFormat");
            this.labelSpectrumFormat.Appearance.Options.UseTextOptions = true;
            this.labelSpectrumFormat.Name = "labelSpectrumFormat";
            // 
            // labelMeasurementArea
            // 
            resources.ApplyResources(this.labelMeasurementArea, "labelMeasurementArea");
            this.labelMeasurementArea.Appearance.Options.UseTextOptions = true;
            this.labelMeasurementArea.Name = "labelMeasurementArea";
            // 
            // labelUvFilter
            // 
            resources.ApplyResources(this.labelUvFilter, "labelUvFilter");
            this.labelUvFilter.Appearance.Options.UseTextOptions = true;
            this.labelUvFilter.Name = "labelUvFilter";
            // 
            // comboBoxSpecularComponent
            // 
            resources.ApplyResources(this.comboBoxSpecularComponent, "comboBoxSpecularComponent");
            this.comboBoxSpecularComponent.Name = "comboBoxSpecularComponent";
            this.comboBoxSpecularComponent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxSpecularComponent.Properties.Buttons"))))});
            this.comboBoxSpecularComponent.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.comboBoxSpecularComponent_SelectedIndexChanged);
            // 
            // labelSpecularComponent
            // 
            resources.ApplyResources(this.labelSpecularComponent, "labelSpecularComponent");
            this.labelSpecularComponent.Appearance.Options.UseTextOptions = true;
            this.labelSpecularComponent.Name = "labelSpecularComponent";
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
            this.comboBoxEditComPort.Name = "comboBoxEditComPort";
            this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
            this.comboBoxEditComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
            // 
            // glossMeasurementCheckBox
            // 
            resources.ApplyResources(this.glossMeasurementCheckBox, "glossMeasurementCheckBox");
            this.glossMeasurementCheckBox.Name = "glossMeasurementCheckBox";
            this.glossMeasurementCheckBox.UseVisualStyleBackColor = true;
            this.glossMeasurementCheckBox.CheckedChanged += new System.EventHandler(this.glossMeasurementCheckBox_CheckedChanged);
            // 
            // labelGlossMeasurement
            // 
            resources.ApplyResources(this.labelGlossMeasurement, "labelGlossMeasurement");
            this.labelGlossMeasurement.Appearance.Options.UseTextOptions = true;
            this.labelGlossMeasurement.Name = "labelGlossMeasurement";
            // 
            // labelComPort
            // 
            resources.ApplyResources(this.labelComPort, "labelComPort");
            this.labelComPort.Appearance.Options.UseTextOptions = true;
            this.labelComPort.Name = "labelComPort";
            // 
            // labelCalibrationRequired
            // 
            this.labelCalibrationRequired.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
            this.labelCalibrationRequired.Name = "labelCalibrationRequired";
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
            // labelControlCalibrationIntervalUnit
            // 
            resources.ApplyResources(this.labelControlCalibrationIntervalUnit, "labelControlCalibrationIntervalUnit");
            this.labelControlCalibrationIntervalUnit.Name = "labelControlCalibrationIntervalUnit";
            // 
            // labelCalibrationInterval
            // 
            resources.ApplyResources(this.labelCalibrationInterval, "labelCalibrationInterval");
            this.labelCalibrationInterval.Appearance.Options.UseTextOptions = true;
            this.labelCalibrationInterval.Name = "labelCalibrationInterval";
            // 
            // comboBoxMeasurementType
            // 
            resources.ApplyResources(this.comboBoxMeasurementType, "comboBoxMeasurementType");
            this.comboBoxMeasurementType.Name = "comboBoxMeasurementType";
            this.comboBoxMeasurementType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxMeasurementType.Properties.Buttons"))))});
            this.comboBoxMeasurementType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxMeasurementType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMeasurementType_SelectedIndexChanged);
            // 
            // comboBoxUvFilter
            // 
            resources.ApplyResources(this.comboBoxUvFilter, "comboBoxUvFilter");
            this.comboBoxUvFilter.Name = "comboBoxUvFilter";
            this.comboBoxUvFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxUvFilter.Properties.Buttons"))))});
            this.comboBoxUvFilter.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxUvFilter.SelectedIndexChanged += new System.EventHandler(this.ComboUvFilter_SelectedIndexChanged);
            // 
            // comboBoxMeasurementArea
            // 
            resources.ApplyResources(this.comboBoxMeasurementArea, "comboBoxMeasurementArea");
            this.comboBoxMeasurementArea.Name = "comboBoxMeasurementArea";
            this.comboBoxMeasurementArea.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxMeasurementArea.Properties.Buttons"))))});
            this.comboBoxMeasurementArea.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxMeasurementArea.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMeasurementArea_SelectedIndexChanged);
            // 
            // comboBoxSpectrumFormat
            // 
            resources.ApplyResources(this.comboBoxSpectrumFormat, "comboBoxSpectrumFormat");
            this.comboBoxSpectrumFormat.Name = "comboBoxSpectrumFormat";
            this.comboBoxSpectrumFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxSpectrumFormat.Properties.Buttons"))))});
            this.comboBoxSpectrumFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxSpectrumFormat.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSpectrumFormat_SelectedIndexChanged);
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxSpecularComponent);
            this.Controls.Add(this.labelSpecularComponent);
            this.Controls.Add(this.labelComPort);
            this.Controls.Add(this.comboBoxEditComPort);
            this.Controls.Add(this.labelMeasurementType);
            this.Controls.Add(this.glossMeasurementCheckBox);
            this.Controls.Add(this.labelSpectrumFormat);
            this.Controls.Add(this.labelGlossMeasurement);
            this.Controls.Add(this.labelMeasurementArea);
            this.Controls.Add(this.labelUvFilter);
            this.Controls.Add(this.labelCalibrationRequired);
            this.Controls.Add(this.comboBoxSpectrumFormat);
            this.Controls.Add(this.comboBoxCalibrationInterval);
            this.Controls.Add(this.comboBoxMeasurementArea);
            this.Controls.Add(this.labelControlCalibrationIntervalUnit);
            this.Controls.Add(this.comboBoxUvFilter);
            this.Controls.Add(this.labelCalibrationInterval);
            this.Controls.Add(this.comboBoxMeasurementType);
            this.Name = "ConfigurationControl";
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSpecularComponent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxUvFilter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementArea.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSpectrumFormat.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
