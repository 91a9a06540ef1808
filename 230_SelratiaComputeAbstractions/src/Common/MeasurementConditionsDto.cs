/*
 * Immutable description of how a spectrum was measured: spectrum type, geometry, illumination,
 * aspecular angle, instrument, bandpass state and applied processing. The constructor is also the
 * one Newtonsoft.Json uses to deserialize. It assigns every property and then runs
 * MeasurementConditionsDtoValidator, so an instance that fails validation is never returned;
 * FluentValidation's ValidateAndThrow raises a ValidationException instead.
 */
using Selratia.Compute.Abstractions.Enums;
using FluentValidation;
using Newtonsoft.Json;

namespace Selratia.Compute.Abstractions.Common;

public class MeasurementConditionsDto {
    [JsonConstructor]
    public MeasurementConditionsDto(
        SpectrumTypeEnum spectrumType,
        MeasGeometryTypeEnum measGeometryType,
        MeasIlluminationTypeEnum measIlluminationType,
        AspecularAngleEnum aspecularAngle,
        SpectrometerModelEnum instrumentModel,
        string instrumentSerialNumber,
        BandpassCorrectedState bandpassCorrected,
        Dictionary<SpectrumProcessingTypeEnum, object> appliedProcessing) {
        SpectrumType = spectrumType;
        MeasGeometryType = measGeometryType;
        MeasIlluminationType = measIlluminationType;
        AspecularAngle = aspecularAngle;
        InstrumentModel = instrumentModel;
        InstrumentSerialNumber = instrumentSerialNumber;
        BandpassCorrected = bandpassCorrected;
        // A null processing map becomes an empty dictionary, so readers can enumerate
        // AppliedProcessing without a null check.
        AppliedProcessing = appliedProcessing ?? new Dictionary<SpectrumProcessingTypeEnum, object>();
        // Validation must come after all assignments, since the validator reads the properties
        // just set.
        new MeasurementConditionsDtoValidator().ValidateAndThrow(this);
    }

    public SpectrumTypeEnum SpectrumType {
        get;
    }

    public MeasGeometryTypeEnum MeasGeometryType {
        get;
    }

    public MeasIlluminationTypeEnum MeasIlluminationType {
        get;
    }

    public AspecularAngleEnum AspecularAngle {
        get;
    }

    public SpectrometerModelEnum InstrumentModel {
        get;
    }

    public string InstrumentSerialNumber {
        get;
    }

    public BandpassCorrectedState BandpassCorrected {
        get;
    }

    public Dictionary<SpectrumProcessingTypeEnum, object> AppliedProcessing {
        get;
    }
}
