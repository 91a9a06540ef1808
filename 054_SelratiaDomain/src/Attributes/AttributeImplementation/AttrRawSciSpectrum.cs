/*
 * Exposes the raw SCI spectral values from the context, as AttrSciSpectrum expects them.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using System.ComponentModel;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrRawSciSpectrum : AttributeCore<double[]>, IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
        // add dependencies
        WatchPropertyChanges((INotifyPropertyChanged)Context, nameof(IHasSciSpectralData.SciSpectralData));
    }

    protected override double[] CalculateValue()
    {
        IHasSciSpectralData interpretedObject = GetTypedContextWithCheck<IHasSciSpectralData>();
        // Null when there is no interpreted object or no SCI data; consumers test for that.
        double[]?           spectralData      = interpretedObject?.SciSpectralData;

        return spectralData;
    }
}
