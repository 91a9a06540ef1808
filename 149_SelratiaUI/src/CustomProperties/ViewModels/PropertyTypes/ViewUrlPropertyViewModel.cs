/*
 * Exposes a URL property's stored value as text; a property must be present whenever the value is
 * read.
 */
using Selratia.Domain.Search;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class ViewUrlPropertyViewModel : BasePropertyViewModel
    {
        public ViewUrlPropertyViewModel(SearchCustomProperty property) : base(property)
        {
        }

        public string PropertyValue => Property.PropertyValue;
    }
}
