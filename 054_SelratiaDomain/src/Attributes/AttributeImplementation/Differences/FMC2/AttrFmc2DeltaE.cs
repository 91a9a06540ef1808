/*
 * Computes the FMC-2 colour difference between the target and measured XYZxy coordinates and wraps
 * it as a limit-checked compound double. Both coordinate attributes come from the same context and
 * are watched, so a change to either triggers recalculation.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.FMC2;

/// <summary>
/// https://www.selrerel.com/wp-content/uploads/2019/06/Appendix_F_FMC_2_Appearance_Difference_or_Delta_E.pdf
/// </summary>
public class AttrFmc2DeltaE(IDeltaFmc2Calculator deltaFmc2Calculator) :
	LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrXYZxy measAttrXyz;
	private AttrTargetXYZxy targetAttrXyz;

	protected override void InitDependencies()
	{
		measAttrXyz = Context.GetOrCreateAttribute<AttrXYZxy>();
		WatchDependencyChanges(measAttrXyz);

		targetAttrXyz = Context.GetOrCreateAttribute<AttrTargetXYZxy>();
		WatchDependencyChanges(targetAttrXyz);
	}

	/// <summary>
	/// https://en.wikipedia.org/wiki/Color_difference#FMC-2
	/// </summary>
	protected override AttrResultCompoundDouble CalculateValue()
	{
		// In the linked JobMeasEvalAttributeContext itself, an empty compound is returned and the
		// calculator is not called.
		if (Context == Context.GetLinkedContext<JobMeasEvalAttributeContext>())
		{
			return new AttrResultCompoundDouble();
		}

		// The target is passed first and the measurement second.
		var result = deltaFmc2Calculator.Calculate(targetAttrXyz.Value, measAttrXyz.Value);

		return CalcDoubleResultCompound(result);
	}
}
