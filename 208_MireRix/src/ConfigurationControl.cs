/*
 * A configuration panel with three tabs: one edits the first row of a MireRixConfigDS, one reads
 * and writes six device environments, and one deletes all targets on the device. On Load, the
 * panel fills the settings editors from that row. Each editor's change handler then writes its
 * value straight back into the same row, so the DataSet exposed by ConfigurationDS always holds
 * the current edits. The device actions each fetch a driver from the hosting form, wrap the call
 * in a wait cursor, and dispose the driver afterwards.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using MireRix;
using System;
using System.Windows.Forms;

namespace MireRix
{
    /// <summary>
    /// The base class reaches the edited settings through ConfigurationDS, and the hosting form
    /// supplies the driver.
    /// </summary>
    public class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary>
        /// Null if the DataSet passed to the constructor is not a MireRixConfigDS. Load and every
        /// change handler need it to have at least one Configuration row.
        /// </summary>
        private readonly MireRixConfigDS configuration;
        /// <summary>
        /// Holds the cursor between SetWaitCursor and RestoreCursor, so those calls must alternate;
        /// a second SetWaitCursor before a restore would save the wait cursor itself.
        /// </summary>
        private Cursor savedCursor;
        readonly ISpectrometerColibriPermissionValidator permissionValidator;
        readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private DevExpress.XtraEditors.RadioGroup radioGroupTrigger;
        private DevExpress.XtraEditors.RadioGroup radioGroupWavelengths;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private DevExpress.XtraEditors.GroupControl groupBoxRemote;
        private DevExpress.XtraEditors.GroupControl groupBoxCom;
        private DevExpress.XtraEditors.GroupControl groupBoxWavelengths;
        private DevExpress.XtraTab.XtraTabControl TabControl;
        private DevExpress.XtraTab.XtraTabPage SettingsTab;
        private DevExpress.XtraTab.XtraTabPage DataTab;
        private CondControl condControl2;
        private CondControl condControl1;
        private CondControl condControl3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton buttonRefresh;
        private CondControl condControl6;
        private CondControl condControl5;
        private CondControl condControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton buttonUploadCond;
        private DevExpress.XtraTab.XtraTabPage tabPageTargets;
        private DevExpress.XtraEditors.SimpleButton buttonDeleteTargets;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlFactor;
        private DevExpress.XtraEditors.SpinEdit spinEditTimeoutFactor;
        private DevExpress.XtraEditors.LabelControl labelControl4;

        /// <summary>
        /// InitializeComponent must run before the Environment assignments because it creates the
        /// CondControl instances. The controls get environments 1 to 6 in the order 1, 2, 3, 6, 5,
        /// 4, the same order that Refresh and Upload use for list indexes 0 to 5.
        /// </summary>
        public ConfigurationControl(DataSet configuration,
            ISpectrometerColibriPermissionValidator aPermissionValidator,
            ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
        {
            this.permissionValidator = aPermissionValidator;
            this.spectroMessageBoxHelper = aSpectroMessageBoxHelper;
            InitializeComponent();
            this.configuration = configuration as MireRixConfigDS;
            condControl1.Environment = new Cm2X00Environment(1);
            condControl2.Environment = new Cm2X00Environment(2);
            condControl3.Environment = new Cm2X00Environment(3);
            condControl6.Environment = new Cm2X00Environment(4);
            condControl5.Environment = new Cm2X00Environment(5);
            condControl4.Environment = new Cm2X00Environment(6);
        }

        public override DataSet ConfigurationDS
        {
            get { return configuration; }
        }

        /// <summary>
        /// Returns null if the control is not on a form that implements IHasSpectroDriverForm, or
        /// if that form's driver is not an ICm2500CDriver. Every caller then does nothing.
        /// </summary>
        private ICm2500CDriver GetDriver()
        {
            var host = FindForm() as IHasSpectroDriverForm;
            return host?.Driver as ICm2500CDriver;
        }

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            string[] names = Selratia.Spectrometer.Private.SpectroSerialPort.Services.ComPortService.GetComPortsAsStrings(false);
            comboBoxEditComPort.Properties.Items.Clear();
            comboBoxEditComPort.Properties.Items.AddRange(names.ToArray<object>());

            // The trigger items carry bool values and the wavelength items carry int values, and
            // the change handlers cast EditValue back to exactly these types.
            radioGroupTrigger.Properties.Items.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.RadioGroupItem(false, TextRes.RADIOBUTTON_REMOTE),
                new DevExpress.XtraEditors.Controls.RadioGroupItem(true, TextRes.RADIOBUTTON_LOCAL)
            });
            radioGroupWavelengths.Properties.Items.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.RadioGroupItem(31, TextRes.RADIOBUTTON_WAVELENGTH_31),
                new DevExpress.XtraEditors.Controls.RadioGroupItem(36, TextRes.RADIOBUTTON_WAVELENGTH_36)
            });
            // Overrides the single column set in InitializeComponent, so both wavelength options
            // lie in one row.
            radioGroupWavelengths.Properties.Columns = 3;

            // Setting EditValue here can raise the change handlers, which write the same value
            // back into this row.
            var row = configuration.Configuration[0];
            radioGroupWavelengths.EditValue = row.Wavelengths;
            comboBoxEditComPort.EditValue = row.ComPort;
            radioGroupTrigger.EditValue = row.LocalTrigger;
            spinEditTimeoutFactor.EditValue = row.TimeoutFactor;

            // Only the wavelength choice depends on the EditCriticalInstrumentSettings permission;
            // the COM port, trigger and timeout editors stay enabled.
            bool isEditEnabled = permissionValidator.HasColibriPermission(Permission.EditCriticalInstrumentSettings);
            radioGroupWavelengths.Enabled = isEditEnabled;
            // The environment editors and the upload button stay disabled until Refresh has read a
            // full set of six environments from the device.
            condControl1.Enabled = false;
            condControl2.Enabled = false;
            condControl3.Enabled = false;
            condControl4.Enabled = false;
            condControl5.Enabled = false;
            condControl6.Enabled = false;
            buttonUploadCond.Enabled = false;
        }

        private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].ComPort = (string)comboBoxEditComPort.EditValue;
        }

        private void radioGroupTrigger_SelectedIndexChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].LocalTrigger = (bool)radioGroupTrigger.EditValue;
        }

        private void radioGroupWavelengths_SelectedIndexChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].Wavelengths = (int)radioGroupWavelengths.EditValue;
        }

        private void buttonDeleteTargets_Click(object sender, EventArgs e)
        {
            var driver = GetDriver();
            if (driver == null)
                return;

            // Nothing is deleted unless the user confirms with Ok.
            if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.SureToDeleteAllTargets,
                    TextRes.DeleteAllTargets) != Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums.SpectroMessageBoxHelperDialogResult.Ok)
                return;

            SetWaitCursor();
            driver.DeleteAllTargets();
            RestoreCursor();
            driver.Dispose();
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            var driver = GetDriver();
            if (driver == null)
                return;
            SetWaitCursor();
            try
            {
                // Anything other than exactly six environments leaves the editors unchanged. The
                // finally block still restores the cursor and disposes the driver.
                IList<Cm2X00Environment> condValues = driver.ReadEnvironments();

                if (condValues == null || condValues.Count != 6)
                    return;
                // List index 3 goes to condControl6 and index 5 goes to condControl4, matching the
                // numbering set in the constructor.
                condControl1.Environment = condValues[0];
                condControl2.Environment = condValues[1];
                condControl3.Environment = condValues[2];
                condControl6.Environment = condValues[3];
                condControl5.Environment = condValues[4];
                condControl4.Environment = condValues[5];
                condControl1.Enabled = condControl2.Enabled = condControl3.Enabled =
                    condControl4.Enabled = condControl5.Enabled = condControl6.Enabled = true;
                buttonUploadCond.Enabled = true;
            }
            finally
            {
                RestoreCursor();
                driver.Dispose();
            }
        }

        private void buttonUploadCond_Click(object sender, EventArgs e)
        {
            var driver = GetDriver();
            if (driver == null)
                return;
            SetWaitCursor();
            // Builds the list in the same control order that Refresh reads it, so each environment
            // returns to the index it came from.
            driver.UploadEnvironments(new List<Cm2X00Environment>
            {
                condControl1.Environment, condControl2.Environment,
                condControl3.Environment, condControl6.Environment,
                condControl5.Environment, condControl4.Environment
            });
            RestoreCursor();
            driver.Dispose();
        }

        private void SetWaitCursor()
        {
            savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        private void RestoreCursor()
        {
            Cursor.Current = savedCursor;
        }

        private void spinEditTimeoutFactor_EditValueChanged(object sender, EventArgs e)
        {
            // SpinEdit.Value is a decimal kept between 1 and 1000 by the limits set in
            // InitializeComponent, and it is stored in the row as a double.
            configuration.Configuration[0].TimeoutFactor = (double)spinEditTimeoutFactor.Value;
        }

        /// <summary>
        /// Builds the tab layout from the resource file, and it is also where the change and click
        /// handlers are attached, so a handler works only if its subscription here stays in place.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            groupBoxRemote = new DevExpress.XtraEditors.GroupControl();
            radioGroupTrigger = new DevExpress.XtraEditors.RadioGroup();
            groupBoxCom = new DevExpress.XtraEditors.GroupControl();
            comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            groupBoxWavelengths = new DevExpress.XtraEditors.GroupControl();
            radioGroupWavelengths = new DevExpress.XtraEditors.RadioGroup();
            TabControl = new DevExpress.XtraTab.XtraTabControl();
            SettingsTab = new DevExpress.XtraTab.XtraTabPage();
            DataTab = new DevExpress.XtraTab.XtraTabPage();
            condControl1 = new CondControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            buttonRefresh = new DevExpress.XtraEditors.SimpleButton();
            condControl2 = new CondControl();
            condControl5 = new CondControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            condControl6 = new CondControl();
            condControl3 = new CondControl();
            condControl4 = new CondControl();
            buttonUploadCond = new DevExpress.XtraEditors.SimpleButton();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            tabPageTargets = new DevExpress.XtraTab.XtraTabPage();
            buttonDeleteTargets = new DevExpress.XtraEditors.SimpleButton();
            colibriGroupControlFactor = new DevExpress.XtraEditors.GroupControl();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            spinEditTimeoutFactor = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)groupBoxRemote).BeginInit();
            groupBoxRemote.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)radioGroupTrigger.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxCom).BeginInit();
            groupBoxCom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboBoxEditComPort.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxWavelengths).BeginInit();
            groupBoxWavelengths.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)radioGroupWavelengths.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TabControl).BeginInit();
            TabControl.SuspendLayout();
            SettingsTab.SuspendLayout();
            DataTab.SuspendLayout();
            tabPageTargets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)colibriGroupControlFactor).BeginInit();
            colibriGroupControlFactor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)spinEditTimeoutFactor.Properties).BeginInit();
            SuspendLayout();
            // 
            // groupBoxRemote
            // 
            resources.ApplyResources(groupBoxRemote, "groupBoxRemote");
            groupBoxRemote.Controls.Add(radioGroupTrigger);
            groupBoxRemote.Name = "groupBoxRemote";
            // 
            // radioGroupTrigger
            // 
            resources.ApplyResources(radioGroupTrigger, "radioGroupTrigger");
            radioGroupTrigger.Name = "radioGroupTrigger";
            radioGroupTrigger.Properties.Appearance.BackColor = (System.Drawing.Color)resources.GetObject("radioGroupTrigger.Properties.Appearance.BackColor");
            radioGroupTrigger.Properties.Appearance.Options.UseBackColor = true;
            radioGroupTrigger.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            radioGroupTrigger.SelectedIndexChanged += radioGroupTrigger_SelectedIndexChanged;
            // 
            // groupBoxCom
            // 
            resources.ApplyResources(groupBoxCom, "groupBoxCom");
            groupBoxCom.Controls.Add(comboBoxEditComPort);
            groupBoxCom.Name = "groupBoxCom";
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(comboBoxEditComPort, "comboBoxEditComPort");
            comboBoxEditComPort.Name = "comboBoxEditComPort";
            comboBoxEditComPort.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            comboBoxEditComPort.Properties.Buttons.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxEditComPort.Properties.Buttons"))
            });
            comboBoxEditComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            comboBoxEditComPort.SelectedIndexChanged += comboBoxEditComPort_SelectedIndexChanged;
            // 
            // groupBoxWavelengths
            // 
            resources.ApplyResources(groupBoxWavelengths, "groupBoxWavelengths");
            groupBoxWavelengths.Controls.Add(radioGroupWavelengths);
            groupBoxWavelengths.Name = "groupBoxWavelengths";
            // 
            // radioGroupWavelengths
            // 
            resources.ApplyResources(radioGroupWavelengths, "radioGroupWavelengths");
            radioGroupWavelengths.Name = "radioGroupWavelengths";
            radioGroupWavelengths.Properties.Appearance.BackColor = (System.Drawing.Color)resources.GetObject("radioGroupWavelengths.Properties.Appearance.BackColor");
            radioGroupWavelengths.Properties.Appearance.Options.UseBackColor = true;
            radioGroupWavelengths.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            radioGroupWavelengths.Properties.Columns = 1;
            radioGroupWavelengths.SelectedIndexChanged += radioGroupWavelengths_SelectedIndexChanged;
            // 
            // TabControl
            // 
            resources.ApplyResources(TabControl, "TabControl");
            TabControl.Appearance.BackColor = (System.Drawing.Color)resources.GetObject("TabControl.Appearance.BackColor");
            TabControl.Appearance.Options.UseBackColor = true;
            TabControl.Name = "TabControl";
            TabControl.SelectedTabPage = SettingsTab;
            TabControl.TabPages.AddRange(new[] { SettingsTab, DataTab, tabPageTargets });
            // 
            // SettingsTab
            // 
            SettingsTab.AccessibleRole = AccessibleRole.None;
            SettingsTab.Appearance.PageClient.BackColor = (System.Drawing.Color)resources.GetObject("SettingsTab.Appearance.PageClient.BackColor");
            SettingsTab.Appearance.PageClient.Options.UseBackColor = true;
            SettingsTab.Controls.Add(colibriGroupControlFactor);
            SettingsTab.Controls.Add(groupBoxWavelengths);
            SettingsTab.Controls.Add(groupBoxCom);
            SettingsTab.Controls.Add(groupBoxRemote);
            SettingsTab.Name = "SettingsTab";
            resources.ApplyResources(SettingsTab, "SettingsTab");
            // 
            // DataTab
            // 
            DataTab.Controls.Add(condControl1);
            DataTab.Controls.Add(labelControl3);
            DataTab.Controls.Add(buttonRefresh);
            DataTab.Controls.Add(condControl2);
            DataTab.Controls.Add(condControl5);
            DataTab.Controls.Add(labelControl2);
            DataTab.Controls.Add(condControl6);
            DataTab.Controls.Add(condControl3);
            DataTab.Controls.Add(condControl4);
            DataTab.Controls.Add(buttonUploadCond);
            DataTab.Controls.Add(labelControl1);
            DataTab.Name = "DataTab";
            resources.ApplyResources(DataTab, "DataTab");
            // 
            // condControl1
            // 
            resources.ApplyResources(condControl1, "condControl1");
            condControl1.Name = "condControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // buttonRefresh
            // 
            resources.ApplyResources(buttonRefresh, "buttonRefresh");
            buttonRefresh.Name = "buttonRefresh";
            buttonRefresh.Click += buttonRefresh_Click;
            // 
            // condControl2
            // 
            resources.ApplyResources(condControl2, "condControl2");
            condControl2.Name = "condControl2";
            // 
            // condControl5
            // 
            resources.ApplyResources(condControl5, "condControl5");
            condControl5.Name = "condControl5";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // condControl6
            // 
            resources.ApplyResources(condControl6, "condControl6");
            condControl6.Name = "condControl6";
            // 
            // condControl3
            // 
            resources.ApplyResources(condControl3, "condControl3");
            condControl3.Name = "condControl3";
            // 
            // condControl4
            // 
            resources.ApplyResources(condControl4, "condControl4");
            condControl4.Name = "condControl4";
            // 
            // buttonUploadCond
            // 
            resources.ApplyResources(buttonUploadCond, "buttonUploadCond");
            buttonUploadCond.Name = "buttonUploadCond";
            buttonUploadCond.Click += buttonUploadCond_Click;
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // tabPageTargets
            // 
            tabPageTargets.Controls.Add(buttonDeleteTargets);
            tabPageTargets.Name = "tabPageTargets";
            resources.ApplyResources(tabPageTargets, "tabPageTargets");
            // 
            // buttonDeleteTargets
            // 
            resources.ApplyResources(buttonDeleteTargets, "buttonDeleteTargets");
            buttonDeleteTargets.Name = "buttonDeleteTargets";
            buttonDeleteTargets.Click += buttonDeleteTargets_Click;
            // 
            // colibriGroupControlFactor
            // 
            resources.ApplyResources(colibriGroupControlFactor, "colibriGroupControlFactor");
            colibriGroupControlFactor.Controls.Add(spinEditTimeoutFactor);
            colibriGroupControlFactor.Controls.Add(labelControl4);
            colibriGroupControlFactor.Name = "colibriGroupControlFactor";
            // 
            // labelControl4
            // 
            resources.ApplyResources(labelControl4, "labelControl4");
            labelControl4.Name = "labelControl4";
            // 
            // spinEditTimeoutFactor
            // 
            resources.ApplyResources(spinEditTimeoutFactor, "spinEditTimeoutFactor");
            spinEditTimeoutFactor.Name = "spinEditTimeoutFactor";
            spinEditTimeoutFactor.Properties.Buttons.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("spinEdit1.Properties.Buttons"))
            });
            spinEditTimeoutFactor.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
            spinEditTimeoutFactor.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            spinEditTimeoutFactor.EditValueChanged += spinEditTimeoutFactor_EditValueChanged;
            // 
            // ConfigurationControl
            // 
            Appearance.BackColor = (System.Drawing.Color)resources.GetObject("ConfigurationControl.Appearance.BackColor");
            Appearance.Options.UseBackColor = true;
            Controls.Add(TabControl);
            Name = "ConfigurationControl";
            resources.ApplyResources(this, "$this");
            Load += ConfigurationControl_Load;
            ((System.ComponentModel.ISupportInitialize)groupBoxRemote).EndInit();
            groupBoxRemote.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)radioGroupTrigger.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxCom).EndInit();
            groupBoxCom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)comboBoxEditComPort.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxWavelengths).EndInit();
            groupBoxWavelengths.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)radioGroupWavelengths.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)TabControl).EndInit();
            TabControl.ResumeLayout(false);
            SettingsTab.ResumeLayout(false);
            DataTab.ResumeLayout(false);
            DataTab.PerformLayout();
            tabPageTargets.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)colibriGroupControlFactor).EndInit();
            colibriGroupControlFactor.ResumeLayout(false);
            colibriGroupControlFactor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)spinEditTimeoutFactor.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
