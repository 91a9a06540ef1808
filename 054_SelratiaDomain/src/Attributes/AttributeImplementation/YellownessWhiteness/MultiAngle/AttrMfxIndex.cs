/*
 * Computes an MFX index from a job measurement taken with d/8 geometry that holds both
 * specular-included and specular-excluded spectra. CalculateValue reads the measurement attribute.
 * MfxIndex checks the data and builds two spectrum DTOs, and GetMeasurementConditions supplies the
 * fixed conditions attached to each. The calculator then receives the SCI spectrum first and the
 * SCE spectrum second.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Constants;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using BandpassCorrectedState = Selratia.Compute.Abstractions.Enums.BandpassCorrectedState;
using MeasGeometryTypeEnum = Selratia.Compute.Abstractions.Enums.MeasGeometryTypeEnum;


namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.MultiAngle;

public class AttrMfxIndex : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{

    private readonly IMfxIndexCalculator _mfxIndexCalculator;
    private AttrJobMeas? attrMeas;

    public AttrMfxIndex(IMfxIndexCalculator mfxIndexCalculator)
    {
        _mfxIndexCalculator = mfxIndexCalculator;
    }

    #region  ---core---
    protected override void InitDependencies()
    {
        attrMeas = Context.GetOrCreateAttribute<AttrJobMeas>();
        WatchDependencyChanges(attrMeas);
    }
    
    protected override AttrResultCompoundDouble CalculateValue()
    {
        var measurement = attrMeas?.Value;
        // With no measurement, an empty result is returned. Otherwise the number from MfxIndex,
        // which may be NaN, is wrapped by CalcDoubleResultCompound.
        if (measurement == null) return new AttrResultCompoundDouble();
        var value = MfxIndex(measurement);
        return CalcDoubleResultCompound(value);
    }
    #endregion

    private double MfxIndex(JobMeasurement measurement)
    {
        var jobMeasurementData = measurement?.GetDataAs<AbstractJobMeasurementData>();
        // Data that cannot be read as AbstractJobMeasurementData is treated as an error and
        // throws, whereas the checks below return NaN instead.
        if (jobMeasurementData == null) throw new ArgumentNullException(nameof(measurement), "no measurement or data");

        var jobMeasurementDataSciSce = measurement.GetDataAs<JobMeasurementDataSciSce>();

        // Data that is not of the SCI/SCE kind, or whose specular geometry is not D8SciSce, gives
        // NaN, because both spectra are read below.
        if (jobMeasurementDataSciSce == null) return double.NaN;

        if (jobMeasurementDataSciSce.GetSpecularGeometryType() != SpecularGeometryType.D8SciSce) return double.NaN;

        // SPIN spectra become the SCI input and SPEX spectra the SCE input. Each specular type is
        // converted to the color quality enum before the lookup.
        var abs25SpinSpectra_l =
            jobMeasurementDataSciSce.GetSpectralDataBySpecularType(SpecularType.SPIN.ToColorQualitySpecularTypeEnum());
        var abs15ExSpectra_l =
            jobMeasurementDataSciSce.GetSpectralDataBySpecularType(SpecularType.SPEX.ToColorQualitySpecularTypeEnum());
        // The stored bandpass correction state is carried into both measurement conditions, so the
        // two spectra are described the same way.
        var bandpassCorrectedDataState = jobMeasurementDataSciSce.BandpassCorrectedState.ConvertToCompute();

        var iIib25SpinSpectrumDto = new SpectrumDto(
            LegacySpectrumConverter.ConvertSpectrum(abs25SpinSpectra_l!),
            GetMeasurementConditions(MeasGeometryTypeEnum.D8Sci, bandpassCorrectedDataState)
        );

        var iIib15SpinSpectrumDto = new SpectrumDto(
            LegacySpectrumConverter.ConvertSpectrum(abs15ExSpectra_l!),
            GetMeasurementConditions(MeasGeometryTypeEnum.D8Sce, bandpassCorrectedDataState)
        );

        var mfxIndexDto = _mfxIndexCalculator.Calculate(iIib25SpinSpectrumDto, iIib15SpinSpectrumDto);

        return mfxIndexDto;
    }

    /// <summary>
    /// Builds the conditions for one spectrum: reflectance, M0 illumination, a diffuse aspecular
    /// angle, an unknown spectrometer model, an empty string field and no processing entries. Only
    /// the geometry and the bandpass state differ between the two calls.
    /// </summary>
    private static MeasurementConditionsDto GetMeasurementConditions(MeasGeometryTypeEnum measGeometryTypeEnum,
        BandpassCorrectedState bandpassCorrected)
    {
        return new MeasurementConditionsDto(
            SpectrumTypeEnum.Reflectance,
            measGeometryTypeEnum,
            MeasIlluminationTypeEnum.M0,
            AspecularAngleEnum.Diffuse,
            SpectrometerModelEnum.Unknown,
            "",
            bandpassCorrected,
            new Dictionary<SpectrumProcessingTypeEnum, object>()
        );
    }
}
