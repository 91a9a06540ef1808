/*
 * Reads the numeric return code from an engine error, giving 0 unless the error is a
 * LegacyErrorDto.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Extensions;

public static class ErrorDtoExtensions
{
    public static int GetReturnCode(this ErrorDto errorDto)
    {
        var legacyErrorDto = errorDto as LegacyErrorDto;
        if (legacyErrorDto == null)
            return 0;
        return legacyErrorDto.rc;
    }
}
