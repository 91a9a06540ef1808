/*
 * Converts CIE L* into 100·((L*+16)/116)³ as a light reflectance value, only for D65Ten. Example:
 * L*=50 gives about 18.42; other illuminants give NaN.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using System;

namespace Selratia.Compute.Services.Colorimetry;

public class LightReflectanceValueCalculator : ILightReflectanceValueCalculator
{
    public double CalculateLightReflectanceValue(double cieL, IlluminantObserver illuminantObserver)
    {
        if (illuminantObserver != IlluminantObserver.D65Ten)
        {
            return double.NaN;
        }

        return 100 * Math.Pow((cieL + 16) / 116, 3);
    }
}
