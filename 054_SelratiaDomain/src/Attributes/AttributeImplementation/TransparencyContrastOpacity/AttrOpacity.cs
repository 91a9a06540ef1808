/*
 * Computes opacity from the spectra measured over white and over black in the same attribute
 * context. It mirrors AttrInverseOpacity: both spectrum attributes are fetched and watched in
 * InitDependencies. CalculateValue feeds their SpectrumDto objects to the injected opacity
 * calculator. AttrDeltaOpacity reads this attribute both in its own context and in a target
 * context.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;

public class AttrOpacity : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private readonly IOpacityCalculator _opacityCalculator;
    private AttrSpectrum overWhiteSpectrum;
    private AttrSpectrumOverBlack overBlackSpectrum;
    
    public AttrOpacity(IOpacityCalculator opacityCalculator)
    {
        _opacityCalculator = opacityCalculator;
    }

    #region  ---core---
    protected override void InitDependencies()
    {
        overWhiteSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        overBlackSpectrum = Context.GetOrCreateAttribute<AttrSpectrumOverBlack>();
        WatchDependencyChanges(overWhiteSpectrum);
        WatchDependencyChanges(overBlackSpectrum);
    }
    
    protected override AttrResultCompoundDouble CalculateValue()
    {
        var overWhite = overWhiteSpectrum.Value?.SpectrumDto;
        var overBlack = overBlackSpectrum.Value?.SpectrumDto;
        // A missing spectrum on either side yields an empty result, and the calculator is not
        // called.
        if (overWhite == null || overBlack == null) return new AttrResultCompoundDouble();

        var opacity = _opacityCalculator.Calculate(overWhite, overBlack);

        return CalcDoubleResultCompound(opacity);
    }
    #endregion
}
