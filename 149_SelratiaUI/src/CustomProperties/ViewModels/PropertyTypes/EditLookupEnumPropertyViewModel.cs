/*
 * Backs a searchable dropdown whose options come from a lookup service rather than from the
 * property type. Construction resolves the enum service and a logger. For lookup-kind properties
 * it then blocks until a first search keyed on the stored value finishes, and matches the
 * selection against the results. Later searches replace the option list wholesale and raise the
 * change notification themselves, because the list setter raises none. Selection and placeholder
 * handling follow the same rules as the plain enum dropdown.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Attributes;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.CustomProperties.Models;
using ObriLin.Core.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class EditLookupEnumPropertyViewModel : BasePropertyViewModel, IEditEnumPropertyBase
    {
        private readonly ICustomPropertyEnumBizService customPropertyEnumBizService;
        private readonly IColibriLoggerSingleton logger;

        private string selectedEnumValue;
        private ImprovedObservableCollection<PropertyEnumerationUiModel> transientAllowedPropertyEnumerations;

        public EditLookupEnumPropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
            customPropertyEnumBizService = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<ICustomPropertyEnumBizService>();
            logger = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>();

            transientAllowedPropertyEnumerations = new ImprovedObservableCollection<PropertyEnumerationUiModel>();

            if (!(property?.Type?.IsLookupEnumKind() ?? false))
                return;

            TransientAllowedPropertyEnumerations.Clear();
            // An empty filter makes the search use the current stored value, so the first list is
            // built around the selected option. Wait keeps SetCurrentValue from running before the
            // results have arrived.
            Task.Run(() => SearchLookupEnumValuesCommand("")).Wait();

            SetCurrentValue();
        }

        public string SelectedEnumValue
        {
            get => selectedEnumValue;
            set
            {
                SetValue(ref selectedEnumValue, value);

                // The Restricted placeholder is never written back, so an unmatched stored value
                // survives being displayed.
                if (Property is not null && value != LiteralsResx.Restricted)
                {
                    Property.PropertyValue = value;
                }
            }
        }


        public ImprovedObservableCollection<PropertyEnumerationUiModel> TransientAllowedPropertyEnumerations
        {
            get => transientAllowedPropertyEnumerations;
            set => transientAllowedPropertyEnumerations = value;
        }

        [RamphastosCommand]
        public async Task SearchLookupEnumValuesCommand(string searchFilter)
        {
            try
            {
                TransientAllowedPropertyEnumerations = new ImprovedObservableCollection<PropertyEnumerationUiModel>();

                // A blank filter falls back to the stored value, and a null stored value becomes
                // "", so the service always receives a string. A limit of 20 is passed, and
                // results are kept in the order the service returns them, without sorting.
                var searchText = string.IsNullOrWhiteSpace(searchFilter) ? Property.PropertyValue : searchFilter;
                var res = new ImprovedObservableCollection<CustomPropertyEnumerationReadOnlyModel>(await customPropertyEnumBizService.SearchLookupEnumValuesAsync(Property.Type.PropertyTypeId, searchText ?? "", 20, RamphastosCancellationToken));

                TransientAllowedPropertyEnumerations = new ImprovedObservableCollection<PropertyEnumerationUiModel>(res.Select(i => new PropertyEnumerationUiModel(i)));

                OnPropertyChanged("TransientAllowedPropertyEnumerations");
            }
            catch (Exception e)
            {
                // On failure the list stays as the empty collection assigned at the start of the
                // search.
                ShowErrorAndLogDetails(logger, e, Selratia.Domain.Constants.ColibriModule.ColibriModuleEnum.UiBackend, nameof(SearchLookupEnumValuesCommand));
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
            // A stored value not found among the search results gets an appended Restricted
            // placeholder, and that placeholder becomes the selection.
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
