// NPlot stand-in: the symbol a point plot draws at each point.
using System.Drawing;

namespace NPlot
{
    /// <summary>A symbol of a given size and colour drawn centred on a point.</summary>
    public class Marker
    {
        public enum MarkerType
        {
            TriangleUp,
            TriangleDown,
            Diamond,
            FilledCircle,
            FilledSquare,
            FilledTriangle,
            /// <summary>A plus sign inside a square (a selected point).</summary>
            Splus,
            /// <summary>A star of three crossing lines.</summary>
            Asterisk,
            None
        }

        public Marker()
            : this(MarkerType.Diamond, 4, Color.Black)
        {
        }

        public Marker(MarkerType type, int size)
            : this(type, size, Color.Black)
        {
        }

        public Marker(MarkerType type, int size, Color color)
        {
            Type = type;
            Size = size;
            Color = color;
        }

        public MarkerType Type { get; set; }

        /// <summary>Width and height of the symbol in pixels.</summary>
        public int Size { get; set; }

        public Color Color { get; set; }

        /// <summary>Draws the symbol centred on (x, y).</summary>
        public void Draw(Graphics g, int x, int y)
        {
            int half = Size / 2;
            var box = new Rectangle(x - half, y - half, Size, Size);
            using (var pen = new Pen(Color))
            using (var brush = new SolidBrush(Color))
            {
                switch (Type)
                {
                    case MarkerType.TriangleUp:
                        g.DrawPolygon(pen, new[] { new Point(x, box.Top), new Point(box.Right, box.Bottom), new Point(box.Left, box.Bottom) });
                        break;
                    case MarkerType.TriangleDown:
                        g.DrawPolygon(pen, new[] { new Point(box.Left, box.Top), new Point(box.Right, box.Top), new Point(x, box.Bottom) });
                        break;
                    case MarkerType.FilledTriangle:
                        g.FillPolygon(brush, new[] { new Point(x, box.Top), new Point(box.Right, box.Bottom), new Point(box.Left, box.Bottom) });
                        break;
                    case MarkerType.Diamond:
                        g.DrawPolygon(pen, new[] { new Point(x, box.Top), new Point(box.Right, y), new Point(x, box.Bottom), new Point(box.Left, y) });
                        break;
                    case MarkerType.FilledCircle:
                        g.FillEllipse(brush, box);
                        break;
                    case MarkerType.FilledSquare:
                        g.FillRectangle(brush, box);
                        break;
                    case MarkerType.Splus:
                        g.DrawRectangle(pen, box);
                        g.DrawLine(pen, box.Left, y, box.Right, y);
                        g.DrawLine(pen, x, box.Top, x, box.Bottom);
                        break;
                    case MarkerType.Asterisk:
                        g.DrawLine(pen, box.Left, y, box.Right, y);
                        g.DrawLine(pen, box.Left, box.Top, box.Right, box.Bottom);
                        g.DrawLine(pen, box.Left, box.Bottom, box.Right, box.Top);
                        break;
                    case MarkerType.None:
                        break;
                }
            }
        }
    }
}
