namespace Selratia.ImportExportTools.Abstractions.Dtos;

/// <summary>
/// Represents measurement conditions and metadata for a color measurement.
/// </summary>
/// <param name="InstrumentTypeId">The type identifier of the spectrometer instrument.</param>
/// <param name="GeometryType">The optical geometry configuration used for measurement.</param>
/// <param name="InstrumentSerialNumber">The serial number of the spectrometer instrument.</param>
/// <param name="FilterType">The optical filter configuration used for measurement.</param>
/// <param name="Aperture">The aperture size used for measurement.</param>
/// <param name="SpectrumFormat">The reflectance spectrum integration format.</param>
/// <param name="BandpassCorrected">
/// The bandpass correction state of the reflectance spectrum. If null, the status is unknown or not specified.
/// </param>
public record ImportExportFactsConditions(
    string InstrumentTypeId,
    ImportExportGeometryType GeometryType,
    string InstrumentSerialNumber,
    ImportExportFilterType FilterType,
    string Aperture,
    ImportExportSpectrumFormat SpectrumFormat,
    ImportExportBandpassCorrectedState? BandpassCorrected);
