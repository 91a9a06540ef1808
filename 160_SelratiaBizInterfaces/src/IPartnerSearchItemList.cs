/*
 * Searches partners by name and ID filters through Search or SearchAppend. Hits are read by
 * enumerator, and the UserGroupSearchDS and its PropertiesRow are exposed.
 */
using System.Collections.Generic;

using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Biz.Interfaces
{
	public interface IPartnerSearchItemList
	{
		UserGroupSearchDS GetUserGroupSearchDs();
		UserGroupSearchDS.PropertiesRow GetPropertiesRow();
		void Search();
		string NameFilter { get; set; }
		string IDFilter { get; set; }
		void SearchAppend();
		IEnumerator<IPartnerSearchItem> GetSearchResultEnum();
	}
}
