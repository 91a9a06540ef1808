/*
 * Computes a signed Status T density difference against a reference. The DeltaDensity job
 * parameter chooses between the manual density in the target's CMYK print metadata and the target
 * context's own Status T value. Only this context's Status T attribute is watched. The reference
 * and the setting are read anew on each calculation, so changing them alone does not trigger a
 * recalculation through this watch.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrDeltaDensityAnsiT : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrDensityStatusTValue attrDensityStatusTValue;

	protected override void InitDependencies()
	{
		attrDensityStatusTValue = Context.GetOrCreateAttribute<AttrDensityStatusTValue>();

		WatchDependencyChanges(attrDensityStatusTValue);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		double result = double.NaN;
		double value = attrDensityStatusTValue.Value.Value;

		// Without a target context the result stays NaN.
		if (Context is IHasTargetContext targetContext)
		{
			double std;

			if (ColorQualitySettings.JobAttributeSettings
			    .GetParameter<ParameterDeltaDensity>(AttributeType.DeltaDensity.AttributeOid)
			    .Reference == ParameterDeltaDensity.DensityReferenceEnum.Manual)
			{
				var manualDensity = targetContext.TargetContext.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>()
					?.Value?.ManualDensity;

				// Any missing link in the metadata chain produces NaN instead of an exception.
				std = manualDensity ?? double.NaN;
			}
			else
			{
				std = targetContext.TargetContext
					.GetOrCreateAttribute<AttrDensityStatusTValue>().Value.Value;
			}

			// The result is signed and is measured minus reference. For example, 1.52 minus 1.50
			// gives 0.02.
			result = value - std;
		}

		return CalcDoubleResultCompound(result);
	}
}
