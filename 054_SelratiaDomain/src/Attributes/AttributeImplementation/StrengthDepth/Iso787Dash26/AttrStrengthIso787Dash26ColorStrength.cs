/*
 * Publishes ColorStrength from the ISO 787-26 strength result as a limit-checked double attribute.
 * InitDependencies obtains AttrStrengthIso787Dash26Result from the attribute context and registers
 * it as a watched dependency. CalculateValue reads that field.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Interfaces;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Iso787Dash26;

public class AttrStrengthIso787Dash26ColorStrength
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

		// NaN is the value for a null result, so a missing calculation is not read as zero
		// strength.
		double value = double.NaN;
		if (result != null)
		{
			value = result.ColorStrength;
		}

		return CalcDoubleResultCompound(value);
	}

	#endregion Overload
}
