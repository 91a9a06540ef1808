/*
 * Builds drop-down filters for grid columns. Every method turns a set of states or enumeration
 * entries into label/value pairs and passes them to CreateFilterOption, which marks the filter as
 * a select list. Label and value are always the same text, so a chosen entry filters on the text
 * the cell shows. The class holds no state; the grid providers get it through their constructors.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{    
    public class FilterOptionFactory
    {
        /// <summary>
        /// The list is stored as given, not copied, and an empty list gives a select filter with no
        /// choices.
        /// </summary>
        public FilterOption CreateFilterOption(List<FilterSelectOptions> filterSelectOptions)
        {
            return new FilterOption{
                type = FilterOptionType.SELECT.Value,
                selectOptions = filterSelectOptions
            };
        }

        public FilterOption CreateFilterOptionForJobStatus()
        {
            var selectOptions = JobStatusType.GetAll()
                .Select(i => new FilterSelectOptions{label = i.DisplayName, value = i.DisplayName}).ToList();
            return CreateFilterOption(selectOptions);
        }

        /// <summary>
        /// Offers only the sample states in AllButArchivedHistorizedStates, matched by Name rather
        /// than DisplayName.
        /// </summary>
        public FilterOption CreateFilterOptionForSampleStatus()
        {
            var selectOptions = SampleLifeCycleStatus.AllButArchivedHistorizedStates
                .Select(s => new FilterSelectOptions{label = s.Name, value = s.Name}).ToList();
            return CreateFilterOption(selectOptions);
        }
        
        public FilterOption CreateFilterOptionForStatus()
        {
            var selectOptions = LifeCycleStatus.ALL_STATES
                .Select(l => new FilterSelectOptions{label = l.Name, value = l.Name}).ToList();
            return CreateFilterOption(selectOptions);
        }
        
        /// <summary>
        /// Overload for the read-only custom property model, whose entries give their label through
        /// a DisplayLabel() method.
        /// </summary>
        public FilterOption GetEnumPropertyTypeFilteringOptions(CustomPropertyTypeReadOnlyModel propertyType)
        {
            List<FilterSelectOptions> options = new();
            foreach (var propertyEnumeration in propertyType.PropertyEnumerations)
            {
                options.Add(new FilterSelectOptions(){label = propertyEnumeration.DisplayLabel(), value = propertyEnumeration.DisplayLabel()});
            }
            return CreateFilterOption(options);
        }
        
        /// <summary>
        /// Overload for the database PropertyType entity, whose entries expose DisplayLabel as a
        /// property. A type with no entries yields an empty select list.
        /// </summary>
        public FilterOption GetEnumPropertyTypeFilteringOptions(PropertyType propertyType)
        {
            List<FilterSelectOptions> options = new();
            foreach (var propertyEnumeration in propertyType.PropertyEnumeration)
            {
                options.Add(new FilterSelectOptions{label = propertyEnumeration.DisplayLabel, value = propertyEnumeration.DisplayLabel});
            }
            return CreateFilterOption(options);
        }

        public FilterOption CreateFilterOptionForBrandStatus()
        {
            var selectOptions = BrandLifeCycleStatus.AllButUndefinedStates
                .Select(i => new FilterSelectOptions{label = i.DisplayName, value = i.DisplayName}).ToList();
            return CreateFilterOption(selectOptions);
        }
    }
}
