namespace Selratia.Emeas.Ui.Forms;

/// <summary>
/// Provides a button control that does not display focus cues or participate in tab navigation, with a flat
/// appearance and no border.
/// </summary>
public class NoFocusButton : Button
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NoFocusButton"/> class with a flat style, no border, and no focus
    /// indicator.
    /// </summary>
    /// <remarks>The button is rendered without a border or focus highlight and is excluded from tab
    /// navigation. This is useful for scenarios where the control should not receive or display focus cues, such as in
    /// custom user interfaces or toolbars.</remarks>
    public NoFocusButton()
    {
        // Turning off Selectable keeps a click from taking focus away from the control the user
        // was working in.
        SetStyle(ControlStyles.Selectable, false);
        FlatStyle = FlatStyle.Flat;
        FlatAppearance.BorderSize = 0;
        TabStop = false;
    }

    /// <summary>
    /// Overriding this stops the dotted focus rectangle from being drawn even if the button gets
    /// focus in some other way.
    /// </summary>
    protected override bool ShowFocusCues => false;
}
