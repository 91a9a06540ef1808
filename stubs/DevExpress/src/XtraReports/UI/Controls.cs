// Stand-in written for this project for DevExpress (DevExpress.XtraReports.UI): report controls as
// plain holders of their content and place; XtraReport renders them roughly (image, PDF text).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI;

/// <summary>A control of a report: its text, place, look and child controls.</summary>
public class XRControl : Component
{
    /// <summary>
    /// In this stub, bounds are kept in whole numbers, so LocationF, SizeF, BoundsF, WidthF and
    /// HeightF round what they are given (10.6 becomes 11). DevExpress keeps report control bounds
    /// as floats.
    /// </summary>
    private Rectangle bounds;

    public XRControl()
    {
        Controls = new XRControlCollection(this);
    }

    public XRControlCollection Controls { get; }

    public XRControl Parent { get; internal set; }

    public XtraReport RootReport { get { var c = this; while (c.Parent != null) c = c.Parent; return c as XtraReport; } }

    public string Name { get; set; } = string.Empty;

    public virtual string Text { get; set; } = string.Empty;

    public object Tag { get; set; }

    public Point Location { get => bounds.Location; set => bounds.Location = value; }

    public PointF LocationF { get => bounds.Location; set => bounds.Location = Point.Round(value); }

    public Size Size { get => bounds.Size; set => bounds.Size = value; }

    public SizeF SizeF { get => bounds.Size; set => bounds.Size = Size.Round(value); }

    public Rectangle Bounds { get => bounds; set => bounds = value; }

    /// <summary>Bounds take effect as they are set, so no layout is ever pending.</summary>
    public void PerformLayout() { }

    public RectangleF BoundsF { get => bounds; set => bounds = Rectangle.Round(value); }

    public int Left { get => bounds.X; set => bounds.X = value; }

    public int Top { get => bounds.Y; set => bounds.Y = value; }

    public int Right => bounds.Right;

    public int Bottom => bounds.Bottom;

    public virtual int Width { get => bounds.Width; set => bounds.Width = value; }

    public virtual int Height { get => bounds.Height; set => bounds.Height = value; }

    public float WidthF { get => Width; set => Width = (int)Math.Round(value); }

    public float HeightF { get => Height; set => Height = (int)Math.Round(value); }

    public Color BackColor { get; set; } = Color.Transparent;

    public Color ForeColor { get; set; } = Color.Black;

    public Color BorderColor { get; set; } = Color.Black;

    public float BorderWidth { get; set; } = 1;

    public BorderSide Borders { get; set; }

    public Font Font { get; set; } = new Font("Arial", 9.75f);

    public PaddingInfo Padding { get; set; }

    public TextAlignment TextAlignment { get; set; }

    public bool Visible { get; set; } = true;

    public bool CanGrow { get; set; } = true;

    public bool CanShrink { get; set; }

    public bool KeepTogether { get; set; }

    public bool WordWrap { get; set; } = true;

    public bool Multiline { get; set; }

    public bool AutoWidth { get; set; }

    public float Dpi { get; set; } = 100f;

    public string StyleName { get; set; }

    /// <summary>What the control shows from the current data row, e.g. Text from "[Name]".</summary>
    public List<ExpressionBinding> ExpressionBindings { get; } = new List<ExpressionBinding>();

    public event EventHandler<CancelEventArgs> BeforePrint;

    internal bool RaiseBeforePrint()
    {
        var e = new CancelEventArgs();
        BeforePrint?.Invoke(this, e);
        return !e.Cancel;
    }

    public void SendToBack() => Parent?.Controls.MoveTo(this, 0);

    public void BringToFront() => Parent?.Controls.MoveTo(this, Parent.Controls.Count - 1);

    /// <summary>This control and all below it, depth first.</summary>
    public IEnumerable<XRControl> AllControls() => new[] { this }.Concat(Controls.Cast<XRControl>().SelectMany(c => c.AllControls()));

    public T FindControl<T>(string name) where T : XRControl => AllControls().OfType<T>().FirstOrDefault(c => c.Name == name);
}

/// <summary>The child controls of a report control.</summary>
public class XRControlCollection : CollectionBase
{
    private readonly XRControl owner;

    internal XRControlCollection(XRControl owner) { this.owner = owner; }

    public XRControl this[int index] => (XRControl)List[index];

    public XRControl this[string name] => InnerList.Cast<XRControl>().FirstOrDefault(c => c.Name == name);

    public int Add(XRControl control)
    {
        control.Parent = owner;
        return List.Add(control);
    }

    public void AddRange(XRControl[] controls)
    {
        foreach (var c in controls) Add(c);
    }

    public void Remove(XRControl control) => List.Remove(control);

    public bool Contains(XRControl control) => List.Contains(control);

    public int IndexOf(XRControl control) => List.IndexOf(control);

    internal void MoveTo(XRControl control, int index)
    {
        InnerList.Remove(control);
        InnerList.Insert(Math.Min(index, InnerList.Count), control);
    }
}

/// <summary>
/// Binds a control property to a field of the current data row: "[Field]", "[Field.Sub]",
/// "[List[1].Field]"; "^." steps out to the row of the enclosing report band.
/// </summary>
public class ExpressionBinding
{
    public ExpressionBinding(string propertyName, string expression) : this("BeforePrint", propertyName, expression) { }

    public ExpressionBinding(string eventName, string propertyName, string expression)
    {
        EventName = eventName;
        PropertyName = propertyName;
        Expression = expression;
    }

    public string EventName { get; set; }

    public string PropertyName { get; set; }

    public string Expression { get; set; }
}

public class XRLabel : XRControl
{
    public XRSummary Summary { get; set; } = new XRSummary();

    public string TextFormatString { get; set; }
}

/// <summary>A summary a label shows.</summary>
public class XRSummary
{
    public string FormatString { get; set; }

    public bool IgnoreNullValues { get; set; }
}

public class XRPanel : XRControl
{
}

public class XRLine : XRControl
{
    public int LineWidth { get; set; } = 1;

    public LineDirection LineDirection { get; set; }
}

public enum LineDirection { Horizontal, Vertical, Slant, BackSlant }

public class XRPageBreak : XRControl
{
}

public class XRPageInfo : XRLabel
{
    public PageInfo PageInfo { get; set; } = PageInfo.NumberOfTotal;

    public string Format { get; set; }
}

public enum PageInfo { None, Number, NumberOfTotal, RomLowNumber, RomHiNumber, DateTime, UserName, Total }

public class XRPictureBox : XRControl
{
    public Image Image { get; set; }

    public string ImageUrl { get; set; }

    public ImageSizeMode Sizing { get; set; }
}

/// <summary>A table: rows of cells.</summary>
public class XRTable : XRControl
{
    public XRTable()
    {
        Rows = new XRTableRowCollection(this);
    }

    public XRTableRowCollection Rows { get; }

    /// <summary>
    /// BeginInit and EndInit do nothing in this stub, so each change to rows or cells takes effect
    /// at once. In DevExpress, this pair batches changes to the table's layout.
    /// </summary>
    public void BeginInit() { }

    public void EndInit() { }

    public void AdjustSize() => Height = Rows.Cast<XRTableRow>().Sum(r => r.Height);
}

/// <summary>The rows of a table.</summary>
public class XRTableRowCollection : CollectionBase
{
    private readonly XRTable owner;

    internal XRTableRowCollection(XRTable owner) { this.owner = owner; }

    public XRTableRow this[int index] => (XRTableRow)List[index];

    public XRTableRow FirstRow => Count == 0 ? null : this[0];

    public XRTableRow LastRow => Count == 0 ? null : this[Count - 1];

    public int Add(XRTableRow row)
    {
        owner.Controls.Add(row);
        return List.Add(row);
    }

    public void AddRange(XRTableRow[] rows)
    {
        foreach (var r in rows) Add(r);
    }
}

/// <summary>A row of a table.</summary>
public class XRTableRow : XRControl
{
    public XRTableRow()
    {
        Cells = new XRTableCellCollection(this);
    }

    public XRTableCellCollection Cells { get; }

    public float Weight { get; set; } = 1;
}

/// <summary>The cells of a table row.</summary>
public class XRTableCellCollection : CollectionBase
{
    private readonly XRTableRow owner;

    internal XRTableCellCollection(XRTableRow owner) { this.owner = owner; }

    public XRTableCell this[int index] => (XRTableCell)List[index];

    public int Add(XRTableCell cell)
    {
        owner.Controls.Add(cell);
        return List.Add(cell);
    }

    public void AddRange(XRTableCell[] cells)
    {
        foreach (var c in cells) Add(c);
    }
}

public class XRTableCell : XRLabel
{
    public double Weight { get; set; } = 1;

    public int RowSpan { get; set; } = 1;
}

/// <summary>A report shown inside another.</summary>
public class XRSubreport : XRControl
{
    public XtraReport ReportSource { get; set; }

    public string ReportSourceUrl { get; set; }
}

/// <summary>A box drawn across bands.</summary>
public class XRCrossBandBox : XRControl
{
    public Band StartBand { get; set; }

    public Band EndBand { get; set; }

    public PointF StartPointF { get; set; }

    public PointF EndPointF { get; set; }

    public Point StartPoint { get => Point.Round(StartPointF); set => StartPointF = value; }

    public Point EndPoint { get => Point.Round(EndPointF); set => EndPointF = value; }
}

/// <summary>A chart in a report.</summary>
public class XRChart : XRControl
{
    public XtraCharts.SeriesCollection Series { get; } = new XtraCharts.SeriesCollection();

    public XtraCharts.ChartTitleCollection Titles { get; } = new XtraCharts.ChartTitleCollection();

    public XtraCharts.Diagram Diagram { get; set; } = new XtraCharts.XYDiagram();

    public XtraCharts.Legend Legend { get; } = new XtraCharts.Legend();

    public XtraCharts.SeriesViewBase SeriesTemplate { get; set; }

    /// <summary>
    /// Nothing in this stub raises CustomDrawSeries or CustomDrawSeriesPoint. In DevExpress, the
    /// chart raises them as it draws each series and point.
    /// </summary>
    public event XtraCharts.CustomDrawSeriesEventHandler CustomDrawSeries;

    public event XtraCharts.CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;
}

/// <summary>A computed field of a report's data.</summary>
public class CalculatedField : Component
{
    public string Name { get; set; }

    public string Expression { get; set; }

    public string DataMember { get; set; }

    public FieldType FieldType { get; set; }

    public string DisplayName { get; set; }
}

public enum FieldType { None, String, DateTime, TimeSpan, Byte, Int16, Int32, Float, Double, Decimal, Boolean, Guid }

/// <summary>A rule that changes a control's look when a condition holds.</summary>
public class FormattingRule : Component
{
    public string Name { get; set; }

    public string Condition { get; set; }

    public Formatting Formatting { get; } = new Formatting();
}

/// <summary>The look a formatting rule gives.</summary>
public class Formatting
{
    public Color BackColor { get; set; }

    public Color ForeColor { get; set; }

    public DevExpress.Utils.DefaultBoolean Visible { get; set; }
}
