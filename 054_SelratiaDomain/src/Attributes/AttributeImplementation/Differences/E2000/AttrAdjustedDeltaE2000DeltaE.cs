using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

/// <summary>
/// AdjustedDeltaE2000 - Adjusted CIE (1994), a modified DeltaE92 color-difference.
/// The DeltaE2000 is not fully defined.
/// The kL,kC,kH weights can be different from 1, the range of H1 and H2 angles can be [0..360] or [-180..180].
/// </summary>
public class AttrAdjustedDeltaE2000DeltaE : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrAdjustedDeltaE2000Result attrDeltaE2000Result;

	protected override void InitDependencies()
	{
		// just need the attribute to hook deps from
		attrDeltaE2000Result = Context.GetOrCreateAttribute<AttrAdjustedDeltaE2000Result>();
		WatchDependencyChanges(attrDeltaE2000Result);
	}

	/// <summary>
	/// Calculates on demand
	/// </summary>
	protected override AttrResultCompoundDouble CalculateValue()
	{
		// A null result, meaning no illuminant, no spectrum, no parameters or a failed
		// calculation, gives an empty value instead of NaN.
		var attrValue = attrDeltaE2000Result.Value;
		if (attrValue == null)
		{
			return new AttrResultCompoundDouble();
		}

		var deltaE = attrValue.DeltaE2000;

		return CalcDoubleResultCompound(deltaE);
	}
}
