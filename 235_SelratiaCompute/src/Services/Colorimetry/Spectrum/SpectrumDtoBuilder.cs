/*
 * Gathers measurement conditions and correction values through chained With... calls, then Build
 * turns them into a SpectrumDto. Build works on a copy of the stored spectrum. It scales by the
 * instrument factor, then adds the instrument offset, then subtracts the gloss correction. Each
 * setting whose magnitude exceeds 0.00001 is recorded in a dictionary keyed by processing type.
 * The L, a, b, C and h offsets and the Saunderson flag are recorded but never applied to the data.
 * The dictionary also decides whether the DTO carries processed data alongside the raw spectrum.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry.Spectrum;

public class SpectrumDtoBuilder : ISpectrumDtoBuilder
{
    /// <summary>
    /// Stored by reference: the builder does not copy the caller's array, and Build hands this same
    /// array to SpectrumDto as the raw spectrum.
    /// </summary>
    double[] SpectralDataRaw { get; set; }
    SpectrumTypeEnum SpectrumType { get; set; }

    MeasGeometryTypeEnum MeasGeometryType { get; set; }
    MeasIlluminationTypeEnum MeasIlluminationType { get; set; }
    AspecularAngleEnum AspecularAngle { get; set; }
    SpectrometerModelEnum InstrumentModel { get; set; }

    public string InstrumentSerialNumber { get; private set; }
    public BandpassCorrectedState BandpassCorrected { get; private set; }

    public ISpectrumDtoBuilder WithSpectrum(double[] spectralData)
    {
        SpectralDataRaw = spectralData;
        return this;
    }

    public ISpectrumDtoBuilder WithMeasurementGeometry(MeasGeometryTypeEnum measGeometryType)
    {
        MeasGeometryType = measGeometryType;
        // Only Transmittance maps to a transmittance spectrum type. Every other geometry,
        // Undefined included, is treated as reflectance.
        SpectrumType = measGeometryType == MeasGeometryTypeEnum.Transmittance ? SpectrumTypeEnum.Transmittance : SpectrumTypeEnum.Reflectance;

        // Sets a default aspecular angle for the fixed geometries. The Ma cases and Undefined keep
        // whatever angle is already set, and an unlisted value throws. A later WithAspecularAngle
        // call overrides this default.
        switch (measGeometryType)
        {
            case MeasGeometryTypeEnum.Transmittance: AspecularAngle = AspecularAngleEnum.Diffuse; break;
            case MeasGeometryTypeEnum.FortyfiveZero: AspecularAngle = AspecularAngleEnum.A45; break;
            case MeasGeometryTypeEnum.D8Sce: AspecularAngle = AspecularAngleEnum.Diffuse; break;
            case MeasGeometryTypeEnum.D8Sci: AspecularAngle = AspecularAngleEnum.Diffuse; break;

            case MeasGeometryTypeEnum.Ma3Circular:
            case MeasGeometryTypeEnum.Ma4Circular:
            case MeasGeometryTypeEnum.Ma5:
            case MeasGeometryTypeEnum.Ma6:
            case MeasGeometryTypeEnum.Undefined: break;
            default: throw new ArgumentOutOfRangeException(nameof(measGeometryType), measGeometryType, null);
        }
        return this;
    }

    public ISpectrumDtoBuilder WithMeasIlluminationType(MeasIlluminationTypeEnum measIlluminationType)
    {
        MeasIlluminationType = measIlluminationType; return this;
    }

    public ISpectrumDtoBuilder WithAspecularAngle(AspecularAngleEnum aspecularAngle)
    {
        AspecularAngle = aspecularAngle; return this;
    }

    public ISpectrumDtoBuilder MeasuredWithInstrumentModel(SpectrometerModelEnum instrumentModel)
    {
        InstrumentModel = instrumentModel;
        return this;
    }

    public ISpectrumDtoBuilder WithInstrumentSerialNumber(string instrumentSerialNUmber)
    {
        InstrumentSerialNumber = instrumentSerialNUmber;
        return this;
    }

    /// <summary>
    /// Recorded in Build once its magnitude exceeds 0.00001, but it never alters the spectral
    /// values. The same holds for the a, b, C and h offsets below.
    /// </summary>
    double AppliedOffsetL { get; set; }
    public ISpectrumDtoBuilder WithOffsetL(double offset)
    {
        AppliedOffsetL = offset; return this;
    }

    double AppliedOffsetA { get; set; }
    internal ISpectrumDtoBuilder WithOffsetA(double offset)
    {
        AppliedOffsetA = offset; return this;
    }

    double AppliedOffsetB { get; set; }
    internal ISpectrumDtoBuilder WithOffsetB(double offset)
    {
        AppliedOffsetB = offset; return this;
    }

    double AppliedOffsetC { get; set; }
    internal ISpectrumDtoBuilder WithOffsetC(double offset)
    {
        AppliedOffsetC = offset; return this;
    }

    double AppliedOffsetH { get; set; }
    internal ISpectrumDtoBuilder WithOffsetH(double offset)
    {
        AppliedOffsetH = offset; return this;
    }

    /// <summary>
    /// Null and values within 0.00001 of zero both mean no scaling in Build.
    /// </summary>
    double? AppliedInstrumentFactor { get; set; }
    public ISpectrumDtoBuilder WithInstrumentFactor(double? instrumentFactor)
    {
        AppliedInstrumentFactor = instrumentFactor;
        return this;
    }

    /// <summary>
    /// Given in percent: Build divides by 100 before adding, so 0.5 adds 0.005 to each point.
    /// </summary>
    double? AppliedInstrumentOffset { get; set; }
    public ISpectrumDtoBuilder WithInstrumentOffset(double? instrumentOffset)
    {
        AppliedInstrumentOffset = instrumentOffset;
        return this;
    }

    /// <summary>
    /// Sets the same property as WithBandpassCorrected, so whichever is called last wins.
    /// </summary>
    public ISpectrumDtoBuilder WithBandpassCorrectedState(BandpassCorrectedState bandpassCorrected)
    {
        BandpassCorrected = bandpassCorrected;
        return this;
    }

    /// <summary>
    /// No method clears this flag, so a reused builder keeps recording the Saunderson correction.
    /// </summary>
    bool ApplySaundersonCorrection { get; set; }

    public ISpectrumDtoBuilder WithSaundersonCorrection()
    {
        ApplySaundersonCorrection = true;
        return this;
    }

    double? AppliedGlossCorrection { get; set; }

    public ISpectrumDtoBuilder WithGlossCorrection(double? glossCorrection)
    {
        AppliedGlossCorrection = glossCorrection;
        return this;
    }

    public ISpectrumDtoBuilder WithBandpassCorrected(BandpassCorrectedState bandpassCorrected)
    {
        BandpassCorrected = bandpassCorrected;
        return this;
    }

    /// <summary>
    /// WithSpectrum must be called first, because reading SpectralDataRaw.Length fails without it.
    /// State is not reset afterwards, so a second Build repeats the same corrections on the same
    /// raw array.
    /// </summary>
    public SpectrumDto Build()
    {
        // The in-place helpers overwrite their target, so they run on this copy and the caller's
        // array stays untouched.
        var spectralDataProcessed = new double[SpectralDataRaw.Length];
        Array.Copy(SpectralDataRaw, spectralDataProcessed, SpectralDataRaw.Length);

        var spectrumProcessingEnumDictionary = new Dictionary<SpectrumProcessingTypeEnum, object>();

        // An offset at or below 0.00001 in magnitude counts as unset and leaves no dictionary
        // entry.
        if (Math.Abs(AppliedOffsetL) > 0.00001)
        {
            spectrumProcessingEnumDictionary.Add(SpectrumProcessingTypeEnum.Offset_L, AppliedOffsetL);
        }

        if (Math.Abs(AppliedOffsetA) > 0.00001)
        {
            spectrumProcessingEnumDictionary.Add(SpectrumProcessingTypeEnum.Offset_a, AppliedOffsetA);
        }

        if (Math.Abs(AppliedOffsetB) > 0.00001)
        {
            spectrumProcessingEnumDictionary.Add(SpectrumProcessingTypeEnum.Offset_b, AppliedOffsetB);
        }

        if (Math.Abs(AppliedOffsetC) > 0.00001)
        {
            spectrumProcessingEnumDictionary.Add(SpectrumProcessingTypeEnum.Offset_C, AppliedOffsetC);
        }

        if (Math.Abs(AppliedOffsetH) > 0.00001)
        {
            spectrumProcessingEnumDictionary.Add(SpectrumProcessingTypeEnum.Offset_h, AppliedOffsetH);
        }

        // Scaling runs before the offset. With factor 1.02 and offset 0.5, a point of 0.40 becomes
        // 0.408 and then 0.413.
        if (AppliedInstrumentFactor != null && Math.Abs((double)AppliedInstrumentFactor) > 0.00001)
        {
            spectralDataProcessed.MultiplyInPlace((double)AppliedInstrumentFactor);
            spectrumProcessingEnumDictionary.Add(SpectrumProcessingTypeEnum.InstrumentFactor, AppliedInstrumentFactor);
        }

        if (AppliedInstrumentOffset != null && Math.Abs((double)AppliedInstrumentOffset) > 0.00001)
        {
            // AddInPlace clamps at zero, so a negative offset cannot push a point below 0.
            spectralDataProcessed.AddInPlace((double)AppliedInstrumentOffset / 100.0);
            spectrumProcessingEnumDictionary.Add(SpectrumProcessingTypeEnum.InstrumentOffset, AppliedInstrumentOffset);
        }

        if (ApplySaundersonCorrection)
        {
            // Only the flag is recorded here; the data does not change.
            spectrumProcessingEnumDictionary.Add(SpectrumProcessingTypeEnum.SaundersonCorrection, ApplySaundersonCorrection);
        }

        if (AppliedGlossCorrection != null && Math.Abs((double)AppliedGlossCorrection) > 0.00001)
        {
            // Gloss is given in percent and subtracted last, with the same clamp at zero: 1.0
            // removes 0.01 from each point.
            spectralDataProcessed.SubtractInPlace((double)AppliedGlossCorrection / 100.0);
            spectrumProcessingEnumDictionary.Add(SpectrumProcessingTypeEnum.GlossCorrection, AppliedGlossCorrection);
        }

        var measOptions = new MeasurementConditionsDto(
            SpectrumType,
            MeasGeometryType,
            MeasIlluminationType,
            AspecularAngle,
            InstrumentModel,
            InstrumentSerialNumber,
            BandpassCorrected,
            spectrumProcessingEnumDictionary);

        // With nothing recorded, the DTO gets only the raw array. A build with only Saunderson or
        // an L offset still takes the two-array path, even though its processed copy equals the
        // raw data.
        if (spectrumProcessingEnumDictionary.Count > 0)
        {
            return new SpectrumDto(spectralDataProcessed, SpectralDataRaw, measOptions);
        }

        return new SpectrumDto(SpectralDataRaw, measOptions);
    }
}
