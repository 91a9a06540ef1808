/*
 * Computes the substrate's CIE coordinates by passing the substrate spectrum and the
 * illuminant/observer setting of the same context to the injected coordinate calculator. Both
 * inputs come from the context and are watched, so a change to either one recalculates the value.
 * When either input is null, the result is null rather than an exception.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrSubstrateXyz : AttributeCore<CieCoordinatesDto>, IJobMeasEvalAttr
{
    private readonly ICieCoordinateCalculator colorCoordinateCalculator;
    
    private AttrSubstrateSpectrum? attrSubstrateSpectrum;
    private AttrIlluminantObserver? attrIlluminantObserver;
    

    public AttrSubstrateXyz(ICieCoordinateCalculator colorCoordinateCalculator)
    {
        this.colorCoordinateCalculator = colorCoordinateCalculator;
    }


    protected override void InitDependencies()
    {
        attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
        WatchDependencyChanges(attrIlluminantObserver);

        attrSubstrateSpectrum = Context.GetOrCreateAttribute<AttrSubstrateSpectrum>();
        WatchDependencyChanges(attrSubstrateSpectrum);
    }

    protected override CieCoordinatesDto? CalculateValue()
    {
        var referenceSpectrum = attrSubstrateSpectrum?.Value;
        var illuminantObserver = attrIlluminantObserver?.Value;

        if (referenceSpectrum == null || illuminantObserver == null)
        {
            return null;
        }
        
        // Only the wrapped compute spectrum is passed on; the spectrum format stored beside it in
        // the wrapper is not used here.
        return colorCoordinateCalculator.CalculateFromSpectrum(referenceSpectrum.SpectrumDto, illuminantObserver);
    }
}
