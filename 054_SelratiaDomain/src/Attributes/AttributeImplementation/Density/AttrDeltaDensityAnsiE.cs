/*
 * Computes a signed Status E density difference between this context and a reference value. The
 * DeltaDensity job parameter chooses the reference. In Manual mode it is the manual density from
 * the target's CMYK print metadata; otherwise it is the target context's own Status E value. Only
 * this context's Status E attribute is watched for changes. The setting and the reference are
 * re-read on each calculation.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrDeltaDensityAnsiE : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrDensityStatusEValue attrDensityStatusEValue;

	protected override void InitDependencies()
	{
		attrDensityStatusEValue = Context.GetOrCreateAttribute<AttrDensityStatusEValue>();

		WatchDependencyChanges(attrDensityStatusEValue);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		double result = double.NaN;
		double value = attrDensityStatusEValue.Value.Value;

		// A context without a target leaves the result at NaN.
		if (Context is IHasTargetContext targetContext)
		{
			double std;

			if (ColorQualitySettings.JobAttributeSettings
			    .GetParameter<ParameterDeltaDensity>(AttributeType.DeltaDensity.AttributeOid)
			    .Reference == ParameterDeltaDensity.DensityReferenceEnum.Manual)
			{
				var manualDensity = targetContext.TargetContext.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>()
					?.Value?.ManualDensity;

				// A missing metadata attribute, missing value or missing manual density falls back
				// to NaN, which then carries through the subtraction.
				std = manualDensity ?? double.NaN;
			}
			else
			{
				std = targetContext.TargetContext
					.GetOrCreateAttribute<AttrDensityStatusEValue>().Value.Value;
			}

			// The difference is signed, unlike AttrDeltaDensity. A measured 1.40 against a
			// reference of 1.45 gives -0.05.
			result = value - std;
		}

		return CalcDoubleResultCompound(result);
	}
}
