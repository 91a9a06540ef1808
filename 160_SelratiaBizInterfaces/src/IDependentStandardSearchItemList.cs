/*
 * Declares a dependent-standard search holding text filters, a lifecycle status filter, an
 * ExcludeDependentStandards flag and the numeric values L, a, b, C, h and Delta. Results come as
 * the DependentStandardSearchDS, a list and an enumerator of IDependentStandardSearchItem. Unlike
 * the brand search list it does not implement IListSource.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface IDependentStandardSearchItemList
    {
        DependentStandardSearchDS DependentStandardSearchDS { get; }
        DependentStandardSearchDS.PropertiesRow PropertiesRow { get; }

        void Search();
        /// <summary>
        /// Only this overload lets the caller choose the appendWildcardsToName flag.
        /// </summary>
        void Search(bool appendWildcardsToName);

        String NameFilter { get; set; }
        String IDFilter { get; set; }
        String BrandNameFilter { get; set; }
        String PartnerNameFilter { get; set; }
        String SubstrateNameFilter { get; set; }
        Double L { get; set; }
        Double a { get; set; }
        Double b { get; set; }
        Double C { get; set; }
        Double h { get; set; }
        Double Delta { get; set; }
        SampleLifeCycleStatus SampleLifeCycleStatusFilter { get; set; }
        Boolean ExcludeDependentStandards { get; set; }
        IEnumerator<IDependentStandardSearchItem> SearchResultEnum { get; }
        IList<IDependentStandardSearchItem> SearchResult { get; }
    }
}
