/*
 * This Windows Forms dialog collects the settings for importing QTX data and passes them to a
 * QTXImport worker, which runs the import. The constructor creates the worker, subscribes to its
 * progress event and shows a summary of the current spectrometer driver's spectrum conditions. The
 * browse handlers write the chosen file, folder or mapping file into the worker.
 * buttonImport_Click checks the inputs, copies the remaining options onto the worker and calls
 * Import. Worker messages come back through OnImportProgress into the protocol control, and the
 * subscription is removed when the form closes.
 */
using System;
using System.Windows.Forms;
using Selratia.Framework.SequentialGuids;
using Selratia.Biz.Datasets;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Localization.Abstractions;
using Selratia.Images;
using Selratia.Controls.UI;
using Selratia.Domain.Localization;
using DevExpress.XtraEditors.Controls;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;
using Selratia.BusinessObject;

namespace Selratia.DataImport.QTXConverter
{
  /// <summary>
  /// Import form of QTX format files
  /// </summary>
  public class QTXImportForm : RootForm2
  {
    /// <summary>
    /// All import settings are held on this one worker, which every handler shares; it is readonly
    /// so the handler subscribed in the constructor is the same one removed in
    /// QTXImportForm_FormClosed.
    /// </summary>
    readonly private QTXImport importWorker;

    private System.ComponentModel.IContainer components;

    #region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    public QTXImportForm()
    {
      // This must run before any control is touched below, because the control fields are assigned
      // only inside InitializeComponent.
      InitializeComponent();

      var imageLoader = ImageLoader.Instance;
      this.Icon = imageLoader.GetColorantSetIcon();

      this.importWorker = new QTXImport();
      // OnImportProgress is the only path by which the worker's messages and its completion reach
      // the form.
      importWorker.ImportProgress += new ImportBase.ImportProgressEventHandler(this.OnImportProgress);

      this.checkEditConvertSpectrumFormat.Checked = false;

      // These values select the radio items whose EditValue is 2 and 0; buttonImport_Click later
      // casts them to IMPORT_FILTER and IMPORT_MODE.
      this.radioGroupType.EditValue = 2;
      this.radioGroupCustomProperties.EditValue = 0;

      // With no current driver, the null-conditional yields null and the spectrum condition box
      // keeps its designer text.
      SpectrumConditionsDS spectrumConditionsDataset = CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;

      if (spectrumConditionsDataset != null)
      {
        // Only the first row of the conditions table is read and updated.
        SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsDatasetRow = spectrumConditionsDataset.SpectrumConditions[0];

        // OriginInfo is written back into the driver's row. It is InstrumentType, or Origin when
        // InstrumentType is null or empty, followed by the details; e.g. Origin "A", Step 10,
        // ValuesCount 31 gives "A (10 nm, 31 values, " then Specular, Aperture and ")".
        spectrumConditionsDatasetRow.OriginInfo = spectrumConditionsDatasetRow.IsInstrumentTypeNull() ? "" : spectrumConditionsDatasetRow.InstrumentType;
        if (spectrumConditionsDatasetRow.OriginInfo == "")
          spectrumConditionsDatasetRow.OriginInfo = spectrumConditionsDatasetRow.Origin;
        spectrumConditionsDatasetRow.OriginInfo += " (" + spectrumConditionsDatasetRow.Step.ToString() + " nm, "
          + spectrumConditionsDatasetRow.ValuesCount.ToString() + " values, "
          + spectrumConditionsDatasetRow.Specular + ", "
          + spectrumConditionsDatasetRow.Aperture + ")";

        // buttonImport_Click rejects the import when this text is empty, unless the
        // custom-properties value is 2.
        this.buttonEditSpectrumCondition.Text = spectrumConditionsDatasetRow.OriginInfo;
      }

      this.checkEditConvertSpectrumFormat.Checked = true;
      this.checkEditForceOverBlackSpectrumSimulation.Checked = true;
      this.checkEditSelveraToolsCompatibility.Visible = false;
    }

    #endregion

    #region Event Handlers - Controls

    /// <summary>
    /// Handles events raised when the search button is clicked.
    /// </summary>
    private void buttonEditSourceFile_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      // The filter limits the dialog to .qtx files, and RestoreDirectory puts the process's
      // current directory back after the dialog closes.
      OpenFileDialog openFileDialog = new OpenFileDialog();
      openFileDialog.Filter = "QTX file (*.qtx)|*.qtx";

      openFileDialog.FilterIndex = 1;

      openFileDialog.RestoreDirectory = true;
      if (openFileDialog.ShowDialog() == DialogResult.OK)
      {
        // The value set here is provisional, because buttonImport_Click overwrites SourceFileName
        // with the text of the active source box.
        this.importWorker.SourceFileName = openFileDialog.FileName;
        this.buttonEditSourceFile.Text = openFileDialog.FileName;
      }
    }

    private void buttonEditSpectrumCondition_Click(object sender, EventArgs e)
    {
      // After the instrument settings task is started, the driver's conditions are read again so
      // the summary shows the current settings.
      UIPManager.StartUserControlsTask(
              "ColibriInstrumentSettingsTask", SequentialGuidCreator.NewGuid());
      // The summary is built the same way as in the constructor; change both together if its
      // format changes.
      SpectrumConditionsDS spectrumConditionsDataset = CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;


      if (spectrumConditionsDataset != null)
      {
        SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsDatasetRow = spectrumConditionsDataset.SpectrumConditions[0];
        spectrumConditionsDatasetRow.OriginInfo = spectrumConditionsDatasetRow.IsInstrumentTypeNull() ? "" : spectrumConditionsDatasetRow.InstrumentType;
        if (spectrumConditionsDatasetRow.OriginInfo == "")
          spectrumConditionsDatasetRow.OriginInfo = spectrumConditionsDatasetRow.Origin;
        spectrumConditionsDatasetRow.OriginInfo += " (" + spectrumConditionsDatasetRow.Step.ToString() + " nm, "
          + spectrumConditionsDatasetRow.ValuesCount.ToString() + " values, "
          + spectrumConditionsDatasetRow.Specular + ", "
          + spectrumConditionsDatasetRow.Aperture + ")";

        this.buttonEditSpectrumCondition.Text = spectrumConditionsDatasetRow.OriginInfo;

      }
    }

    private void buttonImport_Click(object sender, EventArgs e)
    {
      // Each run starts with an empty log, so earlier messages do not mix with new ones.
      this.protocolControl.Clear();

      // The source box matching the selected file or folder mode holds the path; it is written into
      // importWorker.SourceFileName, and IsSourceAFolder decides how the worker reads it.
      string sourcePath = this.radioGroupFileOrFolder.SelectedIndex == 1 ? this.buttonEditSourceFolder.Text : this.buttonEditSourceFile.Text;
      // This flag is set before validation, so it stays updated even when a check below returns
      // early.
      this.importWorker.IsSourceAFolder = this.radioGroupFileOrFolder.SelectedIndex == 1;
      if (sourcePath.Length == 0)
      {
        this.protocolControl.Append(LiteralsResx.SOURCE_FILE_NOT_SPECIFIED);
        return;
      }

      // A custom-properties value of 2 removes the need for a target spectrum condition and target
      // folder.
      if (this.buttonEditSpectrumCondition.Text.Length == 0 && (int)this.radioGroupCustomProperties.EditValue != 2)
      {
        this.protocolControl.Append(LiteralsResx.TARGET_SPEC_COND_NOT_SELECTED);
        return;
      }

      if (this.textEditTargetFolder.Text.Length == 0 && (int)this.radioGroupCustomProperties.EditValue != 2)
      {
        this.protocolControl.Append(LiteralsResx.TARGET_ROOT_FOLDER_NOT_SPECIFIED);
        return;
      }

      // Any mode except ImportWithoutCustomProperties needs a mapping file. The worker's
      // MappingFilePath is set only by buttonEditMappingFile_ButtonClick; this check looks only at
      // the box text.
      if ((int)this.radioGroupCustomProperties.EditValue != (int)QTXImport.IMPORT_MODE.ImportWithoutCustomProperties &&
        this.buttonEditMappingFile.Text.Equals(""))
      {
        this.protocolControl.Append(LiteralsResx.NO_MAPPING_FILE_DEFINED);
        return;
      }

      this.importWorker.SourceFileName = sourcePath;
      this.importWorker.RootFolderName = this.textEditTargetFolder.Text;

      // The import button stays disabled until OnImportProgress receives a terminated event.
      this.buttonImport.Enabled = false;
      this.buttonCancelImport.Enabled = true;
     
      // The business object is rebuilt from the driver's table on every import, so it includes the
      // OriginInfo written into the row by the handlers above.
      SpectrumConditionsBO spectrumConditionsBO = new SpectrumConditionsBO((System.Data.DataTable)CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions.SpectrumConditions);
      this.importWorker.SpectrumConditions = spectrumConditionsBO;

      // A value that matches no case leaves ImportFilter at whatever it held before.
      switch ((int)this.radioGroupType.EditValue)
      {
        case (int)QTXImport.IMPORT_FILTER.Standards:
          this.importWorker.ImportFilter = QTXImport.IMPORT_FILTER.Standards;
          break;
        case (int)QTXImport.IMPORT_FILTER.Batches:
          this.importWorker.ImportFilter = QTXImport.IMPORT_FILTER.Batches;
          break;
        case (int)QTXImport.IMPORT_FILTER.StandardsBatches:
          this.importWorker.ImportFilter = QTXImport.IMPORT_FILTER.StandardsBatches;
          break;
      }

      // As with the filter, an unmatched value keeps the previous ImportMode.
      switch ((int)this.radioGroupCustomProperties.EditValue)
      {
        case (int)QTXImport.IMPORT_MODE.ImportWithoutCustomProperties:
          this.importWorker.ImportMode = QTXImport.IMPORT_MODE.ImportWithoutCustomProperties;
          break;
        case (int)QTXImport.IMPORT_MODE.ImportWithCustomProperties:
          this.importWorker.ImportMode = QTXImport.IMPORT_MODE.ImportWithCustomProperties;
          break;
        case (int)QTXImport.IMPORT_MODE.ImportUpdateCustomProperties:
          this.importWorker.ImportMode = QTXImport.IMPORT_MODE.ImportUpdateCustomProperties;
          break;
      }

      this.importWorker.ConvertSpectrum = this.checkEditConvertSpectrumFormat.Checked;
      this.importWorker.ForceOverBlackSpectrumSimulation = this.checkEditForceOverBlackSpectrumSimulation.Checked;

      // Messages and completion are reported back through the ImportProgress event.
      this.importWorker.Import();
    }

    private void buttonCancelImport_Click(object sender, EventArgs e)
    {
      // Cancellation is only requested here; the import button is re-enabled when the worker sends
      // a terminated event.
      this.importWorker.CancelAsync();
      this.buttonCancelImport.Enabled = false;
    }

    /// <summary>
    /// Handles the progress event from the target importer interface.
    ///
    /// Receives a EventArgs Class that contains information about the current progression.
    /// </summary>
    private void OnImportProgress(object sender, ImportProgressEventArgs eventArgs)
    {
      // When Append is false, the last log line is replaced, so the worker can update one status
      // line in place instead of adding a new one.
      if (eventArgs.Append)
        this.protocolControl.Append(eventArgs.Message);
      else
        this.protocolControl.ReplaceLast(eventArgs.Message);

      // Termination re-enables the import button, so the user can start another run.
      if (eventArgs.Terminated)
        this.buttonImport.Enabled = true;
    }

    private void buttonEditMappingFile_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      OpenFileDialog openFileDialog = new OpenFileDialog();
      // The filter string comes from the localized resources.
      openFileDialog.Filter = LiteralsResx.ALL_FILE_OR_TEXT_FILES;

      openFileDialog.FilterIndex = 1;

      openFileDialog.RestoreDirectory = true;
      if (openFileDialog.ShowDialog() == DialogResult.OK)
      {
        // This is the only place the worker's mapping path is assigned.
        this.importWorker.MappingFilePath = openFileDialog.FileName;
        this.buttonEditMappingFile.Text = openFileDialog.FileName;
      }

    }

    private void radioGroupCustomProperties_SelectedIndexChanged(object sender, EventArgs e)
    {
      // EditValue is cast directly to IMPORT_MODE, so the radio item values must match the enum's
      // numbers. In update mode the spectrum condition and conversion controls are disabled,
      // because that mode changes only custom properties.
      switch ((QTXImport.IMPORT_MODE)this.radioGroupCustomProperties.EditValue)
      {
        case QTXImport.IMPORT_MODE.ImportWithoutCustomProperties:
          {
            this.labelControlMappingFile.Enabled = false;
            this.buttonEditMappingFile.Enabled = false;
            // Both import modes give the button the Import0 caption, formatted with the customized
            // Standards literal.
            this.buttonImport.Text = string.Format(LiteralsResx.Import0, CustomizedLiterals.Standards);
            this.buttonEditSpectrumCondition.Enabled = true;
            this.labelTargetSpectrumCondtion.Enabled = true;
            this.checkEditConvertSpectrumFormat.Enabled = true;
            break;
          }
        case QTXImport.IMPORT_MODE.ImportWithCustomProperties:
          {
            this.labelControlMappingFile.Enabled = true;
            this.buttonEditMappingFile.Enabled = true;
            this.buttonImport.Text = string.Format(LiteralsResx.Import0, CustomizedLiterals.Standards);
            this.buttonEditSpectrumCondition.Enabled = true;
            this.labelTargetSpectrumCondtion.Enabled = true;
            this.checkEditConvertSpectrumFormat.Enabled = true;
            break;
          }
        case QTXImport.IMPORT_MODE.ImportUpdateCustomProperties:
          {
            this.labelControlMappingFile.Enabled = true;
            this.buttonEditMappingFile.Enabled = true;
            this.buttonImport.Text = LiteralsResx.IMPORT_UPDATE_CUSTOM_PROPERTIES;
            this.buttonEditSpectrumCondition.Enabled = false;
            this.labelTargetSpectrumCondtion.Enabled = false;
            this.checkEditConvertSpectrumFormat.Enabled = false;
            break;
          }
      }

    }

    private void QTXImportForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Unsubscribing stops the worker from calling OnImportProgress on a closed form.
      importWorker.ImportProgress -= OnImportProgress;
    }

    private void buttonEditSourceFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      FolderBrowserDialog openFolderDialog = new FolderBrowserDialog();
      // The folder dialog starts at the source file box's path when that box is not empty.
      if (!String.IsNullOrEmpty(this.buttonEditSourceFile.Text))
      {
        openFolderDialog.SelectedPath = this.buttonEditSourceFile.Text;
      }
      openFolderDialog.ShowNewFolderButton = false;
      if (openFolderDialog.ShowDialog() == DialogResult.OK)
      {
        // As with the file browser, buttonImport_Click rewrites SourceFileName from the box text
        // when the import starts.
        this.importWorker.SourceFileName = openFolderDialog.SelectedPath;
        this.buttonEditSourceFolder.Text = openFolderDialog.SelectedPath;
      }
    }

    private void radioGroupFileOrFolder_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Index 0 is file mode and index 1 is folder mode; any other index changes nothing.
      if (this.radioGroupFileOrFolder.SelectedIndex == 0)
      {  // file
        this.buttonEditSourceFile.Visible = true;
        this.buttonEditSourceFolder.Visible = false;
        this.labelSourceFile.Text = "QTX Source File :";
        this.importWorker.IsSourceAFolder = false;
      }
      else
      if (this.radioGroupFileOrFolder.SelectedIndex == 1)
      {  // folder
        this.buttonEditSourceFile.Visible = false;
        this.buttonEditSourceFolder.Visible = true;
        this.labelSourceFile.Text = "QTX Source Folder :";
        this.importWorker.IsSourceAFolder = true;
      }
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The designer's container is released only on an explicit Dispose, not during finalization.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(QTXImportForm));
      this.buttonImport = new DevExpress.XtraEditors.SimpleButton();
      this.panel = new DevExpress.XtraEditors.PanelControl();
      this.buttonEditSourceFolder = new DevExpress.XtraEditors.ButtonEdit();
      this.labelControlSource = new DevExpress.XtraEditors.LabelControl();
      this.radioGroupFileOrFolder = new DevExpress.XtraEditors.RadioGroup();
      this.radioGroupCustomProperties = new DevExpress.XtraEditors.RadioGroup();
      this.buttonEditMappingFile = new DevExpress.XtraEditors.ButtonEdit();
      this.labelControlMappingFile = new DevExpress.XtraEditors.LabelControl();
      this.radioGroupType = new DevExpress.XtraEditors.RadioGroup();
      this.checkEditConvertSpectrumFormat = new DevExpress.XtraEditors.CheckEdit();
      this.checkEditForceOverBlackSpectrumSimulation = new DevExpress.XtraEditors.CheckEdit();
      this.labelTargetSpectrumCondtion = new DevExpress.XtraEditors.LabelControl();
      this.buttonEditSpectrumCondition = new DevExpress.XtraEditors.ButtonEdit();
      this.buttonCancelImport = new DevExpress.XtraEditors.SimpleButton();
      this.labelSourceFile = new DevExpress.XtraEditors.LabelControl();
      this.buttonEditSourceFile = new DevExpress.XtraEditors.ButtonEdit();
      this.textEditTargetFolder = new DevExpress.XtraEditors.TextEdit();
      this.labelTargetFolder = new DevExpress.XtraEditors.LabelControl();
      this.groupBoxProgress = new DevExpress.XtraEditors.GroupControl();
      this.protocolControl = new ProtocolControl();
      this.checkEditSelveraToolsCompatibility = new DevExpress.XtraEditors.CheckEdit();
      ((System.ComponentModel.ISupportInitialize)(this.panel)).BeginInit();
      this.panel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFolder.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupFileOrFolder.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupCustomProperties.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.buttonEditMappingFile.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupType.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditConvertSpectrumFormat.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditForceOverBlackSpectrumSimulation.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.buttonEditSpectrumCondition.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditTargetFolder.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxProgress)).BeginInit();
      this.groupBoxProgress.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditSelveraToolsCompatibility.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // buttonImport
      // 
      resources.ApplyResources(this.buttonImport, "buttonImport");
      this.buttonImport.Name = "buttonImport";
      this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
      // 
      // panel
      // 
      this.panel.Controls.Add(this.checkEditSelveraToolsCompatibility);
      this.panel.Controls.Add(this.buttonEditSourceFolder);
      this.panel.Controls.Add(this.labelControlSource);
      this.panel.Controls.Add(this.radioGroupFileOrFolder);
      this.panel.Controls.Add(this.radioGroupCustomProperties);
      this.panel.Controls.Add(this.buttonEditMappingFile);
      this.panel.Controls.Add(this.labelControlMappingFile);
      this.panel.Controls.Add(this.radioGroupType);
      this.panel.Controls.Add(this.checkEditConvertSpectrumFormat);
      this.panel.Controls.Add(this.checkEditForceOverBlackSpectrumSimulation);
      this.panel.Controls.Add(this.labelTargetSpectrumCondtion);
      this.panel.Controls.Add(this.buttonEditSpectrumCondition);
      this.panel.Controls.Add(this.buttonCancelImport);
      this.panel.Controls.Add(this.labelSourceFile);
      this.panel.Controls.Add(this.buttonEditSourceFile);
      this.panel.Controls.Add(this.textEditTargetFolder);
      this.panel.Controls.Add(this.buttonImport);
      this.panel.Controls.Add(this.labelTargetFolder);
      resources.ApplyResources(this.panel, "panel");
      this.panel.Name = "panel";
      // 
      // buttonEditSourceFolder
      // 
      resources.ApplyResources(this.buttonEditSourceFolder, "buttonEditSourceFolder");
      this.buttonEditSourceFolder.Name = "buttonEditSourceFolder";
      this.buttonEditSourceFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.buttonEditSourceFolder.Properties.ReadOnly = true;
      this.buttonEditSourceFolder.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditSourceFolder_ButtonClick);
      // 
      // labelControlSource
      // 
      resources.ApplyResources(this.labelControlSource, "labelControlSource");
      this.labelControlSource.Name = "labelControlSource";
      // 
      // radioGroupFileOrFolder
      // 
      resources.ApplyResources(this.radioGroupFileOrFolder, "radioGroupFileOrFolder");
      this.radioGroupFileOrFolder.Name = "radioGroupFileOrFolder";
      this.radioGroupFileOrFolder.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem((object)resources.GetObject("radioGroupFileOrFolder.Properties.Items"), resources.GetString("radioGroupFileOrFolder.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupFileOrFolder.Properties.Items2"), resources.GetString("radioGroupFileOrFolder.Properties.Items3"))});
      this.radioGroupFileOrFolder.SelectedIndexChanged += new System.EventHandler(this.radioGroupFileOrFolder_SelectedIndexChanged);
      // 
      // radioGroupCustomProperties
      // 
      resources.ApplyResources(this.radioGroupCustomProperties, "radioGroupCustomProperties");
      this.radioGroupCustomProperties.Name = "radioGroupCustomProperties";
      this.radioGroupCustomProperties.Properties.Appearance.Options.UseTextOptions = true;
      this.radioGroupCustomProperties.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this.radioGroupCustomProperties.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupCustomProperties.Properties.Items"), resources.GetString("radioGroupCustomProperties.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupCustomProperties.Properties.Items2"), resources.GetString("radioGroupCustomProperties.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupCustomProperties.Properties.Items4"), resources.GetString("radioGroupCustomProperties.Properties.Items5"))});
      this.radioGroupCustomProperties.SelectedIndexChanged += new System.EventHandler(this.radioGroupCustomProperties_SelectedIndexChanged);
      // 
      // buttonEditMappingFile
      // 
      resources.ApplyResources(this.buttonEditMappingFile, "buttonEditMappingFile");
      this.buttonEditMappingFile.Name = "buttonEditMappingFile";
      this.buttonEditMappingFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.buttonEditMappingFile.Properties.ReadOnly = true;
      this.buttonEditMappingFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditMappingFile_ButtonClick);
      // 
      // labelControlMappingFile
      // 
      resources.ApplyResources(this.labelControlMappingFile, "labelControlMappingFile");
      this.labelControlMappingFile.Name = "labelControlMappingFile";
      // 
      // radioGroupType
      // 
      resources.ApplyResources(this.radioGroupType, "radioGroupType");
      this.radioGroupType.Name = "radioGroupType";
      this.radioGroupType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupType.Properties.Items"), resources.GetString("radioGroupType.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupType.Properties.Items2"), resources.GetString("radioGroupType.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupType.Properties.Items4"), resources.GetString("radioGroupType.Properties.Items5"))});
      // 
      // checkEditConvertSpectrumFormat
      // 
      resources.ApplyResources(this.checkEditConvertSpectrumFormat, "checkEditConvertSpectrumFormat");
      this.checkEditConvertSpectrumFormat.Name = "checkEditConvertSpectrumFormat";
      this.checkEditConvertSpectrumFormat.Properties.Caption = resources.GetString("checkEditConvertSpectrumFormat.Properties.Caption");
      // 
      // checkEditForceOverBlackSpectrumSimulation
      // 
      resources.ApplyResources(this.checkEditForceOverBlackSpectrumSimulation, "checkEditForceOverBlackSpectrumSimulation");
      this.checkEditForceOverBlackSpectrumSimulation.Name = "checkEditForceOverBlackSpectrumSimulation";
      this.checkEditForceOverBlackSpectrumSimulation.Properties.Caption = resources.GetString("checkEditForceOverBlackSpectrumSimulation.Properties.Caption");
      // 
      // labelTargetSpectrumCondtion
      // 
      resources.ApplyResources(this.labelTargetSpectrumCondtion, "labelTargetSpectrumCondtion");
      this.labelTargetSpectrumCondtion.Name = "labelTargetSpectrumCondtion";
      // 
      // buttonEditSpectrumCondition
      // 
      resources.ApplyResources(this.buttonEditSpectrumCondition, "buttonEditSpectrumCondition");
      this.buttonEditSpectrumCondition.Name = "buttonEditSpectrumCondition";
      this.buttonEditSpectrumCondition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.buttonEditSpectrumCondition.Properties.ReadOnly = true;
      this.buttonEditSpectrumCondition.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      this.buttonEditSpectrumCondition.Click += new System.EventHandler(this.buttonEditSpectrumCondition_Click);

      // 
      // buttonCancelImport
      // 
      resources.ApplyResources(this.buttonCancelImport, "buttonCancelImport");
      this.buttonCancelImport.Name = "buttonCancelImport";
      this.buttonCancelImport.Click += new System.EventHandler(this.buttonCancelImport_Click);
      // 
      // labelSourceFile
      // 
      resources.ApplyResources(this.labelSourceFile, "labelSourceFile");
      this.labelSourceFile.Name = "labelSourceFile";
      // 
      // buttonEditSourceFile
      // 
      resources.ApplyResources(this.buttonEditSourceFile, "buttonEditSourceFile");
      this.buttonEditSourceFile.Name = "buttonEditSourceFile";
      this.buttonEditSourceFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.buttonEditSourceFile.Properties.ReadOnly = true;
      this.buttonEditSourceFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditSourceFile_ButtonClick);
      // 
      // textEditTargetFolder
      // 
      resources.ApplyResources(this.textEditTargetFolder, "textEditTargetFolder");
      this.textEditTargetFolder.Name = "textEditTargetFolder";
      // 
      // labelTargetFolder
      // 
      resources.ApplyResources(this.labelTargetFolder, "labelTargetFolder");
      this.labelTargetFolder.Name = "labelTargetFolder";
      // 
      // groupBoxProgress
      // 
      this.groupBoxProgress.Controls.Add(this.protocolControl);
      resources.ApplyResources(this.groupBoxProgress, "groupBoxProgress");
      this.groupBoxProgress.Name = "groupBoxProgress";
      // 
      // protocolControl
      // 
      resources.ApplyResources(this.protocolControl, "protocolControl");
      this.protocolControl.Name = "protocolControl";
      // 
      // checkEditSelveraToolsCompatibility
      // 
      resources.ApplyResources(this.checkEditSelveraToolsCompatibility, "checkEditSelveraToolsCompatibility");
      this.checkEditSelveraToolsCompatibility.Name = "checkEditSelveraToolsCompatibility";
      this.checkEditSelveraToolsCompatibility.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
      // 
      // QTXImportForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.groupBoxProgress);
      this.Controls.Add(this.panel);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "QTXImportForm";
      this.ShowInTaskbar = false;
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.QTXImportForm_FormClosed);
      ((System.ComponentModel.ISupportInitialize)(this.panel)).EndInit();
      this.panel.ResumeLayout(false);
      this.panel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFolder.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupFileOrFolder.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupCustomProperties.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.buttonEditMappingFile.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupType.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditConvertSpectrumFormat.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditForceOverBlackSpectrumSimulation.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.buttonEditSpectrumCondition.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditTargetFolder.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxProgress)).EndInit();
      this.groupBoxProgress.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.checkEditSelveraToolsCompatibility.Properties)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// These controls are created and configured in InitializeComponent; which of the two source
    /// boxes is visible is switched by radioGroupFileOrFolder_SelectedIndexChanged.
    /// </summary>
    private DevExpress.XtraEditors.SimpleButton buttonImport;
    private DevExpress.XtraEditors.PanelControl panel;
    private DevExpress.XtraEditors.LabelControl labelTargetFolder;
    private DevExpress.XtraEditors.TextEdit textEditTargetFolder;
    private DevExpress.XtraEditors.ButtonEdit buttonEditSourceFile;
    private DevExpress.XtraEditors.LabelControl labelSourceFile;
    private DevExpress.XtraEditors.SimpleButton buttonCancelImport;
    private DevExpress.XtraEditors.GroupControl groupBoxProgress;
    /// <summary>
    /// This log receives the validation messages from buttonImport_Click and every worker progress
    /// message.
    /// </summary>
    private ProtocolControl protocolControl;
    private DevExpress.XtraEditors.LabelControl labelTargetSpectrumCondtion;
    private DevExpress.XtraEditors.ButtonEdit buttonEditSpectrumCondition;
    private DevExpress.XtraEditors.CheckEdit checkEditConvertSpectrumFormat;
    private DevExpress.XtraEditors.CheckEdit checkEditForceOverBlackSpectrumSimulation;
    private DevExpress.XtraEditors.RadioGroup radioGroupType;
    private DevExpress.XtraEditors.ButtonEdit buttonEditMappingFile;
    private DevExpress.XtraEditors.LabelControl labelControlMappingFile;
    private DevExpress.XtraEditors.RadioGroup radioGroupCustomProperties;
    private DevExpress.XtraEditors.LabelControl labelControlSource;
    private DevExpress.XtraEditors.RadioGroup radioGroupFileOrFolder;
    private DevExpress.XtraEditors.ButtonEdit buttonEditSourceFolder;
    /// <summary>
    /// The constructor hides this check box.
    /// </summary>
    private DevExpress.XtraEditors.CheckEdit checkEditSelveraToolsCompatibility;
  }
}
