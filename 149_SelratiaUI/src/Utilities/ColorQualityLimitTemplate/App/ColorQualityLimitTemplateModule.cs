using ObriLin.Core;

namespace Selratia.Ui.Utilities.ColorQualityLimitTemplate.App
{
    public class ColorQualityLimitTemplateModule : RamphastosModule
    {
        /// <summary>
        /// The folder holds no views or view models of its own, so there is nothing to register.
        /// </summary>
        protected override void Configure()
        {
        }
    }
}
