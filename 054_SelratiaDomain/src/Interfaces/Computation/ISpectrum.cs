/*
 * Declares a mutable spectrum record. It holds x and y arrays, a geometry, spectrum conditions,
 * illumination and detection angles as strings, a sequence number and a name.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISpectrum
{
    GeometryType Geometry { get; set; }
    ISpectrumConditions SpectrumConditions { get; set; }
    double[] XData { get; set; }
    double[] YData { get; set; }
    string IlluminationAngle { get; set; }
    string DetectionAngle { get; set; }
    int Sequence { get; set; }
    string Name { get; set; }
}
