// Stand-in written for this project for DevExpress (DevExpress.XtraRichEdit): a rich text editor,
// built on the Windows Forms RichTextBox.
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraRichEdit;

public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml, Doc, Docm }

public enum DocumentLayoutUnit { Document, Twip, Pixel, Point, Centimeter, Inch, Millimeter }

public enum RichEditViewType { PrintLayout, Draft, Simple }

/// <summary>The appearances of a rich text editor.</summary>
public class RichEditAppearance
{
    public AppearanceObject Text { get; } = new AppearanceObject();
}

/// <summary>The save options of a document.</summary>
public class DocumentSaveOptions
{
    public DocumentFormat CurrentFormat { get; set; } = DocumentFormat.Rtf;

    public string CurrentFileName { get; set; }
}

/// <summary>Options of a rich text editor.</summary>
public class RichEditControlOptions
{
    public DocumentSaveOptions DocumentSaveOptions { get; } = new DocumentSaveOptions();
}

/// <summary>A view of the document.</summary>
public class RichEditView
{
    private readonly RichTextBox box;

    internal RichEditView(RichTextBox box) { this.box = box; }

    public Portable.PortablePadding Padding
    {
        get => new Portable.PortablePadding(box.Padding.Left, box.Padding.Top, box.Padding.Right, box.Padding.Bottom);
        set => box.Padding = value.ToPadding();
    }
}

/// <summary>The views of a rich text editor.</summary>
public class RichEditViewRepository
{
    internal RichEditViewRepository(RichTextBox box)
    {
        SimpleView = new RichEditView(box);
        DraftView = new RichEditView(box);
        PrintLayoutView = new RichEditView(box);
    }

    public RichEditView SimpleView { get; }

    public RichEditView DraftView { get; }

    public RichEditView PrintLayoutView { get; }
}

/// <summary>A rich text editor that loads and shows plain text or RTF.</summary>
public class RichEditControl : RichTextBox
{
    public RichEditControl()
    {
        Views = new RichEditViewRepository(this);
        Appearance.Text.Changed += (s, e) => { if (Appearance.Text.Options.UseFont) Font = Appearance.Text.Font; };
    }

    public RichEditAppearance Appearance { get; } = new RichEditAppearance();

    public RichEditControlOptions Options { get; } = new RichEditControlOptions();

    public RichEditViewRepository Views { get; }

    public RichEditViewType ActiveViewType { get; set; }

    public DocumentLayoutUnit LayoutUnit { get; set; }

    public void LoadDocument(Stream stream, DocumentFormat format)
    {
        // Only RTF is parsed as rich text here; HTML, OpenXml, Doc and every other format are read
        // as plain text, while DevExpress imports each format it names.
        if (format == DocumentFormat.Rtf) LoadFile(stream, RichTextBoxStreamType.RichText);
        else using (var r = new StreamReader(stream)) Text = r.ReadToEnd();
        Options.DocumentSaveOptions.CurrentFormat = format;
    }

    public void LoadDocument(string path, DocumentFormat format)
    {
        using var f = File.OpenRead(path);
        LoadDocument(f, format);
        Options.DocumentSaveOptions.CurrentFileName = path;
    }

    /// <summary>
    /// Only a .rtf extension selects RTF here, and every other file loads as plain text, while
    /// DevExpress also detects its other formats by extension.
    /// </summary>
    public void LoadDocument(string path) => LoadDocument(path, Path.GetExtension(path).Equals(".rtf", StringComparison.OrdinalIgnoreCase) ? DocumentFormat.Rtf : DocumentFormat.PlainText);

    public void SaveDocument(Stream stream, DocumentFormat format)
    {
        if (format == DocumentFormat.Rtf) SaveFile(stream, RichTextBoxStreamType.RichText);
        else { var w = new StreamWriter(stream); w.Write(Text); w.Flush(); }
    }
}
