/*
 * Holds one configured statistics table for a job. It keeps its own copies of the default columns,
 * with visibility, display position and precision taken from a stored tab-attributes row, plus the
 * screen and printout flags read from that row. Columns are matched against the row's
 * comma-separated attribute list. A column is visible only if its name appears there, and its
 * index is its position in that list.
 */
namespace Selratia.QC.Model
{
    using System;
    using System.Linq;
    using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
    using Selratia.Localization.Abstractions;

    public class QcStatisticsTable
    {
        public QCStatisticsTableColumn[] ActualColumns;
        public BlobQCJobDS.StatisticsTabAttributesRow StatisticsTabAttributesRow;
        public BlobQCJobDS.StatisticsAttributePrecisionDataTable StatisticsAttributePrecisionDataTable = new BlobQCJobDS.StatisticsAttributePrecisionDataTable();

        public QcStatisticsTable()
        {
            this.CreateDefaultColumns();

            // Without a stored row, a fresh row is created whose attribute list is the
            // comma-joined default visible names. The resulting table mirrors the default visible
            // columns.
            this.StatisticsTabAttributesRow = new BlobQCJobDS.StatisticsTabAttributesDataTable().AddStatisticsTabAttributesRow(Literals.Instance.GetLiteral("STATISTICS"), 0, QcStatisticsDisplayData.GetDefaultAttributes(), true, true);

            var attributesArray = this.StatisticsTabAttributesRow.Attributes.Split(',');
            foreach (var col in this.ActualColumns)
            {
                col.Visible = false;

                for (int i = 0; i < attributesArray.Length; i++)
                {
                    if (col.Name == attributesArray[i])
                    {
                        col.Visible = true;
                        col.Index = i;

                        break;
                    }
                }
            }
        }

        public QcStatisticsTable(BlobQCJobDS.StatisticsTabAttributesRow statisticsTabAttributesRow, BlobQCJobDS.StatisticsAttributePrecisionDataTable dataTable)
        {
            this.CreateDefaultColumns();

            this.StatisticsTabAttributesRow = statisticsTabAttributesRow;
            this.StatisticsAttributePrecisionDataTable = dataTable;

            var attributes = statisticsTabAttributesRow.Attributes;
            var attributesArray = attributes.Split(',');

            foreach (var col in this.ActualColumns)
            {
                col.Visible = false;

                for (int i = 0; i < attributesArray.Length; i++)
                {
                    if (col.Name == attributesArray[i])
                    {
                        col.Visible = true;
                        col.Index = i;

                        break;
                    }
                }

                // Precision rows are keyed by the table row's Index, a comma and the column name;
                // for a row with Index 2 and a column named X the key is "2,X". Columns with no
                // matching row keep the precision they were copied with.
                var key = statisticsTabAttributesRow.Index.ToString() + "," + col.Name;

                foreach (BlobQCJobDS.StatisticsAttributePrecisionRow attributePrecisionRow in this.StatisticsAttributePrecisionDataTable)
                {
                    if (attributePrecisionRow.Attribute == key)
                    {
                        col.Precision = attributePrecisionRow.Precision;
                        break;
                    }
                }
            }

            // Columns whose ColumnKey appears in the attribute list are ordered by its position
            // there, and all others sort after them. OrderBy is stable, so the others keep their
            // catalogue order.
            this.ActualColumns = this.ActualColumns.OrderBy(column => Array.IndexOf(attributesArray, column.ColumnKey) > -1 ? Array.IndexOf(attributesArray, column.ColumnKey) : this.ActualColumns.Length).ToArray();
        }

        public void CreateDefaultColumns()
        {
            // Each default column is copied so that per-table changes to visibility, index and
            // precision stay out of the shared defaults.
            this.ActualColumns = new QCStatisticsTableColumn[QcStatisticsDisplayData.DefaultColumns.Count];

            for (int i = 0; i < QcStatisticsDisplayData.DefaultColumns.Count; i++)
            {
                this.ActualColumns[i] = new QCStatisticsTableColumn(QcStatisticsDisplayData.DefaultColumns[i]);
            }
        }

        public bool ShowOnScreen
        {
            get
            {
                return this.StatisticsTabAttributesRow.VisibleOnScreen;
            }
        }

        public bool ShowOnPrintout
        {
            get
            {
                return this.StatisticsTabAttributesRow.VisibleOnPrintout;
            }
        }
    }
}
