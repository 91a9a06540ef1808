/*
 * Shows a string property using its display value rather than its raw stored value, or an empty
 * string when there is none.
 */
using Selratia.Domain.Search;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class ViewStringPropertyViewModel : BasePropertyViewModel
    {
        public ViewStringPropertyViewModel(SearchCustomProperty property) : base(property)
        {
        }

        public string PropertyValue => Property?.DisplayValue ?? "";
    }
}
