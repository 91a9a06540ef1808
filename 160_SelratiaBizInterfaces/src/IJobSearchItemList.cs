using System;
using System.Collections.Generic;

using Selratia.Domain.Interfaces.Biz;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
	/// <summary>
	/// Set the filter properties first, then call Search and read the results through
	/// GetSearchResultEnum.
	/// </summary>
	public interface IJobSearchItemList
	{
		// the ApplicationService search object:
		JobSearchDS GetJobSearchDS();
   		JobSearchDS.PropertiesRow GetPropertiesRow();
		// search for it:
   		void Search();
   		/// <summary>
   		/// Each overload adds one more wildcard switch. The shorter ones presumably default the
   		/// rest.
   		/// </summary>
   		void Search(bool appendWildcardsToId);
   		void Search(bool appendWildcardsToId, bool appendWildcardsToName);
   		void Search(bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties);
   		/// <summary>
   		/// allGroups widens the search beyond the current user's groups.
   		/// </summary>
   		void Search(bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties, bool allGroups);
		void Search(bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties, bool allGroups, bool appendWildcardsToBrandName);
   		// read the search results
        IEnumerator<IJobSearchItem> GetSearchResultEnum();

         // search with paged list
         void SearchAppend();

		 /// <summary>
		 /// Gets or sets name of Job to search for
		 /// </summary>
		 string JobNameFilter { get; set; }

		 /// <summary>
		 /// Gets or sets ID of Job to search for
		 /// </summary>
	 	string JobIDFilter { get; set; }

		/// <summary>
		/// Gets or sets name of Standard assiciated with Job to search for
		/// </summary>
		string StandardNameFilter { get; set; }

		/// <summary>
		/// Gets or sets ID of Standard assiciated with Job to search for
		/// </summary>
		string StandardIDFilter { get; set; }

		/// <summary>
		/// These filters narrow the result set in the same way as the name and ID filters.
		/// </summary>
		string BrandNameFilter { get; set; }
		string PartnerNameFilter { get; set; }
		/// <summary>
		/// Matches the job owner.
		/// </summary>
		string UserIDFilter { get; set; } // owner

		/// <summary>
		/// Gets or sets creation date of Job to search for
		/// </summary>
		DateTime CreationBefore { get; set; }

		/// <summary>
		/// Gets or sets creation date of job to search for
		/// </summary>
		DateTime CreationAfter {	get; set;	}
		
		/// <summary>
		/// Gets or sets modified date of Job to search for
		/// </summary>
		DateTime ModifiedBefore { get; set; }

		/// <summary>
		/// Gets or sets modified date of job to search for
		/// </summary>
		DateTime ModifiedAfter {	get; set;	}
	
		/// <summary>
		/// Gets or sets pass state of Job to search for
		/// </summary>
		IPassed PassedFilter { get; set; }
	
		/// <summary>
		/// Gets or sets life cycle status of Job to search for
		/// </summary>
		ILifeCycleStatus LifeCycleStatusFilter { get; set; }

		/// <summary>
		/// Returns an instance of CustomPropertyContainer.
		/// Can be edited by user (via GUI) and is used to pass
		/// search criteria to the ApplicationService to search Jobs
		/// which contain some custom properties
		/// </summary>
		ICustomPropertyContainer CustomPropertySearch { get; }
	}
}
