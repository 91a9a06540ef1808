using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Hunter;

/// <summary>
/// DeltaB
/// </summary>
public class AttrHunterDeltaB : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrHunterDeltaResult attrHunterDeltaResult;

	/// <summary>
	/// https://en.wikipedia.org/wiki/Color_difference#Other_color_difference_formulas
	/// </summary>
	protected override AttrResultCompoundDouble CalculateValue()
	{
		// A missing delta result becomes NaN rather than zero, so an absent target is not read as
		// a perfect match; the sign of DeltaB is kept.
		var deltaB = attrHunterDeltaResult.Value?.DeltaB ?? double.NaN;
		// GetPrimaryResultCalculatedFromAttr is not used in this case as the DeltaB could be a negative number.

		return CalcDoubleResultCompound(deltaB);
	}

	protected override void InitDependencies()
	{
		// Resolves the shared delta result, so all Hunter deltas come from one calculation per
		// context.
		attrHunterDeltaResult = Context.GetOrCreateAttribute<AttrHunterDeltaResult>();
		// Watching the shared result makes this value recalculate whenever the target or measured
		// SelreRel changes.
		WatchDependencyChanges(attrHunterDeltaResult);
	}
}
