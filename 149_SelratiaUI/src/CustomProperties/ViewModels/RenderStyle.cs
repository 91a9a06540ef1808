/*
 * Four render styles: list or form, each with or without a widget.
 */
namespace Selratia.Ui.CustomProperties.ViewModels
{
    public enum RenderStyle
    {
        ListStyle,
        ListStyleWithWidget,
        FormStyle,
        FormStyleWithWidget
    }
}
