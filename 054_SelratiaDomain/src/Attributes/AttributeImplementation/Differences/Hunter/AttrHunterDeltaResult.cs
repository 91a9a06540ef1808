/*
 * Computes one shared difference DTO from AttrSelreRelCh values, which the Hunter DeltaL, DeltaA,
 * DeltaB and DeltaE attributes read. The measured value comes from this context and the target
 * value comes from the same attribute type in the target context. Both are watched, so a change to
 * either triggers recalculation.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.Hunter;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Hunter;

/// <summary>
/// Computes the full SelreRel/Ch difference once; the DeltaL, DeltaA, DeltaB and DeltaE
/// attributes read from it.
/// </summary>
public class AttrHunterDeltaResult(IColibriLogger log, IDeltaECalculator deltaECalculator) : AttributeCore<DeltaELabCHResultDto>,
	IJobMeasEvalAttr
{
	private AttrSelreRelCh measAttrSelreRelCh;

	private AttrSelreRelCh targetAttrSelreRelCh;

	protected override void InitDependencies()
	{
		measAttrSelreRelCh = Context.GetOrCreateAttribute<AttrSelreRelCh>();
		WatchDependencyChanges(measAttrSelreRelCh);

		// If the context has no target context of type AttributeContext, the target field stays
		// null and CalculateValue returns null.
		if ((Context as IHasTargetContext)?.TargetContext is not AttributeContext attributeContext)
		{
			return;
		}

		targetAttrSelreRelCh = attributeContext.GetOrCreateAttribute<AttrSelreRelCh>();
		WatchDependencyChanges(targetAttrSelreRelCh);
	}

	protected override DeltaELabCHResultDto CalculateValue()
	{
		if (Context == Context.GetLinkedContext<JobMeasEvalAttributeContext>())
		{
			return null;
		}

		try
		{
			// A missing target or measured value returns null, which the dependent attributes turn
			// into NaN.
			if (targetAttrSelreRelCh?.Value == null || measAttrSelreRelCh?.Value == null)
			{
				return null;
			}

			return deltaECalculator.Calculate(targetAttrSelreRelCh.Value, measAttrSelreRelCh.Value);
		}
		catch (Exception e)
		{
			// Calculator exceptions are logged and become a null result.
			log.ErrorFormat("Could not evaluate DeltaE: {0}", e);
			return null;
		}
	}
}
