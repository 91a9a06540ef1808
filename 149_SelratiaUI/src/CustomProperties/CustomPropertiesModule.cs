/*
 * Registers the stylesheet, the touch-spin dependency and the view templates for the
 * custom-properties display. Each view model type is bound either to a view class or to an HTML
 * template path. Every property kind gets two view models, a View variant for read-only display
 * and an Edit variant for input, and each is bound to its own HTML file. A new property kind needs
 * both of its view models registered here, or it has no template to render with.
 */
using ObriLin.Core;
using Selratia.Ui.CustomProperties.ViewModels;
using Selratia.Ui.CustomProperties.ViewModels.PropertyTypes;
using Selratia.Ui.CustomProperties.Views;
using Selratia.Ui.CustomProperties.Views.PropertyTypes;

namespace Selratia.Ui.CustomProperties;

public class CustomPropertiesModule : RamphastosModule
{
    /// <summary>
    /// Runs when the module is set up. It loads the CSS, imports the module the editors depend on,
    /// and then binds every view model type to its template.
    /// </summary>
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "CustomProperties/style/customPropertiesStyle.css");

        // Imported here because the property editors may use the touch-spin control, so that
        // module has to be configured along with this one.
        this.Import(new RamTouchSpinModule());

        // This is the only binding here to a code view class, the empty BasePropertyView, rather
        // than to an HTML file. The other calls pass the same first argument and a path under
        // CustomProperties/Views.
        this.DataTemplateManager.RegisterDataTemplate<BasePropertyViewModel, BasePropertyView>();
        // Binds the single-property wrapper and, on the next binding, the whole property list to
        // their HTML layouts. The per-type editors below sit inside these.
        this.DataTemplateManager.RegisterDataTemplate<CustomPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/CustomPropertyView.html");

        this.DataTemplateManager.RegisterDataTemplate<CustomPropertiesViewModel>("Colibri.Ui", "CustomProperties/Views/CustomPropertiesView.html");

        // From here on the lines come in pairs, one per property kind: the View model goes to
        // ViewXxxPropertyView.html and the Edit model goes to EditXxxPropertyView.html. Keep the
        // pairs together when you add a kind.
        this.DataTemplateManager.RegisterDataTemplate<ViewIntegerPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewIntegerPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditIntegerPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditIntegerPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewRealPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewRealPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditRealPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditRealPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewStringPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewStringPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditStringPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditStringPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewDatePropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewDatePropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditDatePropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditDatePropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewTimePropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewTimePropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditTimePropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditTimePropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewDateTimePropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewDateTimePropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditDateTimePropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditDateTimePropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewEnumPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewEnumPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditEnumPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditEnumPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewLookupEnumPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewLookupEnumPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditLookupEnumPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditLookupEnumPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewUrlPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewUrlPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditUrlPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditUrlPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewRadioEnumPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewRadioEnumPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditRadioEnumPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditRadioEnumPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewReadonlyStringPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewReadonlyStringPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditReadonlyStringPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditReadonlyStringPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewBoolPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewBoolPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditBoolPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditBoolPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewFilePropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewFilePropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditFilePropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditFilePropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<ViewTextPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/ViewTextPropertyView.html");
        this.DataTemplateManager.RegisterDataTemplate<EditTextPropertyViewModel>("Colibri.Ui", "CustomProperties/Views/PropertyTypes/EditTextPropertyView.html");
    }
}
