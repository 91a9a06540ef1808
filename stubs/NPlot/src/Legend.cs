// NPlot stand-in: the legend, a box listing each labelled plot with a stretch of its line.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NPlot
{
    /// <summary>
    /// Lists the labelled plots of a surface. It sits at the corner of the plot area named by
    /// AttachTo: along each edge either inside the plot area or outside it, then moved by XOffset
    /// and YOffset pixels.
    /// </summary>
    public class Legend
    {
        public enum Placement
        {
            Inside,
            Outside
        }

        private const int LineSampleWidth = 20;
        private const int Gap = 4;

        private PlotSurface2D.XAxisPosition xAttach = PlotSurface2D.XAxisPosition.Top;
        private PlotSurface2D.YAxisPosition yAttach = PlotSurface2D.YAxisPosition.Right;
        private int numberItemsHorizontally = -1;
        private int numberItemsVertically = -1;

        internal Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);

        /// <summary>Names the corner: the edge of the x axis (top or bottom) and of the y axis (left or right).</summary>
        public void AttachTo(PlotSurface2D.XAxisPosition xa, PlotSurface2D.YAxisPosition ya)
        {
            xAttach = xa;
            yAttach = ya;
        }

        /// <summary>Inside: within the plot area at the left or right edge; Outside: beyond that edge.</summary>
        public Placement HorizontalEdgePlacement { get; set; } = Placement.Outside;

        /// <summary>Inside: within the plot area at the top or bottom edge; Outside: beyond that edge.</summary>
        public Placement VerticalEdgePlacement { get; set; } = Placement.Inside;

        public int XOffset { get; set; }

        public int YOffset { get; set; }

        /// <summary>When false, a legend outside the plot area takes its room from the plot area.</summary>
        public bool NeverShiftAxes { get; set; }

        /// <summary>Items per row; setting it lifts the limit per column (the last one set counts).</summary>
        public int NumberItemsHorizontally
        {
            get => numberItemsHorizontally;
            set
            {
                numberItemsHorizontally = value;
                numberItemsVertically = -1;
            }
        }

        /// <summary>Items per column; setting it lifts the limit per row (the last one set counts).</summary>
        public int NumberItemsVertically
        {
            get => numberItemsVertically;
            set
            {
                numberItemsVertically = value;
                numberItemsHorizontally = -1;
            }
        }

        internal PlotSurface2D.XAxisPosition XAttach => xAttach;

        internal PlotSurface2D.YAxisPosition YAttach => yAttach;

        internal Size GetSize(Graphics g, IList<IPlot> plots)
        {
            if (plots.Count == 0)
            {
                return Size.Empty;
            }

            GetGrid(plots.Count, out int rows, out int columns);
            Size item = GetItemSize(g, plots);
            return new Size(columns * item.Width + Gap, rows * item.Height + Gap);
        }

        /// <summary>Where the legend's top left corner goes for the given plot area.</summary>
        internal Point GetPosition(Rectangle plotArea, Size size)
        {
            int x = yAttach == PlotSurface2D.YAxisPosition.Right
                ? (HorizontalEdgePlacement == Placement.Inside ? plotArea.Right - size.Width : plotArea.Right)
                : (HorizontalEdgePlacement == Placement.Inside ? plotArea.Left : plotArea.Left - size.Width);
            int y = xAttach == PlotSurface2D.XAxisPosition.Top
                ? (VerticalEdgePlacement == Placement.Inside ? plotArea.Top : plotArea.Top - size.Height)
                : (VerticalEdgePlacement == Placement.Inside ? plotArea.Bottom - size.Height : plotArea.Bottom);
            return new Point(x + XOffset, y + YOffset);
        }

        internal void Draw(Graphics g, Point position, IList<IPlot> plots)
        {
            if (plots.Count == 0)
            {
                return;
            }

            Size size = GetSize(g, plots);
            var box = new Rectangle(position, size);
            using (var background = new SolidBrush(Color.White))
            using (var border = new Pen(Color.Black))
            using (var text = new SolidBrush(Color.Black))
            {
                g.FillRectangle(background, box);
                g.DrawRectangle(border, box);

                GetGrid(plots.Count, out int rows, out _);
                Size item = GetItemSize(g, plots);
                for (int i = 0; i < plots.Count; i++)
                {
                    // Filled column by column.
                    int left = box.Left + Gap + i / rows * item.Width;
                    int top = box.Top + Gap + i % rows * item.Height;
                    plots[i].DrawInLegend(g, new Rectangle(left, top, LineSampleWidth, item.Height - Gap));
                    g.DrawString(plots[i].Label, Font, text, left + LineSampleWidth + Gap, top);
                }
            }
        }

        private void GetGrid(int count, out int rows, out int columns)
        {
            if (numberItemsHorizontally > 0)
            {
                columns = Math.Min(count, numberItemsHorizontally);
                rows = (count + columns - 1) / columns;
            }
            else if (numberItemsVertically > 0)
            {
                rows = Math.Min(count, numberItemsVertically);
                columns = (count + rows - 1) / rows;
            }
            else
            {
                rows = count;
                columns = 1;
            }
        }

        private Size GetItemSize(Graphics g, IList<IPlot> plots)
        {
            float width = 0;
            float height = Font.GetHeight(g);
            foreach (var plot in plots)
            {
                SizeF text = g.MeasureString(plot.Label ?? "", Font);
                width = Math.Max(width, text.Width);
                height = Math.Max(height, text.Height);
            }

            return new Size((int)Math.Ceiling(LineSampleWidth + Gap + width + Gap), (int)Math.Ceiling(height + Gap));
        }
    }
}
