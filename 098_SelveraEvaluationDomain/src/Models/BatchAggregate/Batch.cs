/*
 * A batch groups measurements taken within one job against one target. A new batch starts with
 * exactly one measurement, which must belong to the same job, while the stored-state constructor
 * takes its id and dates and starts with an empty measurement list. Exclusion and renaming have no
 * batch-level field and are written through to every measurement. Each measurement holds
 * over-white and over-black spectra, which are validated together before anything is assigned. It
 * also holds color coordinates that callers only see as read-only views, and attribute results
 * that are replaced as a whole.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.Extensions;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Domain.Models.BatchAggregate
{
	public class Batch : AggregateRoot<Guid>
	{
		public Guid JobId { get; init; }

		public Guid TargetId { get; init; }

		public string? ExternalColorId { get; private set; }

		public List<BatchMeasurement> Measurements { get; private set; }

		public Batch(
			Guid jobId,
			Guid targetId,
			BatchMeasurement initialMeasurement,
			string? externalColorId)
			: base(Guid.Empty)
		{
			this.JobId = jobId;
			this.TargetId = targetId;
			this.ExternalColorId = externalColorId;

			// Only JobId is compared here. For example, a batch for job A given a measurement from
			// job B throws ArgumentException and the constructor yields no batch.
			if (initialMeasurement.JobId != jobId)
				throw new ArgumentException("The initial measurement must belong to the same job as the batch.", nameof(initialMeasurement));

			this.Measurements = [initialMeasurement];
		}

		/// <summary>
		/// Measurements starts empty rather than null, so SetExcluded and Rename do nothing on this
		/// instance until measurements are added.
		/// </summary>
		public Batch(
			Guid id,
			Guid jobId,
			Guid targetId,
			DateTime creationDate,
			DateTime modificationDate,
			string? externalColorId)
			: base(id, creationDate, modificationDate)
		{
			this.JobId = jobId;
			this.TargetId = targetId;
			this.ExternalColorId = externalColorId;
			this.Measurements = [];
		}

		/// <summary>
		/// The exclusion state lives only on the measurements, so reading whether a batch is
		/// excluded means inspecting its measurements.
		/// </summary>
		public void SetExcluded(bool excluded)
		{
			foreach (var measurement in this.Measurements)
			{
				measurement.SetExcluded(excluded);
			}
		}

		/// <summary>
		/// The same name, including null, is written to each measurement, since the batch has no
		/// name of its own.
		/// </summary>
		public void Rename(string? name)
		{
			foreach (var measurement in this.Measurements)
			{
				measurement.SetName(name);
			}
		}
	}

	public class BatchMeasurement
	{
		public int SequenceNumber { get; private set; }

		public string? Name { get; private set; }

		public Guid JobId { get; private set; }


		public IReadOnlyList<Spectrum> ReflectanceSpectrumOverWhite { get; private set; }

		public IReadOnlyList<Spectrum> ReflectanceSpectrumOverBlack { get; private set; }


		public string? InstrumentType { get; private set; }

		public string? SerialNumber { get; private set; }

		public double? Gloss { get; private set; }

		public double? SurfaceTemperature { get; private set; }

		public double? AmbientTemperature { get; private set; }

		public string? Viewing { get; private set; }

		public string? MeasurementDeviceParams { get; private set; }

		/// <summary>
		/// Initialized empty so AttributeResults is never null before SetAttributeResults is
		/// called.
		/// </summary>
		public List<BatchMeasurementAttributeResult> AttributeResults { get; private set; } = [];

		/// <summary>
		/// These lists stay private, and callers reach them only through the read-only getters
		/// below.
		/// </summary>
		private List<ColorCoordinates> ColorCoordinatesOverWhite { get; set; }

		private List<ColorCoordinates> ColorCoordinatesOverBlack { get; set; }

		public PassFailStatusEnum PassFailStatus { get; private set; }

		public bool Excluded { get; private set; }


		/// <summary>
		/// AsReadOnly wraps the live list without copying it, so later changes to the stored list
		/// show through this view.
		/// </summary>
		public IReadOnlyCollection<ColorCoordinates> GetColorCoordinatesOverWhite() => ColorCoordinatesOverWhite.AsReadOnly();

		public IReadOnlyCollection<ColorCoordinates> GetColorCoordinatesOverBlack() => ColorCoordinatesOverBlack.AsReadOnly();

		/// <summary>
		/// Matching uses plain equality, so a null component returns only coordinates whose
		/// component is null, not every coordinate. The result is a new list, not a view.
		/// </summary>
		public IReadOnlyCollection<ColorCoordinates> GetColorCoordinatesOverWhite(SpecularComponentEnum? component)
		{
			List<ColorCoordinates> coordinates = [];
			coordinates.AddRange(ColorCoordinatesOverWhite.Where(c => c.SpecularComponent == component));
			return coordinates.AsReadOnly();
		}

		public IReadOnlyCollection<ColorCoordinates> GetColorCoordinatesOverBlack(SpecularComponentEnum? component)
		{
			List<ColorCoordinates> coordinates = [];
			coordinates.AddRange(ColorCoordinatesOverBlack.Where(c => c.SpecularComponent == component));
			return coordinates.AsReadOnly();
		}

		public Spectrum GetSpectrumOverWhite(SpecularComponentEnum? component = null) =>
			MeasurementSpectra.GetOverWhite(ReflectanceSpectrumOverWhite, component);

		public Spectrum GetSpectrumOverBlack(SpecularComponentEnum? component = null) =>
			MeasurementSpectra.GetOverBlack(ReflectanceSpectrumOverBlack, component);

		public BatchMeasurement(
			Guid jobId,
			int sequenceNumber,
			string? name,
			IReadOnlyList<Spectrum> reflectanceSpectrumOverWhite,
			IReadOnlyList<Spectrum> reflectanceSpectrumOverBlack,
			List<ColorCoordinates> colorCoordinatesOverWhite,
			List<ColorCoordinates> colorCoordinatesOverBlack,
			PassFailStatusEnum passFailStatus = PassFailStatusEnum.None,
			bool excluded = false,
			string? viewing = null,
			string? measurementDeviceParams = null,
			string? serialNumber = null,
			string? instrumentType = null,
			double? gloss = null,
			double? surfaceTemperature = null,
			double? ambientTemperature = null)
		{
			// Runs before any property is set, so the spectra are checked before the measurement
			// takes any state.
			MeasurementSpectra.Validate(reflectanceSpectrumOverWhite, reflectanceSpectrumOverBlack);

			this.JobId = jobId;
			this.SequenceNumber = sequenceNumber;
			this.Name = name;

			this.ReflectanceSpectrumOverWhite = reflectanceSpectrumOverWhite;
			this.ReflectanceSpectrumOverBlack = reflectanceSpectrumOverBlack;
			// The coordinate lists are stored as given rather than copied, so later edits to the
			// caller's lists appear in the getters.
			this.ColorCoordinatesOverWhite = colorCoordinatesOverWhite;
			this.ColorCoordinatesOverBlack = colorCoordinatesOverBlack;
			this.PassFailStatus = passFailStatus;
			this.Excluded = excluded;
			this.Viewing = viewing;
			this.MeasurementDeviceParams = measurementDeviceParams;
			this.SerialNumber = serialNumber;
			this.InstrumentType = instrumentType;
			this.Gloss = gloss;
			this.SurfaceTemperature = surfaceTemperature;
			this.AmbientTemperature = ambientTemperature;
		}

		public void SetAttributeResults(IReadOnlyList<BatchMeasurementAttributeResult> results)
		{
			// The collection expression copies the results into a new list, so later changes to
			// the caller's collection do not reach this measurement.
			this.AttributeResults = [.. results];
		}

		public void SetExcluded(bool excluded)
		{
			this.Excluded = excluded;
		}

		public void SetName(string? name)
		{
			this.Name = name;
		}
	}
}
