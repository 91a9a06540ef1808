// Stand-in written for this project for DevExpress (DevExpress.LookAndFeel): the look-and-feel
// settings, a plain holder shared by every control.
using System;

namespace DevExpress.LookAndFeel;

public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

public enum ActiveLookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

/// <summary>
/// The style and skin a control asks for. A control that uses the default look and feel reports
/// the settings of <see cref="Default"/>.
/// </summary>
public class UserLookAndFeel
{
    private static UserLookAndFeel defaultLookAndFeel;
    private LookAndFeelStyle style = LookAndFeelStyle.Skin;
    private string skinName = "DevExpress Style";
    private bool useWindowsXPTheme;

    public UserLookAndFeel() { }

    public UserLookAndFeel(object owner) { }

    public static UserLookAndFeel Default => defaultLookAndFeel ??= new UserLookAndFeel { UseDefaultLookAndFeel = false };

    public event EventHandler StyleChanged;

    public bool UseDefaultLookAndFeel { get; set; } = true;

    public LookAndFeelStyle Style { get => style; set { style = value; OnStyleChanged(); } }

    public string SkinName { get => skinName; set { skinName = value; OnStyleChanged(); } }

    public bool UseWindowsXPTheme { get => useWindowsXPTheme; set { useWindowsXPTheme = value; OnStyleChanged(); } }

    private UserLookAndFeel Active => UseDefaultLookAndFeel && this != Default ? Default : this;

    public ActiveLookAndFeelStyle ActiveStyle => Active.useWindowsXPTheme ? ActiveLookAndFeelStyle.WindowsXP : (ActiveLookAndFeelStyle)(int)Active.style;

    public string ActiveSkinName => Active.skinName;

    public void SetSkinStyle(string name)
    {
        skinName = name;
        style = LookAndFeelStyle.Skin;
        useWindowsXPTheme = false;
        UseDefaultLookAndFeel = false;
        OnStyleChanged();
    }

    public void Assign(UserLookAndFeel source)
    {
        style = source.style; skinName = source.skinName; useWindowsXPTheme = source.useWindowsXPTheme;
        UseDefaultLookAndFeel = source.UseDefaultLookAndFeel;
        OnStyleChanged();
    }

    internal void OnStyleChanged() => StyleChanged?.Invoke(this, EventArgs.Empty);
}

/// <summary>Helpers around the default look and feel.</summary>
public static class LookAndFeelHelper
{
    /// <summary>Tells every listener of the default look and feel that it changed.</summary>
    public static void ForceDefaultLookAndFeelChanged() => UserLookAndFeel.Default.OnStyleChanged();
}
