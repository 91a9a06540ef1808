/*
 * Renders a PrintTable (captions, value rows and optional sums) as a single table in the detail
 * band. CreateSubreport lets the base set up the band first. It then builds one column object per
 * caption and one grid line per value row, and reads every cell's text through those columns into
 * TableCellRenderer rows. All of this goes to a TableRenderer placed 5 units from the left and
 * top. The running height starts at 5 and grows by the table height plus 5, so ReportContentHeight
 * is only meaningful after CreateSubreport has run.
 */
#region

using Selratia.BusinessObject;
using Selratia.Print;
using System;
using System.Collections.Generic;
using System.Drawing;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Windows.Ui;
using Selratia.Domain.Abstractions.Factory;

#endregion

namespace Selratia.Reporting.Subreports;

internal class PrintTableSubreport : Subreport
{
  private readonly PrintTable printTable;
  private readonly bool addSumRow;
  private readonly bool highlightRightColumn;

  /// <summary>
  /// Log is null when the service locator has no object factory, which is why it is only used
  /// through the null-conditional operator.
  /// </summary>
  private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
  private int reportContentHeight;

  /// <summary>
  /// The shorter constructors chain down to the full one, defaulting to no sum row and no
  /// highlighted right column.
  /// </summary>
  public PrintTableSubreport(IBuildingBlock buildingBlock, PrintTable printTable)
    : this(buildingBlock, printTable, false)
  {
  }

  public PrintTableSubreport(IBuildingBlock buildingBlock, PrintTable printTable, bool addSumRow)
    : this(buildingBlock, printTable, addSumRow, false)
  {
  }

  public PrintTableSubreport(IBuildingBlock buildingBlock, PrintTable printTable, bool addSumRow, bool highlightRightColumn)
  {
    this.buildingBlock = buildingBlock;
    this.printTable = printTable;
    this.addSumRow = addSumRow;
    this.highlightRightColumn = highlightRightColumn;
  }

  public override void CreateSubreport()
  {
    // Only a non-empty title replaces MinorTitle, and it is assigned before base.CreateSubreport
    // runs.
    if (!string.IsNullOrEmpty(printTable.TableTitle))
    {
      MinorTitle = printTable.TableTitle;
    }

    base.CreateSubreport();
    reportContentHeight = 5;
    // Ten units narrower than the content width, leaving 5 on each side to match the x position of
    // 5 used below.
    var tableWidth = ReportContentWidth - 10;
    var headers = new List<string>();
    var widths = new List<decimal>();
    var tableContent = new List<TableCellRenderer[]>();
    var printGridColumns = new List<IPrintGridColumn>(printTable.Captions.Count);
    var columnAutoWidths = new List<bool>(printTable.Captions.Count);
    var i = 0;
    foreach (var columnCaption in printTable.Captions)
    {
      headers.Add(columnCaption);
      // Every column starts with width 0 and auto-width on; both lists are passed unchanged to the
      // TableRenderer.
      widths.Add(0);
      columnAutoWidths.Add(true);

      var color = Color.White;
      // Colors and Titles, when present, are read by column position and need at least as many
      // entries as Captions, or the indexer throws.
      if (printTable.Colors is not null) color = printTable.Colors[i];

      var printGridColumn = new SpecialPrintGridColumn(i, columnCaption, DefaultFont, 0, color);
      if (printTable.Titles is not null)
      {
        printGridColumn.Title = printTable.Titles[i];
      }

      printGridColumns.Add(new StandardPrintGridColumn(printGridColumn, false));
      i++;
    }

    var printGridLines = new List<IPrintGridLine>();
    for (var j = 0; j < printTable.Values.Count; j++)
    {
      var printGridLine = new StandardPrintGridLine(new SpecialPrintGridLine(printTable.Values[j]));
      // This background is set on the grid line only; the cells built below take their colours
      // from itemCt.
      printGridLine.SelratiaBackground = j % 2 == 0 ? Constants.EVEN_ROW_COLOR : Constants.ODD_ROW_COLOR;
      printGridLines.Add(printGridLine);
    }

    // The sum row comes from printTable.Sums, is set in bold and is appended after all value rows,
    // with no line background of its own.
    if (addSumRow)
    {
      var specialPrintGridLine = new SpecialPrintGridLine(printTable.Sums);
      specialPrintGridLine.SetFont(FontHelper.GetBoldFont(DefaultFont));
      printGridLines.Add(new StandardPrintGridLine(specialPrintGridLine));
    }

    // itemCt starts at 1, so the first row is white on black and the second, fourth and so on take
    // the report's alternating colours; the sum row continues the same count.
    var itemCt = 1;
    foreach (var printGridLine in printGridLines)
    {
      var background = Color.White;
      var foreground = Color.Black;

      if (itemCt % 2 == 0)
      {
        background = ReportImpl.TableAlternatingRowBackground;
        foreground = ReportImpl.TableAlternatingRowForeground;
      }

      itemCt++;

      var renderers = new TableCellRenderer[printGridColumns.Count];
      for (var j = 0; j < printGridColumns.Count; j++)
      {
        var printGridColumn = printGridColumns[j];

        // If GetText throws, the exception is logged at debug level and the cell stays empty, so
        // one bad value does not stop the table from being built.
        var printValue = "";
        try
        {
          printValue = printGridLine.GetText(printGridColumn);
        }
        catch (Exception e)
        {
          Log?.Debug(e);
        }

        // Only the last column is bolded, and only when highlightRightColumn is set; a new bold
        // Font is created for each such cell.
        if (j == printGridColumns.Count - 1 && highlightRightColumn)
        {
          renderers[j] = new TableCellRenderer(printValue, new Font(DefaultFont, FontStyle.Bold), CellType.STRING, background, foreground);
        }
        else
        {
          renderers[j] = new TableCellRenderer(printValue, DefaultFont, CellType.STRING, background, foreground);
        }
      }

      tableContent.Add(renderers);
    }

    var tableRenderer = new TableRenderer(ReportImpl.ReportDs.Borders, headers, widths, columnAutoWidths, tableContent);
    tableRenderer.EffectiveWidth = tableWidth;
    tableRenderer.DefaultFont = DefaultFont;
    tableRenderer.Location = new Point(5, reportContentHeight);
    tableRenderer.HeaderForeground = ReportImpl.TableHeaderForeground;
    tableRenderer.HeaderBackground = ReportImpl.TableHeaderBackground;
    tableRenderer.AlternatingRowForeground = ReportImpl.TableAlternatingRowForeground;
    tableRenderer.AlternatingRowBackground = ReportImpl.TableAlternatingRowBackground;
    tableRenderer.CreateTable();
    detail.Controls.Add(tableRenderer);
    reportContentHeight += tableRenderer.Height + 5;
  }

  public override int ReportContentHeight => reportContentHeight;
}
