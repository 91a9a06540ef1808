/*
 * Configures the anilox roller editor in two layers. The outer module imports shared UI modules
 * such as grid, modal, select, touch spin, bootstrap, mosaic and animation, and then its own
 * sub-module. The sub-module loads the editor stylesheet and maps each editor view model type to
 * the view that renders it. That includes mapping the generic grid of anilox rollers onto the
 * shared GridView.
 */
using Selratia.Ui.AniloxRollerEditor.ViewModels;
using Selratia.Ui.AniloxRollerEditor.Views;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.Views;
using Selratia.Ui.Modal;
using ObriLin.Core;

namespace Selratia.Ui.AniloxRollerEditor.App
{
    public class AniloxRollerEditorModule :RamphastosModule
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
            
            // The editor's own registrations are imported after the shared modules it uses.
            Import(new AniloxRollerEditorSubModule());
        }
    }

    public class AniloxRollerEditorSubModule :RamphastosModule
    {
        protected override void Configure()
        {
            LoadCssFile("Colibri.Ui", "AniloxRollerEditor/style/aniloxRollerEditorStyle.css");
            
            //ViewModels
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<Domain.DbEntities.ColorantSetAggregate.AniloxRoller> ,
                GridView>();
            // Each registration lets the framework choose a view for a view model instance by its
            // type.
            DataTemplateManager.RegisterDataTemplate<AniloxRollerEditorBaseViewModel, AniloxRollerEditorBaseView>();
            DataTemplateManager.RegisterDataTemplate<EditAniloxRollerViewModel, EditAniloxRollerView>();
        }
    }
}
