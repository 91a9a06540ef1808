/*
 * Computes CIE coordinates from the over-black spectrum. It adds AttrSpectrumOverBlack as a
 * watched dependency after the base illuminant, observer and facts dependencies. A missing
 * over-black value yields a null spectrum and therefore null coordinates.
 */
using Selratia.Compute.Abstractions.Common;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrXYZxyOverBlack : AttrXYZxyBase
{
    private AttrSpectrumOverBlack attrSpectrumOverBlack;

    public AttrXYZxyOverBlack(CieColorCoordinateBaseCalculator colorCoordinateCalculator)
        : base(colorCoordinateCalculator)
    {
    }

    protected override void InitDependencies()
    {
        base.InitDependencies();
        attrSpectrumOverBlack = Context.GetOrCreateAttribute<AttrSpectrumOverBlack>();
        WatchDependencyChanges(attrSpectrumOverBlack);
    }

    protected override SpectrumDto GetSpectrumData()
    {
        return attrSpectrumOverBlack.Value?.SpectrumDto;
    }
}
