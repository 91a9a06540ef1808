/*
 * A standard that owns dependent standards, which can be enumerated (optionally excluding
 * historized ones), added, removed or created. It also exposes two extra read-only doubles.
 */
using System.Collections.Generic;

namespace Selratia.Biz.Interfaces
{

	public interface IMasterStandard : IStandard
	{

		IEnumerator<IDependentStandard> GetDependentStandardEnum();
		IEnumerator<IDependentStandard> GetDependentStandardEnum(bool excludeHistorized);

		void AddDependentStandard(IDependentStandard dependentStandard);
		void RemoveDependentStandard(IDependentStandard dependentStandard);

		IDependentStandard CreateDependentStandard();
		
		double C { get; }
		double h { get; }    

    }
}
