/*
 * Fetches measured color data for a MeasuredColorRequestDto, the same request type used to create
 * a target from a measurement.
 */
using System.Threading;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;

namespace Selvera.Evaluation.Application.Services.Interfaces;

public interface IMeasuredColorService
{
    Task<GetMeasuredColorDataResponseDto> GetMeasuredColorDataAsync(
        MeasuredColorRequestDto request,
        CancellationToken ct);
}
