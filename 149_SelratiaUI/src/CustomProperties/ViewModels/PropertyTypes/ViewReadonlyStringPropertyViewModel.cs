/*
 * Exposes a property's raw stored value for read-only display, or null when there is no property.
 */
using Selratia.Domain.Search;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class ViewReadonlyStringPropertyViewModel : BasePropertyViewModel
    {
        public ViewReadonlyStringPropertyViewModel(SearchCustomProperty property) : base(property)
        {
        }

        public string? PropertyValue => Property?.PropertyValue;
    }
}
