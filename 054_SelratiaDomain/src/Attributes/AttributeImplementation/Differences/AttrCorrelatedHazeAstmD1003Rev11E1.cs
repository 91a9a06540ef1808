/*
 * Computes correlated haze for a measurement from three inputs: its spectrum, its spectrum
 * measured over black, and the chosen illuminant/observer. InitDependencies fetches these three
 * attributes from the shared context and registers each with WatchDependencyChanges.
 * CalculateValue reads them, narrows the illuminant/observer to one of two supported values and
 * passes everything to the injected haze calculator.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using JetBrains.Annotations;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

[UsedImplicitly]
public class AttrCorrelatedHazeAstmD1003Rev11E1 : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private IHazeCalculator hazeCalculator;
    private AttrSpectrum attrSpectrum;
    private AttrSpectrumOverBlack attrSpectrumOverBlack;
    private AttrIlluminantObserver attrIlluminantObserver;

    public AttrCorrelatedHazeAstmD1003Rev11E1(IHazeCalculator hazeCalculator)
    {
        this.hazeCalculator = hazeCalculator;
    }

    protected override void InitDependencies()
    {
        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        WatchDependencyChanges(attrSpectrum);

        attrSpectrumOverBlack = Context.GetOrCreateAttribute<AttrSpectrumOverBlack>();
        WatchDependencyChanges(attrSpectrumOverBlack);

        attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
        WatchDependencyChanges(attrIlluminantObserver);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        var spectrumDto = attrSpectrum?.Value?.SpectrumDto;
        var spectrumDtoOverBlack = attrSpectrumOverBlack?.Value?.SpectrumDto;
        var illuminantObserver = attrIlluminantObserver?.Value;
        // If the spectrum, the over-black spectrum or the illuminant/observer is missing, an empty
        // default result is returned and the calculator is not called.
        if (illuminantObserver == null || spectrumDto == null ||
            spectrumDtoOverBlack == null)
        {
            return new AttrResultCompoundDouble();
        }
        
        // Ten-degree A and C are mapped to their two-degree counterparts; for example, CTen
        // becomes CTwo.
        if (illuminantObserver == IlluminantObserver.ATen)
        {
            illuminantObserver = IlluminantObserver.ATwo;
        }
        
        if (illuminantObserver == IlluminantObserver.CTen)
        {
            illuminantObserver = IlluminantObserver.CTwo;
        }
        
        
        // Any remaining illuminant/observer falls back to ATwo, so the calculator only ever
        // receives ATwo or CTwo.
        if (illuminantObserver != IlluminantObserver.ATwo && illuminantObserver != IlluminantObserver.CTwo)
        {
            illuminantObserver = IlluminantObserver.ATwo;
        }

        
        // The cast unwraps the nullable value, which the null check above guarantees is set.
        var hazeResult = hazeCalculator.CorrelatedHaze(spectrumDto, spectrumDtoOverBlack, 
            (IlluminantObserver)illuminantObserver);
        return CalcDoubleResultCompound(hazeResult);
    }
}
