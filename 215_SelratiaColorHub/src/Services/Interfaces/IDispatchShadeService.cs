/*
 * Contract that dispatches POS shade DTO arrays and returns an array.
 */
namespace Selratia.ColorHub.Services.Interfaces;
using ColorHub.Abstractions.Dtos;
public interface IDispatchShadeService
{
  Task<PosShadeDto[]> DispatchShades(PosShadeDto[] shades, CancellationToken ct = default);
}
