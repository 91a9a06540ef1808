/*
 * Computes CIE coordinates from the SCE spectrum. It adds AttrSceSpectrum as a watched dependency
 * after the base dependencies. A missing SCE value yields a null spectrum, so the base returns
 * null coordinates.
 */
using Selratia.Compute.Abstractions.Common;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrXYZxySce : AttrXYZxyBase
{
    private AttrSceSpectrum attrSceSpectrum;

    public AttrXYZxySce(CieColorCoordinateBaseCalculator colorCoordinateCalculator)
        : base(colorCoordinateCalculator)
    {
    }

    protected override void InitDependencies()
    {
        base.InitDependencies();
        attrSceSpectrum = Context.GetOrCreateAttribute<AttrSceSpectrum>();
        WatchDependencyChanges(attrSceSpectrum);
    }

    protected override SpectrumDto GetSpectrumData()
    {
        return attrSceSpectrum.Value?.SpectrumDto;
    }
}
