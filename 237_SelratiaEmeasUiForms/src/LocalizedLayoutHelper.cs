namespace Selratia.Emeas.Ui.Forms;

/// <summary>
/// Moves or widens controls after translated text has changed their size. Every helper only grows
/// or moves outward and never shrinks, so calling one again does nothing more.
/// </summary>
public static class LocalizedLayoutHelper
{
    private const int DefaultMargin = 12;

    /// <summary>
    /// Moves <paramref name="controlToTheRight"/> so its left edge sits <paramref name="margin"/> pixels
    /// to the right of <paramref name="label"/>. Use after grabbing a new localized string for the label.
    /// </summary>
    public static void PlaceAfterLabel(Label label, Control controlToTheRight, int margin = DefaultMargin)
    {
        PlaceAfter(label, controlToTheRight, margin);
    }

    /// <summary>
    /// Moves <paramref name="controlToTheRight"/> so its left edge sits <paramref name="margin"/> pixels
    /// to the right of <paramref name="anchor"/>. Use after grabbing a new localized string for the anchor.
    /// </summary>
    public static void PlaceAfter(Control anchor, Control controlToTheRight, int margin = DefaultMargin)
    {
        // Example: a label ending at x = 100 with the default margin puts the control at 112 or
        // further right.
        var desiredLeft = anchor.Right + margin;
        if (controlToTheRight.Left < desiredLeft)
        {
            controlToTheRight.Left = desiredLeft;
        }
    }

    /// <summary>
    /// Widens <paramref name="control"/> to fit its current <see cref="Control.Text"/>, keeping
    /// its left edge fixed. No-op if the text already fits.
    /// </summary>
    public static void GrowToFitText(Control control)
    {
        // Size.Empty asks for the size with no constraint, which is the width the current text
        // needs on a single line.
        var preferredWidth = control.GetPreferredSize(Size.Empty).Width;
        if (preferredWidth > control.Width)
        {
            control.Width = preferredWidth;
        }
    }

    /// <summary>
    /// Grows the form's client width so <paramref name="rightmostControl"/> sits
    /// <paramref name="margin"/> pixels from the right edge.
    /// Call after every resize that may move <paramref name="rightmostControl"/>.
    /// </summary>
    public static void EnsureFormFitsControl(Form form, Control rightmostControl, int margin = DefaultMargin)
    {
        // Only the width grows; the height is kept.
        var needed = rightmostControl.Right + margin;
        if (form.ClientSize.Width < needed)
        {
            form.ClientSize = new Size(needed, form.ClientSize.Height);
        }
    }
}
