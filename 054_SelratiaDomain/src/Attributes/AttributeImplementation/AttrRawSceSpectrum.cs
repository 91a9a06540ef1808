/*
 * Exposes the raw SCE spectral values from the context, as AttrSceSpectrum expects them.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using System.ComponentModel;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrRawSceSpectrum : AttributeCore<double[]>, IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
        // add dependencies
        WatchPropertyChanges((INotifyPropertyChanged)Context, nameof(IHasSceSpectralData.SceSpectralData));
    }

    protected override double[] CalculateValue()
    {
        IHasSceSpectralData interpretedObject = GetTypedContextWithCheck<IHasSceSpectralData>();
        // Null when there is no interpreted object or no SCE data; consumers test for that.
        double[]?           spectralData      = interpretedObject?.SceSpectralData;

        return spectralData;
    }
}
