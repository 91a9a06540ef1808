/*
 * Shows a custom property's stored text as a read-only three-state boolean.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.Search;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class ViewBoolPropertyViewModel : BasePropertyViewModel
    {
        public ViewBoolPropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
        }

        public bool? PropertyValue
        {
            get
            {
                // bool.TryParse accepts "True" or "false" in any letter case. Null, or any other
                // text, reads as no value.
                if (bool.TryParse(Property?.PropertyValue, out var result))
                {
                    return result;
                }

                return null;
            }
        }
    }
}
