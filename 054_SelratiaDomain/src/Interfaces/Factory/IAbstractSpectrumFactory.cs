/*
 * Fills a spectrum in place, either from another spectrum or from explicit values: sequence,
 * spectral data, label, info, instrument correction, illumination and detection angles, and
 * condition.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IAbstractSpectrumFactory
    {
        void Copy(Spectrum copyTo, Spectrum copyFrom);

        void Copy(Spectrum copyTo, int sequence, double[] spectralData, string label, string info,
            double? instrumentCorrection, string illuminationAngle, string detectionAngle,
            SpectrumCondition spectrumCondition);
    }
}
