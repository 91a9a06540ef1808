// Stand-in written for this project for DevExpress (DevExpress.XtraCharts): charts as plain holders
// of series, titles and axes; ChartControl draws the series as simple lines, points or bars.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts;

public enum DashStyle { Empty, Solid, Dash, Dot, DashDot, DashDotDot }

public enum FillMode { Empty, Solid, Gradient, Hatch }

public enum ScaleType { Auto, Qualitative, Numerical, DateTime }

public enum ViewType { Bar, Line, Point, Area, Pie, Spline }

public enum MarkerKind { Square, Diamond, Triangle, InvertedTriangle, Circle, Plus, Cross, Star, Pentagon, Hexagon }

public enum AxisAlignment { Near, Zero, Far }

public enum ChartTitleDockStyle { Top, Bottom, Left, Right }

/// <summary>A fill: its mode.</summary>
public class FillStyle
{
    public FillMode FillMode { get; set; } = FillMode.Solid;
}

/// <summary>A line: its dash and thickness.</summary>
public class LineStyle
{
    public DashStyle DashStyle { get; set; } = DashStyle.Solid;

    public int Thickness { get; set; } = 1;
}

/// <summary>A shadow under an element.</summary>
public class Shadow
{
    public bool Visible { get; set; }

    public Color Color { get; set; }
}

/// <summary>A point marker.</summary>
public class Marker
{
    public MarkerKind Kind { get; set; }

    public int Size { get; set; } = 8;

    public Color BorderColor { get; set; }

    public bool BorderVisible { get; set; }

    public FillStyle FillStyle { get; } = new FillStyle();
}

/// <summary>A chart title.</summary>
public class ChartTitle
{
    public string Text { get; set; }

    public Font Font { get; set; } = new Font("Tahoma", 12f);

    public Color TextColor { get; set; } = Color.Black;

    public StringAlignment Alignment { get; set; } = StringAlignment.Center;

    public ChartTitleDockStyle Dock { get; set; }

    public DefaultBoolean EnableAntialiasing { get; set; }

    public int Indent { get; set; }

    public bool Visible { get; set; } = true;
}

public class ChartTitleCollection : List<ChartTitle> { }

/// <summary>A title of an axis or a constant line.</summary>
public class AxisTitle
{
    public string Text { get; set; }

    public bool Visible { get; set; }
}

/// <summary>A range of an axis; null bounds mean automatic.</summary>
public class AxisRange
{
    public object MinValue { get; set; }

    public object MaxValue { get; set; }

    public void SetMinMaxValues(object min, object max)
    {
        MinValue = min;
        MaxValue = max;
    }

    public bool Auto { get; set; } = true;

    public bool AlwaysShowZeroLevel { get; set; }
}

/// <summary>A horizontal or vertical line at a value of an axis.</summary>
public class ConstantLine
{
    public ConstantLine() { }

    public ConstantLine(string name) { Name = name; }

    public ConstantLine(string name, object axisValue) : this(name) { AxisValue = axisValue; }

    public string Name { get; set; }

    public object AxisValue { get; set; }

    public Color Color { get; set; } = Color.Black;

    public string LegendText { get; set; }

    public bool ShowInLegend { get; set; }

    public bool ShowBehind { get; set; }

    public bool Visible { get; set; } = true;

    public AxisTitle Title { get; } = new AxisTitle();

    public LineStyle LineStyle { get; } = new LineStyle();
}

/// <summary>A band of an axis between two values.</summary>
public class Strip
{
    public Strip() { }

    public Strip(string name, object minLimit, object maxLimit)
    {
        Name = name;
        MinLimit = minLimit;
        MaxLimit = maxLimit;
    }

    public string Name { get; set; }

    public object MinLimit { get; set; }

    public object MaxLimit { get; set; }

    public Color Color { get; set; } = Color.LightGray;

    public string LegendText { get; set; }

    public bool ShowAxisLabel { get; set; }

    public bool ShowInLegend { get; set; }

    public bool Visible { get; set; } = true;

    public FillStyle FillStyle { get; } = new FillStyle();
}

/// <summary>How an axis's numbers are scaled.</summary>
public class NumericScaleOptions
{
    public bool AutoGrid { get; set; } = true;

    public double GridSpacing { get; set; } = 1;
}

/// <summary>The labels of an axis.</summary>
public class AxisLabel
{
    public bool Visible { get; set; } = true;

    public string TextPattern { get; set; }

    public Font Font { get; set; }
}

/// <summary>The grid lines of an axis.</summary>
public class GridLines
{
    public bool Visible { get; set; }

    public Color Color { get; set; } = Color.Gainsboro;
}

/// <summary>An axis of an XY diagram.</summary>
public class Axis
{
    public AxisRange WholeRange { get; } = new AxisRange();
    public AxisRange VisualRange { get; } = new AxisRange();
    public List<ConstantLine> ConstantLines { get; } = new List<ConstantLine>();
    public List<Strip> Strips { get; } = new List<Strip>();
    public NumericScaleOptions NumericScaleOptions { get; } = new NumericScaleOptions();
    public AxisLabel Label { get; } = new AxisLabel();
    public GridLines GridLines { get; } = new GridLines();
    public AxisTitle Title { get; } = new AxisTitle();
    public DefaultBoolean Visibility { get; set; }
    public AxisAlignment Alignment { get; set; }
    public bool Reverse { get; set; }
}

/// <summary>The area a chart draws in.</summary>
public class Diagram
{
}

/// <summary>A diagram with an X and a Y axis.</summary>
public class XYDiagram : Diagram
{
    public Axis AxisX { get; } = new Axis();

    public Axis AxisY { get; } = new Axis();

    public bool Rotated { get; set; }
}

/// <summary>The legend of a chart.</summary>
public class Legend
{
    public DefaultBoolean Visibility { get; set; }

    public bool Visible { get => Visibility != DefaultBoolean.False; set => Visibility = value ? DefaultBoolean.True : DefaultBoolean.False; }
}

/// <summary>The look of a series.</summary>
public class SeriesViewBase
{
    public Color Color { get; set; } = Color.Empty;
}

public class BarSeriesView : SeriesViewBase
{
    public FillStyle FillStyle { get; } = new FillStyle();

    public double BarWidth { get; set; } = 0.6;

    public Shadow Shadow { get; } = new Shadow();

    public SeriesBorder Border { get; } = new SeriesBorder();
}

/// <summary>The border of bars.</summary>
public class SeriesBorder
{
    public DefaultBoolean Visibility { get; set; }

    public Color Color { get; set; }
}

public class LineSeriesView : SeriesViewBase
{
    public LineStyle LineStyle { get; } = new LineStyle();

    public Marker LineMarkerOptions { get; } = new Marker();

    public DefaultBoolean MarkerVisibility { get; set; }
}

public class PointSeriesView : SeriesViewBase
{
    public Marker PointMarkerOptions { get; } = new Marker();
}

/// <summary>How one series or point is drawn now.</summary>
public class DrawOptions
{
    public Color Color { get; set; }
}

public class BarDrawOptions : DrawOptions
{
    public FillStyle FillStyle { get; } = new FillStyle();

    public Shadow Shadow { get; } = new Shadow();
}

public class PointDrawOptions : DrawOptions
{
    public Marker Marker { get; } = new Marker();
}

public class LineDrawOptions : DrawOptions
{
    public LineStyle LineStyle { get; } = new LineStyle();
}

/// <summary>A point of a series: an argument and its values.</summary>
public class SeriesPoint
{
    public SeriesPoint() { }

    public SeriesPoint(object argument, params double[] values)
    {
        Argument = argument;
        Values = values;
    }

    public object Argument { get; set; }

    public double[] Values { get; set; } = new double[0];

    public object Tag { get; set; }

    public Color Color { get; set; } = Color.Empty;
}

/// <summary>A series: its points (given or read from DataSource) and its view.</summary>
public class Series
{
    public Series() : this(string.Empty, ViewType.Line) { }

    public Series(string name, ViewType viewType)
    {
        Name = name;
        // Unlike DevExpress, which gives Area, Pie and Spline their own views, this stub gives
        // every view type other than Bar and Point a LineSeriesView, so such series are drawn as
        // plain lines.
        View = viewType switch { ViewType.Bar => new BarSeriesView(), ViewType.Point => new PointSeriesView(), _ => new LineSeriesView() };
    }

    public string Name { get; set; }

    public string LegendText { get; set; }

    public SeriesViewBase View { get; set; }

    public List<SeriesPoint> Points { get; } = new List<SeriesPoint>();

    public object DataSource { get; set; }

    public string ArgumentDataMember { get; set; }

    public List<string> ValueDataMembers { get; } = new List<string>();

    public ScaleType ArgumentScaleType { get; set; }

    public ScaleType ValueScaleType { get; set; }

    public DefaultBoolean LabelsVisibility { get; set; }

    public bool ShowInLegend { get; set; } = true;

    public bool Visible { get; set; } = true;

    public object Tag { get; set; }

    /// <summary>The points to draw: the given ones, or one per row of the data source.</summary>
    public IEnumerable<SeriesPoint> GetPoints()
    {
        if (DataSource == null || string.IsNullOrEmpty(ArgumentDataMember) || ValueDataMembers.Count == 0) return Points;
        var list = ListBindingHelper.GetList(DataSource) as IList;
        if (list == null) return Points;
        return list.Cast<object>().Select(row =>
        {
            var props = TypeDescriptor.GetProperties(row);
            var values = ValueDataMembers.Select(m => Convert.ToDouble(props[m]?.GetValue(row) ?? 0d)).ToArray();
            return new SeriesPoint(props[ArgumentDataMember]?.GetValue(row), values) { Tag = row };
        });
    }
}

public class SeriesCollection : List<Series>
{
    public void AddRange(Series[] series) => base.AddRange(series);
}

public class CustomDrawSeriesEventArgs : EventArgs
{
    public CustomDrawSeriesEventArgs(Series series, DrawOptions options)
    {
        Series = series;
        SeriesDrawOptions = options;
        LegendDrawOptions = new DrawOptions { Color = options.Color };
    }

    public Series Series { get; }

    public DrawOptions SeriesDrawOptions { get; }

    public DrawOptions LegendDrawOptions { get; }

    public Size LegendMarkerSize { get; set; }
}

public delegate void CustomDrawSeriesEventHandler(object sender, CustomDrawSeriesEventArgs e);

public class CustomDrawSeriesPointEventArgs : EventArgs
{
    public CustomDrawSeriesPointEventArgs(Series series, SeriesPoint point, DrawOptions options)
    {
        Series = series;
        SeriesPoint = point;
        SeriesDrawOptions = options;
    }

    public Series Series { get; }

    public SeriesPoint SeriesPoint { get; }

    public DrawOptions SeriesDrawOptions { get; }
}

public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);

/// <summary>A chart that draws its series into its area with a plain linear scale.</summary>
public class ChartControl : Control
{
    private static readonly Color[] Palette = { Color.SteelBlue, Color.OrangeRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple, Color.Sienna };

    public ChartControl()
    {
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
        BackColor = Color.White;
    }

    public SeriesCollection Series { get; } = new SeriesCollection();

    public ChartTitleCollection Titles { get; } = new ChartTitleCollection();

    public Diagram Diagram { get; set; } = new XYDiagram();

    public Legend Legend { get; } = new Legend();

    public DefaultBoolean CrosshairEnabled { get; set; }

    public DefaultBoolean ToolTipEnabled { get; set; }

    public event CustomDrawSeriesEventHandler CustomDrawSeries;

    public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;

    /// <summary>
    /// This stub only repaints. That is enough here because GetPoints reads the DataSource anew at
    /// each paint.
    /// </summary>
    public void RefreshData() => Invalidate();

    public void ExportToImage(Stream stream, ImageFormat format)
    {
        using var bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
        using (var g = Graphics.FromImage(bmp)) Draw(g, new Rectangle(Point.Empty, bmp.Size));
        bmp.Save(stream, format);
    }

    public void ExportToImage(string path, ImageFormat format)
    {
        using var f = File.Create(path);
        ExportToImage(f, format);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Draw(e.Graphics, ClientRectangle);
    }

    /// <summary>
    /// Unlike the DevExpress chart, this stub draws no legend, axis labels, grid lines, strips,
    /// axis titles or markers. It also ignores AxisX, Rotated, Reverse, CrosshairEnabled and
    /// ToolTipEnabled. Only visible titles, Y-axis constant lines and the series are drawn.
    /// </summary>
    private void Draw(Graphics g, Rectangle area)
    {
        g.Clear(BackColor);
        var top = area.Top;
        foreach (var t in Titles.Where(t => t.Visible && !string.IsNullOrEmpty(t.Text)))
        {
            using var b = new SolidBrush(t.TextColor);
            var size = g.MeasureString(t.Text, t.Font);
            // Titles are always centred and stacked from the top in this stub; Dock and Alignment
            // are ignored.
            g.DrawString(t.Text, t.Font, b, area.Left + (area.Width - size.Width) / 2, top);
            top += (int)size.Height + t.Indent;
        }
        var plot = Rectangle.FromLTRB(area.Left + 30, top + 5, area.Right - 10, area.Bottom - 20);
        if (plot.Width <= 0 || plot.Height <= 0) return;
        var all = Series.Where(s => s.Visible).Select(s => (s, pts: s.GetPoints().ToList())).ToList();
        var values = all.SelectMany(x => x.pts.SelectMany(p => p.Values)).ToList();
        var axisY = (Diagram as XYDiagram)?.AxisY;
        double min = ToDouble(axisY?.VisualRange.MinValue ?? axisY?.WholeRange.MinValue) ?? (values.Count == 0 ? 0 : values.Min());
        double max = ToDouble(axisY?.VisualRange.MaxValue ?? axisY?.WholeRange.MaxValue) ?? (values.Count == 0 ? 1 : values.Max());
        if (max <= min) max = min + 1;
        g.DrawRectangle(Pens.Gray, plot);
        float Y(double v) => (float)(plot.Bottom - (v - min) / (max - min) * plot.Height);
        if (axisY != null)
            foreach (var line in axisY.ConstantLines.Where(l => l.Visible && ToDouble(l.AxisValue).HasValue))
                using (var pen = new Pen(line.Color, line.LineStyle.Thickness)) g.DrawLine(pen, plot.Left, Y(ToDouble(line.AxisValue).Value), plot.Right, Y(ToDouble(line.AxisValue).Value));
        int si = 0;
        foreach (var (s, pts) in all)
        {
            var options = s.View is BarSeriesView ? new BarDrawOptions() : s.View is PointSeriesView ? (DrawOptions)new PointDrawOptions() : new LineDrawOptions();
            options.Color = s.View.Color.IsEmpty ? Palette[si++ % Palette.Length] : s.View.Color;
            CustomDrawSeries?.Invoke(this, new CustomDrawSeriesEventArgs(s, options));
            var n = Math.Max(1, pts.Count);
            PointF? last = null;
            for (int i = 0; i < pts.Count; i++)
            {
                if (pts[i].Values.Length == 0) continue;
                var pointOptions = s.View is BarSeriesView ? new BarDrawOptions { Color = options.Color } : s.View is PointSeriesView ? (DrawOptions)new PointDrawOptions { Color = options.Color } : new LineDrawOptions { Color = options.Color };
                CustomDrawSeriesPoint?.Invoke(this, new CustomDrawSeriesPointEventArgs(s, pts[i], pointOptions));
                // Unlike DevExpress, which places points by their argument on the X scale, this
                // stub places them by list index in equal slots. Only Values[0] of each point is
                // plotted, and SeriesPoint.Color is not used.
                var x = plot.Left + (i + 0.5f) * plot.Width / n;
                var y = Y(pts[i].Values[0]);
                using var brush = new SolidBrush(pointOptions.Color);
                switch (s.View)
                {
                    case BarSeriesView bar:
                        var w = (float)(plot.Width / n * bar.BarWidth);
                        g.FillRectangle(brush, x - w / 2, Math.Min(y, Y(Math.Max(min, 0))), w, Math.Abs(Y(Math.Max(min, 0)) - y));
                        break;
                    case PointSeriesView:
                        // This stub always draws a 6-pixel circle, whatever the Kind and Size of
                        // PointMarkerOptions.
                        g.FillEllipse(brush, x - 3, y - 3, 6, 6);
                        break;
                    default:
                        // This stub draws lines with a 1-pixel solid pen, ignoring LineStyle and
                        // LineMarkerOptions. It also ignores the FillStyle and Shadow of bar draw
                        // options.
                        if (last.HasValue) using (var pen = new Pen(pointOptions.Color)) g.DrawLine(pen, last.Value, new PointF(x, y));
                        break;
                }
                last = new PointF(x, y);
            }
        }
    }

    private static double? ToDouble(object v) => v == null ? (double?)null : Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture);
}
