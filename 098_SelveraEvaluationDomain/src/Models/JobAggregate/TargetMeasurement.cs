using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Domain.Models.JobAggregate
{
	/// <summary>
	/// Immutable measurement of a target sample taken over white and black backing. Spectra are
	/// validated together on construction; colour coordinates stay private and are exposed only
	/// through read-only getters.
	/// </summary>
	public record TargetMeasurement
	{
		/// <summary>
		/// Reflectance spectrum over white substrate - full spectral data
		/// For dual beam: average of both beams, removes polarization
		/// NOTE: This spectrum has NOT been passed through the Colibri toolkit, so it contains raw data from the spectrophotometer.
		/// This means it is NOT smoothed
		/// </summary>
		public IReadOnlyList<Spectrum> ReflectanceSpectrumOverWhite { get; init; }

		/// <summary>
		/// Reflectance spectrum over black substrate - full spectral data
		/// For dual beam: average of both beams, removes polarization
		/// NOTE: This spectrum has NOT been passed through the Colibri toolkit, so it contains raw data from the spectrophotometer.
		/// This means it is NOT smoothed
		/// </summary>
		public IReadOnlyList<Spectrum> ReflectanceSpectrumOverBlack { get; init; }

		/// <summary>
		/// Instrument type used for this measurement (e.g., "MA-56", "DC-2")
		/// </summary>
		public string? InstrumentType { get; init; }

		/// <summary>
		/// Serial number of the instrument
		/// </summary>
		public string? SerialNumber { get; init; }

		/// <summary>
		/// Gloss value 20° if available
		/// </summary>
		public double? Gloss { get; init; }

		/// <summary>
		/// Surface temperature coming from the measurement Device
		/// </summary>
		public double? SurfaceTemperature { get; init; }

		/// <summary>
		/// Ambient temperature in the measurement environment
		/// </summary>
		public double? AmbientTemperature { get; init; }

		/// <summary>
		/// Viewing port configuration (e.g., "Small Area View", "Large Area View")
		/// </summary>
		public string? Viewing { get; init; }

		/// <summary>
		/// Instrument-specific measurement parameters (e.g., "SAV", "SAV.SCE")
		/// </summary>
		public string? MeasurementDeviceParams { get; init; }

		/// <summary>
		/// Colour coordinates measurements over white (e.g., $"CAL_LAB", $"CAL_LAB_MA_SCI" (if all data are available))
		/// </summary>
		private List<ColorCoordinates> ColorCoordinatesOverWhite { get; init; }

		/// <summary>
		/// Colour coordinates measurements over black (e.g., $"CAL_LAB", $"CAL_LAB_MA_SCI" (if all data are available))
		/// </summary>
		private List<ColorCoordinates> ColorCoordinatesOverBlack { get; init; }

		/// <summary>
		/// Returns a read-only wrapper over the stored list, so later changes to that list show
		/// through it.
		/// </summary>
		public IReadOnlyCollection<ColorCoordinates> GetColorCoordinatesOverWhite()
		{
			return ColorCoordinatesOverWhite.AsReadOnly();
		}

		public IReadOnlyCollection<ColorCoordinates> GetColorCoordinatesOverBlack()
		{
			return ColorCoordinatesOverBlack.AsReadOnly();
		}

		/// <summary>
		/// Returns a new list holding only coordinates whose SpecularComponent equals the argument.
		/// A null argument matches only entries whose component is also null, not all entries. No
		/// match gives an empty collection.
		/// </summary>
		public IReadOnlyCollection<ColorCoordinates> GetColorCoordinatesOverWhite(SpecularComponentEnum? component)
		{
			var filtered = new List<ColorCoordinates>();
			filtered.AddRange(this.ColorCoordinatesOverWhite.Where(c => c.SpecularComponent == component));

			return filtered.AsReadOnly();
		}

		public IReadOnlyCollection<ColorCoordinates> GetColorCoordinatesOverBlack(SpecularComponentEnum? component)
		{
			var filtered = new List<ColorCoordinates>();
			filtered.AddRange(this.ColorCoordinatesOverBlack.Where(c => c.SpecularComponent == component));

			return filtered.AsReadOnly();
		}

		/// <summary>
		/// Selection of the matching spectrum is delegated to MeasurementSpectra; a null component
		/// is passed on unchanged.
		/// </summary>
		public Spectrum? GetSpectrumOverWhite(SpecularComponentEnum? component = null)
		{
			return MeasurementSpectra.GetOverWhite(ReflectanceSpectrumOverWhite, component);
		}

		public Spectrum GetSpectrumOverBlack(SpecularComponentEnum? component = null)
		{
			return MeasurementSpectra.GetOverBlack(ReflectanceSpectrumOverBlack, component);
		}

		public TargetMeasurement(
			IReadOnlyList<Spectrum> reflectanceSpectrumOverWhite,
			IReadOnlyList<Spectrum> reflectanceSpectrumOverBlack,
			List<ColorCoordinates> colorCoordinatesOverWhite,
			List<ColorCoordinates> colorCoordinatesOverBlack,
			string? viewing = null,
			string? measurementDeviceParams = null,
			string? serialNumber = null,
			string? instrumentType = null,
			double? gloss = null,
			double? surfaceTemperature = null,
			double? ambientTemperature = null)
		{
			// Validation runs before any property is assigned, so a failing check leaves no partly
			// built instance.
			MeasurementSpectra.Validate(reflectanceSpectrumOverWhite, reflectanceSpectrumOverBlack);
			ReflectanceSpectrumOverWhite = reflectanceSpectrumOverWhite;
			ReflectanceSpectrumOverBlack = reflectanceSpectrumOverBlack;
			// The caller's list is stored as given, not copied, so the caller can still change it
			// afterwards.
			ColorCoordinatesOverWhite = colorCoordinatesOverWhite;
			ColorCoordinatesOverBlack = colorCoordinatesOverBlack;
			Viewing = viewing;
			MeasurementDeviceParams = measurementDeviceParams;
			SerialNumber = serialNumber;
			InstrumentType = instrumentType;
			Gloss = gloss;
			SurfaceTemperature = surfaceTemperature;
			AmbientTemperature = ambientTemperature;
		}

		/// <summary>
		/// Builds an empty measurement: no spectra, no coordinates and all optional details null.
		/// Both empty spectrum lists still go through Validate.
		/// </summary>
		public TargetMeasurement() : this
		(
			reflectanceSpectrumOverWhite: [],
			reflectanceSpectrumOverBlack: [],
			new List<ColorCoordinates>(),
			new List<ColorCoordinates>()
		)
		{ }
	}
}
