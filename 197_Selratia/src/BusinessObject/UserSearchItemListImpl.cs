/*
 * Runs a user search and filters its results by what the current user may see. One
 * ColibriUserSearchDS holds a single Properties row with the name, display name and partner name
 * filters, and a SearchResult table that the persistence manager fills. Search fills the table and
 * then runs GetSearchResult, which permanently drops rows the current user may not see, so callers
 * should set filters before Search and read results after it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Selratia.BusinessLayer;
using Selratia.Permissions;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Datasets;

namespace Selratia.BusinessObject
{
	internal class UserSearchItemListImpl : IUserSearchItemList
	{
		private ColibriUserSearchDS userSearchDS;

		public ColibriUserSearchDS GetColibriUserSearchDS()
		{
            if (this.userSearchDS == null)
            {
                // The dataset is created on first use with exactly one Properties row at index 0.
                // Its filter fields are set to database null, so no filter applies until a value
                // is set.
                this.userSearchDS = new ColibriUserSearchDS();
                // row 0: properties row
                this.userSearchDS.Properties.AddPropertiesRow(1, "", "", "");
                this.userSearchDS.Properties[0].SetDisplayNameNull();
                this.userSearchDS.Properties[0].SetNameNull();
                this.userSearchDS.Properties[0].SetPartnerNameNull();
						
            }
            return this.userSearchDS;
		}

		public ColibriUserSearchDS.PropertiesRow GetPropertiesRow()
		{
			return GetColibriUserSearchDS().Properties[0];
		}

		public void Search()
		{
			// Passes true for appendWildcardsToName.
			Search(true);
		}
		
		public void Search(bool appendWildcardsToName)
		{
			SelratiaPersistenceManager.Instance.Search(GetColibriUserSearchDS(), appendWildcardsToName);
			// The returned enumerator is discarded; the call is made for its side effect of
			// removing rows the current user may not see.
			this.GetSearchResult();
		}

		public string NameFilter
		{
			get
			{
				if (this.GetPropertiesRow().IsNameNull())
				{
					return "";
				}
				else
				{
					return this.GetPropertiesRow().Name;
				}
			}
			set
			{
				// Null or blank input clears the filter by setting the field to database null,
				// which the getter reports as an empty string; the other two filters follow the
				// same rule.
				if (value == null || value.Trim().Length == 0)
				{
					this.GetPropertiesRow().SetNameNull();
				}
				else
				{
					this.GetPropertiesRow().Name = value;
				}
			}
		}

        public string DisplayNameFilter
        {
            get
            {
                if (this.GetPropertiesRow().IsDisplayNameNull())
                {
                    return "";
                }
                else
                {
                    return this.GetPropertiesRow().DisplayName;
                }
            }
            set
            {
                if (value == null || value.Trim().Length == 0)
                {
                    this.GetPropertiesRow().SetDisplayNameNull();
                }
                else
                {
                    this.GetPropertiesRow().DisplayName = value;
                }
            }
        }


		public string PartnerNameFilter
		{
			get
			{
				if (this.GetPropertiesRow().IsPartnerNameNull())
				{
					return "";
				}
				else
				{
					return this.GetPropertiesRow().PartnerName;
				}
			}
			set
			{
				if (value == null || value.Trim().Length == 0)
				{
					this.GetPropertiesRow().SetPartnerNameNull();
				}
				else
				{
					this.GetPropertiesRow().PartnerName = value;
				}
			}
		}

		public IEnumerator<IUserSearchItem> GetSearchResult()
        {
            List<IUserSearchItem> result = new List<IUserSearchItem>();
            IEnumerator en = GetColibriUserSearchDS().SearchResult.GetEnumerator();
            IUser currentUser = ColibriBusinessObjectFactory.CurrentUser;
            // Holding either the read or the write all-users permission shows every result.
            bool hasPermissionAllusersR = ColibriBusinessObjectFactory.HasCurrentUserPermission(Permission.AllusersR)
                || ColibriBusinessObjectFactory.HasCurrentUserPermission(Permission.AllusersW);
            IPartner userPartner = currentUser == null ? null : currentUser.Partner;

            while (en.MoveNext())
            {
                ColibriUserSearchDS.SearchResultRow row = (ColibriUserSearchDS.SearchResultRow)en.Current;

                // A row is kept when CurrentUser is null, when that user holds an all-users
                // permission, or when the row's partner name equals the name of the user's
                // partner. Example: a user whose partner is named X and who lacks those
                // permissions keeps only rows with PartnerName X, and rows with a null partner
                // name are dropped.
                if (currentUser == null
                    || hasPermissionAllusersR
                    || (userPartner != null
                    && !row.IsPartnerNameNull()
                    && userPartner.Name == row.PartnerName))
                {
                    result.Add(new UserSearchItemImpl(GetColibriUserSearchDS(), row));
                }
                else
                {
                    row.Delete();
                }
            }
            // AcceptChanges turns the deletions into removals, so the filtered rows are gone from
            // the dataset and a second call sees only the rows that were kept.
            GetColibriUserSearchDS().AcceptChanges();
            return result.GetEnumerator();
        }

		public bool ContainsListCollection
		{
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
		}

		public IList GetList()
		{
            throw new Exception("The method or operation is not implemented.");
        }
	}
}
