/*
 * Exposes the file property's stored string for binding. Reading tolerates a missing Property,
 * while writing assumes one is set and passes the value straight through.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.Search;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class EditFilePropertyViewModel : BasePropertyViewModel
    {
        public EditFilePropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
        }

        public string PropertyValue
        {
            get => Property?.PropertyValue;

            set => Property.PropertyValue = value;
        }
    }
}
