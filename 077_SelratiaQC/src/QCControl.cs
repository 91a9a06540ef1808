/*
 * Builds its child controls at construction or later through Init, and rebuilds the whole view in
 * UpdateData. UpdateData collects the standards to show, with one null entry for a recipe result,
 * and joins their result rows from QcData into one list. It gives that list to all five grids with
 * each tab's own attributes, then refreshes the tab captions and the trend chart. The QcData set
 * through QCData is the shared state: this control subscribes to its OnValueChanged and rebuilds
 * on relevant events, and Clear or Dispose unsubscribe. Commands on the highlighted row change the
 * data, set NeedSaving and call UpdateData, then raise a QcData event so other views follow.
 */
namespace Selratia.QC
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTab;
    using Selratia.Biz.Interfaces;
    using Selratia.Biz.LocalSettings;
    using Selratia.Biz.LocalSettings.Windows;
    using Selratia.Controls.UI;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Notification;
    using Selratia.EditSample;
    using Selratia.QC.Dialog;
    using Selratia.QC.Interfaces;
    using Selratia.QC.Model;

    /// <summary>
    /// The QC result view of one dependent standard (one tab of <see cref="QCTabControl"/>), or of
    /// all standards of the job at once (<see cref="DisplayMultiStandard"/>, sequential mode and the
    /// default template), or of a recipe result (the recipe wizard's QC step, created by name
    /// through SelratiaInstanceFactory.CreateInstanceQCControl). The results are shown in the five
    /// attribute grids of <see cref="QCDataControl"/> with the trend chart below them.
    /// </summary>
    public class QCControl : XtraUserControl, IQCDataAccessor, ISupportInitialize, IReadOnly
    {
        /// <summary>
        /// Whenever this is set, QCData_OnValueChanged is subscribed to it; Clear and Dispose
        /// remove that subscription.
        /// </summary>
        private QcData qcData;
        private IDependentStandard dependentStandard;
        /// <summary>
        /// Read only by UpdateData; setting it does not refresh the view on its own.
        /// </summary>
        private bool displayMultiStandard;
        private bool readOnly;
        private bool initialized;
        /// <summary>
        /// True between BeginInit and EndInit, while UpdateData does nothing.
        /// </summary>
        private bool initializing;
        /// <summary>
        /// resultGrids[i] sits on qcTabPages[i], and CurrentResultGrid depends on that order. Both
        /// arrays stay null until Init.
        /// </summary>
        private ResultGrid[] resultGrids;
        private XtraTabPage[] qcTabPages;

        private QCDataControl qcDataControl;
        private TrendChartControl trendChartControl;

        public QCControl() : this(true)
        {
        }

        /// <summary>
        /// With <paramref name="init"/> false the child controls are built later by <see cref="Init"/>,
        /// the first time the owning tab is shown.
        /// </summary>
        public QCControl(bool init)
        {
            // Until Init runs the child controls are null, so members that need them first check
            // initialized or the null arrays.
            if (init)
            {
                Init();
            }
        }

        public bool IsInitialized
        {
            get { return initialized; }
        }

        public void Init()
        {
            // A second call returns at once, so the grids are never built or subscribed twice.
            if (initialized)
            {
                return;
            }
            InitializeComponent();
            resultGrids = new[]
            {
                qcDataControl.resultGrid0, qcDataControl.resultGrid1, qcDataControl.resultGrid2,
                qcDataControl.resultGrid3, qcDataControl.resultGrid4
            };
            qcTabPages = new[]
            {
                qcDataControl.xtraTabPageCIELab, qcDataControl.xtraTabPageHunter, qcDataControl.xtraTabPageSpecial,
                qcDataControl.xtraTabPageXYZ, qcDataControl.xtraTabPageOthers
            };
            foreach (ResultGrid resultGrid in resultGrids)
            {
                // Each grid gets a reference back to this control, and a focus change in any grid
                // marks the chart again.
                resultGrid.SetQCControl(this);
                resultGrid.GridView.FocusedRowChanged += GridView_FocusedRowChanged;
            }
            initialized = true;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisplayMultiStandard
        {
            get { return displayMultiStandard; }
            set { displayMultiStandard = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDependentStandard DependentStandard
        {
            get { return dependentStandard; }
            set
            {
                // Always rebuilds, even for the same standard. The rebuild returns early while the
                // control is uninitialized or has no QcData.
                dependentStandard = value;
                UpdateData();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QcData QCData
        {
            get { return qcData; }
            set
            {
                if (qcData != null)
                {
                    // The old data's handler is removed first, so that data no longer rebuilds
                    // this view.
                    qcData.OnValueChanged -= QCData_OnValueChanged;
                }
                qcData = value;
                if (qcData != null)
                {
                    qcData.OnValueChanged += QCData_OnValueChanged;
                    UpdateData();
                }
            }
        }

        /// <summary>The result of the shown standard (for a recipe result: the recipe's result).</summary>
        public IResult Result
        {
            // Can be read before Init, since it needs only qcData.
            get { return qcData == null ? null : qcData.GetResult(dependentStandard); }
        }

        /// <summary>Measurements of samples follow the job's black/white setting.</summary>
        public MEASURE_TYPE MeasureType
        {
            get
            {
                // Without data or a job the measure type is WHITE.
                if (qcData != null && qcData.Job != null && qcData.Job.MeasureBlackWhite)
                {
                    return MEASURE_TYPE.WHITE_BLACK;
                }
                return MEASURE_TYPE.WHITE;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                // Before Init only the field is stored.
                if (resultGrids != null)
                {
                    foreach (ResultGrid resultGrid in resultGrids)
                    {
                        resultGrid.ReadOnly = value;
                    }
                }
            }
        }

        /// <summary>The parts of the view whose visibility the QC window's visibility settings switch.</summary>
        public IList<Control> VisibilityControlledControls
        {
            get
            {
                if (!initialized)
                {
                    // Returns a fresh empty list before Init, so callers can still loop over the
                    // result.
                    return new List<Control>();
                }
                return new List<Control> { qcDataControl, trendChartControl };
            }
        }

        /// <summary>The grid on the selected attribute tab.</summary>
        private ResultGrid CurrentResultGrid
        {
            get
            {
                if (!initialized)
                {
                    return null;
                }
                XtraTabPage page = qcDataControl.xtraTabControlLower.SelectedTabPage;
                int index = Array.IndexOf(qcTabPages, page);
                // When the selected page is not one of the five, for example when no page is
                // selected, the first grid is used.
                return index < 0 ? resultGrids[0] : resultGrids[index];
            }
        }

        public void UpdateData()
        {
            if (!initialized || initializing || qcData == null)
            {
                return;
            }

            var standards = new List<IDependentStandard>();
            if (qcData.IsRecipeResult())
            {
                // null stands for the recipe's own result in GetResult, and no chart standard is
                // added for it.
                standards.Add(null);
            }
            else if (qcData.Job != null)
            {
                // In single mode with no standard set nothing is added, and the grids get an empty
                // list.
                if (displayMultiStandard)
                {
                    IEnumerator<IDependentStandard> depEnum = qcData.Job.DependentStandardEnum;
                    while (depEnum.MoveNext())
                    {
                        standards.Add(depEnum.Current);
                    }
                }
                else if (dependentStandard != null)
                {
                    standards.Add(dependentStandard);
                }
            }

            var data = new List<ResultGridData>();
            // The chart's standards are cleared first, so only the ones gathered here are added.
            trendChartControl.ClearStandards();
            foreach (IDependentStandard standard in standards)
            {
                IResult result = qcData.GetResult(standard);
                IList<ILimit> limits = qcData.GetAllLimits(result);
                // The rows of all standards go into one list, each standard with its own limits.
                data.AddRange(qcData.GetPagedResultGridData(result, limits, -1, null));
                if (standard != null)
                {
                    trendChartControl.AddStandard(standard);
                }
            }

            for (int index = 0; index < resultGrids.Length; index++)
            {
                // The selection is cleared before the new rows arrive, so an old index cannot
                // point into them.
                resultGrids[index].SetSelectedRowIndex(-1);
                // Every grid gets the same rows; GetAttributes picks the columns for the tab at
                // this index.
                resultGrids[index].SetDataSourceAndColumns(data, qcData.GetAttributes(index, data));
            }
            UpdateTabs();

            trendChartControl.QcData = qcData;
            // Legend and breakdown grouping are offered only when several standards are shown.
            trendChartControl.ShowLegend = displayMultiStandard;
            trendChartControl.GroupByBreakdownPossible = displayMultiStandard;
            // Without a job the chart is not built.
            if (qcData.Job != null)
            {
                trendChartControl.CreateChart();
            }
            UpdateSelection();
        }

        /// <summary>Shows a tab only for the attribute groups that are visible on screen.</summary>
        private void UpdateTabs()
        {
            QcDisplayData displayData = qcData.QcDisplayData;
            for (int index = 0; index < qcTabPages.Length; index++)
            {
                qcTabPages[index].Text = displayData.GetTabName(index);
                // A tab shows only when its group is visible both on screen and as a tab page; the
                // caption is set either way.
                qcTabPages[index].PageVisible = displayData.IsVisibleOnScreen(index) && displayData.IsVisibleTabPage(index);
            }
        }

        /// <summary>The trend chart marks the sequence of the selected row against its limits.</summary>
        public void UpdateSelection()
        {
            ResultGrid grid = CurrentResultGrid;
            if (grid == null)
            {
                return;
            }
            ResultGridData row = grid.GetSelectedRow();
            // Rows without a sequence leave the chart's marking as it is.
            if (row == null || row.ResultSequenceLine == null || row.ResultSequenceLine.ResultSequence == null)
            {
                return;
            }
            trendChartControl.SetSequence(row.ResultSequenceLine.ResultSequence, row.Limits);
        }

        public void UpdateVisibility()
        {
            if (!initialized)
            {
                return;
            }
            foreach (ResultGrid resultGrid in resultGrids)
            {
                resultGrid.UpdateVisibility();
            }
        }

        /// <summary>
        /// In the recipe wizard (create/modify colour match) the view shows one recipe result: the
        /// trend over a job's samples has nothing to show there, so the chart is hidden.
        /// </summary>
        public void UpdateVisibilityColormatch(bool colormatch)
        {
            if (!initialized)
            {
                return;
            }
            // colormatch true hides the chart, and false shows it again.
            trendChartControl.Visible = !colormatch;
        }

        public void Clear()
        {
            // Only unsubscribes, and qcData stays set. Removing the handler again later does
            // nothing.
            if (qcData != null)
            {
                qcData.OnValueChanged -= QCData_OnValueChanged;
            }
        }

        /// <summary>Shows the current result page again (paging of the result list).</summary>
        public void SetResultPage()
        {
            UpdateData();
        }

        /// <summary>Selects the attribute tab the user had open last.</summary>
        public void SetLayout()
        {
            if (!initialized)
            {
                return;
            }
            QCSettings settings = UserSettings.Instance.GetQCSettings();
            // A stored index outside 0 to 4 is ignored, and the current tab stays selected.
            if (settings != null && settings.LowerTabIndex >= 0 && settings.LowerTabIndex < qcTabPages.Length)
            {
                qcDataControl.xtraTabControlLower.SelectedTabPageIndex = settings.LowerTabIndex;
            }
        }

        public void CloseAllGridEditors()
        {
            if (resultGrids == null)
            {
                return;
            }
            foreach (ResultGrid resultGrid in resultGrids)
            {
                // Closes the open cell editor of every grid, not only the selected one.
                resultGrid.GridView.CloseEditor();
            }
        }

        /// <summary>Samples are measured into a job that the view may change.</summary>
        public bool CanMeasure()
        {
            // True only when there is data, a job, and the view is not read-only.
            return qcData != null && qcData.Job != null && !readOnly;
        }

        /// <summary>Focuses the newest row of <paramref name="result"/> in the selected grid.</summary>
        public void FocusLastRow(IResult result)
        {
            ResultGrid grid = CurrentResultGrid;
            if (grid == null || grid.DataSource == null)
            {
                return;
            }
            IList<ResultGridData> rows = grid.DataSource;
            // The search runs from the end so the last matching row is focused; results are
            // compared by reference.
            for (int index = rows.Count - 1; index >= 0; index--)
            {
                var line = rows[index].ResultSequenceLine;
                if (line != null && line.ResultSequence != null && line.ResultSequence.Result == result)
                {
                    grid.SetSelectedRowIndex(index);
                    return;
                }
            }
        }

        private IResultSequence HighlightedSequence
        {
            get
            {
                ResultGrid grid = CurrentResultGrid;
                // Null when there is no grid, no selected row or no sequence line.
                ResultGridData row = grid == null ? null : grid.GetSelectedRow();
                if (row == null || row.ResultSequenceLine == null)
                {
                    return null;
                }
                return row.ResultSequenceLine.ResultSequence;
            }
        }

        /// <summary>Opens the highlighted sample in the sample editor.</summary>
        public void EditHighlightedItem()
        {
            IResultSequence sequence = HighlightedSequence;
            // Nothing opens unless a physical sample is behind the sequence.
            if (sequence == null || sequence.PhysicalSample == null)
            {
                return;
            }
            var standardDefForm = new StandardDefForm();
            standardDefForm.ShowControls(true, false, false, false, false);
            standardDefForm.Edit(sequence.PhysicalSample, TRI_STATE_BOOL.FALSE);
            // After Edit returns, the data is marked changed, the view is rebuilt and then the
            // standard update is raised.
            qcData.NeedSaving = true;
            UpdateData();
            qcData.FireUpdateStandard();
        }

        /// <summary>Lets the user set the category (and memo) of the highlighted result.</summary>
        public void EditCategoryOfHighlightedItem()
        {
            IResultSequence sequence = HighlightedSequence;
            // Categories need a job; without one nothing opens.
            if (sequence == null || qcData.Job == null)
            {
                return;
            }
            using (var form = new EditQCResultForm())
            {
                form.Init(qcData.Job, sequence);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Only an OK dialog marks the data changed and raises the accept event.
                    qcData.NeedSaving = true;
                    UpdateData();
                    qcData.FireAcceptData();
                }
            }
        }

        public void PrintHighlightedItem()
        {
            // With a job the printer gets a new QcData built from that job; otherwise it gets this
            // view's own data.
            var printer = new QCPrinter(qcData.Job != null ? new QcData(qcData.Job) : qcData);
            printer.Print();
        }

        public void ReportHighlightedItem()
        {
            // Uses the user's stored QC report print settings.
            ReportHighlightedItem(UserSettings.Instance.PrintSettingsQcReport);
        }

        public void ReportHighlightedItem(PrintSettings printSettings)
        {
            Selratia.Reporting.ReportCreator.CreateReport(qcData, printSettings);
        }

        /// <summary>Removes the results of the selected rows from the job.</summary>
        public void removeButton_Click()
        {
            ResultGrid grid = CurrentResultGrid;
            List<ResultGridData> rows = grid == null ? null : grid.GetSelectedRows();
            if (rows == null || rows.Count == 0)
            {
                return;
            }
            // Several selected rows can share one sequence, and the set makes sure each sequence
            // is deleted once.
            var done = new HashSet<IResultSequence>();
            foreach (ResultGridData row in rows)
            {
                IResultSequence sequence = row.ResultSequenceLine == null ? null : row.ResultSequenceLine.ResultSequence;
                if (sequence != null && done.Add(sequence))
                {
                    sequence.Result.Delete(sequence.Sequence);
                }
            }
            qcData.NeedSaving = true;
            UpdateData();
            // Removal raises the statistics update rather than the accept event.
            qcData.FireUpdateStatistics();
        }

        /// <summary>
        /// Swaps standard and highlighted sample: the result takes the highlighted sequence as its
        /// swapped standard; choosing the swapped one again swaps back.
        /// </summary>
        public void swapButton_Click()
        {
            IResultSequence sequence = HighlightedSequence;
            // With a job, its AllowSwapStandard must be set; without a job swapping is not
            // blocked.
            if (sequence == null || (qcData.Job != null && !qcData.Job.AllowSwapStandard))
            {
                return;
            }
            IResult result = sequence.Result;
            // Choosing sample A sets Swapped to A, and choosing A again sets it back to null.
            // Choosing B while A is swapped moves the swap to B.
            result.Swapped = result.Swapped == sequence ? null : sequence;
            qcData.NeedSaving = true;
            UpdateData();
            qcData.FireAcceptData();
        }

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            // Runs the rebuild that was skipped for calls made during initialization.
            initializing = false;
            UpdateData();
        }

        private void GridView_FocusedRowChanged(object sender, EventArgs e)
        {
            UpdateSelection();
        }

        private void QCData_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            // A disposed control that still receives events only unsubscribes itself.
            if (IsDisposed)
            {
                Clear();
                return;
            }
            // Changes of the whole data, the job or the shown standard rebuild the view.
            if (ev.child == null || ev.child == qcData.Job || (dependentStandard != null && ev.child == dependentStandard)
                || qcData.IsAcceptDataEvent(ev) || qcData.IsUpdatePageEvent(ev))
            {
                UpdateData();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing stops the shared QcData from calling into a disposed control.
                Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking is laid out from the last added control back. The trend chart therefore takes
        /// its 220 pixels at the bottom first, and the data control fills the rest. The chart's
        /// setup is bracketed by its own BeginInit and EndInit.
        /// </summary>
        private void InitializeComponent()
        {
            this.qcDataControl = new QCDataControl();
            this.trendChartControl = new TrendChartControl();
            ((ISupportInitialize)(this.trendChartControl)).BeginInit();
            this.SuspendLayout();
            // 
            // qcDataControl
            // 
            this.qcDataControl.Dock = DockStyle.Fill;
            this.qcDataControl.Name = "qcDataControl";
            // 
            // trendChartControl
            // 
            this.trendChartControl.Dock = DockStyle.Bottom;
            this.trendChartControl.Height = 220;
            this.trendChartControl.Name = "trendChartControl";
            // 
            // QCControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.qcDataControl);
            this.Controls.Add(this.trendChartControl);
            this.Name = "QCControl";
            ((ISupportInitialize)(this.trendChartControl)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
