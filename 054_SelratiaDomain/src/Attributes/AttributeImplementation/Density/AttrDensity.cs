/*
 * Chooses which density this measurement's limit check sees. Spot colour measurements, as
 * classified for the target print, use the lambda-max density. Every other classification uses
 * AttrDensityResult, whose filter standard comes from the density parameter. All three sources are
 * registered as dependencies, so the classification, either density and the choice between them
 * are all watched.
 */
using System;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDensity : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrDensityResult attrDensityResult;
        private AttrTargetPrintMeasurementClassificationType attrTargetPrintMeasurementClassificationType;
        private AttrDensityLambdaMaxResult attrDensityLambdaMax;

        protected override void InitDependencies()
        {
            attrDensityResult = Context.GetOrCreateAttribute<AttrDensityResult>();
            if (attrDensityResult == null)
            {
                throw new Exception("Could not find AttrDensityResult!");
            }
            WatchDependencyChanges(attrDensityResult);

            attrTargetPrintMeasurementClassificationType = Context.GetOrCreateAttribute<AttrTargetPrintMeasurementClassificationType>();
            WatchDependencyChanges(attrTargetPrintMeasurementClassificationType);

            attrDensityLambdaMax = Context.GetOrCreateAttribute<AttrDensityLambdaMaxResult>();
            WatchDependencyChanges(attrDensityLambdaMax);

        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            // Both densities are maintained as separate dependencies, and only the one selected
            // here is read.
            if (attrTargetPrintMeasurementClassificationType.Value.Classification == PrintMeasurementClassification.SpotColor)
            {
                return CalcDoubleResultCompound(attrDensityLambdaMax.Value.Density);
            }
            return CalcDoubleResultCompound(attrDensityResult.Value.Density);
        }
    }
}
