/*
 * Binds the injected IColorStrengthZCalculator to the shared AttrColorStrengthBase logic and
 * passes the logger to the base constructor.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Z;

public class AttrStrengthZResult : AttrColorStrengthBase, IJobMeasEvalAttr
{
    private IColorStrengthZCalculator zCalculator;

    public AttrStrengthZResult(IColibriLogger colibriLogger, IColorStrengthZCalculator colorStrengthZCalculator) : base(colibriLogger)
    {
        zCalculator = colorStrengthZCalculator;
    }

    /// <summary>
    /// AttrColorStrengthBase reaches the calculator through this override; the X, Y and Z result
    /// attributes differ only here.
    /// </summary>
    protected override IColorStrengthCalculator ColorStrengthCalculator => zCalculator;
}
