/*
 * Draws a bar chart of a job's pass/fail breakdown. CreateSeries first adds a bar series that is
 * transparent and borderless and has no points, whose name gives the total and 100%. It then adds
 * four one-bar series, for passed, failed, borderline and undefined, each valued by its
 * percentage. After the series exist, the chart goes into the detail band, the X axis is hidden,
 * the Y labels get a % suffix, and the chart is sized like the other chart subreports.
 */
#region

using System.Data;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;

#endregion

namespace Selratia.Reporting.Subreports;

internal class ScorecardSubreport : Subreport
{
  private readonly IJobReportInfo jobReportInfo;
  private readonly XRChart chart = new();

  public ScorecardSubreport(IBuildingBlock buildingBlock, IJob job)
  {
    jobReportInfo = job.JobReportInfo;
    this.buildingBlock = buildingBlock;
  }

  public override void CreateSubreport()
  {
    base.CreateSubreport();
    CreateSeries();
    detail.Controls.Add(chart);
    detail.Controls.Add(chart);
    // The cast throws unless the chart's diagram is an XYDiagram; it is read after the bar series
    // have been added.
    var diagram = (XYDiagram)chart.Diagram;
    diagram.AxisX.Visibility = DefaultBoolean.False;
    diagram.AxisY.Label.TextPattern = "{V} %";
    chart.Width = ReportContentWidth - 10;
    chart.Height = ReportContentWidth * 350 / 650 - 10;
  }

  private void CreateSeries()
  {
    // This series gets no data points; with a transparent fill and no border it contributes only
    // its name, such as "Total 40 (100%)".
    var series1 = new Series("Total "
      + jobReportInfo.Total + " (100%)", ViewType.Bar);
    series1.View.Color = Color.Transparent;
    ((BarSeriesView)series1.View).FillStyle.FillMode = FillMode.Solid;
    ((BarSeriesView)series1.View).Border.Visibility = DefaultBoolean.False;
    chart.Series.Add(series1);

    chart.Series.Add(CreateSeries(Passed.PASSED));
    chart.Series.Add(CreateSeries(Passed.FAILED));
    chart.Series.Add(CreateSeries(Passed.BORDERLINE));
    chart.Series.Add(CreateSeries(Passed.UNDEFINED));
  }

  private Series CreateSeries(IPassed passed)
  {
    var dataTable = new DataTable(passed.ToString());
    dataTable.Columns.Add("Argument", typeof(string));
    dataTable.Columns.Add("Value", typeof(double));

    var text = passed.Name;
    var dataRow = dataTable.NewRow();
    dataRow["Argument"] = passed.ToString();
    // ReferenceEquals matches only the shared Passed instances; any other IPassed leaves Value
    // unset, and its series text is just the name.
    if (ReferenceEquals(passed, Passed.PASSED))
    {
      dataRow["Value"] = jobReportInfo.PassedPercent;
      // Example: Passed 30 with PassedPercent 75 gives the series name "<name> 30 (75%)"; n0
      // rounds to whole numbers and adds group separators.
      text += " " + jobReportInfo.Passed + " (" + jobReportInfo.PassedPercent.ToString("n0") + "%)";
    }
    else
    {
      if (ReferenceEquals(passed, Passed.FAILED))
      {
        dataRow["Value"] = jobReportInfo.FailedPercent;
        text += " " + jobReportInfo.Failed + " (" + jobReportInfo.FailedPercent.ToString("n0") + "%)";
      }
      else
      {
        if (ReferenceEquals(passed, Passed.BORDERLINE))
        {
          dataRow["Value"] = jobReportInfo.BorderlinePercent;
          text += " " + jobReportInfo.Borderline + " (" + jobReportInfo.BorderlinePercent.ToString("n0") + "%)";
        }
        else
        {
          if (ReferenceEquals(passed, Passed.UNDEFINED))
          {
            dataRow["Value"] = jobReportInfo.UndefinedPercent;
            text += " " + jobReportInfo.Undefined + " (" + jobReportInfo.UndefinedPercent.ToString("n0") + "%)";
          }
        }
      }
    }

    dataTable.Rows.Add(dataRow);
    var series = new Series(text, ViewType.Bar);
    series.DataSource = dataTable;
    // The argument is a string label, so each of these series holds exactly one qualitative bar.
    series.ArgumentScaleType = ScaleType.Qualitative;
    series.ArgumentDataMember = "Argument";
    series.ValueScaleType = ScaleType.Numerical;
    series.ValueDataMembers.AddRange(new string[]
    {
      "Value"
    });
    // The bar colour is rebuilt from the status colour's ARGB parts, alpha included.
    series.View.Color = Color.FromArgb(passed.Color.A, passed.Color.R, passed.Color.G, passed.Color.B);
    ((BarSeriesView)series.View).FillStyle.FillMode = FillMode.Solid;
    // Point labels are hidden, so counts and percentages appear only in the series names.
    series.LabelsVisibility = DefaultBoolean.False;
    return series;
  }

  public override int ReportContentHeight => chart.Height + 10;
}
