/*
 * Declares one hit over a DependentStandardSearchDS.SearchResultRow exposing its
 * IDependentStandard.
 */
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface IDependentStandardSearchItem : ISearchItem<DependentStandardSearchDS.SearchResultRow>
    {
        IDependentStandard DependentStandard { get; }
    }
}
