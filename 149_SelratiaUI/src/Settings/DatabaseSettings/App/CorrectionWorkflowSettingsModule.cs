/*
 * Pairs ProductionAssessmentSettingsViewModel with ProductionAssessmentSettingsView and loads the
 * production assessment settings stylesheet; the module configures nothing else.
 */
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using Selratia.Ui.Settings.DatabaseSettings.Views;

using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.App;

public class CorrectionWorkflowSettingsModule : RamphastosModule
{
    #region RamphastosModule overrides

    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<ProductionAssessmentSettingsViewModel, ProductionAssessmentSettingsView>();
        LoadCssFile("Colibri.Ui", "Settings/DatabaseSettings/css/productionAssessmentSettingsStyle.css");
    }

    #endregion RamphastosModule overrides
}
