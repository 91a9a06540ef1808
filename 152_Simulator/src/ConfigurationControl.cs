/*
 * Edits the first configuration row of a simulator settings dataset through a tabbed set of
 * DevExpress editors. The dataset arrives through the constructor and is exposed as
 * ConfigurationDS. On Load, the combo and radio lists are rebuilt from the class constants, and
 * InitFromConfigFile copies row 0 into the controls. After that, each editor's change handler
 * writes its value straight back into row 0. Changes to geometry or reflectance also rebuild the
 * specular choices (SPIN, SPEX or NA) through FillSpinSpexRadioGroup.
 */
namespace Simulator;
///
/// Configurator for the Simulator DLL.
///
public class ConfigurationControl : Selratia.Spectrometer.Windows.OnTheWayOut.UI.ConfigurationControlBase
{
    /// <summary>
    /// The null-forgiving operator only hides the warning: after the parameterless constructor, or
    /// when the passed dataset is not a SimulationConfigDS, this returns null.
    /// </summary>
    public override System.Data.DataSet ConfigurationDS => configurationDs!;
    /// <summary>
    /// These strings serve both as the visible combo items and as the keys that
    /// comboBox1_SelectedIndexChanged compares against to choose the data point count.
    /// </summary>
    private abstract class SimulatorSpectrumFormat
    {
        public const string Wl31 = "31 (400 - 700 nm, 10nm)";
        public const string Wl36 = "36 (380 - 730 nm, 10nm)";
    }
    /// <summary>
    /// Modes supported.
    /// </summary>
    public static class Mode
    {
        /// <summary>
        /// Each value is a geometry code taken from GeometryType. The same string is added to
        /// comboBoxMode and written into config.Geometry, so the selected item and the stored value
        /// are interchangeable.
        /// </summary>
        public static readonly string SingleD8 = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8.Code;
        public static readonly string D8SciSce = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE.Code;
        public static readonly string Single450 = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_45_0.Code;
        public static readonly string Ma3 = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA3_Circular.Code;
        public static readonly string Ma4 = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA4_Circular.Code;
        public static readonly string Ma5 = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA5_Planar.Code;
        public static readonly string Ma6 = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA6_Planar.Code;
        public static readonly string NullNull = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_0_0.Code;
        public static readonly string D0 = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D0.Code;
    }

    /// <summary>
    /// Every method reads row 0 of its Configuration table, so the dataset must hold at least one
    /// configuration row.
    /// </summary>
    private readonly Selratia.Biz.Datasets.SimulationConfigDS? configurationDs;
    /// <summary>
    /// Set for the whole of InitFromConfigFile. Of the handlers, only
    /// comboBoxSpinSpex_SelectedIndexChanged returns early while it is set.
    /// </summary>
    private bool inInit;
    private Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit spinEditRandomness = null!;
    private DevExpress.XtraEditors.GroupControl groupBoxMode = null!;
    private DevExpress.XtraEditors.RadioGroup radioGroupMode = null!;
    private DevExpress.XtraEditors.GroupControl groupBoxFormat = null!;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxMode = null!;
    private DevExpress.XtraEditors.GroupControl groupBoxProperties = null!;
    private DevExpress.XtraEditors.LabelControl label1 = null!;
    private DevExpress.XtraEditors.CheckEdit checkBoxLocalTrigger = null!;
    private DevExpress.XtraEditors.TextEdit textEditSerialNumber = null!;
    private DevExpress.XtraEditors.LabelControl labelControlSerialNumber = null!;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxSpinSpex = null!;
    private DevExpress.XtraTab.XtraTabControl xtraTabControl1 = null!;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageConditions = null!;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageMisc = null!;
    private DevExpress.XtraEditors.TextEdit textEditSupplier = null!;
    private DevExpress.XtraEditors.LabelControl labelControl1 = null!;
    private DevExpress.XtraEditors.TextEdit textEditCutOff = null!;
    private DevExpress.XtraEditors.LabelControl labelControl4 = null!;
    private DevExpress.XtraEditors.TextEdit textEditAperture = null!;
    private DevExpress.XtraEditors.LabelControl labelControl3 = null!;
    private DevExpress.XtraEditors.TextEdit textEditType = null!;
    private DevExpress.XtraEditors.LabelControl labelControl2 = null!;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxNoDataPoints = null!;
    #region Constructors
    public ConfigurationControl(System.Data.DataSet configuration)
    {
        InitializeComponent();
        // The as cast yields null for any dataset that is not a SimulationConfigDS rather than
        // throwing.
        configurationDs = configuration as Selratia.Biz.Datasets.SimulationConfigDS;
    }

    /// <summary>
    /// Leaves configurationDs null, so the Load handler and every change handler that reads row 0
    /// need the dataset passed to the other constructor.
    /// </summary>
    public ConfigurationControl() => InitializeComponent();

    #endregion

    /// <summary>
    /// Gets triggered when the form is loaded.
    /// </summary>
    private void ConfigurationControl_Load(object sender, System.EventArgs e)
    {
        // Replaces the items InitializeComponent loaded from resources with the class constants.
        // The string comparisons in the handlers and in InitFromConfigFile then match the list
        // entries exactly.
        comboBoxNoDataPoints.Properties.Items.Clear();
        comboBoxMode.Properties.Items.Clear();
        comboBoxNoDataPoints.Properties.Items.Add(SimulatorSpectrumFormat.Wl31);
        comboBoxNoDataPoints.Properties.Items.Add(SimulatorSpectrumFormat.Wl36);
        comboBoxMode.Properties.Items.Add(Mode.SingleD8);
        comboBoxMode.Properties.Items.Add(Mode.D8SciSce);
        comboBoxMode.Properties.Items.Add(Mode.Single450);
        comboBoxMode.Properties.Items.Add(Mode.Ma3);
        comboBoxMode.Properties.Items.Add(Mode.Ma4);
        comboBoxMode.Properties.Items.Add(Mode.Ma5);
        comboBoxMode.Properties.Items.Add(Mode.Ma6);
        comboBoxMode.Properties.Items.Add(Mode.NullNull);
        comboBoxMode.Properties.Items.Add(Mode.D0);
        radioGroupMode.Properties.Items.Clear();
        // The item values are Booleans (true for reflectance, false for transmittance), which
        // radioGroupMode_SelectedIndexChanged casts EditValue back to.
        radioGroupMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.REFLECTANCE),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.Transmittance)});
        // Runs last because assigning SelectedItem only works once the item lists above are in
        // place.
        InitFromConfigFile();
    }

    /// <summary>
    /// Preload all controls from the configuration file.
    /// </summary>
    private void InitFromConfigFile()
    {
        var config = configurationDs!.Configuration[0];

        inInit = true; // stop events handled that store changes to the xml file.

        // For example, NoOfDatapoints 36 selects the 380 - 730 nm entry; 31, 0 or any other count
        // selects the 400 - 700 nm entry.
        comboBoxNoDataPoints.SelectedItem = config.NoOfDatapoints == 36 ? SimulatorSpectrumFormat.Wl36 : SimulatorSpectrumFormat.Wl31;
        // When no geometry is stored, one is derived from the spectrum count. For example,
        // noSpectra 4 gives Ma4, while 1, 0 or 7 fall to SingleD8. The 45/0, 0/0 and D0 codes are
        // never chosen this way.
        if (config.IsGeometryNull() || config.Geometry.Length == 0)
        {
            string mode;
            switch (config.noSpectra)
            {
                case 2:
                    mode = Mode.D8SciSce;
                    break;
                case 3:
                    mode = Mode.Ma3;
                    break;
                case 4:
                    mode = Mode.Ma4;
                    break;
                case 5:
                    mode = Mode.Ma5;
                    break;
                case 6:
                    mode = Mode.Ma6;
                    break;
                default:
                    mode = Mode.SingleD8;
                    break;
            }

            comboBoxMode.SelectedItem = mode;
        }
        else
        {
            comboBoxMode.SelectedItem = config.Geometry;
        }

        radioGroupMode.EditValue = config.Reflectance;
        // Matches radioGroupMode_SelectedIndexChanged: under transmittance the geometry combo is
        // disabled.
        if (!config.Reflectance) comboBoxMode.Enabled = false;

        // Reads Geometry and Reflectance from the row rather than from the controls, so it comes
        // after both are set.
        FillSpinSpexRadioGroup();

        spinEditRandomness.Value = config.Randomness;
        checkBoxLocalTrigger.Checked = config.LocalTrigger;

        // Overrides the choice FillSpinSpexRadioGroup made: a null SpecularIncluded shows NA, true
        // shows SPIN and false shows SPEX.
        comboBoxSpinSpex.SelectedItem = config.IsSpecularIncludedNull()
            ? (System.Object)TextRes.NA
            : (config.SpecularIncluded ? TextRes.SPIN : TextRes.SPEX);

        textEditSerialNumber.Text = config.SerialNumber;
        // An empty supplier or instrument type is shown as the simulator's built-in value. Only
        // the editor text is set here; the row changes when the editor's change handler runs.
        textEditSupplier.Text = config.InstrumentSupplier.Length == 0 ? Selratia.Spectrometer.Abstractions.Constants.InstrumentType.SIMULATOR.InstrumentSupplier : config.InstrumentSupplier;
        textEditType.Text = config.InstrumentType.Length == 0 ? Selratia.Spectrometer.Abstractions.Constants.InstrumentType.SIMULATOR.InstrumentId : config.InstrumentType;
        textEditAperture.Text = config.Aperture;
        // Shown in the current culture so that the Int32.TryParse in the cut-off handler, which also
        // uses the current culture, reads it back. Empty or non-integer text keeps the stored value.
        textEditCutOff.Text = config.CutOff.ToString(System.Globalization.CultureInfo.CurrentCulture);
        // Cleared after every control is filled, so later selections in the specular combo are
        // written to the row again.
        inInit = false;
    }

    /// <summary>
    /// Rebuilds the specular list from the row's Geometry and Reflectance. Only single d/8 under
    /// reflectance offers SPIN and SPEX, keeping the earlier choice but turning NA into SPIN. Every
    /// other case offers and selects only NA. For example, switching from D8SciSce (NA) to SingleD8
    /// with reflectance selects SPIN. Outside initialisation, the final assignment fires
    /// comboBoxSpinSpex_SelectedIndexChanged, which stores the result in SpecularIncluded.
    /// </summary>
    private void FillSpinSpexRadioGroup()
    {
        var config = configurationDs!.Configuration[0];
        // Captured before Clear, since clearing the items can drop the current selection.
        var selected = comboBoxSpinSpex.SelectedItem;

        comboBoxSpinSpex.Properties.Items.Clear();

        if (config.Geometry == Mode.SingleD8 && configurationDs.Configuration[0].Reflectance)
        {
            comboBoxSpinSpex.Properties.Items.AddRange(new System.Object[] { TextRes.SPIN, TextRes.SPEX });

            // The as cast yields null for a non-string item, which then stays selected as it was.
            if (selected as System.String == TextRes.NA)
            {
                selected = TextRes.SPIN;
            }
        }
        else if (config.Geometry == Mode.D8SciSce)
        {
            comboBoxSpinSpex.Properties.Items.AddRange(new System.Object[] { TextRes.NA });
            selected = TextRes.NA;
        }
        else
        {
            comboBoxSpinSpex.Properties.Items.AddRange(new System.Object[] { TextRes.NA });
            selected = TextRes.NA;
        }
        comboBoxSpinSpex.SelectedItem = selected;
    }

    /// <summary>
    /// Event gets triggered when the user selects
    /// a new spectrum format. Updates the configuration
    /// file.
    /// </summary>
    private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        var config = configurationDs!.Configuration[0];
        // The 36-point format runs from 380 nm in 35 steps of 10 nm to 730 nm. Any other
        // selection, including none, gives 31 points from 400 nm to 700 nm.
        if ((System.String?)comboBoxNoDataPoints.SelectedItem == SimulatorSpectrumFormat.Wl36)
        {
            config.NoOfDatapoints = 36;
            config.Resolution = 10;
            config.StartWL = 380;
        }
        else
        {
            config.NoOfDatapoints = 31;
            config.Resolution = 10;
            config.StartWL = 400;
        }
    }

    /// <summary>
    /// Event gets triggered when the user selects
    /// a new mode. Updates the configuration
    /// file.
    /// </summary>
    private void comboBoxMode_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        var config = configurationDs!.Configuration[0];
        // The geometry is written to the row before FillSpinSpexRadioGroup runs, because that
        // method reads the row, not the combo.
        config.Geometry = (System.String)comboBoxMode.SelectedItem;

        var geometryType = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GetGeometryType(config.Geometry);
        // Keeps the stored spectrum count in step with the geometry; InitFromConfigFile falls back
        // on this count when no geometry is stored.
        config.noSpectra = geometryType.NumberOfAngles;
        FillSpinSpexRadioGroup();
    }

    /// <summary>
    /// Event gets triggered when the user selects
    /// a new mode. Updates the configuration
    /// file.
    /// </summary>
    private void radioGroupMode_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        // Written before the list is rebuilt, because FillSpinSpexRadioGroup checks the row's
        // Reflectance to decide whether SPIN and SPEX are offered.
        configurationDs!.Configuration[0].Reflectance = (System.Boolean)radioGroupMode.EditValue;
        comboBoxMode.Enabled = configurationDs.Configuration[0].Reflectance;
        FillSpinSpexRadioGroup();
    }

    /// <summary>
    /// Event gets triggered when the user selects
    /// a new randomness. Updates the configuration
    /// file.
    /// </summary>
    private void spinEditRandomness_EditValueChanged(object sender, System.EventArgs e) => configurationDs!.Configuration[0].Randomness = (System.Int32)spinEditRandomness.Value;

    /// <summary>
    /// Event gets triggered when the user changes
    /// the local trigger. Updates the configuration
    /// file.
    /// </summary>
    private void checkBoxLocalTrigger_CheckedChanged(object sender, System.EventArgs e) => configurationDs!.Configuration[0].LocalTrigger = checkBoxLocalTrigger.Checked;

    /// <summary>
    /// Event gets triggered when the user enters
    /// a new serial number. Updates the configuration
    /// file.
    /// </summary>
    private void textEditSerialNumber_EditValueChanged(object sender, System.EventArgs e) => configurationDs!.Configuration[0].SerialNumber = ((System.Object)textEditSerialNumber.EditValue).ToString()!;

    /// <summary>
    /// Event gets triggered when the user selects
    /// a new supplier. Updates the configuration
    /// file.
    /// </summary>
    private void textEditSupplier_EditValueChanged(object sender, System.EventArgs e) => configurationDs!.Configuration[0].InstrumentSupplier = ((System.Object)textEditSupplier.EditValue).ToString()!;

    /// <summary>
    /// Event gets triggered when the user selects
    /// a new type. Updates the configuration
    /// file.
    /// </summary>
    private void textEditType_EditValueChanged(object sender, System.EventArgs e) => configurationDs!.Configuration[0].InstrumentType = ((System.Object)textEditType.EditValue).ToString()!;

    /// <summary>
    /// Event gets triggered when the user selects
    /// a new aperture. Updates the configuration
    /// file.
    /// </summary>
    private void textEditAperture_EditValueChanged(object sender, System.EventArgs e) => configurationDs!.Configuration[0].Aperture = ((System.Object)textEditAperture.EditValue).ToString()!;

    /// <summary>
    /// Event gets triggered when the user selects
    /// a new cutoff. Updates the configuration
    /// file.
    /// </summary>
    private void textEditCutOff_EditValueChanged(object sender, System.EventArgs e) { if (System.Int32.TryParse(((System.Object)textEditCutOff.EditValue)?.ToString(), out var cutOff)) configurationDs!.Configuration[0].CutOff = cutOff; }

    /// <summary>
    /// Maps the specular choice onto the nullable SpecularIncluded column: SPIN stores true, SPEX
    /// stores false, and NA or no selection clears it to null. Any other text leaves the column
    /// unchanged.
    /// </summary>
    private void comboBoxSpinSpex_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        if (inInit) return; // only update ds when user modifies choice.

        var config = configurationDs!.Configuration[0];
        if (comboBoxSpinSpex.SelectedItem == null || comboBoxSpinSpex.SelectedItem.ToString() == TextRes.NA)
        {
            config.SetSpecularIncludedNull();
            return;
        }

        if (comboBoxSpinSpex.SelectedItem.ToString() == TextRes.SPIN)
        {
            config.SpecularIncluded = true;
        }
        else if (comboBoxSpinSpex.SelectedItem.ToString() == TextRes.SPEX)
        {
            config.SpecularIncluded = false;
        }
    }

    /// <summary>
    /// Builds the layout from the resource file and attaches every change handler and the Load
    /// handler. The list items added here are replaced in ConfigurationControl_Load, and the radio
    /// items are replaced with Boolean-valued ones.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
        comboBoxNoDataPoints = new DevExpress.XtraEditors.ComboBoxEdit();
        groupBoxMode = new DevExpress.XtraEditors.GroupControl();
        comboBoxSpinSpex = new DevExpress.XtraEditors.ComboBoxEdit();
        radioGroupMode = new DevExpress.XtraEditors.RadioGroup();
        comboBoxMode = new DevExpress.XtraEditors.ComboBoxEdit();
        groupBoxFormat = new DevExpress.XtraEditors.GroupControl();
        spinEditRandomness = new Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit();
        groupBoxProperties = new DevExpress.XtraEditors.GroupControl();
        textEditCutOff = new DevExpress.XtraEditors.TextEdit();
        labelControl4 = new DevExpress.XtraEditors.LabelControl();
        textEditAperture = new DevExpress.XtraEditors.TextEdit();
        labelControl3 = new DevExpress.XtraEditors.LabelControl();
        textEditType = new DevExpress.XtraEditors.TextEdit();
        labelControl2 = new DevExpress.XtraEditors.LabelControl();
        textEditSupplier = new DevExpress.XtraEditors.TextEdit();
        labelControl1 = new DevExpress.XtraEditors.LabelControl();
        textEditSerialNumber = new DevExpress.XtraEditors.TextEdit();
        labelControlSerialNumber = new DevExpress.XtraEditors.LabelControl();
        checkBoxLocalTrigger = new DevExpress.XtraEditors.CheckEdit();
        label1 = new DevExpress.XtraEditors.LabelControl();
        xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
        xtraTabPageConditions = new DevExpress.XtraTab.XtraTabPage();
        xtraTabPageMisc = new DevExpress.XtraTab.XtraTabPage();
        ((System.ComponentModel.ISupportInitialize)(comboBoxNoDataPoints.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(groupBoxMode)).BeginInit();
        groupBoxMode.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(comboBoxSpinSpex.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(radioGroupMode.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(comboBoxMode.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(groupBoxFormat)).BeginInit();
        groupBoxFormat.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(spinEditRandomness.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(groupBoxProperties)).BeginInit();
        groupBoxProperties.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(textEditCutOff.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(textEditAperture.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(textEditType.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(textEditSupplier.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(textEditSerialNumber.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(checkBoxLocalTrigger.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(xtraTabControl1)).BeginInit();
        xtraTabControl1.SuspendLayout();
        xtraTabPageConditions.SuspendLayout();
        xtraTabPageMisc.SuspendLayout();
        SuspendLayout();
        // 
        // comboBoxNoDataPoints
        // 
        resources.ApplyResources(comboBoxNoDataPoints, "comboBoxNoDataPoints");
        comboBoxNoDataPoints.Name = "comboBoxNoDataPoints";
        comboBoxNoDataPoints.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxNoDataPoints.Properties.Buttons"))))});
        comboBoxNoDataPoints.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxNoDataPoints.Properties.Items"),
            resources.GetString("comboBoxNoDataPoints.Properties.Items1"),
            resources.GetString("comboBoxNoDataPoints.Properties.Items2")});
        comboBoxNoDataPoints.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
        // 
        // groupBoxMode
        // 
        resources.ApplyResources(groupBoxMode, "groupBoxMode");
        groupBoxMode.Controls.Add(comboBoxSpinSpex);
        groupBoxMode.Controls.Add(radioGroupMode);
        groupBoxMode.Controls.Add(comboBoxMode);
        groupBoxMode.Name = "groupBoxMode";
        // 
        // comboBoxSpinSpex
        // 
        resources.ApplyResources(comboBoxSpinSpex, "comboBoxSpinSpex");
        comboBoxSpinSpex.Name = "comboBoxSpinSpex";
        comboBoxSpinSpex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxSpinSpex.Properties.Buttons"))))});
        comboBoxSpinSpex.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxSpinSpex.Properties.Items"),
            resources.GetString("comboBoxSpinSpex.Properties.Items1"),
            resources.GetString("comboBoxSpinSpex.Properties.Items2")});
        comboBoxSpinSpex.SelectedIndexChanged += comboBoxSpinSpex_SelectedIndexChanged;
        // 
        // radioGroupMode
        // 
        resources.ApplyResources(radioGroupMode, "radioGroupMode");
        radioGroupMode.Name = "radioGroupMode";
        radioGroupMode.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        radioGroupMode.Properties.Appearance.Options.UseBackColor = true;
        radioGroupMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        radioGroupMode.Properties.Columns = 2;
        radioGroupMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("radioGroupMode.Properties.Items"), resources.GetString("radioGroupMode.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("radioGroupMode.Properties.Items2"), resources.GetString("radioGroupMode.Properties.Items3"))});
        radioGroupMode.SelectedIndexChanged += radioGroupMode_SelectedIndexChanged;
        // 
        // comboBoxMode
        // 
        resources.ApplyResources(comboBoxMode, "comboBoxMode");
        comboBoxMode.Name = "comboBoxMode";
        comboBoxMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxMode.Properties.Buttons"))))});
        comboBoxMode.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxMode.Properties.Items"),
            resources.GetString("comboBoxMode.Properties.Items1"),
            resources.GetString("comboBoxMode.Properties.Items2"),
            resources.GetString("comboBoxMode.Properties.Items3")});
        comboBoxMode.SelectedIndexChanged += comboBoxMode_SelectedIndexChanged;
        // 
        // groupBoxFormat
        // 
        resources.ApplyResources(groupBoxFormat, "groupBoxFormat");
        groupBoxFormat.Controls.Add(comboBoxNoDataPoints);
        groupBoxFormat.Name = "groupBoxFormat";
        // 
        // spinEditRandomness
        // 
        spinEditRandomness.DoubleValue = 10D;
        resources.ApplyResources(spinEditRandomness, "spinEditRandomness");
        spinEditRandomness.IntValue = 10;
        spinEditRandomness.MaxValue = new decimal(new int[] { 0, 0, 0, 0 });
        spinEditRandomness.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
        spinEditRandomness.Name = "spinEditRandomness";
        spinEditRandomness.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        spinEditRandomness.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        spinEditRandomness.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        spinEditRandomness.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
        spinEditRandomness.EditValueChanged += spinEditRandomness_EditValueChanged;
        // 
        // groupBoxProperties
        // 
        resources.ApplyResources(groupBoxProperties, "groupBoxProperties");
        groupBoxProperties.Controls.Add(textEditCutOff);
        groupBoxProperties.Controls.Add(labelControl4);
        groupBoxProperties.Controls.Add(textEditAperture);
        groupBoxProperties.Controls.Add(labelControl3);
        groupBoxProperties.Controls.Add(textEditType);
        groupBoxProperties.Controls.Add(labelControl2);
        groupBoxProperties.Controls.Add(textEditSupplier);
        groupBoxProperties.Controls.Add(labelControl1);
        groupBoxProperties.Controls.Add(textEditSerialNumber);
        groupBoxProperties.Controls.Add(labelControlSerialNumber);
        groupBoxProperties.Controls.Add(checkBoxLocalTrigger);
        groupBoxProperties.Controls.Add(label1);
        groupBoxProperties.Controls.Add(spinEditRandomness);
        groupBoxProperties.Name = "groupBoxProperties";
        // 
        // textEditCutOff
        // 
        resources.ApplyResources(textEditCutOff, "textEditCutOff");
        textEditCutOff.Name = "textEditCutOff";
        textEditCutOff.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        textEditCutOff.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        textEditCutOff.Properties.Mask.EditMask = resources.GetString("textEditCutOff.Properties.Mask.EditMask");
        textEditCutOff.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditCutOff.Properties.Mask.MaskType")));
        textEditCutOff.EditValueChanged += textEditCutOff_EditValueChanged;
        // 
        // labelControl4
        // 
        resources.ApplyResources(labelControl4, "labelControl4");
        labelControl4.Name = "labelControl4";
        // 
        // textEditAperture
        // 
        resources.ApplyResources(textEditAperture, "textEditAperture");
        textEditAperture.Name = "textEditAperture";
        textEditAperture.EditValueChanged += textEditAperture_EditValueChanged;
        // 
        // labelControl3
        // 
        resources.ApplyResources(labelControl3, "labelControl3");
        labelControl3.Name = "labelControl3";
        // 
        // textEditType
        // 
        resources.ApplyResources(textEditType, "textEditType");
        textEditType.Name = "textEditType";
        textEditType.EditValueChanged += textEditType_EditValueChanged;
        // 
        // labelControl2
        // 
        resources.ApplyResources(labelControl2, "labelControl2");
        labelControl2.Name = "labelControl2";
        // 
        // textEditSupplier
        // 
        resources.ApplyResources(textEditSupplier, "textEditSupplier");
        textEditSupplier.Name = "textEditSupplier";
        textEditSupplier.EditValueChanged += textEditSupplier_EditValueChanged;
        // 
        // labelControl1
        // 
        resources.ApplyResources(labelControl1, "labelControl1");
        labelControl1.Name = "labelControl1";
        // 
        // textEditSerialNumber
        // 
        resources.ApplyResources(textEditSerialNumber, "textEditSerialNumber");
        textEditSerialNumber.Name = "textEditSerialNumber";
        textEditSerialNumber.EditValueChanged += textEditSerialNumber_EditValueChanged;
        // 
        // labelControlSerialNumber
        // 
        resources.ApplyResources(labelControlSerialNumber, "labelControlSerialNumber");
        labelControlSerialNumber.Name = "labelControlSerialNumber";
        // 
        // checkBoxLocalTrigger
        // 
        resources.ApplyResources(checkBoxLocalTrigger, "checkBoxLocalTrigger");
        checkBoxLocalTrigger.Name = "checkBoxLocalTrigger";
        checkBoxLocalTrigger.Properties.Caption = resources.GetString("checkBoxLocalTrigger.Properties.Caption");
        checkBoxLocalTrigger.CheckedChanged += checkBoxLocalTrigger_CheckedChanged;
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // xtraTabControl1
        // 
        resources.ApplyResources(xtraTabControl1, "xtraTabControl1");
        xtraTabControl1.Name = "xtraTabControl1";
        xtraTabControl1.SelectedTabPage = xtraTabPageConditions;
        xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[]
            {
                xtraTabPageConditions, xtraTabPageMisc
            });
        xtraTabPageConditions.Controls.Add(groupBoxFormat);
        xtraTabPageConditions.Controls.Add(groupBoxMode);
        xtraTabPageConditions.Name = "xtraTabPageConditions";
        resources.ApplyResources(xtraTabPageConditions, "xtraTabPageConditions");
        // 
        // xtraTabPageMisc
        // 
        xtraTabPageMisc.Controls.Add(groupBoxProperties);
        xtraTabPageMisc.Name = "xtraTabPageMisc";
        resources.ApplyResources(xtraTabPageMisc, "xtraTabPageMisc");
        // 
        // ConfigurationControl
        // 
        Controls.Add(xtraTabControl1);
        Name = "ConfigurationControl";
        resources.ApplyResources(this, "$this");
        Load += ConfigurationControl_Load;
        ((System.ComponentModel.ISupportInitialize)(comboBoxNoDataPoints.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(groupBoxMode)).EndInit();
        groupBoxMode.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(comboBoxSpinSpex.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(radioGroupMode.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(comboBoxMode.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(groupBoxFormat)).EndInit();
        groupBoxFormat.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(spinEditRandomness.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(groupBoxProperties)).EndInit();
        groupBoxProperties.ResumeLayout(false);
        groupBoxProperties.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(textEditCutOff.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(textEditAperture.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(textEditType.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(textEditSupplier.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(textEditSerialNumber.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(checkBoxLocalTrigger.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(xtraTabControl1)).EndInit();
        xtraTabControl1.ResumeLayout(false);
        xtraTabPageConditions.ResumeLayout(false);
        xtraTabPageMisc.ResumeLayout(false);
        ResumeLayout(false);
    }
}
