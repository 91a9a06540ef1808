/*
 * Stack plot settings: background, relative display, grid visibility and color, the LambdaMin to
 * LambdaMax range with its tick size, and the selection color.
 */
using System.Drawing;

namespace Selratia.Mosaic.StackPlot3D
{
    public interface IPublicSettings
    {
        Color BackgroundColor { get; set; }
        bool ShowRelative { get; set; }
        bool ShowGrid { get; set; }
        Color GridColor { get; set; }
        float LambdaMin { get; set; }
        float LambdaMax { get; set; }
        float LambdaTickSize { get; set; }
        Color SelectionColor { get; set; }
    }
}
