/*
 * Presents one row of a user search result as an IUserSearchItem, reading the name, partner name
 * and key directly from that row.
 */
using System;
using Selratia.BusinessLayer;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Datasets;

namespace Selratia.BusinessObject
{
	internal class UserSearchItemImpl : IUserSearchItem
	{
		private ColibriUserSearchDS userSearchDs;
		private readonly ColibriUserSearchDS.SearchResultRow searchResultRow;

		public UserSearchItemImpl(ColibriUserSearchDS userSearchDs, ColibriUserSearchDS.SearchResultRow searchResultRow)
		{
			this.userSearchDs = userSearchDs;
			this.searchResultRow = searchResultRow;
		}

		public IUser User
		{
			get
			{
                // A new UserImpl is created on each access with only the OID, so its user dataset
                // is loaded when that user is first used.
                return new UserImpl(this.OID);
			}
		}

        public string Name
        {
            get
            {
                // A null name in the row reads as an empty string; PartnerName follows the same
                // rule.
                if (searchResultRow.IsNameNull())
                {
                    return "";
                }

                return searchResultRow.Name;
            }
        }

		public string PartnerName
		{
			get
			{
				if (searchResultRow.IsPartnerNameNull())
				{
					return "";
				}
				return searchResultRow.PartnerName;
			}
		}

        #region ISearchItem Members

        public Guid OID
        {
            get { return searchResultRow.ColibriUser_OID; }
        }

        #endregion

        #region IBaseSearchItem Members

        public int Sequence
        {
            // Always -1, whatever the row holds.
            get { return -1;  }
        }

        #endregion


        #region ISearchItem<ColibriUserSearchDS.SearchResultRow> Members

        public ColibriUserSearchDS.SearchResultRow SearchResultRow
        {
            get { return searchResultRow; }
        }

        #endregion
    }
}
