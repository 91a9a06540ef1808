/*
 * Maps ColorHubPackageToolViewModel to ColorHubPackageToolView, and the module is exposed through
 * IColorHubPackageToolModule.
 */
using Selratia.Ui.ColorHubPackageTool.ViewModels;
using Selratia.Ui.ColorHubPackageTool.Views;
using Selratia.Ui.Interfaces;
using ObriLin.Core;

namespace Selratia.Ui.ColorHubPackageTool;

public class ColorHubPackageToolModule : RamphastosModule, IColorHubPackageToolModule
{
    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<ColorHubPackageToolViewModel, ColorHubPackageToolView>();
    }
}
