/*
 * Declares a single legacy spectrum of a sample: its SampleDS row, geometry, conditions, X and Y
 * data arrays, angles, sequence and derived color values. Color coordinates come either as a
 * ColorCoordinateDS or as an IColorCoordinateLegacy, optionally for a target color depth.
 */
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface ISpectrumLegacy : IBO
    {
        SampleDS.SpectrumRow SpectrumRow { get; }
        GeometryType Geometry { get; }
        ColorCoordinateDS ColorCoordinate { get; }
        /// <summary>
        /// The overloads without ColorDepthLevel leave the target color depth to the
        /// implementation; both return-type families take the same ICoordCalcCondition.
        /// </summary>
        ColorCoordinateDS GetColorCoordinate(ICoordCalcCondition coordCalcCondition);
        ColorCoordinateDS GetColorCoordinate(ICoordCalcCondition coordCalcCondition, ColorDepthLevel targetColorDepth);
        IColorCoordinateLegacy GetIColorCoordinate(ICoordCalcCondition coordCalcCondition, ColorDepthLevel targetColorDepth);
        IColorCoordinateLegacy GetIColorCoordinate(ICoordCalcCondition coordCalcCondition);
        ISpectrumConditions SpectrumConditions { get; set; }
        double[] XData { get; }
        double[] YData { get; }
        int RGB { get; }
        string IlluminationAngle { get; }
        string DetectionAngle { get; }
        int Sequence { get; }
        string Name { get; }
        SpectrumDS SpectrumDS { get; }
        double[] WhiteBaseSpectrum { get; }
        /// <summary>
        /// WhiteBaseSpectrum takes no argument, while this method selects a white base spectrum by
        /// sequence.
        /// </summary>
        double[] GetWhiteBaseSpectrum(int sequence);
        ColorimetrySampleType ColorimetrySampleType { get; }
        System.Guid SampleOid { get; }
        /// <summary>
        /// Returns the value at one wavelength as text, optionally with a precision passed as a
        /// string.
        /// </summary>
        string GetValue(int wavelength);
        string GetValue(int wavelength, string precision);
        string Lab { get; }
    }
}
