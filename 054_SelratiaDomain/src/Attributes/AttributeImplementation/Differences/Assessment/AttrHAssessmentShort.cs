/*
 * Short hue assessment variant. It prints the absolute DeltaH to one decimal followed by an
 * abbreviated direction.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Assessment;

public class AttrHAssessmentShort : AttrHAssessmentBase
{
	public AttrHAssessmentShort(IColibriLogger log,
		IColorAssessmentCalculator colorAssessmentCalculator) :
		base(log,
			colorAssessmentCalculator)
	{
	}

	/// <summary>
	/// An empty string results here when the quantification is None or DeltaH is NaN.
	/// </summary>
	protected override bool IsShortVersion => true;
}
