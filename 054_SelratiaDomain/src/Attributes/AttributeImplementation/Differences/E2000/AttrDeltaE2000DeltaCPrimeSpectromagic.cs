using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

/// <summary>
/// dCPrimeKm
/// </summary>
public class AttrDeltaE2000DeltaCPrimeSpectromagic : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrDeltaE2000Result attrDeltaE2000Result;

	protected override void InitDependencies()
	{
		attrDeltaE2000Result = Context.GetOrCreateAttribute<AttrDeltaE2000Result>();
		WatchDependencyChanges(attrDeltaE2000Result);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		// NaN marks a missing result; the signed value is passed through unchanged.
		var dCPrimeKm = attrDeltaE2000Result.Value?.DeltaCPrimeKm ?? double.NaN;
		// GetPrimaryResultCalculatedFromAttr is not used in this case as the dCPrimeKm could be a negative number.

		return CalcDoubleResultCompound(dCPrimeKm);
	}
}
