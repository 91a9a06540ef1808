/*
 * Computes the ISO 105-A04 grey-scale colour difference between the target and sample LabCh values
 * and returns it as a limit-checked compound double. The staining-scale rating attribute watches
 * this attribute and converts its value into a rating.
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
/// DeltaEGreyScaleIso10140A04.
/// This calculation is not correct in the testpilot but should be according to the documentation.
/// </summary>
public class AttrDeltaEGreyScaleIso105A04(
	IColibriLogger log,
	IGreyScaleIso105A04Calculator greyScaleIso105A04Calculator) : LimitAttribute<AttrResultCompoundDouble>,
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
		// No calculation runs in the linked JobMeasEvalAttributeContext itself; an empty compound
		// is returned there.
		if (Context == Context.GetLinkedContext<JobMeasEvalAttributeContext>())
		{
			return new AttrResultCompoundDouble();
		}

		var targetLab = attrTargetLabCh.Value;
		var sampleLab = attrLabCh.Value;

		// If either LabCh value is missing, the error is logged and an empty compound is returned
		// instead of calling the calculator.
		if (targetLab == null || sampleLab == null)
		{
			log.ErrorFormat("targetLab == null || sampleLab == null");
			return new AttrResultCompoundDouble();
		}

		// The target is passed first and the sample second.
		var result = greyScaleIso105A04Calculator.CalculateValue(targetLab, sampleLab);

		return CalcDoubleResultCompound(result);
	}
}
