/*
 * Declares the measurement conditions of a spectrum: specular handling, geometry, mode, value
 * grid, units, instrument origin, aperture, cut-off, and filter and bandpass state. It exposes the
 * underlying ISpectrumConditionsRow. It can also compare itself with other conditions at a chosen
 * compatibility warning level.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface ISpectrumConditions : IBO
    {
        ISpectrumConditionsRow SpectrumConditionsRow { get; }
        /// <summary>
        /// The single-argument overload leaves the SPECTRUM_COMPATIBILITY_WARNING level to the
        /// implementation, and the second overload lets the caller choose it.
        /// </summary>
        bool IsCompatibleWarningLevel(ISpectrumConditions conditions);
        bool IsCompatibleWarningLevel(ISpectrumConditions conditions, SPECTRUM_COMPATIBILITY_WARNING level);
        bool SpecularIncluded { get; }
        string Specular { get; set; }
        string DisplaySpecular { get; }
        string SpectrumType { get; }
        GeometryType GeometryType { get; }
        bool SpecularExcluded { get; }
        string Geometry { get; set; }
        string DisplayName { get; }
        string Mode { get; set; }
        int FirstValue { get; set; }
        int Step { get; set; }
        int ValuesCount { get; set; }
        string XUnit { get; set; }
        string YUnit { get; set; }
        string Origin { get; set; }
        string InstrumentSupplier { get; set; }
        string InstrumentType { get; set; }
        string InstrumentSerialNumber { get; set; }
        string OriginInfo { get; set; }
        string Aperture { get; set; }
        int CutOff { get; set; }
        SpectrumFormat SpectrumFormat { get; }
        FilterType FilterType { get; }
        /// <summary>
        /// The IsXxxNull methods report whether a value is unset, because the int properties
        /// CutOff, Step, FirstValue and ValuesCount cannot hold null themselves.
        /// </summary>
        bool IsCutOffNull();
        bool IsSpecularNull();
        bool IsInstrumentTypeNull();
        bool IsValuesCountNull();
        bool IsStepNull();
        bool IsFirstValueNull();
        bool IsApertureNull();
        bool IsInstrumentSerialNumberNull();
        FilterTypeCombined GetFilterTypeCombined();
        BandpassCorrectedState GetBandpassCorrected();
    }
}
