/*
 * Registers the color rationalization view models with the views that render them, and pulls in
 * the feature's stylesheet through a nested module that is imported while configuring.
 */
using ObriLin.Core;
using Selratia.Ui.ColorRationalization.ViewModels;
using Selratia.Ui.ColorRationalization.Views;

namespace Selratia.Ui.ColorRationalization;

public class ColorRationalizationModule : RamphastosModule
{
    protected override void Configure()
    {
        // Each registration pairs a view model type with the view type used to display it.
        this.DataTemplateManager.RegisterDataTemplate<ColorRationalizationViewModel, ColorRationalizationView>();
        this.DataTemplateManager.RegisterDataTemplate<EditSearchCustomPropertiesForColorRationalizationViewModel, EditSearchCustomPropertiesForColorRationalizationView>();

        // The stylesheet is loaded by its own module, which is imported here so its Configure also
        // runs.
        this.Import(new ColorRationalizationStyle());
    }
    
    public class ColorRationalizationStyle : RamphastosModule
    {
        protected override void Configure()
        {
            // The path is resolved inside the Selratia.Ui assembly, so the file must be shipped
            // there.
            this.LoadCssFile("Selratia.Ui", "ColorRationalization/style/colorRationalizationStyle.css");
        }
    }
}
