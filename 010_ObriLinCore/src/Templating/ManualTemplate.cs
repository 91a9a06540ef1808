/*
 * Holds template text set by hand, assigned through the notifying base's SetValue.
 */
using ObriLin.Core.Notification;

namespace ObriLin.Core.Templating;

public class ManualTemplate : AdvancedNotifyingObject, IRamphastosView
{
    private string template;

    public string Template
    {
        get => template;
        set => SetValue(ref template, value);
    }
}
