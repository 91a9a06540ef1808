/*
 * Dialog that loads the five settings of the first Configuration row into DevExpress editors on
 * Load and copies them back when OK is clicked. The form keeps a reference to the caller's
 * DataSet, so OK changes the caller's row directly and the form needs no separate save step. The
 * OK and Cancel buttons carry DialogResult values, so clicking either one closes the form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Selratia.Biz.LocalSettings.Windows;
using DevExpress.XtraEditors.Controls;
using Selratia.Controls.UI;
using DevExpress.XtraEditors;
using Selratia.Dispenser.Driver;
using Selratia.Localization.Abstractions;

namespace Selratia.Dispenser.Driver
{
    /// <summary>
    /// Edits the first Configuration row of the given DispenserDRADETECDriverDS in place. OK writes the
    /// editor values back to that row; Cancel leaves it as it was.
    /// </summary>
    public class ConfigurationForm : RootForm
    {
        private readonly DispenserDRADETECDriverDS configuration;

        private System.ComponentModel.Container components = null;
        private GroupControl groupBoxDRADETEC;
        private ButtonEdit buttonEditConfigFilePath;
        private LabelControl label3;
        private SimpleButton buttonOk;
        private SimpleButton buttonCancel;
        private GroupControl groupControlMachine;
        private LabelControl labelControl1;
        private LabelControl labelControl3;
        private LabelControl labelControl2;
        private SpinEdit spinEditCanisterMaintenanceLiters;
        private SpinEdit spinEditCanisterMaintenanceInterval;
        private SpinEdit spinEditSmartPurgeInterval;
        private SnapSpinEdit toleranceSnapSpinEdit;
        private Label tolerance;

        public ConfigurationForm(DataSet configuration) :
            base()
        {
            InitializeComponent();
            // Must be a DispenserDRADETECDriverDS. Any other DataSet type leaves this field null, and
            // the Load handler does not check for that.
            this.configuration = configuration as DispenserDRADETECDriverDS;
        }

        /// <summary>
        /// Each double column is cast to decimal for its editor. InitializeComponent sets the three
        /// SpinEdits to whole numbers with maxima of 10000 litres, 10000 days and 1000 hours.
        /// </summary>
        private void ConfigurationForm_Load(object sender, EventArgs e)
        {
            Driver.ValidateConfiguration(configuration);

            DispenserDRADETECDriverDS.ConfigurationRow row = configuration.Configuration[0];

            buttonEditConfigFilePath.Text = row.DRADETECConfigurationPath;
            spinEditSmartPurgeInterval.Value = (decimal)row.SmartPurgeIntervallHours;
            spinEditCanisterMaintenanceInterval.Value = (decimal)row.CanisterMaintenanceIntervallDays;
            spinEditCanisterMaintenanceLiters.Value = (decimal)row.CanisterMaintenanceLitres;
            toleranceSnapSpinEdit.Value = (decimal)row.Tolerance;
        }

        /// <summary>
        /// Each decimal is converted back to double and written into row 0 of the caller's DataSet.
        /// Cancel has no Click handler, so on Cancel the row is not touched.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            DispenserDRADETECDriverDS.ConfigurationRow row = configuration.Configuration[0];

            row.DRADETECConfigurationPath = buttonEditConfigFilePath.Text;
            row.SmartPurgeIntervallHours = (double) spinEditSmartPurgeInterval.Value;
            row.CanisterMaintenanceIntervallDays = (double) spinEditCanisterMaintenanceInterval.Value;
            row.CanisterMaintenanceLitres = (double) spinEditCanisterMaintenanceLiters.Value;
            row.Tolerance = (double)toleranceSnapSpinEdit.Value;
        }
    
        /// <summary>
        /// The dialog opens at the path currently typed and is filtered by the localized
        /// DRADETEC_CONFIG_FILE_MASK literal. Only existing files are accepted, and the editor text
        /// changes only when the user confirms with OK.
        /// </summary>
        private void buttonEditConfigPath_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

            openFileDialog.FileName = buttonEditConfigFilePath.Text;
            string maskConfigFile = Literals.Instance["DRADETEC_CONFIG_FILE_MASK"];
            openFileDialog.Filter = maskConfigFile;
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.CheckFileExists = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                buttonEditConfigFilePath.Text = openFileDialog.FileName;
            }

            openFileDialog.Dispose();
        }

        /// <summary>
        /// The designer container is released only on explicit disposal, when disposing is true.
        /// The base form then disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, sizes and edit masks come from the form's resources. The OK and Cancel buttons
        /// become the form's AcceptButton and CancelButton, so Enter and Esc act like clicking
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBoxDRADETEC = new DevExpress.XtraEditors.GroupControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditConfigFilePath = new DevExpress.XtraEditors.ButtonEdit();
            this.groupControlMachine = new DevExpress.XtraEditors.GroupControl();
            this.toleranceSnapSpinEdit = new Selratia.Controls.UI.SnapSpinEdit();
            this.tolerance = new System.Windows.Forms.Label();
            DevExpress.XtraEditors.LabelControl labelControl6 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControl5 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditCanisterMaintenanceLiters = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditCanisterMaintenanceInterval = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditSmartPurgeInterval = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxDRADETEC)).BeginInit();
            this.groupBoxDRADETEC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditConfigFilePath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMachine)).BeginInit();
            this.groupControlMachine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toleranceSnapSpinEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCanisterMaintenanceLiters.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCanisterMaintenanceInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSmartPurgeInterval.Properties)).BeginInit();
            this.SuspendLayout();
            labelControl4.Name = "labelControl4";
            resources.ApplyResources((object)labelControl4, "labelControl4");
            labelControl5.Name = "labelControl5";
            resources.ApplyResources((object)labelControl5, "labelControl5");
            labelControl6.Name = "labelControl6";
            resources.ApplyResources((object)labelControl6, "labelControl6");
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            resources.ApplyResources(this.groupBoxDRADETEC, "groupBoxDRADETEC");
            this.groupBoxDRADETEC.Controls.Add(this.label3);
            this.groupBoxDRADETEC.Controls.Add(this.buttonEditConfigFilePath);
            this.groupBoxDRADETEC.Name = "groupBoxDRADETEC";
            resources.ApplyResources(this.label3, "label3");
            this.label3.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label3.Appearance.Font")));
            this.label3.Appearance.Options.UseFont = true;
            this.label3.Name = "label3";
            resources.ApplyResources(this.buttonEditConfigFilePath, "buttonEditConfigFilePath");
            this.buttonEditConfigFilePath.Name = "buttonEditConfigFilePath";
            this.buttonEditConfigFilePath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton()});
            this.buttonEditConfigFilePath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditConfigPath_ButtonClick);
            resources.ApplyResources(this.groupControlMachine, "groupControlMachine");
            this.groupControlMachine.Controls.Add(this.toleranceSnapSpinEdit);
            this.groupControlMachine.Controls.Add(this.tolerance);
            this.groupControlMachine.Controls.Add(labelControl6);
            this.groupControlMachine.Controls.Add(labelControl5);
            this.groupControlMachine.Controls.Add(labelControl4);
            this.groupControlMachine.Controls.Add(this.spinEditCanisterMaintenanceLiters);
            this.groupControlMachine.Controls.Add(this.spinEditCanisterMaintenanceInterval);
            this.groupControlMachine.Controls.Add(this.spinEditSmartPurgeInterval);
            this.groupControlMachine.Controls.Add(this.labelControl3);
            this.groupControlMachine.Controls.Add(this.labelControl2);
            this.groupControlMachine.Controls.Add(this.labelControl1);
            this.groupControlMachine.Name = "groupControlMachine";
            this.toleranceSnapSpinEdit.DoubleValue = 0D;
            resources.ApplyResources(this.toleranceSnapSpinEdit, "toleranceSnapSpinEdit");
            this.toleranceSnapSpinEdit.Name = "toleranceSnapSpinEdit";
            this.toleranceSnapSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("snapSpinEdit1.Properties.Buttons"))))});
            resources.ApplyResources(this.tolerance, "tolerance");
            this.tolerance.Name = "tolerance";
            resources.ApplyResources(this.spinEditCanisterMaintenanceLiters, "spinEditCanisterMaintenanceLiters");
            this.spinEditCanisterMaintenanceLiters.Name = "spinEditCanisterMaintenanceLiters";
            this.spinEditCanisterMaintenanceLiters.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton()});
            this.spinEditCanisterMaintenanceLiters.Properties.IsFloatValue = false;
            this.spinEditCanisterMaintenanceLiters.Properties.Mask.EditMask = resources.GetString("spinEditCanisterMaintenanceLiters.Properties.Mask.EditMask");
            this.spinEditCanisterMaintenanceLiters.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            resources.ApplyResources(this.spinEditCanisterMaintenanceInterval, "spinEditCanisterMaintenanceInterval");
            this.spinEditCanisterMaintenanceInterval.Name = "spinEditCanisterMaintenanceInterval";
            this.spinEditCanisterMaintenanceInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton()});
            this.spinEditCanisterMaintenanceInterval.Properties.IsFloatValue = false;
            this.spinEditCanisterMaintenanceInterval.Properties.Mask.EditMask = resources.GetString("spinEditCanisterMaintenanceInterval.Properties.Mask.EditMask");
            this.spinEditCanisterMaintenanceInterval.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            resources.ApplyResources(this.spinEditSmartPurgeInterval, "spinEditSmartPurgeInterval");
            this.spinEditSmartPurgeInterval.Name = "spinEditSmartPurgeInterval";
            this.spinEditSmartPurgeInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton()});
            this.spinEditSmartPurgeInterval.Properties.IsFloatValue = false;
            this.spinEditSmartPurgeInterval.Properties.Mask.EditMask = resources.GetString("spinEditSmartPurgeInterval.Properties.Mask.EditMask");
            this.spinEditSmartPurgeInterval.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources((object)this, "$this");
            this.Controls.Add(this.groupControlMachine);
            this.Controls.Add(this.groupBoxDRADETEC);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ConfigurationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxDRADETEC)).EndInit();
            this.groupBoxDRADETEC.ResumeLayout(false);
            this.groupBoxDRADETEC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditConfigFilePath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMachine)).EndInit();
            this.groupControlMachine.ResumeLayout(false);
            this.groupControlMachine.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toleranceSnapSpinEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCanisterMaintenanceLiters.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCanisterMaintenanceInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSmartPurgeInterval.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
