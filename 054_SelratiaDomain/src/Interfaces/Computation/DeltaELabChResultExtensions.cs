/*
 * Copies a delta E result's total and its L, a, b, C and H differences into a compute DTO, in that
 * constructor order.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;

namespace Selratia.Domain.Interfaces.Computation;

public static class DeltaELabChResultExtensions
{
   public static DeltaELabCHResultDto ToCompute(this IDeltaELabCHResult deltaELabCHResult)
   {
      return new DeltaELabCHResultDto(
         deltaELabCHResult.DeltaE,
         deltaELabCHResult.DeltaL,
         deltaELabCHResult.DeltaA,
         deltaELabCHResult.DeltaB,
         deltaELabCHResult.DeltaC,
         deltaELabCHResult.DeltaH);
   }
}
