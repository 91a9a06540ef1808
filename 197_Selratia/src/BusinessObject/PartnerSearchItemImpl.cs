/*
 * Exposes one row of a user-group search result as a read-only partner search item. Name and ID
 * are read from the row. The full partner is fetched through the factory, by the row's group OID,
 * only when Partner is read.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;

namespace Selratia.BusinessObject
{
    internal class PartnerSearchItemImpl : IPartnerSearchItem
    {
        UserGroupSearchDS userGroupSearchDs;
        private readonly UserGroupSearchDS.SearchResultRow searchResultRow;

        public PartnerSearchItemImpl(UserGroupSearchDS userGroupSearchDs, UserGroupSearchDS.SearchResultRow searchResultRow)
        {
            this.userGroupSearchDs = userGroupSearchDs;
            this.searchResultRow = searchResultRow;
        }

        #region IPartnerSearchItem Members

        /// <summary>
        /// Calls the factory on every read. The item holds no partner reference of its own.
        /// </summary>
        public IPartner Partner
        {
            get { return ColibriBusinessObjectFactory.GetPartner(OID); }
        }

        public string Name
        {
            get
            {
                if (searchResultRow.IsNameNull())
                {
                    return "";
                }
                return searchResultRow.Name;
            }
        }

        /// <summary>
        /// Unlike PartnerImpl.ID, a null ID reads back here as an empty string.
        /// </summary>
        public string ID
        {
            get
            {
                if (searchResultRow.IsIDNull())
                {
                    return "";
                }
                return searchResultRow.ID;
            }
        }

        #endregion

        #region ISearchItem<UserGroupSearchDS.SearchResultRow> Members

        public Guid OID
        {
            get { return searchResultRow.ColibriUserGroup_OID; }
        }

        /// <summary>
        /// Constant -1 for every row.
        /// </summary>
        public int Sequence
        {
            get { return -1; }
        }

        public UserGroupSearchDS.SearchResultRow SearchResultRow
        {
            get { return searchResultRow; }
        }

        #endregion
    }
}
