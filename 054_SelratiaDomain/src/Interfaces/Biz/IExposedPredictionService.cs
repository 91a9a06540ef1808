/*
 * Declares the synchronous form of exposed prediction, which takes loaded ColorantSet and
 * Substrate entities instead of their Guids and returns a non-nullable ExposedPrediction. The
 * other arguments match the asynchronous Guid-based form, including the predicted unexposed
 * spectrum over white and the optional cancellation token.
 */
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Tuples;
using System.Threading;

namespace Selratia.Domain.Interfaces.Biz;

public interface IExposedPredictionService
{
    ExposedPrediction Predict(
        ColorantSet exposedColorantSet,
        double[] targetSpectrum,
        Substrate substrate,
        IReadonlyCommonSpectrumCondition spectrumConditionPoco,
        ISamplePoco recipeToPredict,
        double[] predictedUnexposedSpectrumOverWhite,
        IReadOnlyCalculationParameters calculationParameters,
        IReadOnlyFormulationParameters formulationParameters,
        CancellationToken ct = default);
}
