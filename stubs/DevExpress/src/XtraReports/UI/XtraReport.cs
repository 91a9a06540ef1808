// Stand-in written for this project for DevExpress (DevExpress.XtraReports.UI): a report. Its
// layout is kept in a plain XML form of its control tree; it renders roughly (control texts and
// boxes) to an image or to a text PDF, and prints that image. It is no report engine.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Drawing;
using DevExpress.Drawing.Printing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI;

/// <summary>
/// Export, printing and preview all start from the bands in Bands. RenderPage stacks the visible
/// bands once each below the top margin. ExportToPdf walks the same bands over the data rows and
/// passes plain text lines to SimplePdf. Unlike DevExpress, no document is built or paginated here:
/// image export, printing and preview each show a single page, and CreateDocument only raises
/// DataSourceDemanded.
/// </summary>
public enum ReportUnit { HundredthsOfAnInch, TenthsOfAMillimeter, Pixels }

public class XtraReport : Band, ISupportInitialize
{
    private DXPaperKind paperKind = DXPaperKind.A4;
    private ReportUnit reportUnit = ReportUnit.HundredthsOfAnInch;
    private bool landscape;
    private int? pageWidth, pageHeight;

    public XtraReport()
    {
        Bands = new BandCollection(this);
        CrossBandControls = new XRControlCollection(this);
    }

    public BandCollection Bands { get; }

    // The designer code brackets its settings with these; this report applies each setting at once, so nothing waits for EndInit.
    void ISupportInitialize.BeginInit() { }

    void ISupportInitialize.EndInit() { }

    public XRControlCollection CrossBandControls { get; }

    public Parameters.ParameterCollection Parameters { get; } = new Parameters.ParameterCollection();

    public List<CalculatedField> CalculatedFields { get; } = new List<CalculatedField>();

    public List<FormattingRule> FormattingRuleSheet { get; } = new List<FormattingRule>();

    public PrintingSystem PrintingSystem { get; } = new PrintingSystem();

    public DXMargins Margins { get; set; } = new DXMargins(100, 100, 100, 100);

    public DXPaperKind PaperKind { get => paperKind; set { paperKind = value; pageWidth = pageHeight = null; } }

    public bool Landscape { get => landscape; set => landscape = value; }

    public ReportUnit ReportUnit
    {
        get => reportUnit;
        set
        {
            reportUnit = value;
            float oldDpi = Dpi;
            Dpi = value switch { ReportUnit.TenthsOfAMillimeter => 254f, ReportUnit.Pixels => 96f, _ => 100f };
            // Sizes already set are converted to the new unit, so the page keeps its physical size.
            float f = Dpi / oldDpi;
            if (pageWidth != null) pageWidth = (int)Math.Round(pageWidth.Value * f);
            if (pageHeight != null) pageHeight = (int)Math.Round(pageHeight.Value * f);
            Margins = new DXMargins(Margins.Left * f, Margins.Right * f, Margins.Top * f, Margins.Bottom * f);
            PrintingSystem.Graph.PageUnit = value == ReportUnit.Pixels ? DXGraphicsUnit.Pixel : DXGraphicsUnit.Document;
        }
    }

    /// <summary>The page width in report units, from the paper kind unless set.</summary>
    public int PageWidth { get => pageWidth ?? ToUnits(landscape ? PaperSizeMm.Height : PaperSizeMm.Width); set => pageWidth = value; }

    public int PageHeight { get => pageHeight ?? ToUnits(landscape ? PaperSizeMm.Width : PaperSizeMm.Height); set => pageHeight = value; }

    /// <summary>
    /// Only A3, A5 and Letter have their own sizes here, and any other paper kind gets the A4 size,
    /// unlike DevExpress, which sizes each paper kind.
    /// </summary>
    private SizeF PaperSizeMm => paperKind switch
    {
        DXPaperKind.A3 => new SizeF(297, 420),
        DXPaperKind.A5 => new SizeF(148, 210),
        DXPaperKind.Letter => new SizeF(215.9f, 279.4f),
        _ => new SizeF(210, 297),
    };

    private int ToUnits(float mm) => (int)Math.Round(mm / 25.4f * Dpi);

    public object DataSource { get; set; }

    public string DataMember { get; set; }

    public string DisplayName { get; set; }

    public string Version { get; set; }

    public event EventHandler DataSourceDemanded;

    protected virtual void OnDataSourceDemanded(EventArgs e) => DataSourceDemanded?.Invoke(this, e);

    /// <summary>Asks for the data, as before the document is built.</summary>
    public void CreateDocument() => OnDataSourceDemanded(EventArgs.Empty);

    // ---------------------------------------------------------------- layout

    /// <summary>Writes the layout: the report and its control tree with each control's settings.</summary>
    public void SaveLayoutToXml(Stream stream) => ToXml(this).Save(stream);

    public void SaveLayoutToXml(string path)
    {
        using var f = File.Create(path);
        SaveLayoutToXml(f);
    }

    public void SaveLayout(Stream stream) => SaveLayoutToXml(stream);

    public void SaveLayout(string path) => SaveLayoutToXml(path);

    /// <summary>Reads a layout written by SaveLayoutToXml, replacing the bands.</summary>
    public void LoadLayoutFromXml(Stream stream, bool throwOnError = false)
    {
        try
        {
            var root = XElement.Load(stream);
            Bands.Clear();
            Controls.Clear();
            Read(root, this);
            foreach (var e in root.Elements("control"))
            {
                var c = Create(e);
                if (c is Band b) Bands.Add(b); else Controls.Add(c);
            }
        }
        catch (Exception) when (!throwOnError)
        {
        }
    }

    public void LoadLayoutFromXml(string path, bool throwOnError = false)
    {
        using var f = File.OpenRead(path);
        LoadLayoutFromXml(f, throwOnError);
    }

    public void LoadLayout(Stream stream) => LoadLayoutFromXml(stream, true);

    public void LoadLayout(string path) => LoadLayoutFromXml(path, true);

    public static XtraReport FromStream(Stream stream, bool loadState)
    {
        var r = new XtraReport();
        r.LoadLayoutFromXml(stream, true);
        return r;
    }

    /// <summary>
    /// This element tree is the stub's own format, not the DevExpress layout schema, so layouts
    /// saved by one do not load into the other.
    /// </summary>
    private static XElement ToXml(XRControl c)
    {
        var e = new XElement("control",
            new XAttribute("type", c.GetType().FullName), new XAttribute("name", c.Name ?? string.Empty),
            new XAttribute("text", c.Text ?? string.Empty), new XAttribute("bounds", $"{c.Left},{c.Top},{c.Width},{c.Height}"),
            new XAttribute("fore", c.ForeColor.ToArgb()), new XAttribute("back", c.BackColor.ToArgb()),
            new XAttribute("font", new FontConverter().ConvertToInvariantString(c.Font)), new XAttribute("borders", (int)c.Borders),
            new XAttribute("align", (int)c.TextAlignment), new XAttribute("visible", c.Visible));
        if (c is DetailReportBand d && !string.IsNullOrEmpty(d.DataMember)) e.Add(new XAttribute("member", d.DataMember));
        if (c is XRLabel l && !string.IsNullOrEmpty(l.TextFormatString)) e.Add(new XAttribute("format", l.TextFormatString));
        foreach (var binding in c.ExpressionBindings)
            e.Add(new XElement("binding", new XAttribute("event", binding.EventName ?? string.Empty), new XAttribute("property", binding.PropertyName), new XAttribute("expression", binding.Expression)));
        if (c is XtraReport r)
            e.Add(new XAttribute("paper", (int)r.PaperKind), new XAttribute("landscape", r.Landscape), new XAttribute("unit", (int)r.ReportUnit),
                new XAttribute("margins", $"{r.Margins.Left},{r.Margins.Right},{r.Margins.Top},{r.Margins.Bottom}"));
        foreach (XRControl child in c.Controls) e.Add(ToXml(child));
        return e;
    }

    private static XRControl Create(XElement e)
    {
        var type = typeof(XRControl).Assembly.GetType((string)e.Attribute("type")) ?? Type.GetType((string)e.Attribute("type")) ?? typeof(XRLabel);
        var c = (XRControl)Activator.CreateInstance(type);
        Read(e, c);
        foreach (var child in e.Elements("control"))
        {
            var cc = Create(child);
            switch (c)
            {
                case XRTable t when cc is XRTableRow row: t.Rows.Add(row); break;
                case XRTableRow r when cc is XRTableCell cell: r.Cells.Add(cell); break;
                case DetailReportBand d when cc is Band b: d.Bands.Add(b); break;
                default: c.Controls.Add(cc); break;
            }
        }
        return c;
    }

    private static void Read(XElement e, XRControl c)
    {
        c.Name = (string)e.Attribute("name") ?? string.Empty;
        c.Text = (string)e.Attribute("text") ?? string.Empty;
        var b = ((string)e.Attribute("bounds") ?? "0,0,0,0").Split(',').Select(x => int.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        c.Bounds = new Rectangle(b[0], b[1], b[2], b[3]);
        c.ForeColor = Color.FromArgb((int?)e.Attribute("fore") ?? Color.Black.ToArgb());
        c.BackColor = Color.FromArgb((int?)e.Attribute("back") ?? Color.Transparent.ToArgb());
        if (e.Attribute("font") != null) c.Font = (Font)new FontConverter().ConvertFromInvariantString((string)e.Attribute("font"));
        c.Borders = (BorderSide)((int?)e.Attribute("borders") ?? 0);
        c.TextAlignment = (TextAlignment)((int?)e.Attribute("align") ?? 0);
        c.Visible = (bool?)e.Attribute("visible") ?? true;
        if (c is DetailReportBand d) d.DataMember = (string)e.Attribute("member");
        if (c is XRLabel l) l.TextFormatString = (string)e.Attribute("format");
        c.ExpressionBindings.Clear();
        foreach (var binding in e.Elements("binding"))
            c.ExpressionBindings.Add(new ExpressionBinding((string)binding.Attribute("event"), (string)binding.Attribute("property"), (string)binding.Attribute("expression")));
        if (c is XtraReport r && e.Attribute("paper") != null)
        {
            r.PaperKind = (DXPaperKind)(int)e.Attribute("paper");
            r.Landscape = (bool)e.Attribute("landscape");
            r.ReportUnit = (ReportUnit)(int)e.Attribute("unit");
            var m = ((string)e.Attribute("margins")).Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            r.Margins = new DXMargins(m[0], m[1], m[2], m[3]);
        }
    }

    // ---------------------------------------------------------------- rendering

    /// <summary>Draws the report as one page: each band below the last, each control's box and text.</summary>
    public Bitmap RenderPage()
    {
        CreateDocument();
        float scale = 96f / Dpi;
        var bmp = new Bitmap(Math.Max(1, (int)(PageWidth * scale)), Math.Max(1, (int)(PageHeight * scale)));
        using var g = Graphics.FromImage(bmp);
        g.Clear(Color.White);
        float y = Margins.Top * scale;
        foreach (Band band in Bands)
        {
            // Each band is drawn once with its stored text, whereas DevExpress repeats a detail
            // band for each data row and fills in bound values.
            if (!band.Visible || band is TopMarginBand || band is BottomMarginBand) continue;
            foreach (XRControl c in band.Controls) Draw(g, c, Margins.Left * scale, y, scale);
            y += band.Height * scale;
        }
        return bmp;
    }

    private static void Draw(Graphics g, XRControl c, float x0, float y0, float scale)
    {
        if (!c.Visible || !c.RaiseBeforePrint()) return;
        var r = new RectangleF(x0 + c.Left * scale, y0 + c.Top * scale, c.Width * scale, c.Height * scale);
        if (c.BackColor.A > 0) using (var b = new SolidBrush(c.BackColor)) g.FillRectangle(b, r);
        if (c is XRPictureBox p && p.Image != null) g.DrawImage(p.Image, r);
        if (c is XRLine) using (var pen = new Pen(c.ForeColor)) g.DrawLine(pen, r.Left, r.Top + r.Height / 2, r.Right, r.Top + r.Height / 2);
        if (c.Borders != BorderSide.None) using (var pen = new Pen(c.BorderColor, c.BorderWidth)) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
        if (!string.IsNullOrEmpty(c.Text)) using (var b = new SolidBrush(c.ForeColor)) g.DrawString(c.Text, c.Font, b, r);
        foreach (XRControl child in c.Controls) Draw(g, child, r.X - (c is XRTableRow ? 0 : 0), r.Y, scale);
    }

    public void ExportToImage(string path) => ExportToImage(path, ImageFormat.Png);

    public void ExportToImage(string path, ImageFormat format)
    {
        using var bmp = RenderPage();
        bmp.Save(path, format);
    }

    public void ExportToImage(Stream stream) => ExportToImage(stream, ImageFormat.Png);

    public void ExportToImage(Stream stream, ImageFormat format)
    {
        using var bmp = RenderPage();
        bmp.Save(stream, format);
    }

    public void ExportToPdf(string path)
    {
        using var f = File.Create(path);
        ExportToPdf(f);
    }

    /// <summary>
    /// Writes a PDF of the report's texts, one line each, in the order of the bands. Detail bands
    /// repeat for each row of the data source, a detail report band for each row of its data
    /// member, and a control bound to a field shows that field of the current row.
    /// </summary>
    public void ExportToPdf(Stream stream)
    {
        CreateDocument();
        var lines = BandLines(Bands.Cast<Band>(), Rows(DataSource), new List<object>()).ToList();
        // The page size ignores PaperKind and Margins: pages are A4 in points (595 by 842, swapped
        // for landscape) with 60 text lines each, while DevExpress exports positioned controls on
        // the report's own paper.
        SimplePdf.Write(stream, lines, Landscape ? 842 : 595, Landscape ? 595 : 842);
    }

    // ---------------------------------------------------------------- data

    /// <summary>The rows of a data source: a list's items, or the object itself (null when none).</summary>
    private static IList<object> Rows(object source) => source switch
    {
        null => new object[] { null },
        string _ => new[] { source },
        System.Collections.IEnumerable list => list.Cast<object>().ToList(),
        _ => new[] { source },
    };

    /// <summary>Texts of bands printed over rows: details once per row, other bands once with the first row.</summary>
    private static IEnumerable<string> BandLines(IEnumerable<Band> bands, IList<object> rows, List<object> outer)
    {
        foreach (var band in bands.Where(b => b.Visible))
        {
            // Every band other than a detail or detail report band prints once, with the first
            // row, while DevExpress repeats page bands on every page and group bands for every
            // group.
            var repeat = band is DetailBand || band is DetailReportBand;
            foreach (var row in repeat ? rows : rows.Take(1))
            {
                var context = new List<object>(outer) { row };
                if (band is DetailReportBand d)
                {
                    var member = d.DataMember;
                    // A member given from the report's root ("Parent.Child") is taken below the enclosing band's row.
                    if (!string.IsNullOrEmpty(member) && member.Contains('.') && FieldValue(row, member) == null)
                        member = member.Substring(member.LastIndexOf('.') + 1);
                    var subRows = d.DataSource != null ? Rows(d.DataSource) : string.IsNullOrEmpty(member) ? new[] { row } : Rows(FieldValue(row, member) ?? new object[0]);
                    foreach (var line in BandLines(d.Bands.Cast<Band>(), subRows, context)) yield return line;
                }
                else
                {
                    foreach (XRControl c in band.Controls)
                        foreach (var line in ControlLines(c, context)) yield return line;
                }
            }
        }
    }

    private static IEnumerable<string> ControlLines(XRControl c, List<object> context)
    {
        if (!c.Visible) yield break;
        var text = c.Text;
        var binding = c.ExpressionBindings.FirstOrDefault(b => b.PropertyName == "Text");
        if (binding != null)
        {
            var value = Evaluate(binding.Expression, context);
            var format = (c as XRLabel)?.TextFormatString;
            text = value == null ? string.Empty : string.IsNullOrEmpty(format) ? Convert.ToString(value, CultureInfo.CurrentCulture) : string.Format(CultureInfo.CurrentCulture, format, value);
        }
        if (!string.IsNullOrEmpty(text) && !(c is Band)) yield return text;
        foreach (XRControl child in c.Controls)
            foreach (var line in ControlLines(child, context)) yield return line;
        // A subreport prints its own report in its place (used by the reporting).
        if (c is XRSubreport sub && sub.ReportSource != null)
        {
            sub.ReportSource.CreateDocument();
            foreach (var line in BandLines(sub.ReportSource.Bands.Cast<Band>(), Rows(sub.ReportSource.DataSource), new List<object>())) yield return line;
        }
    }

    /// <summary>A field reference "[A.B]" on the current row; each "^." goes to the enclosing row.</summary>
    private static object Evaluate(string expression, List<object> context)
    {
        // Only field paths with optional "^." steps are understood, not the operators or functions
        // of DevExpress expressions: "[Price] * 2" keeps its brackets, is looked up as one
        // property name, gives null, and so shows as empty text.
        var path = (expression ?? string.Empty).Trim();
        if (path.StartsWith("[") && path.EndsWith("]")) path = path.Substring(1, path.Length - 2);
        var level = context.Count - 1;
        while (path.StartsWith("^."))
        {
            level--;
            path = path.Substring(2);
        }
        return level < 0 ? null : FieldValue(context[level], path);
    }

    /// <summary>
    /// Follows a field path ("A.B", "List[1].B") through properties and data rows; a list met on
    /// the way stands for its first row, as the current row of an unbound list.
    /// </summary>
    private static object FieldValue(object row, string path)
    {
        object value = row;
        foreach (var part in path.Split('.'))
        {
            if (value == null) return null;
            var name = part;
            int? index = null;
            var open = part.IndexOf('[');
            if (open > 0)
            {
                index = int.Parse(part.Substring(open + 1, part.Length - open - 2), CultureInfo.InvariantCulture);
                name = part.Substring(0, open);
            }
            if (value is System.Collections.IList first && !(value is System.Data.DataRowView)) value = first.Count > 0 ? first[0] : null;
            if (value == null) return null;
            if (value is System.Data.DataRow dataRow) value = dataRow.Table.Columns.Contains(name) && !dataRow.IsNull(name) ? dataRow[name] : null;
            else value = TypeDescriptor.GetProperties(value).Find(name, false)?.GetValue(value);
            if (index.HasValue)
            {
                var list = value as System.Collections.IList;
                value = list != null && index.Value < list.Count ? list[index.Value] : null;
            }
        }
        return value;
    }

    /// <summary>Prints the rendered page to the default printer.</summary>
    public void Print() => Print(null);

    public void Print(string printerName)
    {
        using var doc = new PrintDocument();
        if (!string.IsNullOrEmpty(printerName)) doc.PrinterSettings.PrinterName = printerName;
        doc.DefaultPageSettings.Landscape = Landscape;
        PrintingSystem.RaiseStartPrint(doc);
        // The handler draws the single rendered page and never sets HasMorePages, so one sheet
        // prints, whereas DevExpress prints every page.
        doc.PrintPage += (s, e) =>
        {
            using var page = RenderPage();
            e.Graphics.DrawImage(page, e.MarginBounds.Location);
        };
        doc.Print();
    }

    /// <summary>Asks for a printer and prints; the dialog's answer.</summary>
    public DialogResult PrintDialog()
    {
        using var dialog = new System.Windows.Forms.PrintDialog { UseEXDialog = true };
        var result = dialog.ShowDialog();
        if (result == DialogResult.OK) Print(dialog.PrinterSettings.PrinterName);
        return result;
    }

    /// <summary>Shows the rendered page in a window.</summary>
    public void ShowPreviewDialog()
    {
        using var form = new Form { Text = DisplayName ?? Name, Width = 900, Height = 1000, StartPosition = FormStartPosition.CenterParent };
        var page = RenderPage();
        form.Controls.Add(new PictureBox { Image = page, Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom });
        form.ShowDialog();
        page.Dispose();
    }

    /// <summary>
    /// DevExpress shows this preview without blocking, but here it opens the same modal window as
    /// ShowPreviewDialog.
    /// </summary>
    public void ShowPreview() => ShowPreviewDialog();
}

/// <summary>Preview of a report.</summary>
public static class XtraReportPreviewExtensions
{
    public static void ShowPreviewDialog(this XtraReport report) => report.ShowPreviewDialog();
}

/// <summary>Writes a PDF of text lines in Helvetica.</summary>
internal static class SimplePdf
{
    public static void Write(Stream stream, IList<string> lines, int width, int height)
    {
        const int perPage = 60;
        var pages = new List<string>();
        for (int i = 0; i < Math.Max(1, lines.Count); i += perPage)
        {
            var sb = new StringBuilder("BT /F1 10 Tf 12 TL 40 " + (height - 50) + " Td\n");
            foreach (var line in lines.Skip(i).Take(perPage))
                sb.Append('(').Append(Escape(line)).Append(") Tj T*\n");
            sb.Append("ET");
            pages.Add(sb.ToString());
        }
        var objects = new List<string>
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + i * 2) + " 0 R")) + "] /Count " + pages.Count + " >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
        };
        for (int i = 0; i < pages.Count; i++)
        {
            objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + width + " " + height + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + i * 2) + " 0 R >>");
            objects.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(pages[i]) + " >>\nstream\n" + pages[i] + "\nendstream");
        }
        var enc = Encoding.GetEncoding(1252);
        var offsets = new List<long>();
        var ms = new MemoryStream();
        void W(string s) { var b = enc.GetBytes(s); ms.Write(b, 0, b.Length); }
        W("%PDF-1.4\n");
        for (int i = 0; i < objects.Count; i++)
        {
            offsets.Add(ms.Position);
            W((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
        }
        var xref = ms.Position;
        W("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
        foreach (var o in offsets) W(o.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
        W("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
        ms.Position = 0;
        ms.CopyTo(stream);
    }

    private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", " ").Replace("\n", " ");
}
