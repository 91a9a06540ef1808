/*
 * Computes the absolute difference between this context's AttrDensity and the AttrDensity of its
 * target context. InitDependencies resolves both attributes and registers them for change
 * watching. CalculateValue dereferences the fields that InitDependencies sets, so it relies on
 * that setup having run first.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrDeltaDensity : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrDensity attrDensity;
	private AttrTargetContext attrTargetContext;

	protected override void InitDependencies()
	{
		attrDensity = Context.GetOrCreateAttribute<AttrDensity>();

		if (attrDensity == null)
		{
			throw new Exception("Could not find AttrDensityResult!");
		}

		WatchDependencyChanges(attrDensity);

		attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();

		if (attrTargetContext == null)
		{
			throw new Exception($"Could not find {nameof(AttrTargetContext)}!");
		}

		WatchDependencyChanges(attrTargetContext);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		// The target's density is looked up on every calculation rather than cached. A missing
		// target context or target attribute yields NaN.
		var density = attrTargetContext.Value?.GetOrCreateAttribute<AttrDensity>();

		if (density == null)
		{
			return CalcDoubleResultCompound(double.NaN);
		}

		// The absolute value makes the delta direction-free. A measured 1.45 against a target of
		// 1.50 gives 0.05, and so does 1.55.
		double result =
			Math.Abs(attrDensity.Value.Value - density.Value.Value);
		return CalcDoubleResultCompound(result);
	}
}
