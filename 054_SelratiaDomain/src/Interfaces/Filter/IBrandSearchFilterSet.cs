/*
 * Holds brand search criteria: a name filter, a standard name filter, and a dictionary that maps
 * brand property type ids to values. AddBrandPropertyTypeIdValue adds entries to that dictionary.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Filter;

public interface IBrandSearchFilterSet
{
    string NameFilter { get; set; }
    string StandardNameFilter { get; set; }
    Dictionary<string, string> BrandPropertyTypeIdValues { get; set; }
    void AddBrandPropertyTypeIdValue(string key, string value);
}
