/*
 * Translates a domain StdIlluminantObserver into the compute library's IlluminantObserver by
 * testing it against each known combination in turn and returning the matching compute value. Most
 * combinations map to a fixed compute value with the same illuminant and a two- or ten-degree
 * observer. The four user-defined combinations instead build their value from spectral data read
 * from the injected status object at call time, so changes to that object show up on the next
 * call. Any value not listed throws ArgumentOutOfRangeException.
 */
using System;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Domain.Converters;

public class StdIlluminantObserverMapper : IStdIlluminantObserverMapper
{
    /// <summary>
    /// Read only by the four user-defined branches; no other case touches it.
    /// </summary>
    private readonly IColibriStatusPoco statusPoco;

    /// <summary>
    /// Stored as given. It is dereferenced only when a user-defined light is mapped, so every other
    /// case works regardless of what was passed here.
    /// </summary>
    public StdIlluminantObserverMapper(IColibriStatusPoco selratiaStatusPoco)
    {
        statusPoco = selratiaStatusPoco;
    }

    /// <summary>
    /// Tests run top to bottom with the == operator and return at the first match, so mapping a
    /// value near the end costs every comparison before it.
    /// </summary>
    public IlluminantObserver ToCompute(StdIlluminantObserver illuminantObserver)
    {
        // The D65, D50, D55 and D75 ten-degree cases map one-to-one onto compute values with
        // matching names.
        if (illuminantObserver == StdIlluminantObserver.D65TenDegree)
        {
            return IlluminantObserver.D65Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.D50TenDegree)
        {
            return IlluminantObserver.D50Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.D55TenDegree)
        {
            return IlluminantObserver.D55Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.D75TenDegree)
        {
            return IlluminantObserver.D75Ten;
        }
        // The same four illuminants with the two-degree observer.
        if (illuminantObserver == StdIlluminantObserver.D65TwoDegree)
        {
            return IlluminantObserver.D65Two;
        }
        if (illuminantObserver == StdIlluminantObserver.D50TwoDegree)
        {
            return IlluminantObserver.D50Two;
        }
        if (illuminantObserver == StdIlluminantObserver.D55TwoDegree)
        {
            return IlluminantObserver.D55Two;
        }
        if (illuminantObserver == StdIlluminantObserver.D75TwoDegree)
        {
            return IlluminantObserver.D75Two;
        }
        // D65UvCut is the only UV-cut variant handled, in both observers.
        if (illuminantObserver == StdIlluminantObserver.D65UvCutTwoDegree)
        {
            return IlluminantObserver.D65UvCutTwo;
        }
        if (illuminantObserver == StdIlluminantObserver.D65UvCutTenDegree)
        {
            return IlluminantObserver.D65UvCutTen;
        }
        // A and C, then F2, F7 and F11, each listed two-degree first and then ten-degree.
        if (illuminantObserver == StdIlluminantObserver.ATwoDegree)
        {
            return IlluminantObserver.ATwo;
        }
        if (illuminantObserver == StdIlluminantObserver.ATenDegree)
        {
            return IlluminantObserver.ATen;
        }
        if (illuminantObserver == StdIlluminantObserver.CTwoDegree)
        {
            return IlluminantObserver.CTwo;
        }
        if (illuminantObserver == StdIlluminantObserver.CTenDegree)
        {
            return IlluminantObserver.CTen;
        }
        if (illuminantObserver == StdIlluminantObserver.F2TwoDegree)
        {
            return IlluminantObserver.F2Two;
        }
        if (illuminantObserver == StdIlluminantObserver.F2TenDegree)
        {
            return IlluminantObserver.F2Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.F7TwoDegree)
        {
            return IlluminantObserver.F7Two;
        }
        if (illuminantObserver == StdIlluminantObserver.F7TenDegree)
        {
            return IlluminantObserver.F7Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.F11TwoDegree)
        {
            return IlluminantObserver.F11Two;
        }
        if (illuminantObserver == StdIlluminantObserver.F11TenDegree)
        {
            return IlluminantObserver.F11Ten;
        }
        // Na and Ul30 follow the same two-then-ten order.
        if (illuminantObserver == StdIlluminantObserver.NaTwoDegree)
        {
            return IlluminantObserver.NaTwo;
        }
        if (illuminantObserver == StdIlluminantObserver.NaTenDegree)
        {
            return IlluminantObserver.NaTen;
        }
        if (illuminantObserver == StdIlluminantObserver.Ul30TwoDegree)
        {
            return IlluminantObserver.Ul30Two;
        }
        if (illuminantObserver == StdIlluminantObserver.Ul30TenDegree)
        {
            return IlluminantObserver.Ul30Ten;
        }
        // The LED cases (B1 to B5, Bh1, Rgb1, V1, V2) and Horizon list the ten-degree observer
        // first.
        if (illuminantObserver == StdIlluminantObserver.LedB1TenDegree)
        {
            return IlluminantObserver.LedB1Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.LedB1TwoDegree)
        {
            return IlluminantObserver.LedB1Two;
        }
        if (illuminantObserver == StdIlluminantObserver.LedB2TenDegree)
        {
            return IlluminantObserver.LedB2Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.LedB2TwoDegree)
        {
            return IlluminantObserver.LedB2Two;
        }
        if (illuminantObserver == StdIlluminantObserver.LedB3TenDegree)
        {
            return IlluminantObserver.LedB3Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.LedB3TwoDegree)
        {
            return IlluminantObserver.LedB3Two;
        }
        if (illuminantObserver == StdIlluminantObserver.LedB4TenDegree)
        {
            return IlluminantObserver.LedB4Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.LedB4TwoDegree)
        {
            return IlluminantObserver.LedB4Two;
        }
        if (illuminantObserver == StdIlluminantObserver.LedB5TenDegree)
        {
            return IlluminantObserver.LedB5Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.LedB5TwoDegree)
        {
            return IlluminantObserver.LedB5Two;
        }
        if (illuminantObserver == StdIlluminantObserver.LedBh1TenDegree)
        {
            return IlluminantObserver.LedBh1Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.LedBh1TwoDegree)
        {
            return IlluminantObserver.LedBh1Two;
        }
        if (illuminantObserver == StdIlluminantObserver.LedRgb1TenDegree)
        {
            return IlluminantObserver.LedRgb1Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.LedRgb1TwoDegree)
        {
            return IlluminantObserver.LedRgb1Two;
        }
        if (illuminantObserver == StdIlluminantObserver.LedV1TenDegree)
        {
            return IlluminantObserver.LedV1Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.LedV1TwoDegree)
        {
            return IlluminantObserver.LedV1Two;
        }
        if (illuminantObserver == StdIlluminantObserver.LedV2TenDegree)
        {
            return IlluminantObserver.LedV2Ten;
        }
        if (illuminantObserver == StdIlluminantObserver.LedV2TwoDegree)
        {
            return IlluminantObserver.LedV2Two;
        }
        if (illuminantObserver == StdIlluminantObserver.HorizonTenDegree)
        {
            return IlluminantObserver.HorizonTen;
        }
        if (illuminantObserver == StdIlluminantObserver.HorizonTwoDegree)
        {
            return IlluminantObserver.HorizonTwo;
        }
        // These are the only cases whose result depends on state. The first user-defined light is
        // read from the status object on each call, cast to SpectralPowerDistribution and handed
        // to Ud1Ten or Ud1Two.
        if (illuminantObserver == StdIlluminantObserver.Ud1TenDegree)
        {
            return IlluminantObserver.Ud1Ten((IlluminantObserver.SpectralPowerDistribution) statusPoco.UserDefinedLight1);
        }
        if (illuminantObserver == StdIlluminantObserver.Ud1TwoDegree)
        {
            return IlluminantObserver.Ud1Two((IlluminantObserver.SpectralPowerDistribution)statusPoco.UserDefinedLight1);
        }
        // The second user-defined light reads UserDefinedLight2 instead and otherwise mirrors the
        // Ud1 branches. The observer in the incoming value still picks Ten or Two.
        if (illuminantObserver == StdIlluminantObserver.Ud2TenDegree)
        {
            return IlluminantObserver.Ud2Ten((IlluminantObserver.SpectralPowerDistribution)statusPoco.UserDefinedLight2);
        }
        if (illuminantObserver == StdIlluminantObserver.Ud2TwoDegree)
        {
            return IlluminantObserver.Ud2Two((IlluminantObserver.SpectralPowerDistribution)statusPoco.UserDefinedLight2);
        }
        // Reached by any StdIlluminantObserver not tested above, including a value added to that
        // type without a matching branch here. The exception carries the value that failed to
        // match.
        throw new ArgumentOutOfRangeException(nameof(illuminantObserver), illuminantObserver, @"Unknown value");
    }
}
