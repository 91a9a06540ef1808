/*
 * Carries brand search criteria: a name filter, a standard name filter and a map from
 * property-type ids to values. It implements IBrandSearchFilterSet directly rather than deriving
 * from FilterSet.
 */
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Filter;

namespace Selratia.Domain.EntitySearchParameters
{
    public class BrandSearchFilterSet : IBrandSearchFilterSet
    {
        public BrandSearchFilterSet()
        {
        }

        public BrandSearchFilterSet(string nameFilter, string standardNameFilter, Dictionary<string, string> brandPropertyTypeIdValues)
        {
            NameFilter = nameFilter;
            StandardNameFilter = standardNameFilter;
            BrandPropertyTypeIdValues = brandPropertyTypeIdValues;
        }

        public string NameFilter { get; set; }
        public string StandardNameFilter { get; set; }
        public Dictionary<string, string> BrandPropertyTypeIdValues { get; set; }

        /// <summary>
        /// Creates the dictionary on first use. Dictionary.Add throws ArgumentException when the
        /// key is already present, so each property-type id can be added only once.
        /// </summary>
        public void AddBrandPropertyTypeIdValue(string key, string value)
        {
            if (BrandPropertyTypeIdValues == null)
            {
                BrandPropertyTypeIdValues = new Dictionary<string, string>();
            }
            BrandPropertyTypeIdValues.Add(key, value);
        }
    }
}
