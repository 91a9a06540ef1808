/*
 * Provides a dialog that collects an .rfl or .lrf source file, a recipe root folder, a naming
 * convention and a spectrum-conversion flag, then hands them to one LargoStandardImport worker and
 * starts it. The worker's progress events write to the protocol control, and an event marked
 * Terminated re-enables the import button. The label for spectrum conditions shows the current
 * spectrometer driver's first condition row. The constructor fills it and the spectrum-conditions
 * button refreshes it. With no driver, both show a warning instead.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;

using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Controls.UI;
using Selratia.Services;
using Selratia.Framework.SequentialGuids;
using Selratia.Images;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using DevExpress.XtraEditors.Controls;

namespace Selratia.DataImport.LargoMatchConverter
{
    /// <summary>
    /// Windowsform to read the rfl or lrf file and to convert the format for spectral curves to C12.net.
    /// </summary>
    public class LargoStandardImportForm : RootForm2
    {

		#region VSS-keyword
		/// <summary>
		/// VSS keyword for the source save intrinsic
		/// </summary>
		public static string VssID="$Id: LargoMatchImportForm.cs 3023 2008-05-06 07:27:16Z devuser $";
		#endregion

        #region EDITOR

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Delegate kept in a field and attached to the worker's ImportProgress event in the
        /// constructor.
        /// </summary>
        private readonly ImportBase.ImportProgressEventHandler onImportProgress;
        private ProtocolControl protocolControl;
        private DevExpress.XtraEditors.SimpleButton buttonImportRecipes;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Label labelRecipeFolder;
        private System.Windows.Forms.TextBox textBoxRecipeFolder;
        private DevExpress.XtraEditors.ButtonEdit buttonEditSourceFile;
        private System.Windows.Forms.Label labelAccuShadeDB;
        private DevExpress.XtraEditors.SimpleButton buttonCancelImport;
        /// <summary>
        /// A single worker is created per form and reused for every import started from it.
        /// </summary>
        private readonly LargoStandardImport importWorker;
        private System.Windows.Forms.GroupBox groupBoxProgress;
        private DevExpress.XtraEditors.CheckEdit checkEditConvertSpectrumFormat;
        private DevExpress.XtraEditors.LabelControl labelTargetSpectrumCondtion;
        private DevExpress.XtraEditors.ButtonEdit buttonSpectrumConditions;
        private DevExpress.XtraEditors.RadioGroup radioGroupNamingConvention;

        #endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public LargoStandardImportForm() {
			// InitializeComponent must run first because the following lines set properties of the
			// controls it creates.
			InitializeComponent();

            ImageLoader imgLoader = ImageLoader.Instance;

            // Set Icon
            this.Icon = imgLoader.GetColorantSetIcon();

            // The worker and its progress handler are set up before the spectrometer check, so
            // importing stays wired even when that check returns early.
            importWorker = new LargoStandardImport();
            onImportProgress = new ImportBase.ImportProgressEventHandler(OnImportProgress);
            importWorker.ImportProgress += onImportProgress;

            // With no current driver this is null; the constructor then returns before setting the
            // label and checking the convert box.
            SpectrumConditionsDS spCondition = CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;
            if (spCondition == null)
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.NoSpectrometerSelected);
                // The worker and progress handler are already set up before this return.
                return;
            }

            // Only the first spectrum conditions row is shown.
            SpectrumConditionsDS.SpectrumConditionsRow row = spCondition.SpectrumConditions[0];

            // OriginInfo is rebuilt from InstrumentType, or from Origin when that is null or
            // empty, before the suffix is appended, so repeated calls don't stack suffixes. For
            // example, a step of 10 and 31 values give "… (10 nm, 31 values, …)". The text is
            // stored on the driver's own row.
            row.OriginInfo = row.IsInstrumentTypeNull() ? "" : row.InstrumentType;

            // Use origin as 'InstrumentTypeNull' is not mandatory for C12.Plugin.IColorMetricInterface.spectralConditions2()
            if (row.OriginInfo == "")
                row.OriginInfo = row.Origin;

            row.OriginInfo += " (" + row.Step + " nm, " + row.ValuesCount + " values, " + row.Specular + ", " + row.Aperture + ")";

            this.buttonSpectrumConditions.Text = row.OriginInfo;
            this.checkEditConvertSpectrumFormat.Checked = true;
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
			if( disposing
                && components != null
                ) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

        #region Event handling

        private void buttonEditSourceFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            OpenFileDialog dlg = new OpenFileDialog();

            // FilterIndex is 1-based, so the RFL filter is preselected.
            dlg.Filter = "RFL-File (*.rfl)|*.rfl| LRF-File (*.lrf)|*.lrf";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;

            if (dlg.ShowDialog() == DialogResult.OK) {
                this.importWorker.RflFileName = dlg.FileName;
                this.buttonEditSourceFile.Text = dlg.FileName;
                // The extension check is case-insensitive, e.g. "DATA.LRF" gives true; cancelling
                // the dialog keeps the previous file and flag.
                this.importWorker.IsLrfFile = Path.GetExtension(this.importWorker.RflFileName).ToLower() == ".lrf";
            }
        }

        private void buttonImportRecipes_Click(object sender, System.EventArgs e) {
            // The protocol is cleared and all options are copied to the worker just before
            // starting, so edits made after the click don't affect the running import.
            this.protocolControl.Clear();
            this.importWorker.RootFolderName = this.textBoxRecipeFolder.Text;
            // The import button stays disabled until OnImportProgress receives an event with
            // Terminated set.
            this.buttonImportRecipes.Enabled = false;
            this.buttonCancelImport.Enabled = true;
            SpectrumConditionsBO spectrumConditionsBO = new SpectrumConditionsBO(CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions.SpectrumConditions);

            this.importWorker.SpectrumConditions = spectrumConditionsBO;
            this.importWorker.ConvertSpectrum = this.checkEditConvertSpectrumFormat.Checked;
            // The selected radio item's EditValue is cast to the worker's NamingOptions, so each
            // item's value must be of that enum type.
            this.importWorker.NamingConvention = (LargoStandardImport.NamingOptions) this.radioGroupNamingConvention.EditValue;
            this.importWorker.Import();
        }

        private void buttonCancelImport_Click(object sender, System.EventArgs e) {
            // Only a cancellation request is sent; the import button comes back through the
            // Terminated progress event.
            this.importWorker.CancelAsync();
            this.buttonCancelImport.Enabled = false;
        }
        #endregion

        #region Helpers

        private void OnImportProgress(object sender, ImportProgressEventArgs eventArgs) {
            // Append adds a new protocol line; otherwise the last line is overwritten, which lets
            // a running status update in place.
            if( eventArgs.Append) {
                this.protocolControl.Append( eventArgs.Message);
            } else {
                this.protocolControl.ReplaceLast( eventArgs.Message);
            }

            if(eventArgs.Terminated) {
                this.buttonImportRecipes.Enabled = true;
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources =  new System.ComponentModel.ComponentResourceManager(typeof(LargoStandardImportForm));
            this.buttonImportRecipes = new DevExpress.XtraEditors.SimpleButton();
            this.panel = new System.Windows.Forms.Panel();
            this.radioGroupNamingConvention = new DevExpress.XtraEditors.RadioGroup();
            this.checkEditConvertSpectrumFormat = new DevExpress.XtraEditors.CheckEdit();
            this.labelTargetSpectrumCondtion = new DevExpress.XtraEditors.LabelControl();
            this.buttonSpectrumConditions = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonCancelImport = new DevExpress.XtraEditors.SimpleButton();
            this.labelAccuShadeDB = new System.Windows.Forms.Label();
            this.buttonEditSourceFile = new DevExpress.XtraEditors.ButtonEdit();
            this.textBoxRecipeFolder = new System.Windows.Forms.TextBox();
            this.labelRecipeFolder = new System.Windows.Forms.Label();
            this.groupBoxProgress = new System.Windows.Forms.GroupBox();
            this.protocolControl = new ProtocolControl();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupNamingConvention.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditConvertSpectrumFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSpectrumConditions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).BeginInit();
            this.groupBoxProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonImportRecipes
            // 
            resources.ApplyResources(this.buttonImportRecipes, "buttonImportRecipes");
            this.buttonImportRecipes.LookAndFeel.UseDefaultLookAndFeel = false;
            this.buttonImportRecipes.Name = "buttonImportRecipes";
            this.buttonImportRecipes.Click += new System.EventHandler(this.buttonImportRecipes_Click);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.radioGroupNamingConvention);
            this.panel.Controls.Add(this.checkEditConvertSpectrumFormat);
            this.panel.Controls.Add(this.labelTargetSpectrumCondtion);
            this.panel.Controls.Add(this.buttonSpectrumConditions);
            this.panel.Controls.Add(this.buttonCancelImport);
            this.panel.Controls.Add(this.labelAccuShadeDB);
            this.panel.Controls.Add(this.buttonEditSourceFile);
            this.panel.Controls.Add(this.textBoxRecipeFolder);
            this.panel.Controls.Add(this.buttonImportRecipes);
            this.panel.Controls.Add(this.labelRecipeFolder);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // radioGroupNamingConvention
            // 
            resources.ApplyResources(this.radioGroupNamingConvention, "radioGroupNamingConvention");
            this.radioGroupNamingConvention.Name = "radioGroupNamingConvention";
            this.radioGroupNamingConvention.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.radioGroupNamingConvention.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupNamingConvention.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupNamingConvention.Properties.Items"), resources.GetString("radioGroupNamingConvention.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupNamingConvention.Properties.Items2"), resources.GetString("radioGroupNamingConvention.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupNamingConvention.Properties.Items4"), resources.GetString("radioGroupNamingConvention.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupNamingConvention.Properties.Items6"), resources.GetString("radioGroupNamingConvention.Properties.Items7"))});
            // 
            // checkEditConvertSpectrumFormat
            // 
            resources.ApplyResources(this.checkEditConvertSpectrumFormat, "checkEditConvertSpectrumFormat");
            this.checkEditConvertSpectrumFormat.Name = "checkEditConvertSpectrumFormat";
            this.checkEditConvertSpectrumFormat.Properties.Caption = resources.GetString("checkEditConvertSpectrumFormat.Properties.Caption");
            // 
            // labelTargetSpectrumCondtion
            // 
            resources.ApplyResources(this.labelTargetSpectrumCondtion, "labelTargetSpectrumCondtion");
            this.labelTargetSpectrumCondtion.Name = "labelTargetSpectrumCondtion";
            // 
            // buttonSpectrumConditions
            // 
            resources.ApplyResources(this.buttonSpectrumConditions, "buttonSpectrumConditions");
            this.buttonSpectrumConditions.Name = "buttonSpectrumConditions";
            this.buttonSpectrumConditions.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonSpectrumConditions.Properties.ReadOnly = true;
            this.buttonSpectrumConditions.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonSpectrumConditions.Click += new System.EventHandler(this.buttonSpectrumConditions_Click);
            // 
            // buttonCancelImport
            // 
            resources.ApplyResources(this.buttonCancelImport, "buttonCancelImport");
            this.buttonCancelImport.LookAndFeel.UseDefaultLookAndFeel = false;
            this.buttonCancelImport.Name = "buttonCancelImport";
            this.buttonCancelImport.Click += new System.EventHandler(this.buttonCancelImport_Click);
            // 
            // labelAccuShadeDB
            // 
            resources.ApplyResources(this.labelAccuShadeDB, "labelAccuShadeDB");
            this.labelAccuShadeDB.Name = "labelAccuShadeDB";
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
            // textBoxRecipeFolder
            // 
            resources.ApplyResources(this.textBoxRecipeFolder, "textBoxRecipeFolder");
            this.textBoxRecipeFolder.Name = "textBoxRecipeFolder";
            // 
            // labelRecipeFolder
            // 
            resources.ApplyResources(this.labelRecipeFolder, "labelRecipeFolder");
            this.labelRecipeFolder.Name = "labelRecipeFolder";
            // 
            // groupBoxProgress
            // 
            this.groupBoxProgress.Controls.Add(this.protocolControl);
            resources.ApplyResources(this.groupBoxProgress, "groupBoxProgress");
            this.groupBoxProgress.Name = "groupBoxProgress";
            this.groupBoxProgress.TabStop = false;
            // 
            // protocolControl
            // 
            resources.ApplyResources(this.protocolControl, "protocolControl");
            this.protocolControl.Name = "protocolControl";
            // 
            // LargoStandardImportForm
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxProgress);
            this.Controls.Add(this.panel);
            this.Name = "LargoStandardImportForm";
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupNamingConvention.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditConvertSpectrumFormat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSpectrumConditions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).EndInit();
            this.groupBoxProgress.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void buttonSpectrumConditions_Click(object sender, System.EventArgs e) {
            // After the instrument settings task, the driver is read again so the label shows any
            // changed conditions; the convert check box is not touched here.
            UIPManager.StartUserControlsTask("ColibriInstrumentSettingsTask", SequentialGuidCreator.NewGuid());

            // As in the constructor, a missing driver gives a warning and the label is left as is.
            SpectrumConditionsDS.SpectrumConditionsRow row = CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions.SpectrumConditions[0]; 
            if (row == null)
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.NoSpectrometerSelected);
                return;
            }

            row.OriginInfo = row.IsInstrumentTypeNull() ? "" : row.InstrumentType;

            // Use origin as 'InstrumentTypeNull' is not mandatory for C12.Plugin.IColorMetricInterface.spectralConditions2()
            if (row.OriginInfo == "")
                row.OriginInfo = row.Origin;

            // The label text has the same format as the one built in the constructor.
            row.OriginInfo += " (" + row.Step + " nm, " + row.ValuesCount + " values, " + row.Specular + ", " + row.Aperture + ")";
            this.buttonSpectrumConditions.Text = row.OriginInfo;
        }
    }
}
