/*
 * Exposes the DeltaE field of the shared Hunter difference result as a limit-checked value. The
 * difference is computed once in AttrHunterDeltaResult and shared with the sibling attributes.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Hunter;

/// <summary>
/// DeltaE
/// </summary>
public class AttrHunterDeltaE : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrHunterDeltaResult attrHunterDeltaResult;

	/// <summary>
	/// https://en.wikipedia.org/wiki/Color_difference#Other_color_difference_formulas
	/// </summary>
	protected override AttrResultCompoundDouble CalculateValue()
	{
		// A missing shared result becomes NaN rather than an exception.
		var deltaE = attrHunterDeltaResult.Value?.DeltaE ?? double.NaN;

		return CalcDoubleResultCompound(deltaE);
	}

	protected override void InitDependencies()
	{
		attrHunterDeltaResult = Context.GetOrCreateAttribute<AttrHunterDeltaResult>();
		WatchDependencyChanges(attrHunterDeltaResult);
	}
}
