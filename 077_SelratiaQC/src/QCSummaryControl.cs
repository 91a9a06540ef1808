/*
 * Shows a quality-control summary made of a trend chart for a job's dependent standards and a
 * tabbed block of five result grids filled from a copy of the same data. Assigning QCData
 * subscribes to its value-changed event, makes the copy held in QCDataLastSample, then runs
 * UpdateQCTableTabs (grid columns and which tabs show) before UpdateData (chart setup and grid
 * rows). Later change events on the job, or with no child, repeat those two steps. User settings
 * supply the chosen lower tab, the trend chart options and whether only the first standard is
 * used.
 */
namespace Selratia.QC
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTab;
    using Selratia.Biz.Interfaces;
    using Selratia.QC.Interfaces;
    using Selratia.QC.Model;
	using Selratia.Domain.Notification;
	using Selratia.Biz.LocalSettings.Windows;
	using Selratia.Biz.Datasets;
	using Selratia.Framework.SequentialGuids;

    /// <summary>
    /// The control also serves as the data accessor handed to each grid through
    /// SetQCSummaryControl.
    /// </summary>
    public class QCSummaryControl : XtraUserControl, IQCDataAccessor, ISupportInitialize
    {
        /// <summary>
        /// Data the control is subscribed to; it drives the chart, the tab setup and the limits.
        /// </summary>
        private QcData _qcData;
        /// <summary>
        /// Copy built from each non-null QCData assignment; UpdateData reads grid rows from this
        /// object, not from _qcData.
        /// </summary>
        private QcData _qcDataLastSample;
        /// <summary>
        /// Built on first use in UpdateQCTableTabs; slot i holds the page for resultGrids[i] and
        /// display tab i. Dispose sets it back to null.
        /// </summary>
        private XtraTabPage[] qcTabPages;
        /// <summary>
        /// Index i of this array is the tab index passed to GetAttributes, so the order must match
        /// qcTabPages.
        /// </summary>
        private readonly IResultGrid[] resultGrids;
        private bool displayMultiStandard;
        private IContainer components;
        private XtraTabControl xtraTabControlLower;
        private XtraTabPage xtraTabPageCIELab;
        private ResultGrid resultGrid0;
        private XtraTabPage xtraTabPageHunter;
        private ResultGrid resultGrid1;
        private XtraTabPage xtraTabPageSpecial;
        private ResultGrid resultGrid2;
        private XtraTabPage xtraTabPageXYZ;
        private ResultGrid resultGrid3;
        private XtraTabPage xtraTabPageOthers;
        private ResultGrid resultGrid4;
        private XtraTabPage xtraTabPageAll;
        private TrendChartControl trendChartControl;
        private GroupControl groupControlTrend;
        private GroupControl groupControlLastSample;

        public event ChangeTabEventHandler OnChangeTab;

        public QCSummaryControl()
        {
            InitializeComponent();
            resultGrids = new IResultGrid[5];
            resultGrids[0] = this.resultGrid0;
            resultGrids[1] = this.resultGrid1;
            resultGrids[2] = this.resultGrid2;
            resultGrids[3] = this.resultGrid3;
            resultGrids[4] = this.resultGrid4;
            resultGrid0.Tag = "NoStateRestauration";
            resultGrid1.Tag = "NoStateRestauration";
            resultGrid2.Tag = "NoStateRestauration";
            resultGrid3.Tag = "NoStateRestauration";
            resultGrid4.Tag = "NoStateRestauration";
            // At this point QCData is still null, so this call returns at its first check; the
            // real tab setup happens when QCData is assigned or EndInit runs.
            UpdateQCTableTabs();
            foreach (var resultGrid in resultGrids)
            {
                resultGrid.SetQCSummaryControl(this);
            }

            var settings = UserSettings.Instance.GetQCSettings();

            // The stored index is applied before the handler is attached, so restoring the tab
            // does not write back into the settings.
            xtraTabControlLower.SelectedTabPageIndex = settings.LowerTabIndex;
            xtraTabControlLower.SelectedPageChanged += xtraTabControlLower_SelectedPageChanged;
        }

        /// <summary>
        /// Null whenever QCData is null; the Precision and light properties below dereference it
        /// without a check, so they need QCData set.
        /// </summary>
        private QcDisplayData qcDisplayData
        {
            get
            {
                if (QCData == null)
                {
                    return null;
                }
                else
                {
                    return QCData.QcDisplayData;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisplayMultiStandard
        {
            get { return this.displayMultiStandard; }

            set
            {
                this.displayMultiStandard = value;
            }
        }

        /// <summary>
        /// Detaches from the data object's event and takes the "All" page off the tab control
        /// before the base disposal. Any exception in that cleanup is swallowed so base.Dispose
        /// still runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }

                    if (_qcData != null)
                    {
                        _qcData.OnValueChanged -= this.QCData_OnValueChanged;
                    }

                    if (xtraTabControlLower != null)
                    {
                        xtraTabControlLower.SelectedPageChanged -= xtraTabControlLower_SelectedPageChanged;
                        //Workaround fix for bug in DevExpress where they cant handle destroying tabcontrol, so we remove it here
                        //https://supportcenter.devexpress.com/ticket/details/t567190/v9-xtratabpage-throws-error-after-parent-tabcontrol-has-been-disposed
                        if (xtraTabControlLower.TabPages != null && xtraTabControlLower.TabPages.Count > 0 && xtraTabPageAll != null)
                        {
                            xtraTabControlLower.TabPages?.Remove(xtraTabPageAll);
                        }
                    }

                    qcTabPages = null;
                }
            }
            catch (Exception)
            {
                // Ignore
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Does nothing without data or when the last-sample section is turned off. Otherwise each
        /// grid gets the columns for its index, and each page gets its title and visibility from
        /// the display data.
        /// </summary>
        private void UpdateQCTableTabs()
        {
            if (QCData == null) { return; }
            if (!QCData.QcDisplayData.SummaryShowLastSample)
            {
                return;
            }
            int index = 0;

            foreach (var resultGrid in resultGrids)
            {
                resultGrid.AddColumns(this.qcDisplayData.GetAttributes(index++));
            }

            if (qcTabPages == null)
            {
                // Only slots 0 to 4 are filled, in the same order as resultGrids.
                qcTabPages = new XtraTabPage[QcDisplayData.MaxTabs];
                index = 0;
                qcTabPages[index++] = this.xtraTabPageCIELab;
                qcTabPages[index++] = this.xtraTabPageHunter;
                qcTabPages[index++] = this.xtraTabPageSpecial;
                qcTabPages[index++] = this.xtraTabPageXYZ;
                qcTabPages[index] = this.xtraTabPageOthers;
            }
            // The "All" page is hidden first and comes back only as a fallback. For example, if
            // all five indexes fail the checks below, every grid page is hidden and "All" alone
            // shows.
            this.xtraTabPageAll.PageVisible = false;
            var visiblePageFound = false;
            index = 0;
            foreach (var page in qcTabPages)
            {
                // Titles are overwritten from the display data on every call, replacing the
                // resource text.
                qcTabPages[index].Text = this.qcDisplayData.GetTabName(index);
                // A page shows only if both checks pass for its index.
                if (this.qcDisplayData.IsVisibleOnScreen(index) && this.qcDisplayData.IsVisibleTabPage(index))
                {
                    page.PageVisible = true;
                    visiblePageFound = true;
                }
                else
                {
                    page.PageVisible = false;
                }
                index++;
            }

            if (!visiblePageFound)
            {
                this.xtraTabPageAll.PageVisible = true;
            }
        }

        /// <summary>
        /// With no data, both group boxes are hidden. Otherwise the chart gets fresh settings and
        /// standards, and one combined row list is built across the dependent standards for the
        /// grids.
        /// </summary>
        public void UpdateData()
        {
            if (QCData == null)
            {
                groupControlTrend.Visible = false;
                groupControlLastSample.Visible = false;
                return;
            }

            var trendChartConfig = UserSettings.Instance.GetTrendChartConfig();

            TrendChartSettingsDS trendChartSettings = new TrendChartSettingsDS();
            // A new settings dataset with one settings row is built on every call from the user's
            // trend chart options.
            trendChartSettings.TrendChartSettings.AddTrendChartSettingsRow(SequentialGuidCreator.NewGuid(),
                trendChartConfig.GroupByBreakdowns,
                trendChartConfig.ShowTolerances,
                trendChartConfig.ShowBorderline,
                trendChartConfig.MarkDots,
                trendChartConfig.FillTolerances,
                trendChartConfig.LineStyle,
                true);

            foreach (string attrib in QCData.QcDisplayData.TrendAttributes)
            {
                // One attribute row per trend attribute, each flagged true.
                trendChartSettings.Attributes.AddAttributesRow(attrib, true);
            }

            // Standards are cleared first so repeated calls do not pile up standards on the chart.
            this.trendChartControl.ClearStandards();
            this.trendChartControl.TrendChartSettingsDs = trendChartSettings;
            this.trendChartControl.QcData = QCData;
            this.trendChartControl.ShowLegend = true;
            this.trendChartControl.GroupByBreakdownPossible = false;

            var resultGridDatas = new List<ResultGridData>();
            var depEnum = QCData.Job.DependentStandardEnum;

            var settings = UserSettings.Instance.GetQCSettings();

            while (depEnum.MoveNext())
            {
                var dependentStandard = depEnum.Current;
                this.trendChartControl.AddStandard(dependentStandard);
                var result = QCData.Job.GetResult(dependentStandard);

                // By default the limits come from the data for this result.
                IList<ILimit> list = QCData.GetAllLimits(result);

                // If the standard has its own limits and the job flag is false, those limits
                // replace the default list.
                if (dependentStandard.HasLimits && !QCData.Job.JobBeforeStandardLimits)
                {
                    var limitEnum = dependentStandard.LimitEnum;
                    list = new List<ILimit>();
                    while (limitEnum.MoveNext())
                    {
                        list.Add(limitEnum.Current);
                    }
                }

                IList<ResultGridData> resultGridData = QCDataLastSample.GetResultGridData(result, list, Precision, Precisions, true);
                foreach (var r in resultGridData)
                {
                    // StandardGridData rows are left out, so the grids get only the other row
                    // types, gathered over every standard processed.
                    if (!(r is StandardGridData))
                    {
                        resultGridDatas.Add(r);
                    }
                }

                if (settings != null)
                {
                    // With this setting on, the loop stops after the first standard from the
                    // enumerator, so the chart and grids each get only that one.
                    if (settings.ShowOnlyTopStandard)
                    {
                        break;
                    }
                }
            }

            if (QCData != null)
            {
                if (QCData.QcDisplayData.SummaryShowTrendchart)
                {
                    // Standards and settings are assigned above either way; the chart is only
                    // built when the trend section is shown.
                    this.trendChartControl.CreateChart();
                }
                if (QCData.QcDisplayData.SummaryShowLastSample)
                {

                    this.UpdateResultData(resultGridDatas);
                }
                groupControlTrend.Visible = QCData.QcDisplayData.SummaryShowTrendchart;
                groupControlLastSample.Visible = QCData.QcDisplayData.SummaryShowLastSample;
                // When only the grid section shows, it moves to the top-left, is anchored on all
                // sides and takes the control's full height.
                if (!QCData.QcDisplayData.SummaryShowTrendchart && QCData.QcDisplayData.SummaryShowLastSample)
                {
                    groupControlLastSample.Location = new System.Drawing.Point(3, 3);
                    groupControlLastSample.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
                    groupControlLastSample.Height = this.Height;
                }
            }
        }

        /// <summary>
        /// Each grid's selection is cleared to -1, then each concrete ResultGrid gets the same row
        /// list. The grids differ only in the columns set by UpdateQCTableTabs.
        /// </summary>
        private void UpdateResultData(IList<ResultGridData> data)
        {
            foreach (IResultGrid resultGrid in this.resultGrids)
            {
                resultGrid.SetSelectedRowIndex(-1);
                if (resultGrid is ResultGrid)
                {
                    (resultGrid as ResultGrid).DataSource = data;
                }
            }
        }

        /// <summary>
        /// Retrieve the ResultGrid based on the visible tab page. 
        /// </summary>
        public ResultGrid ResultGrid
        {
            // Returns the first ResultGrid among the selected page's direct children. The result
            // is null when no page is selected or when the "All" page is selected, since that page
            // holds no grid.
            get
            {
                XtraTabPage page = this.xtraTabControlLower.SelectedTabPage;

                if (page == null)
                {
                    return null;
                }

                foreach (var control in page.Controls)
                {
                    if (control is ResultGrid)
                    {
                        return (ResultGrid)control;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Only detaches the change handler; the data stays assigned and readable.
        /// </summary>
        public void Clear()
        {
            if (_qcData != null)
            {
                _qcData.OnValueChanged -= this.QCData_OnValueChanged;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QcData QCDataLastSample
        {
            // UpdateData reads rows from whatever object is set here; each non-null QCData
            // assignment replaces it.
            get { return _qcDataLastSample; }
            set { _qcDataLastSample = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QcData QCData
        {
            get { return this._qcData; }

            // The old handler is removed first, so assigning the same object again still leaves
            // one subscription. Assigning null only detaches; the field keeps the previous object.
            set
            {
                if (_qcData != null)
                {
                    _qcData.OnValueChanged -= this.QCData_OnValueChanged;
                }

                if (value != null)
                {
                    _qcData = value;
                    _qcDataLastSample = new QcData(value);
                    _qcData.OnValueChanged += this.QCData_OnValueChanged;
                    // Tabs and columns are set up before the data update fills the grids.
                    this.UpdateQCTableTabs();
                    this.UpdateData();
                }
            }
        }

        /// <summary>
        /// If the control is already disposed, it detaches and stops. Otherwise it refreshes only
        /// for changes on the job itself or with no child; changes on other children are ignored.
        /// </summary>
        private void QCData_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            if (this.IsDisposed)
            {
                if (_qcData != null)
                {
                    _qcData.OnValueChanged -= this.QCData_OnValueChanged;
                }
                return;
            }
            else
            {
                if (ev.child == null || ev.child == this.QCData.Job)
                {
                    UpdateQCTableTabs();
                    UpdateData();
                    return;
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            // Reruns the tab setup after designer initialization; this does nothing while QCData
            // is null.
            this.UpdateQCTableTabs();
        }

        //as tabpages are destroyed during page selection this hack is to remember last position and use it in newly created grid
        private void xtraTabControlLower_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // The index is stored only when a page is actually selected.
            if (e.Page != null)
            {
                UserSettings.Instance.QCSettings.LowerTabIndex = this.xtraTabControlLower.SelectedTabPageIndex;
            }
        }

        private int Precision
        {
            get { return (this.qcDisplayData).Precision; }
        }

        private IDictionary<string, int> Precisions
        {
            get { return (this.qcDisplayData).Precisions; }
        }

        /// <summary>
        /// Like the other light properties, this reads the illuminant name of the matching light
        /// and needs QCData to be set.
        /// </summary>
        private string MetamerismLight1
        {
            get { return (this.qcDisplayData).MetamerismLight1.Illuminant; }
        }

        private string MetamerismLight2
        {
            get { return (this.qcDisplayData).MetamerismLight2.Illuminant; }
        }

        private string ColorInconstancyLight1
        {
            get { return (this.qcDisplayData).ColorInconstancyLight1.Illuminant; }
        }

        private string ColorInconstancyLight2
        {
            get { return (this.qcDisplayData).ColorInconstancyLight2.Illuminant; }
        }

        /// <summary>
        /// Raises OnChangeTab with the given sample id; nothing happens if there are no
        /// subscribers.
        /// </summary>
        public void ChangeTab(Guid sampleGuid)
        {
            if (OnChangeTab != null)
                OnChangeTab(this, sampleGuid);
        }

        /// <summary>
        /// Builds six tab pages. Five of them each host one result grid, and the "All" page is left
        /// empty. All sizes and texts come from the resources. Layout is suspended around the setup
        /// and resumed once at the end. The CIELab page is selected here, but the constructor then
        /// replaces this with the stored index.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QCSummaryControl));
            this.xtraTabControlLower = new XtraTabControl();
            this.xtraTabPageCIELab = new XtraTabPage();
            this.resultGrid0 = new ResultGrid();
            this.xtraTabPageHunter = new XtraTabPage();
            this.resultGrid1 = new ResultGrid();
            this.xtraTabPageSpecial = new XtraTabPage();
            this.resultGrid2 = new ResultGrid();
            this.xtraTabPageXYZ = new XtraTabPage();
            this.resultGrid3 = new ResultGrid();
            this.xtraTabPageOthers = new XtraTabPage();
            this.resultGrid4 = new ResultGrid();
            this.xtraTabPageAll = new XtraTabPage();
            this.trendChartControl = new TrendChartControl();
            this.groupControlTrend = new GroupControl();
            this.groupControlLastSample = new GroupControl();
            ((ISupportInitialize)(this.xtraTabControlLower)).BeginInit();
            this.xtraTabControlLower.SuspendLayout();
            this.xtraTabPageCIELab.SuspendLayout();
            this.xtraTabPageHunter.SuspendLayout();
            this.xtraTabPageSpecial.SuspendLayout();
            this.xtraTabPageXYZ.SuspendLayout();
            this.xtraTabPageOthers.SuspendLayout();
            this.xtraTabPageAll.SuspendLayout();
            ((ISupportInitialize)(this.trendChartControl)).BeginInit();
            ((ISupportInitialize)(this.groupControlTrend)).BeginInit();
            this.groupControlTrend.SuspendLayout();
            ((ISupportInitialize)(this.groupControlLastSample)).BeginInit();
            this.groupControlLastSample.SuspendLayout();
            this.SuspendLayout();
            // 
            // xtraTabControlLower
            // 
            resources.ApplyResources(this.xtraTabControlLower, "xtraTabControlLower");
            this.xtraTabControlLower.Name = "xtraTabControlLower";
            this.xtraTabControlLower.SelectedTabPage = this.xtraTabPageCIELab;
            this.xtraTabControlLower.TabPages.AddRange(new XtraTabPage[] {
                this.xtraTabPageCIELab,
                this.xtraTabPageHunter,
                this.xtraTabPageSpecial,
                this.xtraTabPageXYZ,
                this.xtraTabPageOthers,
                this.xtraTabPageAll});
            // 
            // xtraTabPageCIELab
            // 
            this.xtraTabPageCIELab.Controls.Add(this.resultGrid0);
            this.xtraTabPageCIELab.Name = "xtraTabPageCIELab";
            resources.ApplyResources(this.xtraTabPageCIELab, "xtraTabPageCIELab");
            // 
            // resultGrid0
            // 
            resources.ApplyResources(this.resultGrid0, "resultGrid0");
            this.resultGrid0.Name = "resultGrid0";
            this.resultGrid0.ReadOnly = false;
            // 
            // xtraTabPageHunter
            // 
            this.xtraTabPageHunter.Controls.Add(this.resultGrid1);
            this.xtraTabPageHunter.Name = "xtraTabPageHunter";
            resources.ApplyResources(this.xtraTabPageHunter, "xtraTabPageHunter");
            // 
            // resultGrid1
            // 
            resources.ApplyResources(this.resultGrid1, "resultGrid1");
            this.resultGrid1.Name = "resultGrid1";
            this.resultGrid1.ReadOnly = false;
            // 
            // xtraTabPageSpecial
            // 
            this.xtraTabPageSpecial.Controls.Add(this.resultGrid2);
            this.xtraTabPageSpecial.Name = "xtraTabPageSpecial";
            resources.ApplyResources(this.xtraTabPageSpecial, "xtraTabPageSpecial");
            // 
            // resultGrid2
            // 
            resources.ApplyResources(this.resultGrid2, "resultGrid2");
            this.resultGrid2.Name = "resultGrid2";
            this.resultGrid2.ReadOnly = false;
            // 
            // xtraTabPageXYZ
            // 
            this.xtraTabPageXYZ.Controls.Add(this.resultGrid3);
            this.xtraTabPageXYZ.Name = "xtraTabPageXYZ";
            resources.ApplyResources(this.xtraTabPageXYZ, "xtraTabPageXYZ");
            // 
            // resultGrid3
            // 
            resources.ApplyResources(this.resultGrid3, "resultGrid3");
            this.resultGrid3.Name = "resultGrid3";
            this.resultGrid3.ReadOnly = false;
            // 
            // xtraTabPageOthers
            // 
            this.xtraTabPageOthers.Controls.Add(this.resultGrid4);
            this.xtraTabPageOthers.Name = "xtraTabPageOthers";
            resources.ApplyResources(this.xtraTabPageOthers, "xtraTabPageOthers");
            // 
            // resultGrid4
            // 
            resources.ApplyResources(this.resultGrid4, "resultGrid4");
            this.resultGrid4.Name = "resultGrid4";
            this.resultGrid4.ReadOnly = false;
            // 
            // trendChartControl
            // 
            resources.ApplyResources(this.trendChartControl, "trendChartControl");
            this.trendChartControl.Name = "trendChartControl";
            // 
            // groupControlTrend
            // 
            resources.ApplyResources(this.groupControlTrend, "groupControlTrend");
            this.groupControlTrend.Controls.Add(this.trendChartControl);
            this.groupControlTrend.Name = "groupControlTrend";
            // 
            // groupControlLastSample
            // 
            resources.ApplyResources(this.groupControlLastSample, "groupControlLastSample");
            this.groupControlLastSample.Controls.Add(this.xtraTabControlLower);
            this.groupControlLastSample.Name = "groupControlLastSample";
            // 
            // QCSummaryControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.groupControlLastSample);
            this.Controls.Add(this.groupControlTrend);
            this.Name = "QCSummaryControl";
            resources.ApplyResources(this, "$this");
            ((ISupportInitialize)(this.xtraTabControlLower)).EndInit();
            this.xtraTabControlLower.ResumeLayout(false);
            this.xtraTabPageCIELab.ResumeLayout(false);
            this.xtraTabPageHunter.ResumeLayout(false);
            this.xtraTabPageSpecial.ResumeLayout(false);
            this.xtraTabPageXYZ.ResumeLayout(false);
            this.xtraTabPageOthers.ResumeLayout(false);
            this.xtraTabPageAll.ResumeLayout(false);
            ((ISupportInitialize)(this.trendChartControl)).EndInit();
            ((ISupportInitialize)(this.groupControlTrend)).EndInit();
            this.groupControlTrend.ResumeLayout(false);
            ((ISupportInitialize)(this.groupControlLastSample)).EndInit();
            this.groupControlLastSample.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Signature used by OnChangeTab: the sender plus the id of the sample passed to ChangeTab.
        /// </summary>
        public delegate void ChangeTabEventHandler(object sender, Guid sampleGuid);
    }
}
