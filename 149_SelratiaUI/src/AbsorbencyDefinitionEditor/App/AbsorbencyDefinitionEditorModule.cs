/*
 * Configure maps each editor view model type, main and edit, to the view that displays it, then
 * loads the editor stylesheet from the named resource location.
 */
using ObriLin.Core;
using Selratia.Ui.AbsorbencyDefinitionEditor.ViewModels;
using Selratia.Ui.AbsorbencyDefinitionEditor.Views;

namespace Selratia.Ui.AbsorbencyDefinitionEditor.App
{
    public class AbsorbencyDefinitionEditorModule : RamphastosModule
    {

        protected override void Configure()
        {
            DataTemplateManager.RegisterDataTemplate<AbsorbencyDefinitionEditorMainViewModel, AbsorbencyDefinitionEditorMainView>();
            DataTemplateManager.RegisterDataTemplate<EditAbsorbencyDefinitionViewModel, EditAbsorbencyDefinitionView>();
            
            LoadCssFile("Colibri.Ui", "Colibri.Ui", "AbsorbencyDefinitionEditor/style/absorbencyDefinitionEditorStyle.css");
        }
    }
}
