/*
 * Computes candidate recipes for a target through the engine's combinatorics call. It returns them
 * as MatchingResult objects, together with readable warnings for combinations that failed. The
 * domain overload builds the input DTO with the wrapper, and the middle overload runs the engine
 * and maps each predicted recipe through the factory. The DTO-only overload calls the engine and
 * throws through ThrowScientificEngineExceptionIfError on error. The constructor logs which engine
 * implementation is in use.
 */
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Extensions;
using Selratia.Computation.Matching.Factories;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.ScientificEngine.Abstractions;
using Microsoft.Extensions.Logging;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// Pairs the mapped recipes with warning strings, so failed combinations do not abort the whole
/// calculation.
/// </summary>
public record CombinatoricsResult(
    List<MatchingResult> PredictedRecipes,
    List<string> Warnings);

public class NewRecipeCalculator
{
    private readonly CombinatoricsInputWrapper combinatoricsInputWrapper;
    private readonly ISelratiaCalc calc;
    private readonly MatchingResultFactory matchingResultFactory;
    private readonly ILogger<NewRecipeCalculator> logger;

    public NewRecipeCalculator(
        CombinatoricsInputWrapper combinatoricsInputWrapper,
        ISelratiaCalc calc,
        MatchingResultFactory matchingResultFactory,
        ILogger<NewRecipeCalculator> logger)
    {
        this.combinatoricsInputWrapper = combinatoricsInputWrapper;
        this.calc = calc;
        this.matchingResultFactory = matchingResultFactory;
        this.logger = logger;

        // A failure while reading the implementation info is only logged, so building the
        // calculator never fails because of it.
        try
        {
            logger.LogInformation("Using " + calc.GetCalcImplementationInfo());
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error getting calc implementation info");
        }
    }

    public CombinatoricsResult Calculate(ColorantSet colorantSet,
        Standard target,
        CalculationParameters calculationParameters,
        FormulationParameters formulationParameters,
        CombinatoricsParameters combinatoricsParameters,
        SpectrumCondition spectrumCondition,
        CombiListDto excludeList)
    {
        ColibriCombinatoricsInputDto combinatoricsInput = combinatoricsInputWrapper.GetCombinatoricsInputDto(
            colorantSet, 
            target, 
            calculationParameters, 
            formulationParameters,
            combinatoricsParameters, 
            spectrumCondition, 
            excludeList);

        return Calculate(combinatoricsInput, formulationParameters, combinatoricsParameters);
    }

    public CombinatoricsResult Calculate(ColibriCombinatoricsInputDto combinatoricsInput,
        IReadOnlyFormulationParameters formulationParameters,
        IReadonlyCombinatoricsParameters combinatoricsParameters)
    {
        CombinatoricsResultDto combinatoricsResultDto = Calculate(combinatoricsInput);

        // Every predicted recipe is mapped with the same input and parameter objects, and the
        // engine's order is kept.
        var mixingResultMatchingResults = combinatoricsResultDto.predicted_recipes
            .Select(r => matchingResultFactory.Create(r, combinatoricsInput, formulationParameters, combinatoricsParameters))
            .ToList();

        return new CombinatoricsResult(mixingResultMatchingResults,
            GetWarnings(combinatoricsResultDto.failed_combinations));
    }

    /// <summary>
    /// Returns the raw engine DTO without mapping, for callers that need predicted_recipes and
    /// failed_combinations directly.
    /// </summary>
    public CombinatoricsResultDto Calculate(ColibriCombinatoricsInputDto combinatoricsInput)
    {
        var seResponse = calc.CalculateCombinatorics(new CalculateCombinatoricsSeRequest(combinatoricsInput));
        ResultDto<CombinatoricsResultDto, ErrorDto, DiagnosticsDto> seResult = seResponse.Result;
        
        // This must run before result is read, because an error envelope does not carry a usable
        // result.
        seResult.ThrowScientificEngineExceptionIfError();

        return seResult.result;
    }

    private List<string> GetWarnings(List<FailedCombinationDto> failedCombinations)
    {
        // For ingredient_ids [3, 7] and message "x", this yields "The combination (3, 7) failed
        // with error: x". An empty list yields no warnings.
        return failedCombinations
            .Select(f =>
                $"The combination ({string.Join(", ", f.ingredient_ids)}) failed with error: {f.error_message}")
            .ToList();
    }

    /// <summary>
    /// A logger that reports every level as disabled, ignores every message and returns no scope,
    /// so the calculator can be built without a real logging setup.
    /// </summary>
    public class DummyLogger : ILogger<NewRecipeCalculator>
    {
        IDisposable? ILogger.BeginScope<TState>(TState state) => null;

        bool ILogger.IsEnabled(LogLevel logLevel) => false;

        void ILogger.Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
        }
    }
}
