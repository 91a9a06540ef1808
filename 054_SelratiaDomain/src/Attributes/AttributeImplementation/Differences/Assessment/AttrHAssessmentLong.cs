/*
 * Long hue assessment variant. With IsShortVersion false, the text is the localized direction
 * followed by the quantification in parentheses. For example, Yellower with Slightly gives the
 * YELLOWER literal, then the SLIGHTLY literal in brackets.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums.Assessment;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Assessment;

public class AttrHAssessmentLong : AttrHAssessmentBase
{
	public AttrHAssessmentLong(IColibriLogger log,
		IColorAssessmentCalculator colorAssessmentCalculator) :
		base(log,
			colorAssessmentCalculator)
	{
	}

	protected override bool IsShortVersion => false;
}
