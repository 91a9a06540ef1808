using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Automotive
{
    // Attributes are defined and implemented, however their values currently always return default AttrResultCompoundDouble (not implemented)

    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class AttrDeltaDin6175Part1 : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        /// <summary>
        /// No dependencies, so this attribute is never recomputed because another one changed.
        /// </summary>
        protected override void InitDependencies()
        {
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            return new AttrResultCompoundDouble();
        }
    }
}
