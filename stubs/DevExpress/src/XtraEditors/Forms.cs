// Stand-in written for this project for DevExpress (DevExpress.XtraEditors): forms, user controls
// and message boxes, built on their Windows Forms counterparts.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors;

/// <summary>A form with a look and feel, an appearance and icon options.</summary>
public class XtraForm : Form
{
    public XtraForm()
    {
        Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        IconOptions = new FormIconOptions(this);
    }

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public FormIconOptions IconOptions { get; }

    public bool AllowFormSkin { get; set; } = true;

    /// <summary>Whether the form draws a skinned frame.</summary>
    protected virtual bool GetAllowSkin() => AllowFormSkin && Skins.SkinManager.AllowFormSkins;
}

/// <summary>The icon a form shows in its caption.</summary>
public class FormIconOptions
{
    private readonly Form form;

    internal FormIconOptions(Form form) { this.form = form; }

    public bool ShowIcon { get => form.ShowIcon; set => form.ShowIcon = value; }

    public Icon Icon { get => form.Icon; set => form.Icon = value; }

    /// <summary>
    /// Image and SvgImage are only stored here and never reach the form's caption, unlike
    /// DevExpress, where setting them changes the form icon.
    /// </summary>
    public Image Image { get; set; }

    public DevExpress.Utils.Svg.SvgImage SvgImage { get; set; }
}

/// <summary>A user control with a look and feel and an appearance.</summary>
public class XtraUserControl : UserControl
{
    public XtraUserControl()
    {
        Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
    }

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    public AppearanceObject Appearance { get; } = new AppearanceObject();
}

/// <summary>A scrollable panel with a look and feel and an appearance.</summary>
public class XtraScrollableControl : ScrollableControl
{
    public XtraScrollableControl()
    {
        AutoScroll = true;
        Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
    }

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public bool FireScrollEventOnMouseWheel { get; set; }
}

/// <summary>Message boxes, shown through the Windows Forms MessageBox.</summary>
public static class XtraMessageBox
{
    /// <summary>
    /// Stored but never read here: text always shows as plain text, unlike DevExpress, which
    /// formats HTML tags in it when this is true.
    /// </summary>
    public static bool AllowHtmlText { get; set; }

    public static DialogResult Show(string text) => MessageBox.Show(text);

    public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) =>
        MessageBox.Show(text, caption, buttons, icon, defaultButton);

    public static DialogResult Show(IWin32Window owner, string text) => owner == null ? MessageBox.Show(text) : MessageBox.Show(owner, text);

    public static DialogResult Show(IWin32Window owner, string text, string caption) => owner == null ? MessageBox.Show(text, caption) : MessageBox.Show(owner, text, caption);

    public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) =>
        owner == null ? MessageBox.Show(text, caption, buttons) : MessageBox.Show(owner, text, caption, buttons);

    public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) =>
        owner == null ? MessageBox.Show(text, caption, buttons, icon) : MessageBox.Show(owner, text, caption, buttons, icon);

    public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) =>
        owner == null ? MessageBox.Show(text, caption, buttons, icon, defaultButton) : MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);

    /// <summary>
    /// The lookAndFeel argument is ignored here, so the box is an unskinned Windows Forms
    /// MessageBox, whereas DevExpress paints it with that look and feel.
    /// </summary>
    public static DialogResult Show(UserLookAndFeel lookAndFeel, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) =>
        Show(owner, text, caption, buttons, icon, defaultButton);
}
