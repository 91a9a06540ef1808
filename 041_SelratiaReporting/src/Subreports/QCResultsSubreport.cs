/*
 * Builds one table for each table row in the settings, taken in ascending Index order, and fills
 * each with the QC result lines of a single result. The settings keys PassedFailedBackground and
 * ShowLimits are read once, and only the value "false" in any letter case turns either one off.
 * Each table's columns are its attribute rows sorted by Index. Every limit of every sorted result
 * grid data becomes one row, and the grid line's cell attributes decide the cell colours. Tables
 * are stacked downward: each is placed at the running height, which then grows by the table height
 * plus 5.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Print;
using Selratia.QC.Model;
using Selratia.Localization.Abstractions;

#endregion

namespace Selratia.Reporting.Subreports;

public class QCResultsSubreport : Subreport
{
  /// <summary>
  /// The initializer is replaced by the constructor argument, so the field always holds the
  /// caller's dataset.
  /// </summary>
  private readonly TableSettingsDS tableSettingsDs = new();
  private readonly IResult result;
  private readonly QcData qcData;
  private int reportContentHeight;

  public QCResultsSubreport(IBuildingBlock buildingBlock, IResult result, TableSettingsDS tableSettingsDs, QcData qcData)
  {
    this.tableSettingsDs = tableSettingsDs;
    this.result = result;
    this.qcData = qcData;
    this.buildingBlock = buildingBlock;
  }

  public override void CreateSubreport()
  {
    base.CreateSubreport();
    var passedFailedBackground = true;
    var passedFailedBackgroundRow = tableSettingsDs.KeyValuePair.FindByKey("PassedFailedBackground");
    // A missing key, or any value other than "false", keeps the default of true.
    if (passedFailedBackgroundRow is not null && passedFailedBackgroundRow.Value.ToLower() == "false")
    {
      passedFailedBackground = false;
    }

    var showLimits = true;
    var showLimitsRow = tableSettingsDs.KeyValuePair.FindByKey("ShowLimits");
    if (showLimitsRow is not null && showLimitsRow.Value.ToLower() == "false")
    {
      showLimits = false;
    }

    reportContentHeight = 5;
    var tableWidth = ReportContentWidth - 10;
    foreach (var tableRow in tableSettingsDs.Table.OrderBy(t => t.Index))
    {
      // This sets the sort of the attribute table's default view; the rows used for the columns
      // are put in order by the loop below.
      tableSettingsDs.Attribute.DefaultView.Sort = "Index DESC";

      var attributeRows = tableRow.GetAttributeRows();
      var headers = new List<string>(attributeRows.Length);
      var widths = new List<decimal>(attributeRows.Length);
      var autoWidths = new List<bool>(attributeRows.Length);
      var tableContent = new List<TableCellRenderer[]>();

      // A swap sort: after every swap the scan restarts from the front, and it stops when a full
      // pass makes no swap. For Index 3,1,2 the first pass gives 1,3,2, the next gives 1,2,3, and
      // a clean pass ends it. Equal indexes are never swapped, so they keep their original order.
      var sorted = true;
      while (sorted)
      {
        sorted = false;
        for (var i = 0; i < attributeRows.Length - 1; i++)
        {
          if (attributeRows[i].Index > attributeRows[i + 1].Index)
          {
            var temp = attributeRows[i];
            attributeRows[i] = attributeRows[i + 1];
            attributeRows[i + 1] = temp;

            sorted = true;
            break;
          }
        }
      }

      foreach (var attributeRow in attributeRows)
      {
        var column = QCTableColumn.GetByKey(attributeRow.Key);

        // A key with no matching QCTableColumn uses the localized literal for the key as its
        // header.
        headers.Add(column is not null ? column.ColumnCaption : Selratia.Localization.Abstractions.Literals.Instance.GetLiteral(attributeRow.Key));
        widths.Add(attributeRow.Width);
        // A null AutoWidth counts as auto width.
        autoWidths.Add(attributeRow.IsAutoWidthNull() || attributeRow.AutoWidth);
      }

      // Each limit of a result grid data becomes its own printed line; a result grid data with no
      // limits adds no rows.
      var resultGridData = qcData.GetSortedResultGridData(result.OID);
      var printGridLines = new List<IPrintGridLine>();

      foreach (var resultData in resultGridData)
      {
        foreach (var limit in resultData.Limits)
        {
          var resultRow = new ResultGridData(resultData.GetResultSequenceLine(limit.OID), resultData.Precision, resultData.Precisions);
          printGridLines.Add(new StandardPrintGridLine(resultRow));
        }
      }

      foreach (var printGridLine in printGridLines)
      {
        var renderers = new TableCellRenderer[attributeRows.Length];
        for (var index = 0; index < attributeRows.Length; index++)
        {
          var column = QCTableColumn.GetByKey(attributeRows[index].Key);
          var backColor = Color.White;
          var foreColor = Color.Black;

          // A cell carrying the marker background is drawn in the report's alternating row
          // colours, whatever the passed/failed setting is.
          if (printGridLine.GetAttributes(column).Background == Color.FromArgb(255, 230, 230, 255)) // we want to make sure the color check (passed or failed) is only applied for a cell with the alternating row background colour (this was done in QcGridView!)
          {
            backColor = ReportImpl.TableAlternatingRowBackground;
            foreColor = ReportImpl.TableAlternatingRowForeground;
          }
          else if (passedFailedBackground == false)
          {
            foreach (var attributeRow in attributeRows)
            {
              if (printGridLine.GetAttributes(QCTableColumn.GetByKey(attributeRow.Key)).Background == Color.FromArgb(255, 230, 230, 255))
              {
                backColor = ReportImpl.TableAlternatingRowBackground;
                foreColor = ReportImpl.TableAlternatingRowForeground;
                break;
              }
            }
          }
          else
          {
            // With passed/failed backgrounds on, the cell keeps the line's own background for that
            // column, with black text.
            backColor = printGridLine.GetAttributes(column).Background;
          }

          // A ColorPreview column gets a white background and a COLOR_PREVIEW cell built from the
          // plain text, with no precision or limits applied.
          if (column is not null && column.ColumnName == "ColorPreview")
          {
            backColor = Color.White;
            renderers[index] = new TableCellRenderer(printGridLine.GetText(column), DefaultFont, CellType.COLOR_PREVIEW, backColor, foreColor);
          }
          else
          {
            // All other cells are formatted with the attribute row's precision and the ShowLimits
            // setting.
            renderers[index] = new TableCellRenderer(printGridLine.GetText(column, attributeRows[index].Precision, showLimits), DefaultFont, CellType.STRING, backColor, foreColor);
          }
        }

        tableContent.Add(renderers);
      }

      var tableRenderer = new TableRenderer(ReportImpl.ReportDs.Borders, headers, widths, autoWidths, tableContent);
      tableRenderer.EffectiveWidth = tableWidth;
      tableRenderer.DefaultFont = DefaultFont;
      tableRenderer.AlternatingRowForeground = ReportImpl.TableAlternatingRowForeground;
      tableRenderer.AlternatingRowBackground = ReportImpl.TableAlternatingRowBackground;
      tableRenderer.HeaderForeground = ReportImpl.TableHeaderForeground;
      tableRenderer.HeaderBackground = ReportImpl.TableHeaderBackground;
      tableRenderer.Location = new Point(5, reportContentHeight);
      tableRenderer.CreateTable();
      detail.Controls.Add(tableRenderer);
      reportContentHeight += tableRenderer.Height + 5;
    }
  }

  public override int ReportContentHeight => reportContentHeight;
}
