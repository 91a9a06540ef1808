/*
 * A partner search hit over a UserGroupSearchDS result row, with the partner, its name and its ID.
 */
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
	public interface IPartnerSearchItem : ISearchItem<UserGroupSearchDS.SearchResultRow>
	{
		IPartner Partner { get; }
		string Name { get; }
		string ID { get; }
	}
}
