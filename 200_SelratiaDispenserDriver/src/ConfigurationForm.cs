/*
 * A settings dialog that edits the first row of the Configuration table in the dataset passed to
 * the constructor. Load copies that row's two paths, two workflow flags and the
 * multiply-by-thousand flag into the editors. The OK click handler writes the editor values back
 * into the same row object, so the caller sees the edits through its own dataset reference. Cancel
 * closes the dialog without writing anything back. The two path editors' side buttons open file
 * dialogs that replace the text only when the user confirms.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Selratia.Controls.UI;
using DevExpress.XtraEditors.Controls;
using log4net;

namespace Selratia.Dispenser.Driver
{
    public class ConfigurationForm : RootForm
    {
        private readonly DispenserBelvitoDriverDS _configuration;

        public ConfigurationForm(DataSet configuration)
        {
            InitializeComponent();
            // Callers must pass a DispenserBelvitoDriverDS with at least one Configuration row;
            // for any other DataSet type the as cast yields null, and Load then throws when it
            // reads the row.
            _configuration = configuration as DispenserBelvitoDriverDS;
        }

        private void ConfigurationForm_Load(object sender, EventArgs e)
        {
            AcceptButton = buttonOk;
            // With DialogResult set, clicking OK runs buttonOk_Click first and then closes the
            // dialog with OK, so the row is already updated when ShowDialog returns.
            buttonOk.DialogResult = DialogResult.OK;
            CancelButton = buttonCancel;
            buttonCancel.DialogResult = DialogResult.Cancel;
            var configuration = _configuration.Configuration[0];
            buttonEditDriverPath.Text = configuration.BelvitoDriverExePath;
            buttonEditRecipeFile.Text = configuration.BelvitoDriverFormulaFullPath;
            // The radio group selects the item whose value equals this boolean; the item values
            // come from the form's resources.
            radioGroupDispWorkflow.EditValue = configuration.DispenseRecipeOnce;
            radioGroupMaintWorkflow.EditValue = configuration.DisplayInputRecipe;
            checkBoxMilli.Checked = configuration.MultiplyByThousand;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            var configuration = _configuration.Configuration[0];
            configuration.BelvitoDriverExePath = buttonEditDriverPath.Text;
            configuration.BelvitoDriverFormulaFullPath = buttonEditRecipeFile.Text;
            // The cast throws InvalidCastException if EditValue is not a Boolean, for example null
            // when no radio item is selected.
            configuration.DispenseRecipeOnce = (Boolean)radioGroupDispWorkflow.EditValue;
            configuration.DisplayInputRecipe = (Boolean)radioGroupMaintWorkflow.EditValue;
            configuration.MultiplyByThousand = checkBoxMilli.Checked;
        }

        private void buttonEditDriverPath_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var file = new OpenFileDialog();
            file.FileName = buttonEditDriverPath.Text;
            file.InitialDirectory = @"c:\";
            file.Filter = "Exe files (*.exe)|*.exe|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 2 preselects the "All files" filter rather than the .exe
            // one.
            file.FilterIndex = 2;
            file.RestoreDirectory = true;

            if (file.ShowDialog() != DialogResult.OK)
                return;
            buttonEditDriverPath.Text = file.FileName;
        }

        private void buttonEditRecipeFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // A SaveFileDialog accepts a file name that does not exist yet, so the recipe file can
            // be a new path.
            var file = new SaveFileDialog();
            file.FileName = buttonEditRecipeFile.Text;
            file.InitialDirectory = @"c:\";
            file.Filter = "Dat files (*.dat)|*.dat|All files (*.*)|*.*";
            file.FilterIndex = 2;
            file.RestoreDirectory = true;

            if (file.ShowDialog() != DialogResult.OK)
                return;
            buttonEditRecipeFile.Text = file.FileName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region WindowsFormDesigner
        
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            buttonOk = new DevExpress.XtraEditors.SimpleButton();
            buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            radioGroupDispWorkflow = new DevExpress.XtraEditors.RadioGroup();
            groupBoxDispensingWorkflow = new DevExpress.XtraEditors.GroupControl();
            groupBoxMaintenanceWorkflow = new DevExpress.XtraEditors.GroupControl();
            radioGroupMaintWorkflow = new DevExpress.XtraEditors.RadioGroup();
            groupBoxDriverLocation = new DevExpress.XtraEditors.GroupControl();
            label1 = new DevExpress.XtraEditors.LabelControl();
            buttonEditRecipeFile = new DevExpress.XtraEditors.ButtonEdit();
            label3 = new DevExpress.XtraEditors.LabelControl();
            buttonEditDriverPath = new DevExpress.XtraEditors.ButtonEdit();
            groupBoxUnit = new DevExpress.XtraEditors.GroupControl();
            checkBoxMilli = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)radioGroupDispWorkflow.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxDispensingWorkflow).BeginInit();
            groupBoxDispensingWorkflow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)groupBoxMaintenanceWorkflow).BeginInit();
            groupBoxMaintenanceWorkflow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)radioGroupMaintWorkflow.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxDriverLocation).BeginInit();
            groupBoxDriverLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)buttonEditRecipeFile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)buttonEditDriverPath.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxUnit).BeginInit();
            groupBoxUnit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)checkBoxMilli.Properties).BeginInit();
            SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            buttonOk.Name = "buttonOk";
            buttonOk.Click += new System.EventHandler(buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            // 
            // radioGroupDispWorkflow
            // 
            resources.ApplyResources(radioGroupDispWorkflow, "radioGroupDispWorkflow");
            radioGroupDispWorkflow.Name = "radioGroupDispWorkflow";
            radioGroupDispWorkflow.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            radioGroupDispWorkflow.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupDispWorkflow.Properties.Items"), resources.GetString("radioGroupDispWorkflow.Properties.Items1")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupDispWorkflow.Properties.Items2"), resources.GetString("radioGroupDispWorkflow.Properties.Items3"))});
            // 
            // groupBoxDispensingWorkflow
            // 
            resources.ApplyResources(groupBoxDispensingWorkflow, "groupBoxDispensingWorkflow");
            groupBoxDispensingWorkflow.Controls.Add(radioGroupDispWorkflow);
            groupBoxDispensingWorkflow.Name = "groupBoxDispensingWorkflow";
            // 
            // groupBoxMaintenanceWorkflow
            // 
            resources.ApplyResources(groupBoxMaintenanceWorkflow, "groupBoxMaintenanceWorkflow");
            groupBoxMaintenanceWorkflow.Controls.Add(radioGroupMaintWorkflow);
            groupBoxMaintenanceWorkflow.Name = "groupBoxMaintenanceWorkflow";
            // 
            // radioGroupMaintWorkflow
            // 
            resources.ApplyResources(radioGroupMaintWorkflow, "radioGroupMaintWorkflow");
            radioGroupMaintWorkflow.Name = "radioGroupMaintWorkflow";
            radioGroupMaintWorkflow.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            radioGroupMaintWorkflow.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMaintWorkflow.Properties.Items"), resources.GetString("radioGroupMaintWorkflow.Properties.Items1")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMaintWorkflow.Properties.Items2"), resources.GetString("radioGroupMaintWorkflow.Properties.Items3"))});
            // 
            // groupBoxDriverLocation
            // 
            resources.ApplyResources(groupBoxDriverLocation, "groupBoxDriverLocation");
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
            buttonEditRecipeFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton()});
            buttonEditRecipeFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(buttonEditRecipeFile_ButtonClick);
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
            buttonEditDriverPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton()});
            buttonEditDriverPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(buttonEditDriverPath_ButtonClick);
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
            // ConfigurationForm
            // 
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            resources.ApplyResources(this, "$this");
            Controls.Add(groupBoxUnit);
            Controls.Add(groupBoxDriverLocation);
            Controls.Add(groupBoxMaintenanceWorkflow);
            Controls.Add(groupBoxDispensingWorkflow);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfigurationForm";
            ShowInTaskbar = false;
            Load += new System.EventHandler(ConfigurationForm_Load);
            ((System.ComponentModel.ISupportInitialize)radioGroupDispWorkflow.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxDispensingWorkflow).EndInit();
            groupBoxDispensingWorkflow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)groupBoxMaintenanceWorkflow).EndInit();
            groupBoxMaintenanceWorkflow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)radioGroupMaintWorkflow.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxDriverLocation).EndInit();
            groupBoxDriverLocation.ResumeLayout(false);
            groupBoxDriverLocation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)buttonEditRecipeFile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)buttonEditDriverPath.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxUnit).EndInit();
            groupBoxUnit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)checkBoxMilli.Properties).EndInit();
            ResumeLayout(false);
        }
        
        private System.ComponentModel.Container components;
        private DevExpress.XtraEditors.SimpleButton buttonOk;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.RadioGroup radioGroupDispWorkflow;
        private DevExpress.XtraEditors.GroupControl groupBoxDispensingWorkflow;
        private DevExpress.XtraEditors.GroupControl groupBoxMaintenanceWorkflow;
        private DevExpress.XtraEditors.RadioGroup radioGroupMaintWorkflow;
        private DevExpress.XtraEditors.GroupControl groupBoxDriverLocation;
        private DevExpress.XtraEditors.ButtonEdit buttonEditDriverPath;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.ButtonEdit buttonEditRecipeFile;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.GroupControl groupBoxUnit;
        private DevExpress.XtraEditors.CheckEdit checkBoxMilli;

        #endregion
    }
}
