using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Hunter;

/// <summary>
/// DeltaA
/// </summary>
public class AttrHunterDeltaA : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrHunterDeltaResult attrHunterDeltaResult;

	/// <summary>
	/// https://en.wikipedia.org/wiki/Color_difference#Other_color_difference_formulas
	/// </summary>
	protected override AttrResultCompoundDouble CalculateValue()
	{
		// A missing delta result becomes NaN rather than zero, so an absent target is not read as
		// a perfect match; the sign of DeltaA is kept.
		var deltaA = attrHunterDeltaResult.Value?.DeltaA ?? double.NaN;
		// GetPrimaryResultCalculatedFromAttr is not used in this case as the DeltaA could be a negative number.

		return CalcDoubleResultCompound(deltaA);
	}

	protected override void InitDependencies()
	{
		// Both dependencies come from this context; the shared delta result attribute compares it
		// against its target context.
		attrHunterDeltaResult = Context.GetOrCreateAttribute<AttrHunterDeltaResult>();
		// Watching the shared result makes this value recalculate whenever the target or measured
		// SelreRel changes.
		WatchDependencyChanges(attrHunterDeltaResult);
	}
}
