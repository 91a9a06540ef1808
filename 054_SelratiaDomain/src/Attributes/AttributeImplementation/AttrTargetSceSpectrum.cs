/*
 * Passes the SCE spectral data of the current target context to the shared spectrum construction
 * in AttrTargetSpectrumBase, which applies the evaluation and facts conditions. If there is no
 * target or no SCE data, the value is null.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrTargetSceSpectrum : AttrTargetSpectrumBase
{
    private AttrTargetContext attrTargetContext;

    public AttrTargetSceSpectrum(ISpectrumHelper spectrumHelper) : base(spectrumHelper)
    {
    }

    protected override void InitDependencies()
    {
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }

    protected override double[]? GetTargetSpectralData()
    {
        return attrTargetContext?.Value?.SceSpectralData;
    }
}
