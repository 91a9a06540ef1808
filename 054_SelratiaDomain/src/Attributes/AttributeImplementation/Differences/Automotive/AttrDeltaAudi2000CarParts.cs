/*
 * Picks one angle's delta out of the car-parts delta result, uses the angle-sequence attribute's
 * value as the index, and wraps the delta with CalcDoubleResultCompound.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Automotive
{

    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class AttrDeltaAudi2000CarParts : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        #region Dependencies
        private AttrDeltaAudi2000ResultCarParts attrDeltaAudi2000ResultCarParts;
        private AttrAngleSequence attrAngleSequence;

        protected override void InitDependencies()
        {
            attrDeltaAudi2000ResultCarParts = Context.GetOrCreateAttribute<AttrDeltaAudi2000ResultCarParts>();
            attrAngleSequence = Context.GetOrCreateAttribute<AttrAngleSequence>();
            // Both sources are watched because the value depends on the delta array and on the
            // index alike.
            WatchDependencyChanges(attrDeltaAudi2000ResultCarParts);
            WatchDependencyChanges(attrAngleSequence);
        }
        #endregion

        protected override AttrResultCompoundDouble CalculateValue()
        {
            double[] deltas = attrDeltaAudi2000ResultCarParts.Value.AngleDeltas;
            // A null delta array, or an index at or past its end, gives NaN. For example, with six
            // deltas index 5 reads the last entry and index 6 gives NaN.
            return CalcDoubleResultCompound(deltas?.Length > attrAngleSequence.Value ? deltas[attrAngleSequence.Value] : double.NaN);
        }
    }
}
