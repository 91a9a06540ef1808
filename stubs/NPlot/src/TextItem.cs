// NPlot stand-in: a text placed at a world position.
using System.Drawing;

namespace NPlot
{
    /// <summary>Writes Text with its top-left corner at the world point Start.</summary>
    public class TextItem : IDrawable
    {
        public TextItem(PointD position, string text)
        {
            Start = position;
            Text = text;
        }

        public PointD Start { get; set; }

        public string Text { get; set; }

        public Font TextFont { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);

        public Brush TextBrush { get; set; } = Brushes.Black;

        public virtual void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            var corner = new PointF(xAxis.WorldToPhysical(Start.X, true).X, yAxis.WorldToPhysical(Start.Y, true).Y);
            g.DrawString(Text, TextFont, TextBrush, corner);
        }
    }
}
