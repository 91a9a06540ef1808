/*
 * Searches master standards using text filters, colour values with a Delta, a life-cycle status
 * filter and custom properties. The filters sit beside Search and its appendWildcardsToName
 * overload. Hits come back as an IList or an enumerator, and the underlying MasterStandardSearchDS
 * and its PropertiesRow are exposed.
 */
using System.Collections.Generic;

using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Constants;


namespace Selratia.Biz.Interfaces
{
	public interface IMasterStandardSearchItemList
	{

		MasterStandardSearchDS MasterStandardSearchDS { get; }
		MasterStandardSearchDS.PropertiesRow PropertiesRow { get; }
		void Search();
		void Search(bool appendWildcardsToName);
		
		string NameFilter { get; set; } 
		string IDFilter { get; set; } 
		string BrandNameFilter { get; set; }
		string PartnerNameFilter { get; set; }
		string SubstrateNameFilter { get; set; }
		double L { get; set; }
		double a { get; set; }
		double b { get; set; }
		double C { get; set; }
		double h { get; set; }
		double Delta { get; set; } 
		SampleLifeCycleStatus SampleLifeCycleStatusFilter { get; set; }
		ICustomPropertyContainer CustomPropertySearch { get; }



		IList<IMasterStandardSearchItem> SearchResult { get; }
		IEnumerator<IMasterStandardSearchItem> SearchResultEnum { get; }
		
		
	}
}
