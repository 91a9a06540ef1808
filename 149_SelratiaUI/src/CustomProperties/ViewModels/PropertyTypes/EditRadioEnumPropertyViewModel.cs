/*
 * Backs a radio-button group for a normal-enum custom property, with options read directly from
 * the property type. The selection has no backing field: SelectedEnumValue reads and writes the
 * property's stored value. Unlike the dropdowns, no placeholder is added, so SetCurrentValue
 * clears a stored value that matches no option.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Attributes;
using Selratia.Domain.Search;
using Selratia.Framework.Collections;
using Selratia.Ui.CustomProperties.Models;
using System.Linq;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class EditRadioEnumPropertyViewModel : BasePropertyViewModel, IEditEnumPropertyBase
    {
        private bool isChecked;
        private ImprovedObservableCollection<PropertyEnumerationUiModel> transientAllowedPropertyEnumerations;

        public EditRadioEnumPropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
            transientAllowedPropertyEnumerations = new ImprovedObservableCollection<PropertyEnumerationUiModel>();

            if (!(property?.Type?.IsNormalEnumKind() ?? false))
            {
                return;
            }

            TransientAllowedPropertyEnumerations.Clear();
            // A type with no enumerations yields an empty option list instead of failing.
            TransientAllowedPropertyEnumerations.AddRange(property.Type.PropertyEnumerations?.Select(i => new PropertyEnumerationUiModel(i)) ?? new PropertyEnumerationUiModel[] { });
            SetCurrentValue();
        }

        public string SelectedEnumValue
        {
            get => Property?.PropertyValue;
            set
            {
                if (Property is not null)
                {
                    Property.PropertyValue = value;
                }
            }
        }

        public bool Checked
        {
            get => isChecked;
            set
            {
                isChecked = value;

                // Setting Checked to true clears the stored value. Setting it to false matches the
                // stored value against the options again and raises the redraw notifications.
                if (isChecked)
                {
                    SelectedEnumValue = null;
                }
                else
                {
                    ForceRedraw();
                }
            }
        }


        public ImprovedObservableCollection<PropertyEnumerationUiModel> TransientAllowedPropertyEnumerations
        {
            get => transientAllowedPropertyEnumerations;
            // Replacing the list does not redo the match, so call ForceRedraw afterwards to align
            // the selection.
            set => SetValue(ref transientAllowedPropertyEnumerations, value);
        }

        public void ForceRedraw()
        {
            SetCurrentValue();
            OnPropertyChanged("Property");
            OnPropertyChanged("TransientAllowedPropertyEnumerations");
        }

        private void SetCurrentValue()
        {
            var item = TransientAllowedPropertyEnumerations.FirstOrDefault(i => i.PropertyValue == Property?.PropertyValue);

            // Example: a stored "X" with options "A" and "B" finds nothing, so the stored value
            // becomes null.
            SelectedEnumValue = item?.PropertyValue;
        }
    }
}
