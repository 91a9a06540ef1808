/*
 * Bindable item for one job limit value: its name, index and color, each stored through SetValue
 * like the other models' properties.
 */
using ObriLin.Core.Node;

namespace Selratia.Ui.GlobalSettings.Models;

public class JobLimitValueTemplateItem : RamphastosObject
{
    private string limitName = default!;

    private int limitIndex;

    private string limitColor = default!;

    public string LimitName
    {
        get => limitName;
        set => SetValue(ref limitName, value);
    }

    public int LimitIndex
    {
        get => limitIndex;
        set => SetValue(ref limitIndex, value);
    }

    public string LimitColor
    {
        get => limitColor;
        set => SetValue(ref limitColor, value);
    }
}
