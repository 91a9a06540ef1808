// Stand-in written for this project for DevExpress (DevExpress.Skins): skins as plain holders. A
// skin assembly registers the skin names its SkinInfo properties give; elements hold the system
// colours and no images.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using DevExpress.LookAndFeel;

namespace DevExpress.Skins;

/// <summary>The registered skins and whether forms draw skinned frames.</summary>
public class SkinManager
{
    private static readonly SkinManager defaultManager = new SkinManager();

    public static SkinManager Default => defaultManager;

    public static bool AllowFormSkins { get; private set; }

    public static bool AllowMdiFormSkins { get; private set; }

    public static void EnableFormSkins() => AllowFormSkins = true;

    public static void DisableFormSkins() => AllowFormSkins = false;

    public static void EnableMdiFormSkins() => AllowMdiFormSkins = true;

    public SkinCollection Skins { get; } = new SkinCollection();

    /// <summary>
    /// Registers the skins a skin assembly describes: each public string[] property named
    /// SkinInfo... gives a skin name first. True when the assembly gave at least one new skin.
    /// </summary>
    public bool RegisterAssembly(Assembly assembly)
    {
        if (assembly == null) return false;
        bool added = false;
        foreach (var type in assembly.GetExportedTypes().Where(t => t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
        {
            foreach (var p in type.GetProperties().Where(p => p.Name.StartsWith("SkinInfo", StringComparison.Ordinal) && p.PropertyType == typeof(string[])))
            {
                var info = (string[])p.GetValue(Activator.CreateInstance(type));
                if (info != null && info.Length > 0 && !string.IsNullOrEmpty(info[0]) && Skins[info[0]] == null)
                {
                    Skins.Add(new SkinContainer(info[0]));
                    added = true;
                }
            }
        }
        return added;
    }

    public Skin GetSkin(string category, string skinName) => new Skin(skinName);
}

/// <summary>The registered skins.</summary>
public class SkinCollection : IEnumerable
{
    private readonly List<SkinContainer> items = new List<SkinContainer>();

    public int Count => items.Count;

    public SkinContainer this[string name] => items.FirstOrDefault(s => s.SkinName == name);

    internal void Add(SkinContainer skin) => items.Add(skin);

    public IEnumerator GetEnumerator() => items.GetEnumerator();
}

/// <summary>One registered skin.</summary>
public class SkinContainer
{
    public SkinContainer(string skinName) { SkinName = skinName; }

    public string SkinName { get; }
}

/// <summary>The elements and colours of a skin, made on request.</summary>
public class Skin
{
    private readonly Dictionary<string, SkinElement> elements = new Dictionary<string, SkinElement>();

    public Skin(string name) { Name = name; }

    public string Name { get; }

    public SkinElement this[string elementName] => elements.TryGetValue(elementName, out var e) ? e : elements[elementName] = new SkinElement(elementName);

    public SkinColors Colors { get; } = new SkinColors();
}

/// <summary>Named colours of a skin; a name the skin does not know gives the system colour for controls.</summary>
public class SkinColors
{
    public Color this[string name] => name switch
    {
        CommonColors.DisabledText => SystemColors.GrayText,
        CommonColors.DisabledControl => SystemColors.Control,
        CommonColors.WindowText => SystemColors.WindowText,
        CommonColors.Window => SystemColors.Window,
        _ => SystemColors.Control,
    };

    public Color GetColor(string name) => this[name];
}

/// <summary>One element of a skin.</summary>
public class SkinElement
{
    public SkinElement(string name)
    {
        ElementName = name;
        Color = new SkinColor(name);
    }

    public string ElementName { get; }

    public SkinColor Color { get; }

    /// <summary>Null for an element without an image (no skin images here), as the callers test it.</summary>
    public SkinImage Image { get; }

    public SkinImage Glyph { get; } = new SkinImage();
}

/// <summary>The colours of a skin element.</summary>
public class SkinColor
{
    internal SkinColor(string element)
    {
        var window = element.IndexOf("Row", StringComparison.Ordinal) >= 0 || element.IndexOf("Window", StringComparison.Ordinal) >= 0;
        BackColor = window ? SystemColors.Window : SystemColors.Control;
        ForeColor = window ? SystemColors.WindowText : SystemColors.ControlText;
    }

    public Color BackColor { get; set; }

    public Color ForeColor { get; set; }

    public Color GetBackColor() => BackColor;

    public Color GetForeColor() => ForeColor;
}

/// <summary>The images of a skin element; skins here carry none.</summary>
public class SkinImage
{
    public Image Image { get; set; }

    public Utils.ImageCollection GetImages()
    {
        var images = new Utils.ImageCollection();
        if (Image != null) images.AddImage(Image);
        // No skin image here, so the frames callers index (a
        // form button's glyph, as FoldablePanel takes its maximize/minimize pair) are blank placeholders.
        if (Image == null) { images.AddImage(new Bitmap(16, 16)); images.AddImage(new Bitmap(16, 16)); }
        return images;
    }
}

/// <summary>Something that names the skin it draws with.</summary>
public interface ISkinProvider
{
    string SkinName { get; }
}

/// <summary>Element and colour names of the common skin.</summary>
public static class CommonSkins
{
    public const string SkinForm = "Form";
    public const string SkinScrollShaft = "ScrollShaft";
    public const string SkinGroupPanel = "GroupPanel";
    public const string SkinLabel = "Label";

    public static Skin GetSkin(UserLookAndFeel lookAndFeel) => new Skin((lookAndFeel ?? UserLookAndFeel.Default).ActiveSkinName);

    public static Skin GetSkin(ISkinProvider provider) => new Skin(provider?.SkinName);
}

/// <summary>Colour names of the common skin.</summary>
public static class CommonColors
{
    public const string DisabledText = "DisabledText";
    public const string DisabledControl = "DisabledControl";
    public const string WindowText = "WindowText";
    public const string Window = "Window";
}

/// <summary>Element names of the grid skin.</summary>
public static class GridSkins
{
    public const string SkinGridEvenRow = "GridEvenRow";
    public const string SkinGridOddRow = "GridOddRow";
    public const string SkinPlusMinus = "PlusMinus";

    public static Skin GetSkin(UserLookAndFeel lookAndFeel) => CommonSkins.GetSkin(lookAndFeel);
}

/// <summary>Element names of the form skin.</summary>
public static class FormSkins
{
    public const string SkinFormButtonMinimize = "FormButtonMinimize";
    public const string SkinFormButtonMaximize = "FormButtonMaximize";

    public static Skin GetSkin(UserLookAndFeel lookAndFeel) => CommonSkins.GetSkin(lookAndFeel);
}

/// <summary>Element names of the bar skin.</summary>
public static class BarSkins
{
    public const string SkinStatusBar = "StatusBar";

    public static Skin GetSkin(UserLookAndFeel lookAndFeel) => CommonSkins.GetSkin(lookAndFeel);
}
