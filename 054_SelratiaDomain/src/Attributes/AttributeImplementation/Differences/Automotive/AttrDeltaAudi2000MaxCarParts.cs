/*
 * Exposes the maximum delta of the car-parts result attribute as a compound double via
 * CalcDoubleResultCompound, with that result as its only resolved and watched dependency.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Automotive
{

    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class AttrDeltaAudi2000MaxCarParts : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        #region Dependencies
        private AttrDeltaAudi2000ResultCarParts attrDeltaAudi2000ResultCarParts;

        protected override void InitDependencies()
        {
            attrDeltaAudi2000ResultCarParts = Context.GetOrCreateAttribute<AttrDeltaAudi2000ResultCarParts>();
            WatchDependencyChanges(attrDeltaAudi2000ResultCarParts);
        }
        #endregion

        protected override AttrResultCompoundDouble CalculateValue()
        {
            // If the car-parts result fell back to its default, the maximum read here is NaN,
            // because every figure of that default is NaN.
            return CalcDoubleResultCompound(attrDeltaAudi2000ResultCarParts.Value.DeltaMaxAudi2000);
        }
    }
}
