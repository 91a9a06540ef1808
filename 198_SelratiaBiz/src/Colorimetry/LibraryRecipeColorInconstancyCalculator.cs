/*
 * Computes a color inconstancy ΔE for a library recipe from a sample spectrum and the first two
 * lights of the recipe's calculation parameters. CalculateAsync resolves the sample, its default
 * spectrum and the lights through repositories, then hands them to Calculate. Calculate wraps the
 * spectrum in a simulated spectrum DTO and asks the colorimetry engine for the value. Both return
 * null whenever an input is missing, logging the reason at debug level.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState;

namespace Selratia.Biz.Colorimetry;

public class LibraryRecipeColorInconstancyCalculator : ILibraryRecipeColorInconstancyCalculator
{
    private ISampleRepository sampleRepository;
    private IResultRepository resultRepository;
    private IColorimetryEngine colorimetryEngine;
    private IStdIlluminantObserverMapper stdIlluminantObserverMapper;
    private IColibriLogger log;

    public LibraryRecipeColorInconstancyCalculator(ISampleRepository sampleRepository,
        IResultRepository resultRepository,
        IColorimetryEngine colorimetryEngine,
        IStdIlluminantObserverMapper stdIlluminantObserverMapper,
        IColibriLogger log)
    {
        this.sampleRepository = sampleRepository;
        this.resultRepository = resultRepository;
        this.colorimetryEngine = colorimetryEngine;
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
        this.log = log;
    }

    public async Task<double?> CalculateAsync(LibraryRecipeDto recipe, CancellationToken ct)
    {
        // The physical sample wins; the predicted one is used only when no physical oid is set.
        var sampleOid = recipe.PhysicalSampleOid ?? recipe.PredictedSampleOid;
        if (sampleOid is null)
        {
            log.Debug("Cannot calculate color inconstancy: no sample.");
            return null;
        }

        var sample = await sampleRepository.GetSingleAsync(sampleOid.Value, ct).ConfigureAwait(false);
        var spectrum = sample?.DefaultSpectrum();
        if (sample is null || spectrum is null)
        {
            log.Debug("Cannot calculate color inconstancy: no sample / spectrum.");
            return null;
        }

        // The result is looked up by the recipe's own oid; a missing result or missing parameters
        // gives null lights, which Calculate turns into a null return.
        var lights = (await resultRepository.GetSingleAsync(recipe.Oid, ct).ConfigureAwait(false))
            ?.CalculationParameters?.GetLights();

        return Calculate(spectrum, sample.GetBandpassCorrectedState(), lights);
    }

    public double? Calculate(double[] spectrum, BandpassCorrectedState bandpassCorrectedState,
        IReadOnlyCollection<IReadOnlyLight>? lights)
    {
        // At least two lights are needed: with one light this returns null, and with three only
        // the first two are used.
        if (spectrum is null || spectrum.Length == 0 || lights is null || lights.Count < 2)
        {
            log.Debug("Cannot calculate color inconstancy: no spectrum / illuminant.");
            return null;
        }

        // The first light supplies the combination passed as illuminant and the second the one
        // passed as observer; if either does not map to a standard illuminant/observer, the result
        // is null.
        var illuminant = lights.ElementAt(0).GetStdIlluminantObserver();
        var observer = lights.ElementAt(1).GetStdIlluminantObserver();
        if (illuminant is null || observer is null)
        {
            log.Debug("Cannot calculate color inconstancy: a light of the calculation parameters is not a valid illuminant/observer combination.");
            return null;
        }

        // The spectrum is wrapped as a computer-simulated measurement with "-" as instrument
        // serial number, and the sample's bandpass state is converted twice to reach the compute
        // enum.
        var spectrumDto = new SpectrumDtoBuilder()
            .WithMeasurementGeometry(MeasGeometryTypeEnum.ComputerSim)
            .WithInstrumentSerialNumber("-")
            .WithSpectrum(LegacySpectrumConverter.ConvertSpectrum(spectrum))
            .WithBandpassCorrectedState(bandpassCorrectedState
                .ConvertToSpecify()
                .ConvertToCompute()) // a nasty roundtrip ;)
            .Build();
        // Only the DeltaE of the engine's result is returned.
        return colorimetryEngine.ColorInconstancy(spectrumDto, stdIlluminantObserverMapper.ToCompute(illuminant), stdIlluminantObserverMapper.ToCompute(observer)).DeltaE;
    }
}
