/*
 * Runs a QC report. The filter control collects criteria, and the search button turns them into a
 * job search list, runs it, and walks each found job through its dependent standards, result
 * sequences and limits. The local filter methods drop entries at each level. What survives fills
 * three grids: jobs, standards and result lines. The NavigationBarManager pairs each status-bar
 * button with one control in the shared container panel, and Activate switches between them.
 * AcceptData must run before the search because it creates the search list. The XML export writes
 * whatever the result grid currently holds.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.XtraGrid;
using Selratia.Images;
using Selratia.QC.Model;
using Selratia.BusinessObject;

namespace Selratia.QC.QCReport
{
    public partial class QCReportMainForm : RootForm2, INavigationBarListener
    {
        /// <summary>
        /// Rebuilt by AcceptData on every search and null before the first one, so
        /// SearchButton_Click must call AcceptData before using it.
        /// </summary>
        private IJobSearchItemList searchItemList; 
        /// <summary>
        /// Separate from the designer's DevExpress barManager1; this one maps status-bar buttons to
        /// the controls they bring forward.
        /// </summary>
        readonly NavigationBarManager barManager = new NavigationBarManager();
     
        public QCReportMainForm()
        {
            // Must come first: the Add calls below use the buttons and grids created by the
            // designer code.
            InitializeComponent();
            // The standards button starts hidden; CheckBoxStandards_CheckedChanged shows it while
            // the standards checkbox is checked.
            this.barButtonStandardsSamples.Visibility = BarItemVisibility.Never;
            this.barManager.Add(this.barButtonFilter, qcReportFilterControl1, false);
            this.barManager.Add(this.barButtonResult, this.jobGrid1, false);
            this.barManager.Add(this.barButtonStandardsSamples, this.sampleGrid1, false );
            this.barManager.Add(this.barButtonResults, this.resultGrid1, false);
            // Called only after all four button/control pairs are registered.
            this.barManager.InitControls(this.panelControlsContainer);

            this.Icon = ImageLoader.Instance.GetQualityControlIcon();
            this.qcReportFilterControl1.SearchButton.Click += new EventHandler(SearchButton_Click);
            this.qcReportFilterControl1.SampleFilterPanel.CheckBoxStandards.CheckedChanged += new EventHandler(CheckBoxStandards_CheckedChanged);
            this.Load += new EventHandler(QCReportFilterControl_Load);
            this.sampleGrid1.ShowRemoveButton = false;
            this.jobGrid1.DoubleClick += new EventHandler(jobGrid1_DoubleClick); 
            this.InitGridControl(); 
        }

        private void jobGrid1_DoubleClick(object sender, EventArgs e)
        {
            // Nothing happens when no row is selected; otherwise the job opens in its own QC form.
            var job = jobGrid1.SelectedJob;
            if (job != null)
            {
                var mainForm = new QC.QCMainForm() { BO = job };
                mainForm.MyShow();
            }
        }

        private void InitGridControl()
        {
            List<QCTableColumn> col = new List<QCTableColumn>();
            // The list is created first, so when DefaultColumns is null the result grid simply
            // gets no columns from here.
            if (QcDisplayData.DefaultColumns == null)
                return;
            foreach (QCTableColumn c in QcDisplayData.DefaultColumns)
            {
                // Only columns with TabIndex 0 go to the result grid.
                if (c.TabIndex == 0)
                    col.Add(c);
            }
            this.resultGrid1.AddColumns(col  );
        }

        private void QCReportFilterControl_Load(object sender, EventArgs e)
        {
            // Skipped in the designer; at run time the filter control is shown first.
            if (this.DesignMode)
                return;            
            this.barManager.Activate(this.qcReportFilterControl1);
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            this.progressBar1.Visible = true;
            List<IJob> lstJob = new List<IJob>();
            
            // The view switches before the search runs: the sample grid when only standards are
            // wanted, otherwise the result grid.
            if (this.qcReportFilterControl1.SampleFilterPanel.OnlyStandards)
            {
                this.barManager.Activate(this.sampleGrid1);
            }
            else
            {
                this.barManager.Activate(this.resultGrid1);
            }

            // Builds a fresh searchItemList from the filter fields; Search below depends on it.
            AcceptData();
           
            searchItemList.Search();
            List<ISample> lstSample = new List<ISample>();
            IEnumerator<IJobSearchItem> enumResults = searchItemList.GetSearchResultEnum(); 
            // The counter rises once per enumerated job, before filtering, so the bar reaches its
            // maximum even when jobs are dropped. For example, with 20 results and 5 filtered, the
            // bar still ends at 20.
            this.progressBar1.Maximum = searchItemList.GetJobSearchDS().SearchResult.Count;
            // Flips once per job that yields at least one line, so rows alternate by job: the
            // first such job gets true, the next false, and so on. Only single-angle rows have
            // Zebra set.
            Boolean zebra = false;
            int counter = 0;
            var resultGridData = new List<ResultGridData>();
            while (enumResults.MoveNext())
            {
                // Each search item is reloaded by OID as a full job object.
                IJob job = ColibriBusinessObjectFactory.GetJob(enumResults.Current.OID);
                 // Makes sure a job enters lstJob once, and only when at least one of its limits
                 // survives filtering.
                 Boolean jobItemWasInList = false;
                 counter++;
                 this.progressBar1.Value = counter;
                if (JobFiltered(job))
                    continue;

                QcDisplayData qcDisplayData = new QcDisplayData(job); 
                // Builds a numeric format string; for example, Precision 2 gives "f2".
                String precision = "f" + qcDisplayData.Precision;
                IDictionary<string, int> precisions = qcDisplayData.Precisions;
                IEnumerator<IDependentStandard> enumDependentStandard = job.DependentStandardEnum;

                while (enumDependentStandard.MoveNext())
                {
                    if (StandardFiltered(enumDependentStandard.Current))
                        continue;

                    // The standard is reloaded by OID. masterWasInList adds it to lstSample once,
                    // and only when it produces a line.
                    IDependentStandard master = ColibriBusinessObjectFactory.GetDependentStandard(enumDependentStandard.Current.OID);
                    Boolean masterWasInList = false;
                    IEnumerator<IResultSequence> enum2 = job.GetResult(enumDependentStandard.Current).GetResultSequenceEnum();
                    while (enum2.MoveNext())
                    {
                        if (ResultSequenceFiltered(enum2.Current))
                            continue;
                        ISample sample = null;
                        Boolean zebraSample = true;
                        // Without a physical sample, sample stays null; SampleFiltered then keeps
                        // the sequence only when the sample-name filter is empty.
                        if (enum2.Current.HasPhysicalSample)
                        {
                            sample = enum2.Current.PhysicalSample;
                            zebraSample = false;
                        }
                            
                        if (SampleFiltered(sample))
                            continue;

                        IEnumerator<ILimit> enum3 = enum2.Current.LimitEnum;
                        // Each limit that passes LimitFiltered produces one or more grid lines for
                        // the current job, standard and sequence.
                        while (enum3.MoveNext())
                        {
                            if (LimitFiltered(enum3.Current))
                                continue;
                            if (jobItemWasInList == false)
                            {
                                zebra = !zebra;
                                lstJob.Add(job);
                                jobItemWasInList = true;
                            }
                            if (masterWasInList == false)
                            {
                                lstSample.Add(master);
                                masterWasInList = true;
                            }
                            if (zebraSample == false)
                                zebraSample = true;

                            // Stays 0 when the job has no slot or a single-angle geometry. A
                            // multi-angle geometry with 3 angles gives three lines per limit,
                            // numbered 1 to 3 in MultiAngleSequence.
                            int multiAngleCount = 0;
                            // add the number of lines for this multi-angle result
                            if( job.Slot != null && job.Slot.GeometryType.IsMultiAngle )
                            {
                                multiAngleCount = job.Slot.GeometryType.NumberOfAngles;
                            }

                            // With a physical sample, the row is a ResultGridData carrying a
                            // StandardGridData built from the same ResultSequenceStandardLine.
                            // Without one, the row is the StandardGridData alone.
                            if (enum2.Current.HasPhysicalSample)
                            {                                
                                if (multiAngleCount > 0 )
                                {
                                    for (int i = 1; i <= multiAngleCount; i++)
                                    {                                
                                        ResultSequenceStandardLine aLine = new ResultSequenceStandardLine(master, job, enum3.Current, null, qcDisplayData);
                                        ResultGridData resultSequenceLine = new ResultGridData(job, enum2.Current, enum3.Current, precision, precisions, qcDisplayData, aLine);
                                        resultSequenceLine.MultiAngleSequence = i;
                                        
                                        StandardGridData aligned = new StandardGridData(aLine, precision, precisions);
                                        aligned.MultiAngleSequence = i;
                                        resultSequenceLine.AssociatedStandardGridData = aligned;
                                        resultGridData.Add(resultSequenceLine);
                                    }
                                }
                                else
                                {
                                    ResultSequenceStandardLine aLine = new ResultSequenceStandardLine(master, job, enum3.Current, null, qcDisplayData);
                                    ResultGridData resultSequenceLine = new ResultGridData(job, enum2.Current, enum3.Current, precision, precisions, qcDisplayData, aLine);
                                    StandardGridData aligned = new StandardGridData(aLine, precision, precisions);
                                    resultSequenceLine.AssociatedStandardGridData = aligned;
                                    resultSequenceLine.ResultSequenceLine.Zebra = zebra;
                                    resultGridData.Add(resultSequenceLine);
                                }
                            }
                            else
                            {
                                if (multiAngleCount > 0)
                                {
                                    for (int i = 1; i <= multiAngleCount; i++)
                                    {
                                        ResultGridData amulti = new StandardGridData(new ResultSequenceStandardLine(master, job, enum3.Current, null, qcDisplayData), precision, precisions);
                                        amulti.MultiAngleSequence = i;
                                        resultGridData.Add(amulti );
                                    }
                                }
                                else
                                {
                                    StandardGridData a = new StandardGridData(new ResultSequenceStandardLine(master, job, enum3.Current, null, qcDisplayData), precision, precisions);
                                    a.ResultSequenceLine.Zebra = zebra;
                                    resultGridData.Add(a );
                                }
                            }
                        }

                        // Reached only by a sequence that passed the sequence and sample filters.
                        // In standards-only mode, the first such sequence per standard ends the
                        // sequence loop.
                        if (this.qcReportFilterControl1.SampleFilterPanel.OnlyStandards)
                            break;
                    }
                }
            }
            // All three grids are filled only after the whole walk finishes.
            this.resultGrid1.DataSource = resultGridData;
            this.jobGrid1.SetData(lstJob.GetEnumerator()); 
            this.sampleGrid1.SetData(lstSample.GetEnumerator() );
            this.progressBar1.Visible = false;
            // Export is possible only when at least one standard produced a line.
            this.simpleButtonWriteXML.Enabled = lstSample.Count > 0;
        }

        /// <summary>
        /// Returns true to exclude the job.
        /// </summary>
        private Boolean JobFiltered(IJob job)
        {
            if (this.qcReportFilterControl1.JobFilterPanel.CheckEditCreationDateChecked)
            {
                // Creation-date bounds compare ticks and are inclusive; the check applies only
                // while its checkbox is set.
                if (job.CreationDateLocal.Ticks < this.qcReportFilterControl1.JobFilterPanel.CreationDateFrom.Ticks)
                    return true;
                if (job.CreationDateLocal.Ticks > this.qcReportFilterControl1.JobFilterPanel.CreationDateTo.Ticks)
                    return true;
            }
            if (this.qcReportFilterControl1.JobFilterPanel.SlotFilter != null)
            {
                // With a slot filter chosen, jobs without a slot are excluded, and the rest must
                // match the slot by OID.
                if (job.Slot == null)
                    return true;
                if (job.Slot.OID != this.qcReportFilterControl1.JobFilterPanel.SlotFilter.OID)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true to exclude. Each text field is trimmed, and a blank field disables its
        /// check. A standard without a master standard is excluded as soon as either field has
        /// text.
        /// </summary>
        private Boolean StandardFiltered(IDependentStandard standard)
        {
            String name = this.qcReportFilterControl1.StandardFilterPanel.TextEditMasterName.Text.Trim();
            if (name.Length > 0)
            {
                if (standard.MasterStandard == null)
                    return true;
                // The name check is a case-insensitive substring match; for example, "blue" keeps
                // "Deep Blue".
                if (standard.MasterStandard.Name.ToUpper().Contains(name.ToUpper()) == false)
                    return true;
            }

            String aID = this.qcReportFilterControl1.StandardFilterPanel.TextEditMasterId.Text.Trim();
            if (aID.Length > 0)
            {
                if (standard.MasterStandard == null)
                    return true;
                // The ID check is a case-insensitive exact match, not a substring match.
                if (standard.MasterStandard.ID.ToUpper() != aID.ToUpper())
                    return true;
            }
            return false;
        }

        public Boolean ResultSequenceFiltered(IResultSequence seq)
        {
            // Inactive sequences are dropped only while ExcludeInactiveSamples is set; otherwise
            // every sequence passes.
            if( seq.IsActive == false && this.qcReportFilterControl1.SampleFilterPanel.ExcludeInactiveSamples == true )
                return true;
            return false;
        }
        
        /// <summary>
        /// Returns true to exclude. Matching is a case-insensitive substring test on the trimmed
        /// filter. An empty filter matches every name, because Contains of an empty string is true.
        /// </summary>
        private Boolean SampleFiltered(ISample sample)
        {
            if (sample == null)
            {
                if (string.IsNullOrEmpty(this.qcReportFilterControl1.SampleFilterPanel.TextEditSampleName.Text.Trim()))
                    return false;
                else
                    return true;
            }
            return !sample.Name.ToUpper().Contains( this.qcReportFilterControl1.SampleFilterPanel.TextEditSampleName.Text.Trim().ToUpper());
        }
        public Boolean LimitFiltered(ILimit limit)
        {
            // A null observer or mode means no filtering on that attribute. The observer is
            // compared with Equals, and the mode by its Code.
            IIlluminantObserver anObserver = this.qcReportFilterControl1.LimitFilterPanel.IlluminantObserver;
            if (anObserver != null)
                if( !anObserver.Equals(limit.IlluminantObserver) )
                    return true;

            SpectrumAdjustmentMode aMode = this.qcReportFilterControl1.LimitFilterPanel.SpectrumAdjustmentModeAttribute;
            if (aMode != null)
                if (limit.SpectrumAdjustmentModeAttribute.Code != aMode.Code)
                    return true;
            return false;
        }
        /// <summary>
        /// Navigation between controls is always allowed.
        /// </summary>
        public bool Navigate(UserControl from, UserControl to)
        {
            return true;
        }

        private void barButtonItemResult_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            barManager.Activate(this.jobGrid1);
        }

        private void barButtonStandardsSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            barManager.Activate(this.sampleGrid1);
        }

        private void barButtonFilter_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            barManager.Activate(qcReportFilterControl1);
        }

        public void AcceptData()
        {
            // A new list is created on each call, so no filter values carry over from a previous
            // search.
            searchItemList = ColibriBusinessObjectFactory.CreateJobSearchItemList();
               
            // The search dataset's first Properties row holds the search settings.
            JobSearchDS.PropertiesRow searchProperties = searchItemList.GetJobSearchDS().Properties[0];

            int maxResults = this.qcReportFilterControl1.JobFilterPanel.MaxResults;
            // A MaxResults of 0 means no limit, stored as a null MaxRecords rather than 0.
            if (maxResults == 0)
            {
                searchProperties.SetMaxRecordsNull();
            }
            else
            {
                searchProperties.MaxRecords = maxResults;
            }

            
            searchItemList.JobNameFilter = qcReportFilterControl1.JobFilterPanel.TextEditJobName.Text;
            searchItemList.JobIDFilter = qcReportFilterControl1.JobFilterPanel.TextEditJobId.Text;
            searchItemList.PartnerNameFilter = qcReportFilterControl1.JobFilterPanel.TextEditPartner.Text;
            searchItemList.LifeCycleStatusFilter = qcReportFilterControl1.JobFilterPanel.LifeCycleStatusFilter;
            // The modification-date range is applied only while its checkbox is checked.
            if (qcReportFilterControl1.JobFilterPanel.CheckEditModificationDateChecked)
            {
                searchItemList.ModifiedAfter = qcReportFilterControl1.JobFilterPanel.ModificationDateFrom;
                searchItemList.ModifiedBefore = qcReportFilterControl1.JobFilterPanel.ModificationDateTo;
            }

            searchItemList.StandardNameFilter = qcReportFilterControl1.StandardFilterPanel.TextEditStandardName.Text;
            searchItemList.StandardIDFilter = qcReportFilterControl1.StandardFilterPanel.TextEditStandardId.Text;
            searchItemList.BrandNameFilter = qcReportFilterControl1.StandardFilterPanel.TextEditBrand.Text;

            // Custom Properties
            qcReportFilterControl1.CustomPropertiesControl.CollectData();
            // CollectData runs first so the enumerated values reflect what is in the editors. Only
            // enabled properties with non-blank values become rows. customIdx rises only for added
            // rows, so the row indices stay contiguous from 0.
            IEnumerator<ICustomPropertyType> cEnumerator = qcReportFilterControl1.customProperties.CustomPropertyTypeEnum;
            short customIdx = 0;
            while (cEnumerator.MoveNext())
            {
                ICustomPropertyValue customProperty = qcReportFilterControl1.customProperties.GetCustomProperty(cEnumerator.Current);
                String aValue = customProperty.AsString.Trim();

                if (customProperty.Enabled && aValue.Length > 0)
                {
                    searchItemList.GetJobSearchDS().CustomProperties.AddCustomPropertiesRow(customIdx++, cEnumerator.Current.ID, aValue);
                }

            }

        }

        private void barButtonResults_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            barManager.Activate(this.resultGrid1);
        }

        private void simpleButtonWriteXML_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Title = Literals.Instance.GetLiteral("EXPORT_QC_JOB");
            saveFileDialog1.Filter = "XML Format (*.xml)|*.xml";
            saveFileDialog1.FileName = "qcExport.xml";
            if (DialogResult.OK != saveFileDialog1.ShowDialog())
                return;

            // Whatever the dialog returns, the file name is checked before the file is created.
            if (saveFileDialog1.FileName == null)
                return;

            // The root element is written around QcData's output. The finally block closes the
            // file and restores the cursor even when writing throws.
            System.IO.StreamWriter o = System.IO.File.CreateText(saveFileDialog1.FileName);
            try
            {
                o.WriteLine("<ColibriQCJob>");
                this.Cursor = Cursors.WaitCursor;
                QcData.WriteXml(resultGrid1.DataSource, o );
                o.WriteLine("</ColibriQCJob>");
                MessageBoxHelper.Instance.Information(saveFileDialog1.FileName + " " + Literals.Instance.GetLiteral("CREATED_CXV"));
            }
            finally
            {
                o.Close();
                this.Cursor = Cursors.Default;
            }
        }

        private void CheckBoxStandards_CheckedChanged(object sender, EventArgs e)
        {
            // The standards button shows exactly while the standards checkbox is checked.
            Boolean anIsChecked = this.qcReportFilterControl1.SampleFilterPanel.CheckBoxStandards.Checked;
            this.barButtonStandardsSamples.Visibility = anIsChecked ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        /// <summary>
        /// Detaches the handlers attached in the constructor. A newly created delegate with the
        /// same target and method counts as equal, so each -= removes the original subscription.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                this.Load -= new EventHandler(QCReportFilterControl_Load);

                if (this.qcReportFilterControl1 != null)
                {
                    if (this.qcReportFilterControl1.SearchButton != null)
                        this.qcReportFilterControl1.SearchButton.Click -= new EventHandler(SearchButton_Click);
                     // The null-conditional access keeps disposal from throwing when the sample
                     // filter panel is already gone.
                     if (this.qcReportFilterControl1.SampleFilterPanel?.CheckBoxStandards != null)
                        this.qcReportFilterControl1.SampleFilterPanel.CheckBoxStandards.CheckedChanged -= new EventHandler(CheckBoxStandards_CheckedChanged);
                }

                if (this.jobGrid1 != null)
                {
                    this.jobGrid1.DoubleClick -= new EventHandler(jobGrid1_DoubleClick);
                }
            }
            base.Dispose(disposing);
        }
    }
}
