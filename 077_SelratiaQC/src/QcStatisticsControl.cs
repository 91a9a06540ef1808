namespace Selratia.QC
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraTab;
    using Selratia.QC.Model;

    /// <summary>
    /// The statistics tab of the QC window (<see cref="QCTabControl"/>): one page per statistics
    /// tab of the job that is visible on screen, each listing one table per limit of the job's
    /// standards (rows from <see cref="QcStatisticsDisplayData.CalculateStatisticsTables"/>) with
    /// the sample name and the tab's visible columns, in the tab's order.
    /// </summary>
    public class QcStatisticsControl : XtraUserControl
    {
        private readonly QcData qcData;
        private readonly XtraTabControl tabControl;

        public QcStatisticsControl(QcData qcData)
        {
            this.qcData = qcData;
            this.tabControl = new XtraTabControl();
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.Controls.Add(this.tabControl);
            this.Name = "QcStatisticsControl";
            this.UpdateData();
        }

        private void UpdateData()
        {
            this.tabControl.TabPages.Clear();
            if (this.qcData == null || this.qcData.Job == null)
            {
                return;
            }

            QcStatisticsDisplayData displayData = new QcStatisticsDisplayData(this.qcData);
            List<StatisticsTable> statisticsTables = displayData.CalculateStatisticsTables();

            foreach (QcStatisticsTable table in displayData.ActualTables)
            {
                if (table.StatisticsTabAttributesRow != null && !table.ShowOnScreen)
                {
                    continue;
                }

                XtraTabPage page = new XtraTabPage();
                page.Text = table.StatisticsTabAttributesRow == null ? string.Empty : table.StatisticsTabAttributesRow.Name;
                page.AutoScroll = true;

                // The tables are stacked top-down in limit order; adding in reverse with Dock Top
                // keeps the first limit at the top.
                for (int i = statisticsTables.Count - 1; i >= 0; i--)
                {
                    page.Controls.Add(this.CreateTableGroup(table, statisticsTables[i]));
                }
                this.tabControl.TabPages.Add(page);
            }
        }

        private GroupControl CreateTableGroup(QcStatisticsTable table, StatisticsTable statisticsTable)
        {
            GroupControl group = new GroupControl();
            group.Text = statisticsTable.Limit == null ? string.Empty : statisticsTable.Limit.DisplayName;
            group.Dock = DockStyle.Top;
            group.Height = 60 + 22 * statisticsTable.StatisticsDataTable.Rows.Count;

            GridControl grid = new GridControl();
            GridView view = new GridView();
            grid.MainView = view;
            grid.Dock = DockStyle.Fill;
            view.OptionsBehavior.Editable = false;

            // The name column first, then the tab's visible columns in their order.
            view.Columns.AddVisible("Name");
            foreach (QCStatisticsTableColumn column in table.ActualColumns)
            {
                if (column.Visible && column.Name != "Name" && statisticsTable.StatisticsDataTable.Columns.Contains(column.Name))
                {
                    view.Columns.AddVisible(column.Name, column.ColumnCaption);
                }
            }
            grid.DataSource = statisticsTable.StatisticsDataTable;

            group.Controls.Add(grid);
            return group;
        }
    }
}
