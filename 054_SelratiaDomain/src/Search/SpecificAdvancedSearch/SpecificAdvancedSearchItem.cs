/*
 * Immutable pair of an OID and a display name, used as the entry type of the models'
 * AllStatusValues lists.
 */
using System;

namespace Selratia.Domain.Search.SpecificAdvancedSearch
{

    public class SpecificAdvancedSearchItem
    {
        public SpecificAdvancedSearchItem(Guid itemOid, string displayName)
        {
            ItemOid = itemOid;
            DisplayName = displayName;
        }

        public Guid ItemOid { get; }

        public string DisplayName { get; }
    }
}
