/*
 * Maps spectrum origin types between the color quality enum ColorQualitySpectrumOriginType and the
 * spectrometer's SpectrumOriginType. Both methods test the eight named origins in the same order
 * using equality checks. Anything unmatched returns Wildcard instead of throwing, so Wildcard
 * itself and any unlisted value both come out as Wildcard. Measured through Xrga therefore survive
 * a round trip unchanged.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Extensions;

public static class SpectrumOriginTypeExtension
{
    /// <summary>
    /// NetProfiled on the color quality side corresponds to Netprofiled here; the two types
    /// capitalize the name differently.
    /// </summary>
    public static SpectrumOriginType ToSpectrumOriginType(this ColorQualitySpectrumOriginType type)
    {
        if (type == ColorQualitySpectrumOriginType.Measured) return SpectrumOriginType.Measured;
        if (type == ColorQualitySpectrumOriginType.Simulation) return SpectrumOriginType.Simulation;
        if (type == ColorQualitySpectrumOriginType.NetProfiled) return SpectrumOriginType.Netprofiled;
        if (type == ColorQualitySpectrumOriginType.Manual) return SpectrumOriginType.Manual;
        if (type == ColorQualitySpectrumOriginType.Artificial) return SpectrumOriginType.Artificial;
        if (type == ColorQualitySpectrumOriginType.Reconstructed) return SpectrumOriginType.Reconstructed;
        if (type == ColorQualitySpectrumOriginType.Predicted) return SpectrumOriginType.Predicted;
        if (type == ColorQualitySpectrumOriginType.Xrga) return SpectrumOriginType.Xrga;
        return SpectrumOriginType.Wildcard;
    }
    
    /// <summary>
    /// Mirrors ToSpectrumOriginType. An origin added to only one of the two types becomes Wildcard
    /// after conversion, with no error.
    /// </summary>
    public static ColorQualitySpectrumOriginType ToColorQualitySpectrumOriginType(this SpectrumOriginType type)
    {
        if (type == SpectrumOriginType.Measured) return ColorQualitySpectrumOriginType.Measured;
        if (type == SpectrumOriginType.Simulation) return ColorQualitySpectrumOriginType.Simulation;
        if (type == SpectrumOriginType.Netprofiled) return ColorQualitySpectrumOriginType.NetProfiled;
        if (type == SpectrumOriginType.Manual) return ColorQualitySpectrumOriginType.Manual;
        if (type == SpectrumOriginType.Artificial) return ColorQualitySpectrumOriginType.Artificial;
        if (type == SpectrumOriginType.Reconstructed) return ColorQualitySpectrumOriginType.Reconstructed;
        if (type == SpectrumOriginType.Predicted) return ColorQualitySpectrumOriginType.Predicted;
        if (type == SpectrumOriginType.Xrga) return ColorQualitySpectrumOriginType.Xrga;
        return ColorQualitySpectrumOriginType.Wildcard;
    }
}
