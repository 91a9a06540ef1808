/*
 * Configures the thickness definition editor in two modules. The outer module imports the shared
 * UI modules it needs together with the editor's own sub-module. The sub-module loads the editor
 * stylesheet and registers data templates that pair each editor view model type with the view that
 * renders it.
 */
using Selratia.Ui.Grid;
using Selratia.Ui.ThicknessDefinitionEditor.Views;
using ObriLin.Core;
using ObriLin.Core.Files;
using Selratia.Ui.ThicknessDefinitionEditor.ViewModels;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Ui.Grid.ViewModels;

namespace Selratia.Ui.ThicknessDefinitionEditor.App
{
    public class ThicknessDefinitionEditorModule : RamphastosModule
    {
        protected override void Configure()
        {
            Import(new GridModule());
            Import(new UiTreeStyleModule());
            Import(new GridAppExtensionModule());
            Import(new ModalModule());
            Import(new UiSelectModule());
            Import(new RamTouchSpinModule());
            Import(new BootstrapModule());
            Import(new MosaicModule());
            Import(new AnimationModule());
            Import(new InitializationModule());
            Import(new MosaicCheckboxModule());
            Import(new MosaicRadioModule());
            // Brings in the editor-specific stylesheet and view registrations defined below.
            Import(new ThicknessDefinitionEditorModuleSub());
            Import(new ColorPreviewModule());
            Import(new FontAwesomeModule());
            Import(new RamDateModule());
        }
    }

    public class ThicknessDefinitionEditorModuleSub : RamphastosModule
    {
        protected override void Configure()
        {
            // The CSS path is resolved relative to the Selratia.Ui resource assembly.
            LoadCssFile(new CssFile(
                "Selratia.Ui",
                "ThicknessDefinitionEditor/style/thicknessDefinitionEditor.css"));
            
            // Each registration maps a view model type to its view, so the view model placed as
            // content is rendered with the paired view.
            DataTemplateManager.RegisterDataTemplate<ThicknessDefinitionEditorBaseViewModel, ThicknessDefinitionEditorBaseView>();
            DataTemplateManager.RegisterDataTemplate<ThicknessDefinitionEditorDetailViewModel, ThicknessDefinitionEditorDetailView>();
            DataTemplateManager.RegisterDataTemplate<ThicknessDefinitionEditorCalibrationViewModel, ThicknessDefinitionEditorCalibrationView>();
            // A generic grid of ThicknessDefinition entries is shown with the shared grid view
            // rather than an editor-specific one.
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ThicknessDefinition>, Grid.Views.GridView>();
        }
    }
}
