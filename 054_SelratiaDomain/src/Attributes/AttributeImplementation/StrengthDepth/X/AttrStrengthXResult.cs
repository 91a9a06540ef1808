/*
 * Binds the injected IColorStrengthXCalculator to the shared AttrColorStrengthBase logic and
 * passes the logger to the base constructor.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.X;

public class AttrStrengthXResult : AttrColorStrengthBase, IJobMeasEvalAttr
{
    private IColorStrengthXCalculator xCalculator;

    public AttrStrengthXResult(IColibriLogger colibriLogger, IColorStrengthXCalculator colorStrengthXCalculator) : base(colibriLogger)
    {
        xCalculator = colorStrengthXCalculator;
    }

    /// <summary>
    /// AttrColorStrengthBase reaches the calculator through this override; the X, Y and Z result
    /// attributes differ only here.
    /// </summary>
    protected override IColorStrengthCalculator ColorStrengthCalculator => xCalculator;
}
