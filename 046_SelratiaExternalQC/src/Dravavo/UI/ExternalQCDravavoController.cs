/*
 * Runs an external QC window: StartProcess creates the model and shows the form, and the form then
 * calls back into this controller to fetch orders or standards, send jobs, create a job from a
 * standard, or open a job for measurement. Most operations set the model's Loading flag on entry
 * and clear it on their normal exits. Adapter exceptions in the fetch and create paths become the
 * model's ErrorMessage instead of being rethrown. OIDs of successfully sent jobs are kept so
 * HaveNotSentQCJobs can report jobs with samples still unsent.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.MessageBoxEx;

namespace Selratia.ExternalQC.Dravavo.UI
{
    public class ExternalQCDravavoController : IExternalQCController
    {
        private readonly IColibriLogger logger = ObjectFactory.CreateLogger(typeof(ExternalQCDravavoController));
        /// <summary>
        /// OIDs of jobs the adapter reported as sent; it only grows for the controller's lifetime
        /// and can hold the same OID twice if a job is sent again.
        /// </summary>
        private readonly IList<Guid> sendJobsOiDs = new List<Guid>();
        /// <summary>
        /// Stays null until StartProcess runs, so every other member requires StartProcess to have
        /// been called first.
        /// </summary>
        private ExternalQC.Dravavo.Biz.ExternalQCDravavoImpl externalQcModel;
        private IMainController mainController;

        public void StartProcess(IMainController mc)
        {
            externalQcModel = new ExternalQC.Dravavo.Biz.ExternalQCDravavoImpl();
            // Kept so later operations can open a job for editing or ask for a folder path.
            mainController = mc;

            var externalForm = new ExternalQCForm(this, externalQcModel, logger);
            externalForm.Show();
        }

        public void SendJob(IJob selectedJob, int index)
        {
            externalQcModel.Loading = true;
            // Only a job with zero physical samples is looked up in the database; a job that
            // already has samples is sent as is, and the pattern also treats a null job as not
            // matching.
            if (selectedJob is { PhysicalSamples.Count: 0 })
            {
                var jobDocKeyProperty = selectedJob.GetCustomProperty("JobDocumentKey");
                IList<IJob> dbJobs = null;
                if (jobDocKeyProperty != null && !string.IsNullOrEmpty(jobDocKeyProperty.TypedValue.ToString()))
                {
                    // Requires at least one entry in DependentStandardList, since the first
                    // standard's OID narrows the database search.
                    dbJobs = externalQcModel.GetDBJobs(jobDocKeyProperty.TypedValue.ToString(), selectedJob.DependentStandardList[0].OID);
                }

                if (dbJobs != null && dbJobs.Count > 0)
                {
                    var observable = new ObservableCollectionSafe<BusinessObject.JobImpl>();
                    foreach (var job in dbJobs)
                        observable.Add((BusinessObject.JobImpl)job);

                    // The user picks one of the stored jobs; on OK the pick is sent instead and
                    // also replaces the list entry at index, so the form shows the job that was
                    // sent, while any other result sends the original job.
                    var externalQCChooseJob = new ExternalQCChooseJob(observable);
                    externalQCChooseJob.ShowDialog();
                    if (externalQCChooseJob.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        selectedJob = externalQCChooseJob.SelectedJob;
                        externalQcModel.Jobs[index] = (BusinessObject.JobImpl)selectedJob;
                    }
                }
            }

            var adapter = new ExternalQC.Dravavo.Adapter.DravavoExternalQCAdapter(logger);
            // Only a send the adapter reports as successful is recorded, so a failed send still
            // counts as unsent in HaveNotSentQCJobs.
            if (selectedJob != null && adapter.SendJob(selectedJob, externalQcModel))
            {
                sendJobsOiDs.Add(selectedJob.OID);
            }

            externalQcModel.Loading = false;
        }


        public void MeasureJob(IJob selectedJob, int index)
        {
            externalQcModel.Loading = true;
            var jobDocKeyProperty = selectedJob.GetCustomProperty("JobDocumentKey");
            IList<IJob> dbJobs = null;
            if (jobDocKeyProperty != null && !string.IsNullOrEmpty(jobDocKeyProperty.TypedValue.ToString()))
            {
                dbJobs = externalQcModel.GetDBJobs(jobDocKeyProperty.TypedValue.ToString(), selectedJob.DependentStandardList[0].OID);
            }

            // With no document key or no stored matches, control skips straight to saving the
            // selected job as a new one.
            if (dbJobs != null && dbJobs.Count > 0)
            {
                foreach (var job in dbJobs)
                {
                    // If the selected job itself is among the stored jobs it is opened directly,
                    // with nothing saved or asked.
                    if (job.OID == selectedJob.OID)
                    {
                        mainController.ToEditQCJob(selectedJob);
                        externalQcModel.Loading = false;
                        return;
                    }
                }

                // Stored jobs exist for this document but none is the selected one, so the user
                // chooses between creating a new QC, reusing a stored one, or cancelling.
                var messageBox = MessageBoxExManager.CreateMessageBox();
                messageBox.Caption = LiteralsResx.QUESTION;
                messageBox.Icon = MessageBoxExIcon.Question;
                var item = CustomerLiteralsResx.EXTERNAL_QC_DRAVAVO_SAME_QC;
                messageBox.Text = item;
                MessageBoxExButton okButton = new MessageBoxExButton(CustomerLiteralsResx.EXTERNAL_QC_DRAVAVO_CREATE, new MessageBoxExResult(MessageBoxExResult.ButtonEnum.Ok));
                messageBox.AddButton(okButton);
                MessageBoxExButton useOldButton = new MessageBoxExButton(CustomerLiteralsResx.EXTERNAL_QC_DRAVAVO_USE_OLD, new MessageBoxExResult(MessageBoxExResult.ButtonEnum.Yes));
                messageBox.AddButton(useOldButton);
                MessageBoxExButton cancelBtn = new MessageBoxExButton(LiteralsResx.CANCEL, new MessageBoxExResult(MessageBoxExResult.ButtonEnum.Cancel));
                messageBox.AddButton(cancelBtn);
                messageBox.CustomDefaultButton = okButton;
                var messageBoxExResult = messageBox.Show();

                // The Create (Ok) result has no branch of its own; it falls through both checks to
                // the save-and-open steps at the end.
                if (Equals(messageBoxExResult, cancelBtn.Value))
                {
                    externalQcModel.Loading = false;
                    return;
                }

                if (Equals(messageBoxExResult, useOldButton.Value))
                {
                    IJob job = null;
                    // With two or more stored jobs the user chooses one; with exactly one it is
                    // reused without a dialog.
                    if (dbJobs.Count > 1)
                    {
                        var observable = new ObservableCollectionSafe<BusinessObject.JobImpl>();
                        foreach (var chooseJob in dbJobs)
                            observable.Add((BusinessObject.JobImpl)chooseJob);

                        var externalQCChooseJob = new ExternalQCChooseJob(observable);
                        externalQCChooseJob.ShowDialog();
                        if (externalQCChooseJob.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            job = externalQCChooseJob.SelectedJob;
                        }
                    }
                    else
                    {
                        job = dbJobs[0];
                    }

                    // Reached when the choice dialog was closed without OK, which abandons the
                    // operation.
                    if (job == null)
                    {
                        externalQcModel.Loading = false;
                        return;
                    }

                    // The reused job replaces the entry at index so the form's list matches the
                    // job being edited.
                    externalQcModel.Jobs[index] = (BusinessObject.JobImpl)job;
                    selectedJob = job;
                    mainController.ToEditQCJob(selectedJob);
                    externalQcModel.Loading = false;
                    return;
                }
            }

            // Runs for a job with no key, no stored matches, or when the user chose Create: folder
            // access is copied from the parent folder and the job is saved before editing.
            selectedJob.AddFolderAccessFromParentFolder();
            selectedJob.SaveJobToAutomaticDirectory();
            mainController.ToEditQCJob(selectedJob);
            externalQcModel.Loading = false;
        }

        public void GetOrder(string text)
        {
            externalQcModel.Loading = true;

            var adapter = new ExternalQC.Dravavo.Adapter.DravavoExternalQCAdapter(logger);
            try
            {
                var job = adapter.GetOrders(text, externalQcModel);
                // The whole job list is replaced, so indexes later passed to SendJob and
                // MeasureJob refer to this result; on an exception the previous list stays.
                externalQcModel.Jobs.ReplaceRange(job);
            }
            catch (Exception exc)
            {
                externalQcModel.ErrorMessage = exc.Message;
            }

            externalQcModel.Loading = false;
        }

        public void CreateJobBasedOnStandard(ExternalQC.Dravavo.Adapter.AvailableStandard availableStandard)
        {
            externalQcModel.Loading = true;

            var adapter = new ExternalQC.Dravavo.Adapter.DravavoExternalQCAdapter(logger);

            IJob job;
            try
            {
                job = adapter.GetJobFromStandard(availableStandard, externalQcModel);
            }
            catch (Exception exc)
            {
                externalQcModel.ErrorMessage = exc.Message;
                externalQcModel.Loading = false;
                return;
            }

            // A null job from the adapter ends the call quietly, without setting ErrorMessage.
            if (job == null)
            {
                externalQcModel.Loading = false;
                return;
            }

            // The job is saved and opened only if the user picks a folder; otherwise it is dropped
            // unsaved.
            if (this.mainController.ChooseJobFolderPath(job))
            {
                job.AddFolderAccessFromParentFolder();
                job.Save();
                this.mainController.ToEditQCJob(job);
            }

            externalQcModel.Loading = false;
        }

        public void GetStandards(string searchTxt)
        {
            externalQcModel.Loading = true;

            var adapter = new ExternalQC.Dravavo.Adapter.DravavoExternalQCAdapter(logger);
            try
            {
                var standards = adapter.GetAllAvailableStandards(searchTxt, externalQcModel);
                // Replaces the whole standards list; when the adapter throws, the previous list is
                // kept and only ErrorMessage changes.
                externalQcModel.Standards.ReplaceRange(standards);
            }
            catch (Exception exc)
            {
                externalQcModel.ErrorMessage = exc.Message;
            }

            externalQcModel.Loading = false;
        }

        public bool HaveNotSentQCJobs
        {
            get
            {
                var result = false;
                foreach (var qcJob in externalQcModel.Jobs)
                {
                    // Jobs without physical samples never count. For example, three jobs where
                    // only one has samples and its OID is not in sendJobsOiDs gives true; once
                    // that OID is recorded the result is false.
                    if (qcJob.PhysicalSamples.Count > 0 && !sendJobsOiDs.Contains(qcJob.OID))
                    {
                        result = true;
                        break;
                    }
                }

                return result;
            }
        }
    }
}
