/*
 * Declares an asynchronous prediction that takes Guids for the exposed colorant set and the
 * substrate, a target spectrum, spectrum conditions, the recipe to predict, its predicted
 * unexposed spectrum over white, and calculation and formulation parameters. The result may be
 * null, so callers must check it.
 */
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples;
using Selratia.Startup.Common.Abstractions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Biz;

public interface IExposedPredictionBizService
{
    Task<ExposedPrediction?> PredictAsync(Guid exposedColorantSetOid,
        double[] targetSpectrum,
        Guid substrateOid,
        IReadonlyCommonSpectrumCondition spectrumConditionPoco,
        ISamplePoco recipeToPredict,
        double[] predictedUnexposedSpectrumOverWhite,
        IReadOnlyCalculationParameters calculationParameters,
        IReadOnlyFormulationParameters formulationParameters,
        CancellationToken ct = default);
}
