/*
 * Exposes the maximum delta of the paint-batches result attribute as a compound double via
 * CalcDoubleResultCompound, with that result as its only resolved and watched dependency.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Automotive
{

    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class AttrDeltaAudi2000MaxPaintBatches : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        #region Dependencies
        private AttrDeltaAudi2000ResultPaintBatches attrDeltaAudi2000ResultPaintBatches;

        protected override void InitDependencies()
        {
            attrDeltaAudi2000ResultPaintBatches = Context.GetOrCreateAttribute<AttrDeltaAudi2000ResultPaintBatches>();
            WatchDependencyChanges(attrDeltaAudi2000ResultPaintBatches);
        }
        #endregion

        protected override AttrResultCompoundDouble CalculateValue()
        {
            // If the paint-batches result fell back to its default, the maximum read here is NaN,
            // because every figure of that default is NaN.
            return CalcDoubleResultCompound(attrDeltaAudi2000ResultPaintBatches.Value.DeltaMaxAudi2000);
        }
    }
}
