/*
 * Declares a brand search that holds text filters, a lifecycle status filter and a
 * CustomPropertySearch container beside two Search overloads. Hits come back as IBrandSearchItem
 * objects and as the BrandSearchDS, and implementing IListSource lets the list act as a
 * data-binding source.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using System.ComponentModel;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface IBrandSearchItemList : IListSource
    {
        void Search();
        /// <summary>
        /// Only this overload lets the caller pass the appendWildcardsToName flag.
        /// </summary>
        void Search(bool appendWildcardsToName);
        BrandSearchDS BrandSearchDS { get; }
        BrandSearchDS.PropertiesRow PropertiesRow { get; }
        String NameFilter { get; set; }
        String IDFilter { get; set; }
        String PartnerNameFilter { get; set; }
        String DesignNameFilter { get; set; }
        String StandardNameFilter { get; set; }
        String StandardIDFilter { get; set; }
        ICustomPropertyContainer CustomPropertySearch { get; set; }
        IEnumerable<IBrandSearchItem> SearchResult { get; }
        BrandLifeCycleStatus BrandLifeCycleStatusFilter { get; set; }
    }
}
