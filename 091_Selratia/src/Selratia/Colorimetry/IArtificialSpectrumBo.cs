/*
 * Declares operations that turn CIE L*C*h or L*a*b* values into a SampleDS or a color coordinate,
 * and one that turns an existing spectrum array into a SampleDS. All of them extend the base
 * IArtificialSpectrum contract.
 */
using Selratia.Biz.Datasets;
using Selratia.Computation.Colorimetry;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Colorimetry;

public interface IArtificialSpectrumBo : IArtificialSpectrum {
    SampleDS                         CalcSampleFromLCh(double           cieL,        double cieC,   double cieh, GeometryType geometryType);
    /// <summary>
    /// The overloads with a datapoints argument let the caller set the spectrum length; the
    /// overloads without it leave the length to the implementation.
    /// </summary>
    SampleDS                         CalcSampleFromLCh(double           cieL,        double cieC,   double cieh, int          datapoints, GeometryType geometryType);
    SampleDS                         CalcSampleFromLab(double           cieL,        double ciea,   double cieb, GeometryType geometryType);
    SampleDS                         CalcSampleFromLab(double           cieL,        double ciea,   double cieb, int          datapoints, GeometryType geometryType);
    /// <summary>
    /// This method takes a spectrum array along with the target coordinates, a light and a gloss
    /// flag, and returns a color coordinate instead of a sample.
    /// </summary>
    IColorCoordinate                 ColorFromLCh(double                cieL,        double cieC,   double cieh, double[]    spectrum,   Light light, bool gloss);
    IColorCoordinate                 ColorFromLab(double                cieL,        double ciea,   double cieb, double[]    spectrum,   Light light, bool gloss);
    SampleDS                         CalcSampleFromSpectrum(double[]    spectrum,    GeometryType geometryType);
}
