/*
 * Configures the global settings area. It imports the color picker, color quality wizard and
 * report template wizard modules, along with the thickness, absorbency and anilox roller editor
 * modules. It then loads the global settings stylesheet and maps the settings view model and its
 * default sections to their views.
 */
using Selratia.Ui.AbsorbencyDefinitionEditor.App;
using Selratia.Ui.AniloxRollerEditor.App;
using Selratia.Ui.ColorQualityEditor.App;
using Selratia.Ui.ColorQualityReportTemplateEditor.App;
using Selratia.Ui.GlobalSettings.ViewModels;
using Selratia.Ui.GlobalSettings.Views;
using Selratia.Ui.ThicknessDefinitionEditor.App;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.GlobalSettings.App;

public class GlobalSettingsModule : RamphastosModule
{
    protected override void Configure()
    {
        // All six imports are made before this module loads its own stylesheet and registers its
        // templates, as Configure calls them in that order.
        Import(new ColorPickerModule());
        Import(new ColorQualityWizardModule());
        Import(new ColorQualityReportTemplateWizardModule());
        Import(new ThicknessDefinitionEditorModule());
        Import(new AbsorbencyDefinitionEditorModule());
        Import(new AniloxRollerEditorModule());

        LoadFiles();
        RegisterDataTemplates();
    }

    private void LoadFiles()
    {
        // Uses the same "Colibri.Ui" first argument as the other modules' stylesheet loads, with a
        // path beneath it.
        LoadCssFile("Colibri.Ui", "GlobalSettings/style/globalSettings.css");
    }

    /// <summary>
    /// Pairs each view model with exactly one view: the main settings screen, five color quality
    /// default sections and four report template default sections.
    /// </summary>
    private void RegisterDataTemplates()
    {
        DataTemplateManager.RegisterDataTemplate<GlobalSettingsViewModel, GlobalSettingsView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityDefaultJobInformationViewModel, ColorQualityDefaultJobInformationView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityDefaultConditionsViewModel, ColorQualityDefaultConditionsView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityDefaultLimitsViewModel, ColorQualityDefaultLimitsView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityDefaultDisplayViewModel, ColorQualityDefaultDisplayView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityDefaultTargetViewModel, ColorQualityDefaultTargetView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityReportTemplateDefaultFooterViewModel, ColorQualityReportTemplateDefaultFooterView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityReportTemplateDefaultHeaderViewModel, ColorQualityReportTemplateDefaultHeaderView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityReportTemplateDefaultInformationViewModel, ColorQualityReportTemplateDefaultInformationView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityReportTemplateDefaultLayoutViewModel, ColorQualityReportTemplateDefaultLayoutView>();
    }
}
