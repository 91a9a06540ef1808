/*
 * Turns stored samples into single-measurement models and transfer objects. The
 * ConvertOverWhiteAndBlackToSingleMeasurement overloads hand one sample and a facts condition to
 * the injected converter. Convert first reads the spectrum condition of the sample's first
 * measurement and builds the facts condition from it. It then converts the sample and derives XYZ,
 * Lab/LCh, sRGB and a preview from the model's default spectrum. All colour math uses the default
 * illuminant and observer from the status object and the spectrum condition's bandpass state, so
 * the coordinates in one DTO agree with each other.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Services.Concerns.Abstractions.DTOs;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;

namespace Selratia.Ui.Main.Services;

public class SingleMeasurementConverter
{
    private readonly IColibriLogger log;
    private readonly IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColibriStatusPoco selratiaStatusPoco;
    private readonly ILightFactory lightFactory;

    public SingleMeasurementConverter(IColibriLogger log, IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter, ISpectrumConditionFactory spectrumConditionFactory, IColorCoordinateCalculator colorCoordinateCalculator, IColibriStatusPoco selratiaStatusPoco, ILightFactory lightFactory)
    {
        this.log = log;
        this.overWhiteAndBlackModelConverter = overWhiteAndBlackModelConverter;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.selratiaStatusPoco = selratiaStatusPoco;
        this.lightFactory = lightFactory;
    }

    public ISingleMeasurementModel ConvertOverWhiteAndBlackToSingleMeasurement(ImprovedObservableCollection<AbstractSample> sampleList, IFactsCondition factsCondition)
    {
        ArgumentNullException.ThrowIfNull(sampleList);
        // Only the first sample of the list is converted and the rest are ignored. A null list
        // throws ArgumentNullException and an empty one throws a plain Exception.
        if (!sampleList.Any())
        {
            throw new Exception(" sampleList is empty");
        }

        return overWhiteAndBlackModelConverter.Convert(sampleList[0], factsCondition);
    }

    public ISingleMeasurementModel ConvertOverWhiteAndBlackToSingleMeasurement(AbstractSample sample, IFactsCondition factsCondition)
    {
        ArgumentNullException.ThrowIfNull(sample);
        return overWhiteAndBlackModelConverter.Convert(sample, factsCondition);
    }

    public IReadOnlyCollection<SingleMeasurementDTO> Convert(ImprovedObservableCollection<AbstractSample> sampleList)
    {
        // Converts each sample in order; a sample that fails stops the whole call with its
        // exception.
        return sampleList.Select(i => Convert(i)).ToList();
    }

    public SingleMeasurementDTO Convert(AbstractSample sample)
    {
        log.Debug("Converting sample to SingleMeasurementDTO");

        // Any missing link, such as no measurements or no over-white spectra, leaves null here,
        // and the next line then throws ArgumentNullException.
        var spectrumCondition = sample.Measurements?.FirstOrDefault()?.SpectraOverWhite?.FirstOrDefault()?.SpectrumCondition;
        ArgumentNullException.ThrowIfNull(spectrumCondition);

        var singleMeasurementModel = this.ConvertOverWhiteAndBlackToSingleMeasurement(sample, spectrumConditionFactory.CreateFactsCondition(spectrumCondition));
        var defaultSpectrum = singleMeasurementModel.GetDefaultSpectrum();

        var defaultColorCoordXyz = colorCoordinateCalculator.XYZxyFromSpectrum(defaultSpectrum, selratiaStatusPoco.DefaultStdIlluminant, selratiaStatusPoco.DefaultStdObserver, spectrumCondition.GetBandpassCorrectedState());
        // Lab/LCh is derived from the XYZ result, not from the spectrum, so both share the same
        // illuminant, observer and bandpass state.
        var defaultColorCoordLabCh = colorCoordinateCalculator.LabChFromXYZxy(defaultColorCoordXyz, selratiaStatusPoco.DefaultStdIlluminant, selratiaStatusPoco.DefaultStdObserver, spectrumCondition.GetBandpassCorrectedState());
        // The white point comes from a light instance matched to the spectrum's length, observer,
        // illuminant and bandpass state, and the preview is then made from the resulting RGB.
        var colorCoordRgb = colorCoordinateCalculator.StandardRGBFromXYZ(defaultColorCoordXyz, colorCoordinateCalculator.GetWhitePoint(lightFactory.GetInstance(defaultSpectrum.Length, selratiaStatusPoco.DefaultStdObserver, selratiaStatusPoco.DefaultStdIlluminant, spectrumCondition.GetBandpassCorrectedState())));
        var colorPreview = colorCoordinateCalculator.ColorPreview(colorCoordRgb);

        // The illuminant/observer name is null when TryFromIllAndObs finds no pair for the
        // defaults.
        var colorCoordLabChDto = new ColorCoordLabChDTO(defaultColorCoordLabCh.L, defaultColorCoordLabCh.a, defaultColorCoordLabCh.b,
            defaultColorCoordLabCh.C, defaultColorCoordLabCh.h, StdIlluminantObserver.TryFromIllAndObs(selratiaStatusPoco.DefaultStdIlluminant, selratiaStatusPoco.DefaultStdObserver)?.DisplayName);

        // Without a facts condition on the model, the format falls back to Wildcard.
        var factsSpectrumFormat = singleMeasurementModel.FactsCondition?.GetFactsSpectrumFormat() ?? ColorQualitySpectrumFormat.Wildcard;

        var factsCondition = singleMeasurementModel.FactsCondition;
        // Geometry and filter come from the sample's spectrum condition; aperture, instrument and
        // bandpass state come from the model's facts condition.
        var factsConditionDto = new FactsConditionDTO(
            spectrumCondition.GetSpecularGeometryType().ToGeometryTypeDtoEnum(),
            spectrumCondition.GetFilterTypeCombined().ToFilterTypeDtoEnum(),
            factsCondition.Aperture,
            factsCondition.InstrumentTypeId,
            factsCondition.InstrumentSerialNumber,
            BandpassCorrectedDtoStateExtensions.ConvertToDto(factsCondition.BandpassCorrectedState.ConvertToSpectrometer()));

        // The DTO carries every spectrum of the model, not only the default one used for the
        // coordinates.
        return new SingleMeasurementDTO(
            singleMeasurementModel.Oid,
            factsConditionDto,
            singleMeasurementModel.GetAllSpectra().ToArray(),
            singleMeasurementModel.Gloss,
            singleMeasurementModel.SurfaceTemperature,
            singleMeasurementModel.AmbientTemperature,
            colorCoordLabChDto,
            new ColorPreviewDTO(colorCoordRgb.R, colorCoordRgb.G, colorCoordRgb.B, colorPreview),
            SpectrumFormatExtension.ToSpectrumFormatDtoEnum(SpectrumFormatExtension.ToSpectrumFormat(factsSpectrumFormat))
        );
    }
}
