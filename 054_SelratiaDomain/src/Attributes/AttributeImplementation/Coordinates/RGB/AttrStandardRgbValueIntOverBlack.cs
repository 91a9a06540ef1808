/*
 * Packs the over-black RGB result from AttrStandardRgbResultOverBlack into one int through the
 * injected IColorCoordinateCalculator. When there is no RGB result it logs an error and returns
 * -1.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.RGB;

public class AttrStandardRgbValueIntOverBlack : AttributeCore<int>,IJobMeasEvalAttr
{
    /// <summary>
    /// Both services are read-only and set once by the constructor.
    /// </summary>
    private readonly IColibriLogger log;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private AttrStandardRgbResultOverBlack attrStandardRgbResultOverBlack = null!;

    public AttrStandardRgbValueIntOverBlack(IColorCoordinateCalculator colorCoordinateCalculator, IColibriLogger log)
    {
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.log = log;
    }

    protected override void InitDependencies()
    {
        attrStandardRgbResultOverBlack = Context.GetOrCreateAttribute<AttrStandardRgbResultOverBlack>();
        WatchDependencyChanges(attrStandardRgbResultOverBlack);
    }

    protected override int CalculateValue()
    {
        var rgb = attrStandardRgbResultOverBlack.Value;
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
