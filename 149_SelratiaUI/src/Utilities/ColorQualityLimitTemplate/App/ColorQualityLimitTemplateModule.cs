using ObriLin.Core;

namespace Selratia.Ui.Utilities.ColorQualityLimitTemplate.App
{
    public class ColorQualityLimitTemplateModule : RamphastosModule
    {
    }
}
