// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraCharts) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraCharts;

public class ChartControl : System.Windows.Forms.Control
{
}

public class Series
{
}

public class SeriesPoint
{
}

public class ChartTitle
{
}

public class Axis
{
}

public class XYDiagram
{
}

public class ConstantLine
{
}

public class Strip
{
}

public class SeriesViewBase
{
}

public class BarSeriesView : SeriesViewBase
{
}

public class LineSeriesView : SeriesViewBase
{
}

public class PointSeriesView : SeriesViewBase
{
}

public class BarDrawOptions
{
}

public class PointDrawOptions
{
}

public class CustomDrawSeriesEventArgs : System.EventArgs
{
}

public class CustomDrawSeriesPointEventArgs : System.EventArgs
{
}

public enum DashStyle
{
    Dash,
    Solid,
}

public enum FillMode
{
    Gradient,
    Solid,
}

public enum ScaleType
{
    Numerical,
    Qualitative,
}

public enum ViewType
{
    Bar,
    Line,
    Point,
}
