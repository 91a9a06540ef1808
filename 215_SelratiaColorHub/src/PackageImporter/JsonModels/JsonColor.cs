/*
 * Carries one measured color of a dealer package in its JSON form, identified by an integer
 * ColorNumber and a SourceId. The constructor stores each argument directly and does no
 * validation. Gloss, contrast and the bandpass state are nullable, so a package can leave them
 * unset, while the remaining values are plain non-nullable fields.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Domain.ColorAggregate;
namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonColor
    {

        public JsonColor(int colorNumber, Guid sourceId, string instrumentType, string instrumentSerialNumber, string aperture, double? gloss60, double? contrast, Cutoff cutoff, int r, int g, int b, MeasurementGeometryEnum measurementGeometryEnum, List<double[]> spectralData, List<JsonColorCoordinate> colorCoordinates, HubBandpassCorrectedDtoState? bandpassCorrected)
        {
            ColorNumber = colorNumber;
            SourceId = sourceId;
            InstrumentType = instrumentType;
            InstrumentSerialNumber = instrumentSerialNumber;
            Aperture = aperture;
            Gloss60 = gloss60;
            Contrast = contrast;
            Cutoff = cutoff;
            R = r;
            G = g;
            B = b;
            MeasurementGeometryEnum = measurementGeometryEnum;
            SpectralData = spectralData;
            ColorCoordinates = colorCoordinates;
            BandpassCorrected = bandpassCorrected;
        }
        public int ColorNumber { get; set; }
        public Guid SourceId { get; set; }
        public string InstrumentType { get; set; }
        public string InstrumentSerialNumber { get; set; }
        public string Aperture { get; set; }
        public double? Gloss60 { get; set; }
        public double? Contrast { get; set; }
        public Cutoff Cutoff { get; set; }
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
        public MeasurementGeometryEnum MeasurementGeometryEnum { get; set; }
        /// <summary>
        /// Nullable: a color may carry no bandpass state at all.
        /// </summary>
        public HubBandpassCorrectedDtoState? BandpassCorrected { get; set; }
        /// <summary>
        /// A list of arrays, so one color can hold more than one spectrum; neither the number of
        /// arrays nor their lengths are checked here.
        /// </summary>
        public List<double[]> SpectralData { get; set; }
        /// <summary>
        /// Each entry names its own IlluminantObserver; nothing here rejects two entries for the
        /// same one.
        /// </summary>
        public List<JsonColorCoordinate> ColorCoordinates { get; set; }

    }
}
