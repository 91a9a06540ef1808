/*
 * Computes a signed DIN density difference against a reference. The reference is either the manual
 * density from the target's CMYK print metadata, when the DeltaDensity parameter is Manual, or the
 * target context's own DIN value. The setting key is the shared DeltaDensity attribute, the same
 * one the ANSI E and T variants use. Only this context's DIN value is watched for changes.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrDeltaDensityDin : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrDensityDinValue attrDensityDinValue;

	protected override void InitDependencies()
	{
		attrDensityDinValue = Context.GetOrCreateAttribute<AttrDensityDinValue>();

		WatchDependencyChanges(attrDensityDinValue);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		double result = double.NaN;
		double value = attrDensityDinValue.Value.Value;

		// Contexts that carry no target leave the result at NaN.
		if (Context is IHasTargetContext targetContext)
		{
			double std;

			if (ColorQualitySettings.JobAttributeSettings
			    .GetParameter<ParameterDeltaDensity>(AttributeType.DeltaDensity.AttributeOid)
			    .Reference == ParameterDeltaDensity.DensityReferenceEnum.Manual)
			{
				var manualDensity = targetContext.TargetContext.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>()
					?.Value?.ManualDensity;

				// A null manual density, or absent metadata, becomes NaN.
				std = manualDensity ?? double.NaN;
			}
			else
			{
				std = targetContext.TargetContext
					.GetOrCreateAttribute<AttrDensityDinValue>().Value.Value;
			}

			// The result is signed. A measured 1.38 against a reference of 1.40 gives -0.02.
			result = value - std;
		}

		return CalcDoubleResultCompound(result);
	}
}
