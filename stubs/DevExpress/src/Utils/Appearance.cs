// Stand-in written for this project for DevExpress (DevExpress.Utils): appearance settings that
// controls, grids and bars hold and apply to the Windows Forms properties they stand for.
using System;
using System.Drawing;

namespace DevExpress.Utils;

/// <summary>
/// Colours, font and text layout of an element. Setting a value also sets its Use... option, as
/// the callers expect; Changed tells the owner to apply it.
/// </summary>
public class AppearanceObject
{
    private Color backColor = Color.Empty, backColor2 = Color.Empty, foreColor = Color.Empty, borderColor = Color.Empty;
    private Font font;
    private Image image;

    public AppearanceObject()
    {
        Options = new AppearanceOptions(this);
        TextOptions = new TextOptions(this);
    }

    public static Font DefaultFont => System.Windows.Forms.Control.DefaultFont;

    public event EventHandler Changed;

    public AppearanceOptions Options { get; }

    public TextOptions TextOptions { get; }

    public Color BackColor { get => backColor; set { backColor = value; Options.UseBackColor = !value.IsEmpty; } }

    public Color BackColor2 { get => backColor2; set { backColor2 = value; OnChanged(); } }

    public Color ForeColor { get => foreColor; set { foreColor = value; Options.UseForeColor = !value.IsEmpty; } }

    public Color BorderColor { get => borderColor; set { borderColor = value; Options.UseBorderColor = !value.IsEmpty; } }

    public Font Font { get => font ?? DefaultFont; set { font = value; Options.UseFont = value != null; } }

    public Image Image { get => image; set { image = value; Options.UseImage = value != null; } }

    public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }

    public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleLeft;

    public void Assign(AppearanceObject source)
    {
        backColor = source.backColor; backColor2 = source.backColor2; foreColor = source.foreColor;
        borderColor = source.borderColor; font = source.font; image = source.image;
        Options.Assign(source.Options);
        TextOptions.Assign(source.TextOptions);
        OnChanged();
    }

    public void Reset()
    {
        backColor = backColor2 = foreColor = borderColor = Color.Empty;
        font = null; image = null;
        Options.Assign(new AppearanceOptions(null));
        TextOptions.Assign(new TextOptions(null));
        OnChanged();
    }

    /// <summary>
    /// The cache argument is ignored here: each call makes a new brush that the caller owns and
    /// must dispose, as DrawString below does. In the library the brush comes from the cache.
    /// </summary>
    public Brush GetForeBrush(Drawing.GraphicsCache cache) => new SolidBrush(ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor);

    public Font GetFont() => Font;

    public StringFormat GetStringFormat() => TextOptions.GetStringFormat();

    public void FillRectangle(Drawing.GraphicsCache cache, Rectangle bounds)
    {
        using var brush = new SolidBrush(BackColor.IsEmpty ? SystemColors.Window : BackColor);
        cache.Graphics.FillRectangle(brush, bounds);
    }

    public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds)
    {
        using var brush = GetForeBrush(cache);
        cache.Graphics.DrawString(text, Font, brush, bounds, GetStringFormat());
    }

    internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

    /// <summary>Puts the used values on a Windows Forms control; with <paramref name="opaqueBackOnly"/> (an editor's inner
    /// text box or list, which takes no transparent background) a see-through back colour is left to the editor itself.</summary>
    internal void ApplyTo(System.Windows.Forms.Control control, bool opaqueBackOnly = false)
    {
        if (Options.UseBackColor && !backColor.IsEmpty && (backColor.A == 255 || !opaqueBackOnly)) control.BackColor = backColor;
        if (Options.UseForeColor && !foreColor.IsEmpty) control.ForeColor = foreColor;
        if (Options.UseFont && font != null) control.Font = font;
    }
}

/// <summary>An appearance kept by a designer.</summary>
public class SerializableAppearanceObject : AppearanceObject
{
}

/// <summary>Which appearance values are in use.</summary>
public class AppearanceOptions
{
    private readonly AppearanceObject owner;
    private bool useBackColor, useForeColor, useFont, useTextOptions, useBorderColor, useImage;

    public AppearanceOptions(AppearanceObject owner)
    {
        this.owner = owner;
    }

    public bool UseBackColor { get => useBackColor; set { useBackColor = value; owner?.OnChanged(); } }
    public bool UseForeColor { get => useForeColor; set { useForeColor = value; owner?.OnChanged(); } }
    public bool UseFont { get => useFont; set { useFont = value; owner?.OnChanged(); } }
    public bool UseTextOptions { get => useTextOptions; set { useTextOptions = value; owner?.OnChanged(); } }
    public bool UseBorderColor { get => useBorderColor; set { useBorderColor = value; owner?.OnChanged(); } }
    public bool UseImage { get => useImage; set { useImage = value; owner?.OnChanged(); } }

    internal void Assign(AppearanceOptions o)
    {
        useBackColor = o.useBackColor; useForeColor = o.useForeColor; useFont = o.useFont;
        useTextOptions = o.useTextOptions; useBorderColor = o.useBorderColor; useImage = o.useImage;
    }
}

/// <summary>Alignment, wrapping and trimming of text.</summary>
public class TextOptions
{
    private readonly AppearanceObject owner;
    private HorzAlignment hAlignment;
    private VertAlignment vAlignment;
    private WordWrap wordWrap;
    private Trimming trimming;

    public TextOptions(AppearanceObject owner)
    {
        this.owner = owner;
    }

    public HorzAlignment HAlignment { get => hAlignment; set { hAlignment = value; Used(); } }
    public VertAlignment VAlignment { get => vAlignment; set { vAlignment = value; Used(); } }
    public WordWrap WordWrap { get => wordWrap; set { wordWrap = value; Used(); } }
    public Trimming Trimming { get => trimming; set { trimming = value; Used(); } }

    private void Used()
    {
        if (owner != null) owner.Options.UseTextOptions = true;
    }

    internal void Assign(TextOptions o)
    {
        hAlignment = o.hAlignment; vAlignment = o.vAlignment; wordWrap = o.wordWrap; trimming = o.trimming;
    }

    public StringFormat GetStringFormat()
    {
        var f = new StringFormat();
        f.Alignment = hAlignment switch { HorzAlignment.Center => StringAlignment.Center, HorzAlignment.Far => StringAlignment.Far, _ => StringAlignment.Near };
        f.LineAlignment = vAlignment switch { VertAlignment.Center or VertAlignment.Default => StringAlignment.Center, VertAlignment.Bottom => StringAlignment.Far, _ => StringAlignment.Near };
        if (wordWrap == WordWrap.NoWrap) f.FormatFlags |= StringFormatFlags.NoWrap;
        // Only EllipsisCharacter is kept here. None, Word, EllipsisWord and EllipsisPath all
        // become character trimming, while the library maps each to its matching StringTrimming.
        f.Trimming = trimming == Trimming.EllipsisCharacter ? StringTrimming.EllipsisCharacter : StringTrimming.Character;
        return f;
    }

    /// <summary>The Windows Forms alignment the options stand for.</summary>
    public ContentAlignment ToContentAlignment()
    {
        int col = hAlignment switch { HorzAlignment.Center => 1, HorzAlignment.Far => 2, _ => 0 };
        int row = vAlignment switch { VertAlignment.Top => 0, VertAlignment.Bottom => 2, _ => 1 };
        return (ContentAlignment)(1 << (row * 4 + col));
    }
}

public enum HorzAlignment { Default, Near, Center, Far }

public enum VertAlignment { Default, Top, Center, Bottom }

public enum WordWrap { Default, Wrap, NoWrap }

public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
