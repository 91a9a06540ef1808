/*
 * A DevExpress WinForms user control edits the single configuration row of a typed dataset for the
 * AlraLio EXact spectrometer driver. On load it asks the hosting form's driver whether use is
 * allowed. If not, it disables itself and shows the permission label. Otherwise it fills the
 * library and connection-method combo boxes from the driver's lists and copies the row's filter,
 * scanning mode and patch values into the editors. Each editor's change handler writes straight
 * back into that same row, which callers read through ConfigurationDS.
 */
using System.ComponentModel;
using System.Data;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Private.Windows.UI;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace AlraLioEXact;

/// <summary>
/// Configuration control for the AlraLio EXact driver.
/// </summary>
public class ConfigurationControl : ConfigurationControlBase
{
    /// <summary>
    /// Typed dataset holding the edited settings. Only its first Configuration row is read and
    /// written.
    /// </summary>
    private readonly ExactConfigDS configuration;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

    private IContainer? components;
    private GroupControl colibriGroupControlStandardLibrary;
    private ComboBoxEdit comboBoxEditLibrary;
    private GroupControl colibriGroupControlMeasurementCondition;
    private RadioGroup radioGroupMeasCondition;
    private SimpleButton simpleButtonCreateNew;
    private LabelControl labelControlPermission;
    private GroupControl colibriGroupControlConnectionMethod;
    private ComboBoxEdit comboBoxEditConnectionMethod;
    private GroupControl groupControlScanningMode;
    private RadioGroup radioGroupScanMode;
    private SpectroSnapSpinEdit spinEditPatchWidth;
    private SpectroSnapSpinEdit spinEditPatchCount;
    private LabelControl labelControlPatchWidth;
    private LabelControl labelControlPatchCount;

    public ConfigurationControl(ExactConfigDS configurationDs, ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
    {
        spectroMessageBoxHelper = aSpectroMessageBoxHelper;
        InitializeComponent();
        configuration = configurationDs;
    }

    /// <summary>
    /// The checks and fills run here rather than in the constructor because the driver is found
    /// through the parent form, which exists only once the control is placed on a form.
    /// </summary>
    private void ConfigurationControl_Load(object? sender, EventArgs e)
    {
        if (!CurrentDriver().IsUsageAllowed())
        {
            Enabled = false;
            labelControlPermission.Visible = true;
            return;
        }

        Enabled = true;
        labelControlPermission.Visible = false;

        // Setting the editor here may raise its change handler, which only writes the same value
        // back to the row.
        radioGroupMeasCondition.EditValue = ConfigurationRow.Filter;
        SetConnectionMethod();
        SetUploadLibrary();
        SetScanningMode();
    }

    private void SetUploadLibrary()
    {
        AlraLioEXactSpectroDriver? driver = CurrentDriver();
        if (driver == null)
        {
            return;
        }

        string? currentLibrary = ConfigurationRow.UploadLibrary;
        // The flag starts true and is cleared on a match, so true means the stored name is not
        // among the driver's libraries.
        bool found = true;
        foreach (string lib in driver.Libraries)
        {
            comboBoxEditLibrary.Properties.Items.Add(lib);
            // The match ignores case and adopts the driver's spelling. For example, a stored
            // "mylib" against a listed "MyLib" selects "MyLib", while a stored "Other" is appended
            // as an extra item.
            if (currentLibrary.ToLower() == lib.ToLower())
            {
                currentLibrary = lib;
                found = false;
            }
        }

        if (found)
        {
            comboBoxEditLibrary.Properties.Items.Add(currentLibrary);
        }

        // Selecting fires comboBoxEditLibrary_SelectedIndexChanged, which stores the possibly
        // re-cased name in the row.
        comboBoxEditLibrary.SelectedItem = currentLibrary;
    }

    private void SetConnectionMethod()
    {
        AlraLioEXactSpectroDriver? driver = CurrentDriver();
        if (driver == null)
        {
            return;
        }

        string? currentConnectionMethod = ConfigurationRow.ConnectionMethod;
        bool found = true;
        // With no driver list, the stored method ends up as the only item.
        if (driver.ConnectionMethods != null)
        {
            foreach (string conn in driver.ConnectionMethods)
            {
                comboBoxEditConnectionMethod.Properties.Items.Add(conn);
                if (conn.ToLower() == currentConnectionMethod.ToLower())
                {
                    currentConnectionMethod = conn;
                    found = false;
                }
            }
        }

        if (found)
        {
            comboBoxEditConnectionMethod.Properties.Items.Add(currentConnectionMethod);
        }

        comboBoxEditConnectionMethod.SelectedItem = currentConnectionMethod;
    }

    /// <summary>
    /// Index 1 means scanning mode. The patch count and width editors and their labels are visible
    /// only in that mode.
    /// </summary>
    private void SetScanningMode()
    {
        // Also called from radioGroupScanMode_SelectedIndexChanged to refresh visibility after a
        // switch.
        radioGroupScanMode.SelectedIndex = ConfigurationRow.ScanningMode ? 1 : 0;
        labelControlPatchCount.Visible = ConfigurationRow.ScanningMode;
        labelControlPatchWidth.Visible = ConfigurationRow.ScanningMode;
        spinEditPatchCount.Visible = ConfigurationRow.ScanningMode;
        spinEditPatchWidth.Visible = ConfigurationRow.ScanningMode;

        spinEditPatchCount.IntValue = ConfigurationRow.PatchCount;
        spinEditPatchWidth.DoubleValue = ConfigurationRow.PatchWidth;
    }

    /// <summary>
    /// Assumes the Configuration table holds at least one row.
    /// </summary>
    private ExactConfigDS.ConfigurationRow ConfigurationRow => configuration.Configuration[0];

    public override DataSet ConfigurationDS => configuration;

    /// <summary>
    /// Returns null when the control is not on a form that supplies a driver, or when that driver
    /// is of another type.
    /// </summary>
    private AlraLioEXactSpectroDriver? CurrentDriver()
    {
        if (FindForm() is IHasSpectroDriverForm driverForm)
        {
            return driverForm.Driver as AlraLioEXactSpectroDriver;
        }

        return null;
    }

    private void comboBoxEditLibrary_SelectedIndexChanged(object? sender, EventArgs e)
    {
        string? library = (string)comboBoxEditLibrary.SelectedItem;
        if (!string.IsNullOrEmpty(library))
        {
            ConfigurationRow.UploadLibrary = library;
        }
    }

    private void radioGroupMeasCondition_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // The radio items' values must be boxed ints for this cast to succeed.
        ConfigurationRow.Filter = (int)radioGroupMeasCondition.EditValue;
    }

    private void simpleButtonCreateNew_Click(object? sender, EventArgs e)
    {
        using SpectroNameEditForm nameEditForm = new()
        {
            Text = SpectroLiteralsResx.LIBRARY_NAME
        };
        nameEditForm.ShowDialog(FindForm());

        // A null NewName leaves the list and the row untouched.
        if (nameEditForm.NewName != null)
        {
            string? libName = nameEditForm.NewName;
            if (string.IsNullOrEmpty(libName.Trim()))
            {
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.PLEASE_ENTER_NAME, SpectroLiteralsResx.ERROR);
                return;
            }

            libName = libName.Replace("/", "");
            libName = libName.Replace(":", "");
            libName = libName.Replace(" ", "\\u0020");
            // The second check catches names made only of removed characters, such as "//:".
            if (string.IsNullOrEmpty(libName.Trim()))
            {
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.LIBRARY_NAME_NOT_VALID, SpectroLiteralsResx.ERROR);
                return;
            }

            // A name that matches an existing item, ignoring case, only selects that item, so
            // duplicates are never added.
            foreach (string item in comboBoxEditLibrary.Properties.Items)
            {
                if (item.ToLower() == libName.ToLower())
                {
                    comboBoxEditLibrary.SelectedItem = item;
                    return;
                }
            }

            // Selecting the new item routes it through the library change handler into the row.
            comboBoxEditLibrary.Properties.Items.Add(libName);
            comboBoxEditLibrary.SelectedItem = libName;
        }
    }

    private void comboBoxEditConnectionMethod_SelectedIndexChanged(object? sender, EventArgs e)
    {
        ConfigurationRow.ConnectionMethod = (string?)comboBoxEditConnectionMethod.SelectedItem;
    }

    private void radioGroupScanMode_SelectedIndexChanged(object? sender, EventArgs e)
    {
        ConfigurationRow.ScanningMode = radioGroupScanMode.SelectedIndex == 1;
        SetScanningMode();
    }

    private void spinEditPatchCount_EditValueChanged(object? sender, EventArgs e)
    {
        ConfigurationRow.PatchCount = spinEditPatchCount.IntValue;
    }

    private void spinEditPatchWidth_EditValueChanged(object? sender, EventArgs e)
    {
        ConfigurationRow.PatchWidth = spinEditPatchWidth.DoubleValue;
    }

    protected override void Dispose(bool disposing)
    {
        // Releases the designer container, if one was created, before the base class disposes the
        // child controls.
        if (disposing && components != null)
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
        System.ComponentModel.ComponentResourceManager resources = new(typeof(ConfigurationControl));
        colibriGroupControlStandardLibrary = new GroupControl();
        simpleButtonCreateNew = new SimpleButton();
        comboBoxEditLibrary = new ComboBoxEdit();
        colibriGroupControlMeasurementCondition = new GroupControl();
        radioGroupMeasCondition = new RadioGroup();
        labelControlPermission = new LabelControl();
        colibriGroupControlConnectionMethod = new GroupControl();
        comboBoxEditConnectionMethod = new ComboBoxEdit();
        groupControlScanningMode = new GroupControl();
        spinEditPatchWidth = new SpectroSnapSpinEdit();
        spinEditPatchCount = new SpectroSnapSpinEdit();
        radioGroupScanMode = new RadioGroup();
        labelControlPatchWidth = new LabelControl();
        labelControlPatchCount = new LabelControl();
        ((ISupportInitialize)colibriGroupControlStandardLibrary).BeginInit();
        colibriGroupControlStandardLibrary.SuspendLayout();
        ((ISupportInitialize)comboBoxEditLibrary.Properties).BeginInit();
        ((ISupportInitialize)colibriGroupControlMeasurementCondition).BeginInit();
        colibriGroupControlMeasurementCondition.SuspendLayout();
        ((ISupportInitialize)radioGroupMeasCondition.Properties).BeginInit();
        ((ISupportInitialize)colibriGroupControlConnectionMethod).BeginInit();
        colibriGroupControlConnectionMethod.SuspendLayout();
        ((ISupportInitialize)comboBoxEditConnectionMethod.Properties).BeginInit();
        ((ISupportInitialize)groupControlScanningMode).BeginInit();
        groupControlScanningMode.SuspendLayout();
        ((ISupportInitialize)spinEditPatchWidth.Properties).BeginInit();
        ((ISupportInitialize)spinEditPatchCount.Properties).BeginInit();
        ((ISupportInitialize)radioGroupScanMode.Properties).BeginInit();
        SuspendLayout();
        // 
        // colibriGroupControlStandardLibrary
        // 
        resources.ApplyResources(colibriGroupControlStandardLibrary, "colibriGroupControlStandardLibrary");
        colibriGroupControlStandardLibrary.Controls.Add(simpleButtonCreateNew);
        colibriGroupControlStandardLibrary.Controls.Add(comboBoxEditLibrary);
        colibriGroupControlStandardLibrary.Name = "colibriGroupControlStandardLibrary";
        // 
        // simpleButtonCreateNew
        // 
        resources.ApplyResources(simpleButtonCreateNew, "simpleButtonCreateNew");
        simpleButtonCreateNew.Name = "simpleButtonCreateNew";
        simpleButtonCreateNew.Click += simpleButtonCreateNew_Click;
        // 
        // comboBoxEditLibrary
        // 
        resources.ApplyResources(comboBoxEditLibrary, "comboBoxEditLibrary");
        comboBoxEditLibrary.Name = "comboBoxEditLibrary";
        comboBoxEditLibrary.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("comboBoxEditLibrary.Properties.Buttons")) });
        comboBoxEditLibrary.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        comboBoxEditLibrary.SelectedIndexChanged += comboBoxEditLibrary_SelectedIndexChanged;
        // 
        // colibriGroupControlMeasurementCondition
        // 
        resources.ApplyResources(colibriGroupControlMeasurementCondition, "colibriGroupControlMeasurementCondition");
        colibriGroupControlMeasurementCondition.Controls.Add(radioGroupMeasCondition);
        colibriGroupControlMeasurementCondition.Name = "colibriGroupControlMeasurementCondition";
        // 
        // radioGroupMeasCondition
        // 
        resources.ApplyResources(radioGroupMeasCondition, "radioGroupMeasCondition");
        radioGroupMeasCondition.Name = "radioGroupMeasCondition";
        radioGroupMeasCondition.Properties.Appearance.BackColor = (System.Drawing.Color)resources.GetObject("radioGroupMeasCondition.Properties.Appearance.BackColor");
        radioGroupMeasCondition.Properties.Appearance.Options.UseBackColor = true;
        radioGroupMeasCondition.Properties.BorderStyle = BorderStyles.NoBorder;
        radioGroupMeasCondition.Properties.Columns = 2;
        radioGroupMeasCondition.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMeasCondition.Properties.Items"), resources.GetString("radioGroupMeasCondition.Properties.Items1")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMeasCondition.Properties.Items2"), resources.GetString("radioGroupMeasCondition.Properties.Items3")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMeasCondition.Properties.Items4"), resources.GetString("radioGroupMeasCondition.Properties.Items5")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMeasCondition.Properties.Items6"), resources.GetString("radioGroupMeasCondition.Properties.Items7")) });
        radioGroupMeasCondition.SelectedIndexChanged += radioGroupMeasCondition_SelectedIndexChanged;
        // 
        // labelControlPermission
        // 
        resources.ApplyResources(labelControlPermission, "labelControlPermission");
        labelControlPermission.Appearance.ForeColor = (System.Drawing.Color)resources.GetObject("labelControlPermission.Appearance.ForeColor");
        labelControlPermission.Appearance.TextOptions.VAlignment = VertAlignment.Top;
        labelControlPermission.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
        labelControlPermission.Name = "labelControlPermission";
        // 
        // colibriGroupControlConnectionMethod
        // 
        resources.ApplyResources(colibriGroupControlConnectionMethod, "colibriGroupControlConnectionMethod");
        colibriGroupControlConnectionMethod.Controls.Add(comboBoxEditConnectionMethod);
        colibriGroupControlConnectionMethod.Name = "colibriGroupControlConnectionMethod";
        // 
        // comboBoxEditConnectionMethod
        // 
        resources.ApplyResources(comboBoxEditConnectionMethod, "comboBoxEditConnectionMethod");
        comboBoxEditConnectionMethod.Name = "comboBoxEditConnectionMethod";
        comboBoxEditConnectionMethod.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("comboBoxEditConnectionMethod.Properties.Buttons")) });
        comboBoxEditConnectionMethod.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        comboBoxEditConnectionMethod.SelectedIndexChanged += comboBoxEditConnectionMethod_SelectedIndexChanged;
        // 
        // groupControlScanningMode
        // 
        resources.ApplyResources(groupControlScanningMode, "groupControlScanningMode");
        groupControlScanningMode.Controls.Add(spinEditPatchWidth);
        groupControlScanningMode.Controls.Add(spinEditPatchCount);
        groupControlScanningMode.Controls.Add(labelControlPatchWidth);
        groupControlScanningMode.Controls.Add(labelControlPatchCount);
        groupControlScanningMode.Controls.Add(radioGroupScanMode);
        groupControlScanningMode.Name = "groupControlScanningMode";
        // 
        // spinEditPatchWidth
        // 
        resources.ApplyResources(spinEditPatchWidth, "spinEditPatchWidth");
        spinEditPatchWidth.DoubleValue = 5D;
        spinEditPatchWidth.IntValue = 5;
        spinEditPatchWidth.Name = "spinEditPatchWidth";
        spinEditPatchWidth.Properties.AllowNullInput = DefaultBoolean.False;
        spinEditPatchWidth.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
        spinEditPatchWidth.Properties.DisplayFormat.FormatType = FormatType.Numeric;
        spinEditPatchWidth.Properties.EditFormat.FormatType = FormatType.Numeric;
        spinEditPatchWidth.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
        spinEditPatchWidth.EditValueChanged += spinEditPatchWidth_EditValueChanged;
        // 
        // spinEditPatchCount
        // 
        resources.ApplyResources(spinEditPatchCount, "spinEditPatchCount");
        spinEditPatchCount.DoubleValue = 1D;
        spinEditPatchCount.IntValue = 1;
        spinEditPatchCount.Name = "spinEditPatchCount";
        spinEditPatchCount.Properties.AllowNullInput = DefaultBoolean.False;
        spinEditPatchCount.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
        spinEditPatchCount.Properties.DisplayFormat.FormatType = FormatType.Numeric;
        spinEditPatchCount.Properties.EditFormat.FormatType = FormatType.Numeric;
        spinEditPatchCount.Properties.IsFloatValue = false;
        spinEditPatchCount.Properties.Mask.EditMask = resources.GetString("spinEditPatchCount.Properties.Mask.EditMask");
        spinEditPatchCount.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
        spinEditPatchCount.EditValueChanged += spinEditPatchCount_EditValueChanged;
        // 
        // labelControlPatchWidth
        // 
        resources.ApplyResources(labelControlPatchWidth, "labelControlPatchWidth");
        labelControlPatchWidth.Name = "labelControlPatchWidth";
        // 
        // labelControlPatchCount
        // 
        resources.ApplyResources(labelControlPatchCount, "labelControlPatchCount");
        labelControlPatchCount.Name = "labelControlPatchCount";
        // 
        // radioGroupScanMode
        // 
        resources.ApplyResources(radioGroupScanMode, "radioGroupScanMode");
        radioGroupScanMode.Name = "radioGroupScanMode";
        radioGroupScanMode.Properties.Appearance.BackColor = (System.Drawing.Color)resources.GetObject("radioGroupScanMode.Properties.Appearance.BackColor");
        radioGroupScanMode.Properties.Appearance.Options.UseBackColor = true;
        radioGroupScanMode.Properties.BorderStyle = BorderStyles.NoBorder;
        radioGroupScanMode.Properties.Columns = 1;
        radioGroupScanMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupScanMode.Properties.Items"), resources.GetString("radioGroupScanMode.Properties.Items1")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupScanMode.Properties.Items2"), resources.GetString("radioGroupScanMode.Properties.Items3")) });
        radioGroupScanMode.SelectedIndexChanged += radioGroupScanMode_SelectedIndexChanged;
        // 
        // ConfigurationControl
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(groupControlScanningMode);
        Controls.Add(colibriGroupControlConnectionMethod);
        Controls.Add(labelControlPermission);
        Controls.Add(colibriGroupControlMeasurementCondition);
        Controls.Add(colibriGroupControlStandardLibrary);
        Name = "ConfigurationControl";
        Load += ConfigurationControl_Load;
        ((ISupportInitialize)colibriGroupControlStandardLibrary).EndInit();
        colibriGroupControlStandardLibrary.ResumeLayout(false);
        ((ISupportInitialize)comboBoxEditLibrary.Properties).EndInit();
        ((ISupportInitialize)colibriGroupControlMeasurementCondition).EndInit();
        colibriGroupControlMeasurementCondition.ResumeLayout(false);
        ((ISupportInitialize)radioGroupMeasCondition.Properties).EndInit();
        ((ISupportInitialize)colibriGroupControlConnectionMethod).EndInit();
        colibriGroupControlConnectionMethod.ResumeLayout(false);
        ((ISupportInitialize)comboBoxEditConnectionMethod.Properties).EndInit();
        ((ISupportInitialize)groupControlScanningMode).EndInit();
        groupControlScanningMode.ResumeLayout(false);
        groupControlScanningMode.PerformLayout();
        ((ISupportInitialize)spinEditPatchWidth.Properties).EndInit();
        ((ISupportInitialize)spinEditPatchCount.Properties).EndInit();
        ((ISupportInitialize)radioGroupScanMode.Properties).EndInit();
        ResumeLayout(false);
    }

    #endregion
}
