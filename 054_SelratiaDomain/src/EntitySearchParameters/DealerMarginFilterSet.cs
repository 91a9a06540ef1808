/*
 * Dealer margin search criteria adding one flag to the base filter set; constructors forward a
 * single id or an id collection.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class DealerMarginFilterSet : PriceCalculatorUserGroupFilterSet
    {
        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        [ModelProperty(PropertyAlias = "OnUs")]
        public bool OnlyUserGroups { get; set; }

        public DealerMarginFilterSet()
        {
        }
        
        public DealerMarginFilterSet(Guid id) : base(id) { }
        public DealerMarginFilterSet(IEnumerable<Guid> oids) : base(oids) { }
    }
}
