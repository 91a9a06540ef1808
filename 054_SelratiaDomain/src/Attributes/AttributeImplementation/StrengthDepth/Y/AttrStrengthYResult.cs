/*
 * Binds the injected IColorStrengthYCalculator to the shared AttrColorStrengthBase logic and
 * passes the logger to the base constructor.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Y;

public class AttrStrengthYResult : AttrColorStrengthBase, IJobMeasEvalAttr
{
    private IColorStrengthYCalculator yCalculator;

    public AttrStrengthYResult(IColibriLogger colibriLogger, IColorStrengthYCalculator colorStrengthYCalculator) : base(colibriLogger)
    {
        yCalculator = colorStrengthYCalculator;
    }

    /// <summary>
    /// AttrColorStrengthBase reaches the calculator through this override; the X, Y and Z result
    /// attributes differ only here.
    /// </summary>
    protected override IColorStrengthCalculator ColorStrengthCalculator => yCalculator;
}
