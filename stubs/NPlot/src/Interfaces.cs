// NPlot stand-in: what can be drawn on a plot surface.
using System.Drawing;

namespace NPlot
{
    /// <summary>Something drawn inside the plot area against an x and a y axis.</summary>
    public interface IDrawable
    {
        void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis);
    }

    /// <summary>A drawable with data: it suggests the axes that fit its data and has a legend entry.</summary>
    public interface IPlot : IDrawable
    {
        string Label { get; set; }

        Axis SuggestXAxis();

        Axis SuggestYAxis();

        void DrawInLegend(Graphics g, Rectangle startEnd);
    }

    /// <summary>Gives the brush that fills a rectangle (the plot background).</summary>
    public interface IRectangleBrush
    {
        Brush Get(Rectangle rectangle);
    }
}
