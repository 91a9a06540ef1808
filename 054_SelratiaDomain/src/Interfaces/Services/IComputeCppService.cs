/*
 * Declares an asynchronous ink correction call that returns a RecipeCorrectionResponseDto.
 */
using Selratia.ScientificEngine.WebAPI.Contracts;

namespace Selratia.Domain.Interfaces.Services;

public interface IComputeCppService
{
    Task<RecipeCorrectionResponseDto> Correct(InkCorrectionRequestDto dto, CancellationToken ct);
}
