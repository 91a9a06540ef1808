/*
 * Computes the signed difference between this measurement's lambda-max density and a reference
 * density taken from its target context. A density parameter chooses the reference: either the
 * manually entered lambda-max density or the target's own lambda-max density. Without a target
 * context the result is NaN.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDeltaDensityLambdaMax : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        /// <summary>
        /// This context's lambda-max density is the only dependency registered here; the reference
        /// is looked up on the target during each calculation.
        /// </summary>
        private AttrDensityLambdaMaxValue attrDensityLambdaMaxValue;

        protected override void InitDependencies()
        {
            attrDensityLambdaMaxValue = Context.GetOrCreateAttribute<AttrDensityLambdaMaxValue>();
            WatchDependencyChanges(attrDensityLambdaMaxValue);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            double result = double.NaN;
            // This value is read before the target check, and it goes unused when there is no
            // target context.
            var dRef = attrDensityLambdaMaxValue.Value.Value;

            if (Context is not IHasTargetContext targetContext)
            {
                return CalcDoubleResultCompound(result);
            }

            double densityReference;
            if (ColorQualitySettings.JobAttributeSettings.GetParameter<ParameterDeltaDensityLambdaMax>(AttributeType.DeltaDensityLambdaMax.AttributeOid).Reference == ParameterDeltaDensityLambdaMax.DensityReferenceEnum.Manual)
            {
                // The result is NaN when the target has no manual attribute or no manual entry,
                // because both cases fall through to the ?? fallback.
                densityReference = targetContext.TargetContext.GetOrCreateAttribute<AttrDensityLambdaMaxManual>()?.Value ?? double.NaN;
            }
            else
            {
                densityReference = targetContext.TargetContext.GetOrCreateAttribute<AttrDensityLambdaMaxValue>().Value.Value;
            }

            // The difference keeps its sign: measured 1.45 against a reference of 1.50 gives
            // -0.05, and a NaN on either side gives NaN.
            result = dRef - densityReference;
            return CalcDoubleResultCompound(result);
        }
    }
}
