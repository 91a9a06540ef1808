using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DomainMethods.SampleAggregate;

public static class MeasurementExtensions
{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ArgumentsStyleOther")]
		public static IColorCoordLabCh? TryGetLabChFromDefaultSpectrum(this Measurement measurement,
				IColorCoordinateCalculator colorCoordinateCalculator, IColibriStatusPoco selratiaStatusPoco)
		{
				// A null measurement, a missing spectrum or missing spectral data gives null
				// rather than an exception.
				var spectrum = measurement?.GetDefaultSpectrum();
				if(spectrum?.SpectralData == null || spectrum.SpectrumCondition == null)
						return null;

				// These checks run only after a usable spectrum is found, so a measurement with no
				// data never throws here.
				ArgumentNullException.ThrowIfNull(selratiaStatusPoco.DefaultStdIlluminant, nameof(selratiaStatusPoco.DefaultStdIlluminant));
				ArgumentNullException.ThrowIfNull(selratiaStatusPoco.DefaultStdObserver, nameof(selratiaStatusPoco.DefaultStdObserver));
				return colorCoordinateCalculator.LabChFromSpectrum(
						spectrum.SpectralData,
						selratiaStatusPoco.DefaultStdIlluminant,
						selratiaStatusPoco.DefaultStdObserver,
						spectrum.SpectrumCondition.GetBandpassCorrectedState());
		}

		/// <summary>
		/// Gets the slots from the measurement's spectrum condition.
		/// </summary>
		[Obsolete("TODO: This does not work, Slots are not loaded in SampleRepository!")]
		public static IList<Slot> Slots(this Measurement measurement) =>
				(measurement?.SpectrumCondition() as SpectrumCondition)?.Slots ?? new ManualTrackingCollection<Slot>();

		/// <summary>
		/// Gets the spectrum condition from the first measurement and logs an error unless all spectra share the same spectrum condition.
		/// </summary>
		public static IReadonlyCommonSpectrumConditionWithOid? SpectrumCondition(this IReadonlyMeasurement measurement)
		{
				// The logger may be null when no object factory is registered; the overload then
				// checks without logging.
				var log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(MeasurementExtensions));
				return measurement.SpectrumCondition(log);
		}

		/// <summary>
		/// Gets the spectrum condition from the first measurement and logs an error unless all spectra share the same spectrum condition.
		/// </summary>
		public static IReadonlyCommonSpectrumConditionWithOid? SpectrumCondition(this IReadonlyMeasurement measurement, IColibriLogger? log)
		{
				var commonSC = measurement?.GetSpectrumCondition();
				if(commonSC == null)
				{
						log?.ErrorFormat("Measurement {0}: cannot get spectrum condition", measurement?.GetOid());
						// Returns null after logging, so callers must handle a missing condition.
						return commonSC;
				}

				// Only concrete Measurement objects expose their spectra, so other
				// IReadonlyMeasurement types get no consistency check.
				if(measurement is Measurement m)
				{
						// Make sure all spectrum conditions are identical between now i.e. preferably load spectrum condition on spectrum and not measure.
						foreach(var s in m.SpectraOverWhite)
						{
								if(s.SpectrumCondition == null)
								{
										log?.ErrorFormat("Over white spectrum sequence {0} in measurement {1}: s.SpectrumCondition is null",
												s.Sequence, m.Oid);
								}
								else if(s.SpectrumCondition.Oid != commonSC.Oid)
								{
										log?.ErrorFormat("Over white spectrum sequence {0} in measurement {1}: not all spectrum conditions are identical. Expected all to be {2} but found: {3}",
												s.Sequence, m.Oid, commonSC.Oid, s.SpectrumCondition.Oid);
								}

								if(s.OverblackSpectrum != null)
								{
										if(s.OverblackSpectrum.SpectrumCondition == null)
										{
												log?.ErrorFormat("Over black spectrum sequence {0} in measurement {1}: s.OverBlackSpectrum.SpectrumCondition is null",
														s.Sequence, m.Oid);
										}
										else if(s.OverblackSpectrum.SpectrumCondition?.Oid != commonSC.Oid)
										{
												log?.ErrorFormat("Over black spectrum sequence {0} in measurement {1}: not all spectrum conditions are identical. Expected all to be {2} but found: {3}",
														s.Sequence, m.Oid, commonSC.Oid, s.OverblackSpectrum?.SpectrumCondition?.Oid);
										}
								}
						}
				}

				return commonSC;
		}

		/// <summary>
		/// Calculate the CIE Lab ΔE2000 color difference between measurement and overblack measurement. Such that an opaque sample
		/// that have a high contrast ratio will have contrast = 0.
		/// </summary>
		public static double? CalculateContrast(this Measurement measurement,
				IColorCoordinateCalculator colorCoordinateCalculator,
				IColorDifferenceCalculator colorDifferenceCalculator) =>
				CalculateContrast(measurement.GetDefaultSpectrum(), colorCoordinateCalculator, colorDifferenceCalculator);

		/// <summary>
		/// Returns null unless an over-black reading exists. Both readings use the light for the
		/// over-white spectrum and its bandpass state, so only the spectral data differs. An opaque
		/// sample gives nearly equal Lab values, so ΔE is close to 0.
		/// </summary>
		private static double? CalculateContrast(OverwhiteSpectrum? overwhiteSpectrum, IColorCoordinateCalculator colorCoordinateCalculator,
				IColorDifferenceCalculator colorDifferenceCalculator)
		{
				if(overwhiteSpectrum?.OverblackSpectrum != null)
				{
						var light = colorCoordinateCalculator.GetGlobalLight(overwhiteSpectrum);
						var colorOverWhite = colorCoordinateCalculator.LabChFromSpectrum(overwhiteSpectrum.SpectralData!,
								light.StdIlluminant!, light.StdObserver!,
								overwhiteSpectrum.SpectrumCondition!.GetBandpassCorrectedState());
						var colorOverBlack = colorCoordinateCalculator.LabChFromSpectrum(overwhiteSpectrum.OverblackSpectrum.SpectralData!,
								light.StdIlluminant!, light.StdObserver!,
								overwhiteSpectrum.SpectrumCondition!.GetBandpassCorrectedState());

						return colorDifferenceCalculator.DeltaLabCH(colorOverWhite, colorOverBlack).DeltaE;
				}

				return null;
		}

		/// <summary>
		/// Calculate the RGB color preview for this sample.
		/// </summary>
		public static string CalculateColorPreview(this Measurement measurement, IColorCoordinateCalculator colorCoordinateCalculator)
		{
				// Without over-white spectra there is no light to look up, so an empty preview is
				// returned.
				if(measurement.SpectraOverWhite.Count == 0)
						return "";

				// The light comes from the first over-white spectrum, whatever its geometry.
				var light = colorCoordinateCalculator.GetGlobalLight(measurement.SpectraOverWhite[0]);
				var illAndObs = StdIlluminantObserver.TryFromIllAndObs(light.StdIlluminant!, light.StdObserver!);
				// Bandpass state is taken from the measurement's spectrum condition, as
				// AbstractSample.GetBandpassCorrectedState does.
				var bandpassCorrected = measurement.GetSpectrumCondition()?.GetBandpassCorrectedState() ?? default(BandpassCorrectedState);
				return colorCoordinateCalculator.ColorPreview(measurement, illAndObs, bandpassCorrected);
		}

		/// <summary>
		/// Gets the result spectrum (over white from over white spectra) to create a colour swatch for this sample.
		/// </summary>
		public static OverwhiteSpectrum? GetDefaultSpectrum(this Measurement? measurement)
		{
				// Returns null for a missing or empty measurement, so GetDefaultSpectrumCondition
				// is never reached with an empty list.
				if(measurement == null || measurement.SpectraOverWhite.Count == 0)
						return null;

				// The geometry of the first spectrum's condition sets which sequence counts as the
				// default. The result can still be null if no spectrum has that sequence.
				var geometryType = GeometryType.GetGeometryType(measurement.GetDefaultSpectrumCondition().Geometry);
				return measurement.GetSpectrum(geometryType);
		}

		/// <summary>
		/// Gets the spectrum condition from first over white spectrum in measurement.
		/// </summary>
		public static SpectrumCondition GetDefaultSpectrumCondition(this Measurement measurement)
		{
				// Indexing throws on an empty list, and the condition itself may be null despite
				// the non-null return type.
				return measurement.SpectraOverWhite[0].SpectrumCondition!;
		}

		/// <summary>
		/// The specified spectrum, or <c>null</c> if none exists for this measurement.
		/// </summary>
		public static OverwhiteSpectrum? GetSpectrum(this Measurement measurement, GeometryType geometry)
		{
				// Returns the first spectrum whose Sequence matches; any later duplicates are
				// ignored.
				var defaultSequence = geometry.DefaultSequence;
				foreach(var s in measurement.SpectraOverWhite)
				{
						if(s.Sequence == defaultSequence)
								return s;
				}

				return null;
		}

		/// <summary>
		/// Number of over white spectras in measurement.
		/// </summary>
		public static int NumberOfOverWhiteSpectras(this Measurement measurement) => 
				measurement.SpectraOverWhite.Count;

		/// <summary>
		/// Number of over black spectras in measurement.
		/// </summary>
		public static int NumberOfOverBlackSpectras(this Measurement measurement) => 
				measurement.SpectraOverWhite.Count(sow => sow.OverblackSpectrum != null);
}
