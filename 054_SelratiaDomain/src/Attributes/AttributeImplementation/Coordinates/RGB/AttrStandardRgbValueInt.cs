/*
 * Packs the RGB result from AttrStandardRgbResult into one int through the injected
 * IColorCoordinateCalculator. When there is no RGB result it logs an error and returns -1.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.RGB;

public class AttrStandardRgbValueInt : AttributeCore<int>,IJobMeasEvalAttr
{
    /// <summary>
    /// Both services are read-only and set once by the constructor.
    /// </summary>
    private readonly IColibriLogger log;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private AttrStandardRgbResult attrStandardRgbResult = null!;

    public AttrStandardRgbValueInt(IColorCoordinateCalculator colorCoordinateCalculator, IColibriLogger log)
    {
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.log = log;
    }

    protected override void InitDependencies()
    {
        attrStandardRgbResult = Context.GetOrCreateAttribute<AttrStandardRgbResult>();
        WatchDependencyChanges(attrStandardRgbResult);
    }

    protected override int CalculateValue()
    {
        var rgb = attrStandardRgbResult.Value;
        // With a missing result, GetIntRGB is never called and -1 is returned after the error is
        // logged.
        if (rgb is null)
        {
            log.ErrorFormat("rgb was null.");
            return -1;
        }
        
        // How the channels are combined is decided by GetIntRGB. This attribute adds only the null
        // fallback.
        return colorCoordinateCalculator.GetIntRGB(rgb);
    }
}
