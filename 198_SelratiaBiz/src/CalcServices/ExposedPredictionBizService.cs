/*
 * Predicts the exposed outcome of a recipe against a target spectrum. It loads the substrate from
 * the repository and the exposed colorant set from the cache, then passes both with the caller's
 * spectra and parameters to the prediction service. An exposedColorantSetOid of Guid.Empty returns
 * ExposedPrediction.Empty() without loading anything.
 */
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;

namespace Selratia.Biz.CalcServices;

public class ExposedPredictionBizService : IExposedPredictionBizService
{
    private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
    private readonly IExposedPredictionService exposedPredictionService;
    private readonly ISubstrateRepository substrateRepository;

    public ExposedPredictionBizService(
        IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
        ISubstrateRepository substrateRepository,
        IExposedPredictionService exposedPredictionService)
    {
        this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
        this.substrateRepository = substrateRepository;
        this.exposedPredictionService = exposedPredictionService;
    }

    public async Task<ExposedPrediction> PredictAsync(
        Guid exposedColorantSetOid,
        double[] targetSpectrum,
        Guid substrateOid,
        IReadonlyCommonSpectrumCondition? spectrumConditionPoco,
        ISamplePoco recipeToPredict,
        double[]? predictedUnexposedSpectrumOverWhite,
        IReadOnlyCalculationParameters? calculationParameters,
        IReadOnlyFormulationParameters formulationParameters,
        CancellationToken ct = default)
    {
        if (exposedColorantSetOid == Guid.Empty)
        {
            return ExposedPrediction.Empty();
        }

        // The two loads are awaited one after the other, and both honour ct.
        var substrate = await this.substrateRepository.GetSingleAsync(substrateOid, ct).ConfigureAwait(false);
        var exposedColorantSet = await this.colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(exposedColorantSetOid, ct).ConfigureAwait(false);

        // Predict is synchronous and gets the same ct; the remaining arguments, the nullable ones
        // included, are passed through unchanged.
        return this.exposedPredictionService.Predict(exposedColorantSet, targetSpectrum, substrate, spectrumConditionPoco, recipeToPredict, predictedUnexposedSpectrumOverWhite,
            calculationParameters, formulationParameters, ct);
    }
}
