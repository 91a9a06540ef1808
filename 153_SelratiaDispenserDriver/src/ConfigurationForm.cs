/*
 * Dialog that edits the single configuration row of a driver dataset handed in by the caller. The
 * constructor builds the controls and fills the custom property list. Load copies the row's paths,
 * workflow flags, unit flag and property type into the controls. Only the OK handler writes them
 * back, so closing with Cancel leaves the dataset untouched. The browse buttons change only the
 * text boxes, and nothing reaches the row until OK.
 */
using System;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Controls.UI;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.Data.Utils;

namespace Selratia.Dispenser.Driver
{
    public class ConfigurationForm : Selratia.Controls.UI.RootForm
    {		
		/// <summary>
		/// Load and the OK handler both read row 0 of its Configuration table. It is null when the
		/// constructor receives a DataSet of any other type, and the table needs at least one row.
		/// </summary>
		private readonly DispenserDromontDriverDS _configuration;
        private DevExpress.XtraEditors.SimpleButton buttonOk;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private System.ComponentModel.Container components = null;
        private DevExpress.XtraEditors.RadioGroup radioGroupDispWorkflow;
        private System.Windows.Forms.GroupBox groupBoxDispensingWorkflow;
        private System.Windows.Forms.GroupBox groupBoxMaintenanceWorkflow;
        private DevExpress.XtraEditors.RadioGroup radioGroupMaintWorkflow;
        private System.Windows.Forms.GroupBox groupBoxDriverLocation;
        private DevExpress.XtraEditors.ButtonEdit buttonEditDriverPath;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.ButtonEdit buttonEditRecipeFile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBoxUnit;
        private System.Windows.Forms.CheckBox checkBoxMilli;
        private System.Windows.Forms.GroupBox groupBoxSeriesCustomProperty;
        private DevExpress.XtraEditors.LabelControl labelControlCustomPropertyType;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditCustomPropertyType;

        public ConfigurationForm(DataSet configuration)
        {
            // Must run before CollectCustomPropertyTypes, which fills the combo box created here.
            this.InitializeComponent();
            this.CollectCustomPropertyTypes();
            _configuration = configuration as DispenserDromontDriverDS;
        }

        private void ConfigurationForm_Load(object sender, System.EventArgs e)
        {
			this.AcceptButton = this.buttonOk;
			// With this DialogResult, a click closes the dialog with OK after buttonOk_Click has
			// written the row back.
			this.buttonOk.DialogResult = DialogResult.OK;
			this.CancelButton = this.buttonCancel;				
			this.buttonCancel.DialogResult = DialogResult.Cancel;	

			//Bind UI
			DispenserDromontDriverDS.ConfigurationRow dr = _configuration.Configuration[0];

			buttonEditDriverPath.Text = dr.DromontDriverExePath;
			buttonEditRecipeFile.Text = dr.DromontDriverFormulaFullPath;
            // The radio groups' item values come from resources; they must be booleans, because
            // the OK handler casts EditValue back to bool.
            radioGroupDispWorkflow.EditValue = dr.DispenseRecipeOnce;
            radioGroupMaintWorkflow.EditValue = dr.DisplayInputRecipe;
            checkBoxMilli.Checked = dr.MultiplyByThousand;

            // An empty stored type selects index 0, the "<None>" entry that
            // CollectCustomPropertyTypes adds.
            if (string.IsNullOrEmpty(dr.SeriesCustomPropertyType))
                comboBoxEditCustomPropertyType.SelectedIndex = 0;
            else
                comboBoxEditCustomPropertyType.EditValue = dr.SeriesCustomPropertyType;
    }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
			//Write UI back to the dataset
			DispenserDromontDriverDS.ConfigurationRow dr = _configuration.Configuration[0];
			dr.DromontDriverExePath = buttonEditDriverPath.Text;
            dr.DromontDriverFormulaFullPath = buttonEditRecipeFile.Text;
            // The cast fails unless the group's EditValue holds a bool.
            dr.DispenseRecipeOnce = (bool)radioGroupDispWorkflow.EditValue;
            dr.DisplayInputRecipe = (bool)radioGroupMaintWorkflow.EditValue;
            dr.MultiplyByThousand = checkBoxMilli.Checked;
            // Reverses the Load mapping: "<None>" is stored as an empty string and any other entry
            // as its ID text. The combo box allows no typing, so Text is normally one of the
            // listed entries.
            dr.SeriesCustomPropertyType = comboBoxEditCustomPropertyType.Text.Equals("<None>") ? string.Empty : comboBoxEditCustomPropertyType.Text;
		}

        private void buttonEditDriverPath_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.FileName = buttonEditDriverPath.Text;
            openFileDialog1.InitialDirectory = @"c:\";
            openFileDialog1.Filter = "Exe files (*.exe)|*.exe|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 2 preselects "All files" rather than the exe filter.
            openFileDialog1.FilterIndex = 2;
            // Puts the process's current directory back after the dialog closes.
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                buttonEditDriverPath.Text = openFileDialog1.FileName;
            }
        }

        private void buttonEditRecipeFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // A save dialog lets the user name a recipe file that does not exist yet.
            SaveFileDialog saveFileDialog1= new SaveFileDialog();
            saveFileDialog1.FileName = buttonEditRecipeFile.Text;
            saveFileDialog1.InitialDirectory = @"c:\";
            saveFileDialog1.Filter = "Dat files (*.dat)|*.dat|All files (*.*)|*.*";
            saveFileDialog1.FilterIndex = 2;
            saveFileDialog1.RestoreDirectory = true;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {                
                buttonEditRecipeFile.Text = saveFileDialog1.FileName;
            }
        }

        private void CollectCustomPropertyTypes()
        {
            // Clearing first keeps repeated calls from duplicating entries. "<None>" always sits
            // at index 0, which Load and the OK handler rely on.
            comboBoxEditCustomPropertyType.Properties.Items.Clear();
            comboBoxEditCustomPropertyType.Properties.Items.Add("<None>");
            // Adds the IDs of the custom property types of the CANDATA kind, in the order the
            // container returns them.
            CustomPropertyContainerImpl customPropertyContainer = new(CustomPropertiesType.CANDATA);
            foreach (var customPropertyType in customPropertyContainer.CustomPropertyTypes)
                comboBoxEditCustomPropertyType.Properties.Items.Add(customPropertyType.ID);
            comboBoxEditCustomPropertyType.SelectedIndex = 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer-owned components are released only on an explicit dispose, not during
            // finalization.
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigurationForm));
            this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.radioGroupDispWorkflow = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxDispensingWorkflow = new System.Windows.Forms.GroupBox();
            this.groupBoxMaintenanceWorkflow = new System.Windows.Forms.GroupBox();
            this.radioGroupMaintWorkflow = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxDriverLocation = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonEditRecipeFile = new DevExpress.XtraEditors.ButtonEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonEditDriverPath = new DevExpress.XtraEditors.ButtonEdit();
            this.groupBoxUnit = new System.Windows.Forms.GroupBox();
            this.checkBoxMilli = new System.Windows.Forms.CheckBox();
            this.groupBoxSeriesCustomProperty = new System.Windows.Forms.GroupBox();
            this.labelControlCustomPropertyType = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditCustomPropertyType = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupDispWorkflow.Properties)).BeginInit();
            this.groupBoxDispensingWorkflow.SuspendLayout();
            this.groupBoxMaintenanceWorkflow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMaintWorkflow.Properties)).BeginInit();
            this.groupBoxDriverLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditRecipeFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditDriverPath.Properties)).BeginInit();
            this.groupBoxUnit.SuspendLayout();
            this.groupBoxSeriesCustomProperty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditCustomPropertyType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // radioGroupDispWorkflow
            // 
            resources.ApplyResources(this.radioGroupDispWorkflow, "radioGroupDispWorkflow");
            this.radioGroupDispWorkflow.Name = "radioGroupDispWorkflow";
            this.radioGroupDispWorkflow.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupDispWorkflow.Properties.Appearance.BackColor")));
            this.radioGroupDispWorkflow.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupDispWorkflow.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupDispWorkflow.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupDispWorkflow.Properties.Items"), resources.GetString("radioGroupDispWorkflow.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupDispWorkflow.Properties.Items2"), resources.GetString("radioGroupDispWorkflow.Properties.Items3"))});
            // 
            // groupBoxDispensingWorkflow
            // 
            resources.ApplyResources(this.groupBoxDispensingWorkflow, "groupBoxDispensingWorkflow");
            this.groupBoxDispensingWorkflow.Controls.Add(this.radioGroupDispWorkflow);
            this.groupBoxDispensingWorkflow.Name = "groupBoxDispensingWorkflow";
            this.groupBoxDispensingWorkflow.TabStop = false;
            // 
            // groupBoxMaintenanceWorkflow
            // 
            resources.ApplyResources(this.groupBoxMaintenanceWorkflow, "groupBoxMaintenanceWorkflow");
            this.groupBoxMaintenanceWorkflow.Controls.Add(this.radioGroupMaintWorkflow);
            this.groupBoxMaintenanceWorkflow.Name = "groupBoxMaintenanceWorkflow";
            this.groupBoxMaintenanceWorkflow.TabStop = false;
            // 
            // radioGroupMaintWorkflow
            // 
            resources.ApplyResources(this.radioGroupMaintWorkflow, "radioGroupMaintWorkflow");
            this.radioGroupMaintWorkflow.Name = "radioGroupMaintWorkflow";
            this.radioGroupMaintWorkflow.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupMaintWorkflow.Properties.Appearance.BackColor")));
            this.radioGroupMaintWorkflow.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupMaintWorkflow.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupMaintWorkflow.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMaintWorkflow.Properties.Items"), resources.GetString("radioGroupMaintWorkflow.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMaintWorkflow.Properties.Items2"), resources.GetString("radioGroupMaintWorkflow.Properties.Items3"))});
            // 
            // groupBoxDriverLocation
            // 
            resources.ApplyResources(this.groupBoxDriverLocation, "groupBoxDriverLocation");
            this.groupBoxDriverLocation.Controls.Add(this.label1);
            this.groupBoxDriverLocation.Controls.Add(this.buttonEditRecipeFile);
            this.groupBoxDriverLocation.Controls.Add(this.label3);
            this.groupBoxDriverLocation.Controls.Add(this.buttonEditDriverPath);
            this.groupBoxDriverLocation.Name = "groupBoxDriverLocation";
            this.groupBoxDriverLocation.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonEditRecipeFile
            // 
            resources.ApplyResources(this.buttonEditRecipeFile, "buttonEditRecipeFile");
            this.buttonEditRecipeFile.Name = "buttonEditRecipeFile";
            this.buttonEditRecipeFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditRecipeFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditRecipeFile_ButtonClick);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonEditDriverPath
            // 
            resources.ApplyResources(this.buttonEditDriverPath, "buttonEditDriverPath");
            this.buttonEditDriverPath.Name = "buttonEditDriverPath";
            this.buttonEditDriverPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditDriverPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditDriverPath_ButtonClick);
            // 
            // groupBoxUnit
            // 
            resources.ApplyResources(this.groupBoxUnit, "groupBoxUnit");
            this.groupBoxUnit.Controls.Add(this.checkBoxMilli);
            this.groupBoxUnit.Name = "groupBoxUnit";
            this.groupBoxUnit.TabStop = false;
            // 
            // checkBoxMilli
            // 
            resources.ApplyResources(this.checkBoxMilli, "checkBoxMilli");
            this.checkBoxMilli.Name = "checkBoxMilli";
            this.checkBoxMilli.UseVisualStyleBackColor = true;
            // 
            // groupBoxSeriesCustomProperty
            // 
            resources.ApplyResources(this.groupBoxSeriesCustomProperty, "groupBoxSeriesCustomProperty");
            this.groupBoxSeriesCustomProperty.Controls.Add(this.labelControlCustomPropertyType);
            this.groupBoxSeriesCustomProperty.Controls.Add(this.comboBoxEditCustomPropertyType);
            this.groupBoxSeriesCustomProperty.Name = "groupBoxSeriesCustomProperty";
            this.groupBoxSeriesCustomProperty.TabStop = false;
            // 
            // labelControlCustomPropertyType
            // 
            resources.ApplyResources(this.labelControlCustomPropertyType, "labelControlCustomPropertyType");
            this.labelControlCustomPropertyType.Name = "labelControlCustomPropertyType";
            // 
            // comboBoxEditCustomPropertyType
            // 
            resources.ApplyResources(this.comboBoxEditCustomPropertyType, "comboBoxEditCustomPropertyType");
            this.comboBoxEditCustomPropertyType.Name = "comboBoxEditCustomPropertyType";
            this.comboBoxEditCustomPropertyType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditCustomPropertyType.Properties.Buttons"))))});
            this.comboBoxEditCustomPropertyType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // ConfigurationForm
            // 
            this.AcceptButton = this.buttonOk;
            this.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("ConfigurationForm.Appearance.BackColor")));
            this.Appearance.Options.UseBackColor = true;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxSeriesCustomProperty);
            this.Controls.Add(this.groupBoxUnit);
            this.Controls.Add(this.groupBoxDriverLocation);
            this.Controls.Add(this.groupBoxMaintenanceWorkflow);
            this.Controls.Add(this.groupBoxDispensingWorkflow);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ConfigurationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupDispWorkflow.Properties)).EndInit();
            this.groupBoxDispensingWorkflow.ResumeLayout(false);
            this.groupBoxMaintenanceWorkflow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMaintWorkflow.Properties)).EndInit();
            this.groupBoxDriverLocation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditRecipeFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditDriverPath.Properties)).EndInit();
            this.groupBoxUnit.ResumeLayout(false);
            this.groupBoxUnit.PerformLayout();
            this.groupBoxSeriesCustomProperty.ResumeLayout(false);
            this.groupBoxSeriesCustomProperty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditCustomPropertyType.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
