/*
 * Exposes the lightness difference of the shared CIE94 result attribute as a compound double, with
 * that result as its only watched dependency.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Cie94
{
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class AttrDeltaE94DeltaL : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {

        #region Dependencies
        private AttrDeltaE94Result attrDeltaE94Result;

        protected override void InitDependencies()
        {
            attrDeltaE94Result = Context.GetOrCreateAttribute<AttrDeltaE94Result>();
            WatchDependencyChanges(attrDeltaE94Result);
        }
        #endregion

        protected override AttrResultCompoundDouble CalculateValue()
        {
            // The result is null in the linked evaluation context, when a LabCh value is missing,
            // or after a caught error. Each of these becomes NaN here.
            var dL = attrDeltaE94Result.Value?.DeltaL94 ?? double.NaN;
            return CalcDoubleResultCompound(dL);
        }
    }
}
