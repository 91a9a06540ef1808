/*
 * A modal dialog for editing one configuration row of the driver dataset: the driver executable
 * path, the recipe file path and a dispense-once flag. Load copies the first row's values into the
 * editors, and the OK click writes them back into that same row. Because the caller's dataset
 * object is held, not copied, the caller sees those edits with no copy-back step. Cancel writes
 * nothing. The two browse buttons open file dialogs seeded with the current text and replace that
 * text only when the user confirms.
 */
using DevExpress.XtraEditors.Controls;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

#nullable disable

namespace Selratia.Dispenser.Driver
{
  public class ConfigurationForm : Selratia.Controls.UI.RootForm
  {
    /// <summary>
    /// Refers to the caller's dataset object itself, so the row changes made in buttonOk_Click
    /// reach the caller directly.
    /// </summary>
    private readonly SollatraDriverDS _configuration = null;
    private DevExpress.XtraEditors.SimpleButton buttonOk;
    private DevExpress.XtraEditors.SimpleButton buttonCancel;
    private System.ComponentModel.Container components = null;
    private DevExpress.XtraEditors.RadioGroup radioGroupDispWorkflow;
    private DevExpress.XtraEditors.GroupControl groupBoxDispensingWorkflow;
    private DevExpress.XtraEditors.GroupControl groupBoxDriverLocation;
    private DevExpress.XtraEditors.ButtonEdit buttonEditDriverPath;
    private DevExpress.XtraEditors.LabelControl label1;
    private DevExpress.XtraEditors.ButtonEdit buttonEditRecipeFile;
    private DevExpress.XtraEditors.LabelControl label3;

    public ConfigurationForm(DataSet configuration) : base()
    {
      // Needed for Windows Form Designer support
      this.InitializeComponent();

      // The dataset must be a SollatraDriverDS; any other type leaves this field null, and Load
      // then throws on first use.
      this._configuration = configuration as SollatraDriverDS;
    }

    private void ConfigurationForm_Load(object sender, System.EventArgs e)
    {
      this.AcceptButton = this.buttonOk;
      // Makes the OK button close the dialog with DialogResult.OK; buttonOk_Click is what saves
      // the edits.
      this.buttonOk.DialogResult = DialogResult.OK;
      this.CancelButton = this.buttonCancel;
      this.buttonCancel.DialogResult = DialogResult.Cancel;

      // Requires the Configuration table to hold at least one row; only row 0 is ever read or
      // written.
      SollatraDriverDS.ConfigurationRow row = this._configuration.Configuration[0];

      this.buttonEditDriverPath.Text = row.SollatraDriverExePath;
      this.buttonEditRecipeFile.Text = row.SollatraDriverFormulaFullPath;
      // Selects the radio item whose value equals the row's boolean flag.
      this.radioGroupDispWorkflow.EditValue = row.DispenseRecipeOnce;
    }

    private void buttonOk_Click(object sender, System.EventArgs e)
    {
      SollatraDriverDS.ConfigurationRow row = this._configuration.Configuration[0];
      row.SollatraDriverExePath = this.buttonEditDriverPath.Text;
      row.SollatraDriverFormulaFullPath = this.buttonEditRecipeFile.Text;
      // Unboxing requires EditValue to hold a bool; null or any other type throws here.
      row.DispenseRecipeOnce = (bool)this.radioGroupDispWorkflow.EditValue;
    }

    private void buttonEditDriverPath_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      // https://learn.microsoft.com/en-us/dotnet/desktop/winforms/controls/how-to-open-and-read-text-files-using-the-openfiledialog-component-in-windows-forms
      OpenFileDialog dialog = new OpenFileDialog();
      // Seeds the dialog with the current path, so it opens on the file already configured.
      dialog.FileName = this.buttonEditDriverPath.Text;
      dialog.InitialDirectory = @"c:\";
      dialog.Filter = "Exe files (*.exe)|*.exe|All files (*.*)|*.*";
      // FilterIndex is one-based, so 2 preselects the all-files filter.
      dialog.FilterIndex = 2;
      // Restores the process's current directory after the dialog closes.
      dialog.RestoreDirectory = true;
      // On cancel the editor keeps its previous text.
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        this.buttonEditDriverPath.Text = dialog.FileName;
      }
    }

    private void buttonEditRecipeFile_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      // A save dialog lets the user name a recipe file that does not exist yet.
      SaveFileDialog dialog = new SaveFileDialog();
      dialog.FileName = this.buttonEditRecipeFile.Text;
      dialog.InitialDirectory = @"c:\";
      dialog.Filter = "Exe files (*.dat)|*.dat|All files (*.*)|*.*";
      dialog.FilterIndex = 2;
      dialog.RestoreDirectory = true;
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        this.buttonEditRecipeFile.Text = dialog.FileName;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components holds designer-created non-control components and may be null.
      if (disposing && this.components != null)
      {
        this.components.Dispose();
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
      buttonOk = new DevExpress.XtraEditors.SimpleButton();
      buttonCancel = new DevExpress.XtraEditors.SimpleButton();
      radioGroupDispWorkflow = new DevExpress.XtraEditors.RadioGroup();
      groupBoxDispensingWorkflow = new DevExpress.XtraEditors.GroupControl();
      groupBoxDriverLocation = new DevExpress.XtraEditors.GroupControl();
      label1 = new DevExpress.XtraEditors.LabelControl();
      buttonEditRecipeFile = new DevExpress.XtraEditors.ButtonEdit();
      label3 = new DevExpress.XtraEditors.LabelControl();
      buttonEditDriverPath = new DevExpress.XtraEditors.ButtonEdit();
      ((System.ComponentModel.ISupportInitialize)radioGroupDispWorkflow.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)groupBoxDispensingWorkflow).BeginInit();
      groupBoxDispensingWorkflow.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)groupBoxDriverLocation).BeginInit();
      groupBoxDriverLocation.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)buttonEditRecipeFile.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)buttonEditDriverPath.Properties).BeginInit();
      SuspendLayout();
      // 
      // buttonOk
      // 
      resources.ApplyResources(buttonOk, "buttonOk");
      buttonOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
      buttonOk.Name = "buttonOk";
      buttonOk.Click += this.buttonOk_Click;
      // 
      // buttonCancel
      // 
      resources.ApplyResources(buttonCancel, "buttonCancel");
      buttonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
      buttonCancel.DialogResult = DialogResult.Cancel;
      buttonCancel.Name = "buttonCancel";
      // 
      // radioGroupDispWorkflow
      // 
      resources.ApplyResources(radioGroupDispWorkflow, "radioGroupDispWorkflow");
      radioGroupDispWorkflow.Name = "radioGroupDispWorkflow";
      radioGroupDispWorkflow.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      radioGroupDispWorkflow.Properties.Items.AddRange([new RadioGroupItem(resources.GetObject("radioGroupDispWorkflow.Properties.Items"), resources.GetString("radioGroupDispWorkflow.Properties.Items1")), new RadioGroupItem(resources.GetObject("radioGroupDispWorkflow.Properties.Items2"), resources.GetString("radioGroupDispWorkflow.Properties.Items3"), (bool)resources.GetObject("radioGroupDispWorkflow.Properties.Items4"))]);
      // 
      // groupBoxDispensingWorkflow
      // 
      resources.ApplyResources(groupBoxDispensingWorkflow, "groupBoxDispensingWorkflow");
      groupBoxDispensingWorkflow.Controls.Add(radioGroupDispWorkflow);
      groupBoxDispensingWorkflow.Name = "groupBoxDispensingWorkflow";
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
      buttonEditRecipeFile.Properties.Buttons.AddRange([new DevExpress.XtraEditors.Controls.EditorButton()]);
      buttonEditRecipeFile.ButtonClick += this.buttonEditRecipeFile_ButtonClick;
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
      buttonEditDriverPath.Properties.Buttons.AddRange([new DevExpress.XtraEditors.Controls.EditorButton()]);
      buttonEditDriverPath.ButtonClick += this.buttonEditDriverPath_ButtonClick;
      // 
      // ConfigurationForm
      // 
      AcceptButton = buttonOk;
      CancelButton = buttonCancel;
      resources.ApplyResources(this, "$this");
      Controls.Add(groupBoxDriverLocation);
      Controls.Add(groupBoxDispensingWorkflow);
      Controls.Add(buttonCancel);
      Controls.Add(buttonOk);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ConfigurationForm";
      ShowInTaskbar = false;
      Load += this.ConfigurationForm_Load;
      ((System.ComponentModel.ISupportInitialize)radioGroupDispWorkflow.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)groupBoxDispensingWorkflow).EndInit();
      groupBoxDispensingWorkflow.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)groupBoxDriverLocation).EndInit();
      groupBoxDriverLocation.ResumeLayout(false);
      groupBoxDriverLocation.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)buttonEditRecipeFile.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)buttonEditDriverPath.Properties).EndInit();
      ResumeLayout(false);

    }
    #endregion
  }
}
