/*
 * Uses the shared DIN 6175 part 2 base with Paintout fixed to false, which is the flag passed to
 * the effect-delta calculator. Dependencies and fallbacks come from the base.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Automotive
{
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class AttrDeltaDin6175Part2 : AttrDeltaDin6175Part2Base, IJobMeasEvalAttr
    {
        public AttrDeltaDin6175Part2(IDeltaEEffCalculator deltaEEffCalculator) : base(deltaEEffCalculator)
        {
        }
        protected override bool Paintout => false;

    }
}
