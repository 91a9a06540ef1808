/*
 * Window model for the custom property editor. It sets the localized window title and builds the
 * root editor view model the first time the property is read, using the object factory.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using ObriLin.Core;
using Selratia.Ui.CustomPropertyEditor.ViewModels;

namespace Selratia.Ui.CustomPropertyEditor.App;

public class CustomPropertyEditorWindowModel : RamphastosWindowModel
{
    private readonly IObjectFactory objectFactory;
    private CustomPropertyEditorBaseViewModel customPropertyEditorBaseViewModel;

    public CustomPropertyEditorWindowModel(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
        WindowTitle = LiteralsResx.CustomProperties;
    }

    /// <summary>
    /// Reading this property for the first time creates the view model and also makes it the
    /// window's RootViewModel. Later reads return the same instance.
    /// </summary>
    public CustomPropertyEditorBaseViewModel CustomPropertyEditorBaseViewModel
    {
        get
        {
            if (customPropertyEditorBaseViewModel == null)
            {
                customPropertyEditorBaseViewModel = CreateCustomPropertyEditorBaseViewModel();
                this.RootViewModel = customPropertyEditorBaseViewModel;
            }

            return customPropertyEditorBaseViewModel;
        }
    }

    /// <summary>
    /// Each call returns a new instance and does not set RootViewModel. Only the property getter
    /// above assigns the root.
    /// </summary>
    public CustomPropertyEditorBaseViewModel CreateCustomPropertyEditorBaseViewModel()
    {
        return objectFactory.Create<CustomPropertyEditorBaseViewModel>();
    }
}
