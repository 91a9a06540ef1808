/*
 * A dialog that hosts a data browser, lets the user pick samples and hands them to the caller
 * through Samples, FolderRow, ResultOIDs and SelectedFolderIsResultType. The caller sets the flags
 * before showing the form. Pressing OK, or selecting a grid item, runs okButton_Click, which reads
 * the browser selection. A sample dataset is copied as it is. Each result row is resolved to a
 * sample OID, loaded and, if asked, render-corrected. Job folders either give their QC standards
 * and samples directly or open a job sample picker. The static lastAnswerWasStandard is shared by
 * all instances and sets the default button of the standard-or-sample prompt.
 */
using System;

using System.Collections.Generic;
using System.Windows.Forms;

using Selratia.Domain.ExecutionContexts;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Localization;
using Selratia.DataLayer;
using Selratia.Ui.Message.Windows;
using System.Windows.Forms.VisualStyles;
using Selratia.Ui.Message;
using Selratia.Ui.Message.MessageBoxEx;
using Selratia.Localization.Abstractions;
using Selratia.DataLayer.SharedBlob;
using Selratia.Biz.Temporary;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using System.ComponentModel;
using Selratia.Images;
using Selratia.Controls.UI;

namespace Selratia.DataBrowser.SelectionForms.BatchCalculator
{
    public class StandardSelectionForm : RootForm2, IStandardSelectionForm
    {
        /// <summary>
        /// Holds the samples collected by the last OK press. It is reset to null at the start of
        /// each press and stays null when nothing usable was selected.
        /// </summary>
        private SampleBO sampleBo;
        /// <summary>
        /// Set only when the browser's tree had focus at the moment OK was pressed.
        /// </summary>
        private FolderDS.FolderRow folderRow;
        /// <summary>
        /// When true, each sample loaded from a result row is render-corrected with that row's
        /// calculation parameters before it is added.
        /// </summary>
        private bool autoApplyRenderCorrection;
        /// <summary>
        /// Passed to JobSamplePickerForm when a job folder is picked without the QC flags.
        /// </summary>
        private readonly bool allowSamplePickerMultiSelect;

        private SimpleButton okButton;
        private SimpleButton cancelButton;
        private readonly System.ComponentModel.Container components = null;
        private CtrlDataBrowser ctrlDataBrowser;

		/// <summary>
		/// Checked before DoNotAskWhatSampleButUseOnlyStandard, so it wins when both are set. The
		/// standard is used instead when the predicted sample has no spectrum measurements.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReturnPredictedSample { get; set; } // If user invokes predicted selection this combines the logic of selecting standard or target sample

		/// <summary>
		/// Used only when ReturnPredictedSample is false. Each result row then gives its standard
		/// sample OID without a prompt.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DoNotAskWhatSampleButUseOnlyStandard { get; set; }

        /// <summary>
        /// Both QC flags apply only when job folders are selected, and either one makes the form
        /// skip the job sample picker.
        /// </summary>
        [DefaultValue(false)]
        public bool ReturnQCSamples { get; set; } // Allows user to select QC samples from QC phase folder
        [DefaultValue(false)]
        public bool ReturnQCStandard { get; set; } // Allows user to select QC standard from QC phase folder
        /// <summary>
        /// Set to true by any OK press with a result selection and never set back to false by this
        /// form.
        /// </summary>
        public bool SelectedFolderIsResultType { get; private set; }
        /// <summary>
        /// OIDs are appended on every OK press with a result selection and never cleared here, so
        /// repeated presses accumulate entries.
        /// </summary>
        public List<Guid> ResultOIDs { get; private set; }

        /// <summary>
        /// StandardSelectionFormFactory's new StandardSelectionForm() binds to this overload, so
        /// forms built by the factory open the job sample picker in single-select mode.
        /// </summary>
        public StandardSelectionForm() : this(false)
        {
            
        }

        public StandardSelectionForm(bool allowSamplePickerMultiSelection = false)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.allowSamplePickerMultiSelect = allowSamplePickerMultiSelection;

            ImageLoader imageLoader = ImageLoader.Instance;
            Icon = imageLoader.GetStandardIcon();

            ResultOIDs = new List<Guid>();
        }

		public CtrlDataBrowser Browser { get => ctrlDataBrowser; }

		private void cancelButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Selecting a grid item acts like pressing OK, as long as an object is actually selected.
        /// </summary>
        private void ctrlDataBrowser1_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
        {
            if (e.SelectedSelratiaObject != null)
            {
                okButton_Click(this, new EventArgs());
            }
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            // Clearing both fields first means a press that selects nothing usable leaves Samples
            // and FolderRow null, not holding the previous press's values.
            sampleBo = null;
            folderRow = null;

            if (ctrlDataBrowser.WhereIsFocus == CtrlDataBrowser.WhereIsFocusEnum.FocusTree)
            {
                folderRow = ctrlDataBrowser.SelectedTreeItem as FolderDS.FolderRow;
            }

            object selected = ctrlDataBrowser.SelectedItem;
            if (selected is SampleDS dataset)
            {
                sampleBo = new SampleBO(dataset);
                // The new business object uses the same row sort as the browser's dataset.
                sampleBo.Sample.DefaultView.Sort = dataset.Sample.DefaultView.Sort; // everything should have the same sort

            }
            else if (selected is ResultDS resultDs)
            {

                // An empty collector that samples from every selected result row are merged into.
                sampleBo = new SampleBO();
                SelectedFolderIsResultType = true; // Indicates that we are dealing with QC samples


                //will cycle across selected rows
                foreach (ResultDS.ResultRow resultRow in resultDs.Result)
                {
                    ResultOIDs.Add(resultRow.Result_OID);   // select the Result row as well
                    Guid oid;

                    // Each row is resolved to a sample in this order: predicted sample, then
                    // standard only, then asking the user. AskForSample can give Guid.Empty, and
                    // such a row is skipped.
                    if (ReturnPredictedSample)
                    {
                        oid = resultRow.Predicted_Sample_OID;

                        // A predicted sample counts as missing when it has zero spectrum
                        // measurements. For example, a row whose predicted sample was never
                        // measured falls back to its standard.
                        bool predictedSampleDoesNotExist = (new SampleImpl(oid).SpectrumMeasCollection.AllSpectrumMeas.Count == 0);
                        if (predictedSampleDoesNotExist)
                        {
                            oid = resultRow.Standard_Sample_OID;
                        }

                    }
                    else if (DoNotAskWhatSampleButUseOnlyStandard)
                    {
                        oid = resultRow.Standard_Sample_OID;
                    }
                    else
                    {
                        oid = AskForSample(resultRow);
                    }

                    // Prevents loading the same sample twice, for example when two selected
                    // results share one standard.
                    bool sampleAlreadyOnList = oid != Guid.Empty && sampleBo.Sample.FindBySample_OID(oid) != null;

                    if (oid != Guid.Empty && !sampleAlreadyOnList)
                    {
                        // With correction on, the sample is loaded into a fresh object so only it
                        // gets this row's correction. Otherwise it is loaded straight into the
                        // accumulating sampleBo.
                        SampleBO loadedSampleBo = this.autoApplyRenderCorrection ? new SampleBO() : sampleBo;
                        using (SampleDO sampleDO = new SampleDO())
                        {
                            sampleDO.GetSample(loadedSampleBo, oid);
                        }

                        if (this.autoApplyRenderCorrection)
                        {
                            // Only the sample just loaded is corrected with this result's factors,
                            // then appended to the samples collected so far.
                            sampleBo.Merge(ApplyRenderCorrection(loadedSampleBo, resultRow)!);
                        }

                        // The last row is taken to be the sample just added, and an empty name is
                        // replaced with the result's name.
                        if (sampleBo.Sample[^1].Name.Length==0)
                        {
                            sampleBo.Sample[^1].Name = resultRow.Name;
                        }
                    }
                }

            }
            else if (selected is BindingList<IFolder> folders)
            {
                //
                // Allow to use standards even on job level
                //

                if (folders.Count > 0 && folders[0] is IJob)
                {
                    // With a QC flag set, every selected job contributes its dependent standards,
                    // its physical samples or both, without any prompt. A sample is skipped if its
                    // dataset is null or its OID is already present.
                    if (this.ReturnQCSamples || this.ReturnQCStandard)
                    {
                        sampleBo = new SampleBO();
                        // if QC samples or standards are requested, don't ask and add the items.
                        foreach (IJob selectedJob in folders)
                        {
                            if (this.ReturnQCStandard)
                            {
                                foreach (SampleImpl sample in selectedJob.DependentStandardList)
                                {
                                    if (sample.SingleSampleDS != null && sampleBo.Sample.FindBySample_OID(sample.OID) == null)
                                    {
                                        sampleBo.Merge(sample.SingleSampleDS);
                                    }
                                }
                            }

                            if (this.ReturnQCSamples)
                            {
                                foreach (SampleImpl sample in selectedJob.PhysicalSamples)
                                {
                                    if (sample.SingleSampleDS != null && sampleBo.Sample.FindBySample_OID(sample.OID) == null)
                                    {
                                        sampleBo.Merge(sample.SingleSampleDS);
                                    }
                                }
                            }
                        }

                        // Closes at once, so FolderRow keeps whatever was read from the tree
                        // above.
                        Close();
                        return;
                    }

                    // Only the first selected job is offered in the picker.
                    var samplePickerForm = new JobSamplePickerForm(this.allowSamplePickerMultiSelect)
                    {
                        Job = (IJob)folders[0]
                    };

                    DialogResult dialogResult = samplePickerForm.ShowDialog(this);
                    samplePickerForm.Dispose();

                    // Cancelling the picker returns without closing, leaving Samples null and the
                    // browser open for another choice.
                    if (dialogResult == DialogResult.OK)
                    {
                        sampleBo = new SampleBO(samplePickerForm.SampleDS);
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // Reached by every branch that did not return. For a non-job folder or an unrecognized
            // selection, Samples stays null and only FolderRow may be set.
            Close();
        }

        /// <summary>
        /// Static, so the default button of the standard-or-sample prompt carries over between
        /// forms for the life of the process. Standard is the default until the user first answers.
        /// </summary>
        private static bool lastAnswerWasStandard = true;

        /// <summary>
        /// Returns the input unchanged when it is null, has no rows, or the result's render
        /// correction type is NONE. Otherwise it returns a new corrected object built from the
        /// first sample's type and the result's parameters.
        /// </summary>
        public static SampleBO? ApplyRenderCorrection(SampleBO sampleBO, ResultDS.ResultRow resultRow)
        {
            SampleBO resultSampleBo = sampleBO;

            if (sampleBO != null && sampleBO.Sample.Count > 0)
            {
                // The calculation parameters blob has to be loaded into the row before
                // CalculationParameters can be read.
                InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
                RENDER_CORRECTION_TYPE renderCorrectionType = ((CalculationParametersDS)new CalculationParametersBO(resultRow.CalculationParameters)).GetRenderCorrectionType();
                if (renderCorrectionType != RENDER_CORRECTION_TYPE.NONE)
                {
                    //ensure we have the same Instrument factors as the Result
                    if (sampleBO.Sample[0].SampleType != 6) 
                    {
                        SampleBO sampleBOTarget = new();
                        using (SampleDO sampleDO = new SampleDO())
                        {
                            sampleDO.GetSample(sampleBOTarget, resultRow.Target_Sample_OID);
                        }

                        double instrumentCorrection = sampleBOTarget.InstrumentCorrection;
                        double instrumentOffset = sampleBOTarget.InstrumentOffset;
                        sampleBO.SetRenderCorrection(instrumentCorrection, instrumentOffset);
                    }
                    //everything should be in place :-)
                    SampleBO correctedSampleBO = new();
                    // The input object stays uncorrected, although its render correction values
                    // may have been set above.
                    sampleBO.CopySampleToCorrected(correctedSampleBO, renderCorrectionType);
                    correctedSampleBO.CalculateLabAndColorPreview(true);
                    // Accepting changes leaves the corrected rows in the unchanged state.
                    correctedSampleBO.AcceptChanges();

                    resultSampleBo = correctedSampleBO;
                }
            }

            return resultSampleBo;
        }

        /// <summary>
        /// Asks about the last result row only. An empty result table gives Guid.Empty without a
        /// prompt.
        /// </summary>
        public static Guid AskForSample(ResultDS resultDs)
        {
            Guid sampleID = Guid.Empty;

            if (resultDs.Result.Count > 0)
            {
                sampleID = AskForSample(resultDs.Result[^1]);
            }

            return sampleID;
        }

        /// <summary>
        /// There are four cases. With only a standard, that standard is returned without a prompt.
        /// With neither sample, a notice is shown and Guid.Empty is returned. With both, the user
        /// chooses. With only a physical sample, no branch matches and Guid.Empty is returned.
        /// </summary>
        public static Guid AskForSample(ResultDS.ResultRow resultRow)
        {
            Guid sampleId = Guid.Empty;

            if (resultRow.IsPhysical_Sample_OIDNull() && !resultRow.IsStandard_Sample_OIDNull())
            {
                sampleId = resultRow.Standard_Sample_OID;
            }
            else if (resultRow.IsPhysical_Sample_OIDNull() && resultRow.IsStandard_Sample_OIDNull())
            {
                Literals literals = Literals.Instance;
                var messageBoxEx = MessageBoxExManager.CreateMessageBox();
                messageBoxEx.Text = literals.GetLiteral("NO_STANDARD_AND_NO_PHYSICAL_SAMPLE") + Environment.NewLine +
                                        literals.GetLiteral("PLEASE_SELECT_ANOTHER_RECIPE");
                messageBoxEx.Caption = literals.GetLiteral("QUESTION");
                messageBoxEx.Icon = MessageBoxExIcon.Question;
                messageBoxEx.AddButton(MessageBoxExButtons.Ok);
                messageBoxEx.Show();

                sampleId = Guid.Empty;
            }
            else if (!resultRow.IsPhysical_Sample_OIDNull() && !resultRow.IsStandard_Sample_OIDNull())
            {
                MessageBoxEx messageBoxEx = MessageBoxExManager.CreateMessageBox();
                Literals literals = Literals.Instance;
                string messageText = string.Format(
                    string.Format(LiteralsResx.Z0OrSample, CustomizedLiterals.Standard), 
                    resultRow.IsNameNull() ? "?" : resultRow.Name);
                messageBoxEx.Text = messageText;
                messageBoxEx.Caption = literals["QUESTION"];
                messageBoxEx.Icon = MessageBoxExIcon.Question;

                MessageBoxExButton buttonStandard = new MessageBoxExButton(
                    CustomizedLiterals.Standard, 
                    MessageBoxExResult.USERDEF1);
                messageBoxEx.AddButton(buttonStandard);

                MessageBoxExButton buttonTarget = new MessageBoxExButton(
                    literals["SAMPLE"], 
                    MessageBoxExResult.USERDEF2);
                messageBoxEx.AddButton(buttonTarget);

                messageBoxEx.AddButton(MessageBoxExButtons.Cancel);
                // The default button repeats the user's previous answer in any form.
                messageBoxEx.CustomDefaultButton = lastAnswerWasStandard ? buttonStandard : buttonTarget;
                MessageBoxExResult result = messageBoxEx.Show();

                // Cancelling leaves sampleId empty and lastAnswerWasStandard unchanged.
                if (result == MessageBoxExResult.USERDEF1)
                {
                    //standard
                    lastAnswerWasStandard = true;
                    sampleId = resultRow.Standard_Sample_OID;
                }
                else if (result == MessageBoxExResult.USERDEF2)
                {
                    //target
                    lastAnswerWasStandard = false;
                    sampleId = resultRow.Physical_Sample_OID;
                }
            }

            return sampleId;
        }

        /// <summary>
        /// Exposes sampleBo typed as SampleDS. It is null until an OK press collects something.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public SampleDS? Samples => sampleBo;

        [DefaultValue(null)]
        [Browsable(false)]
        public FolderDS.FolderRow? FolderRow => folderRow;

        /// <summary>
        /// Read by okButton_Click only for result selections, so it must be set before the dialog
        /// is shown.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(true)]
        public bool AutoApplyRenderCorrection
        {
            get => autoApplyRenderCorrection;
            set => autoApplyRenderCorrection = value;
        }

        /// <summary>
        /// The restriction is applied between BeginInit and EndInit on the browser.
        /// </summary>
        public void BrowseOnly(params FolderType[] myFolderTypes)
        {
            ctrlDataBrowser.BeginInit();
            ctrlDataBrowser.BrowseOnly(myFolderTypes);
            ctrlDataBrowser.EndInit();
        }

        public void SetFormTitle(string title)
        {
            Text = title;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Passes straight through to the hosted browser, overriding the true set in
        /// InitializeComponent.
        /// </summary>
        public bool BrowseBacking 
        {
            get {return ctrlDataBrowser.BrowseBacking;}
            set {ctrlDataBrowser.BrowseBacking = value;}
        }

        /// <summary>
        /// Sets up the browser with multi-select, folder type Unknown, and backing, calibration
        /// backing, brand, catalog, QC job, recipe and standard browsing turned on. It also makes
        /// OK and Cancel the form's accept and cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StandardSelectionForm));
            this.okButton = new SimpleButton();
            this.cancelButton = new SimpleButton();
            this.ctrlDataBrowser = new CtrlDataBrowser();
            ((ISupportInitialize)this.ctrlDataBrowser).BeginInit();
            this.SuspendLayout();
            //
            // okButton
            //
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.ButtonStyle = BorderStyles.Default;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            //
            // cancelButton
            //
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.ButtonStyle = BorderStyles.Default;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            //
            // ctrlDataBrowser
            //
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.BrowseBacking = true;
            this.ctrlDataBrowser.BrowseBrand = true;
            this.ctrlDataBrowser.BrowseCalibrationBacking = true;
            this.ctrlDataBrowser.BrowseCatalog = true;
            this.ctrlDataBrowser.BrowseQcJob = true;
            this.ctrlDataBrowser.BrowseRecipe = true;
            this.ctrlDataBrowser.BrowseStandard = true;
            this.ctrlDataBrowser.FolderTypeToSelect = FolderType.Unknown;
            this.ctrlDataBrowser.MultiSelect = true;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlDataBrowser1_OnSelectGridItem);
            //
            // StandardSelectionForm
            //
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ctrlDataBrowser);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "StandardSelectionForm";
            this.ShowInTaskbar = false;
            ((ISupportInitialize)this.ctrlDataBrowser).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The explicit interface members forward to the Form's own ShowDialog and Show.
        /// </summary>
        DialogResult IStandardSelectionForm.ShowDialog()
        {
            return ShowDialog();
        }

        void IStandardSelectionForm.Show()
        {
            Show();
        }
    }
}
