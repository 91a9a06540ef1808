/*
 * A Windows form collects the CxF source file, the target spectrum condition, the root folder name
 * and the standard-or-substrate choice, then hands them to a CxFImport worker. The worker is
 * created once in the constructor and reused for every run. Its ImportProgress event fills the
 * protocol list and, on termination, turns the Import button back on. Starting an import disables
 * Import and enables Cancel, and Cancel only requests a stop through CancelAsync.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Data;
using Selratia.Domain.Constants;
using Selratia.Domain.Localization;
using Selratia.Images;
using Selratia.Framework.SequentialGuids;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using C5;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Legacy.Biz;
namespace Selratia.DataImport.CxFConverter
{
    /// <summary>
    /// Summary description for CxFImportForm.
    /// </summary>
    public class CxFImportForm : RootForm2
    {
        #region Private member variables
        /// <summary>
        /// One worker per form; fields set on it stay in place between runs.
        /// </summary>
        private readonly CxFImport importWorker;
        private readonly Literals literals;
        private IContainer components;
        private ProtocolControl protocolControl;
        private SimpleButton buttonImport;
        private PanelControl panel;
        private LabelControl labelTargetFolder;
        private System.Windows.Forms.TextBox textEditTargetFolder;
        private ButtonEdit buttonEditSourceFile;
        private LabelControl labelSourceFile;
        private SimpleButton buttonCancelImport;
        private GroupControl groupBoxProgress;
        private LabelControl labelTargetSpectrumCondtion;
        private ButtonEdit buttonEditSpectrumCondition;
        private CheckEdit checkEditImportAsSubstrate;
        private CheckEdit checkEditImportAsStandard;
        #endregion

        public CxFImportForm()
        {
            InitializeComponent();
            var images = ImageLoader.Instance;
            this.Icon = images.GetColorantSetIcon();
            literals = Literals.Instance;

            importWorker = new CxFImport();
            importWorker.ImportProgress += new ImportBase.ImportProgressEventHandler(OnImportProgress);
            // Setting Checked raises CheckedChanged, which sets the target folder label for
            // standards.
            checkEditImportAsStandard.Checked = true;
        }

        /// <summary>
        /// Only an OK result stores the file; a cancelled dialog keeps the previous choice.
        /// </summary>
        private void buttonEditSourceFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "CxF file (*.CxF)|*.CxF";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                importWorker.SourceFileName = openFileDialog.FileName;
                buttonEditSourceFile.Text = openFileDialog.FileName;
            }		
        }

        private void buttonEditSpectrumCondition_Click(object sender, EventArgs e)
        {
            // Opens the instrument settings task, then describes the current driver's first
            // conditions row; with no driver, the text stays unchanged.
            UIPManager.StartUserControlsTask("ColibriInstrumentSettingsTask", SequentialGuidCreator.NewGuid());
            var driver = CurrentSpectroDriverHelperClass.GetCurrentDriver();
            if (driver == null) { return; }
            SpectrumConditionsDS.SpectrumConditionsRow row = 
                driver.SpectrumConditions.SpectrumConditions[0];
            // OriginInfo is rebuilt from scratch on each click, so it does not grow. With
            // instrument type "X", step 10, 31 values, specular "S" and aperture "A", it reads "X
            // (10 nm, 31 values, S, A)"; it falls back to Origin when the type is null or empty.
            row.OriginInfo = row.IsInstrumentTypeNull() 
                ? "" : row.InstrumentType;
            if (row.OriginInfo == "") {row.OriginInfo = row.Origin;}
            row.OriginInfo += " (" + row.Step + 
                " nm, " + row.ValuesCount + " values, " +
                row.Specular + ", " + row.Aperture + ")";
            buttonEditSpectrumCondition.Text = row.OriginInfo;
        }

        /// <summary>
        /// Checks the source file, then the spectrum condition text, then the folder name. The
        /// first gap is logged and the buttons stay as they are.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            protocolControl.Clear();
            if (buttonEditSourceFile.Text.Length == 0)
            {
                protocolControl.Append(
                    literals.GetLiteral("SOURCE_FILE_NOT_SPECIFIED"));
                return;
            }
            if (buttonEditSpectrumCondition.Text.Length == 0)
            {
                protocolControl.Append(
                    literals.GetLiteral("TARGET_SPEC_COND_NOT_SELECTED"));
                return;
            }
            
            if (textEditTargetFolder.Text.Length == 0)
            {
                protocolControl.Append(
                    literals.GetLiteral("TARGET_ROOT_FOLDER_NOT_SPECIFIED"));
                return;
            }
            importWorker.RootFolderName = textEditTargetFolder.Text;
           
            buttonImport.Enabled = false;
            buttonCancelImport.Enabled = true;

            // The conditions are read again from the current driver here; the button text only
            // served as the non-empty check.
            importWorker.SpectrumConditions = new SpectrumConditionsBO(
                CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions.SpectrumConditions);
            SAMPLE_TYPE sampleType = SAMPLE_TYPE.Standard;
            if (this.checkEditImportAsSubstrate.Checked)
            {
                sampleType = SAMPLE_TYPE.SUBSTRATE;
            }
            importWorker.SampleType = sampleType;
            importWorker.Import();
        }

        private void buttonCancelImport_Click(object sender, EventArgs e)
        {
            // The worker checks for cancellation only after reading the file. Import is re-enabled
            // by the terminating progress message, not here.
            importWorker.CancelAsync();
            this.buttonCancelImport.Enabled = false;
        }

        /// <summary>
        /// Append false overwrites the last protocol line instead of adding one.
        /// </summary>
        private void OnImportProgress(object sender, ImportProgressEventArgs eventArgs)
        {
            if (eventArgs.Append)
            {
                protocolControl.Append(eventArgs.Message);
            }
            else
            {
                protocolControl.ReplaceLast(eventArgs.Message);
            }
            if (eventArgs.Terminated)
            {
                buttonImport.Enabled = true;
            }
        }

        private void checkEditImportAsStandard_CheckedChanged(object sender, EventArgs e)
        {
            labelTargetFolder.Text =
                string.Format(LiteralsResx.Target0Folder,
                              CustomizedLiterals.Standards);
        }

        /// <summary>
        /// Both radio handlers rewrite the same label, so the text follows whichever one ran last.
        /// </summary>
        private void checkEditImportAsSubstrate_CheckedChanged(object sender, EventArgs e)
        {
            labelTargetFolder.Text =
                this.literals.GetLiteral("TARGET_SUBSTRATE_FOLDER");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Both check edits use radio style in group 1, so they exclude each other. The spectrum
        /// condition editor is read-only with its text editor hidden, so it can only be set through
        /// its Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CxFImportForm));
            this.buttonImport = new SimpleButton();
            this.panel = new PanelControl();
            this.labelTargetSpectrumCondtion = new LabelControl();
            this.buttonEditSpectrumCondition = new ButtonEdit();
            this.buttonCancelImport = new SimpleButton();
            this.labelSourceFile = new LabelControl();
            this.buttonEditSourceFile = new ButtonEdit();
            this.textEditTargetFolder = new System.Windows.Forms.TextBox();
            this.labelTargetFolder = new LabelControl();
            this.groupBoxProgress = new GroupControl();
            this.protocolControl = new ProtocolControl();
            this.checkEditImportAsStandard = new CheckEdit();
            this.checkEditImportAsSubstrate = new CheckEdit();
            ((ISupportInitialize)(this.panel)).BeginInit();
            this.panel.SuspendLayout();
            ((ISupportInitialize)(this.buttonEditSpectrumCondition.Properties)).BeginInit();
            ((ISupportInitialize)(this.buttonEditSourceFile.Properties)).BeginInit();
            ((ISupportInitialize)(this.groupBoxProgress)).BeginInit();
            this.groupBoxProgress.SuspendLayout();
            ((ISupportInitialize)(this.checkEditImportAsStandard.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkEditImportAsSubstrate.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Click += new EventHandler(this.buttonImport_Click);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.checkEditImportAsSubstrate);
            this.panel.Controls.Add(this.checkEditImportAsStandard);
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
            // labelTargetSpectrumCondtion
            // 
            resources.ApplyResources(this.labelTargetSpectrumCondtion, "labelTargetSpectrumCondtion");
            this.labelTargetSpectrumCondtion.Name = "labelTargetSpectrumCondtion";
            // 
            // buttonEditSpectrumCondition
            // 
            resources.ApplyResources(this.buttonEditSpectrumCondition, "buttonEditSpectrumCondition");
            this.buttonEditSpectrumCondition.Name = "buttonEditSpectrumCondition";
            this.buttonEditSpectrumCondition.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton()});
            this.buttonEditSpectrumCondition.Properties.ReadOnly = true;
            this.buttonEditSpectrumCondition.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            this.buttonEditSpectrumCondition.Click += new EventHandler(this.buttonEditSpectrumCondition_Click);
            // 
            // buttonCancelImport
            // 
            resources.ApplyResources(this.buttonCancelImport, "buttonCancelImport");
            this.buttonCancelImport.Name = "buttonCancelImport";
            this.buttonCancelImport.Click += new EventHandler(this.buttonCancelImport_Click);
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
            this.buttonEditSourceFile.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton()});
            this.buttonEditSourceFile.Properties.ReadOnly = true;
            this.buttonEditSourceFile.ButtonClick += new ButtonPressedEventHandler(this.buttonEditSourceFile_ButtonClick);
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
            // checkEditImportAsStandard
            // 
            resources.ApplyResources(this.checkEditImportAsStandard, "checkEditImportAsStandard");
            this.checkEditImportAsStandard.Name = "checkEditImportAsStandard";
            this.checkEditImportAsStandard.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption1");
            this.checkEditImportAsStandard.Properties.CheckStyle = CheckStyles.Radio;
            this.checkEditImportAsStandard.Properties.RadioGroupIndex = 1;
            this.checkEditImportAsStandard.CheckedChanged += new EventHandler(this.checkEditImportAsStandard_CheckedChanged);
            // 
            // checkEditImportAsSubstrate
            // 
            resources.ApplyResources(this.checkEditImportAsSubstrate, "checkEditImportAsSubstrate");
            this.checkEditImportAsSubstrate.Name = "checkEditImportAsSubstrate";
            this.checkEditImportAsSubstrate.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
            this.checkEditImportAsSubstrate.Properties.CheckStyle = CheckStyles.Radio;
            this.checkEditImportAsSubstrate.Properties.RadioGroupIndex = 1;
            this.checkEditImportAsSubstrate.TabStop = false;
            this.checkEditImportAsSubstrate.CheckedChanged += new EventHandler(this.checkEditImportAsSubstrate_CheckedChanged);
            // 
            // CxFImportForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxProgress);
            this.Controls.Add(this.panel);
            this.Name = "CxFImportForm";
            ((ISupportInitialize)(this.panel)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            ((ISupportInitialize)(this.buttonEditSpectrumCondition.Properties)).EndInit();
            ((ISupportInitialize)(this.buttonEditSourceFile.Properties)).EndInit();
            ((ISupportInitialize)(this.groupBoxProgress)).EndInit();
            this.groupBoxProgress.ResumeLayout(false);
            ((ISupportInitialize)(this.checkEditImportAsStandard.Properties)).EndInit();
            ((ISupportInitialize)(this.checkEditImportAsSubstrate.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
