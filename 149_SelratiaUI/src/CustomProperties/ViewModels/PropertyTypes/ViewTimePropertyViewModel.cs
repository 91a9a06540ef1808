/*
 * Binds a time property's stored value for reading and writing. Reads give null without a
 * property, while writes require one.
 */
using Selratia.Domain.Search;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class ViewTimePropertyViewModel : BasePropertyViewModel
    {
        public ViewTimePropertyViewModel(SearchCustomProperty property) : base(property)
        {
        }

        public string PropertyValue
        {
            get => Property?.PropertyValue;
            set => Property.PropertyValue = value;
        }
    }
}
