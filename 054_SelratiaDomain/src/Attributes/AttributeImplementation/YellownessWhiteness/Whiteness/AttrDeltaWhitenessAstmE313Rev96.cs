/*
 * Gives the sample's ASTM E313-96 whiteness minus the same whiteness in the target context. For
 * example, sample 82.4 and target 80.0 give 2.4. Missing or identical inputs give NaN.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Whiteness;

public class AttrDeltaWhitenessAstmE313Rev96 : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrWhitenessAstmE313Rev96 attrWhitenessAstmE313Rev96;

	private AttrTargetContext attrTargetContext;

	protected override void InitDependencies()
	{
		attrWhitenessAstmE313Rev96 = base.Context.GetOrCreateAttribute<AttrWhitenessAstmE313Rev96>();
		WatchDependencyChanges(attrWhitenessAstmE313Rev96);
		attrTargetContext = base.Context.GetOrCreateAttribute<AttrTargetContext>();
		WatchDependencyChanges(attrTargetContext);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		var value = double.NaN;
		// Resolves the whiteness attribute inside the target context, creating it there if needed.
		var it = (attrTargetContext.Value as IAttributeContext).GetOrCreateAttribute<AttrWhitenessAstmE313Rev96>();
		// Same instance means this context is its own target, so no difference is reported (NaN).
		if (attrWhitenessAstmE313Rev96 == null || it == null || it?.Value == null || attrWhitenessAstmE313Rev96 == it)
		{
			return CalcDoubleResultCompound(value);
		}
		var value2 = attrWhitenessAstmE313Rev96.Value.Value;
		double value3 = it.Value.Value;
		value = value2 - value3;
		return CalcDoubleResultCompound(value);
	}
}
