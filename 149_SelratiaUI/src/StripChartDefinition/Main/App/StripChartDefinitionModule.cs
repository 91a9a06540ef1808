/*
 * Sets up the strip chart definition screen. It loads its stylesheet and imports the chart
 * details, accordion, CIE Lab definition, tone value selection dialog, sample selection and CGATS
 * import modules. It then maps StripChartDefinitionViewModel to StripChartDefinitionView as a data
 * template.
 */
using Selratia.Ui.CieLabDefinition.App;
using Selratia.Ui.SampleSelection.App;
using Selratia.Ui.StripChartDefinition.Accordion.App;
using Selratia.Ui.StripChartDefinition.ChartDetails.App;
using Selratia.Ui.StripChartDefinition.CgatsImportDefinition.App;
using Selratia.Ui.StripChartDefinition.Main.ViewModels;
using ObriLin.Core;
using Selratia.Ui.StripChartDefinition.ToneValueSelection.App;

namespace Selratia.Ui.StripChartDefinition.Main.App;

public class StripChartDefinitionModule
    : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "StripChartDefinition/Main/Style/stripChartDefinition.css");

        Import(new ChartDetailsModule());
        Import(new AccordionModule());
        Import(new CieLabDefinitionModule());
        Import(new ToneValueSelectionDialogModule());
        Import(new SampleSelectionModule());
        Import(new CgatsImportDefinitionModule());

        DataTemplateManager.RegisterDataTemplate<StripChartDefinitionViewModel, Views.StripChartDefinitionView>();
    }
}
