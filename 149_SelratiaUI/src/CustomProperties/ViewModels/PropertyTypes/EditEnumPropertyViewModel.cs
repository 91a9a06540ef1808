/*
 * Backs an enum dropdown for a custom property and keeps its selection in step with the property's
 * stored string value. The option list starts empty. Whenever the list is replaced or a redraw is
 * forced, the stored value is matched against the options again. A stored value that matches no
 * option gets a Restricted placeholder entry, so the dropdown still shows something, and the
 * stored value itself is left as it was.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Attributes;
using Selratia.Domain.Search;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.CustomProperties.Models;
using System.Linq;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class EditEnumPropertyViewModel : BasePropertyViewModel, IEditEnumPropertyBase
    {
        private string selectedEnumValue;

        private ImprovedObservableCollection<PropertyEnumerationUiModel> transientAllowedPropertyEnumerations;

        public EditEnumPropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
            transientAllowedPropertyEnumerations = new ImprovedObservableCollection<PropertyEnumerationUiModel>();

            // Properties that are not of the normal enum kind keep the empty list and have no
            // selection. For normal enums the list is still empty at this point, so any non-empty
            // stored value gets the placeholder until a list is assigned.
            if (!(property?.Type?.IsNormalEnumKind() ?? false))
            {
                return;
            }

            TransientAllowedPropertyEnumerations.Clear();
            SetCurrentValue();
        }

        public string SelectedEnumValue
        {
            get => selectedEnumValue;
            set
            {
                SetValue(ref selectedEnumValue, value);

                // Skipping the Restricted literal keeps a placeholder selection from overwriting
                // the real stored value. For example, a stored "B" stays "B" while the placeholder
                // is selected.
                if (Property is not null && value != LiteralsResx.Restricted)
                {
                    Property.PropertyValue = value;
                }
            }
        }


        public ImprovedObservableCollection<PropertyEnumerationUiModel> TransientAllowedPropertyEnumerations
        {
            get => transientAllowedPropertyEnumerations;

            set
            {
                var newList = new ImprovedObservableCollection<PropertyEnumerationUiModel>();
                // Options are copied into a fresh collection sorted by DisplayLabel.
                // SetCurrentValue then matches the selection again and appends a placeholder after
                // the sorted items if one is needed.
                newList.AddRange(value?.OrderBy(e => e.DisplayLabel).ToList());
                SetValue(ref transientAllowedPropertyEnumerations, newList);
                SetCurrentValue();
            }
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

            if (item == null)
            {
                if (!string.IsNullOrEmpty(Property?.PropertyValue))
                {
                    item = new PropertyEnumerationUiModel(LiteralsResx.Restricted, 0, LiteralsResx.Restricted, "");
                    TransientAllowedPropertyEnumerations.Add(item);
                }
            }

            SelectedEnumValue = item?.PropertyValue;
        }
    }
}
