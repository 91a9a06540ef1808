/*
 * Shows and edits a job's display settings: a set of statistics tabs, each holding one
 * JobStatisticsDisplayTab, plus two summary check boxes. UpdateData rebuilds the tabs and check
 * boxes from the shared QcData model. AcceptData writes the tabs and check boxes back into the
 * job's BlobQCJobDS and display data. The QCData setter subscribes to the model's value-changed
 * event, and the handler routes each event either to AcceptData or to UpdateData. When the user
 * leaves this control, Navigate reads HasChanges, which accepts the UI state and compares
 * serialized snapshots to decide whether to ask the model to refresh statistics.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.ComponentModel;

using DevExpress.XtraEditors;

using Selratia.Biz.Interfaces;
using Selratia.Utils;
using Selratia.QC;
using Selratia.Localization.Abstractions;


using Selratia.QC.Interfaces;
using Selratia.Biz.Interfaces.Windows;
using Selratia.Auth;
using Selratia.QC.Model;
using Selratia.Controls.UI;

using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.Notification;

namespace Selratia.QC
{

    public class JobDisplayControl : DevExpress.XtraEditors.XtraUserControl, IQCDataAccessor, INavigationBarControl, IReadOnly, INavigationBarListener
    {

        #region Data

        /// <summary>
        /// Shared QC model; it is set only through QCData so that the event subscription always
        /// follows the current instance.
        /// </summary>
        QcData qcData = null;
        /// <summary>
        /// Backing field for ReadOnly; Enable changes Enabled without resetting it, so the two can
        /// disagree.
        /// </summary>
        bool readOnly = false;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.GroupControl groupControlStatistics;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlStatistics;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAddTab;
        private GroupControl groupControlSummary;
        private CheckEdit checkEditTrendchart;
        private CheckEdit checkEditLastSample;

        #endregion Data

        #region Construction/Destruction

        public JobDisplayControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #endregion Construction/Destruction

        #region Public Methods




        #region IQCDataAccesor Members
        /// <summary>
        /// Discards every existing statistics tab and builds new ones from QCData. This keeps the
        /// rule that each tab page's first control is a JobStatisticsDisplayTab, which AcceptData
        /// relies on.
        /// </summary>
        public void UpdateData()
        {
            // Statistics
            foreach (DevExpress.XtraTab.XtraTabPage p in xtraTabControlStatistics.TabPages)
            {
                foreach (Control c in p.Controls)
                {
                    c.Dispose();
                }
            }
            xtraTabControlStatistics.TabPages.Clear();

            QcStatisticsDisplayData statisticsData = new QcStatisticsDisplayData(QCData);
            // When there are no actual tables or the list is null, one default tab with the
            // localized "STATISTICS" caption is created, so the tab control is never left empty.
            if (statisticsData.ActualTables != null && statisticsData.ActualTables.Count > 0)
            {
                foreach (QcStatisticsTable t in statisticsData.ActualTables)
                {
                    JobStatisticsDisplayTab tab = new JobStatisticsDisplayTab(t, statisticsData.StatisticsAttributePrecisionTable);
                    tab.Dock = DockStyle.Fill;

                    // TabPages.Add returns the new page captioned with the table's attribute row
                    // name, and the editor is placed straight into it.
                    xtraTabControlStatistics.TabPages.Add(t.StatisticsTabAttributesRow.Name).Controls.Add(tab);
                }
            }
            else
            {
                JobStatisticsDisplayTab tab = new JobStatisticsDisplayTab(Literals.Instance.GetLiteral("STATISTICS"));
                tab.Dock = DockStyle.Fill;

                xtraTabControlStatistics.TabPages.Add(Literals.Instance.GetLiteral("STATISTICS")).Controls.Add(tab);
            };

            // Display data
            this.checkEditLastSample.Checked = this.QCData.QcDisplayData.SummaryShowLastSample;
            this.checkEditTrendchart.Checked = this.QCData.QcDisplayData.SummaryShowTrendchart;
        }

        public void UpdateVisibility()
        {
            // There is no  visibility to be changed for the Job Display tab
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                // Disabling the whole control also disables every child editor, so read-only mode
                // needs no per-control handling.
                this.Enabled = !value;
                readOnly = value;
            }
        }
        public void Enable()
        {
            this.Enabled = true;
        }
        /// <summary>
        /// Rebuilds the job dataset's statistics tables from the UI, then copies the two check
        /// boxes into the display data and into the first Blob row.
        /// </summary>
        public void AcceptData()
        {
            // Statistics
            BlobQCJobDS dataSet = QCData.Job.BlobQCJobDS;

            dataSet.StatisticsTabAttributes.Clear();
            dataSet.StatisticsAttributePrecision.Clear();

            // Commits the cleared state of the dataset before re-importing. ImportRow keeps each
            // copied row's RowState, so the imported rows carry the state they had in the tab
            // editors.
            dataSet.AcceptChanges();

            for (int tab = 0; tab < xtraTabControlStatistics.TabPages.Count; tab++)
            {
                // The cast assumes the first control on each page is a JobStatisticsDisplayTab, as
                // both UpdateData and the add button arrange.
                dataSet.StatisticsTabAttributes.ImportRow(((JobStatisticsDisplayTab)xtraTabControlStatistics.TabPages[tab].Controls[0]).StatisticsTabAttributesRow());

                foreach (BlobQCJobDS.StatisticsAttributePrecisionRow spr in ((JobStatisticsDisplayTab)xtraTabControlStatistics.TabPages[tab].Controls[0]).StatisticsAttributePrecisionDataTable().Rows)
                {
                    dataSet.StatisticsAttributePrecision.ImportRow(spr);
                }
            }

            // Display data
            QCData.QcDisplayData.SummaryShowLastSample = this.checkEditLastSample.Checked;
            QCData.QcDisplayData.SummaryShowTrendchart = this.checkEditTrendchart.Checked;
            // If the Blob table is empty, only QcDisplayData receives the check-box values.
            if (dataSet.Blob.Rows.Count > 0)
            {
                dataSet.Blob[0].SummaryShowTrendchart = this.checkEditTrendchart.Checked;
                dataSet.Blob[0].SummaryShowLastSample = this.checkEditLastSample.Checked;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QcData QCData
        {
            get
            {
                return qcData;
            }
            set
            {
                // Unhooks the previous model before replacing it, so only one model at a time
                // calls back into this control; assigning null just detaches.
                if (qcData != null)
                    qcData.OnValueChanged -= new ValueChangedEventHandler(_qcData_OnValueChanged);

                qcData = value;

                if (qcData == null)
                    return;

                qcData.OnValueChanged += new ValueChangedEventHandler(_qcData_OnValueChanged);
            }
        }

        #endregion

        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The handler is unhooked whether or not disposing is true, so the model stops calling
            // into a disposed control.
            if (qcData != null)
                qcData.OnValueChanged -= new ValueChangedEventHandler(_qcData_OnValueChanged);

            base.Dispose(disposing);
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Accept events pull the UI into the model. Update-standard events, and events with no
        /// child or whose child is the current job, rebuild the UI. All other events are ignored.
        /// </summary>
        private void _qcData_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            if (qcData.IsAcceptDataEvent(ev))
            {
                this.AcceptData();
            }
            else if (qcData.IsUpdateStandardEvent(ev))
            {
                this.UpdateData();
            }
            else if ((ev.child == null) || (ev.child == QCData.Job))
            {
                this.UpdateData();
            }
        }
        #endregion Private Methods

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobDisplayControl));
			groupControlStatistics = new DevExpress.XtraEditors.GroupControl();
			simpleButtonAddTab = new DevExpress.XtraEditors.SimpleButton();
			xtraTabControlStatistics = new DevExpress.XtraTab.XtraTabControl();
			groupControlSummary = new GroupControl();
			checkEditTrendchart = new CheckEdit();
			checkEditLastSample = new CheckEdit();
			((System.ComponentModel.ISupportInitialize)groupControlStatistics).BeginInit();
			groupControlStatistics.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)xtraTabControlStatistics).BeginInit();
			((System.ComponentModel.ISupportInitialize)groupControlSummary).BeginInit();
			groupControlSummary.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)checkEditTrendchart.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)checkEditLastSample.Properties).BeginInit();
			SuspendLayout();
			// 
			// groupControlStatistics
			// 
			resources.ApplyResources(groupControlStatistics, "groupControlStatistics");
			groupControlStatistics.Controls.Add(simpleButtonAddTab);
			groupControlStatistics.Controls.Add(xtraTabControlStatistics);
			groupControlStatistics.Name = "groupControlStatistics";
			// 
			// simpleButtonAddTab
			// 
			resources.ApplyResources(simpleButtonAddTab, "simpleButtonAddTab");
			simpleButtonAddTab.Name = "simpleButtonAddTab";
			simpleButtonAddTab.Click += new System.EventHandler(simpleButtonAddTab_Click);
			// 
			// xtraTabControlStatistics
			// 
			resources.ApplyResources(xtraTabControlStatistics, "xtraTabControlStatistics");
			xtraTabControlStatistics.Name = "xtraTabControlStatistics";
			// 
			// groupControlSummary
			// 
			resources.ApplyResources(groupControlSummary, "groupControlSummary");
			groupControlSummary.Controls.Add(checkEditTrendchart);
			groupControlSummary.Controls.Add(checkEditLastSample);
			groupControlSummary.Name = "groupControlSummary";
			// 
			// checkEditTrendchart
			// 
			resources.ApplyResources(checkEditTrendchart, "checkEditTrendchart");
			checkEditTrendchart.Name = "checkEditTrendchart";
			checkEditTrendchart.Properties.AutoWidth = true;
			checkEditTrendchart.Properties.Caption = resources.GetString("checkEditTrendchart.Properties.Caption");
			// 
			// checkEditLastSample
			// 
			resources.ApplyResources(checkEditLastSample, "checkEditLastSample");
			checkEditLastSample.Name = "checkEditLastSample";
			checkEditLastSample.Properties.AutoWidth = true;
			checkEditLastSample.Properties.Caption = resources.GetString("checkEditLastSample.Properties.Caption");
			// 
			// JobDisplayControl
			// 
			Appearance.Options.UseBackColor = true;
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			Controls.Add(groupControlSummary);
			Controls.Add(groupControlStatistics);
			Name = "JobDisplayControl";
			((System.ComponentModel.ISupportInitialize)groupControlStatistics).EndInit();
			groupControlStatistics.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)xtraTabControlStatistics).EndInit();
			((System.ComponentModel.ISupportInitialize)groupControlSummary).EndInit();
			groupControlSummary.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)checkEditTrendchart.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)checkEditLastSample.Properties).EndInit();
			ResumeLayout(false);
		}
        #endregion Component Designer generated code

        /// <summary>
        /// A new empty list on each read: no controls here take part in visibility control.
        /// </summary>
        public System.Collections.Generic.IList<System.Windows.Forms.Control> VisibilityControlledControls
        {
            get
            {
                return new List<Control>();
            }
        }

        #region Event-Handling

        public System.Windows.Forms.UserControl UserControl => this;

        /// <summary>
        /// Appends a page with the default localized caption and an empty statistics editor. The
        /// page must exist before the editor can be added to it.
        /// </summary>
        private void simpleButtonAddTab_Click(object sender, System.EventArgs e)
        {
            Control parentControl = xtraTabControlStatistics.TabPages.Add(Literals.Instance.GetLiteral("STATISTICS"));
            parentControl.Dock = DockStyle.Fill;

            JobStatisticsDisplayTab tab = new JobStatisticsDisplayTab(Literals.Instance.GetLiteral("STATISTICS"));
            tab.Dock = DockStyle.Fill;
            parentControl.Controls.Add(tab);
        }


        /// <summary>
        /// Never blocks navigation. Statistics are refreshed only when a job is selected, the user
        /// is leaving this control, and HasChanges reports a difference.
        /// </summary>
        public bool Navigate(UserControl from, UserControl to)
        {
            // skip if no Job is selected
            if (QCData.Job == null)
                return true;

            // otherwise update the statistics if the job display changed
            if (from == this)
            {
                if (HasChanges)
                {
                    QCData.FireUpdateStatistics();
                }
            }

            return true;
        }

        /// <summary>
        /// Reading this property has a side effect: it calls AcceptData. For example, if the
        /// trend-chart box was toggled, the Blob row's SummaryShowTrendchart changes and the XML
        /// differs, so the result is true. A second read right after that returns false, because
        /// the state has already been accepted.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                // compare the serialized data before and after accepting
                string oldValue;
                using (StringWriter sw = new StringWriter())
                {
                    QCData.Job.BlobQCJobDS.WriteXml(sw);
                    oldValue = sw.ToString();
                }

                this.AcceptData();

                string newValue;
                using (StringWriter sw = new StringWriter())
                {
                    QCData.Job.BlobQCJobDS.WriteXml(sw);
                    newValue = sw.ToString();
                }

                return oldValue != newValue;
            }
        }
        #endregion Event-Handling
    }
}
