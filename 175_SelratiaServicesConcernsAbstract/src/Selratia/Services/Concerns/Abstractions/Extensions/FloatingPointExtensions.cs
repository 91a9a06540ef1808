/*
 * Replaces NaN and infinite doubles with null, since JSON numbers cannot represent them. The
 * nullable overload passes null through and otherwise delegates.
 */
namespace Selratia.Services.Concerns.Abstractions.Extensions;

public static class FloatingPointExtensions
{
    public static double? GetJsonCompatibleValue(this double? d)
    {
        if (d == null)
            return null;

        return d.Value.GetJsonCompatibleValue();
    }

    public static double? GetJsonCompatibleValue(this double d)
    {
        // For example, 1.5 stays 1.5, while double.NaN or 1.0/0.0 give null.
        return double.IsNaN(d) || double.IsInfinity(d) ? null : d;
    }
}
