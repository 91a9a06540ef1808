/*
 * Declares one brand search hit over a BrandSearchDS.SearchResultRow, exposing its IBrand, Name
 * and ID.
 */
using System;
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface IBrandSearchItem : ISearchItem<BrandSearchDS.SearchResultRow>
    {
        IBrand Brand { get; }
        String Name { get; }
        String ID { get; }
    }
}
