/*
 * A dialog that collects a source folder, a destination folder and spectrum conditions, passes
 * them to an iMatchImporter and reports the run from the importer's events. Start is enabled only
 * by UpdateButtonStatus once all three are set, and the Start handler checks the same three again
 * before Import is called. While a run is going, OnFile updates the group title and progress bar
 * and OnImportProgress writes to the protocol control; a Terminated message brings back the idle
 * button state. Closing the form removes both handlers and asks the importer to cancel.
 */
using System;
using System.Windows.Forms;
using Selratia.DataImport;
using Selratia.Framework.SequentialGuids;
using Selratia.Images;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors.Controls;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.DataImport.iMatchConverter
{
    public partial class iMatchImportForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// This is taken after InitializeComponent, so OnFile rebuilds the title from the designer
        /// text each time instead of adding to the previous title.
        /// </summary>
        private readonly string originalGroupBoxText;
        private readonly iMatchImporter jb5Importer = new iMatchImporter();
        public iMatchImportForm()
        {
            ImageLoader imageLoader = ImageLoader.Instance;
            Icon = imageLoader.GetColibriMainWindowIcon();
            IconOptions.ShowIcon = false;
            InitializeComponent();
            // Progress reporting is turned on before the handlers are attached, since both the
            // protocol and the progress bar depend on these events.
            jb5Importer.WorkerReportsProgress = true;
            jb5Importer.ImportProgress +=
                OnImportProgress;
            jb5Importer.FileUpdate += OnFile;
            Init();
            originalGroupBoxText = groupBoxProgress.Text;
        }

        /// <summary>
        /// Example: file 3 of 12 after 1 min 5.25 s with job "A" gives "&lt;title&gt; - 3 / 12 -
        /// 00:01:05.250 - A", and the bar shows (int)(3 / 12.0 * 100) = 25.
        /// </summary>
        private void OnFile(object sender, FileUpdateEventArgs eventArgs)
        {
            groupBoxProgress.Text = originalGroupBoxText + " - " + eventArgs.CurrentFileNumber + " / " +
                                    eventArgs.TotalNumberOfFiles + " - " +
                                    GetStringifiedTime(eventArgs.Duration);
            if (!string.IsNullOrEmpty(eventArgs.JobName))
            {
                groupBoxProgress.Text += " - " + eventArgs.JobName;
            }
            // The cast to double is needed, because integer division would show 0 until the last
            // file.
            progressBarControl.EditValue = (int)((eventArgs.CurrentFileNumber / (double)(eventArgs.TotalNumberOfFiles))*100.0);
        }

        /// <summary>
        /// When Append is false, the last protocol line is overwritten, so a status line can be
        /// updated in place. Terminated is the only point where Start is enabled again after a run.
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
                btnStartImport.Enabled = true;
                btnCancel.Enabled = false;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Each missing setting shows its own warning and returns before the importer is changed.
        /// Otherwise the settings are copied, the protocol is cleared and the import is started,
        /// and then the buttons are switched to the running state.
        /// </summary>
        private void btnStartImport_Click(object sender, EventArgs e)
        {
            if (jb5Importer.DefaultSpectrumConditionsRow == null)
            {
                MessageBoxHelper.Instance.Warning("SPECIFY_SPECTRUM_CONDITIONS");
                return;
            }

            if (string.IsNullOrEmpty(txtEditDestinationFolder.Text))
            {
                MessageBoxHelper.Instance.Warning("SPECIFY_DESTINATION_FOLDER");
                return;
            }

            if (string.IsNullOrEmpty(jb5Importer.SourceFolderPath))
            {
                MessageBoxHelper.Instance.Warning("SPECIFIY_SOURCE_FOLDER");
                return; 
            }

            Cursor = Cursors.WaitCursor;
            jb5Importer.ImportRootFolder = txtEditDestinationFolder.Text;
            jb5Importer.CreateJobWithoutSample = createJobWithoutSampleCheckBox.Checked;
            Init();
            jb5Importer.Import();
            btnCancel.Enabled = true;
            btnStartImport.Enabled = false;
        }

        private void Init()
        {
            protocolControl.Clear();
            progressBarControl.EditValue = 0;
        }

        /// <summary>
        /// If the dialog is cancelled, the earlier source path stays as it was.
        /// </summary>
        private void buttonEditSourceFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = false;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                jb5Importer.SourceFolderPath = folderBrowserDialog.SelectedPath;
                buttonEditSourceFile.Text = folderBrowserDialog.SelectedPath;
            }
            UpdateButtonStatus();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Checking CancellationPending keeps repeated clicks from requesting cancellation
            // again.
            if (!jb5Importer.CancellationPending)
            {
                jb5Importer.CancelAsync();
                btnCancel.Enabled = false;
            }
        }

        private void buttonEditSpectrumCondition_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The settings task runs first, so the driver read below already reflects what was
            // chosen there.
            UIPManager.StartUserControlsTask("ColibriInstrumentSettingsTask", SequentialGuidCreator.NewGuid());
            // Uses the first conditions row of the current driver as it stands after the settings
            // task; that table must hold at least one row. Without a current driver the label is
            // left as is.
            var driver = CurrentSpectroDriverHelperClass.GetCurrentDriver();
            if (driver == null) { return; }
            var spectrumConditionsRow = driver.SpectrumConditions.SpectrumConditions[0];
            // The label text is the instrument type, or Origin if that type is null or empty,
            // followed by details; for example, Step 10 and ValuesCount 31 give "… (10 nm, 31
            // values, <specular>, <aperture>)".
            spectrumConditionsRow.OriginInfo =  spectrumConditionsRow.IsInstrumentTypeNull() ? "" : spectrumConditionsRow.InstrumentType;
            if (spectrumConditionsRow.OriginInfo == "")
                spectrumConditionsRow.OriginInfo = spectrumConditionsRow.Origin;
            spectrumConditionsRow.OriginInfo += " (" + spectrumConditionsRow.Step.ToString() + " nm, " + spectrumConditionsRow.ValuesCount.ToString() + " values, " + spectrumConditionsRow.Specular + ", " + spectrumConditionsRow.Aperture + ")";
            buttonEditSpectrumCondition.Text = spectrumConditionsRow.OriginInfo;
            jb5Importer.DefaultSpectrumConditionsRow = spectrumConditionsRow;
            UpdateButtonStatus();
        }

        private void txtEditDestinationFolder_EditValueChanged(object sender, EventArgs e)
        {
            UpdateButtonStatus();
        }

        /// <summary>
        /// This only ever enables Start and never disables it; the button is disabled by the Start
        /// handler and enabled again on termination.
        /// </summary>
        private void UpdateButtonStatus()
        {
            if (jb5Importer.DefaultSpectrumConditionsRow != null && !string.IsNullOrEmpty(txtEditDestinationFolder.Text) &&
                !string.IsNullOrEmpty(jb5Importer.SourceFolderPath))
            {
                btnStartImport.Enabled = true;
            }
        }

        /// <summary>
        /// Example: 1 minute and 5.25 seconds gives "00:01:05.250".
        /// </summary>
        private string GetStringifiedTime(TimeSpan duration)
        {
            var stringifiedTime = duration.Hours.ToString("00") + ":" + duration.Minutes.ToString("00") + ":" +
                                  duration.Seconds.ToString("00") + "." + duration.Milliseconds.ToString("000");
            return stringifiedTime;
        }

        private void iMatchImportForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The handlers are removed before cancelling, so later importer events don't reach
            // controls of the closed form.
            jb5Importer.ImportProgress -=
                OnImportProgress;
            jb5Importer.FileUpdate -= OnFile;
            jb5Importer.CancelAsync();
        }
    }
}
