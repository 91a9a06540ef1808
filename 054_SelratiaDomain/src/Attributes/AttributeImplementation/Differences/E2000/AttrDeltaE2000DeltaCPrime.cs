using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

/// <summary>
/// dCPrime
/// </summary>
public class AttrDeltaE2000DeltaCPrime : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrDeltaE2000Result attrDeltaE2000Result;

	protected override void InitDependencies()
	{
		attrDeltaE2000Result = Context.GetOrCreateAttribute<AttrDeltaE2000Result>();
		WatchDependencyChanges(attrDeltaE2000Result);
	}

	/// <summary>
	/// Gets called on demand
	/// </summary>
	protected override AttrResultCompoundDouble CalculateValue()
	{
		// NaN marks a missing result; the sign of DeltaCPrime is kept.
		var deltaCPrime = attrDeltaE2000Result.Value?.DeltaCPrime ?? double.NaN;
		// GetPrimaryResultCalculatedFromAttr is not used in this case as the DeltaCPrime could be a negative number.

		return CalcDoubleResultCompound(deltaCPrime);
	}
}
