/*
 * Computes CIE coordinates from the SCI spectrum. It adds AttrSciSpectrum as a watched dependency
 * after the base dependencies. A missing SCI value yields a null spectrum, so the base returns
 * null coordinates.
 */
using Selratia.Compute.Abstractions.Common;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrXYZxySci : AttrXYZxyBase
{
    private AttrSciSpectrum attrSciSpectrum;

    public AttrXYZxySci(CieColorCoordinateBaseCalculator colorCoordinateCalculator)
        : base(colorCoordinateCalculator)
    {
    }

    protected override void InitDependencies()
    {
        base.InitDependencies();
        attrSciSpectrum = Context.GetOrCreateAttribute<AttrSciSpectrum>();
        WatchDependencyChanges(attrSciSpectrum);
    }

    protected override SpectrumDto GetSpectrumData()
    {
        return attrSciSpectrum.Value?.SpectrumDto;
    }
}
