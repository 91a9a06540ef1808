using Selratia.Domain.Search;
using Selratia.Ui.WebCameraAccess.ImageCommunication;
using ObriLin.Core.Attributes;
using ObriLin.Core.Interfaces.Navigation;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    /// <summary>
    /// Link view exposing the stored value as is.
    /// </summary>
    public class ViewUrlPropertyViewModel : BasePropertyViewModel
    {
        public ViewUrlPropertyViewModel(SearchCustomProperty property) : base(property)
        {
        }

        public string PropertyValue => Property.PropertyValue;
    }
}
