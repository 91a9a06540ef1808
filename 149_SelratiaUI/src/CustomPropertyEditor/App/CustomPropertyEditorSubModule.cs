/*
 * Registers the custom property editor's stylesheet and view bindings. Five row types, property
 * types, enumeration rows, file container settings and the two translation wrappers, each get a
 * generic grid view model, and all of those share the single GridView. The editor's dialog and
 * page view models are each bound to a dedicated view class. A new row type shown in a grid needs
 * its own GenericGridViewModel<T> line, because each closed generic type is registered separately.
 */
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.Views;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.CustomProperty;
using ObriLin.Core;
using Selratia.Ui.CustomPropertyEditor.Models;
using Selratia.Ui.CustomPropertyEditor.ViewModels;
using Selratia.Ui.CustomPropertyEditor.Views;

namespace Selratia.Ui.CustomPropertyEditor.App;

public class CustomPropertyEditorSubModule : RamphastosModule
{
    protected override void Configure()
    {
        this.LoadCssFile("Colibri.Ui", "CustomPropertyEditor/style/customPropertyEditor.css");
        // Each closed generic type is registered on its own line, but all five reuse the same
        // GridView.
        this.DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<PropertyType>, GridView>();
        this.DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<PropertyEnumerationGridModel>, GridView>();
        this.DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<FileContainerSettings>, GridView>();
        this.DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<PropertyTypeWithTranslation>, GridView>();
        this.DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<PropertyEnumerationWithTranslation>, GridView>();
        // From here on each editor view model is bound to its own view class, one to one.
        this.DataTemplateManager.RegisterDataTemplate<CustomPropertyEditorBaseViewModel, CustomPropertyEditorBaseView>();
        this.DataTemplateManager.RegisterDataTemplate<EditPropertyTypeViewModel, EditPropertyTypeView>();
        this.DataTemplateManager.RegisterDataTemplate<EditPropertyEnumerationViewModel, EditPropertyEnumerationView>();
        this.DataTemplateManager.RegisterDataTemplate<FileContainerSettingsViewModel, FileContainerSettingsView>();
        this.DataTemplateManager.RegisterDataTemplate<EditFileContainerSettingsViewModel, EditFileContainerSettingsView>();
        this.DataTemplateManager.RegisterDataTemplate<EditPropertyTranslationViewModel, EditPropertyTranslationView>();
    }
}
