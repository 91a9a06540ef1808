/*
 * Presents a normal-kind enumeration property as a radio choice. The constructor copies the type's
 * enumeration entries into a bound collection, then aligns the stored value with them.
 * SelectedEnumValue reads and writes the underlying property directly, so every selection changes
 * the stored value. Checked acts as a clear switch: setting it to true wipes the value, and
 * setting it to false re-aligns the value and raises change notifications.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.CustomProperties.Abstractions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;
using Selratia.Framework.Collections;
using Selratia.Ui.CustomProperties.Models;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class ViewRadioEnumPropertyViewModel : BasePropertyViewModel, IViewEnumPropertyBase
    {
        public ViewRadioEnumPropertyViewModel(SearchCustomProperty property) : base(property)
        {
            // The collection is created before the kind check, so it is never null; properties
            // that are not normal enumerations keep it empty.
            transientAllowedPropertyEnumerations = new ImprovedObservableCollection<PropertyEnumerationUiModel>();
            if (!(property?.Type?.IsNormalEnumKind() ?? false)) return;
            TransientAllowedPropertyEnumerations.Clear();
            // A type with no enumeration entries adds nothing.
            TransientAllowedPropertyEnumerations.AddRange(property.Type.PropertyEnumerations?.Select(i => new PropertyEnumerationUiModel(i)) ?? []);
            SetCurrentValue();
        }

        public string? SelectedEnumValue
        {
            get => Property?.PropertyValue;
            set
            {
                // When there is no property, writes are silently dropped.
                if (Property != null) Property.PropertyValue = value;
            }
        }

        private bool isChecked;

        public bool Checked
        {
            get => isChecked;
            set
            {
                isChecked = value;
                if (isChecked) SelectedEnumValue = null;
                else ForceRedraw();
            }
        }

        private ImprovedObservableCollection<PropertyEnumerationUiModel> transientAllowedPropertyEnumerations;

        public ImprovedObservableCollection<PropertyEnumerationUiModel> TransientAllowedPropertyEnumerations
        {
            get => transientAllowedPropertyEnumerations;
            set => SetValue(ref transientAllowedPropertyEnumerations, value);
        }

        /// <summary>
        /// Re-aligns the value, then raises notifications for the property and the option list so
        /// bound controls refresh.
        /// </summary>
        public void ForceRedraw()
        {
            SetCurrentValue();
            OnPropertyChanged(nameof(Property));
            OnPropertyChanged(nameof(TransientAllowedPropertyEnumerations));
        }

        /// <summary>
        /// Clears a stored value that matches no option. For example, a stored "C" with options "A"
        /// and "B" becomes null, while a stored "A" stays "A".
        /// </summary>
        private void SetCurrentValue()
        {
            var propertyEnumeration = TransientAllowedPropertyEnumerations.FirstOrDefault(i => i.PropertyValue == Property?.PropertyValue);
            SelectedEnumValue = propertyEnumeration?.PropertyValue;
        }

        public string? LabelOfValue => Property?.Type?.DisplayLabel();
    }
}
