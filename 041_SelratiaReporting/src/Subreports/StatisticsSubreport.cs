/*
 * Renders statistics tables as titled grids, one for each combination of statistics table and
 * table layout. For each StatisticsTable and each TableSettingsDS table row, taken in Index order,
 * it orders the layout's attribute rows by Index and keeps those whose key is a column of the
 * data. From them it builds header titles, widths and auto-width flags, and it converts every data
 * row into cell renderers. Each title label and TableRenderer is placed below the previous one,
 * with reportContentHeight carrying the running vertical position that ReportContentHeight
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.QC.Model;
using Selratia.Reporting;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using C5.Windows.Utils;

namespace Selratia.Reporting.Subreports
{
  public class StatisticsSubreport : Subreport
  {
    private int reportContentHeight;
    private readonly TableSettingsDS tableSettingsDs = new TableSettingsDS();
    private readonly List<StatisticsTable> statisticsTables = new List<StatisticsTable>();

    /// <summary>
    /// The field initializers are replaced by these arguments.
    /// </summary>
    public StatisticsSubreport(IBuildingBlock buildingBlock, TableSettingsDS tableSettingsDs, List<StatisticsTable> statisticsTables)
    {
      this.statisticsTables = statisticsTables;
      this.tableSettingsDs = tableSettingsDs;
      this.buildingBlock = buildingBlock;
    }

    public override void CreateSubreport()
    {
      base.CreateSubreport();

      reportContentHeight = 0;

      var cellWidth = ReportContentWidth - 10;

      foreach (StatisticsTable statisticsTable in statisticsTables)
      {
        foreach (TableSettingsDS.TableRow tableRow in tableSettingsDs.Table.OrderBy(t => t.Index))
        {
          tableSettingsDs.Attribute.DefaultView.Sort = "Index DESC";

          var rows = tableRow.GetAttributeRows();

          var columnKeys = new List<string>(rows.Length);

          var columnWidths = new List<decimal>(rows.Length);

          var autoWidths = new List<bool>(rows.Length);

          var data = new List<TableCellRenderer[]>();

          // Sorts the attribute rows ascending by Index. Each pass swaps the first adjacent pair
          // that is out of order and starts again, and the loop ends on a pass with no swap. For
          // example, 3,1,2 becomes 1,3,2 and then 1,2,3. Equal indexes are never swapped, so their
          // order is kept.
          var rc = true;

          while (rc)
          {
            rc = false;

            for (var rCnt = 0; rCnt < rows.Length - 1; rCnt++)
            {
              if (rows[rCnt].Index > rows[rCnt + 1].Index)
              {
                var tmpRow = rows[rCnt];
                rows[rCnt] = rows[rCnt + 1];
                rows[rCnt + 1] = tmpRow;

                rc = true;

                break;
              }
            }
          }

          foreach (var tableRowRow in rows)
          {
            if (!statisticsTable.StatisticsDataTable.Columns.Contains(tableRowRow.Key)) continue;

            var columnDefinition = QCStatisticsTableColumn.GetByKey(tableRowRow.Key);

            // The header title comes from the known QC column definition when one exists,
            // otherwise from the localized literal for the key.
            columnKeys.Add(columnDefinition != null ? columnDefinition.ColumnTitle : Literals.Instance.GetLiteral(tableRowRow.Key));

            columnWidths.Add(tableRowRow.Width);
            // A missing AutoWidth value counts as auto width.
            autoWidths.Add(tableRowRow.IsAutoWidthNull() || tableRowRow.AutoWidth);
          }

          foreach (DataRow statisticsTableRow in statisticsTable.StatisticsDataTable.Rows)
          {
            var referenceRenderers = new List<TableCellRenderer>();

            for (var cnt = 0; cnt < rows.Length; cnt++)
            {
              // Attributes whose key is not a column in the data are skipped for cells, as they
              // are in the column lists built above.
              if (!statisticsTableRow.Table.Columns.Contains(rows[cnt].Key)) continue;

              // Color preview cells keep the raw text and are marked with the color preview cell
              // type.
              if (rows[cnt].Key == "ColorPreview")
              {
                referenceRenderers.Add(new TableCellRenderer(statisticsTableRow[rows[cnt].Key].ToString(), DefaultFont,
                  CellType.COLOR_PREVIEW));
              }
              else
              {
                try
                {
                  // Numeric text is parsed in the current culture and rounded to the attribute's
                  // precision, so "12.3456" with Precision 2 becomes 12.35. Text that fails to
                  // parse lands in the catch and is shown unchanged.
                  var decimalValue = decimal.Parse(statisticsTableRow[rows[cnt].Key].ToString());

                  decimalValue = Math.Round(decimalValue, rows[cnt].Precision);

                  referenceRenderers.Add(new TableCellRenderer(decimalValue.ToString(CultureInfo.CurrentCulture), DefaultFont));
                }
                catch
                {
                  referenceRenderers.Add(new TableCellRenderer(statisticsTableRow[rows[cnt].Key].ToString(), DefaultFont));
                }
              }
            }

            data.Add(referenceRenderers.ToArray());
          }

          // The title shows the limit's display name and is repeated for every layout of the same
          // statistics table.
          var title = new XRLabel
          {
            Padding = new PaddingInfo(0, 0, 5, 0, 96),
            Font = new Font(DefaultFont.FontFamily, DefaultFont.Size, FontStyle.Bold | FontStyle.Italic),
            Text = statisticsTable.Limit.DisplayName,
            Location = new Point(5, reportContentHeight),
            Width = cellWidth
          };

          detail.Controls.Add(title);

          // The title takes one and a half font heights.
          reportContentHeight += DefaultFont.Height + DefaultFont.Height / 2;

          var renderer = new TableRenderer(ReportImpl.ReportDs.Borders, columnKeys, columnWidths, autoWidths, data)
          {
            EffectiveWidth = cellWidth,
            DefaultFont = DefaultFont,
            AlternatingRowForeground = ReportImpl.TableAlternatingRowForeground,
            AlternatingRowBackground = ReportImpl.TableAlternatingRowBackground,
            HeaderForeground = ReportImpl.TableHeaderForeground,
            HeaderBackground = ReportImpl.TableHeaderBackground,
            Location = new Point(5, reportContentHeight)
          };

          renderer.CreateTable();

          detail.Controls.Add(renderer);

          // The table's height plus a 5 px gap moves the position for the next title.
          reportContentHeight += renderer.Height + 5;
        }
      }
    }

    public override int ReportContentHeight => reportContentHeight;
  }
}
