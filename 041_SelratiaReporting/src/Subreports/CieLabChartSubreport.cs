/*
 * Renders a CIE Lab chart of a result's last sequence against a limit into an image and places it
 * in the detail band. The chart is configured between BeginInit and EndInit. It is sized from the
 * report width at a 650:350 ratio and turned into a picture box 5 units in from the top left.
 * ReportContentHeight is based on the chart height, which is only set once CreateSubreport has
 * run.
 */
using System.Drawing;
using Selratia.Biz.Interfaces;
using Selratia.Controls;
using Selratia.Domain.Interfaces.Biz;
using Selratia.NPlotPlus;
using Selratia.QC.Model;
using DevExpress.XtraReports.UI;

namespace Selratia.Reporting.Subreports;

public class CieLabChartSubreport : Subreport
{
    private readonly IResult result;
    private readonly ILimit limit;
    private readonly QcData qcData;

    /// <summary>
    /// One chart per subreport instance. Its size also feeds ReportContentHeight.
    /// </summary>
    private readonly CieLabChartNplot cieLabChart = new CieLabChartNplot(-1);

    public CieLabChartSubreport(
        IBuildingBlock buildingBlock,
        IResult result,
        ILimit limit,
        QcData qcData
        )
    {
        this.result = result;
        this.limit = limit;
        this.qcData = qcData;

        this.buildingBlock = buildingBlock;
    }

    public override void CreateSubreport()
    {
        base.CreateSubreport();

        // The chart is configured between BeginInit and EndInit, and the image is taken only after
        // EndInit.
        cieLabChart.BeginInit();

        cieLabChart.Autoupdate = true;
        cieLabChart.ShowLabels = true;
        cieLabChart.QcData = qcData;
        cieLabChart.SetSequence(result.LastResultSequence, limit);
        cieLabChart.Width = ReportContentWidth - 10;
        // Multiplication comes before the integer division. For example, a content width of 650
        // gives a chart of 640 by 340.
        cieLabChart.Height = (ReportContentWidth * 350 / 650) - 10; //650 : 350 Chartverhältnis x : y

        cieLabChart.EndInit();

        var pictureBox = new XRPictureBox
        {
            Image = cieLabChart.GetImage(),
            Size = cieLabChart.Size,
            Location = new Point(5, 5)
        };


        detail.Controls.Add(pictureBox);
    }

    /// <summary>
    /// Adds 10: the 5-unit top offset plus a matching margin below.
    /// </summary>
    public override int ReportContentHeight => cieLabChart.Height + 10;
}
