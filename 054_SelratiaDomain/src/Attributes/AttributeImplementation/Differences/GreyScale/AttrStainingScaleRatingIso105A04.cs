/*
 * Turns the ISO 105-A04 grey-scale difference into a staining-scale rating. It watches that
 * difference attribute, so it recalculates whenever the difference does.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.GreyScale;

/// <summary>
/// StainingScaleRatingIso105A04
/// </summary>
public class AttrStainingScaleRatingIso105A04(IGreyScaleIso105A04Calculator greyScaleIso105A04Calculator) : LimitAttribute
	<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrDeltaEGreyScaleIso105A04 attrDeltaEGreyScaleIso105A04;

	protected override void InitDependencies()
	{
		attrDeltaEGreyScaleIso105A04 = Context.GetOrCreateAttribute<AttrDeltaEGreyScaleIso105A04>();
		WatchDependencyChanges(attrDeltaEGreyScaleIso105A04);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		var deltaE = attrDeltaEGreyScaleIso105A04.Value.Value;
		// The rating calculator may return null, and that case is stored as NaN.
		var rating = greyScaleIso105A04Calculator.CalculateRating(deltaE);

		return CalcDoubleResultCompound(rating ?? double.NaN);
	}
}
