/*
 * Computes a flop index for one job measurement and wraps it in a compound result, recalculated
 * from the measurement and illuminant/observer attributes. CalculateValue hands both inputs to
 * FlopIndex. FlopIndex reads the multi-angle data and picks the spectrum for each aspecular angle
 * the geometry needs. It turns each spectrum into Lab/LCh values under the current
 * illuminant/observer and feeds them to one of two injected index calculators.
 * GetMeasurementConditions builds the conditions that travel with each spectrum. Data that is not
 * multi-angle, or a geometry outside the four handled ones, yields NaN instead of an error.
 */
using System;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using BandpassCorrectedState = Selratia.Compute.Abstractions.Enums.BandpassCorrectedState;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.MultiAngle;

/// <summary>
/// Flop index for multi-angle measurements. The formula is chosen by the instrument geometry:
/// circular geometries use two angles and the Konica Minolta method, planar geometries use three
/// angles and the DuPont/AlraLio method.
/// </summary>
public class AttrFlopIndex : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	/// <summary>
	/// Injected calculators: the two index calculators consume Lab/LCh values, while
	/// coordinateCalculator produces those values from spectra.
	/// </summary>
	private readonly IFlopIndexDuPontAlraLioCalculator duPontAlraLioCalculator;

	private readonly IFlopIndexKonicaMinoltaCalculator konicaMinoltaCalculator;

	private readonly ICieCoordinateCalculator coordinateCalculator;

	/// <summary>
	/// Assigned in InitDependencies and null before it runs, which is why CalculateValue reads
	/// these fields with ?.
	/// </summary>
	private AttrJobMeas attrJobMeas;

	private AttrIlluminantObserver attrIlluminantObserver;

	public AttrFlopIndex(IFlopIndexDuPontAlraLioCalculator flopIndexDuPontAlraLioCalculator, IFlopIndexKonicaMinoltaCalculator flopIndexKonicaMinoltaCalculator, ICieCoordinateCalculator cieCoordinateCalculator)
	{
		duPontAlraLioCalculator = flopIndexDuPontAlraLioCalculator;
		konicaMinoltaCalculator = flopIndexKonicaMinoltaCalculator;
		coordinateCalculator = cieCoordinateCalculator;
	}

	/// <summary>
	/// Takes the shared measurement and illuminant/observer attributes from the context and
	/// registers both as dependencies, so a change in either leads to a new value.
	/// </summary>
	protected override void InitDependencies()
	{
		attrJobMeas = base.Context.GetOrCreateAttribute<AttrJobMeas>();
		attrIlluminantObserver = base.Context.GetOrCreateAttribute<AttrIlluminantObserver>();
		WatchDependencyChanges(attrJobMeas);
		WatchDependencyChanges(attrIlluminantObserver);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		var jobMeasurement = attrJobMeas?.Value;
		var illuminantObserver = attrIlluminantObserver?.Value;
		if (jobMeasurement == null || illuminantObserver == null)
		{
			// An empty compound result, not NaN, marks "no inputs yet".
			return new AttrResultCompoundDouble();
		}
		// FlopIndex may return NaN for unsupported data; CalcDoubleResultCompound wraps that NaN
		// like any other number.
		var value = FlopIndex(jobMeasurement, illuminantObserver);
		return CalcDoubleResultCompound(value);
	}

	private double FlopIndex(JobMeasurement measurement, IlluminantObserver illuminantObserver)
	{
		// CalculateValue has already excluded a null measurement, so reaching this throw means the
		// measurement exists but holds no data; nothing here catches the exception.
		if (measurement?.GetDataAs<AbstractJobMeasurementData>() == null)
		{
			throw new ArgumentNullException("measurement", "no measurement or data");
		}
		// Data of another kind returns null here, and the index is then NaN.
		var dataMultiangle = measurement.GetDataAs<JobMeasurementDataMultiangle>();
		if (dataMultiangle == null)
		{
			return double.NaN;
		}
		// Converted once and reused, so every angle's conditions carry the same bandpass state.
		var bandpassCorrectedState = dataMultiangle.BandpassCorrectedState.ConvertToCompute();
		var specularGeometryType = dataMultiangle.GetSpecularGeometryType();
		if (specularGeometryType == SpecularGeometryType.Ma3Circular || specularGeometryType == SpecularGeometryType.Ma4Circular)
		{
			// Each numeric angle must match the AspecularAngleEnum passed with the same spectrum
			// below (25 with A25, 75 with A75); otherwise the conditions would describe a
			// different angle from the spectrum they accompany.
			var sequenceFromAspecularAngle = specularGeometryType.GetGeometryType().GetSequenceFromAspecularAngle(25);
			var sequenceFromAspecularAngle2 = specularGeometryType.GetGeometryType().GetSequenceFromAspecularAngle(75);
			var spectralDataBySequence = dataMultiangle.GetSpectralDataBySequence(sequenceFromAspecularAngle);
			var spectralDataBySequence2 = dataMultiangle.GetSpectralDataBySequence(sequenceFromAspecularAngle2);
			var labChDto = coordinateCalculator.LabChFromSpectrum(new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(spectralDataBySequence), GetMeasurementConditions(specularGeometryType, AspecularAngleEnum.A25, bandpassCorrectedState)), illuminantObserver);
			var labChDto2 = coordinateCalculator.LabChFromSpectrum(new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(spectralDataBySequence2), GetMeasurementConditions(specularGeometryType, AspecularAngleEnum.A75, bandpassCorrectedState)), illuminantObserver);
			// Argument order matters: the 25° values come first and the 75° values second.
			return konicaMinoltaCalculator.Calculate(labChDto, labChDto2);
		}
		if (specularGeometryType == SpecularGeometryType.Ma5Planar || specularGeometryType == SpecularGeometryType.Ma6Planar)
		{
			// Same rule as the circular branch: 15, 45 and 110 pair with A15, A45 and A110.
			var sequenceFromAspecularAngle3 = specularGeometryType.GetGeometryType().GetSequenceFromAspecularAngle(15);
			var sequenceFromAspecularAngle4 = specularGeometryType.GetGeometryType().GetSequenceFromAspecularAngle(45);
			var sequenceFromAspecularAngle5 = specularGeometryType.GetGeometryType().GetSequenceFromAspecularAngle(110);
			var spectralDataBySequence3 = dataMultiangle.GetSpectralDataBySequence(sequenceFromAspecularAngle3);
			var spectralDataBySequence4 = dataMultiangle.GetSpectralDataBySequence(sequenceFromAspecularAngle4);
			var spectralDataBySequence5 = dataMultiangle.GetSpectralDataBySequence(sequenceFromAspecularAngle5);
			var labChDto3 = coordinateCalculator.LabChFromSpectrum(new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(spectralDataBySequence3), GetMeasurementConditions(specularGeometryType, AspecularAngleEnum.A15, bandpassCorrectedState)), illuminantObserver);
			var labChDto4 = coordinateCalculator.LabChFromSpectrum(new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(spectralDataBySequence4), GetMeasurementConditions(specularGeometryType, AspecularAngleEnum.A45, bandpassCorrectedState)), illuminantObserver);
			var labChDto5 = coordinateCalculator.LabChFromSpectrum(new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(spectralDataBySequence5), GetMeasurementConditions(specularGeometryType, AspecularAngleEnum.A110, bandpassCorrectedState)), illuminantObserver);
			// The values are passed in ascending angle order: 15°, 45°, 110°.
			return duPontAlraLioCalculator.Calculate(labChDto3, labChDto4, labChDto5);
		}
		// Reached by any geometry not listed in the two branches.
		return double.NaN;
	}

	/// <summary>
	/// Only the geometry, the angle and the bandpass state vary between calls. Spectrum type
	/// (reflectance), illumination (M0), spectrometer model and the empty string are fixed. Each
	/// call creates a new, empty processing dictionary, so no two spectra share one.
	/// </summary>
	private static MeasurementConditionsDto GetMeasurementConditions(SpecularGeometryType geometryType, AspecularAngleEnum aspecularAngleEnum, BandpassCorrectedState bandpassCorrected)
	{
		return new MeasurementConditionsDto(SpectrumTypeEnum.Reflectance, ColorQualitySpecularGeometryTypeExtensions.ToCompute(geometryType.ToColorQualitySpecularGeometryType()), MeasIlluminationTypeEnum.M0, aspecularAngleEnum, SpectrometerModelEnum.AlraLioCi7810, "", bandpassCorrected, new System.Collections.Generic.Dictionary<SpectrumProcessingTypeEnum, object>());
	}
}
