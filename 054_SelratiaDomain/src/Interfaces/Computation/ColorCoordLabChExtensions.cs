/*
 * Copies colour coordinates from the colorimetry interfaces into compute DTOs, attaching the given
 * illuminant and observer where the DTO takes one.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Domain.Interfaces.Computation;

public static class ColorCoordLabChExtensions
{
   public static LabChDto ToLabChDto(this IColorCoordLabCh lab, IlluminantObserver illuminantObserver)
   {
      return new LabChDto(lab.L, lab.a, lab.b, lab.C, lab.h, illuminantObserver);
   }

   public static XYZxyDto ToXyzDto(this IColorCoordXYZxy lab, IlluminantObserver illuminantObserver)
   {
      return new XYZxyDto(lab.X, lab.Y, lab.Z, lab.x, lab.y, illuminantObserver);
   }

   public static ColorDiffLabChDto ToColorDiffLabChDto(this IColorCoordLabCh lab)
   {
      // The difference DTO takes no illuminant or observer, only the five L, a, b, C and h values.
      return new ColorDiffLabChDto(lab.L, lab.a, lab.b, lab.C, lab.h);
   }
}
