using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Drawing;

namespace Selratia.Reporting.Subreports;

/// <summary>
/// A cross-band box. The constructors only place it; CreateCrossBandBox must be called to give it a
/// visible border.
/// </summary>
public class CrossBandBoxRenderer : XRCrossBandBox
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CrossBandBoxRenderer"/> class.
    /// </summary>
    public CrossBandBoxRenderer()
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CrossBandBoxRenderer"/> class.
    /// </summary>
    /// <param name="startBand">The start band.</param>
    /// <param name="endBand">The end band.</param>
    /// <param name="startPoint">The start point.</param>
    /// <param name="endPoint">The end point.</param>
    /// <param name="width">The width.</param>
    public CrossBandBoxRenderer(Band startBand, Band endBand, Point startPoint, Point endPoint, int width)
    {
        StartBand = startBand;
        EndBand = endBand;
        StartPoint = startPoint;
        EndPoint = endPoint;
        Width = width;
    }

    /// <summary>
    /// Creates the cross band box.
    /// </summary>
    public void CreateCrossBandBox()
    {
        // A black border, one unit wide, on all four sides.
        BorderColor = Color.Black;
        BorderWidth = 1;
        Borders = BorderSide.All;
    }
}
