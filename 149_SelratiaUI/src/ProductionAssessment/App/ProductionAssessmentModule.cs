/*
 * Sets up the production assessment module in its Configure override. It pairs each of the two
 * assessment view-model types with its view type through DataTemplateManager. It then loads the
 * module's stylesheet.
 */
using ObriLin.Core;
using Selratia.Ui.ProductionAssessment.ViewModels;
using Selratia.Ui.ProductionAssessment.Views;

namespace Selratia.Ui.ProductionAssessment.App
{
    public class ProductionAssessmentModule : RamphastosModule
    {
        protected override void Configure()
        {
            DataTemplateManager.RegisterDataTemplate<ProductionAssessmentViewModel, ProductionAssessmentView>();
            DataTemplateManager.RegisterDataTemplate<NewProductionAssessmentViewModel, NewProductionAssessmentView>();
            // The stylesheet path is resolved relative to the "Selratia.Ui" location passed with
            // it.
            LoadCssFile("Selratia.Ui", "ProductionAssessment/style/productionAssessmentStyle.css");
        }
    }
}
