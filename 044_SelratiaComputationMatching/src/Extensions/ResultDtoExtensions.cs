/*
 * Turns an engine result that carries an error into a failure, either a ScientificEngineException
 * with the error's return code and message, or by handing the return code to the combinatorics
 * return-code analysis.
 */
using Selratia.Domain.Exceptions;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Extensions;

public static class ResultDtoExtensions
{
    public static void ThrowScientificEngineExceptionIfError<R, D>(this ResultDto<R, ErrorDto, D> result)
    {
        if (result.is_error == false)
            return;

        throw new ScientificEngineException(result.error.GetReturnCode(),
            "error message:" + result.error.error_message, 0);
    }

    public static void ThrowScientificEngineExceptionIfErrorInCombinatorics<R, D>(this ResultDto<R, ErrorDto, D> result)
    {
        if (result.is_error == false)
            return;

        // No exception is thrown here; whether one follows depends on AnalyzeCalcCombinatoricsRc.
        SeRcAnalysis.AnalyzeCalcCombinatoricsRc(result.error.GetReturnCode());
    }
}
