/*
 * Contract for editing an enumeration property: the selected value held as a string, a settable
 * collection of allowed enumeration models, and a redraw request.
 */
using Selratia.Framework.Collections;
using Selratia.Ui.CustomProperties.Models;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public interface IEditEnumPropertyBase
    {
        string SelectedEnumValue { get; set; }
        ImprovedObservableCollection<PropertyEnumerationUiModel> TransientAllowedPropertyEnumerations { get; set; }
          
        void ForceRedraw();
    }
}
