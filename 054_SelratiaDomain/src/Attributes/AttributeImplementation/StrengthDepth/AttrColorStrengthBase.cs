/*
 * Computes a color strength result from a parameters attribute in the same context and leaves the
 * choice of calculator to subclasses. InitDependencies fetches the parameters attribute and
 * watches it, so a change there recalculates this value. CalculateValue then passes the parameters
 * to the subclass's calculator. The parameters field is assigned only in InitDependencies, so
 * CalculateValue relies on that having run first.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth;

public abstract class AttrColorStrengthBase : AttributeCore<ColorStrengthResultDto>
{
    private readonly IColibriLogger _colibriLogger;
    private AttrColorStrengthParameters attributeColorStrengthParameters;

    protected AttrColorStrengthBase(IColibriLogger colibriLogger)
    {
        _colibriLogger = colibriLogger;
    }

    protected override void InitDependencies()
    {
        attributeColorStrengthParameters = Context.GetOrCreateAttribute<AttrColorStrengthParameters>();
        WatchDependencyChanges(attributeColorStrengthParameters);
    }

    /// <summary>
    /// When the parameters attribute has no value, a warning is logged and null is returned instead
    /// of a result object, so consumers must accept a null value.
    /// </summary>
    protected override ColorStrengthResultDto CalculateValue()
    {
        var colorStrengthParameters = attributeColorStrengthParameters.Value;
        if (colorStrengthParameters != null) return ColorStrengthCalculator.Calculate(colorStrengthParameters);
        
        _colibriLogger.Warn("colorStrengthParameters null!");
        return null;
    }

    protected abstract IColorStrengthCalculator ColorStrengthCalculator { get; }
}
