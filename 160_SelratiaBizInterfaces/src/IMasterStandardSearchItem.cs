/*
 * A master standard search hit over a MasterStandardSearchDS result row.
 */
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
	public interface IMasterStandardSearchItem : ISearchItem<MasterStandardSearchDS.SearchResultRow>
	{

        IMasterStandard MasterStandard { get; }
		
	}
}
