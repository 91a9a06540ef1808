/*
 * Immutable density value paired with its unit; the constructor stores both without checks or
 * conversion.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common;

public class DensityDto {
    public DensityDto(double density, DensityUnitEnum densityUnit) {
        Density = density;
        DensityUnit = densityUnit;
    }

    public double Density {
        get;
    }

    public DensityUnitEnum DensityUnit {
        get;
    }
}
