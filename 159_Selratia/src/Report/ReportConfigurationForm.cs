/*
 * Lets the user edit a report's settings and style, then save it, save it as a copy in a chosen
 * folder, or preview it with sample data. Each tab page holds configuration controls; on Load the
 * form hands every control the report from the virtual ReportImpl property, which derived forms
 * supply. Edits stay in the controls until Apply pushes them into the report. For that reason
 * Save, Save As and Preview all call Apply first. Preview builds temporary business objects for
 * the report type and deletes them after the modal preview closes, except the standard-report
 * case.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Datasets;
using Selratia.Reporting.Windows;
using Selratia.Report;
using Selratia.Reporting.Reports;
using DevExpress.XtraReports.UI;
using Selratia.QC.Model;
using Selratia.Domain.Constants;
using System.Collections.Generic;

namespace Selratia.Report
{
    
    /// <summary>
    /// Shows configuration options for reports.
    /// </summary>
    public partial class ReportConfigurationForm : Selratia.Controls.UI.RootForm2
    {
        /// <summary>
        /// InitializeComponent builds the two tab pages and wires the button and Load handlers. The
        /// window icon is loaded but then hidden through IconOptions.ShowIcon.
        /// </summary>
        public ReportConfigurationForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.Icon = Selratia.Images.ImageLoader.Instance.GetColibriMainWindowIcon();
            this.IconOptions.ShowIcon = false;
        }

        private void simpleButtonSave_Click(object sender, System.EventArgs e)
        {
            this.ReportSave();
        }

        /// <summary>
        /// Handler for the Close button; closes the form with a Cancel result and applies nothing.
        /// </summary>
        private void simpleButtonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void simpleButtonSaveAs_Click(object sender, System.EventArgs e)
        {
            this.ReportSaveAs();
        }

        /// <summary>
        /// Applies changes.
        /// </summary>
        public virtual void Apply()
        {
            // Only the direct children of each tab page are visited. Any child deriving from
            // ReportConfigurationControl writes its pending edits into the report; nested controls
            // are not reached.
            foreach (DevExpress.XtraTab.XtraTabPage xtraTabPage in xtraTabControlReportConfiguration.TabPages)
                foreach (Control control in xtraTabPage.Controls)
                {
                    ReportConfigurationControl reportConfigurationControl = control as ReportConfigurationControl;
                    if (reportConfigurationControl != null)
                    {
                        reportConfigurationControl.Apply();
                    }
                }
        }

        /// <summary>
        /// Save this report as another one.
        /// </summary>
        public void ReportSaveAs()
        {
            // The controls push into the report first, then ReportImpl.Apply runs. The clone taken
            // next depends on both steps to hold the latest edits.
            Apply();
            this.ReportImpl.Apply();

            // Only the clone is named, moved and saved below; the original report object is never
            // saved here.
            ReportSettingsImpl reportImplCopy = this.ReportImpl.Clone();

            Selratia.DataBrowser.SelectionForms.SaveReportTemplateForm saveReportTemplateForm = new Selratia.DataBrowser.SelectionForms.SaveReportTemplateForm();
            saveReportTemplateForm.ReportTemplateName = this.ReportImpl.Name;
            // Cancelling discards the clone, so nothing is stored.
            if (saveReportTemplateForm.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                saveReportTemplateForm.Dispose();
                return;
            }

            Guid folderOid = saveReportTemplateForm.FolderOid;
            string reportName = saveReportTemplateForm.ReportTemplateName;
            saveReportTemplateForm.Dispose();

            IFolder iFolder = ColibriBusinessObjectFactory.GetFolderIfExists(folderOid);

            //adding the report to the selected folder
            reportImplCopy.RemoveFromAllFolders();
            reportImplCopy.AddToFolder(iFolder);
            reportImplCopy.Name = reportName;
            reportImplCopy.Save();

            // Marks the new copy as the last selected item in the chosen folder.
            OpenFoldersKeeper.Instance.SetLastSelectedItem(iFolder.OID, reportImplCopy.OID);
        }

        /// <summary>
        /// Saves this report.
        /// </summary>
        public void ReportSave()
        {
            // Only the controls' Apply runs here; unlike Save As and Preview, ReportImpl.Apply is
            // not called.
            Apply();

            // When the form is shown with ShowDialog, setting DialogResult closes it once this
            // handler returns. The result is Cancel even when the save succeeds.
            this.DialogResult = DialogResult.Cancel;

            // Only the first folder link row is checked. If it points to a real folder, the report
            // is saved in place and no dialog appears.
            if (this.ReportImpl.ReportSettingsDs.Folder_ReportSettings.Count > 0 &&
                this.ReportImpl.ReportSettingsDs.Folder_ReportSettings[0].Folder_OID != Guid.Empty)
            {
                this.ReportImpl.Save();
                return;
            }

            //if folder relation is empty
            Selratia.DataBrowser.SelectionForms.SaveReportTemplateForm saveReportTemplateForm = new Selratia.DataBrowser.SelectionForms.SaveReportTemplateForm();
            // With no folder link, the user picks a name and folder as in Save As. Here the report
            // itself, not a copy, is moved and saved.
            saveReportTemplateForm.ReportTemplateName = this.ReportImpl.Name;
            if (saveReportTemplateForm.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                saveReportTemplateForm.Dispose();
                return;
            }

            Guid folderOid = saveReportTemplateForm.FolderOid;
            string reportName = saveReportTemplateForm.ReportTemplateName;
            saveReportTemplateForm.Dispose();

            IFolder iFolder = ColibriBusinessObjectFactory.GetFolderIfExists(folderOid);

            // Drops existing links so the report ends up only in the chosen folder.
            this.ReportImpl.RemoveFromAllFolders();
            this.ReportImpl.AddToFolder(iFolder);
            this.ReportImpl.Name = reportName;
            this.ReportImpl.Save();

            OpenFoldersKeeper.Instance.SetLastSelectedItem(iFolder.OID, this.ReportImpl.OID);
        }

        /// <summary>Gets the Report.</summary>
        /// <remarks>Overridden by the inheriting classes.</remarks>
        [
        DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public virtual ReportImpl ReportImpl
        {
            // Returns null here, while Load, Save, Save As and Preview all dereference it, so a
            // derived form must override it.
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Skipped in the designer, where ReportImpl is null and there is no report to bind.
        /// </summary>
        private void ReportConfigurationForm_Load(object sender, System.EventArgs e)
        {
            if (!this.DesignMode)
            {
                // The two known controls get the report explicitly. The style control also gets
                // the report type, replacing the JobReport value set in the designer. The loop
                // below then reaches any other configuration controls on the pages.
                this.reportSettingsConfigurationControl.ReportImpl = this.ReportImpl;
                this.reportStyleConfigurationControl.ReportImpl = this.ReportImpl;
                this.reportStyleConfigurationControl.ReportType = this.ReportImpl.ReportType;

                //pass the report reference to ReportConfigurationControls
                foreach (DevExpress.XtraTab.XtraTabPage xtraTabPage in xtraTabControlReportConfiguration.TabPages)
                    foreach (Control control in xtraTabPage.Controls)
                    {
                        ReportConfigurationControl reportConfigurationControl = control as ReportConfigurationControl;
                        if (reportConfigurationControl != null)
                        {
                            reportConfigurationControl.ReportImpl = this.ReportImpl;
                        }
                    }
            }
        }

        private void simpleButtonPreview_Click(object sender, EventArgs e)
        {
            ShowPreview();
        }

        private void ShowPreview()
        {
            // Both Apply steps run so the preview reflects unsaved edits, as in Save As.
            Apply();

            this.ReportImpl.Apply();

            switch (this.ReportImpl.ReportType)
            {
                // Builds a standard and two physical samples, each cloned from the default
                // standard with one D8 spectrum for the same instrument. Sample 1 changes the
                // first value (0.4 to 0.42) and sample 2 the third (0.6 to 0.63), so each differs
                // from the standard in exactly one value.
                case ReportTypeEnum.JobReport:
                    //preview Sample Report
                    ISample iStandard = Selratia.BusinessObject.ColibriBusinessObjectFactory.GetDefaultStandard().Clone(false);
                    SpectrumBO spectrumBO = Selratia.BusinessObject.ColibriBusinessObjectFactory.CreateSpectrum(Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8.Code, "Instrument1", 0.4, 0.5, 0.6);
                    iStandard.SpectrumMeasCollection.AddMeasurement(spectrumBO);

                    ISample physicalSample1 = Selratia.BusinessObject.ColibriBusinessObjectFactory.GetDefaultStandard().Clone(false);
                    SpectrumBO spectrumBO1 = Selratia.BusinessObject.ColibriBusinessObjectFactory.CreateSpectrum(Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8.Code, "Instrument1", 0.42, 0.5, 0.6);
                    physicalSample1.SpectrumMeasCollection.AddMeasurement(spectrumBO1);

                    ISample physicalSample2 = Selratia.BusinessObject.ColibriBusinessObjectFactory.GetDefaultStandard().Clone(false);
                    SpectrumBO spectrumBO2 = Selratia.BusinessObject.ColibriBusinessObjectFactory.CreateSpectrum(Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8.Code, "Instrument1", 0.4, 0.5, 0.63);
                    physicalSample2.SpectrumMeasCollection.AddMeasurement(spectrumBO2);

                    IJob iJobTemplate = ColibriBusinessObjectFactory.GetDefaultJobTemplate().Clone(false);
                    // Each job template depends on the same standard and gets one physical sample
                    // measured against it.
                    iJobTemplate.AddDependentStandard((SampleImpl)iStandard);
                    iJobTemplate.AddPhysicalSample(true, physicalSample1, (SampleImpl)iStandard, false, false);

                    IJob iJobTemplate2 = ColibriBusinessObjectFactory.GetDefaultJobTemplate().Clone(false);
                    iJobTemplate2.AddDependentStandard((SampleImpl)iStandard);
                    iJobTemplate2.AddPhysicalSample(true, physicalSample2, (SampleImpl)iStandard, false, false);

                    // The two templates are combined into a single multi-entity job, which the
                    // report then reads through QcData.
                    IJob iJobSelected = JobCreator.GetMultiEntityJob(new List<IJob>() { iJobTemplate, iJobTemplate2 });

                    JobReport report = new Selratia.Reporting.Reports.JobReport(new QcData(iJobSelected), this.ReportImpl);
                    report.CreateReport();
                    // ShowPreviewDialog is modal, so the deletions below run only after the
                    // preview window is closed.
                    DevExpress.XtraReports.UI.XtraReportPreviewExtensions.ShowPreviewDialog(report);

                    // The two templates and the combined job are deleted after previewing.
                    iJobTemplate.Delete(true);
                    iJobTemplate2.Delete(true);
                    iJobSelected.Delete(true);
                    break;
                case ReportTypeEnum.StandardReport:
                    //preview Standard Report
                    ISample iStandard2 = Selratia.BusinessObject.ColibriBusinessObjectFactory.GetDefaultStandard().Clone(false);
                    SpectrumBO spectrumBO3 = Selratia.BusinessObject.ColibriBusinessObjectFactory.CreateSpectrum(Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8.Code, "Instrument1", 0.4, 0.5, 0.6);
                    iStandard2.SpectrumMeasCollection.AddMeasurement(spectrumBO3);

                    // The standard report previews a single cloned standard with one D8 spectrum;
                    // nothing is deleted afterwards.
                    StandardReport standardReport = new Selratia.Reporting.Reports.StandardReport((SampleImpl)iStandard2, this.ReportImpl);
                    standardReport.CreateReport();
                    DevExpress.XtraReports.UI.XtraReportPreviewExtensions.ShowPreviewDialog(standardReport);
                    break;
                // Advanced recipe reports have no preview. Report types without a case also do
                // nothing.
                case ReportTypeEnum.AdvancedRecipeReport:
                    break;

                case ReportTypeEnum.RecipeReport:
                    // The recipe preview uses a dummy recipe, and afterwards only the samples of
                    // its last sequence are deleted.
                    RecipeImpl recipeImpl = RecipeImpl.CreateNewDummy();

                    RecipeReport dhsJobReport = new RecipeReport(recipeImpl, this.ReportImpl);
                    dhsJobReport.CreateReport();
                    DevExpress.XtraReports.UI.XtraReportPreviewExtensions.ShowPreviewDialog(dhsJobReport);

                    recipeImpl.LastRecipeSequence.DeleteSamples();

                    break;
            }
        }
    }
}
