/*
 * Holds a user-group search dataset whose single Properties row serves as the filter. Callers set
 * NameFilter and IDFilter, call Search so the persistence manager fills SearchResult, and then
 * enumerate the results. The dataset is created lazily and kept for the object's lifetime, so
 * filters and results persist between calls.
 */
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;

namespace Selratia.BusinessObject
{
    internal class PartnerSearchItemListImpl : IPartnerSearchItemList
    {
        UserGroupSearchDS partnerSearchDS;

        /// <summary>
        /// On the first call, creates the dataset with exactly one Properties row. It then nulls
        /// that row's ID, Name and RecordStatus, so an unset filter is stored as DB null rather
        /// than the values passed to AddPropertiesRow. Every other member reaches the filter
        /// through index 0 of this table.
        /// </summary>
        public UserGroupSearchDS GetUserGroupSearchDs()
        {
            if (partnerSearchDS == null)
            {
                partnerSearchDS = new UserGroupSearchDS();
                partnerSearchDS.Properties.AddPropertiesRow((short)1, "", "", 0);
                partnerSearchDS.Properties[0].SetIDNull();
                partnerSearchDS.Properties[0].SetNameNull();
                partnerSearchDS.Properties[0].SetRecordStatusNull();
            }
            return partnerSearchDS;
        }

        #region IPartnerSearch Members

        public UserGroupSearchDS.PropertiesRow GetPropertiesRow()
        {
            return GetUserGroupSearchDs().Properties[0];
        }

        public void Search()
        {
            SelratiaPersistenceManager.Instance.Search(GetUserGroupSearchDs());
        }

        public void SearchAppend()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public string NameFilter
        {
            get
            {
                if (GetPropertiesRow().IsNameNull())
                {
                    return "";
                }
                return GetPropertiesRow().Name;
            }
            set
            {
                // Null, empty or whitespace-only input clears the filter to DB null; for example,
                // "  " clears it. Any other value is stored untrimmed.
                if (value == null || value.Trim().Length == 0)
                {
                    GetPropertiesRow().SetNameNull();
                }
                else
                {
                    GetPropertiesRow().Name = value;
                }
            }
        }

        public string IDFilter
        {
            get
            {
                if (GetPropertiesRow().IsIDNull())
                {
                    return "";
                }
                return GetPropertiesRow().ID;
            }
            set
            {
                // Same clearing rule as NameFilter.
                if (value == null || value.Trim().Length == 0)
                {
                    GetPropertiesRow().SetIDNull();
                }
                else
                {
                    GetPropertiesRow().ID = value;
                }
            }
        }


        /// <summary>
        /// Builds a snapshot list from the current SearchResult rows. Rows whose RecordStatus is 1,
        /// the value SoftDelete writes, are left out; rows with a null status are kept. On a
        /// freshly created dataset with no search run yet, the table is empty and so is the
        /// enumerator.
        /// </summary>
        public IEnumerator<IPartnerSearchItem> GetSearchResultEnum()
        {
            List<IPartnerSearchItem> partnerSearchItemList = new List<IPartnerSearchItem>();
            System.Collections.IEnumerator enumer = GetUserGroupSearchDs().SearchResult.GetEnumerator();
            while (enumer.MoveNext())
            {
                UserGroupSearchDS.SearchResultRow searchResultRow = (UserGroupSearchDS.SearchResultRow)enumer.Current;

                if (searchResultRow.IsRecordStatusNull() || searchResultRow.RecordStatus != 1)
                {
                    partnerSearchItemList.Add(new PartnerSearchItemImpl(GetUserGroupSearchDs(), searchResultRow));
                }
            }

            return partnerSearchItemList.GetEnumerator();
        }
        #endregion
    }
}
