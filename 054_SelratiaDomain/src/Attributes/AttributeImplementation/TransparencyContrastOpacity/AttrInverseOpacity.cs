/*
 * Computes inverse opacity from the reflectance spectra measured over white and over black
 * backgrounds. Both spectrum attributes are watched, so a change to either one triggers
 * recalculation. CalculateValue extracts their SpectrumDto objects and passes them to the injected
 * calculator.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;

public class AttrInverseOpacity : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private readonly IInverseOpacityCalculator _inverseOpacityCalculator;
    private AttrSpectrum overWhiteSpectrum;
    private AttrSpectrumOverBlack overBlackSpectrum;
    
    public AttrInverseOpacity(IInverseOpacityCalculator inverseOpacityCalculator)
    {
        _inverseOpacityCalculator = inverseOpacityCalculator;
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
        // If either spectrum or its SpectrumDto is missing, an empty result is returned and the
        // calculator is not called, instead of a NaN wrapped by CalcDoubleResultCompound.
        if (overWhite == null || overBlack == null) return new AttrResultCompoundDouble();
        // The white spectrum goes first and the black spectrum second, the same order AttrOpacity
        // uses.
        var inverseOpacity = _inverseOpacityCalculator.Calculate(overWhite, overBlack);

        return CalcDoubleResultCompound(inverseOpacity);
    }
    #endregion
}
