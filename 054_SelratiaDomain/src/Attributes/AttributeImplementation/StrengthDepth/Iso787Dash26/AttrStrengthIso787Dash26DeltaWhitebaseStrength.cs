/*
 * Publishes DeltaWhiteBaseStrength from the ISO 787-26 strength result as a limit-checked double.
 * The result attribute is obtained from the attribute context and watched. CalculateValue copies
 * the field.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Interfaces;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Iso787Dash26;

public class AttrStrengthIso787Dash26DeltaWhitebaseStrength
	: LimitAttribute<AttrResultCompoundDouble>
	, IJobMeasEvalAttr
{
	#region Properties

	private AttrStrengthIso787Dash26Result attrStrengthIso787Dash26;

	#endregion Properties

	#region Overload

	protected override void InitDependencies()
	{
		attrStrengthIso787Dash26 = Context.GetOrCreateAttribute<AttrStrengthIso787Dash26Result>();
		WatchDependencyChanges(attrStrengthIso787Dash26);
	}
	protected override AttrResultCompoundDouble CalculateValue()
	{
		var result = attrStrengthIso787Dash26.Value;

		// A null result leaves NaN here instead of a white-base delta.
		double value = double.NaN;
		if (result != null)
		{
			value = result.DeltaWhiteBaseStrength;
		}

		return CalcDoubleResultCompound(value);
	}

	#endregion Overload
}
