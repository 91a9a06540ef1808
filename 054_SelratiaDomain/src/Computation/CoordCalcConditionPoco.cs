/*
 * Adds gloss-subtraction switches and amounts to the illuminant/observer settings, kept apart for
 * standard and sample, each under a short attribute alias.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Computation;

public class CoordCalcConditionPoco : IlluminantObserverPoco
{
    [ModelProperty(PropertyAlias = "SuGlSt")]
    public bool SubtractGlossStd { get; set; }

    [ModelProperty(PropertyAlias = "GlSuSt")]
    public double GlossSubtractionStd { get; set; }

    [ModelProperty(PropertyAlias = "SuGlSa")]
    public bool SubtractGlossSample { get; set; }

    [ModelProperty(PropertyAlias = "GlSuSa")]
    public double GlossSubtractionSample { get; set; }
}
