using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Spectrum;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

	/// <summary>
	/// Factory class for creating instances of <see cref="JobMeasurementData"/>
	/// and its subclasses.
	/// </summary>
	public class JobMeasurementDataFactory(
			IArtificialSpectrumCalculator spectrumCalculator,
			ISpectrumAddSubstract spectrumAddSubtract,
			IColorCoordinateCalculator colorCoordinateCalculator,
			IUserState userState
			) : EntityFactoryBase<JobMeasurementData>, IJobMeasurementDataFactory
	{
		private readonly IColorCoordinateCalculator colorCoordinateCalculator = colorCoordinateCalculator;
		private readonly ISpectrumAddSubstract spectrumAddSubtract = spectrumAddSubtract;
		private readonly IArtificialSpectrumCalculator spectrumCalculator = spectrumCalculator;
		private readonly IUserState userState = userState;

		#region factory methods

		/// <summary>
		/// Creates a <see cref="JobMeasurementData"/> object from an existing <see cref="AbstractJobMeasurementData"/>.
		/// </summary>
		/// <param name="abstractJobMeasurementData">The AbstractJobMeasurementData instance to base the new measurement data on.</param>
		/// <returns>A new JobMeasurementData instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown when abstractJobMeasurementData is null.</exception>
		/// <exception cref="NotImplementedException">Thrown when the implementation type is unknown.</exception>
		public JobMeasurementData Create(AbstractJobMeasurementData abstractJobMeasurementData)
		{
			ArgumentNullException.ThrowIfNull(abstractJobMeasurementData, nameof(abstractJobMeasurementData));

			AbstractJobMeasurementData abstractData;

			// Cases are ordered most-derived first: a subtype such as
			// JobMeasurementDataMultiangleOverblack must be matched before a base type it may
			// derive from, otherwise the broader case would catch it and drop the extra spectra.
			switch (abstractJobMeasurementData)
			{
				case JobMeasurementDataMultiangleOverblack jobMeasurementDataMultiAngleOverBlack:
					abstractData = CreateMultiAngleOverBlack(jobMeasurementDataMultiAngleOverBlack);
					break;
				case JobMeasurementDataMultiangle jobMeasurementDataMultiAngle:
					abstractData = CreateMultiAngle(jobMeasurementDataMultiAngle);
					break;
				case JobMeasurementDataSciSceOverblack jobMeasurementDataSciSceOverBlack:
					abstractData = CreateSciSceOverBlack(jobMeasurementDataSciSceOverBlack);
					break;
				case JobMeasurementDataSciSce jobMeasurementDataSciSce:
					abstractData = CreateSciSce(jobMeasurementDataSciSce);
					break;
				case JobMeasurementDataOverblack jobMeasurementDataOverBlack:
					abstractData = CreateOverBlack(jobMeasurementDataOverBlack);
					break;
				case JobMeasurementDataSingle jobMeasurementDataSingle:
					abstractData = CreateSingle(jobMeasurementDataSingle);
					break;
				case JobMeasurementDataEmpty jobMeasurementDataEmpty:
					abstractData = CreateEmpty(jobMeasurementDataEmpty);
					break;
				default:
					throw new NotImplementedException($"Unknown type '{abstractJobMeasurementData.GetType()}'.");
			}

			// The typed data is wrapped in a new JobMeasurementData, so the caller gets a fresh
			// record that shares no spectrum arrays with the source.
			var rmd = Create();
			rmd.Data = abstractData;

			return rmd;
		}

		/// <summary>
		/// Creates a single <see cref="JobMeasurementDataSingle"/> containing an artificial spectrum
		/// for the given color.
		/// </summary>
		/// <param name="color">The color for the spectrum.</param>
		/// <param name="specularType">The specular type.</param>
		/// <param name="spectrumFormat">The spectrum format.</param>
		/// <param name="geometryType">The geometry type.</param>
		/// <param name="stdIlluminant">Illuminant.</param>
		/// <param name="stdObserver">Observer.</param>
		/// <param name="instrumentType">The instrument type.</param>
		/// <param name="instrumentSerialNumber">The instrument serial number.</param>
		/// <param name="aperture">The aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="gloss">The measured gloss.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new JobMeasurementDataSingle instance with artificial spectrum data.</returns>
		/// <exception cref="ArgumentNullException">Thrown when color, stdIlluminant, stdObserver, spectrumFormat, instrumentType are null.</exception>
		public JobMeasurementDataSingle CreateArtificialSingle(IColorCoordLabCh color, ColorQualitySpecularTypeEnum specularType, ColorQualitySpectrumFormat spectrumFormat,
									ColorQualityGeometryType geometryType, StdIlluminant stdIlluminant, StdObserver stdObserver,
									InstrumentType instrumentType, string instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType, double? gloss,
									Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			ArgumentNullException.ThrowIfNull(color, nameof(color));
			ArgumentNullException.ThrowIfNull(stdIlluminant, nameof(stdIlluminant));
			ArgumentNullException.ThrowIfNull(stdObserver, nameof(stdObserver));
			ArgumentNullException.ThrowIfNull(spectrumFormat, nameof(spectrumFormat));
			ArgumentNullException.ThrowIfNull(instrumentType, nameof(instrumentType));

			// The artificial spectrum is always computed bandpass-corrected, while the record
			// stores the bandpass state passed by the caller.
			double[] spectrum = spectrumCalculator.GetArtificialSpectrum(color, stdIlluminant, stdObserver, spectrumFormat.ToSpectrumFormat(),
													BandpassCorrectedState.Corrected);

			return CreateSingle(spectrum, specularType, geometryType, ColorQualitySpectrumOriginType.Artificial, instrumentType,
					instrumentSerialNumber, aperture, colorQualityFilterType, gloss, surfaceTemperature, ambientTemperature, bandpassCorrectedState);
		}

		/// <summary>
		/// Creates an empty JobMeasurementDataEmpty.
		/// </summary>
		/// <returns>A new JobMeasurementDataEmpty instance.</returns>
		public JobMeasurementDataEmpty CreateEmpty()
		{
			return EntityFactoryBase<JobMeasurementDataEmpty>.CreateT();
		}


		/// <summary>
		/// Creates an empty JobMeasurementDataEmpty based on the given values.
		/// The instrument type and the filter type may also be null.
		/// </summary>
		/// <param name="factsCondition">The Facts Condition</param>
		/// <returns>A new JobMeasurementDataEmpty instance.</returns>
		public JobMeasurementDataEmpty CreateEmpty(IFactsCondition factsCondition)
		{
			return CreateEmpty(
					factsCondition.SpecularType().ToColorQualitySpecularTypeEnum(),
					factsCondition.GeometryType().ToColorQualityGeometryType(),
					factsCondition.InstrumentType(),
					factsCondition.InstrumentSerialNumber,
					factsCondition.Aperture,
					factsCondition.ColorQualityFilterType,
					factsCondition.BandpassCorrectedState
					);
		}

		/// <summary>
		/// Creates an empty JobMeasurementDataEmpty based on the given values.
		/// </summary>
		/// <param name="specularType">The specular type.</param>
		/// <param name="geometryType">The geometry type.</param>
		/// <param name="instrumentType">The instrument type.</param>
		/// <param name="instrumentSerialNumber">The instrument serial number.</param>
		/// <param name="aperture">The aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new JobMeasurementDataEmpty instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown when specularType or geometryType are null.</exception>
		private JobMeasurementDataEmpty CreateEmpty(ColorQualitySpecularTypeEnum specularType, ColorQualityGeometryType geometryType, InstrumentType instrumentType, string? instrumentSerialNumber,
							string? aperture, ColorQualityFilterType? colorQualityFilterType,
							ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			NullCheckS(specularType, nameof(specularType));
			NullCheckS(geometryType, nameof(geometryType));

			// A null instrument type is allowed for empty records and is replaced by the wildcard
			// before its fields are read.
			if (instrumentType == null)
			{
				instrumentType = InstrumentType.Wildcard;
			}

			var rmdEmpty = CreateEmpty();
			// Empty records carry no spectra, so no spectrum format is passed and
			// SpectrumFormatEnum stays null.
			SetJobMeasurementBaseData(rmdEmpty, geometryType, specularType, ColorQualitySpectrumOriginType.Artificial,
						null, instrumentType.InstrumentId, instrumentType.InstrumentSupplier, instrumentSerialNumber, aperture,
						colorQualityFilterType, bandpassCorrectedState);

			return rmdEmpty;
		}

		/// <summary>
		/// Creates an empty JobMeasurementDataEmpty based on an already given <see cref="JobMeasurementDataEmpty"/> object.<br></br>
		/// Copies all data fields from the given object to the new one, but <b>without</b> spectral data!
		/// </summary>
		/// <param name="jobMeasurementDataEmpty"></param>
		/// <returns>A new JobMeasurementDataEmpty instance.</returns>
		public JobMeasurementDataEmpty CreateEmpty(JobMeasurementDataEmpty jobMeasurementDataEmpty)
		{
			NullCheck(jobMeasurementDataEmpty, nameof(jobMeasurementDataEmpty));

			return CreateEmpty(jobMeasurementDataEmpty.SpecularTypeEnum,
						jobMeasurementDataEmpty.GeometryType().ToColorQualityGeometryType(),
						jobMeasurementDataEmpty.InstrumentType(),
						jobMeasurementDataEmpty.InstrumentSerialNumber,
						jobMeasurementDataEmpty.Aperture,
						jobMeasurementDataEmpty.ColorQualityFilterType,
						jobMeasurementDataEmpty.BandpassCorrectedState
						);
		}

		/// <summary>
		/// Creates a single <see cref="JobMeasurementDataSingle"/> from an existing one.
		/// </summary>
		/// <param name="jobMeasurementDataSingle">The single JobMeasurementDataSingle to base the new one on.</param>
		/// <returns>A new JobMeasurementDataSingle instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown when jobMeasurementDataSingle is null.</exception>
		public JobMeasurementDataSingle CreateSingle(JobMeasurementDataSingle jobMeasurementDataSingle)
		{
			NullCheck(jobMeasurementDataSingle, nameof(jobMeasurementDataSingle));

			// The spectrum is copied so that the new record does not share its array with the
			// source record, and changes to one cannot reach the other.
			return CreateSingle(Copy(jobMeasurementDataSingle.SpectralData),
					jobMeasurementDataSingle.SpecularType().ToColorQualitySpecularTypeEnum(),
					jobMeasurementDataSingle.GeometryType().ToColorQualityGeometryType(),
					jobMeasurementDataSingle.OriginType,
					jobMeasurementDataSingle.InstrumentType(),
					jobMeasurementDataSingle.InstrumentSerialNumber,
					jobMeasurementDataSingle.Aperture,
					jobMeasurementDataSingle.ColorQualityFilterType,
					jobMeasurementDataSingle.Gloss,
					new Temperature(jobMeasurementDataSingle.SurfaceTemperature, UserDefinedUnitDelegate()),
					new Temperature(jobMeasurementDataSingle.AmbientTemperature, UserDefinedUnitDelegate()),
					jobMeasurementDataSingle.BandpassCorrectedState
				);
		}

		private Func<TemperatureUnitsEnum> UserDefinedUnitDelegate()
		{
			// The unit is read when the delegate runs, not when it is created, so a later change
			// of the user's temperature unit is seen by the Temperature; without UI settings the
			// default unit applies.
			return () => userState.UiSettings?.TemperatureUnit ?? Temperature.DefaultEnum();
		}

		/// <summary>
		/// Creates a new JobMeasurementDataSingle based on the given single spectrum and measurement conditions.
		/// </summary>
		/// <param name="spectralData">The spectrum.</param>
		/// <param name="factsCondition">The Facts Condition</param>
		/// <param name="originType">The origin type (measured, artificial or imported).</param>
		/// <param name="gloss">The measured gloss.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <returns>A new instance of JobMeasurementDataSingle.</returns>
		public JobMeasurementDataSingle CreateSingle(double[] spectralData, IFactsCondition factsCondition, ColorQualitySpectrumOriginType originType, double? gloss,
					Temperature surfaceTemperature, Temperature ambientTemperature)
		{
			return CreateSingle(spectralData,
					factsCondition.SpecularType().ToColorQualitySpecularTypeEnum(),
					factsCondition.GeometryType().ToColorQualityGeometryType(),
					originType,
					factsCondition.InstrumentType(),
					factsCondition.InstrumentSerialNumber,
					factsCondition.Aperture,
					factsCondition.ColorQualityFilterType,
					gloss,
					surfaceTemperature,
					ambientTemperature,
					factsCondition.BandpassCorrectedState);
		}

		/// <summary>
		/// Creates a new JobMeasurementDataSingle based on the given single spectrum and measurement conditions.
		/// </summary>
		/// <param name="spectralData">The spectrum.</param>
		/// <param name="spectrumCondition">The spectrum condition.</param>
		/// <param name="gloss">The measured gloss.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <returns>A new instance of JobMeasurementData.</returns>
		public JobMeasurementDataSingle CreateSingle(double[] spectralData, CQSpectrumCondition spectrumCondition, double? gloss,
			Temperature surfaceTemperature, Temperature ambientTemperature)
		{
			return CreateSingle(spectralData,
					spectrumCondition.SpecularType.ToColorQualitySpecularTypeEnum(),
					spectrumCondition.GeometryType.ToColorQualityGeometryType(),
					spectrumCondition.OriginType.ToColorQualitySpectrumOriginType(),
					Spectrometer.Abstractions.Constants.InstrumentType.FromId(spectrumCondition.InstrumentType),
					spectrumCondition.InstrumentSerialNumber,
					spectrumCondition.Aperture,
					spectrumCondition.GetFilterTypeCombined().ToColorQualityFilterType(),
					gloss,
					surfaceTemperature,
					ambientTemperature,
					spectrumCondition.BandpassCorrectedState);
		}


		/// <summary>
		/// Creates a new <see cref="JobMeasurementDataSingle"/> from raw spectral data and measurement conditions.
		/// </summary>
		/// <param name="spectralData">The spectral data.</param>
		/// <param name="specularType">The specular type.</param>
		/// <param name="geometryType">The geometry type. Only the single-angle geometry types.</param>
		/// <param name="spectrumOriginType">The origin type (measured, artificial or imported).</param>
		/// <param name="instrumentType">The instrument type (will be used to set data be the 2 fields TypeId and Supplier)</param>
		/// <param name="instrumentSerialNumber">The instrument serial number.</param>
		/// <param name="aperture">The aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="gloss">The measured gloss.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new instance of JobMeasurementDataSingle.</returns>
		/// <exception cref="ArgumentNullException">Thrown when spectralData or geometryType or spectrumOriginType are null.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the geometry type does not have exactly one angle.</exception>
		public JobMeasurementDataSingle CreateSingle(double[] spectralData, ColorQualitySpecularTypeEnum specularType,
				ColorQualityGeometryType geometryType, ColorQualitySpectrumOriginType spectrumOriginType,
				InstrumentType instrumentType, string instrumentSerialNumber, string aperture,
				ColorQualityFilterType colorQualityFilterType, double? gloss, Temperature surfaceTemperature,
				Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			ArgumentNullException.ThrowIfNull(spectralData, nameof(spectralData));
			ArgumentNullException.ThrowIfNull(geometryType, nameof(geometryType));
			ArgumentNullException.ThrowIfNull(spectrumOriginType, nameof(spectrumOriginType));

			// A missing instrument type is replaced by the wildcard, so InstrumentId and
			// InstrumentSupplier can always be read from it below.
			if (instrumentType == null)
			{
				instrumentType = InstrumentType.Wildcard;
			}

			// The geometry is resolved together with the specular type, and only a combination
			// with exactly one angle is accepted, so multi-angle and SCI/SCE geometries cannot
			// enter a single record.
			if (ColorQualitySpecularGeometryType.FromSpecularAndGeometryOrDefault(geometryType, specularType).NumberOfAngles != 1)
			{
				throw new InvalidOperationException($"Invalid Geometry Type, expected a geometry with only one spectrum, but was '{geometryType}'.");
			}

			var rmdSingle = EntityFactoryBase<JobMeasurementDataSingle>.CreateT();
			SetJobMeasurementBaseData(rmdSingle, geometryType, specularType, spectrumOriginType,
					ColorQualitySpectrumFormat.GetSpectrumFormatByValuesCount(spectralData.Length), instrumentType.InstrumentId,
					instrumentType.InstrumentSupplier, instrumentSerialNumber, aperture, colorQualityFilterType, bandpassCorrectedState);

			rmdSingle.SpectralData = spectralData;
			rmdSingle.Gloss = gloss;
			rmdSingle.SurfaceTemperature = surfaceTemperature?.GetValueInDbFormat();
			rmdSingle.AmbientTemperature = ambientTemperature?.GetValueInDbFormat();

			return rmdSingle;
		}

		/// <summary>
		/// Creates a overblack measurement based on a overblack measuremnt.
		/// </summary>
		/// <param name="jobMeasurementDataOverBlack">The over-black job measurement data.</param>
		/// <returns>A new instance of JobMeasurementDataOverblack.</returns>
		public JobMeasurementDataOverblack CreateOverBlack(JobMeasurementDataOverblack jobMeasurementDataOverBlack)
		{
			ArgumentNullException.ThrowIfNull(jobMeasurementDataOverBlack, nameof(jobMeasurementDataOverBlack));

			return CreateOverBlack(Copy(jobMeasurementDataOverBlack.SpectralData),
					Copy(jobMeasurementDataOverBlack.OverblackSpectralData),
					jobMeasurementDataOverBlack.SpecularType().ToColorQualitySpecularTypeEnum(),
					jobMeasurementDataOverBlack.GeometryType().ToColorQualityGeometryType(),
					jobMeasurementDataOverBlack.OriginType,
					jobMeasurementDataOverBlack.InstrumentType(),
					jobMeasurementDataOverBlack.InstrumentSerialNumber,
					jobMeasurementDataOverBlack.Aperture,
					jobMeasurementDataOverBlack.ColorQualityFilterType,
					jobMeasurementDataOverBlack.Gloss,
					new Temperature(jobMeasurementDataOverBlack.SurfaceTemperature, UserDefinedUnitDelegate()),
					new Temperature(jobMeasurementDataOverBlack.AmbientTemperature, UserDefinedUnitDelegate()),
					jobMeasurementDataOverBlack.BandpassCorrectedState
					);
		}

		/// <summary>
		/// Creates a new JobMeasurementDataOverblack based on the given overwhite and overblack spectra and measurement conditions.
		/// </summary>
		/// <param name="spectralData">The over-white spectrum.</param>
		/// <param name="spectralDataOverBlack">The over-black spectrum.</param>
		/// <param name="factsCondition">The Facts Condition</param>
		/// <param name="originType">The origin type (measured, artificial or imported).</param>
		/// <param name="gloss">The measured gloss.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <returns>A new instance of JobMeasurementDataOverblack.</returns>
		public JobMeasurementDataOverblack CreateOverBlack(double[] spectralData, double[] spectralDataOverBlack, IFactsCondition factsCondition, ColorQualitySpectrumOriginType originType, double? gloss,
					Temperature surfaceTemperature, Temperature ambientTemperature)
		{
			ArgumentNullException.ThrowIfNull(factsCondition, nameof(factsCondition));
			return CreateOverBlack(spectralData, spectralDataOverBlack,
					factsCondition.SpecularType().ToColorQualitySpecularTypeEnum(),
					factsCondition.GeometryType().ToColorQualityGeometryType(),
					originType,
					factsCondition.InstrumentType(),
					factsCondition.InstrumentSerialNumber,
					factsCondition.Aperture,
					factsCondition.ColorQualityFilterType,
					gloss,
					surfaceTemperature,
					ambientTemperature,
					factsCondition.BandpassCorrectedState);
		}

		/// <summary>
		/// Creates an over-black <see cref="JobMeasurementDataOverblack"/> from raw spectral data and metadata.
		/// </summary>
		/// <param name="spectralData">The over-white spectral data.</param>
		/// <param name="spectralDataOverBlack">The over-black spectral data.</param>
		/// <param name="specularType">The specular type.</param>
		/// <param name="geometryType">The geometry type. Only the single-angle geometry types.</param>
		/// <param name="spectrumOriginType">The origin type (measured, artificial or imported).</param>
		/// <param name="instrumentType">The instrument type (will be used to set data by the 2 fields TypeId and Supplier)</param>
		/// <param name="instrumentSerialNumber">The instrument serial number.</param>
		/// <param name="aperture">The aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="gloss">The measured gloss.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new instance of JobMeasurementDataOverblack.</returns>
		/// <exception cref="ArgumentNullException">Thrown when spectralData or spectralDataOverBlack or geometryType or spectrumOriginType are null.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the geometry type does not have exactly one angle.</exception>
		public JobMeasurementDataOverblack CreateOverBlack(double[] spectralData, double[] spectralDataOverBlack,
						ColorQualitySpecularTypeEnum specularType,
						ColorQualityGeometryType geometryType, ColorQualitySpectrumOriginType spectrumOriginType,
						InstrumentType instrumentType, string instrumentSerialNumber, string aperture,
						ColorQualityFilterType colorQualityFilterType, double? gloss, Temperature surfaceTemperature,
						Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			ArgumentNullException.ThrowIfNull(spectralData, nameof(spectralData));
			ArgumentNullException.ThrowIfNull(spectralDataOverBlack, nameof(spectralDataOverBlack));
			ArgumentNullException.ThrowIfNull(geometryType, nameof(geometryType));
			ArgumentNullException.ThrowIfNull(spectrumOriginType, nameof(spectrumOriginType));

			if (instrumentType == null)
			{
				instrumentType = InstrumentType.Wildcard;
			}

			// Same one-angle rule as for single records: an over-black record holds one over-white
			// and one over-black spectrum only.
			if (ColorQualitySpecularGeometryType.FromSpecularAndGeometryOrDefault(geometryType, specularType).NumberOfAngles != 1)
			{
				throw new InvalidOperationException($"Invalid Geometry Type, expected a geometry with only one spectrum, but was '{geometryType}'.");
			}

			var rmdOverBlack = EntityFactoryBase<JobMeasurementDataOverblack>.CreateT();
			var spectrumFormat = ColorQualitySpectrumFormat.GetSpectrumFormatByValuesCount(spectralData.Length);
			var spectrumFormatOverBlack = ColorQualitySpectrumFormat.GetSpectrumFormatByValuesCount(spectralDataOverBlack.Length);
			// Over-white and over-black spectra must have the same value count because the record
			// stores a single spectrum format for both.
			if (spectrumFormat != spectrumFormatOverBlack)
			{
				throw new InvalidOperationException("Unequal spectrum format for over-white and over-black spectra.");
			}
			SetJobMeasurementBaseData(rmdOverBlack, geometryType, specularType, spectrumOriginType, spectrumFormat,
					instrumentType.InstrumentId, instrumentType.InstrumentSupplier, instrumentSerialNumber,
						aperture, colorQualityFilterType, bandpassCorrectedState);

			rmdOverBlack.SpectralData = spectralData;
			rmdOverBlack.OverblackSpectralData = spectralDataOverBlack;
			rmdOverBlack.Gloss = gloss;
			rmdOverBlack.SurfaceTemperature = surfaceTemperature?.GetValueInDbFormat();
			rmdOverBlack.AmbientTemperature = ambientTemperature?.GetValueInDbFormat();

			return rmdOverBlack;
		}

		/// <summary>
		/// Creates a mesurement data from an already existing measurement (source: retrieved from hardware)
		/// </summary>
		/// <param name="measurement">The measurement.</param>
		/// <returns>A new instance of JobMeasurementData.</returns>
		public JobMeasurementData CreateFromClassicMeasurement(CQMeasurement measurement)
		{
			ArgumentNullException.ThrowIfNull(measurement, nameof(measurement));
			return Create(CreateAbstractJobMeasurementData(measurement));
		}

		/// <summary>
		/// Create and populate an <see cref="AbstractJobMeasurementData"/> from the given measurement.
		/// </summary>
		/// <param name="measurement"></param>
		/// <returns></returns>
		private AbstractJobMeasurementData CreateAbstractJobMeasurementData(CQMeasurement measurement)
		{
			var spectrumCondition = measurement.GetSpectrumCondition();
			// A missing origin in the condition is treated as a measured spectrum for SCI/SCE and
			// single-angle records.
			var spectrumOriginType = spectrumCondition.OriginType.ToColorQualitySpectrumOriginType()
					?? ColorQualitySpectrumOriginType.Measured;
			// An unknown instrument id maps to UNKNOWN, so the later factories never receive a
			// null instrument type from a hardware measurement.
			var instrType = Spectrometer.Abstractions.Constants.InstrumentType.FromId(spectrumCondition.InstrumentType)
					?? Spectrometer.Abstractions.Constants.InstrumentType.UNKNOWN;
			var instrSerial = spectrumCondition.InstrumentSerialNumber;
			// Empty or blank serial numbers are stored as null, so blank text is never kept as a
			// serial number.
			if (string.IsNullOrWhiteSpace(instrSerial))
			{
				instrSerial = null;
			}
			// The multi-angle path gets the wildcard origin instead when the condition has none,
			// unlike the measured default used for the other paths.
			var originType = spectrumCondition.OriginType.ToColorQualitySpectrumOriginType() ?? ColorQualitySpectrumOriginType.Wildcard;
			var geometry = spectrumCondition.GeometryType;
			var abstractJobMeasurementData = GetAbstractJobMeasurementDataFromMeasurement(
					measurement,
					spectrumCondition,
					geometry,
					spectrumOriginType,
					instrType,
					instrSerial,
					originType);

			// The base data is set a second time from the spectrum condition, after the
			// type-specific factory has run, so the stored geometry, specular type, origin,
			// format, instrument and filter come from the condition and replace what the factory
			// derived.
			TakeOverSpectrumConditionPart(abstractJobMeasurementData, spectrumCondition);

			return abstractJobMeasurementData;
		}


		private AbstractJobMeasurementData GetAbstractJobMeasurementDataFromMeasurement(
					CQMeasurement measurement,
					CQSpectrumCondition spectrumCondition,
					GeometryType geometryType,
					ColorQualitySpectrumOriginType sot,
					InstrumentType instrType,
					string? instrSerial,
					ColorQualitySpectrumOriginType originType)
		{
			ArgumentNullException.ThrowIfNull(spectrumCondition, nameof(spectrumCondition));

			// The SCI/SCE geometry is tested first because it carries two spectra; any other
			// geometry that is really multi-angle goes to the list path, and all the rest are
			// treated as single-angle.
			if (spectrumCondition.GeometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
			{
				return GetOverWhiteOverBlackSpectrumForSciSce(measurement, spectrumCondition, sot, instrType, instrSerial);
			}
			else if (spectrumCondition.GeometryType.IsReallyMultiAngle)
			{
				return GetOverWhiteOverBlackSpectrumForMultiAngle(measurement, geometryType.ToColorQualityGeometryType(), originType, instrType, instrSerial, spectrumCondition);
			}

			return GetOverWhiteOverBlackSpectrumForSingleAngle(measurement, spectrumCondition, geometryType, sot, instrType, instrSerial);
		}

		private AbstractJobMeasurementData GetOverWhiteOverBlackSpectrumForMultiAngle(
			CQMeasurement measurement,
			ColorQualityGeometryType geometryType,
			ColorQualitySpectrumOriginType originType,
			InstrumentType instrType,
			string ?instrSerial,
			CQSpectrumCondition spectrumCondition)
		{
			// Never return null.
			// if no spectrum is found, then an exception will be raised
			var spectrum = measurement.SpectraOverWhite.FirstOrDefault()
				?? throw new InvalidOperationException("No spectral data in multi-angle measurement.");

			AbstractJobMeasurementData abstractJobMeasurementData;

			// Spectra are sorted by Sequence so that the list position matches the angle order of
			// the geometry, whatever order the measurement holds them in.
			var lstSpectrum = measurement.SpectraOverWhite.OrderBy(i => i.Sequence).Select(sow => sow.SpectralData).ToList();
			var surfaceTemperature = measurement.SurfaceTemperature == null ? null : new Temperature(measurement.SurfaceTemperature, UserDefinedUnitDelegate());
			var unitTemperature = measurement.UnitTemperature == null ? null : new Temperature(measurement.UnitTemperature, UserDefinedUnitDelegate());
			var bandpassCorrectedState = spectrumCondition.BandpassCorrectedState;
			if (spectrum.OverblackSpectrum == null)
			{
				abstractJobMeasurementData = CreateMultiAngle(
					lstSpectrum,
					geometryType,
					originType,
					instrType,
					instrSerial,
					spectrumCondition.Aperture,
					spectrumCondition.GetFilterTypeCombined().ToColorQualityFilterType(),
					surfaceTemperature,
					unitTemperature,
					bandpassCorrectedState);
			}
			else
			{
				// Angles without over-black data are skipped here, so the over-black list can be
				// shorter than the over-white list and then fails the angle-count check.
				var lstSpectrumOverBlack = measurement.SpectraOverWhite
					.OrderBy(i => i.Sequence)
					.Where(sow => sow.OverblackSpectrum?.SpectralData != null)
					.Select(sow => sow.OverblackSpectrum.SpectralData)
					.ToList();
				abstractJobMeasurementData = CreateMultiAngleOverBlack(
					lstSpectrum,
					lstSpectrumOverBlack,
					geometryType,
					originType,
					instrType,
					instrSerial,
					spectrumCondition.Aperture,
					spectrumCondition.GetFilterTypeCombined().ToColorQualityFilterType(),
					surfaceTemperature,
					unitTemperature,
					bandpassCorrectedState);
			}

			return abstractJobMeasurementData;
		}

		private AbstractJobMeasurementData GetOverWhiteOverBlackSpectrumForSciSce(CQMeasurement measurement, CQSpectrumCondition spectrumCondition,
			ColorQualitySpectrumOriginType sot, InstrumentType instrType, string? instrSerial)
		{
			AbstractJobMeasurementData abstractJobMeasurementData;

			double? gloss = GlossFromClassicMeasurement(measurement);
			var surfaceTemperature = measurement.SurfaceTemperature == null ? null : new Temperature(measurement.SurfaceTemperature, UserDefinedUnitDelegate());
			var unitTemperature = measurement.UnitTemperature == null ? null : new Temperature(measurement.UnitTemperature, UserDefinedUnitDelegate());

			// Index 1 holds the specular-included spectrum and index 2 the specular-excluded
			// spectrum, as passed to CreateSciSce below.
			var spectrumSci = measurement.GetSpectrum(1);

			var spectrumSce = measurement.GetSpectrum(2);

			var spectrumSciOverBlack = measurement.GetOverblackSpectrum(1);

			var spectrumSceOverBlack = measurement.GetOverblackSpectrum(2);

			// Over-black data is used only when both the SCI and SCE over-black spectra are
			// present; if either is missing, a record without over-black data is built.
			if (spectrumSciOverBlack == null || spectrumSceOverBlack == null)
			{
				abstractJobMeasurementData = CreateSciSce(spectrumSci.SpectralData, spectrumSce.SpectralData,
							sot, instrType, instrSerial,
							spectrumCondition.Aperture, spectrumCondition.GetFilterTypeCombined().ToColorQualityFilterType(), gloss,
							surfaceTemperature,
							unitTemperature,
							spectrumCondition.BandpassCorrectedState);
			}
			else
			{
				abstractJobMeasurementData = CreateSciSceOverBlack(
							spectrumSci.SpectralData,
							spectrumSciOverBlack.SpectralData,
							spectrumSce.SpectralData,
							spectrumSceOverBlack.SpectralData,
							sot, instrType, instrSerial,
							spectrumCondition.Aperture, spectrumCondition.GetFilterTypeCombined().ToColorQualityFilterType(), gloss,
							surfaceTemperature,
							unitTemperature,
							spectrumCondition.BandpassCorrectedState);
			}

			return abstractJobMeasurementData;
		}

		private AbstractJobMeasurementData GetOverWhiteOverBlackSpectrumForSingleAngle(
				CQMeasurement measurement,
				CQSpectrumCondition spectrumCondition,
				GeometryType geometryType,
				ColorQualitySpectrumOriginType sot,
				InstrumentType instrType,
				string? instrSerial
			)
		{
			AbstractJobMeasurementData abstractJobMeasurementData;

			var spectrumOverWhite = measurement.GetSpectrum();
			var spectrumOverBlack = measurement.GetOverblackSpectrum();
			var specularType = spectrumCondition.SpecularType.ToColorQualitySpecularTypeEnum();
			double? gloss = GlossFromClassicMeasurement(measurement);
			var surfaceTemperature = measurement.SurfaceTemperature == null ? null : new Temperature(measurement.SurfaceTemperature, UserDefinedUnitDelegate());
			var unitTemperature = measurement.UnitTemperature == null ? null : new Temperature(measurement.UnitTemperature, UserDefinedUnitDelegate());

			// Without an over-black spectrum a single record is built, otherwise an over-black
			// record that also requires both spectra to have the same format.
			if (spectrumOverBlack == null)
			{
				abstractJobMeasurementData = CreateSingle(spectrumOverWhite.SpectralData, specularType, geometryType.ToColorQualityGeometryType(), sot,
							instrType, instrSerial,
							spectrumCondition.Aperture, spectrumCondition.GetFilterTypeCombined().ToColorQualityFilterType(), gloss,
							surfaceTemperature,
							unitTemperature,
							spectrumCondition.BandpassCorrectedState);
			}
			else
			{
				abstractJobMeasurementData = CreateOverBlack(
						spectrumOverWhite.SpectralData,
						spectrumOverBlack.SpectralData,
						specularType,
						geometryType.ToColorQualityGeometryType(),
						sot,
						instrType,
						instrSerial,
						spectrumCondition.Aperture, spectrumCondition.GetFilterTypeCombined().ToColorQualityFilterType(), gloss,
						surfaceTemperature,
						unitTemperature,
						spectrumCondition.BandpassCorrectedState);
			}

			return abstractJobMeasurementData;
		}

		private static double? GlossFromClassicMeasurement(CQMeasurement measurement)
		{
			return measurement.MeasurementExt?.Gloss;
		}

		/// <summary>
		/// Creates a <see cref="JobMeasurementDataSciSce"/> from <see cref="StdIlluminant"/> and <see cref="StdObserver"/>
		/// constants, using an artificial spectrum generator. Only standard values (min/max, or gapsize) for spectrum format
		/// are supported.
		/// </summary>
		/// <param name="color">The color.</param>
		/// <param name="spectrumFormat">The spectrum format; min and max only.</param>
		/// <param name="stdIlluminant">The std illuminant.</param>
		/// <param name="stdObserver">The std observer.</param>
		/// <param name="instrumentSerialNumber">The instrument serial number.</param>
		/// <param name="aperture">The aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="gloss">The measured gloss.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new JobMeasurementDataSciSce instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown when color or stdIlluminant or stdObserver or spectrumFormat are null.</exception>
		public JobMeasurementDataSciSce CreateArtificialSciSce(IColorCoordLabCh color, ColorQualitySpectrumFormat spectrumFormat,
					StdIlluminant stdIlluminant, StdObserver stdObserver,
					string? instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType, double? gloss,
					Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			NullCheckS(color, nameof(color));
			NullCheckS(stdIlluminant, nameof(stdIlluminant));
			NullCheckS(stdObserver, nameof(stdObserver));
			NullCheckS(spectrumFormat, nameof(spectrumFormat));

			var spectrumSce = spectrumCalculator.GetArtificialSpectrum(color, stdIlluminant, stdObserver, spectrumFormat.ToSpectrumFormat(),
				BandpassCorrectedState.Corrected);

			// The SCI spectrum is derived from the artificial SCE spectrum by adding gloss with
			// the value 4, so both spectra share one format and pass the format check in
			// SetJobMeasurementDataSciSce.
			var spectrumSci = spectrumAddSubtract.AddGloss(spectrumSce, 4);

			return CreateSciSce(spectrumSci, spectrumSce, ColorQualitySpectrumOriginType.Artificial,
					InstrumentType.Wildcard, instrumentSerialNumber, aperture, colorQualityFilterType, gloss, surfaceTemperature,
					ambientTemperature, bandpassCorrectedState);
		}

		/// <summary>
		/// Creates a SciSce measurement from a existing one. Source should be from a DB or from a CIE xml import.
		/// </summary>
		/// <param name="jobMeasurementDataSciSce">The job measurement data sci sce.</param>
		/// <returns>A new instance of JobMeasurementDataSciSce.</returns>
		public JobMeasurementDataSciSce CreateSciSce(JobMeasurementDataSciSce jobMeasurementDataSciSce)
		{
			NullCheck(jobMeasurementDataSciSce, nameof(jobMeasurementDataSciSce));

			return CreateSciSce(
					Copy(jobMeasurementDataSciSce.SpectralDataSci),
					Copy(jobMeasurementDataSciSce.SpectralDataSce),
					jobMeasurementDataSciSce.OriginType,
					jobMeasurementDataSciSce.InstrumentType(),
					jobMeasurementDataSciSce.InstrumentSerialNumber,
					jobMeasurementDataSciSce.Aperture,
					jobMeasurementDataSciSce.ColorQualityFilterType,
					jobMeasurementDataSciSce.Gloss,
					new Temperature(jobMeasurementDataSciSce.SurfaceTemperature, UserDefinedUnitDelegate()),
					new Temperature(jobMeasurementDataSciSce.AmbientTemperature, UserDefinedUnitDelegate()),
					jobMeasurementDataSciSce.BandpassCorrectedState
					);
		}

		/// <summary>
		/// Creates a new <see cref="JobMeasurementDataSciSce"/> based on the given SCI and SCE spectra and measurement conditions.
		/// </summary>
		/// <param name="spectralDataSci">The specular included spectrum.</param>
		/// <param name="spectralDataSce">The specular excluded spectrum.</param>
		/// <param name="spectrumOriginType">The origin type (measured, artificial or imported).</param>
		/// <param name="instrumentType">The instrument type (will be used to set data be the 2 fields TypeId and Supplier)</param>
		/// <param name="instrumentSerialNumber">The instrument serial number.</param>
		/// <param name="aperture">The aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="gloss">The measured gloss.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new instance of JobMeasurementDataSciSce without overblack spectra.</returns>
		/// <exception cref="ArgumentNullException">Thrown when spectralDataSci or spectralDataSce or spectrumOriginType or instrumentType are null.</exception>
		public JobMeasurementDataSciSce CreateSciSce(double[] spectralDataSci, double[] spectralDataSce, ColorQualitySpectrumOriginType spectrumOriginType,
		InstrumentType instrumentType, string? instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType, double? gloss,
		Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			ArgumentNullException.ThrowIfNull(spectralDataSci, nameof(spectralDataSci));
			ArgumentNullException.ThrowIfNull(spectralDataSce, nameof(spectralDataSce));
			ArgumentNullException.ThrowIfNull(spectrumOriginType, nameof(spectrumOriginType));
			ArgumentNullException.ThrowIfNull(instrumentType, nameof(instrumentType));

			var jobMeasurementDataSciSce = EntityFactoryBase<JobMeasurementDataSciSce>.CreateT();
			var spectrumFormat = SetJobMeasurementDataSciSce(spectralDataSci, spectralDataSce, jobMeasurementDataSciSce);
			// SCI/SCE records always get the D8 SCI/SCE geometry and specular type, whatever the
			// spectrum condition says.
			var specularGeometryType = Spectrometer.Abstractions.Constants.SpecularGeometryType.D8SciSce;

			SetJobMeasurementBaseData(jobMeasurementDataSciSce,
				specularGeometryType.GetGeometryType().ToColorQualityGeometryType(),
				specularGeometryType.GetSpecularType().ToColorQualitySpecularTypeEnum(),
				spectrumOriginType,
				spectrumFormat,
				instrumentType.InstrumentId,
				instrumentType.InstrumentSupplier,
				instrumentSerialNumber,
				aperture,
				colorQualityFilterType,
				bandpassCorrectedState);

			jobMeasurementDataSciSce.Gloss = gloss;
			jobMeasurementDataSciSce.SurfaceTemperature = surfaceTemperature?.GetValueInDbFormat();
			jobMeasurementDataSciSce.AmbientTemperature = ambientTemperature?.GetValueInDbFormat();

			return jobMeasurementDataSciSce;
		}

		/// <summary>
		/// Creates a <see cref="JobMeasurementDataSciSceOverblack"/> from <see cref="StdIlluminant"/> and <see cref="StdObserver"/>
		/// constants, using an artificial spectrum generator. Only standard values (min/max, or gapsize) for spectrum format
		/// are supported.
		/// </summary>
		/// <param name="colorOverWhite">The color sample measured on over white part.</param>
		/// <param name="colorOverBlack">The color sample measured on over black part.</param>
		/// <param name="spectrumFormat">The spectrum format; min and max only.</param>
		/// <param name="stdIlluminant">The std illuminant.</param>
		/// <param name="stdObserver">The std observer.</param>
		/// <param name="instrumentSerialNumber">The instrument serial number.</param>
		/// <param name="aperture">The aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="gloss">The measured gloss.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new JobMeasurementDataSciSceOverblack instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown when colorOverWhite or colorOverBlack or stdIlluminant or stdObserver or spectrumFormat are null.</exception>
		public JobMeasurementDataSciSceOverblack CreateArtificialSciSceOverBlack(IColorCoordLabCh colorOverWhite,
					IColorCoordLabCh colorOverBlack, ColorQualitySpectrumFormat spectrumFormat,
					StdIlluminant stdIlluminant, StdObserver stdObserver,
					string? instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType, double? gloss,
					Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			NullCheckS(colorOverWhite, nameof(colorOverWhite));
			NullCheckS(colorOverBlack, nameof(colorOverBlack));
			NullCheckS(spectrumFormat, nameof(spectrumFormat));
			NullCheckS(stdIlluminant, nameof(stdIlluminant));
			NullCheckS(stdObserver, nameof(stdObserver));

			var spectrumSce = spectrumCalculator.GetArtificialSpectrum(colorOverWhite, stdIlluminant, stdObserver, spectrumFormat.ToSpectrumFormat(),
					BandpassCorrectedState.Corrected);
			// The over-white SCI spectrum comes from the over-white SCE spectrum in the same way
			// as the over-black pair below, so all four spectra have the format requested by
			// spectrumFormat.
			var spectrumSci = spectrumAddSubtract.AddGloss(spectrumSce, 4);

			var spectrumSceOverblack = spectrumCalculator.GetArtificialSpectrum(colorOverBlack, stdIlluminant, stdObserver, spectrumFormat.ToSpectrumFormat(),
					BandpassCorrectedState.Corrected);

			var spectrumSciOverblack = spectrumAddSubtract.AddGloss(spectrumSceOverblack, 4);

			return CreateSciSceOverBlack(spectrumSci, spectrumSciOverblack, spectrumSce, spectrumSceOverblack,
					ColorQualitySpectrumOriginType.Artificial, InstrumentType.Wildcard, instrumentSerialNumber, aperture, colorQualityFilterType, gloss, surfaceTemperature,
					ambientTemperature, bandpassCorrectedState);
		}

		/// <summary>
		/// Creates a SciSceOverBlack measurement from a existing one. Source should be from a DB or from a CIE xml import.
		/// </summary>
		/// <param name="jobMeasurementDataSciSceOverBlack">The job measurement data sci sce overblack.</param>
		/// <returns>A new instance of JobMeasurementDataSciSceOverblack.</returns>
		public JobMeasurementDataSciSceOverblack CreateSciSceOverBlack(JobMeasurementDataSciSceOverblack jobMeasurementDataSciSceOverBlack)
		{
			NullCheck(jobMeasurementDataSciSceOverBlack, nameof(jobMeasurementDataSciSceOverBlack));

			return CreateSciSceOverBlack(
					Copy(jobMeasurementDataSciSceOverBlack.SpectralDataSci),
					Copy(jobMeasurementDataSciSceOverBlack.SpectralDataSciOverblack),
					Copy(jobMeasurementDataSciSceOverBlack.SpectralDataSce),
					Copy(jobMeasurementDataSciSceOverBlack.SpectralDataSceOverblack),
					jobMeasurementDataSciSceOverBlack.OriginType,
					jobMeasurementDataSciSceOverBlack.InstrumentType(),
					jobMeasurementDataSciSceOverBlack.InstrumentSerialNumber,
					jobMeasurementDataSciSceOverBlack.Aperture,
					jobMeasurementDataSciSceOverBlack.ColorQualityFilterType,
					jobMeasurementDataSciSceOverBlack.Gloss,
					new Temperature(jobMeasurementDataSciSceOverBlack.SurfaceTemperature, UserDefinedUnitDelegate()),
					new Temperature(jobMeasurementDataSciSceOverBlack.AmbientTemperature, UserDefinedUnitDelegate()),
					jobMeasurementDataSciSceOverBlack.BandpassCorrectedState
					);
		}

		/// <summary>
		/// Creates a new JobMeasurementDataSciSceOverblack based on the given SCI and SCE spectra measured overwhite and overblack and measurement conditions.
		/// </summary>
		/// <param name="spectralDataSci">The over-white specular included spectrum.</param>
		/// <param name="spectralDataSciOverBlack">The over-black specular included spectrum.</param>
		/// <param name="spectralDataSce">The over-white specular excluded spectrum.</param>
		/// <param name="spectralDataSceOverBlack">The over-black specular excluded spectrum.</param>
		/// <param name="spectrumOriginType">The origin type (measured, artificial or imported).</param>
		/// <param name="instrumentType">The instrument type (will be used to set data be the 2 fields TypeId and Supplier)</param>
		/// <param name="instrumentSerialNumber">The instrument serial number.</param>
		/// <param name="aperture">The aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="gloss">The measured gloss.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new JobMeasurementDataSciSceOverblack instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown when spectralDataSci or spectralDataSce or spectralDataSciOverBlack or spectralDataSceOverBlack are null.</exception>
		public JobMeasurementDataSciSceOverblack CreateSciSceOverBlack(double[] spectralDataSci, double[] spectralDataSciOverBlack, double[] spectralDataSce, double[] spectralDataSceOverBlack,
					ColorQualitySpectrumOriginType spectrumOriginType, InstrumentType instrumentType, string? instrumentSerialNumber, string aperture,
					ColorQualityFilterType colorQualityFilterType, double? gloss, Temperature surfaceTemperature, Temperature ambientTemperature,
					ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{

			ArgumentNullException.ThrowIfNull(spectralDataSci, nameof(spectralDataSci));
			ArgumentNullException.ThrowIfNull(spectralDataSce, nameof(spectralDataSce));
			ArgumentNullException.ThrowIfNull(spectralDataSciOverBlack, nameof(spectralDataSciOverBlack));
			ArgumentNullException.ThrowIfNull(spectralDataSceOverBlack, nameof(spectralDataSceOverBlack));

			var jobMeasurementDataSciSceOverBlack = EntityFactoryBase<JobMeasurementDataSciSceOverblack>.CreateT();
			var spectrumFormat = SetJobMeasurementDataSciSce(spectralDataSci, spectralDataSce, jobMeasurementDataSciSceOverBlack);
			SetJobMeasurementDataSciSceOverBlack(spectralDataSciOverBlack, spectralDataSceOverBlack, jobMeasurementDataSciSceOverBlack);
			var specularGeometryType = Spectrometer.Abstractions.Constants.SpecularGeometryType.D8SciSce;
			SetJobMeasurementBaseData(jobMeasurementDataSciSceOverBlack,
					specularGeometryType.GetGeometryType().ToColorQualityGeometryType(),
					specularGeometryType.GetSpecularType().ToColorQualitySpecularTypeEnum(),
					spectrumOriginType,
					spectrumFormat,
					instrumentType.InstrumentId,
					instrumentType.InstrumentSupplier,
					instrumentSerialNumber,
					aperture,
					colorQualityFilterType,
					bandpassCorrectedState);

			jobMeasurementDataSciSceOverBlack.Gloss = gloss;
			jobMeasurementDataSciSceOverBlack.SurfaceTemperature = surfaceTemperature?.GetValueInDbFormat();
			jobMeasurementDataSciSceOverBlack.AmbientTemperature = ambientTemperature?.GetValueInDbFormat();

			return jobMeasurementDataSciSceOverBlack;
		}


		/// <summary>
		///  Creates a MultiAngle <see cref="JobMeasurementDataMultiangle"/> with artificial spectrum data for
		/// the given color and multi-angle geometry type.
		/// </summary>
		/// <param name="color">The color.</param>
		/// <param name="stdIlluminant">Illuminant.</param>
		/// <param name="stdObserver">Observer.</param>
		/// <param name="geometryType">The geometry type.</param>
		/// <param name="spectrumFormat">The spectrum format.</param>
		/// <param name="instrumentSerialNumber">The instrument serial number.</param>
		/// <param name="aperture">The aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new <see cref="JobMeasurementDataMultiangle"/> instance to be populated with measurement data.</returns>
		/// <exception cref="ArgumentNullException">Thrown when color, stdIlluminant, stdObserver, geometryType, spectrumFormat are null.</exception>
		public JobMeasurementDataMultiangle CreateMultiAngleArtificial(IColorCoordLabCh color, StdIlluminant stdIlluminant, StdObserver stdObserver,
					ColorQualityGeometryType geometryType, ColorQualitySpectrumFormat spectrumFormat, string? instrumentSerialNumber, string aperture,
					ColorQualityFilterType colorQualityFilterType, Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			NullCheckS(color, nameof(color));
			NullCheckS(stdIlluminant, nameof(stdIlluminant));
			NullCheckS(stdObserver, nameof(stdObserver));
			NullCheckS(geometryType, nameof(geometryType));
			NullCheckS(spectrumFormat, nameof(spectrumFormat));

			var spectralDataList = CreateSpectralDataList(color, stdIlluminant, stdObserver, geometryType, spectrumFormat);

			return CreateMultiAngle(spectralDataList, geometryType, ColorQualitySpectrumOriginType.Artificial, InstrumentType.Wildcard,
						instrumentSerialNumber, aperture, colorQualityFilterType, surfaceTemperature, ambientTemperature, bandpassCorrectedState);
		}

		/// <summary>
		/// Creates a <see cref="JobMeasurementDataMultiangle"/> based on an existing one. Source should be from a DB or from a CIE xml import.
		/// </summary>
		/// <param name="jobMeasurementDataMultiAngle">The JobMeasurementDataMultiangle object to base the new one upon.</param>
		/// <returns>A new JobMeasurementDataMultiangle instance with the same values as the input.</returns>
		public JobMeasurementDataMultiangle CreateMultiAngle(JobMeasurementDataMultiangle jobMeasurementDataMultiAngle)
		{
			NullCheck(jobMeasurementDataMultiAngle, nameof(jobMeasurementDataMultiAngle));

			return CreateMultiAngle(
					Copy(jobMeasurementDataMultiAngle.SpectralDataMultiangle),
					jobMeasurementDataMultiAngle.GeometryType().ToColorQualityGeometryType(),
					jobMeasurementDataMultiAngle.OriginType,
					jobMeasurementDataMultiAngle.InstrumentType(),
					jobMeasurementDataMultiAngle.InstrumentSerialNumber,
					jobMeasurementDataMultiAngle.Aperture,
					jobMeasurementDataMultiAngle.ColorQualityFilterType,
					new Temperature(jobMeasurementDataMultiAngle.SurfaceTemperature, UserDefinedUnitDelegate()),
					new Temperature(jobMeasurementDataMultiAngle.AmbientTemperature, UserDefinedUnitDelegate()),
					jobMeasurementDataMultiAngle.BandpassCorrectedState);
		}

		/// <summary>
		/// Creates a new JobMeasurementDataMultiangle based on a list of multi-angle spectra and measurement information.
		/// </summary>
		/// <param name="spectralDataList">The list of multi-angle spectra.</param>
		/// <param name="geometryType">The geometry type.</param>
		/// <param name="spectrumOriginType">The origin type (measured, artificial or imported).</param>
		/// <param name="instrumentSerialNumber">The instrument serial number.</param>
		/// <param name="aperture">The aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="instrumentType">The instrument type (will be used to set data be the 2 fields TypeId and Supplier)</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new JobMeasurementDataMultiangle instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown when spectralDataList or geometryType or spectrumOriginType or instrumentType is null.</exception>
		private JobMeasurementDataMultiangle CreateMultiAngle(List<double[]> spectralDataList, ColorQualityGeometryType geometryType,
					ColorQualitySpectrumOriginType spectrumOriginType, InstrumentType instrumentType, string? instrumentSerialNumber, string aperture,
					ColorQualityFilterType colorQualityFilterType, Temperature surfaceTemperature, Temperature ambientTemperature,
					ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			ArgumentNullException.ThrowIfNull(spectralDataList, nameof(spectralDataList));
			ArgumentNullException.ThrowIfNull(geometryType, nameof(geometryType));
			ArgumentNullException.ThrowIfNull(spectrumOriginType, nameof(spectrumOriginType));
			ArgumentNullException.ThrowIfNull(instrumentType, nameof(instrumentType));
			var jobMeasurementDataMultiAngle = EntityFactoryBase<JobMeasurementDataMultiangle>.CreateT();
			var spectrumFormat = SetJobMeasurementDataMultiAngleOverWhite(spectralDataList, geometryType, jobMeasurementDataMultiAngle);

			// Multi-angle records take their specular type from the geometry's default instead of
			// from a caller.
			SetJobMeasurementBaseData(jobMeasurementDataMultiAngle, geometryType, geometryType.DefaultSpecularType, spectrumOriginType, spectrumFormat,
						instrumentType.InstrumentId, instrumentType.InstrumentSupplier, instrumentSerialNumber, aperture,
						colorQualityFilterType, bandpassCorrectedState);
			jobMeasurementDataMultiAngle.SurfaceTemperature = surfaceTemperature?.GetValueInDbFormat();
			jobMeasurementDataMultiAngle.AmbientTemperature = ambientTemperature?.GetValueInDbFormat();

			return jobMeasurementDataMultiAngle;
		}

		/// <summary>
		/// Creates a Multi-Angle overblack measurement including artificial spectralData.
		/// </summary>
		/// <param name="colorOverWhite">Color samle, measured at over-white</param>
		/// <param name="colorOverBlack">Color sample, measured at over-black</param>
		/// <param name="stdIlluminant">Illuminant.</param>
		/// <param name="stdObserver">Observer.</param>
		/// <param name="geometryType">Geometry type.</param>
		/// <param name="spectrumFormat">Format of the spectrum.</param>
		/// <param name="instrumentSerialNumber">Instrument serial number.</param>
		/// <param name="aperture">Aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new instance of <see cref="JobMeasurementDataMultiangleOverblack"/>.</returns>
		/// <exception cref="ArgumentNullException">Thrown when <paramref name="colorOverWhite"/> or <paramref name="colorOverBlack"/> or <paramref name="stdIlluminant"/> or <paramref name="stdObserver"/> or <paramref name="geometryType"/> or <paramref name="spectrumFormat"/> is <c>null</c>.</exception>
		public JobMeasurementDataMultiangleOverblack CreateMultiAngleOverBlackArtificial(IColorCoordLabCh colorOverWhite, IColorCoordLabCh colorOverBlack,
					StdIlluminant stdIlluminant, StdObserver stdObserver, ColorQualityGeometryType geometryType, ColorQualitySpectrumFormat spectrumFormat, string? instrumentSerialNumber, string aperture,
					ColorQualityFilterType colorQualityFilterType, Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			NullCheckS(colorOverWhite, nameof(colorOverWhite));
			NullCheckS(colorOverBlack, nameof(colorOverBlack));
			NullCheckS(stdIlluminant, nameof(stdIlluminant));
			NullCheckS(stdObserver, nameof(stdObserver));
			NullCheckS(geometryType, nameof(geometryType));
			NullCheckS(spectrumFormat, nameof(spectrumFormat));

			var spectrumListOverWhite = CreateSpectralDataList(colorOverWhite, stdIlluminant, stdObserver, geometryType, spectrumFormat);
			var spectrumListOverBlack = CreateSpectralDataList(colorOverBlack, stdIlluminant, stdObserver, geometryType, spectrumFormat);

			return CreateMultiAngleOverBlack(spectrumListOverWhite, spectrumListOverBlack, geometryType,
					ColorQualitySpectrumOriginType.Artificial, InstrumentType.Wildcard, instrumentSerialNumber, aperture,
					colorQualityFilterType, surfaceTemperature, ambientTemperature, bandpassCorrectedState);
		}

		/// <summary>
		/// Creates a <see cref="JobMeasurementDataMultiangleOverblack"/> based on an existing one. Source should be from a DB or from a CIE xml import.
		/// </summary>
		/// <param name="jobMeasurementDataMultiAngleOverBlack">The JobMeasurementDataMultiangleOverblack object to base the new one upon.</param>
		/// <returns>A new instance of <see cref="JobMeasurementDataMultiangleOverblack"/> with the same values as the input.</returns>
		public JobMeasurementDataMultiangleOverblack CreateMultiAngleOverBlack(JobMeasurementDataMultiangleOverblack jobMeasurementDataMultiAngleOverBlack)
		{
			NullCheck(jobMeasurementDataMultiAngleOverBlack, nameof(jobMeasurementDataMultiAngleOverBlack));

			return CreateMultiAngleOverBlack(
					Copy(jobMeasurementDataMultiAngleOverBlack.SpectralDataMultiangle),
					Copy(jobMeasurementDataMultiAngleOverBlack.SpectralDataMultiangleOverblack),
					jobMeasurementDataMultiAngleOverBlack.GeometryType().ToColorQualityGeometryType(),
					jobMeasurementDataMultiAngleOverBlack.OriginType,
					jobMeasurementDataMultiAngleOverBlack.InstrumentType(),
					jobMeasurementDataMultiAngleOverBlack.InstrumentSerialNumber,
					jobMeasurementDataMultiAngleOverBlack.Aperture,
					jobMeasurementDataMultiAngleOverBlack.ColorQualityFilterType,
					new Temperature(jobMeasurementDataMultiAngleOverBlack.SurfaceTemperature, UserDefinedUnitDelegate()),
					new Temperature(jobMeasurementDataMultiAngleOverBlack.AmbientTemperature, UserDefinedUnitDelegate()),
					jobMeasurementDataMultiAngleOverBlack.BandpassCorrectedState
					);
		}

		/// <summary>
		/// Creates a new <see cref="JobMeasurementDataMultiangleOverblack"/> based on a list of over-white multi-angle spectra, over-black multi-angle spectra, and measurement information.
		/// </summary>
		/// <param name="spectralDataListOverWhite">The list of over-white multi-angle spectra.</param>
		/// <param name="spectralDataListOverBlack">The list of over-black multi-angle spectra.</param>
		/// <param name="geometryType">The geometry type.</param>
		/// <param name="spectrumOriginType">The origin type (measured, artificial or imported).</param>
		/// <param name="instrumentType">The instrument type (will be used to set data be the 2 fields TypeId and Supplier)</param>
		/// <param name="instrumentSerialNumber">The instrument serial number.</param>
		/// <param name="aperture">The aperture.</param>
		/// <param name="colorQualityFilterType">Type of the filter.</param>
		/// <param name="surfaceTemperature">measured temperature at sample surface</param>
		/// <param name="ambientTemperature">measured environmental temperature</param>
		/// <param name="bandpassCorrectedState">Specifies the bandpass correction state of the measurement data.</param>
		/// <returns>A new <see cref="JobMeasurementDataMultiangleOverblack"/> instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown when spectralDataListOverWhite or spectralDataListOverBlack or geometryType or spectrumOriginType or instrumentType is null.</exception>
		private static JobMeasurementDataMultiangleOverblack CreateMultiAngleOverBlack(List<double[]> spectralDataListOverWhite, List<double[]> spectralDataListOverBlack,
					ColorQualityGeometryType geometryType, ColorQualitySpectrumOriginType spectrumOriginType, InstrumentType instrumentType, string? instrumentSerialNumber,
					string aperture, ColorQualityFilterType colorQualityFilterType, Temperature surfaceTemperature,
					Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			ArgumentNullException.ThrowIfNull(spectralDataListOverWhite, nameof(spectralDataListOverWhite));
			ArgumentNullException.ThrowIfNull(spectralDataListOverBlack, nameof(spectralDataListOverBlack));
			ArgumentNullException.ThrowIfNull(geometryType, nameof(geometryType));
			ArgumentNullException.ThrowIfNull(spectrumOriginType, nameof(spectrumOriginType));
			ArgumentNullException.ThrowIfNull(instrumentType, nameof(instrumentType));

			var jobMeasurementDataMultiAngleOverBlack = EntityFactoryBase<JobMeasurementDataMultiangleOverblack>.CreateT();
			var spectrumFormatOverWhite = SetJobMeasurementDataMultiAngleOverWhite(spectralDataListOverWhite, geometryType, jobMeasurementDataMultiAngleOverBlack);
			// Both lists are assigned to the record before the format comparison, so a mismatch
			// throws after the record has already been filled; the record is then discarded.
			var spectrumFormatOverBlack = SetJobMeasurementDataMultiAngleOverBlack(spectralDataListOverBlack, geometryType, jobMeasurementDataMultiAngleOverBlack);
			// Each list is first checked for its own angle count and uniform format; this check
			// then requires both lists to share one format, since only the over-white format is
			// stored.
			if (spectrumFormatOverWhite != spectrumFormatOverBlack)
			{
				throw new InvalidOperationException($"Unequal OverWhite and OverBlack spectra, '{spectrumFormatOverWhite}' vs. '{spectrumFormatOverBlack}'.");
			}

			SetJobMeasurementBaseData(jobMeasurementDataMultiAngleOverBlack, geometryType, geometryType.DefaultSpecularType, spectrumOriginType,
						spectrumFormatOverWhite, instrumentType.InstrumentId, instrumentType.InstrumentSupplier, instrumentSerialNumber, aperture,
						colorQualityFilterType, bandpassCorrectedState);
			jobMeasurementDataMultiAngleOverBlack.SurfaceTemperature = surfaceTemperature?.GetValueInDbFormat();
			jobMeasurementDataMultiAngleOverBlack.AmbientTemperature = ambientTemperature?.GetValueInDbFormat();

			return jobMeasurementDataMultiAngleOverBlack;
		}

		private List<double[]> CreateSpectralDataList(IColorCoordLabCh color, StdIlluminant stdIlluminant, StdObserver stdObserver, ColorQualityGeometryType geometryType, ColorQualitySpectrumFormat spectrumFormat)
		{
			ArgumentNullException.ThrowIfNull(geometryType, nameof(geometryType));

			// The number of spectra follows the geometry, so the list passes the angle-count check
			// in CheckMultiAngleSpectrumFormats.
			var numberOfAngles = geometryType.NumberOfAngles;
			var list = new List<double[]>(numberOfAngles);
			for (var i = 0; i < numberOfAngles; i++)
			{
				// Each angle gets the same a and b but an L lowered by 0.05 per angle index, so
				// the artificial angles differ slightly instead of being identical; with L = 50
				// and three angles, the L values are 50.00, 49.95 and 49.90.
				const double stepLab = 0.05;
				var labCh = colorCoordinateCalculator.LabChFromLab(color.L - (i * stepLab), color.a, color.b);

				var spectrum = spectrumCalculator.GetArtificialSpectrum(labCh, stdIlluminant, stdObserver, spectrumFormat.ToSpectrumFormat(),
						BandpassCorrectedState.Corrected);
				list.Add(spectrum);
			}
			return list;
		}

		private static ColorQualitySpectrumFormat SetJobMeasurementDataMultiAngleOverWhite(List<double[]> spectralDataList, ColorQualityGeometryType geometryType, JobMeasurementDataMultiangle rmdMultiAngle)
		{
			var spectrumFormat = CheckMultiAngleSpectrumFormats(spectralDataList, geometryType);
			rmdMultiAngle.SpectralDataMultiangle = spectralDataList;

			return spectrumFormat;
		}

		private static ColorQualitySpectrumFormat SetJobMeasurementDataMultiAngleOverBlack(List<double[]> spectralDataList, ColorQualityGeometryType geometryType, JobMeasurementDataMultiangleOverblack rmdMultiAngleOverBlack)
		{
			var spectrumFormat = CheckMultiAngleSpectrumFormats(spectralDataList, geometryType);
			rmdMultiAngleOverBlack.SpectralDataMultiangleOverblack = spectralDataList;

			return spectrumFormat;
		}



		private static ColorQualitySpectrumFormat CheckMultiAngleSpectrumFormats(IReadOnlyCollection<double[]> spectralDataList, ColorQualityGeometryType geometryType)
		{
			ArgumentNullException.ThrowIfNull(geometryType, nameof(geometryType));

			if (geometryType.Equals(ColorQualityGeometryType.GEOMETRY_D8_SCI_SCE))
			{
				throw new InvalidOperationException("Unsupported geometry type (" + geometryType.Code + ").");
			}
			// The first condition is always true at this point because the D8 SCI/SCE geometry has
			// already been rejected, so only the count check has any effect.
			if (!geometryType.Equals(ColorQualityGeometryType.GEOMETRY_D8_SCI_SCE) && spectralDataList.Count != geometryType.NumberOfAngles)
			{
				throw new InvalidOperationException($"Number of angles ({geometryType.NumberOfAngles}) does not match geometry type ({spectralDataList.Count}).");
			}

			// The first spectrum fixes the expected format and every later one must match it; with
			// an empty list the loop never runs and null is returned as the format.
			ColorQualitySpectrumFormat? first = null;
			foreach (var spectralData in spectralDataList)
			{
				NullCheckS(spectralData, nameof(spectralData));
				var thisSpectrumFormat = ColorQualitySpectrumFormat.GetSpectrumFormatByValuesCount(spectralData.Length);
				if (first == null)
				{
					first = thisSpectrumFormat;
				}
				// Formats are compared by the value count of each array, so two spectra of
				// different lengths count as mixed formats even if both lengths are valid.
				if (thisSpectrumFormat != first)
				{
					throw new InvalidOperationException($"Mixing of SpectrumFormat. Expected '{first}' but was '{thisSpectrumFormat}'");
				}
			}

			// The returned format becomes the format stored on the record, so it reflects every
			// spectrum in the list, not only the first.
			return first;
		}

		private static void TakeOverSpectrumConditionPart(AbstractJobMeasurementData jobMeasurementData, CQSpectrumCondition spectrumCondition)
		{
			ArgumentNullException.ThrowIfNull(spectrumCondition, nameof(spectrumCondition));
			SetJobMeasurementBaseData(
				jobMeasurementData,
				spectrumCondition.GetSpecularGeometryType().GetGeometryType().ToColorQualityGeometryType(),
				spectrumCondition.GetSpecularGeometryType().GetSpecularType().ToColorQualitySpecularTypeEnum(),
				spectrumCondition.GetSpectrumOriginType().ToColorQualitySpectrumOriginType(),
				spectrumCondition.GetSpectrumFormat().ToColorQualitySpectrumFormat(),
				spectrumCondition.GetInstrumentType()?.InstrumentId,
				spectrumCondition.GetInstrumentSupplier(),
				spectrumCondition.InstrumentSerialNumber,
				spectrumCondition.Aperture,
				spectrumCondition.GetFilterTypeCombined().ToColorQualityFilterType(),
				spectrumCondition.BandpassCorrectedState);
		}

		private static void SetJobMeasurementBaseData(AbstractJobMeasurementData thisJobMeasurementData, ColorQualityGeometryType geometryType,
					ColorQualitySpecularTypeEnum specularType, ColorQualitySpectrumOriginType spectrumOriginType, ColorQualitySpectrumFormat spectrumFormat, string? dataInstrumentTypeId, string dataInstrumentSupplier,
					string? dataInstrumentSerialNumber, string? aperture, ColorQualityFilterType filterType, ColorQualityBandpassCorrectedState? bandpassCorrectedState)
		{
			ArgumentNullException.ThrowIfNull(geometryType, nameof(geometryType));
			// D8 geometry needs a specular type; the combination of D8 with NONE is rejected
			// before any field of the record is set.
			if (ColorQualityGeometryType.GEOMETRY_D8.Equals(geometryType) && specularType == ColorQualitySpecularTypeEnum.Na)
			{
				throw new IncompatibleGeometryException($"{geometryType.Code} {specularType}");
			}

			thisJobMeasurementData.Geometry = geometryType.Code;
			thisJobMeasurementData.SpecularTypeEnum = specularType;
			thisJobMeasurementData.OriginType = spectrumOriginType;
			thisJobMeasurementData.InstrumentTypeId = dataInstrumentTypeId;
			thisJobMeasurementData.InstrumentSupplier = dataInstrumentSupplier;
			thisJobMeasurementData.InstrumentSerialNumber = dataInstrumentSerialNumber;

			// A null format, as used for empty records, leaves SpectrumFormatEnum null instead of
			// throwing.
			thisJobMeasurementData.SpectrumFormatEnum = spectrumFormat?.Enum;

			thisJobMeasurementData.Aperture = aperture;
			// A missing filter type falls back to the default filter, so the stored record always
			// has a filter type.
			filterType ??= ColorQualityFilterType.Default();
			thisJobMeasurementData.ColorQualityFilterType = filterType;
			thisJobMeasurementData.BandpassCorrectedState = bandpassCorrectedState;
		}

		private static ColorQualitySpectrumFormat SetJobMeasurementDataSciSce(double[] spectralDataSci, double[] spectralDataSce, JobMeasurementDataSciSce jobMeasurementDataSciSce)
		{
			NullCheckS(spectralDataSci, nameof(spectralDataSci));
			NullCheckS(spectralDataSce, nameof(spectralDataSce));

			var spectrumFormat = ColorQualitySpectrumFormat.GetSpectrumFormatByValuesCount(spectralDataSci.Length);
			var spectrumFormatSce = ColorQualitySpectrumFormat.GetSpectrumFormatByValuesCount(spectralDataSce.Length);
			if (spectrumFormat != spectrumFormatSce)
			{
				throw new ArgumentException($"Incompatible SpectrumFormat for '{(nameof(spectralDataSci))}' ({spectrumFormat}) and '{nameof(spectralDataSce)}' ({spectrumFormatSce}).");
			}

			var returnValue = spectrumFormat;

			jobMeasurementDataSciSce.SpectralDataSci = spectralDataSci;
			jobMeasurementDataSciSce.SpectralDataSce = spectralDataSce;
			return returnValue;
		}

		private static void SetJobMeasurementDataSciSceOverBlack(double[] spectralDataSciOverBlack, double[] spectralDataSceOverBlack,
				JobMeasurementDataSciSceOverblack jobMeasurementDataSciSceOverBlack)
		{
			NullCheckS(spectralDataSciOverBlack, nameof(spectralDataSciOverBlack));
			NullCheckS(spectralDataSceOverBlack, nameof(spectralDataSceOverBlack));

			// The over-black pair is checked against each other only, not against the over-white
			// SCI/SCE format stored on the record.
			var spectrumFormatSciOverBlack = Spectrometer.Abstractions.Constants.SpectrumFormat.GetColibriSpectrumFormat(spectralDataSciOverBlack.Length);
			var spectrumFormatSceOverBlack = Spectrometer.Abstractions.Constants.SpectrumFormat.GetColibriSpectrumFormat(spectralDataSceOverBlack.Length);

			// Mismatched lengths throw ArgumentException here, before the record's base data is
			// set, so no partly filled record is returned.
			if (spectrumFormatSciOverBlack != spectrumFormatSceOverBlack)
			{
				throw new ArgumentException($"Incompatible SpectrumFormat for '{nameof(spectralDataSciOverBlack)}' ({spectrumFormatSciOverBlack}) and '{nameof(spectralDataSceOverBlack)}' ({spectrumFormatSceOverBlack}).");
			}

			jobMeasurementDataSciSceOverBlack.SpectralDataSciOverblack = spectralDataSciOverBlack;
			jobMeasurementDataSciSceOverBlack.SpectralDataSceOverblack = spectralDataSceOverBlack;
		}

		/// <summary>
		/// Produces a separate array of the same length, so later writes to either array do not
		/// affect the other.
		/// </summary>
		private static double[] Copy(double[] input)
		{
			NullCheckS(input, nameof(input));
			var target = new double[input.Length];
			Array.Copy(input, target, input.Length);

			return target;
		}

		/// <summary>
		/// Each inner array is copied as well, so the new list shares no spectrum arrays with the
		/// input list.
		/// </summary>
		private static List<double[]> Copy(List<double[]> input)
		{
			NullCheckS(input, nameof(input));
			var target = new List<double[]>(input.Count);
			foreach (var item in input)
			{
				target.Add(Copy(item));
			}
			return target;
		}

		#endregion factory methods
	}
