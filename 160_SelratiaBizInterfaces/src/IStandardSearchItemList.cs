/*
 * Declares a search for standards. Callers set filters by name, ID, folder, brand, color, status,
 * substrate, partner, custom properties and dates, call Search, then read the results through
 * GetSearchResultEnum or the StandardSearchDS.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface IStandardSearchItemList
    {
        StandardSearchDS GetStandardSearchDS();
        StandardSearchDS.PropertiesRow GetPropertiesRow();
        void Search();
        /// <summary>
        /// The flag decides whether a wildcard is appended to the name filter.
        /// </summary>
        void Search(bool appendWildcardToName);
        string NameFilter { get; set; }
        string IDFilter { get; set; }
        Guid StartFolderOidFilter { get; set; }
        Guid BrandOidFilter { get; set; }
        double L { get; set; }
        double a { get; set; }
        double b { get; set; }
        double Delta { get; set; }
        SampleLifeCycleStatus SampleLifeCycleStatusFilter { get; set; }
        Guid SubstrateOidFilter { get; set; }
        Guid PartnerOidFilter { get; set; }
        ICustomPropertyContainer CustomPropertySearch { get; }
        /// <summary>
        /// Two date ranges, one for modification and one for creation, each given by a before bound
        /// and an after bound.
        /// </summary>
        DateTime ModifiedBefore { get; set; }
        DateTime ModifiedAfter { get; set; }
        DateTime CreationBefore { get; set; }
        DateTime CreationAfter { get; set; }
        /// <summary>
        /// IncludeMaster and IncludeDependent choose which kinds of standard are included, and
        /// GroupStandards decides whether the results are grouped.
        /// </summary>
        bool IncludeMaster { get; set; }
        bool IncludeDependent { get; set; }
        bool GroupStandards { get; set; }
        IEnumerator<IStandardSearchItem> GetSearchResultEnum();
    }
}
