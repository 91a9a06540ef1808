/*
 * Edits the dispenser driver settings held in the first Configuration row of a typed dataset
 * supplied by the caller. Load copies the row's four values into two path editors and two check
 * boxes. The OK click copies them back into that same row, so the caller's dataset changes in
 * place, while Cancel leaves the row untouched. The editors' browse buttons open file dialogs that
 * only change the editor text.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Selratia.Controls.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.Dispenser.Driver
{
    /// <summary>
    ///		ConfigurationForm.
    /// </summary>
    public class ConfigurationForm : RootForm
    {
        /// <summary>
        /// This is the object the caller passed in, not a copy. It is null when that DataSet is not
        /// a DispenserUDCPDriverDS, and in that case Load fails.
        /// </summary>
        private readonly DispenserUDCPDriverDS configuration;
        private SimpleButton buttonOk;
        private SimpleButton buttonCancel;
        /// <summary>
        ///		Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private GroupControl groupBoxDriverLocation;
        private ButtonEdit buttonEditDriverPath;
        private LabelControl label1;
        private ButtonEdit buttonEditRecipeFile;
        private LabelControl label3;
        private GroupControl groupBoxUnit;
        /// <summary>
        /// Maps to MultiplyByThousand of the configuration row.
        /// </summary>
        private CheckEdit checkBoxMilli;
        /// <summary>
        /// Maps to StartDriverExecutable of the configuration row.
        /// </summary>
        private CheckEdit checkEditStartDriverExecutable;

        public ConfigurationForm(DataSet configuration)
        {
            InitializeComponent();

            this.configuration = configuration as DispenserUDCPDriverDS;
        }

        private void ConfigurationForm_Load(object sender, EventArgs e)
        {
            // Enter and Escape end the dialog with OK or Cancel.
            AcceptButton = buttonOk;
            buttonOk.DialogResult = DialogResult.OK;
            CancelButton = buttonCancel;
            buttonCancel.DialogResult = DialogResult.Cancel;
            // Requires at least one row in the Configuration table; only row 0 is read or written.
            DispenserUDCPDriverDS.ConfigurationRow configurationRow = configuration.Configuration[0];
            buttonEditDriverPath.Text = configurationRow.DriverExePath;
            buttonEditRecipeFile.Text = configurationRow.DriverFormulaDirectoryPath;
            checkEditStartDriverExecutable.Checked = configurationRow.StartDriverExecutable;
            checkBoxMilli.Checked = configurationRow.MultiplyByThousand;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Writes the edited values back into row 0 of the shared dataset; nothing is persisted
            // here.
            DispenserUDCPDriverDS.ConfigurationRow configurationRow = configuration.Configuration[0];
            configurationRow.DriverExePath = buttonEditDriverPath.Text;
            configurationRow.DriverFormulaDirectoryPath = buttonEditRecipeFile.Text;
            configurationRow.StartDriverExecutable = checkEditStartDriverExecutable.Checked;
            configurationRow.MultiplyByThousand = checkBoxMilli.Checked;
        }

        private void buttonEditDriverPath_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Starting from the current text preselects the existing path. FilterIndex is 1-based,
            // so 2 selects All files, and RestoreDirectory restores the working directory after
            // the dialog closes.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = buttonEditDriverPath.Text;
            dlg.InitialDirectory = @"c:\";
            dlg.Filter = "Exe files (*.exe)|*.exe|All files (*.*)|*.*";
            dlg.FilterIndex = 2;
            dlg.RestoreDirectory = true;

            // Only OK changes the editor; cancelling keeps the previous path.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                buttonEditDriverPath.Text = dlg.FileName;
            }
        }

        private void buttonEditRecipeFile_ButtonClick(object sender,
                                                      ButtonPressedEventArgs e)
        {
            // A save dialog lets the user type a name that does not exist yet; the chosen path is
            // stored as DriverFormulaDirectoryPath.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = buttonEditRecipeFile.Text;
            dlg.InitialDirectory = @"c:\";
            dlg.Filter = "Dat files (*.dat)|*.dat|All files (*.*)|*.*";
            dlg.FilterIndex = 2;
            dlg.RestoreDirectory = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                buttonEditRecipeFile.Text = dlg.FileName;
            }
        }

        /// <summary>
        ///		Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        ///		Erforderliche Methode für die Designerunterstützung.
        ///		Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            buttonOk = new SimpleButton();
            buttonCancel = new SimpleButton();
            groupBoxDriverLocation = new GroupControl();
            label1 = new LabelControl();
            buttonEditRecipeFile = new ButtonEdit();
            label3 = new LabelControl();
            buttonEditDriverPath = new ButtonEdit();
            groupBoxUnit = new GroupControl();
            checkBoxMilli = new CheckEdit();
            checkEditStartDriverExecutable = new CheckEdit();
            ((System.ComponentModel.ISupportInitialize)groupBoxDriverLocation).BeginInit();
            groupBoxDriverLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)buttonEditRecipeFile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)buttonEditDriverPath.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxUnit).BeginInit();
            groupBoxUnit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)checkBoxMilli.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditStartDriverExecutable.Properties).BeginInit();
            SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            buttonOk.Name = "buttonOk";
            buttonOk.Click += buttonOk_Click;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            // 
            // groupBoxDriverLocation
            // 
            resources.ApplyResources(groupBoxDriverLocation, "groupBoxDriverLocation");
            groupBoxDriverLocation.Controls.Add(checkEditStartDriverExecutable);
            groupBoxDriverLocation.Controls.Add(label1);
            groupBoxDriverLocation.Controls.Add(buttonEditRecipeFile);
            groupBoxDriverLocation.Controls.Add(label3);
            groupBoxDriverLocation.Controls.Add(buttonEditDriverPath);
            groupBoxDriverLocation.Name = "groupBoxDriverLocation";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Appearance.Font = (System.Drawing.Font)resources.GetObject("label1.Appearance.Font");
            label1.Name = "label1";
            // 
            // buttonEditRecipeFile
            // 
            resources.ApplyResources(buttonEditRecipeFile, "buttonEditRecipeFile");
            buttonEditRecipeFile.Name = "buttonEditRecipeFile";
            buttonEditRecipeFile.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            buttonEditRecipeFile.ButtonClick += buttonEditRecipeFile_ButtonClick;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Appearance.Font = (System.Drawing.Font)resources.GetObject("label3.Appearance.Font");
            label3.Name = "label3";
            // 
            // buttonEditDriverPath
            // 
            resources.ApplyResources(buttonEditDriverPath, "buttonEditDriverPath");
            buttonEditDriverPath.Name = "buttonEditDriverPath";
            buttonEditDriverPath.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            buttonEditDriverPath.ButtonClick += buttonEditDriverPath_ButtonClick;
            // 
            // groupBoxUnit
            // 
            resources.ApplyResources(groupBoxUnit, "groupBoxUnit");
            groupBoxUnit.Controls.Add(checkBoxMilli);
            groupBoxUnit.Name = "groupBoxUnit";
            // 
            // checkBoxMilli
            // 
            resources.ApplyResources(checkBoxMilli, "checkBoxMilli");
            checkBoxMilli.Name = "checkBoxMilli";
            checkBoxMilli.Properties.Caption = resources.GetString("checkBoxMilli.Properties.Caption");
            // 
            // checkEditStartDriverExecutable
            // 
            resources.ApplyResources(checkEditStartDriverExecutable, "checkEditStartDriverExecutable");
            checkEditStartDriverExecutable.Name = "checkEditStartDriverExecutable";
            checkEditStartDriverExecutable.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
            // 
            // ConfigurationForm
            // 
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            resources.ApplyResources(this, "$this");
            Controls.Add(groupBoxUnit);
            Controls.Add(groupBoxDriverLocation);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfigurationForm";
            ShowInTaskbar = false;
            Load += ConfigurationForm_Load;
            ((System.ComponentModel.ISupportInitialize)groupBoxDriverLocation).EndInit();
            groupBoxDriverLocation.ResumeLayout(false);
            groupBoxDriverLocation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)buttonEditRecipeFile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)buttonEditDriverPath.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxUnit).EndInit();
            groupBoxUnit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)checkBoxMilli.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditStartDriverExecutable.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
