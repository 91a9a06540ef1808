// Stand-in written for this project for DevExpress (DevExpress.Utils): shared enums, image lists,
// tooltips, display formats and mouse arguments.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.Utils;

public enum DefaultBoolean { Default, True, False }

public enum FormatType { None, Numeric, DateTime, Custom }

public enum GroupElementLocation { Default, BeforeText, AfterText }

public enum ToolTipAnchor { Default, Object, Cursor }

public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom }

public enum ToolTipType { Default, Standard, SuperTip }

/// <summary>How a value is turned into display text: a .NET format string of the given kind.</summary>
public class FormatInfo
{
    public FormatType FormatType { get; set; }

    public string FormatString { get; set; } = string.Empty;

    public IFormatProvider Format { get; set; }

    public string GetDisplayText(object value)
    {
        if (value == null || value is DBNull) return string.Empty;
        if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && value is IFormattable f)
        {
            var fmt = FormatString.Contains("{") ? null : FormatString;
            // An integral spin value (decimal) under an integer format such as "d0".
            if (fmt != null && (fmt[0] == 'd' || fmt[0] == 'D') && value is decimal m && decimal.Truncate(m) == m) f = (long)m;
            return fmt != null ? f.ToString(fmt, Format ?? CultureInfo.CurrentCulture) : string.Format(Format ?? CultureInfo.CurrentCulture, FormatString, value);
        }
        if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && FormatString.Contains("{"))
            return string.Format(Format ?? CultureInfo.CurrentCulture, FormatString, value);
        return Convert.ToString(value, CultureInfo.CurrentCulture);
    }
}

/// <summary>Mouse arguments that a handler can mark as handled.</summary>
public class DXMouseEventArgs : MouseEventArgs
{
    public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }

    public bool Handled { get; set; }

    public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e) => e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
}

/// <summary>A list of images, kept in an ImageList so Windows Forms controls can show them.</summary>
public class ImageCollection : Component, ISupportInitialize // ISupportInitialize: used by a dispenser driver
{
    public ImageCollection() { }

    public ImageCollection(IContainer container) { container?.Add(this); }

    public ImageList ImageList { get; } = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

    public ImageList.ImageCollection Images => ImageList.Images;

    public Size ImageSize { get => ImageList.ImageSize; set => ImageList.ImageSize = value; }

    /// <summary>Images a designer stored; they are added to the list.</summary>
    public ImageCollectionStreamer ImageStream
    {
        get => new ImageCollectionStreamer(this);
        set { if (value != null) foreach (var i in value.Images) Images.Add(i); }
    }

    public void AddImage(Image image) => Images.Add(image);

    public void AddImage(Image image, string key) => Images.Add(key, image);

    public static implicit operator ImageList(ImageCollection c) => c?.ImageList;

    /// <summary>The designer brackets its settings with these; the images need no deferred work.</summary>
    public void BeginInit() { }

    public void EndInit() { }
}

/// <summary>The stored images of an ImageCollection.</summary>
[Serializable]
public class ImageCollectionStreamer
{
    public ImageCollectionStreamer(ImageCollection owner)
    {
        foreach (Image i in owner.Images) Images.Add(i);
    }

    public List<Image> Images { get; } = new List<Image>();
}

/// <summary>A keyboard shortcut.</summary>
public class KeyShortcut
{
    public static readonly KeyShortcut Empty = new KeyShortcut(Keys.None);

    public KeyShortcut(Keys key) { Key = key; }

    public KeyShortcut() : this(Keys.None) { }

    public Keys Key { get; }

    public bool IsExist => Key != Keys.None;

    public override string ToString() => IsExist ? new KeysConverter().ConvertToString(Key) : string.Empty;
}

/// <summary>A tooltip with a title and text.</summary>
public class SuperToolTip
{
    public string Title { get; set; }

    public string Text { get; set; }

    public override string ToString() => string.IsNullOrEmpty(Title) ? Text : Title + Environment.NewLine + Text;
}

/// <summary>Tooltips for controls, shown through a Windows Forms ToolTip.</summary>
public class ToolTipController : Component
{
    private static ToolTipController defaultController;
    private readonly ToolTip toolTip = new ToolTip();
    private readonly Dictionary<Control, string> titles = new Dictionary<Control, string>();

    public ToolTipController() { }

    public ToolTipController(IContainer container) { container?.Add(this); }

    public static ToolTipController DefaultController { get => defaultController ??= new ToolTipController(); set => defaultController = value; }

    /// <summary>
    /// Neither appearance is applied to the tooltip here, unlike the library, which draws tips with
    /// them.
    /// </summary>
    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public AppearanceObject AppearanceTitle { get; } = new AppearanceObject();

    public bool Active { get => toolTip.Active; set => toolTip.Active = value; }

    public int AutoPopDelay { get => toolTip.AutoPopDelay; set => toolTip.AutoPopDelay = value; }

    public int InitialDelay { get => toolTip.InitialDelay; set => toolTip.InitialDelay = value; }

    public int ReshowDelay { get => toolTip.ReshowDelay; set => toolTip.ReshowDelay = value; }

    public bool ShowBeak { get => toolTip.IsBalloon; set => toolTip.IsBalloon = value; }

    /// <summary>
    /// These three are only stored here. Text is never parsed as HTML, and location and type do not
    /// change how a tip shows, whereas the library honours all three.
    /// </summary>
    public bool AllowHtmlText { get; set; }

    public ToolTipLocation ToolTipLocation { get; set; }

    public ToolTipType ToolTipType { get; set; }

    public string GetToolTip(Control control) => toolTip.GetToolTip(control);

    public void SetToolTip(Control control, string text) => toolTip.SetToolTip(control, text);

    public void SetTitle(Control control, string title)
    {
        titles[control] = title;
        // A Windows Forms ToolTip has one ToolTipTitle, so the last title set shows for every
        // control of this controller. The library keeps a title per control.
        toolTip.ToolTipTitle = title;
    }

    /// <summary>
    /// The super tip shows as plain text, with the title on its own first line (see
    /// SuperToolTip.ToString), not as the library's formatted tip.
    /// </summary>
    public void SetSuperTip(Control control, SuperToolTip tip) => toolTip.SetToolTip(control, tip?.ToString());

    public void ShowHint(string text)
    {
        // The hint is placed relative to the active form only. When no form of the application is
        // active, this shows nothing.
        var form = Form.ActiveForm;
        if (form != null) toolTip.Show(text, form, form.PointToClient(Cursor.Position));
    }

    public void ShowHint(string text, Point screenPoint)
    {
        var form = Form.ActiveForm;
        if (form != null) toolTip.Show(text, form, form.PointToClient(screenPoint));
    }

    public void HideHint()
    {
        var form = Form.ActiveForm;
        if (form != null) toolTip.Hide(form);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) toolTip.Dispose();
        base.Dispose(disposing);
    }
}

/// <summary>The assemblies whose types a stored layout may name and so be loaded.</summary>
public static class DeserializationSettings
{
    private static readonly HashSet<System.Reflection.Assembly> trusted = new HashSet<System.Reflection.Assembly>();

    public static void RegisterTrustedAssembly(System.Reflection.Assembly assembly) => trusted.Add(assembly);

    public static bool IsTrustedAssembly(System.Reflection.Assembly assembly) => trusted.Contains(assembly) || assembly == typeof(DeserializationSettings).Assembly;
}
