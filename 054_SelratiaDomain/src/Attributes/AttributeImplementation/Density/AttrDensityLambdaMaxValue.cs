/*
 * Passes the lambda-max density into a compound double for limit evaluation, dropping the index; a
 * NaN from a failed calculation passes through.
 */
using System;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDensityLambdaMaxValue : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrDensityLambdaMaxResult attrDensityLambdaMaxResult;

        /// <summary>
        /// A missing result attribute throws during initialisation.
        /// </summary>
        protected override void InitDependencies()
        {
            attrDensityLambdaMaxResult = Context.GetOrCreateAttribute<AttrDensityLambdaMaxResult>();
            if (attrDensityLambdaMaxResult == null)
            {
                throw new Exception("AttrDensityLambdaMaxResult was null!");
            }

            WatchDependencyChanges(attrDensityLambdaMaxResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            var result = attrDensityLambdaMaxResult.Value.Density;
            return CalcDoubleResultCompound(result);
        }
    }
}
