/*
 * Exposes the raw spectral values from the context. They are the input to AttrSpectrum and
 * AttrExtraAdjustedSpectrum.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using System.ComponentModel;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrRawSpectrum : AttributeCore<double[]>,
                               IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
        // add dependencies
        WatchPropertyChanges((INotifyPropertyChanged)Context, nameof(IHasSpectralData.SpectralData));
    }

    protected override double[] CalculateValue()
    {
        IHasSpectralData interpretObj = GetTypedContextWithCheck<IHasSpectralData>();
        // Passed on without copying or checks; consumers test for null and, in one case, for
        // length zero.
        double[]         spectralData = interpretObj.SpectralData;
        return spectralData;
    }
}
