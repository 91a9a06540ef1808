/*
 * Loads the CorrectRecipe widget's stylesheet and pairs each of its four view models with the view
 * that displays it.
 */
namespace Selratia.Ui.Widgets.CorrectRecipe.App;

using ObriLin.Core;
using ObriLin.Core.Files;

/// <summary>
/// CorrectRecipe Module
/// </summary>
public class CorrectRecipeModule : RamphastosModule
{
    protected override void Configure()
    {
        this.LoadCssFile(new CssFile("Colibri.Ui", "Widgets/CorrectRecipe/style/correctRecipeStyle.css"));

        // Each call registers a view type as the data template for a view-model type. A view model
        // missing from this list gets no template from this module.
        this.DataTemplateManager.RegisterDataTemplate<Selratia.Ui.Widgets.CorrectRecipe.ViewModels.EditJobMeasurementRecipeViewModel, Selratia.Ui.Widgets.CorrectRecipe.Views.EditJobMeasurementRecipeView>();
        this.DataTemplateManager.RegisterDataTemplate<Selratia.Ui.Widgets.CorrectRecipe.ViewModels.ReadonlyFormulationViewModel, Selratia.Ui.Widgets.CorrectRecipe.Views.ReadonlyFormulationView>();
        this.DataTemplateManager.RegisterDataTemplate<Selratia.Ui.Widgets.CorrectRecipe.ViewModels.EditPhysicalRecipeIngredientsViewModel, Selratia.Ui.Widgets.CorrectRecipe.Views.EditPhysicalRecipeIngredientsView>();
        this.DataTemplateManager.RegisterDataTemplate<Selratia.Ui.Widgets.CorrectRecipe.ViewModels.EditPredictionRecipeViewModel, Selratia.Ui.Widgets.CorrectRecipe.Views.EditPredictionRecipeView>();
    }
}
