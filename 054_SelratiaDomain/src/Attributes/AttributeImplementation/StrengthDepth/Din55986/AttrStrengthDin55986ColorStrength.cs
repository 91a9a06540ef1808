/*
 * Publishes the ColorStrength of the DIN 55986 strength result as a limit-checked double
 * attribute. InitDependencies obtains AttrStrengthDin55986Result from the attribute context and
 * registers it as a watched dependency. CalculateValue copies the one field.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Interfaces;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Din55986;

public class AttrStrengthDin55986ColorStrength
	: LimitAttribute<AttrResultCompoundDouble>
	, IJobMeasEvalAttr
{
	#region Properties

	private AttrStrengthDin55986Result attrStrengthDin55986Result;

	#endregion Properties

	#region Overload

	protected override void InitDependencies()
	{
		attrStrengthDin55986Result = Context.GetOrCreateAttribute<AttrStrengthDin55986Result>();
		WatchDependencyChanges(attrStrengthDin55986Result);
	}
	protected override AttrResultCompoundDouble CalculateValue()
	{
		var result = attrStrengthDin55986Result.Value;

		// NaN remains when the result is null, so a missing calculation is not reported as zero.
		double value = double.NaN;
		if (result != null)
		{
			value = result.ColorStrength;
		}

		return CalcDoubleResultCompound(value);
	}

	#endregion Overload
}
