/*
 * Exposes only the LambdaMax index of the lambda-max result as an int; it is 0 when the
 * calculation failed, which is also a valid real index.
 */
using System;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDensityLambdaMaxWavelength : AttributeCore<int>,  IJobMeasEvalAttr
    {
        private AttrDensityLambdaMaxResult attrDensityLambdaMaxResult;

        protected override void InitDependencies()
        {
            attrDensityLambdaMaxResult = Context.GetOrCreateAttribute<AttrDensityLambdaMaxResult>();
            if (attrDensityLambdaMaxResult == null)
            {
                throw new Exception("AttrDensityLambdaMaxResult was null!");
            }
            WatchDependencyChanges(attrDensityLambdaMaxResult);
        }

        protected override int CalculateValue()
        {
            return attrDensityLambdaMaxResult.Value.LambdaMax;
        }
    }
}
