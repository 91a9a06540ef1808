/*
 * Sets up the accordion feature. It loads its stylesheet and imports the layout-definition and
 * patch-definition modules, whose view models the accordion hosts. It then registers AccordionView
 * as the data template for AccordionViewModel.
 */
using Selratia.Ui.StripChartDefinition.Accordion.ViewModels;
using Selratia.Ui.StripChartDefinition.Accordion.Views;
using Selratia.Ui.StripChartDefinition.LayoutDefinition.App;
using Selratia.Ui.StripChartDefinition.PatchDefinition.App;
using ObriLin.Core;

namespace Selratia.Ui.StripChartDefinition.Accordion.App {
    public class AccordionModule : RamphastosModule {
        protected override void Configure() {
            LoadCssFile("Colibri.Ui", "StripChartDefinition/Accordion/Style/accordion.css");
            Import(new LayoutDefinitionModule());
            Import(new PatchDefinitionModule());
            DataTemplateManager.RegisterDataTemplate<AccordionViewModel, AccordionView>();
        }
    }
}
