/*
 * Converts a shade DTO into a Standard entity, synchronously.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Services.Spectro;

public interface IShadeToStandardService
{
  Standard CreateStandardFromShade(PosShadeDto shade);
}
