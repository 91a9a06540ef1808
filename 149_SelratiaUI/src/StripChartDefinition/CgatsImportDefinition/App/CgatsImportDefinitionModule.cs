/*
 * Registers the CGATS import dialog. It loads the dialog's stylesheet and maps
 * CgatsImportDefinitionViewModel to CgatsImportDefinitionView as its data template.
 */
using Selratia.Ui.StripChartDefinition.CgatsImportDefinition.ViewModels;
using Selratia.Ui.StripChartDefinition.CgatsImportDefinition.Views;
using ObriLin.Core;

namespace Selratia.Ui.StripChartDefinition.CgatsImportDefinition.App {
    public class CgatsImportDefinitionModule : RamphastosModule {
        protected override void Configure() {
            LoadCssFile("Colibri.Ui", "StripChartDefinition/CgatsImportDefinition/Style/cgatsImportDefinition.css");
            DataTemplateManager.RegisterDataTemplate<CgatsImportDefinitionViewModel, CgatsImportDefinitionView>();
        }
    }
}
