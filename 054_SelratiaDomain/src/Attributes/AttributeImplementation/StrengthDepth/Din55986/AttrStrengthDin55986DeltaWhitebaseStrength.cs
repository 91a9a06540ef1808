/*
 * Publishes DeltaWhiteBaseStrength from the DIN 55986 strength result as a limit-checked double.
 * The result attribute is fetched from the attribute context and registered as a watched
 * dependency. CalculateValue copies that field.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Interfaces;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Din55986;

public class AttrStrengthDin55986DeltaWhitebaseStrength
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

		// NaN is kept for a null result. Otherwise the white-base strength delta replaces it.
		double value = double.NaN;
		if (result != null)
		{
			value = result.DeltaWhiteBaseStrength;
		}

		return CalcDoubleResultCompound(value);
	}

	#endregion Overload
}
