
namespace Selvera.Evaluation.Domain.Models.JobAggregate.History
{
    /// <summary>
    /// Defines the <see cref="JobTargetHistory" />
    /// </summary>
    public class JobTargetHistory
    {
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// TargetId
        /// </summary>
        public Guid TargetId { get; set; }

        /// <summary>
        /// ExternalColorId
        /// </summary>
        public string? ExternalColorId { get; set; }

        /// <summary>
        /// Notes
        /// </summary>
        public string? Notes { get; set; }

        /// <summary>
        /// CustomProperties
        /// </summary>
        public Dictionary<string, string>? CustomProperties { get; set; }

        /// <summary>
        /// TargetCreationDate
        /// </summary>
        public DateTime TargetCreationDate { get; set; }

        /// <summary>
        /// TargetModificationDate
        /// </summary>
        public DateTime TargetModificationDate { get; set; }

        /// <summary>
        /// ColorName
        /// </summary>
        public string ColorName { get; set; } = string.Empty;

        /// <summary>
        /// InstrumentType
        /// </summary>
        public string InstrumentType { get; set; }

        /// <summary>
        /// SerialNumber
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// ReflectanceSpectrumOverWhite
        /// </summary>
        public IReadOnlyList<Spectrum> ReflectanceSpectrumOverWhite { get; set; } = Array.Empty<Spectrum>();

        /// <summary>
        /// ReflectanceSpectrumOverBlack
        /// </summary>
        public IReadOnlyList<Spectrum> ReflectanceSpectrumOverBlack { get; set; } = Array.Empty<Spectrum>();

        /// <summary>
        /// ColorCoordinatesOverWhite
        /// </summary>
        public List<ColorCoordinates> ColorCoordinatesOverWhite { get; set; } = new List<ColorCoordinates>();

        /// <summary>
        /// ColorCoordinatesOverBlack
        /// </summary>
        public List<ColorCoordinates> ColorCoordinatesOverBlack { get; set; } = new List<ColorCoordinates>();

        /// <summary>
        /// Tolerances
        /// </summary>
        public List<ToleranceIlluminantLimit> Tolerances { get; set; } = new List<ToleranceIlluminantLimit>();

        /// <summary>
        /// Gloss
        /// </summary>
        public double? Gloss { get; set; }

        /// <summary>
        /// SurfaceTemperature
        /// </summary>
        public double? SurfaceTemperature { get; set; }

        /// <summary>
        /// AmbientTemperature
        /// </summary>
        public double? AmbientTemperature { get; set; }

        /// <summary>
        /// Viewing
        /// </summary>
        public string? Viewing { get; set; }

        /// <summary>
        /// MeasurementDeviceParams
        /// </summary>
        public string? MeasurementDeviceParams { get; set; }
    }
}
