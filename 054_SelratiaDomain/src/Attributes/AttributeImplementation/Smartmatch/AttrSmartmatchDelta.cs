/*
 * Publishes the SmartmatchDelta field of the shared smart-match result as a limit-checked double
 * attribute. InitDependencies gets AttrSmartmatchResult from the attribute context and watches it.
 * CalculateValue then wraps the delta, or NaN, into a compound result.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Interfaces;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Smartmatch;

public class AttrSmartmatchDelta
	: LimitAttribute<AttrResultCompoundDouble>
	, IJobMeasEvalAttr
{
	#region Properties

	private AttrSmartmatchResult attrSmartmatchBase;

	#endregion Properties

	#region Overload

	protected override void InitDependencies()
	{
		attrSmartmatchBase = Context.GetOrCreateAttribute<AttrSmartmatchResult>();
		WatchDependencyChanges(attrSmartmatchBase);
	}
	protected override AttrResultCompoundDouble CalculateValue()
	{
		// A missing smart-match result yields NaN as the delta.
		double value = attrSmartmatchBase.Value?.SmartmatchDelta ?? double.NaN;

		// The helper builds the compound on both paths, so a missing result still yields an
		// attribute value.
		return CalcDoubleResultCompound(value);
	}

	#endregion Overload
}
