using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Hunter;

/// <summary>
/// DeltaL
/// </summary>
public class AttrHunterDeltaL : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrHunterDeltaResult attrHunterDeltaResult;

	/// <summary>
	/// https://en.wikipedia.org/wiki/Color_difference#Other_color_difference_formulas
	/// </summary>
	protected override AttrResultCompoundDouble CalculateValue()
	{
		// A missing delta result becomes NaN rather than zero, so an absent target is not read as
		// a perfect match; the sign of DeltaL is kept.
		var deltaL = attrHunterDeltaResult.Value?.DeltaL ?? double.NaN;
		// GetPrimaryResultCalculatedFromAttr is not used in this case as the DeltaL could be a negative number.

		return CalcDoubleResultCompound(deltaL);
	}

	protected override void InitDependencies()
	{
		// Resolves the shared delta result, so all Hunter deltas come from one calculation per
		// context.
		attrHunterDeltaResult = Context.GetOrCreateAttribute<AttrHunterDeltaResult>();
		WatchDependencyChanges(attrHunterDeltaResult);
	}
}
