/*
 * Fluent contract for assembling a SpectrumDto: each setter method returns the builder so calls
 * chain, and Build produces the result.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common;

public interface ISpectrumDtoBuilder
{
    ISpectrumDtoBuilder WithSpectrum(double[] spectralData);
    ISpectrumDtoBuilder WithMeasurementGeometry(MeasGeometryTypeEnum measGeometryType);
    ISpectrumDtoBuilder WithMeasIlluminationType(MeasIlluminationTypeEnum measIlluminationType);
    ISpectrumDtoBuilder WithAspecularAngle(AspecularAngleEnum aspecularAngle);
    ISpectrumDtoBuilder MeasuredWithInstrumentModel(SpectrometerModelEnum instrumentModel);
    ISpectrumDtoBuilder WithInstrumentSerialNumber(string instrumentSerialNUmber);
    ISpectrumDtoBuilder WithOffsetL(double offset);
    /// <summary>
    /// Gloss correction, instrument factor and instrument offset accept nullable values, while the
    /// L offset does not.
    /// </summary>
    ISpectrumDtoBuilder WithGlossCorrection(double? glossCorrection);
    /// <summary>
    /// Takes no argument, acting as a switch.
    /// </summary>
    ISpectrumDtoBuilder WithSaundersonCorrection();
    ISpectrumDtoBuilder WithInstrumentFactor(double? instrumentFactor);
    ISpectrumDtoBuilder WithInstrumentOffset(double? instrumentOffset);
    ISpectrumDtoBuilder WithBandpassCorrectedState(BandpassCorrectedState bandpassCorrected);
    SpectrumDto Build();
}
