/*
 * Module for the color quality settings screens: it loads two stylesheets, maps four settings view
 * models to their views, and adds two AngularJS modules. One AngularJS module holds the general
 * settings controller and the other the schema editor controller. Unlike the editor and wizard
 * modules, it imports no other modules.
 */
using Selratia.Ui.ColorQualityEditor.ViewModels.Settings;
using Selratia.Ui.ColorQualityEditor.Views.Settings;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.ColorQualityEditor.App;

public class ColorQualitySettingsModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadFiles();

        RegisterDataTemplates();

        // Added after the templates are registered; each helper builds a new module holding a
        // single controller script.
        AngularJsModules.Add(ColorQualitySettingsJsModule());
        AngularJsModules.Add(ColorQualitySchemaEditorJsModule());
    }

    private void LoadFiles()
    {
        LoadCssFile("Selratia.Ui", "ColorQualityEditor/style/colorQualitySettings.css");
        LoadCssFile("Selratia.Ui", "ColorQualityEditor/style/colorQualitySettingsSchemaEditor.css");
    }

    private void RegisterDataTemplates()
    {
        DataTemplateManager.RegisterDataTemplate<ColorQualityGeneralSettingsViewModel, ColorQualityGeneralSettingsView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityVisibilitySettingsViewModel, ColorQualityVisibilitySettingsView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualitySchemaEditorModalViewModel, ColorQualitySchemaEditorModalView>();
        DataTemplateManager.RegisterDataTemplate<AttributeGeneralSettingsViewModel, AttributeGeneralSettingsView>();
    }

    /// <summary>
    /// Module named colorQualityGeneralSettingsModule; its script lives under Selratia.Ui, like the
    /// schema editor's.
    /// </summary>
    private static AngularJsModule ColorQualitySettingsJsModule()
    {
        var angularJsModule = new AngularJsModule("colorQualityGeneralSettingsModule");
        angularJsModule.AddFile(new JsFile("Selratia.Ui", "ColorQualityEditor/js/controllers/colorQualityGeneralSettingsController.js"));
        return angularJsModule;
    }

    private static AngularJsModule ColorQualitySchemaEditorJsModule()
    {
        var angularJsModule = new AngularJsModule("colorQualitySchemaEditorModule");
        angularJsModule.AddFile(new JsFile("Selratia.Ui", "ColorQualityEditor/js/controllers/colorQualitySchemaEditorController.js"));
        return angularJsModule;
    }
}
