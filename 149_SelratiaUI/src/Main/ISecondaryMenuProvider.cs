/*
 * Lets callers set the secondary menu by CSS class; if they pass only the class, the module
 * defaults to SecondaryMenuGeneral and the tooltip to null. The enum names the general menu and
 * one menu per color module.
 */
namespace Selratia.Ui.Main
{
    public interface ISecondaryMenuProvider
    {
        void SetSecondaryMenu(string cssClass, SecondaryMenuModuleEnum module = SecondaryMenuModuleEnum.SecondaryMenuGeneral, string toolTip = null);
    }

    public enum SecondaryMenuModuleEnum
    {
        SecondaryMenuGeneral,
        SecondaryMenuColorQuality,
        SecondaryMenuColorSpec,
        SecondaryMenuColorMatch,
        SecondaryMenuColorTint,
        SecondaryMenuColorViz
    }
}
