/*
 * Collects import options on a form, checks them, copies them onto one SpectraMagicNXImporter and
 * calls Import. The importer's progress and file-finished events feed back into the protocol
 * control and the progress group caption. The QC template, the default spectrum conditions row and
 * the user illuminant names are stored on the importer by their own dialogs before any run, and
 * they carry over between runs. Cancel and form close both call CancelAsync, and close also
 * detaches the event handlers.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.ImportExportTools;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using Literals = Selratia.Localization.Abstractions.Literals;

namespace Selratia.DataImport.SpectraMagicNX {
    /// <summary>
    /// Per-file counters sent with the importer's FileFinished event; the form shows the file
    /// position and the error count from them.
    /// </summary>
    public class FileFinishedEventArgs : EventArgs {
        public int TotalNumberOfFiles { get; set; }
        public int CurrentFileNumber { get; set; }
        public int Errors { get; set; }
        public int Successes { get; set; }
    }

    public partial class SpectraMagicNXImportForm : Selratia.Controls.UI.RootForm2
    {
        /// <summary>
        /// One importer serves the whole life of the form, so settings from an earlier run stay set
        /// unless they are overwritten.
        /// </summary>
        readonly SpectraMagicNXImporter importer = new SpectraMagicNXImporter();
        /// <summary>
        /// The designer caption is kept so that each update rebuilds the caption from it instead of
        /// adding to the last one.
        /// </summary>
        readonly string originalGroupBoxText;
        readonly IMainController mainController;

        public SpectraMagicNXImportForm(IMainController controller) {
            InitializeComponent();
            this.Icon = Selratia.Images.ImageLoader.Instance.GetColorantSetIcon();
            // Import stays disabled until a source folder has been chosen in the browse dialog.
            this.buttonImport.Enabled = false;

            importer.ImportProgress += OnImportProgress;
            importer.FileFinished += OnFileFinished;
            originalGroupBoxText = groupBoxProgress.Text;
            mainController = controller;
            // The spectrum conditions and the default illuminant names are set before the form is
            // shown, so the button texts match the importer's state.
            UpdateSpectrumConditions();
            importer.User1IlluminantInColibri = "UD1";
            importer.User2IlluminantInColibri = "UD2";
            importer.User3IlluminantInColibri = "UD3";
            UpdateIlluminantText();
        }

        void OnFileFinished(object sender, FileFinishedEventArgs eventargs)
        {
            // For example, with file 3 of 10 and 1 error the caption becomes "<caption> - 3 / 10 -
            // <ERRORS> : 1".
            this.groupBoxProgress.Text = originalGroupBoxText + " - " + eventargs.CurrentFileNumber.ToString() + " / " +
                                         eventargs.TotalNumberOfFiles.ToString() + " - " +
                                         Literals.Instance.GetLiteral("ERRORS") + " : " + eventargs.Errors.ToString();
        }

        void OnImportProgress(object sender, ImportProgressEventArgs eventArgs) {
            // When Append is false, the new message overwrites the last protocol line, so a
            // running status line updates in place.
            if (eventArgs.Append) {
                protocolControl.Append(eventArgs.Message);
            } else {
                protocolControl.ReplaceLast(eventArgs.Message);
            }
            // Only a terminating message unlocks the UI again, which makes Import clickable after
            // a run.
            if (eventArgs.Terminated) {
                buttonImport.Enabled = true;
                buttonCancelImport.Enabled = false;
                Cursor = Cursors.Default;
            }
        }

        void buttonImport_Click(object sender, EventArgs e) {
            // The checks run in order: at least one kind must be chosen, then a folder is needed
            // for each chosen kind. The first failure returns before the protocol, buttons or
            // importer are changed.
            if (!checkEditImportQC.Checked && !checkEditImportStandards.Checked) {
                MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("SELECT_OPTION_TO_IMPORT"));
                return;
            }
            if (checkEditImportStandards.Checked && string.IsNullOrEmpty(textEditDestFolderStd.Text)) {
                MessageBoxHelper.Instance.Warning(string.Format(Selratia.Localization.Abstractions.LiteralsResx.Select0Folder, Selratia.Domain.Localization.CustomizedLiterals.Standard));
                return;
            }
            if (checkEditImportQC.Checked && string.IsNullOrEmpty(textEditDestFolderQC.Text)) {
                MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("SELECT_QC_FOLDER"));
                return;
            }
            // The UI is locked before the settings are copied, and Import is called last so it
            // sees every property set.
            protocolControl.Clear();
            buttonImport.Enabled = false;
            buttonCancelImport.Enabled = true;
            Cursor = Cursors.WaitCursor;
            importer.ImportCustomProperties = checkEditImportCustomProperties.Checked;
            importer.ImportAsStandards = checkEditImportStandards.Checked; 
            importer.ImportAsQcJobs = checkEditImportQC.Checked;
            // The cast needs EditValue to hold a bool; the two item values come from the resource
            // file.
            importer.Import1QcPerStandard = (bool)radioGroupQCImport1JobPerStd.EditValue;
            importer.StandardsRootFolder = textEditDestFolderStd.Text;
            importer.QcRootFolder = textEditDestFolderQC.Text;
            importer.SourceRootFolderPath = buttonEditSourceFile.Text;
            importer.SpectrumConditionsPrefix = textEditSpecCondPrefix.Text;
            importer.CreateFolderForEachFile = checkEditCreateFolderForEachFile.Checked;
            importer.Import();
        }

        /// <summary>
        /// Import stays disabled here; it is re-enabled only when the importer reports Terminated.
        /// </summary>
        void buttonCancelImport_Click(object sender, EventArgs e) {
            importer.CancelAsync();
            buttonCancelImport.Enabled = false;
        }

        void checkEditImportStandards_CheckedChanged(object sender, EventArgs e) {
            SetImportStandardOptionsEnabled(checkEditImportStandards.Checked);
        }

        void checkEditImportQC_CheckedChanged(object sender, EventArgs e) {
            SetImportQcOptionsEnabled(checkEditImportQC.Checked);
        }

        void SetImportStandardOptionsEnabled(bool enabled) {
            labelDestFolderStd.Enabled = enabled;
            textEditDestFolderStd.Enabled = enabled;
        }

        /// <summary>
        /// QC also controls the template, the job-per-standard choice and the folder-per-file
        /// option. The custom-properties check is never toggled here.
        /// </summary>
        void SetImportQcOptionsEnabled(bool enabled) {
            labelDestFolderQC.Enabled = enabled;
            textEditDestFolderQC.Enabled = enabled;
            radioGroupQCImport1JobPerStd.Enabled = enabled;
            buttonEditSelectQCTemplate.Enabled = enabled;
            checkEditCreateFolderForEachFile.Enabled = enabled;
        }

        void buttonEditSourceFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            // The dialog opens at the folder already chosen, if there is one.
            if (!string.IsNullOrEmpty(buttonEditSourceFile.Text)) {
                dialog.SelectedPath = buttonEditSourceFile.Text;
            }
            dialog.ShowNewFolderButton = false;
            if (dialog.ShowDialog() ==  System.Windows.Forms.DialogResult.OK) {
                buttonEditSourceFile.Text = dialog.SelectedPath;
                buttonImport.Enabled = true;
            }
        }

        /// <summary>
        /// Handlers are detached before cancelling, so messages raised while cancelling do not
        /// reach the closed form's controls.
        /// </summary>
        void SpectraMagicNXImportForm_FormClosed(object sender, FormClosedEventArgs e) {
            importer.ImportProgress -= OnImportProgress;
            importer.FileFinished -= OnFileFinished;
            importer.CancelAsync();
        }

        void buttonEditSelectQCTemplate_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            // A null result means nothing was picked, and the earlier template stays on the
            // importer.
            IJob template = mainController.SelectQCTemplate();
            if (template == null)
                return;

            this.buttonEditSelectQCTemplate.Text = template.Path + "/" + template.Name;
            importer.Template = template;
        }

        void buttonEditTargetSpectrumConditions_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            // After the instrument settings task, the driver's conditions are read again to show
            // any change.
            Microsoft.ApplicationBlocks.UIProcess.WinForms.UIPManager.StartUserControlsTask("ColibriInstrumentSettingsTask", Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid());
            UpdateSpectrumConditions();
        }

        void UpdateSpectrumConditions() {
            var driver = Selratia.Spectrometer.Legacy.Biz.CurrentSpectroDriverHelperClass.GetCurrentDriver();
            SpectrumConditionsDS specConds = driver?.SpectrumConditions;
            // With no driver or no rows, the button text and the importer's row are left
            // unchanged.
            if (specConds == null || specConds.SpectrumConditions.Count == 0)
                return;

            // Only the first row is used. OriginInfo is rewritten on that row, which is then
            // handed to the importer. InstrumentType is used, falling back to Origin when
            // InstrumentType is null or empty. With Step 10 and ValuesCount 31 the text reads
            // "<type> (10 nm, 31 values, <specular>, <aperture>)".
            SpectrumConditionsDS.SpectrumConditionsRow specCond = specConds.SpectrumConditions[0];
            specCond.OriginInfo = specCond.IsInstrumentTypeNull() ? "" : specCond.InstrumentType;
            if (specCond.OriginInfo == "") {
                specCond.OriginInfo = specCond.Origin;
            }
            specCond.OriginInfo += " (" + specCond.Step.ToString() + " nm, " + specCond.ValuesCount.ToString() +
                                   " values, " + specCond.Specular + ", " + specCond.Aperture + ")";
            buttonEditTargetSpectrumConditions.Text = specCond.OriginInfo;
            importer.DefaultSpectrumConditionsRow = specCond;
        }

        void buttonEditIllMapping_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            // The mapping form gets the importer itself and may change its illuminant names; the
            // text is refreshed only on OK.
            Form editForm = new UserIlluminantMappingForm(importer);
            editForm.ShowDialog();
            if (editForm.DialogResult == System.Windows.Forms.DialogResult.OK) {
                UpdateIlluminantText();
            }
        }

        void UpdateIlluminantText() {
            // With the constructor's defaults this shows "USER01: UD1, USER02: UD2, USER03: UD3".
            buttonEditIllMapping.Text = "USER01: " + importer.User1IlluminantInColibri +
                                        ", USER02: " + importer.User2IlluminantInColibri +
                                        ", USER03: " + importer.User3IlluminantInColibri;
        }
    }
}
