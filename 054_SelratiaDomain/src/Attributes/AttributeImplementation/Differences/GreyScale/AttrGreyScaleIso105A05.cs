/*
 * Produces an ISO 105-A05 grey-scale rating by computing a colour difference between the target
 * and sample LabCh values and then mapping it to a rating. Both LabCh attributes are watched, so a
 * change to either triggers recalculation.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.GreyScale;

/// <summary>
/// GreyScaleIso10140A05
/// </summary>
public class AttrGreyScaleIso105A05(IColibriLogger log,
	IGreyScaleIso105A05Calculator greyScaleIso105A05Calculator) : LimitAttribute<AttrResultCompoundDouble>,
	IJobMeasEvalAttr
{
	private AttrTargetLabCh attrTargetLabCh;

	private AttrLabCh attrLabCh;

	protected override void InitDependencies()
	{
		attrTargetLabCh = Context.GetOrCreateAttribute<AttrTargetLabCh>();
		WatchDependencyChanges(attrTargetLabCh);

		attrLabCh = Context.GetOrCreateAttribute<AttrLabCh>();
		WatchDependencyChanges(attrLabCh);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		if (Context == Context.GetLinkedContext<JobMeasEvalAttributeContext>())
		{
			// An empty compound is returned in the linked JobMeasEvalAttributeContext itself,
			// skipping the calculator.
			return new AttrResultCompoundDouble();
		}

		var targetLab = attrTargetLabCh.Value;
		var sampleLab = attrLabCh.Value;

		if (targetLab == null || sampleLab == null)
		{
			log.ErrorFormat("targetLab == null || sampleLab == null");
			return new AttrResultCompoundDouble();
		}

		// The difference is only an intermediate value here; this attribute stores the rating, not
		// the difference.
		var deltaE = greyScaleIso105A05Calculator.CalculateValue(targetLab, sampleLab);
		var rating = greyScaleIso105A05Calculator.CalculateRating(deltaE);

		// A null rating from the calculator becomes NaN, so the compound always receives a number.
		return CalcDoubleResultCompound(rating ?? double.NaN);
	}
}
