/*
 * Passes the target context's general SpectralData array, as opposed to its SCI or SCE arrays, to
 * AttrTargetSpectrumBase for conversion. If there is no target or no data, the value is null.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrTargetSpectrum : AttrTargetSpectrumBase
{
    private AttrTargetContext attrTargetContext;

    public AttrTargetSpectrum(ISpectrumHelper spectrumHelper) : base(spectrumHelper)
    {
    }

    protected override void InitDependencies()
    {
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }

    protected override double[]? GetTargetSpectralData()
    {
        return attrTargetContext?.Value?.SpectralData;
    }
}
